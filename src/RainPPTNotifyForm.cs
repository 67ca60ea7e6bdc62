using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Rain.Conf;
using Rain.Properties;

namespace Rain
{
    /// <summary>
    /// Lists the Rain coursewares of the deck that the user has not bought and offers the
    /// courseware market to buy them.
    /// </summary>
    public partial class RainPPTNotifyForm : Form
    {
        public List<RainCourseInfo> Coursewares
        {
            set
            {
                CoursewareListBox.Items.Clear();
                if (value != null)
                    CoursewareListBox.Items.AddRange(value.ToArray());
            }
        }

        public RainPPTNotifyForm()
        {
            InitializeComponent();
            BuyBtn.Enabled = Globals.ThisAddIn.IsLogin;
        }

        /// <summary>
        /// Opens the market signed for the current user, the way the ribbon's courseware button
        /// does.
        /// </summary>
        private void BuyBtn_Click(object sender, EventArgs e)
        {
            string userId = Globals.ThisAddIn.ActiveUser.UserID.ToString();
            Exception err = null;
            string token = Utils.GetEncryptString(Globals.ThisAddIn.ActiveUser.Auth + Utils.GetServerTimeStamp(), "RainID" + userId, out err);
            if (err != null)
            {
                System.Windows.Forms.MessageBoxManager.Show(err.Message, Resources.String_GENERAL_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            Utils.LaunchBrowser(string.Format(Config.RAIN_COURSE_MARKET, userId, Uri.EscapeDataString(token).Replace("%20", "+"), "1.2"));
            this.DialogResult = DialogResult.OK;
        }
    }
}
