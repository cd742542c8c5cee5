/*
 * Code-behind of the CapillaryRefill StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class CapillaryRefill : StateEditView
    {
        public CapillaryRefill()
        {
            InitializeComponent();
        }
    }
}
