using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace VS2ThemeEditor
{
    /// <summary>
    /// Keeps the attached element square by setting Height to ActualWidth on every size change. The
    /// height change raises SizeChanged again, which settles once both match.
    /// </summary>
    public class UniformScaleTrigger : TriggerBase<FrameworkElement>
    {
        // This recieves the attached object

        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.SizeChanged += new SizeChangedEventHandler(AssociatedObject_SizeChanged);
        }

        // This is the Size Change event for the xaml object it is attached to
        private void AssociatedObject_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.AssociatedObject.Height = this.AssociatedObject.ActualWidth;
        }

        // The detaching is required for memory management
        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.SizeChanged -= new SizeChangedEventHandler(AssociatedObject_SizeChanged);
        }
    }
}
