/*
 * Code-behind of the Rhythm StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class Rhythm : StateEditView
    {
        public Rhythm()
        {
            InitializeComponent();
        }
    }
}
