/*
 * Code-behind of the StomachDistension StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class StomachDistension : StateEditView
    {
        public StomachDistension()
        {
            InitializeComponent();
        }
    }
}
