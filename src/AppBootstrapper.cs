/*
 * Starts the WPF app through Caliburn.Micro, using a MEF container built from every assembly in
 * AssemblySource. Configure fills the container with a shared window manager, an event aggregator,
 * the container itself and its catalog. GetAllInstances then resolves services by their contract
 * name. OnStartup opens the ShellViewModel window with a minimum height of 768.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using Caliburn.Micro;
using System.Windows.Controls;
using System.Windows;

namespace VS2ThemeEditor
{
    public class AppBootstrapper : BootstrapperBase
    {
        private CompositionContainer container;

        public AppBootstrapper()
            : base(true)
        {
            // The logger is set after Initialize, so messages logged during Initialize do not
            // reach DebugLogger.
            Initialize();
            LogManager.GetLog = type => new DebugLogger();
        }

        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            var settings = new Dictionary<string, object>();
            settings.Add("MinHeight", 768);
            DisplayRootViewFor<ShellViewModel>(settings);
        }

        protected override void Configure()
        {
            var catalog = new AggregateCatalog(AssemblySource.Instance.Select(x => new AssemblyCatalog(x)).OfType<ComposablePartCatalog>());

            container = new CompositionContainer(catalog);

            var batch = new CompositionBatch();

            batch.AddExportedValue<IWindowManager>(new WindowManager());
            batch.AddExportedValue<IEventAggregator>(new EventAggregator());
            batch.AddExportedValue(container);
            batch.AddExportedValue(catalog);

            container.Compose(batch);

            // Lets a Slider named after a view-model property bind its Value, and makes
            // ValueChanged its default action event.
            ConventionManager.AddElementConvention<Slider>(Slider.ValueProperty, "Value", "ValueChanged");
        }

        protected override IEnumerable<object> GetAllInstances(Type serviceType)
        {
            return container.GetExportedValues<object>(AttributedModelServices.GetContractName(serviceType));
        }
    }

    /// <summary>
    /// Every method has an empty body, so all log messages are dropped.
    /// </summary>
    internal class DebugLogger : ILog
    {
        public void Info(string format, params object[] args) { }

        public void Warn(string format, params object[] args) { }

        public void Error(Exception exception)
        {
        }
    }
}
