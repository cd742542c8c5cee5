using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using VS2ThemeEditor.Model;

namespace VS2ThemeEditor
{
    /// <summary>
    /// Shows a tile where the simulator has any of the features named by the parameter, joined by
    /// ','; a name that is no MainFeatures member (etCO2) always shows. The bound CurrentTheme is
    /// only there so that SimulatorTypeChanged, which re-raises it, re-evaluates the tiles.
    /// </summary>
    public class FeatureVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            foreach (var name in ((string)parameter).Split(','))
            {
                if (!Enum.IsDefined(typeof(MainFeatures), name)
                    || FeatureManager.Instance.IsMainFeatureAvailable((MainFeatures)Enum.Parse(typeof(MainFeatures), name)))
                    return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
