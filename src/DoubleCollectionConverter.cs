using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace VS2ThemeEditor
{
    /// <summary>
    /// Turns a list of values (SliderValues) into a slider's Ticks, so the slider
    /// snaps to them. A null list gives no ticks.
    /// </summary>
    public class DoubleCollectionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var values = value as IEnumerable<double>;
            return values == null ? null : new DoubleCollection(values);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
