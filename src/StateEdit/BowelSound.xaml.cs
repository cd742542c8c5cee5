/*
 * Code-behind of the BowelSound StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class BowelSound : StateEditView
    {
        public BowelSound()
        {
            InitializeComponent();
        }
    }
}
