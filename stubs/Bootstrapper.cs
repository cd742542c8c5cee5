// Stand-in for Caliburn.Micro's WPF bootstrapper (BootstrapperBase, AssemblySource), which no
// package registry serves: it installs the WPF platform provider, collects the application's
// assemblies, runs Configure and shows the root view on the application's Startup.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace Caliburn.Micro
{
    /// <summary>
    /// The application's assemblies: views are looked up in them.
    /// </summary>
    public static class AssemblySource
    {
        public static readonly List<Assembly> Instance = new List<Assembly>();
    }

    public abstract class BootstrapperBase
    {
        private readonly bool useApplication;
        private bool isInitialized;

        protected BootstrapperBase(bool useApplication = true)
        {
            this.useApplication = useApplication;
        }

        public void Initialize()
        {
            if (isInitialized)
                return;
            isInitialized = true;

            PlatformProvider.Current = new XamlPlatformProvider();
            AssemblySource.Instance.Clear();
            AssemblySource.Instance.Add(GetType().Assembly);
            Configure();

            if (useApplication && Application.Current != null)
                Application.Current.Startup += OnStartup;
        }

        protected virtual void Configure()
        {
        }

        protected virtual void OnStartup(object sender, StartupEventArgs e)
        {
        }

        protected virtual IEnumerable<object> GetAllInstances(Type serviceType)
        {
            return new object[0];
        }

        /// <summary>
        /// Creates the model and shows it in the main window, through the exported window manager.
        /// </summary>
        protected void DisplayRootViewFor<TViewModel>(IDictionary<string, object> settings = null)
        {
            var windowManager = GetAllInstances(typeof(IWindowManager)).OfType<IWindowManager>().First();
            windowManager.ShowWindow(Activator.CreateInstance(typeof(TViewModel)), null, settings);
        }
    }
}
