/*
 * Code-behind of the SpO2 StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class SpO2 : StateEditView
    {
        public SpO2()
        {
            InitializeComponent();
        }
    }
}
