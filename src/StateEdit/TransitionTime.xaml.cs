/*
 * Code-behind of the TransitionTime StateEditView page; it only loads its XAML.
 */
namespace VS2ThemeEditor.StateEdit
{
    public partial class TransitionTime : StateEditView
    {
        public TransitionTime()
        {
            InitializeComponent();
        }
    }
}
