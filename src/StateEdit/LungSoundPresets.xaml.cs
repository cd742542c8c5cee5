/*
 * Code-behind of the LungSoundPresets StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class LungSoundPresets : StateEditView
    {
        public LungSoundPresets()
        {
            InitializeComponent();
        }
    }
}
