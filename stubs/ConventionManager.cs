// Stand-in for Caliburn.Micro's WPF naming conventions, which no package registry serves: a named
// element whose name is a model method calls it on the element's default event, with Can<Name>
// driving IsEnabled; a name that is a property path (CurrentState_HR) binds the element's
// registered property two-way.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Caliburn.Micro
{
    public class ElementConvention
    {
        public DependencyProperty BindableProperty { get; set; }
        public string ParameterProperty { get; set; }
        public string EventName { get; set; }
    }

    public static class ConventionManager
    {
        /// <summary>
        /// At start only ButtonBase has a convention, so other named elements are skipped unless a
        /// convention is added for them. Caliburn.Micro registers conventions for many controls,
        /// such as TextBox and Selector.
        /// </summary>
        private static readonly Dictionary<Type, ElementConvention> conventions = new Dictionary<Type, ElementConvention>
        {
            { typeof(ButtonBase), new ElementConvention { BindableProperty = ContentControl.ContentProperty, ParameterProperty = "DataContext", EventName = "Click" } }
        };

        public static ElementConvention AddElementConvention<T>(DependencyProperty bindableProperty, string parameterProperty, string eventName)
        {
            var convention = new ElementConvention { BindableProperty = bindableProperty, ParameterProperty = parameterProperty, EventName = eventName };
            conventions[typeof(T)] = convention;
            return convention;
        }

        /// <summary>
        /// The convention registered for the type or its nearest base type, or null.
        /// </summary>
        public static ElementConvention GetElementConvention(Type elementType)
        {
            for (var type = elementType; type != null; type = type.BaseType)
            {
                if (conventions.TryGetValue(type, out ElementConvention convention))
                    return convention;
            }
            return null;
        }

        /// <summary>
        /// Applies the conventions to every named element in the view's logical tree.
        /// </summary>
        public static void BindNamedElements(DependencyObject view, object model)
        {
            foreach (var element in LogicalDescendants(view).OfType<FrameworkElement>().Where(e => !string.IsNullOrEmpty(e.Name)))
            {
                var convention = GetElementConvention(element.GetType());
                if (convention == null)
                    continue;

                var modelType = model.GetType();
                var method = modelType.GetMethod(element.Name);
                if (method != null)
                {
                    // The action is attached with no parameters, so a model method that takes any
                    // is never found when the event fires. Caliburn.Micro fills such parameters
                    // from elements or special values with matching names.
                    Message.AttachAction(element, convention.EventName, element.Name, new string[0]);
                    if (modelType.GetProperty("Can" + element.Name) != null)
                        element.SetBinding(UIElement.IsEnabledProperty, new Binding("Can" + element.Name) { Mode = BindingMode.OneWay });
                }
                else if (IsPropertyPath(modelType, element.Name)
                    && BindingOperations.GetBindingBase(element, convention.BindableProperty) == null
                    && element.ReadLocalValue(convention.BindableProperty) == DependencyProperty.UnsetValue)
                {
                    element.SetBinding(convention.BindableProperty, new Binding(element.Name.Replace('_', '.')) { Mode = BindingMode.TwoWay });
                }
            }
        }

        private static bool IsPropertyPath(Type type, string name)
        {
            foreach (var part in name.Split('_'))
            {
                var property = type?.GetProperty(part);
                if (property == null)
                    return false;
                type = property.PropertyType;
            }
            return true;
        }

        private static IEnumerable<DependencyObject> LogicalDescendants(DependencyObject parent)
        {
            foreach (var child in LogicalTreeHelper.GetChildren(parent).OfType<DependencyObject>())
            {
                yield return child;
                foreach (var descendant in LogicalDescendants(child))
                    yield return descendant;
            }
        }
    }
}
