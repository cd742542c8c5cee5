/*
 * Code-behind of the Korotkoff StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class Korotkoff : StateEditView
    {
        public Korotkoff()
        {
            InitializeComponent();
        }
    }
}
