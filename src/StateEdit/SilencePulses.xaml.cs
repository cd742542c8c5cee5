/*
 * Code-behind of the SilencePulses StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class SilencePulses : StateEditView
    {
        public SilencePulses()
        {
            InitializeComponent();
        }
    }
}
