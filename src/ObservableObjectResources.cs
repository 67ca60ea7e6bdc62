/*
 * Supplies WPF bindings with localized resources and with margins scaled to an element's size.
 * ObservableObjectResources exposes Properties.Resources by key through an indexer and can tell
 * bindings to re-read it. The converters are one-way multi-value converters: values[0] is a base
 * margin, and the later values are a width and/or height measured against a 1366 by 768 reference.
 * A converter returns the margin as given when a size is DependencyProperty.UnsetValue, and leaves
 * a side unscaled when its size is not positive.
 */
#pragma warning disable 0168

using System;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Data;
using System.Globalization;

namespace Rain
{
    /// <summary>
    /// Binding paths such as [close_dialog] go through the indexer, which looks the key up in the
    /// generated resource manager and yields null for an unknown key.
    /// </summary>
    public class ObservableObjectResources : INotifyPropertyChanged
    {
        public object this[string resourceName]
        {
            get
            {
                return Rain.Properties.Resources.ResourceManager.GetObject(resourceName);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// "Item[]" is the property name WPF uses for an indexer, so raising it makes every indexer
        /// binding on this object fetch its value again, for example after the resource culture
        /// changes.
        /// </summary>
        public void UpdateBindings()
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs("Item[]"));
        }
    }

    /// <summary>
    /// values[0] becomes a double margin applied to top and bottom; values[1] is a width compared
    /// with 768. Example: margin 10 at width 1536 gives 10*1536/768 = 20 on top and bottom. A null
    /// width converts to 0 and leaves the margin as given.
    /// </summary>
    [ValueConversion(typeof(double), typeof(Thickness))]
    public class VerticalThicknessScaleConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double margin = System.Convert.ToDouble(values[0]);
            double scaledMargin = margin;

            if (values[1] == DependencyProperty.UnsetValue)
            {
                return new Thickness(0, scaledMargin, 0, scaledMargin);
            }

            double width = System.Convert.ToDouble(values[1]);
            if (width > 0)
            {
                scaledMargin = margin * width / 768;
                return new Thickness(0, scaledMargin, 0, scaledMargin);
            }

            return new Thickness(0, scaledMargin, 0, scaledMargin);
        }

        /// <summary>
        /// One-way only: a binding that pushes a value back gets NotImplementedException.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Same shape as the vertical converter, but it fills left and right and divides by 1366.
    /// Example: margin 10 at width 683 gives 5 on each side.
    /// </summary>
    [ValueConversion(typeof(double), typeof(Thickness))]
    public class HorizontalThicknessScaleConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double margin = System.Convert.ToDouble(values[0]);
            double scaledMargin = margin;

            if (values[1] == DependencyProperty.UnsetValue)
            {
                return new Thickness(scaledMargin, 0, scaledMargin, 0);
            }

            double width = System.Convert.ToDouble(values[1]);
            if (width > 0)
            {
                scaledMargin = margin * width / 1366;
                return new Thickness(scaledMargin, 0, scaledMargin, 0);
            }

            return new Thickness(scaledMargin, 0, scaledMargin, 0);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Starts from a left-right margin only, so top and bottom stay 0 after scaling. Left and right
    /// scale by values[1], taken as a height over 768. Example: margin 12 at height 384 gives 6.
    /// </summary>
    [ValueConversion(typeof(double), typeof(Thickness))]
    public class HeightScaleThicknessConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double margin = System.Convert.ToDouble(values[0]);
            Thickness thickness = new Thickness(margin, 0, margin, 0);

            double left = thickness.Left;
            double top = thickness.Top;
            double right = thickness.Right;
            double bottom = thickness.Bottom;

            if (values[1] == DependencyProperty.UnsetValue)
            {
                return thickness;
            }

            var height = System.Convert.ToDouble(values[1]);
            if (height > 0)
            {
                left = left * height / 768;
                right = right * height / 768;
                top = top * height / 768;
                bottom = bottom * height / 768;
            }

            return new Thickness(left, top, right, bottom);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// values[0] must already be a Thickness, or the cast throws. All four sides scale by width
    /// over 1366, so width 1366 returns the same margin and 2732 doubles it.
    /// </summary>
    [ValueConversion(typeof(double), typeof(Thickness))]
    public class WidthScaleThicknessConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Thickness thickness = (Thickness)values[0];
            double left = thickness.Left;
            double top = thickness.Top;
            double right = thickness.Right;
            double bottom = thickness.Bottom;

            if (values[1] == DependencyProperty.UnsetValue)
            {
                return thickness;
            }

            var width = System.Convert.ToDouble(values[1]);
            if (width > 0)
            {
                left = left * width / 1366;
                right = right * width / 1366;
                top = top * width / 1366;
                bottom = bottom * width / 1366;
            }

            return new Thickness(left, top, right, bottom);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Shrinks but never enlarges. Width scales left and right only below 1366, and height scales
    /// top and bottom only below 768. Example: margin 20 at 683 by 1080 gives 10 left and right and
    /// keeps 20 top and bottom. Needs three values; if either size is unset, nothing scales.
    /// </summary>
    [ValueConversion(typeof(double), typeof(Thickness))]
    public class ThicknessNarrowConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Thickness thickness = (Thickness)values[0];
            double left = thickness.Left;
            double top = thickness.Top;
            double right = thickness.Right;
            double bottom = thickness.Bottom;
            if (values[1] == DependencyProperty.UnsetValue || values[2] == DependencyProperty.UnsetValue)
            {
                return thickness;
            }

            var width = System.Convert.ToDouble(values[1]);
            if (width > 0 && width / 1366 < 1)
            {
                left = left * width / 1366;
                right = right * width / 1366;
            }

            var height = System.Convert.ToDouble(values[2]);
            if (height > 0 && height / 768 < 1)
            {
                top = top * height / 768;
                bottom = bottom * height / 768;
            }

            return new Thickness(left, top, right, bottom);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Like the narrow converter, but it scales both up and down. Example: margin 20 at 2732 by 384
    /// gives 40 left and right and 10 top and bottom.
    /// </summary>
    [ValueConversion(typeof(double), typeof(Thickness))]
    public class ThicknessScaleConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Thickness thickness = (Thickness)values[0];
            double left = thickness.Left;
            double top = thickness.Top;
            double right = thickness.Right;
            double bottom = thickness.Bottom;
            if (values[1] == DependencyProperty.UnsetValue || values[2] == DependencyProperty.UnsetValue)
            {
                return thickness;
            }

            var width = System.Convert.ToDouble(values[1]);
            if(width > 0)
            {
                left = left * width / 1366;
                right = right * width / 1366;
            }

            var height = System.Convert.ToDouble(values[2]);
            if(height > 0)
            {
                top = top * height / 768;
                bottom = bottom * height / 768;
            }

            return new Thickness(left, top, right, bottom);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
