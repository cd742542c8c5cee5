/*
 * Code-behind of the TongueFallback StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class TongueFallback : StateEditView
    {
        public TongueFallback()
        {
            InitializeComponent();
        }
    }
}
