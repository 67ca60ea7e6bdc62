/*
 * Fills a warning panel with a message, the shared warning image and an optional action button,
 * and hides its host window when the ignore button is pressed. The host window must be assigned to
 * ParentWin before the ignore button is clicked, and the action button's click is passed to the
 * add-in's MsgWinClickAction when one is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace Rain
{
    /// <summary>
    /// MessageContent.xaml 的交互逻辑
    /// </summary>
    public partial class MessageContent : UserControl
    {
        public Window ParentWin;

        public MessageContent()
        {
            InitializeComponent();
        }

        public void SetMessage(string msg, string btnText, bool showOK)
        {
            msg_textblock.Text = msg;

            warning_image.Source = Utils.BitmapToImageBrush(Properties.Resources.warning).ImageSource;
            // The ignore label is read and assigned inside a call to Invoke on the add-in's
            // dispatcher, which blocks until that work completes.
            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
            {
                ok_button.Content = Globals.ThisAddIn.LanguageHelperObj.GetMsgLableValue("ignore", true);
            }));

            if (string.IsNullOrEmpty(btnText))
                msg_button.Visibility = Visibility.Collapsed;
            else
            {
                msg_button.Visibility = Visibility.Visible;
                msg_button.Content = btnText;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (Globals.ThisAddIn.MsgWinClickAction != null)
                Globals.ThisAddIn.MsgWinClickAction(null);
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            ParentWin.Hide();
        }
    }
}
