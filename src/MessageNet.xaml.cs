/*
 * Fills a compact network notice with a message, the warning image and two optional buttons, each
 * shown only when its text is non-empty. The action button passes its click to the add-in's
 * MsgNetWinClickAction when one is set. The close button hides ParentWin, which the host window
 * assigns right after creating this control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace Rain
{
    /// <summary>
    /// MessageNet.xaml 的交互逻辑
    /// </summary>
    public partial class MessageNet : UserControl
    {
        public Window ParentWin;

        public MessageNet()
        {
            InitializeComponent();
        }

        public void SetMessage(string msg, string btnText, string closeText)
        {
            msg_textblock.Text = msg;

            warning_image.Source = Utils.BitmapToImageBrush(Properties.Resources.warning).ImageSource;

            // A null or empty btnText collapses the button, which removes it from layout rather
            // than only hiding it; closeText below follows the same rule.
            if (string.IsNullOrEmpty(btnText))
                msg_button.Visibility = Visibility.Collapsed;
            else
            {
                msg_button.Visibility = Visibility.Visible;
                msg_button.Content = btnText;
            }

            if (string.IsNullOrEmpty(closeText))
                ok_button.Visibility = Visibility.Collapsed;
            else
            {
                ok_button.Visibility = Visibility.Visible;
                ok_button.Content = closeText;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (Globals.ThisAddIn.MsgNetWinClickAction != null)
                Globals.ThisAddIn.MsgNetWinClickAction(null);
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            ParentWin.Hide();
        }
    }
}
