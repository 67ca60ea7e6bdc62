/*
 * A Button with extra Image and Text dependency properties for its template to show.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Rain
{
    public class ImgTextButton : Button
    {
        public static readonly DependencyProperty ImageProperty =
                        DependencyProperty.Register("Image", typeof(ImageSource), typeof(ImgTextButton));

        /// <summary>
        /// Registered without metadata, so the default is null.
        /// </summary>
        public ImageSource Image
        {
            get
            {
                return (ImageSource)GetValue(ImageProperty);
            }
            set
            {
                SetValue(ImageProperty, value);
            }
        }

        // Text
        public static readonly DependencyProperty TextProperty =
                        DependencyProperty.Register("Text", typeof(string), typeof(ImgTextButton));

        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        static ImgTextButton()
        {
            // Makes WPF look up a default style keyed by ImgTextButton in the theme resources.
            // Without it, the control would take the plain Button style, which shows neither Image
            // nor Text.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImgTextButton), new FrameworkPropertyMetadata(typeof(ImgTextButton)));
        }
    }
}
