/*
 * Code-behind that only loads the help view's XAML.
 */
using System.Windows.Controls;

namespace VS2ThemeEditor
{
    public partial class HelpView : UserControl
    {
        public HelpView()
        {
            InitializeComponent();
        }
    }
}
