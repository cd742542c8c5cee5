/*
 * Code-behind of the LungSoundExtra StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class LungSoundExtra : StateEditView
    {
        public LungSoundExtra()
        {
            InitializeComponent();
        }
    }
}
