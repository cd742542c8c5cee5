/*
 * Code-behind of the PulmonaryResistance StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class PulmonaryResistance : StateEditView
    {
        public PulmonaryResistance()
        {
            InitializeComponent();
        }
    }
}
