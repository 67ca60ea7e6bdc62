/*
 * A WPF multi-binding converter that gives a red brush when its first two bound values are equal,
 * and a fixed ARGB brush otherwise. Values are compared as strings, and a null or unset value
 * gives the fixed brush.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
namespace Rain.Lesson
{
        public class KeyColorConverter : IMultiValueConverter
        {
            private Color normal = Color.FromArgb(255, 177, 177, 177);

            public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // A null value or DependencyProperty.UnsetValue means a binding has not resolved
                // yet. Either one falls back to the normal brush.
                if (values[0] == null || values[1] == null)
                    return new SolidColorBrush(normal);
                if (values[0] == System.Windows.DependencyProperty.UnsetValue || values[1] == System.Windows.DependencyProperty.UnsetValue)
                    return new SolidColorBrush(normal);

                var v1 = values[0] as string;
                var v2 = values[1] as string;

                // The "as" casts turn any non-string value into null. Two non-string values
                // therefore compare equal and give red.
                if (v2 == v1)
                    return new SolidColorBrush(System.Windows.Media.Colors.Red);
                return new SolidColorBrush(normal);
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
            {
                // The converter only works one way, from the bound values to a brush.
                return null;
            }
        }
}
