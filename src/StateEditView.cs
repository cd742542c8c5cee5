/*
 * A content control that cancels its StateEditViewModel when Escape is pressed. It reaches the
 * view model through the DataContext of the template part named "LayoutRoot".
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using VS2ThemeEditor.Model;

namespace VS2ThemeEditor
{
    public class StateEditView : ContentControl
    {
        public StateEditView() : base()
        {
            DefaultStyleKey = typeof(StateEditView);
            KeyDown += OnKeyDown;
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // This is null before the template is applied or if the template lacks a Grid with
                // this name. In either case, Escape does nothing.
                var element = GetTemplateChild("LayoutRoot") as Grid;
                if (element != null)
                {
                    var vm = element.DataContext as StateEditViewModel;
                    if (vm != null)
                        vm.Cancel();
                }
            }
        }
    }
}
