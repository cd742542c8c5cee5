/*
 * Code-behind of the CyanosisThreshold StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class CyanosisThreshold : StateEditView
    {
        public CyanosisThreshold()
        {
            InitializeComponent();
        }
    }
}
