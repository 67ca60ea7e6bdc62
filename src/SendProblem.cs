/*
 * Shows a borderless, transparent, always-on-top window whose only content is one button with a
 * rounded-border template parsed from a XAML string. Callers place and size that button inside the
 * window with SetPosition.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Markup;

namespace Rain
{
    class SendProblem:Window
    {
        private Button sendBtn = new Button();
        public SendProblem()
        {
            this.Topmost = true;
            this.WindowStyle = WindowStyle.None;
            this.ShowInTaskbar = false;
            // WPF only allows transparency when WindowStyle is None, so the WindowStyle assignment
            // above must come first.
            this.AllowsTransparency = true;
            this.ResizeMode = ResizeMode.NoResize;

            this.Background = Brushes.Transparent;

            string xaml = "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' TargetType =\"Button\"><Border CornerRadius=\"5\"><ContentPresenter/></Border></ControlTemplate>";
            // The parsed template replaces the default button chrome with a plain Border of
            // 5-pixel corner radius around the content.
            sendBtn.Template = (ControlTemplate)XamlReader.Parse(xaml);

            sendBtn.Content = "发送此题目";
            sendBtn.FontFamily = new FontFamily("Microsoft YaHei");
            sendBtn.FontSize = 24;
            this.Content = sendBtn;
            sendBtn.Click += new RoutedEventHandler(SendBtn_Click);
        }

        private void SendBtn_Click(object sender, RoutedEventArgs e)
        {

        }

        public void SetPosition(double left,double top,double width,double height)
        {
            sendBtn.Height = height;
            sendBtn.Width = width;
            // The left and top values become margins, so they offset the button from the window's
            // top-left corner and are not screen coordinates.
            sendBtn.Margin = new Thickness(left,top,0,0);
        }
    }
}
