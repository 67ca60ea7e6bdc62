using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Rain
{
    /// <summary>
    /// A student card: avatar, name, number, and a separator line under it when stacked.
    /// </summary>
    public partial class ImageTextBlock : UserControl
    {
        /// <summary>
        /// Registered without metadata, so the default is null and no change callback runs; Text
        /// and Text2 are registered the same way.
        /// </summary>
        public static readonly DependencyProperty ImageProperty =
                        DependencyProperty.Register("Image", typeof(ImageSource), typeof(ImageTextBlock));

        /// <summary>
        /// The wrapper only forwards to GetValue and SetValue. XAML and bindings set the value
        /// through the property system directly, so logic added here would be skipped.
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

        public static readonly DependencyProperty TextProperty =
                        DependencyProperty.Register("Text", typeof(string), typeof(ImageTextBlock));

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

        public static readonly DependencyProperty Text2Property =
                        DependencyProperty.Register("Text2", typeof(string), typeof(ImageTextBlock));

        public string Text2
        {
            get
            {
                return (string)GetValue(Text2Property);
            }
            set
            {
                SetValue(Text2Property, value);
            }
        }

        /// <summary>
        /// No metadata is given, so the default is Visibility.Visible, the enum's zero value, and a
        /// card shows its line unless told otherwise.
        /// </summary>
        public static readonly DependencyProperty LineVisibilityProperty =
                        DependencyProperty.Register("LineVisibility", typeof(Visibility), typeof(ImageTextBlock));

        public Visibility LineVisibility
        {
            get
            {
                return (Visibility)GetValue(LineVisibilityProperty);
            }
            set
            {
                SetValue(LineVisibilityProperty, value);
            }
        }

        public ImageTextBlock()
        {
            InitializeComponent();
        }
    }
}
