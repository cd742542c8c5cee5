/*
 * Code-behind of the TongueEdema StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class TongueEdema : StateEditView
    {
        public TongueEdema()
        {
            InitializeComponent();
        }
    }
}
