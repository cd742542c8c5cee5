/*
 * Code-behind of the Compressor StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class Compressor : StateEditView
    {
        public Compressor()
        {
            InitializeComponent();
        }
    }
}
