/*
 * Code-behind of the Pneumothorax StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class Pneumothorax : StateEditView
    {
        public Pneumothorax()
        {
            InitializeComponent();
        }
    }
}
