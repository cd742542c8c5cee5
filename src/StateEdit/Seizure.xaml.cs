/*
 * Code-behind of the Seizure StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class Seizure : StateEditView
    {
        public Seizure()
        {
            InitializeComponent();
        }
    }
}
