/*
 * A value converter that maps a number to an interval step. The input can be anything whose
 * ToString parses as an int; null, unset or unparsable input gives 1. Converting back is not
 * supported.
 */
using System;
using System.Windows.Data;

namespace Rain.Lesson
{
    public class StringIntervalConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || value == System.Windows.DependencyProperty.UnsetValue)
            {
                return 1;
            }
            else {
                int iValue;
                if (int.TryParse(value.ToString(),out iValue)) {
                    return IntervalRules(iValue);
                }
                else {
                    return 1;
                }
            }
        }

        // 控制不同区间间隔情况
        private double IntervalRules(int num) {
            // Below 100 the steps are fixed: 10 for 50 and up, 5 for 20 and up, 2 for 10 and up,
            // and 1 otherwise, which includes negative numbers. From 100 up, the method divides by
            // ten and multiplies the result by ten: 250 gives 25, then 5, then 50; 1234 gives 123,
            // then 12, then 2, then 200.
            int tenth = num / 10;
            // 大于100后间隔是规律的
            if (num>=100) {
                return IntervalRules(tenth)*10;
            } else if (num >= 50) { return 10; }
            else if (num >= 20) { return 5; }
            else if (num >= 10) { return 2; }
            else return 1;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
           throw new NotImplementedException();
        }
    }
}
