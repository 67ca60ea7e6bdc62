/*
 * Multi-binding converter that shows an element only when the first bound value is true and, if
 * the second is set, that one is true as well; every other case collapses it. The values array
 * must hold at least two entries.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Rain
{
    public sealed class DualBooleanToVisibilityParamConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // An unset first value collapses the element at once, whatever the second value is.
            if (values[0] == DependencyProperty.UnsetValue)
            {
                return Visibility.Collapsed;
            }
            else
            {


                // Starts at true and is ANDed with each value. Null counts as false, while values
                // that are neither bool nor null leave result unchanged and so count as true:
                // [true, false] gives Collapsed, [true, "x"] gives Visible.
                bool result = true;

                if (values[0] is bool)
                {
                    result = (bool)values[0] && result;
                }
                else if (values[0] == null || values[0] is Nullable<bool>)
                {
                    Nullable<bool> val = (Nullable<bool>)values[0];

                    result = (val.HasValue && val.Value) && result;

                }
                // An unset second value leaves only the first to decide, so [true, unset] gives
                // Visible.
                if (values[1] == DependencyProperty.UnsetValue)
                {
                    return (result) ? Visibility.Visible : Visibility.Collapsed;
                }
                else
                {
                    if (values[1] is bool)
                    {
                        result = (bool)values[1] && result;

                    }
                    else if (values[1] == null || values[1] is Nullable<bool>)
                    {
                        Nullable<bool> val2 = (Nullable<bool>)values[1];

                        result = (val2.HasValue && val2.Value) && result;

                    }
                    return (result) ? Visibility.Visible : Visibility.Collapsed;
                }


            }
        }

        /// <summary>
        /// Converting back always throws, so the multi-binding must be one-way.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
