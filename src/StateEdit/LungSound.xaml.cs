/*
 * Code-behind of the LungSound StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class LungSound : StateEditView
    {
        public LungSound()
        {
            InitializeComponent();
        }
    }
}
