/*
 * Code-behind of the HR StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class HR : StateEditView
    {
        public HR()
        {
            InitializeComponent();
        }
    }
}
