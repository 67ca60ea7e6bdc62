/*
 * Handles clicks on several ribbon buttons: opening the course market in a browser after a login
 * check, showing modal conversion, help and diagnosis dialogs, and opening the login window. Each
 * modal dialog is wrapped so that Globals.ThisAddIn.HasForm is true while ShowDialog blocks and
 * false once it returns.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Tools.Ribbon;
using Rain.Conf;
using Rain.Jobs;
using RainData;
using RainData.Model;
using RainUtils;
using System;
using System.Net.Cache;
using System.Windows.Forms;
using System.Windows.Media.Effects;

namespace Rain
{
    public partial class RainRibbon
    {
        private void RainCourseBtn_Click(object sender, RibbonControlEventArgs e)
        {
            // The delegate receives a Presentation and runs through loginRequired, with this
            // message passed for the login prompt.
            loginRequired(RainData.Properties.Resources.String_MESSAGEBOX_LOGINREQUIRED_MESSAGE_RAINCOURSEWARE, false, delegate (Microsoft.Office.Interop.PowerPoint.Presentation pres)
            {
                String openid = "";
                String token = "";
                //生成加密信息
                String token_org = Globals.ThisAddIn.ActiveUser.Auth + Utils.GetServerTimeStamp();
                openid = Globals.ThisAddIn.ActiveUser.UserID.ToString();

                Exception ex;
                // The key joins a fixed prefix with the user ID; on failure ex is set, the error
                // is shown and no browser opens.
                token = Utils.GetEncryptString(token_org, "<ENCRYPT_KEY_PREFIX>" + openid, out ex);
                if (ex != null)
                {
                    MessageBoxManager.Show_InvokeRequired(ex.Message, RainData.Properties.Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    return;
                }
                // EscapeDataString encodes a space as "%20"; those are then turned into "+" before
                // the URL is formatted.
                var url = String.Format(Config.RAIN_COURSE_MARKET, openid, System.Uri.EscapeDataString(token).Replace("%20", "+"), "1.3");
                RainUtils.Utils.LaunchBrowser(url);
            });

        }

        private void button_ConvertToRainCourseware_Click(object sender, RibbonControlEventArgs e)
        {
            RainCourseConvertorForm dialog = new RainCourseConvertorForm();
            Globals.ThisAddIn.HasForm = true;
            dialog.ShowDialog();
            Globals.ThisAddIn.HasForm = false;
        }

        private void HelpBtn_Click(object sender, RibbonControlEventArgs e)
        {
            Globals.ThisAddIn.HelpDialog = new HelpForm();
            Globals.ThisAddIn.HasForm = true;
            Globals.ThisAddIn.HelpDialog.ShowDialog();
            // DiagnosisRequired is read before HelpDialog is set to null, because the reference is
            // cleared right after.
            bool diagnosisRequired = Globals.ThisAddIn.HelpDialog.DiagnosisRequired;
            Globals.ThisAddIn.HasForm = false;
            Globals.ThisAddIn.HelpDialog = null;

            if (diagnosisRequired)
            {
                //弹窗诊断
                DiagnosisForm diagnosisForm = new DiagnosisForm();
                Globals.ThisAddIn.HasForm = true;
                diagnosisForm.ShowDialog();
                Globals.ThisAddIn.HasForm = false;
            }
        }
        
        private void loginBtn_Click(object sender, RibbonControlEventArgs e)
        {
            Globals.ThisAddIn.ShowLogin(false, false);
        }

        private void weChatLogin_Click(object sender, RibbonControlEventArgs e)
        {
            Globals.ThisAddIn.ShowLogin(false, false);
        }

        private void bluetoothLogin_Click(object sender, RibbonControlEventArgs e)
        {
            // Only this handler passes true as the second argument; the other two login handlers
            // pass false.
            Globals.ThisAddIn.ShowLogin(false, true);
        }
    }
}
