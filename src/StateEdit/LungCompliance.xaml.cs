/*
 * Code-behind of the LungCompliance StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class LungCompliance : StateEditView
    {
        public LungCompliance()
        {
            InitializeComponent();
        }
    }
}
