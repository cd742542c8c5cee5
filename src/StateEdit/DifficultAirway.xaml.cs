/*
 * Code-behind of the DifficultAirway StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class DifficultAirway : StateEditView
    {
        public DifficultAirway()
        {
            InitializeComponent();
        }
    }
}
