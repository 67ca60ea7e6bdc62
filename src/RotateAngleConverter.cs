/*
 * WPF one-way converter that turns an integer into a quarter-turn angle. A positive value gives
 * value % 4 * 90, so 5 gives 90 and 7 gives 270; zero and negative values give 0.
 */
using System;
using System.Windows.Data;

namespace Rain
{
    public class RotateAngleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var width = (int)value;
            if (width > 0)
            {
                return width % 4 * 90;
            }
            return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
