/*
 * Code-behind of the OpeningBreathsCount StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class OpeningBreathsCount : StateEditView
    {
        public OpeningBreathsCount()
        {
            InitializeComponent();
        }
    }
}
