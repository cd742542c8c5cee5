// Stand-in for Caliburn.Micro's Message.Attach, which no package registry serves. It reads
// "[Event SizeChanged] = [Action StateGridSizeChanged($eventArgs)]" (several joined by ';') or the
// short form "EditState('BP')" on the element's default event. Parameters: $dataContext, $source,
// $eventArgs and quoted strings. The method runs on the nearest DataContext up the tree that has it.
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;

namespace Caliburn.Micro
{
    public static class Message
    {
        public static readonly DependencyProperty AttachProperty =
            DependencyProperty.RegisterAttached("Attach", typeof(string), typeof(Message), new PropertyMetadata(null, OnAttachChanged));

        private static readonly Regex FullForm = new Regex(@"^\[\s*Event\s+(\w+)\s*\]\s*=\s*\[\s*Action\s+(.+)\]$");
        private static readonly Regex ActionForm = new Regex(@"^(\w+)\s*(?:\((.*)\))?$");

        public static string GetAttach(DependencyObject d)
        {
            return (string)d.GetValue(AttachProperty);
        }

        public static void SetAttach(DependencyObject d, string value)
        {
            d.SetValue(AttachProperty, value);
        }

        private static void OnAttachChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var text = e.NewValue as string;
            if (string.IsNullOrWhiteSpace(text))
                return;

            foreach (var message in text.Split(';').Select(m => m.Trim()).Where(m => m.Length > 0))
            {
                string eventName;
                string action = message;
                var full = FullForm.Match(message);
                if (full.Success)
                {
                    eventName = full.Groups[1].Value;
                    action = full.Groups[2].Value.Trim();
                }
                else
                {
                    eventName = ConventionManager.GetElementConvention(d.GetType())?.EventName;
                }

                var parsed = ActionForm.Match(action);
                if (eventName == null || !parsed.Success)
                    throw new FormatException("Cannot read the message \"" + message + "\".");
                var parameters = parsed.Groups[2].Success && parsed.Groups[2].Value.Trim().Length > 0
                    ? parsed.Groups[2].Value.Split(',').Select(p => p.Trim()).ToArray()
                    : new string[0];
                AttachAction(d, eventName, parsed.Groups[1].Value, parameters);
            }
        }

        /// <summary>
        /// Calls the method when the element raises the event.
        /// </summary>
        internal static void AttachAction(DependencyObject element, string eventName, string methodName, string[] parameters)
        {
            var eventInfo = element.GetType().GetEvent(eventName);
            if (eventInfo == null)
                throw new ArgumentException(element.GetType().Name + " has no event " + eventName + ".");
            var handler = new ActionHandler { Element = element, MethodName = methodName, Parameters = parameters };
            var invoke = typeof(ActionHandler).GetMethod("Invoke");
            eventInfo.AddEventHandler(element, Delegate.CreateDelegate(eventInfo.EventHandlerType, handler, invoke));
        }

        private class ActionHandler
        {
            public DependencyObject Element;
            public string MethodName;
            public string[] Parameters;

            public void Invoke(object sender, EventArgs args)
            {
                for (var node = Element; node != null; node = Parent(node))
                {
                    var target = (node as FrameworkElement)?.DataContext ?? (node as FrameworkContentElement)?.DataContext;
                    // If no DataContext up the tree has a method of that name and parameter count,
                    // the event is ignored here. Caliburn.Micro throws an exception saying no
                    // target was found.
                    var method = target?.GetType().GetMethods().FirstOrDefault(m => m.Name == MethodName && m.GetParameters().Length == Parameters.Length);
                    if (method != null)
                    {
                        method.Invoke(target, method.GetParameters().Select((p, i) => Value(Parameters[i], p, args)).ToArray());
                        return;
                    }
                }
            }

            private object Value(string parameter, ParameterInfo info, EventArgs args)
            {
                object value;
                // Only $dataContext, $source and $eventArgs are known here. Caliburn.Micro also
                // knows values such as $view and $executionContext, which this stub passes on as
                // literal text.
                switch (parameter.ToLowerInvariant())
                {
                    case "$datacontext":
                        value = (Element as FrameworkElement)?.DataContext ?? (Element as FrameworkContentElement)?.DataContext;
                        break;
                    case "$source":
                        value = Element;
                        break;
                    case "$eventargs":
                        value = args;
                        break;
                    default:
                        // Unquoted text is also passed as a string. Caliburn.Micro reads an
                        // unquoted word as the name of an element and binds to its value.
                        value = parameter.Trim('\'', '"');
                        break;
                }
                if (value is IConvertible && !info.ParameterType.IsInstanceOfType(value))
                    value = Convert.ChangeType(value, Nullable.GetUnderlyingType(info.ParameterType) ?? info.ParameterType);
                return value;
            }

            private static DependencyObject Parent(DependencyObject node)
            {
                var visual = node is Visual ? VisualTreeHelper.GetParent(node) : null;
                return visual ?? LogicalTreeHelper.GetParent(node);
            }
        }
    }
}
