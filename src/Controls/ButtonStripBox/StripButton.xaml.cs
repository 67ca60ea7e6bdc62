/*
 * Wraps an inner WPF button in a UserControl. Tag, Background, FontSize and FontFamily are
 * declared with the same names as inherited members, so they hide them. Through a
 * StripButton-typed reference they read and write the inner button, but through a base-typed
 * reference they reach the UserControl's own values. SetClick and SetContent give the owner the
 * only way in to the inner button's click and text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Rain.Controls.ButtonStripBox
{
    public partial class StripButton : UserControl
    {
        /// <summary>
        /// 标签
        /// </summary>
        public object Tag
        {
            set
            {
                this.button.Tag = value;
            }
            get
            {
                return this.button.Tag;
            }
        }

        /// <summary>
        /// 背景
        /// </summary>
        public System.Windows.Media.Brush Background
        {
            get
            {
                return this.button.Background;
            }
            set
            {
                this.button.Background = value;
            }
        }

        /// <summary>
        /// 字体大小
        /// </summary>
        public double FontSize
        {
            get
            {
                return this.button.FontSize;
            }
            set
            {
                this.button.FontSize = value;
            }
        }

        /// <summary>
        /// 字体名
        /// </summary>
        public FontFamily FontFamily
        {
            get
            {
                return this.button.FontFamily;
            }
            set
            {
                this.button.FontFamily = value;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public StripButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 设置点击触发事件
        /// </summary>
        /// <param name="do_click"></param>
        public void SetClick(RoutedEventHandler do_click)
        {
            if (do_click != null)
            {
                // Handlers accumulate, so passing the same handler twice makes it run twice per
                // click. Nothing here removes one.
                this.button.Click += do_click;
            }
        }

        /// <summary>
        /// 设置文本
        /// </summary>
        /// <param name="text"></param>
        public void SetContent(string text)
        {
            // This replaces any earlier content with the plain string.
            this.button.Content = text;
        }
    }
}
