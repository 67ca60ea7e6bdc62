/*
 * Shows one user's profile in a dialog: name, nickname, school, join date and avatar, with texts
 * that follow ResourcesManager's culture. The user is held in _user. The constructor and
 * UpdateInfo set it, and UpdateUI copies its fields into the labels, so UpdateInfo can refresh a
 * form that is already open. Load applies the localized resources and subscribes to
 * CultureChanged. Each culture change reapplies the resources and then refills the labels, because
 * applying resources may overwrite the label texts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DrawingGraphicsPath = System.Drawing.Drawing2D.GraphicsPath;

namespace Rain.Login
{
    public partial class UserInfoForm : Form
    {
        /// <summary>
        /// The user shown. It may be null, and then UpdateUI leaves every label as the resources
        /// set it.
        /// </summary>
        private RainUser _user;

        /// <summary>
        /// Only stores the user. The labels are filled when Load runs ApplyResources.
        /// </summary>
        public UserInfoForm(RainUser user)
        {
            InitializeComponent();
            _user = user;
        }

        private void UserInfoForm_Load(object sender, EventArgs e)
        {
            ApplyResources();
            ResourcesManager.CultureChanged += ResourcesManager_CultureChanged;
        }

        private void ResourcesManager_CultureChanged(object sender, EventArgs e)
        {
            ApplyResources();
        }

        private void Form_UserInfo_FormClosed(object sender, FormClosedEventArgs e)
        {
            ResourcesManager.CultureChanged -= ResourcesManager_CultureChanged;
        }

        /// <summary>
        /// Runs on Load and on each culture change. Resources for ResourcesManager's culture are
        /// applied to every control and to the form. UpdateUI then refills the data labels before
        /// layout resumes, so the user's values replace any resource text and layout runs once with
        /// the final texts.
        /// </summary>
        private void ApplyResources()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserInfoForm));
            System.Globalization.CultureInfo culture = ResourcesManager.CurrentResourcesCulture;

            // Controls
            // Suspend
            this.MainPanel.SuspendLayout();
            this.BottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.AvatarPicBox).BeginInit();
            this.SuspendLayout();
            resources.ApplyResources(this.MainPanel, "MainPanel", culture);
            resources.ApplyResources(this.SchoolShowLabel, "SchoolShowLabel", culture);
            resources.ApplyResources(this.NicknameShowLabel, "NicknameShowLabel", culture);
            resources.ApplyResources(this.JoinTimeLabel, "JoinTimeLabel", culture);
            resources.ApplyResources(this.NicknameTagLabel, "NicknameTagLabel", culture);
            resources.ApplyResources(this.NameShowLabel, "NameShowLabel", culture);
            resources.ApplyResources(this.SchoolTagLabel, "SchoolTagLabel", culture);
            resources.ApplyResources(this.NameTagLabel, "NameTagLabel", culture);
            resources.ApplyResources(this.BottomPanel, "BottomPanel", culture);
            resources.ApplyResources(this.OKBtn, "OKBtn", culture);
            resources.ApplyResources(this.AvatarPicBox, "AvatarPicBox", culture);
            resources.ApplyResources(this, "$this", culture);
            // Settings

            UpdateUI();

            // Resume
            this.MainPanel.ResumeLayout(false);
            this.MainPanel.PerformLayout();
            this.BottomPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.AvatarPicBox).EndInit();
            this.ResumeLayout(false);
        }

        #region Public Methods

        /// <summary>
        /// 刷新用户资料
        /// </summary>
        /// <param name="user"></param>
        public void UpdateInfo(RainUser user)
        {
            // Replaces the held user and redraws at once. Passing null leaves the old label texts
            // in place, because UpdateUI then does nothing.
            _user = user;
            UpdateUI();
        }

        /// <summary>
        /// 刷新GUI
        /// </summary>
        public void UpdateUI()
        {
            if(_user != null)
            {
                // Name and school fall back to the "unfilled" text when null or empty, and are
                // otherwise passed to Utils.GetString_CharacterEllipsis with a limit of 16.
                // Nickname has no fallback and goes straight to the helper.
                this.NameShowLabel.Text = string.IsNullOrEmpty(_user.Name) ? Properties.Resources.String_GENERAL_UNFILLED : Utils.GetString_CharacterEllipsis(_user.Name, 16);
                this.NicknameShowLabel.Text = Utils.GetString_CharacterEllipsis(_user.Nickname, 16);
                this.SchoolShowLabel.Text = string.IsNullOrEmpty(_user.School) ? Properties.Resources.String_GENERAL_UNFILLED : Utils.GetString_CharacterEllipsis(_user.School, 16);
                // Year, month and day are passed as three separate arguments, so the format string
                // in the resources decides their order and separators.
                this.JoinTimeLabel.Text = string.Format(Properties.Resources.String_USERINFO_JOINTIMELABEL_FORMAT, _user.DateJoined.Year, _user.DateJoined.Month, _user.DateJoined.Day);
                if (_user.avatarImage != null)
                {
                    // The avatar is redrawn at the picture box's current size. When the user has
                    // no avatar, the previous image stays.
                    this.AvatarPicBox.Image = Utils.GenerateIconImage(_user.avatarImage, this.AvatarPicBox.Width, this.AvatarPicBox.Height);
                }
            }
        }

        #endregion

        #region Form event handlers

        private void okBtn_Click(object sender, EventArgs e)
        {
            // Only hides the form, keeping _user and the CultureChanged subscription for the next
            // Show.
            this.Hide();
        }
        

        /// <summary>
        /// Closing by the user is cancelled and the form hidden, so one instance can be reused;
        /// FormClosed and the unsubscribe only run if the form is disposed another way.
        /// </summary>
        private void Form_UserInfo_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }
        #endregion
    }
}
