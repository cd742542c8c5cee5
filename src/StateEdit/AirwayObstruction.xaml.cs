/*
 * Code-behind of the AirwayObstruction StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class AirwayObstruction : StateEditView
    {
        public AirwayObstruction()
        {
            InitializeComponent();
        }
    }
}
