using System.Windows;
using Caliburn.Micro;

namespace VS2ThemeEditor
{
    /// <summary>
    /// Shows dialogs owned by and centred on the main window, sized to their content and not
    /// resizable.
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
            }
            return window;
        }
    }
}
