/*
 * Converts a bound Color into a new SolidColorBrush for one-way WPF bindings. A null value passes
 * through as null, and converting back always throws NotSupportedException.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Rain
{
    /// <summary>
    ///     Converts a <see cref="Color" /> value to a <see cref="SolidColorBrush" />.
    /// </summary>
    public sealed class ColorToBrushConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;

            // The value is unboxed directly, so any non-Color value throws InvalidCastException.
            // Each call creates a separate brush.
            return new SolidColorBrush((Color)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter,
          System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion IValueConverter Members
    }
}
