/*
 * Code-behind of the RR StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class RR : StateEditView
    {
        public RR()
        {
            InitializeComponent();
        }
    }
}
