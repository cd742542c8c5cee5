/*
 * A WPF behavior that snaps a slider's value down to the nearest SmallChange step above Minimum
 * whenever it changes. Minimum and Maximum themselves are only rounded.
 */
using System.Windows.Controls;
using System.Windows.Interactivity;
using System;

namespace VS2ThemeEditor
{
    public class SnappingSlider : Behavior<Slider>
    {
        public SnappingSlider()
        {
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.ValueChanged += AssociatedObject_ValueChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.ValueChanged -= AssociatedObject_ValueChanged;
        }

        /// <summary>
        /// Example: with Minimum 0 and SmallChange 5, a new value of 13.7 floors to step 2, which
        /// gives 10. Setting Value re-enters this handler, but the second pass computes the same
        /// value, so it settles.
        /// </summary>
        void AssociatedObject_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> e)
        {
            if (e.NewValue != AssociatedObject.Maximum && e.NewValue != AssociatedObject.Minimum)
            {
                var rough = Math.Floor((e.NewValue - AssociatedObject.Minimum) / AssociatedObject.SmallChange);
                rough = (rough * AssociatedObject.SmallChange) + AssociatedObject.Minimum;
                AssociatedObject.Value = Math.Round(rough);
            }
            else
            {
                AssociatedObject.Value = Math.Round(e.NewValue);
            }
        }
    }
}
