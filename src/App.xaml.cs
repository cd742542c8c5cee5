using System;
using System.Windows;

namespace VS2ThemeEditor
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Runs on every activation, so the title is reapplied each time.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            MainWindow.Title = "DalleNor Theme Editor";
        }
    }
}
