/*
 * Code-behind that only loads the shell view's XAML.
 */
using System.Windows.Controls;

namespace VS2ThemeEditor
{
    public partial class ShellView : UserControl
    {
        public ShellView()
        {
            InitializeComponent();
        }
    }
}
