/*
 * Code-behind of the Pacing StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class Pacing : StateEditView
    {
        public Pacing()
        {
            InitializeComponent();
        }
    }
}
