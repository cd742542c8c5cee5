/*
 * Code-behind of the Temp StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class Temp : StateEditView
    {
        public Temp()
        {
            InitializeComponent();
        }
    }
}
