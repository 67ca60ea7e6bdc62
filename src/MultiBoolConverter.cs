using System;
using System.Windows;
using System.Windows.Controls;

namespace Rain
{
    /// <summary>
    ///     Converts the first two bound boolean values into one by evaluating an AND function.
    ///     Returns false when either of them is unset.
    /// </summary>
    public class MultiBoolConverter : System.Windows.Data.IMultiValueConverter
    {
        #region IMultiValueConverter Members

        /// <summary>
        /// Only the first two values are read; fewer than two throws. UnsetValue arrives while a
        /// binding has not resolved yet; null or any other non-bool throws on the cast.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values[0]==DependencyProperty.UnsetValue)
            {
                return false;
            }
            if (values[1] == DependencyProperty.UnsetValue)
            {
                return false;
            }
            bool bool0 = (bool)values[0];
            bool bool1 = (bool)values[1];
            return (bool0 && bool1);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion IMultiValueConverter Members
    }
}
