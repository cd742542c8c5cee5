// Stand-in for Caliburn.Micro's WPF window manager and view locator, which no package registry
// serves: it finds a model's view by name, wraps it in a window, binds it to the model, and
// activates the model while the window is open.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Caliburn.Micro
{
    public interface IWindowManager
    {
        bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null);

        void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null);
    }

    public class WindowManager : IWindowManager
    {
        public virtual bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            return CreateWindow(rootModel, true, context, settings).ShowDialog();
        }

        public virtual void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            CreateWindow(rootModel, false, context, settings).Show();
        }

        protected Window CreateWindow(object rootModel, bool isDialog, object context, IDictionary<string, object> settings)
        {
            var view = LocateView(rootModel, context);
            view.DataContext = rootModel;
            var window = EnsureWindow(rootModel, view, isDialog);
            window.DataContext = rootModel;

            if (settings != null)
            {
                foreach (var setting in settings)
                {
                    var property = window.GetType().GetProperty(setting.Key);
                    if (property != null && property.CanWrite)
                        property.SetValue(window, Convert.ChangeType(setting.Value, property.PropertyType), null);
                }
            }

            ConventionManager.BindNamedElements(view, rootModel);
            (rootModel as IViewAware)?.AttachView(view, context);
            (rootModel as IActivate)?.ActivateAsync(CancellationToken.None);
            window.Closed += (s, e) => (rootModel as IDeactivate)?.DeactivateAsync(true, CancellationToken.None);
            return window;
        }

        /// <summary>
        /// Gives the window that shows the view: the view itself when it is a window, else a new
        /// window around it whose title follows the model's DisplayName. A dialog is owned by the
        /// main window. Override to set up the windows this manager shows.
        /// </summary>
        protected virtual Window EnsureWindow(object model, FrameworkElement view, bool isDialog)
        {
            var window = view as Window;
            if (window == null)
            {
                window = new Window { Content = view, SizeToContent = SizeToContent.WidthAndHeight };
                if (model is IHaveDisplayName)
                    window.SetBinding(Window.TitleProperty, new Binding("DisplayName"));
            }
            var owner = Application.Current?.MainWindow;
            if (isDialog && owner != null && owner != window)
                window.Owner = owner;
            return window;
        }

        /// <summary>
        /// XViewModel is shown by XView in the same namespace; with a context, the View suffix
        /// becomes '.' and the context, so StateEditViewModel with "BP" gives StateEdit.BP.
        /// </summary>
        private static FrameworkElement LocateView(object model, object context)
        {
            var modelName = model.GetType().FullName;
            var viewName = modelName.Substring(0, modelName.Length - "Model".Length);
            if (context != null)
                viewName = viewName.Substring(0, viewName.Length - "View".Length) + "." + context;

            var viewType = AssemblySource.Instance.Select(a => a.GetType(viewName)).FirstOrDefault(t => t != null);
            if (viewType == null)
                return new TextBlock { Text = "Cannot find view for " + modelName + "." };
            return (FrameworkElement)Activator.CreateInstance(viewType);
        }
    }
}
