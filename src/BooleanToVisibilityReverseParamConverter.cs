/*
 * Maps a boolean to Visibility in reverse: false shows the element and true collapses it. Any
 * non-null converter parameter flips the mapping back, so true shows and false collapses.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Rain
{
    public sealed class BooleanToVisibilityReverseParamConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // Null and values that are not booleans leave result false, giving Collapsed with no
            // parameter and Visible with one.
            bool result = false;

            if (value is bool)
            {
                result = !((bool)value);
            }
            else if (value is Nullable<bool>)
            {
                Nullable<bool> val = (Nullable<bool>)value;

                result = (val.HasValue && !val.Value);

            }
            if (parameter == null)
            {
                return (result) ? Visibility.Visible : Visibility.Collapsed;
            }
            else return (result) ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// With no parameter, only Collapsed maps back to true, so both Visible and Hidden give
        /// false; with a parameter the test is reversed. Values that are not Visibility give false.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is Visibility)
            {
                if (parameter == null)
                {
                    return (Visibility)value == Visibility.Collapsed;
                }
                else
                    return (Visibility)value != Visibility.Collapsed;
            }
            else
                return false;

        }
    }
}
