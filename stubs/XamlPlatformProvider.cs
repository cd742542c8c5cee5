// Stand-in for Caliburn.Micro's WPF platform provider, which no package registry serves: UI-thread
// calls go through the Dispatcher, and closing a model closes the window of its view.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Caliburn.Micro
{
    public class XamlPlatformProvider : IPlatformProvider
    {
        private readonly Dispatcher dispatcher = Dispatcher.CurrentDispatcher;

        public bool InDesignMode => DesignerProperties.GetIsInDesignMode(new DependencyObject());

        public bool PropertyChangeNotificationsOnUIThread => true;

        public void BeginOnUIThread(Action action)
        {
            dispatcher.BeginInvoke(action);
        }

        public Task OnUIThreadAsync(Func<Task> action)
        {
            return dispatcher.CheckAccess() ? action() : dispatcher.InvokeAsync(action).Task.Unwrap();
        }

        public void OnUIThread(Action action)
        {
            if (dispatcher.CheckAccess())
                action();
            else
                dispatcher.Invoke(action);
        }

        /// <summary>
        /// Returns the view exactly as given. Caliburn.Micro's own provider instead hands back the
        /// content of a view that is marked as generated.
        /// </summary>
        public object GetFirstNonGeneratedView(object view)
        {
            return view;
        }

        public void ExecuteOnFirstLoad(object view, Action<object> handler)
        {
            var element = view as FrameworkElement;
            if (element == null)
                return;
            if (element.IsLoaded)
            {
                handler(element);
                return;
            }
            RoutedEventHandler loaded = null;
            loaded = (s, e) => { element.Loaded -= loaded; handler(element); };
            element.Loaded += loaded;
        }

        public void ExecuteOnLayoutUpdated(object view, Action<object> handler)
        {
            var element = view as FrameworkElement;
            if (element == null)
                return;
            EventHandler updated = null;
            updated = (s, e) => { element.LayoutUpdated -= updated; handler(element); };
            element.LayoutUpdated += updated;
        }

        /// <summary>
        /// Closes the first window that holds one of the model's views.
        /// </summary>
        public Func<CancellationToken, Task> GetViewCloseAction(object viewModel, ICollection<object> views, bool? dialogResult)
        {
            return token =>
            {
                foreach (var view in views)
                {
                    var window = view as Window ?? (view is DependencyObject element ? Window.GetWindow(element) : null);
                    if (window == null)
                        continue;
                    if (dialogResult != null)
                        window.DialogResult = dialogResult;
                    window.Close();
                    break;
                }
                return Task.FromResult(0);
            };
        }
    }
}
