/*
 * Code-behind of the HeartSound StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class HeartSound : StateEditView
    {
        public HeartSound()
        {
            InitializeComponent();
        }
    }
}
