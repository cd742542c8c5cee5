/*
 * Code-behind of the BP StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class BP : StateEditView
    {
        public BP()
        {
            InitializeComponent();
        }
    }
}
