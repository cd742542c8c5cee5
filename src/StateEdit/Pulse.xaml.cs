/*
 * Code-behind of the Pulse StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class Pulse : StateEditView
    {
        public Pulse()
        {
            InitializeComponent();
        }
    }
}
