/*
 * Code-behind of the BreathingPattern StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class BreathingPattern : StateEditView
    {
        public BreathingPattern()
        {
            InitializeComponent();
        }
    }
}
