/*
 * Code-behind of the MuscleTone StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class MuscleTone : StateEditView
    {
        public MuscleTone()
        {
            InitializeComponent();
        }
    }
}
