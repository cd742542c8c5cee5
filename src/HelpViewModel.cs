using Caliburn.Micro;

namespace VS2ThemeEditor
{
    /// <summary>
    /// The help dialog; ShellViewModel.OpenHelp sizes it to the main window.
    /// </summary>
    public class HelpViewModel : Screen
    {
        private int _screenWidth;
        private int _screenHeight;

        public int ScreenWidth
        {
            get { return _screenWidth; }
            set { _screenWidth = value; NotifyOfPropertyChange(() => ScreenWidth); }
        }

        public int ScreenHeight
        {
            get { return _screenHeight; }
            set { _screenHeight = value; NotifyOfPropertyChange(() => ScreenHeight); }
        }
    }
}
