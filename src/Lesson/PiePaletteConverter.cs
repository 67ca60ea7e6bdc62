/*
 * A WPF value converter that turns an integer index into a solid brush. Null, unset or negative
 * input gives white; any other index picks one of five colors in a cycle. Converting back is not
 * supported.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Media;

namespace Rain.Lesson
{
    public class PiePaletteConverter: IValueConverter
    {
        private List<string> ForeColors = new List<string>() { "#13a1d0", "#f66c35", "#e96363", "#27b3bc", "#ec8618",
																"#c564b6", "#37c38d", "#dfbe26", "#8059ba", "#5cc45b",
																"#a4cc2b", "#1368d0" };
        private List<string> color = new List<string>() { "#9fe0f6", "#3fe3c3", "#9defbf", "#f4d4ad", "#f5f185"};
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || value == System.Windows.DependencyProperty.UnsetValue)
            {
                return new SolidColorBrush(Colors.White);
            }
            else {
                // The value must be a boxed int, because a direct cast accepts no other type.
                int beginIndex = (int)value;
                if (beginIndex < 0)
                {
                    return new SolidColorBrush(Colors.White);
                }
                else {
                    // The palette repeats every five indices: index 7 gives 7 % 5 = 2, the third
                    // color.
                    int i = beginIndex % 5;
                    SolidColorBrush cb = new SolidColorBrush((Color)ColorConverter.ConvertFromString(color[i]));
                    return cb;
                }
            }
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
           throw new NotImplementedException();
        }
    }
}
