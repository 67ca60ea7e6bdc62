/*
 * Two converters turn a selected index into previous and next enable states. The previous
 * converter returns false only at index 0. The next converter returns false only when the index
 * equals size - 1.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Rain
{
    /// <summary>
    /// 当索引等于0时，返回false,表示到第一项了
    /// </summary>
    public class IndexToPreviousConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxes directly, so a null or non-int value throws.
            if ((int)value == 0)
            {
                return false;
            }
            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// 当索引==size-1时，返回false,表示到最后一项了
    /// </summary>
    public class IndexToNextConverter : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // values[0] is the index and values[1] is the size. Index 4 of size 5 gives false, and
            // so does index -1 with size 0.
            int index = (int)values[0];
            int size = (int)values[1];
            if (index == size - 1)
            {
                return false;
            }
            return true;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
