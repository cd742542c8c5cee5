/*
 * Builds shells on a fresh theme and calls the shell's non-public theme methods by reflection, so
 * tests can write and read theme files directly. Save and Open pass those methods a
 * DoWorkEventArgs as a worker would, with null for the sender. Open then takes the theme from
 * args.Result.
 */
using System.ComponentModel;
using System.Dynamic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Xml.Linq;
using VS2ThemeEditor;
using VS2ThemeEditor.Model;
using Xunit;

// FeatureManager is one shared instance, so tests that set its simulator type run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VS2ThemeEditor.Tests
{
    /// <summary>
    /// Reaches the shell's private theme reading and writing, which the program runs on a
    /// BackgroundWorker behind its file dialogs.
    /// </summary>
    internal static class TestSupport
    {
        public static ShellViewModel ShellWith(int simulatorType)
        {
            var shell = new ShellViewModel();
            shell.CurrentTheme = new Theme { Name = "Ward", SimulatorType = simulatorType };
            // SimulatorTypeChanged passes the type to the shared FeatureManager and sets the
            // shell's Can flags, as ShellViewModelTests checks.
            shell.SimulatorTypeChanged();
            return shell;
        }

        public static void Save(ShellViewModel shell, string path)
        {
            using (var stream = File.Create(path))
            {
                // The argument is read dynamically, so these member names must match what
                // SaveThemeToDisk reads. The stream is closed only after the call returns.
                dynamic data = new ExpandoObject();
                data.Stream = stream;
                data.FileName = "theme.xml";
                data.Theme = shell.CurrentTheme;
                Call(shell, "SaveThemeToDisk", null, new DoWorkEventArgs(data));
            }
        }

        public static Theme Open(ShellViewModel shell, string path)
        {
            var args = new DoWorkEventArgs(File.OpenRead(path));
            Call(shell, "LoadThemeFromDisk", null, args);
            return (Theme)args.Result;
        }

        public static Theme Read(ShellViewModel shell, XDocument document)
        {
            return (Theme)Call(shell, "ReadThemeFromDocument", document);
        }

        public static object Call(object target, string method, params object[] args)
        {
            try
            {
                // GetMethod matches on the name alone, so the named method must exist and have no
                // overload, or the lookup fails before anything is invoked.
                return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // Rethrowing the inner exception keeps its own stack trace; the bare throw after
                // it is never reached.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
