/*
 * Code-behind of the EnlargedLiver StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class EnlargedLiver : StateEditView
    {
        public EnlargedLiver()
        {
            InitializeComponent();
        }
    }
}
