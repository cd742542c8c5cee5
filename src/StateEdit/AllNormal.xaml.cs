/*
 * Code-behind of the AllNormal StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class AllNormal : StateEditView
    {
        public AllNormal()
        {
            InitializeComponent();
        }
    }
}
