/*
 * Code-behind of the Fontanelle StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class Fontanelle : StateEditView
    {
        public Fontanelle()
        {
            InitializeComponent();
        }
    }
}
