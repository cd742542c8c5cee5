/*
 * Code-behind of the VocalSound StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class VocalSound : StateEditView
    {
        public VocalSound()
        {
            InitializeComponent();
        }
    }
}
