/*
 * Code-behind of the ExhaleCO2 StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class ExhaleCO2 : StateEditView
    {
        public ExhaleCO2()
        {
            InitializeComponent();
        }
    }
}
