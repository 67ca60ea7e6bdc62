/*
 * Builds a WPF window holding a strip of buttons. AddButton creates each StripButton, sizes it
 * from fixed base dimensions times ScreenScale, sets its text, font, optional image background,
 * click handler and tag, then appends it to the panel. ScreenScale must be set before buttons are
 * added, because size is computed only when a button is created. CanWork tells whether anything
 * has been added yet, and BorderMargin reads and writes the buttonStrip element's margin.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Rain.Controls.ButtonStripBox
{
    public partial class ButtonStripWindow : Window, IDisposable
    {
        /// <summary>
        /// 按钮宽
        /// </summary>
        private const int ButtonWidth = 37;

        /// <summary>
        /// 按钮高
        /// </summary>
        private const int ButtonHeight = 48;

        // 样式键
        private const string ButtonStyleKey = "ButtonStyle";

        /// <summary>
        /// 调整大小比例
        /// </summary>
        public double ScreenScale { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
 	    public ButtonStripWindow()
            : base()
        {
            InitializeComponent();
            // The scale starts at 1, so buttons get the base 37 by 48 size unless a caller sets
            // another scale before adding them.
            this.ScreenScale = 1;
        }

        /// <summary>
        /// 添加按钮
        /// </summary>
        /// <param name="name"></param>
        /// <param name="text"></param>
        /// <param name="do_click"></param>
        /// <returns></returns>
        public StripButton AddButton(string name, System.Drawing.Bitmap image, string text, double fontSize, string tooltip, RoutedEventHandler do_click, string tag)
        {
            try
            {
                StripButton button = new StripButton();
                button.Name = name;
                // The size is fixed here. With ScreenScale 1.5 a button is 55.5 by 72, and
                // changing ScreenScale later does not resize buttons already added.
                button.Width = ButtonWidth * ScreenScale;
                button.Height = ButtonHeight * ScreenScale;
                button.SetContent(text);
                button.FontSize = fontSize;
                if (image != null)
                {
                    // With no image the button keeps its default background.
                    button.Background = Utils.BitmapToImageBrush(image);
                }
                if (do_click != null)
                {
                    button.SetClick(do_click);
                }
                if (!string.IsNullOrEmpty(tag))
                {
                    button.Tag = tag;
                }
                // Buttons show in the order they are added.
                this.panel.Children.Add(button);
                return button;
            }
            catch
            {
                // Any exception while building the button gives null rather than propagating, so
                // callers must check the result before using it.
                return null;
            }
        }

        /// <summary>
        /// 是否可以进行
        /// </summary>
        public bool CanWork
        {
            get
            {
                // This counts every child of the panel, so it is true as soon as one button has
                // been added.
                return this.panel.Children.Count > 0;
            }
        }

        /// <summary>
        /// 边距
        /// </summary>
        public Thickness BorderMargin
        {
            set
            {
                this.buttonStrip.Margin = value;
            }
            get
            {
                return this.buttonStrip.Margin;
            }
        }
    }
}
