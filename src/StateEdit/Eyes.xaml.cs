/*
 * Code-behind of the Eyes StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class Eyes : StateEditView
    {
        public Eyes()
        {
            InitializeComponent();
        }
    }
}
