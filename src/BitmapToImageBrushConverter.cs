/*
 * Binding converter that turns a System.Drawing.Bitmap into a WPF ImageBrush by encoding it as PNG
 * into a memory stream and decoding that stream with ImageSourceConverter. Values that are not
 * bitmaps, including null, convert to null.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Windows.Media;

namespace Rain
{
    /// <summary>
    /// http://stackoverflow.com/questions/1546091/wpf-createimage-from-system-drawing-bitmap
    /// </summary>
    [ValueConversion(typeof(System.Drawing.Bitmap), typeof(ImageBrush))]
    public class BitmapToImageBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Bitmap bmp = value as Bitmap;
            if (bmp == null)
            {
                return null;
            }
            // The PNG round trip moves the pixels out of GDI+ into a format that WPF's image
            // decoding can read.
            MemoryStream ms = new MemoryStream();
            bmp.Save(ms, ImageFormat.Png);

            ImageBrush brush = new ImageBrush();
            ImageSourceConverter converter = new ImageSourceConverter();
            brush.ImageSource = (ImageSource)converter.ConvertFrom(ms);

            return brush;

        }

        /// <summary>
        /// Converting back always throws, so bindings using this converter must be one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
