/*
 * Runs WeChat login in an embedded browser dialog. The constructor navigates to the configured
 * login page. While a weixin.qq.com or wechat.com page is showing, the loading image is hidden.
 * When navigation reaches the OAuth success URL, Navigated shows the loading image again.
 * DocumentCompleted then cuts out the JSON between <PRE> and </PRE>, updates the active user, the
 * ribbon's login button and the table data, and closes the form whether or not that worked.
 */
using System;
using System.Windows.Forms;

namespace Rain.Login
{
    public partial class WeinxinForm : Form
    {
        public WeinxinForm()
        {
            InitializeComponent();
            weixinLogin.Navigate(Conf.Config.WECHAT_LOGIN);
        }

        // 微信 - 作为对话框时显示正文部分
        private void weixinLogin_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            ThisAddIn r = Globals.ThisAddIn;
            string host = e.Url.Host;
            if (host.Contains("weixin.qq.com") || host.Contains("wechat.com"))
            {
                this.Text = "雨课堂 - 微信登录";
                loadingPic.Visible = false;
            }
            else if (e.Url.AbsoluteUri.Contains("/oauth/authentication/success"))
            {
                // On success, we should parse and update RainUser
                const string ERR_MSG = "抱歉，与服务器通讯发生错误，请您稍候再试。";
                const string BEGIN = "<PRE>";
                const string END = "</PRE>";

                string body = weixinLogin.DocumentText;
                // For a body "<PRE>{...}</PRE>", b is 5, the first character of the JSON. If
                // either tag is missing, the Substring length or start is wrong and the exception
                // leads to the error message.
                int b = body.IndexOf(BEGIN) + BEGIN.Length;
                try
                {
                    string json = body.Substring(b, body.IndexOf(END) - b);
                    r.ActiveUser.update(json);
                    Globals.Ribbons.RainRibbon.updateLoginBtn(r.ActiveUser);
                    Globals.ThisAddIn.ClearTableData();
                }
                catch
                {
                    MessageBox.Show(this, ERR_MSG, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // The dialog closes after both success and failure, so a failed login needs a
                    // new form to retry.
                    this.Close();
                }
            }
        }

        private void weixinLogin_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            string host = e.Url.AbsoluteUri;
            if (host.Contains("/oauth/authentication/success"))
            {
                loadingPic.Visible = true;
                this.Text = "验证成功，正在获取个人信息...";
            }
        }

    }
}
