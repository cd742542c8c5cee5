/*
 * Code-behind of the etCO2 StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class etCO2 : StateEditView
    {
        public etCO2()
        {
            InitializeComponent();
        }
    }
}
