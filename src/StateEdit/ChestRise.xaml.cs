/*
 * Code-behind of the ChestRise StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class ChestRise : StateEditView
    {
        public ChestRise()
        {
            InitializeComponent();
        }
    }
}
