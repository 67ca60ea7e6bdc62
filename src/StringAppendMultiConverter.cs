/*
 * Multi-binding converter that joins the ToString of each bound value in order, with no separator,
 * skipping nulls and unresolved bindings (UnsetValue). ["Page ", 3, UnsetValue] gives "Page 3",
 * and a null or empty array gives an empty string. Converting back is not supported.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Data;

namespace Rain
{
    public class StringAppendMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var sb = new StringBuilder();
            if (values != null && values.Length != 0)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    if (values[i] != null && values[i] != DependencyProperty.UnsetValue)
                    {
                        sb.Append(values[i].ToString());
                    }
                }
            }
            return sb.ToString();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
