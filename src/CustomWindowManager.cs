using System.Windows;
using System.Windows.Input;
using Caliburn.Micro;

namespace VS2ThemeEditor
{
    /// <summary>
    /// Shows dialogs owned by and centred on the main window, sized to their content, not
    /// resizable and with keyboard focus in the view, so that a page's Escape works at once.
    /// </summary>
    public class CustomWindowManager : WindowManager
    {
        protected override Window EnsureWindow(object model, FrameworkElement view, bool isDialog)
        {
            var window = base.EnsureWindow(model, view, isDialog);
            if (isDialog)
            {
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                window.SizeToContent = SizeToContent.WidthAndHeight;
                window.ResizeMode = ResizeMode.NoResize;
                window.Loaded += (sender, e) => view.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
            }
            return window;
        }
    }
}
