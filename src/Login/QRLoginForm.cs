/*
 * A Windows Forms login dialog that gets a QR code over the add-in's RainMessager connection,
 * takes a four-digit verification code, and can remember the last user in the app settings. On
 * load it applies localized resources, restores any remembered user, then calls Connect, which
 * shows a loading state and either opens the connection or requests a login. Outside code then
 * drives the form through ShowQRCode, SendCode, VerifyCode, LoginSuccess and SetAvatarImage. Each
 * of these except SetAvatarImage checks the loginID it is given against LoginID, which the latest
 * ShowQRCode set. Four timers track the QR lifetime, the wait for a code, the red-border blink
 * after a wrong code, and the auto-close after success.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Rain.Controls;
using Rain.Properties;
using Newtonsoft.Json;
using System.Globalization;

namespace Rain.Login {
    /// <summary>
    /// The visible state is switched by toggling panels: QRCodePanel holds the QR image, code boxes
    /// and status labels, and UserPanel is shown only after a successful login.
    /// </summary>
    public class QRLoginForm : Form {
        private const int SENDCODE_MAXTIMES = 5;//登录验证码允许发送的最大次数，超过此次数会提示用户稍后再试
        private const int ERRORSHAKE_MAXTIMES = 5;//验证码输入错误后红色边框抖动的次数
        private const int AUTOCLOSE_COUNTDOWNSECONDS = 2;//登陆成功后界面上显式登录倒计时秒数
        /// <summary>
        /// A System.Threading.Timer, so its callback runs on a thread-pool thread rather than the
        /// UI thread; Connect marshals its UI work for that reason.
        /// </summary>
        private System.Threading.Timer QRCodeRefresh;
        /// <summary>
        /// Windows Forms timers, so their Tick handlers run on the UI thread and may touch controls
        /// directly.
        /// </summary>
        private Timer loginSuccessTimer = new Timer();
        private Timer countDownTimer = new Timer();
        private Timer shakeRedBorderTimer = new Timer();
        /// <summary>
        /// The status labels under the QR code; ChangeLabel keeps at most one of them visible at a
        /// time.
        /// </summary>
        private List<Label> _labels4Warning;
        internal const string REMEMBEREDUSER_CONFIGKEY = "RememberedUser";
        /// <summary>
        /// While true, the next ShowQRCode does not show the "refreshed" label, because the first
        /// code of a session is not a refresh.
        /// </summary>
        private bool _firstShow_QRCode = true;
        private int _autoCloseRemainingSeconds = AUTOCLOSE_COUNTDOWNSECONDS;
        /// <summary>
        /// Counts down on each wrong code in VerifyCode and is reset to SENDCODE_MAXTIMES by every
        /// ShowQRCode; at 0 the form asks for a new QR code instead of re-enabling input.
        /// </summary>
        private int _remainingTimes_SendCode = SENDCODE_MAXTIMES;
        /// <summary>
        /// Blink ticks still to run; ShakeRedBorderTimer_Tick counts it down from
        /// ERRORSHAKE_MAXTIMES.
        /// </summary>
        private int _shakeTimes = ERRORSHAKE_MAXTIMES;
        private List<TextBox> _codeTextBoxes;
        /// <summary>
        /// The last accepted digit for each box, with the same index as _codeTextBoxes; null means
        /// empty. It is passed to GetValidChar as the digit to skip, so that a newly typed digit
        /// wins.
        /// </summary>
        private List<char?> _codeChars;
        /// <summary>
        /// The remembered user, or null when there is none. Connect sends its UserID with the login
        /// request, and LoginSuccess and SetAvatarImage write it back to the settings.
        /// </summary>
        private RememberedUser _curUser = null;
        /// <summary>
        /// The ID from the latest ShowQRCode. Calls that carry another ID are ignored, so replies
        /// for an older QR code do not change the UI.
        /// </summary>
        public string LoginID;
        /// <summary>
        /// Set to true only when the user JSON in LoginSuccess was applied without an exception.
        /// </summary>
        public bool LoginSucceeded;

        /// <summary>
        /// The three lists are built in box order (1 to 4). Arrow keys, Backspace and the digit
        /// bookkeeping all use these shared indexes, so the order must match.
        /// </summary>
        public QRLoginForm() {
            InitializeComponent();
            _codeTextBoxes = new List<TextBox>() {
                CodeTextBox1,
                CodeTextBox2,
                CodeTextBox3,
                CodeTextBox4
            };
            _codeChars = new List<char?>() {
                null,
                null,
                null,
                null
            };
            _labels4Warning = new List<Label>() {
                CodeStatusLabel_ToReconnect,
                CodeStatusLabel_CodeError,
                CodeStatusLabel_CodeErrorForManyTimes_L1,
                CodeStatusLabel_QRCodeRefreshed,
                CodeStatusLabel_ToInputCode,
                CodeStatusLabel_ToGetCode
            };

            //临时二维码计时器
            QRCodeRefresh = new System.Threading.Timer(QRCodeRefresh_Tick, null, -1, -1);//初始时setTimer无限大等待

            //登录成功计时器
            loginSuccessTimer.Tick += LoginSuccessTimer_Tick;
            // One-second steps, so AutoCloseLabel_CountDown shows whole seconds.
            loginSuccessTimer.Interval = 1000;

            //获取二维码超时计时器
            countDownTimer.Tick += CountDownTimer_Tick;
            // If no ShowQRCode stops this timer within 6 seconds of SetUIState_RefreshQRCode
            // starting it, the reconnect button is shown.
            countDownTimer.Interval = 1000 * 6;//一个冗余量

            //验证码错误多次抖动定时器
            shakeRedBorderTimer.Tick += ShakeRedBorderTimer_Tick;
            shakeRedBorderTimer.Interval = 100;//设置红色框抖动时间间隔
        }
        /// <summary>
        /// Runs once, because it stops itself. It is the timeout path when no QR code arrived, and
        /// it offers the user a manual reconnect.
        /// </summary>
        private void CountDownTimer_Tick(object sender, EventArgs e) {
            countDownTimer.Stop();
            ReSendButton.Visible = true;
            ChangeLabel(CodeStatusLabel_ToReconnect);
            SetReconnectBtnEnabled(true);
        }
        /// <summary>
        /// Shows only the given label and hides the other warning labels; a label not in the list
        /// hides all of them. The second line of the "too many errors" message always follows the
        /// first.
        /// </summary>
        private void ChangeLabel(Label label) {
            foreach (Label l in _labels4Warning) {
                l.Visible = l == label;
            }
            CodeStatusLabel_CodeErrorForManyTimes_L2.Visible = CodeStatusLabel_CodeErrorForManyTimes_L1.Visible;
        }
        /// <summary>
        /// The timer is stopped and restarted on each tick. With AUTOCLOSE_COUNTDOWNSECONDS = 2,
        /// the first tick shows 1 and restarts, and the second shows 0 and closes the form, about
        /// two seconds after SetAvatarImage.
        /// </summary>
        private void LoginSuccessTimer_Tick(object sender, EventArgs e) {
            loginSuccessTimer.Stop();
            _autoCloseRemainingSeconds--;
            AutoCloseLabel_CountDown.Text = _autoCloseRemainingSeconds.ToString();
            if (_autoCloseRemainingSeconds > 0) {
                loginSuccessTimer.Start();
            } else {
                this.Close();
            }
        }
        /// <summary>
        /// The timer is disarmed first so it does not fire again while the new code is requested;
        /// the next ShowQRCode arms it again.
        /// </summary>
        private void QRCodeRefresh_Tick(Object state) {
            QRCodeRefresh.Change(-1, -1);
            Connect();
        }
        private void ResourcesManager_CultureChanged(object sender, EventArgs e) {
            ApplyResources();
        }
        /// <summary>
        /// Removes the handler that QRLoginForm_Load added, so a closed form no longer receives
        /// culture changes.
        /// </summary>
        private void QRLoginForm_FormClosed(object sender, FormClosedEventArgs e) {
            ResourcesManager.CultureChanged -= ResourcesManager_CultureChanged;
        }
        /// <summary>
        /// Re-applies the resx values for the current culture at run time.
        /// ComponentResourceManager.ApplyResources resets properties such as Visible, Enabled,
        /// Checked and Text to their designer values, so each runtime state is saved before the
        /// call and restored after it. Layout is suspended for the whole batch and resumed at the
        /// end in the same nesting as InitializeComponent.
        /// </summary>
        private void ApplyResources() {
            ComponentResourceManager res = new ComponentResourceManager(typeof(QRLoginForm));
            CultureInfo culture = ResourcesManager.CurrentResourcesCulture;

            QRCodePanel.SuspendLayout();
            WaitingTipsPanel.SuspendLayout();
            ChangeUserPanel.SuspendLayout();
            RememberedUserPanel.SuspendLayout();
            
            ((System.ComponentModel.ISupportInitialize)(RememberedUserAvatarPicBox)).BeginInit();
            CodeMainPanel.SuspendLayout();
            this.CodePanel4.SuspendLayout();
            this.CodePanel3.SuspendLayout();
            this.CodePanel2.SuspendLayout();
            this.CodePanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(CodeBorderPicBox_Red)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CodeBorderPicBox_Blue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.QRCodePicBox)).BeginInit();

            this.UserPanel.SuspendLayout();
            (this.LoginSuccessPicBox as System.ComponentModel.ISupportInitialize).BeginInit();
            (this.AvatarPicBox as System.ComponentModel.ISupportInitialize).BeginInit();
            this.RememberMeCheckingTipsPanel.SuspendLayout();
            RememberMeMouseEnterTipsPanel.SuspendLayout();
            this.SuspendLayout();

            // The resx holds the designer visibility, so the panel's current visibility is saved
            // and restored around the reset.
            bool visibleTemp = QRCodePanel.Visible;
            res.ApplyResources(QRCodePanel, "QRCodePanel", culture);
            res.ApplyResources(SubtitleLabel, "SubtitleLabel", culture);
            res.ApplyResources(TitleLabel, "TitleLabel", culture);
            QRCodePanel.Visible = visibleTemp;

            visibleTemp = CodeStatusLabel_ToReconnect.Visible;
            res.ApplyResources(CodeStatusLabel_ToReconnect, "CodeStatusLabel_ToReconnect", culture);
            CodeStatusLabel_ToReconnect.Visible = visibleTemp;

            visibleTemp = CodeStatusLabel_CodeError.Visible;
            res.ApplyResources(CodeStatusLabel_CodeError, "CodeStatusLabel_CodeError", culture);
            CodeStatusLabel_CodeError.Visible = visibleTemp;

            visibleTemp = CodeStatusLabel_CodeErrorForManyTimes_L1.Visible;
            // Both lines of the two-line error message take the saved visibility of L1, which
            // matches ChangeLabel's rule.
            res.ApplyResources(CodeStatusLabel_CodeErrorForManyTimes_L2, "CodeStatusLabel_CodeErrorForManyTimes_L2", culture);
            res.ApplyResources(CodeStatusLabel_CodeErrorForManyTimes_L1, "CodeStatusLabel_CodeErrorForManyTimes_L1", culture);
            CodeStatusLabel_CodeErrorForManyTimes_L1.Visible = visibleTemp;
            CodeStatusLabel_CodeErrorForManyTimes_L2.Visible = visibleTemp;

            visibleTemp = CodeStatusLabel_QRCodeRefreshed.Visible;
            res.ApplyResources(CodeStatusLabel_QRCodeRefreshed, "CodeStatusLabel_QRCodeRefreshed", culture);
            CodeStatusLabel_QRCodeRefreshed.Visible = visibleTemp;

            visibleTemp = CodeStatusLabel_ToInputCode.Visible;
            res.ApplyResources(CodeStatusLabel_ToInputCode, "CodeStatusLabel_ToInputCode", culture);
            CodeStatusLabel_ToInputCode.Visible = visibleTemp;

            visibleTemp = CodeStatusLabel_ToGetCode.Visible;
            res.ApplyResources(CodeStatusLabel_ToGetCode, "CodeStatusLabel_ToGetCode", culture);
            CodeStatusLabel_ToGetCode.Visible = visibleTemp;

            res.ApplyResources(CodePanel4, "CodePanel4", culture);
            res.ApplyResources(CodePanel3, "CodePanel3", culture);
            res.ApplyResources(CodePanel2, "CodePanel2", culture);
            res.ApplyResources(CodePanel1, "CodePanel1", culture);
            res.ApplyResources(CodeTextBox4, "CodeTextBox4", culture);
            res.ApplyResources(CodeTextBox3, "CodeTextBox3", culture);
            res.ApplyResources(CodeTextBox2, "CodeTextBox2", culture);
            res.ApplyResources(CodeTextBox1, "CodeTextBox1", culture);

            {
                // Restoring through SetReconnectBtnEnabled also resets the button text that
                // ApplyResources overwrote, picking the clicked or unclicked wording from Enabled.
                bool visibleT = ReSendButton.Visible;
                bool enabledT = ReSendButton.Enabled;
                res.ApplyResources(ReSendButton, "ReSendButton", culture);
                ReSendButton.Visible = visibleT;
                SetReconnectBtnEnabled(enabledT);
            }

            {
                bool visibleT = RememberMeCheckBox.Visible;
                bool enabledT = RememberMeCheckBox.Enabled;
                bool checkedT = RememberMeCheckBox.Checked;
                res.ApplyResources(RememberMeCheckBox, "RememberMeCheckBox", culture);
                RememberMeCheckBox.Visible = visibleT;
                RememberMeCheckBox.Enabled = enabledT;
                RememberMeCheckBox.Checked = checkedT;
            }
            
            res.ApplyResources(RememberMeCheckingTipsLabel_Text3, "RememberMeCheckingTipsLabel_Text3", culture);
            res.ApplyResources(RememberMeCheckingTipsLabel_Text2, "RememberMeCheckingTipsLabel_Text2", culture);
            res.ApplyResources(RememberMeCheckingTipsLabel_Text1, "RememberMeCheckingTipsLabel_Text1", culture);
            res.ApplyResources(RememberMeCheckingTipsLabel_Title, "RememberMeCheckingTipsLabel_Title", culture);
            res.ApplyResources(RememberMeUncheckBtn, "RememberMeUncheckBtn", culture);
            res.ApplyResources(RememberMeCheckBtn, "RememberMeCheckBtn", culture);
            res.ApplyResources(RememberMeMouseEnterTipsLabel_Text2, "RememberMeMouseEnterTipsLabel_Text2", culture);
            res.ApplyResources(RememberMeMouseEnterTipsLabel_Text1, "RememberMeMouseEnterTipsLabel_Text1", culture);
            res.ApplyResources(RememberMeMouseEnterTipsLabel_Title, "RememberMeMouseEnterTipsLabel_Title", culture);

            {
                bool visibleT = WaitingTipsLabel_VerifyingCode.Visible;
                res.ApplyResources(WaitingTipsLabel_VerifyingCode, "WaitingTipsLabel_VerifyingCode", culture);
                WaitingTipsLabel_VerifyingCode.Visible = visibleT;
                visibleT = WaitingTipsLabel_GettingUserInfo.Visible;
                res.ApplyResources(WaitingTipsLabel_GettingUserInfo, "WaitingTipsLabel_GettingUserInfo", culture);
                WaitingTipsLabel_GettingUserInfo.Visible = visibleT;
                visibleT = WaitingTipsLabel_RefreshingQRCode.Visible;
                res.ApplyResources(WaitingTipsLabel_RefreshingQRCode, "WaitingTipsLabel_RefreshingQRCode", culture);
                WaitingTipsLabel_RefreshingQRCode.Visible = visibleT;
            }
            
            res.ApplyResources(RememberedUserTipsLabel, "RememberedUserTipsLabel", culture);
            res.ApplyResources(ChangeUserBtn, "ChangeUserBtn", culture);
            res.ApplyResources(RememberedUserHelloLabel, "RememberedUserHelloLabel", culture);
            // The user name is runtime data, not a resource, so it survives the reset.
            string tempName = RememberedUserNameLabel.Text;
            res.ApplyResources(RememberedUserNameLabel, "RememberedUserNameLabel", culture);
            RememberedUserNameLabel.Text = tempName;

            {
                res.ApplyResources(AutoCloseLabel_CountDown, "AutoCloseLabel_CountDown", culture);
                res.ApplyResources(AutoCloseLabel_FormatEnd, "AutoCloseLabel_FormatEnd", culture);
                res.ApplyResources(AutoCloseLabel_FormatStart, "AutoCloseLabel_FormatStart", culture);
                res.ApplyResources(LoginSuccessTipLabel, "LoginSuccessTipLabel", culture);
                tempName = NameLabel.Text;
                res.ApplyResources(NameLabel, "NameLabel", culture);
                NameLabel.Text = tempName;
                // The new font or text width may differ, so the name is centred again horizontally
                // in UserPanel.
                NameLabel.Left = (UserPanel.Width - NameLabel.Width) / 2;
                res.ApplyResources(LoginSuccessPicBox, "LoginSuccessPicBox", culture);
                // The success image is set again after ApplyResources, as in the designer code.
                LoginSuccessPicBox.Image = global::Rain.Properties.Resources.success;
            }

            // This resets the form's Text. The login title is then put back only when neither the
            // reconnect button is showing nor the QR timeout countdown is running; any exception
            // from that step is swallowed.
            res.ApplyResources(this, "$this", culture);
            try {
                if (!ReSendButton.Visible && !countDownTimer.Enabled)
                    Text = Resources.String_LOGIN_FORM_TEXT;
            } catch {
            }

            QRCodePanel.ResumeLayout(false);
            QRCodePanel.PerformLayout();
            WaitingTipsPanel.ResumeLayout(false);
            WaitingTipsPanel.PerformLayout();
            ChangeUserPanel.ResumeLayout(false);
            ChangeUserPanel.PerformLayout();
            RememberedUserPanel.ResumeLayout(false);
            RememberedUserPanel.PerformLayout();
            
            ((System.ComponentModel.ISupportInitialize)(RememberedUserAvatarPicBox)).EndInit();
            CodeMainPanel.ResumeLayout(false);
            CodePanel4.ResumeLayout(false);
            this.CodePanel4.PerformLayout();
            CodePanel3.ResumeLayout(false);
            this.CodePanel3.PerformLayout();
            CodePanel2.ResumeLayout(false);
            this.CodePanel2.PerformLayout();
            CodePanel1.ResumeLayout(false);
            this.CodePanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(CodeBorderPicBox_Red)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CodeBorderPicBox_Blue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.QRCodePicBox)).EndInit();

            this.UserPanel.ResumeLayout(false);
            this.UserPanel.PerformLayout();
            (this.LoginSuccessPicBox as System.ComponentModel.ISupportInitialize).EndInit();
            (this.AvatarPicBox as System.ComponentModel.ISupportInitialize).EndInit();
            this.RememberMeCheckingTipsPanel.ResumeLayout(false);
            this.RememberMeCheckingTipsPanel.PerformLayout();
            this.RememberMeMouseEnterTipsPanel.ResumeLayout(false);
            this.RememberMeMouseEnterTipsPanel.PerformLayout();
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Called when a new QR code arrives. It stops the timeout, draws the code, and disables
        /// and clears the code boxes until SendCode. It shows the "refreshed" notice except on the
        /// first code or when all attempts were used up, in which case the "too many errors" label
        /// stays. It then restores the attempt count and arms the refresh timer.
        /// </summary>
        public void ShowQRCode(String codeStr, String loginID, int expireSeconds) {
            countDownTimer.Stop();
            ReSendButton.Visible = false;
            QRCodePicBox.Image = Utils.JPCreateQRCode(codeStr);
            QRCodePicBox.SizeMode = PictureBoxSizeMode.Zoom;

            ResetCodeInput(false, false);
            if (_firstShow_QRCode) {
                _firstShow_QRCode = false;
            }else if(_remainingTimes_SendCode > 0){
                ChangeLabel(CodeStatusLabel_QRCodeRefreshed);
            }
            _remainingTimes_SendCode = SENDCODE_MAXTIMES;
            WaitingTipsPanel.Visible = false;
            RememberMeCheckBox.Enabled = true;
            Text = Resources.String_LOGIN_FORM_TEXT;

            // The refresh timer is set to fire 5 seconds before expiry; for example, expireSeconds
            // = 60 gives 55000 ms. A value of 5 gives 0, which fires at once. Values below 5 give
            // a negative due time other than -1, which Timer.Change rejects with
            // ArgumentOutOfRangeException, so expireSeconds must be at least 5.
            int expireMills = (expireSeconds - 5) * 1000;//以毫秒为单位(截短)，结束前重新刷新
            QRCodeRefresh.Change(expireMills, expireMills);
            LoginID = loginID;
        }
        /// <summary>
        /// The last step of a login. It shows the avatar and a name cut to 10 characters, switches
        /// to UserPanel, stops the QR refresh and starts the two-second auto-close. If a remembered
        /// user exists at this point, its avatar is replaced and the setting is written again; a
        /// failed write is ignored.
        /// </summary>
        public void SetAvatarImage(Image image) {
            AvatarPicBox.Image = Utils.GenerateIconImage(image,160,160);//更换图片
            NameLabel.Text = Utils.GetString_CharacterEllipsis(Globals.ThisAddIn.ActiveUser.Name, 10);
            NameLabel.Left = (UserPanel.Width - NameLabel.Width) / 2;

            _autoCloseRemainingSeconds = AUTOCLOSE_COUNTDOWNSECONDS;
            AutoCloseLabel_CountDown.Text = _autoCloseRemainingSeconds.ToString();
            UserPanel.Visible = true;

            QRCodeRefresh.Change(-1, -1);

            loginSuccessTimer.Start();

            if (_curUser != null) {
                _curUser.Avater.Image = image;
                try {
                    Utils.UpdateAppSettings(REMEMBEREDUSER_CONFIGKEY, JsonConvert.SerializeObject(_curUser));
                } catch {
                }
            }
            
        }
        /// <summary>
        /// Handles the server's login result for the current LoginID. It shows "getting user info"
        /// and applies the JSON to the active user. If that throws, an error box is shown, but the
        /// remember handling below still runs with whatever the active user holds.
        /// </summary>
        public void LoginSuccess(String json, String loginID) {
            if (loginID == LoginID) {
                countDownTimer.Stop();
                ReSendButton.Visible = false;
                RememberMeCheckBox.Enabled = false;
                WaitingTipsLabel_GettingUserInfo.Visible = true;
                WaitingTipsLabel_VerifyingCode.Visible = false;
                WaitingTipsLabel_RefreshingQRCode.Visible = false;
                WaitingTipsPanel.Visible = true;
                try {
                    Globals.ThisAddIn.ActiveUser.update(json);
                    Globals.Ribbons.RainRibbon.updateLoginBtn();
                    LoginSucceeded = true;
                } catch {//json格式问题
                    MessageBoxManager.Show(this, Resources.String_SERVER_ERRORMSG_COMMUNICATEFAILED_LOGIN, Resources.String_GENERAL_ERROR, MessageBoxButtons.OK);
                }
                // When checked, the active user's name, ID and avatar are saved as JSON under
                // REMEMBEREDUSER_CONFIGKEY. When unchecked, the setting is set to an empty string,
                // which QRLoginForm_Load treats as no remembered user.
                if (RememberMeCheckBox.Checked) {
                    if (_curUser == null) {
                        _curUser = new RememberedUser();
                    }

                    _curUser.Name = Globals.ThisAddIn.ActiveUser.Name;
                    _curUser.UserID = Globals.ThisAddIn.ActiveUser.UserID;
                    _curUser.Avater.Image = Globals.ThisAddIn.ActiveUser.avatarImage;

                    try {
                        Utils.UpdateAppSettings(REMEMBEREDUSER_CONFIGKEY, JsonConvert.SerializeObject(_curUser));
                    } catch {

                    }
                } else {
                    try {
                        Utils.UpdateAppSettings(REMEMBEREDUSER_CONFIGKEY, "");
                    } catch {
                    }
                    _curUser = null;
                }
            }
        }
        /// <summary>
        /// Returns -1 when no user is remembered, the same sentinel that RememberedUser starts with
        /// and that Connect sends for an anonymous login.
        /// </summary>
        internal int RememberedUserID {
            get {
                if (_curUser != null) {
                    return _curUser.UserID;
                }
                return -1;
            }
        }
        /// <summary>
        /// Resources are applied before anything else so the restored panels start with localized
        /// text. A saved user counts only if its JSON parses and its UserID is above -1; otherwise
        /// _curUser is reset to null and the form switches to code-entry mode. Connect runs in both
        /// cases.
        /// </summary>
        private void QRLoginForm_Load(object sender, EventArgs e) {
            ApplyResources();
            ResourcesManager.CultureChanged += ResourcesManager_CultureChanged;

            UserPanel.Visible = false;
            QRCodePanel.Visible = true;
            String rememberedUserSettings = Utils.GetAppSettingsValue(REMEMBEREDUSER_CONFIGKEY);
            if (!String.IsNullOrEmpty(rememberedUserSettings)) {
                try {
                    _curUser = new RememberedUser();
                    // PopulateObject fills the fresh instance, so any property missing from the
                    // JSON keeps its constructor default, for example UserID stays -1.
                    JsonConvert.PopulateObject(rememberedUserSettings, _curUser, new JsonSerializerSettings { DateFormatString = "s" });
                    if (_curUser.UserID > -1) {
                        if (_curUser.Avater != null && _curUser.Avater.Image != null) {
                            // A missing avatar falls back to the default image, scaled to the same
                            // 160x160 icon size.
                            RememberedUserAvatarPicBox.Image = Utils.GenerateIconImage(_curUser.Avater.Image, 160, 160);
                        } else {
                            RememberedUserAvatarPicBox.Image = Utils.GenerateIconImage(Resources.default_64x, 160, 160);
                        }
                        if (_curUser.Name != null) {
                            RememberedUserNameLabel.Text = Utils.GetString_CharacterEllipsis(_curUser.Name, 10);
                        } else {
                            RememberedUserNameLabel.Text = "";
                        }
                        RememberedUserPanel.Visible = true;
                        CodeMainPanel.Visible = false;
                        ChangeUserPanel.Visible = true;
                        // The checkbox has AutoCheck off, so it changes only through code like
                        // this, never by a plain click.
                        if (!RememberMeCheckBox.Checked)
                                RememberMeCheckBox.Checked = true;
                        RememberMeCheckBox.Enabled = true;
                    } else {
                        _curUser = null;
                    }
                } catch {//parse出问题
                    _curUser = null;
                }
            }
            if (_curUser == null) {
                SetUIState_ChangeUser();
            }
            Connect();
        }
        /// <summary>
        /// Code-entry mode: hides the remembered-user panels and shows the code boxes. It unchecks
        /// and disables "remember me", which SendCode or ShowQRCode enables again. It marks the
        /// next QR code as a first showing and asks the user to get a code.
        /// </summary>
        private void SetUIState_ChangeUser() {
            RememberedUserPanel.Visible = false;
            CodeMainPanel.Visible = true;
            ChangeUserPanel.Visible = false;
            if (RememberMeCheckBox.Checked)
                    RememberMeCheckBox.Checked = false;
            RememberMeCheckBox.Enabled = false;
            _firstShow_QRCode = true;
            ChangeLabel(CodeStatusLabel_ToGetCode);
        }
        /// <summary>
        /// This may run on the QRCodeRefresh thread-pool thread, so the UI update goes through
        /// Invoke; the RainMessager calls below run on the caller's thread. If the connection
        /// thread is not alive, only initConnection is called; otherwise a login is requested with
        /// the remembered UserID, or -1 when there is none.
        /// </summary>
        private void Connect() {
            if(InvokeRequired) {
                this.Invoke(new MethodInvoker(() => {
                    SetUIState_RefreshQRCode();
                }));
            } else {
                SetUIState_RefreshQRCode();
            }
            if(!Globals.ThisAddIn.RainMessager.ConnectionThreadIsAlive) {
                Globals.ThisAddIn.RainMessager.initConnection();
            }else if(_curUser != null && _curUser.UserID > -1) {
                Globals.ThisAddIn.RainMessager.WSSendRequestLogin(_curUser.UserID);
            }else {
                Globals.ThisAddIn.RainMessager.WSSendRequestLogin(-1);
            }
        }
        /// <summary>
        /// Shows the loading image and the "refreshing" tip, and starts the 6-second QR timeout
        /// unless it is already running, which leaves a running countdown untouched. Exceptions
        /// from control access are swallowed.
        /// </summary>
        private void SetUIState_RefreshQRCode() {
            try {
                ReSendButton.Visible = false;
                if(!countDownTimer.Enabled) {
                    countDownTimer.Start();
                }

                QRCodePicBox.Image = Resources.loading;
                QRCodePicBox.SizeMode = PictureBoxSizeMode.Zoom;

                WaitingTipsLabel_GettingUserInfo.Visible = false;
                WaitingTipsLabel_VerifyingCode.Visible = false;
                WaitingTipsLabel_RefreshingQRCode.Visible = true;
                WaitingTipsPanel.Visible = true;
            } catch {
                
            }
        }
        /// <summary>
        /// Reconnects only when the WebSocket is down; otherwise the click has no effect here.
        /// </summary>
        private void ReSendButton_Click(object sender, EventArgs e) {
            if (!Globals.ThisAddIn.RainMessager.WebSocketIsAlive) {
                Globals.ThisAddIn.RainMessager.Reconnect();
            }
        }
        /// <summary>
        /// The button text follows its state, so a disabled button always shows the "clicked"
        /// wording.
        /// </summary>
        public void SetReconnectBtnEnabled(bool enabled) {
            if (enabled) {
                ReSendButton.Text = Resources.String_LOGIN_RECONNECTBTN_TEXT;
            } else {
                ReSendButton.Text = Resources.String_LOGIN_RECONNECTBTN_TEXT_CLICKED;
            }
            ReSendButton.Enabled = enabled;
        }
        /// <summary>
        /// The connection is closed only when no login has completed. Every timer is stopped or
        /// disarmed so none fires into a closing form.
        /// </summary>
        private void QRLoginForm_Closing(object sender, FormClosingEventArgs e) {
            if (!Globals.ThisAddIn.IsLogin) {
                Globals.ThisAddIn.RainMessager.CloseConnection();
            }
            QRCodeRefresh.Change(-1, -1);
            loginSuccessTimer.Stop();
            countDownTimer.Stop();
            shakeRedBorderTimer.Stop();
        }
        /// <summary>
        /// Clears the saved user, returns to code-entry mode and requests a new QR code; with
        /// _curUser now null, Connect sends -1.
        /// </summary>
        private void button_ChangeUser_Click(object sender, EventArgs e) {
            try {
                Utils.UpdateAppSettings(REMEMBEREDUSER_CONFIGKEY, "");
            } catch {
            }
            _curUser = null;
            SetUIState_ChangeUser();
            Connect();
        }
        /// <summary>
        /// "Remember me" is enabled for any loginID. Only the current one unlocks and clears the
        /// code boxes and shows the "enter code" prompt.
        /// </summary>
        public void SendCode(String loginID) {
            RememberMeCheckBox.Enabled = true;
            if (loginID == LoginID) {
                ResetCodeInput(true, false);
                ChangeLabel(CodeStatusLabel_ToInputCode);
            }
        }
        /// <summary>
        /// Only the error case is handled here. For example, starting from 5, the first four wrong
        /// codes leave 4, 3, 2 and 1 and show CodeError, and the fifth reaches 0 and shows the "too
        /// many errors" message. The red border then blinks.
        /// </summary>
        public void VerifyCode(String loginID, bool error) {
            if (loginID == LoginID && error) {
                WaitingTipsPanel.Visible = false;
                RememberMeCheckBox.Enabled = true;
                _remainingTimes_SendCode--;
                if (_remainingTimes_SendCode > 0) {
                    ChangeLabel(CodeStatusLabel_CodeError);
                } else {
                    ChangeLabel(CodeStatusLabel_CodeErrorForManyTimes_L1);
                }

                _shakeTimes = ERRORSHAKE_MAXTIMES;
                CodeBorderPicBox_Red.Visible = true;
                shakeRedBorderTimer.Start();
            }
        }
        /// <summary>
        /// Runs every 100 ms. Starting visible, five toggles leave the red border hidden, and the
        /// sixth tick stops the timer. If attempts remain, the boxes are cleared and enabled again;
        /// otherwise they are disabled and a new QR code is requested, and its ShowQRCode resets
        /// the attempt count.
        /// </summary>
        private void ShakeRedBorderTimer_Tick(object sender, EventArgs e) {
            if (_shakeTimes > 0) {
                _shakeTimes--;
                CodeBorderPicBox_Red.Visible = !CodeBorderPicBox_Red.Visible;//闪烁
            } else {
                shakeRedBorderTimer.Stop();
                if (_remainingTimes_SendCode > 0) {
                    ResetCodeInput(true, true);
                } else {
                    ResetCodeInput(false, true);
                    Connect();
                }
            }
        }
        /// <summary>
        /// With enabled false, the boxes are cleared and disabled and both borders are hidden. With
        /// enabled true, the boxes are cleared and the first one focused only when the panel was
        /// disabled or error is set, so a repeated SendCode does not wipe digits already typed.
        /// Each clear that changes text goes through textBox_Code_TextChanged, which sets that
        /// box's _codeChars entry to null.
        /// </summary>
        private void ResetCodeInput(bool enabled, bool error) {
            if (!enabled) {
                CodeTextBox1.Text = "";
                CodeTextBox2.Text = "";
                CodeTextBox3.Text = "";
                CodeTextBox4.Text = "";
                CodeMainPanel.Enabled = false;
                CodeBorderPicBox_Blue.Visible = false;
                CodeBorderPicBox_Red.Visible = false;
            } else if (!CodeMainPanel.Enabled || error) {
                CodeMainPanel.Enabled = true;
                CodeTextBox1.Text = "";
                CodeTextBox2.Text = "";
                CodeTextBox3.Text = "";
                CodeTextBox4.Text = "";
                CodeTextBox1.Focus();
            }
        }
        /// <summary>
        /// Only handles keys while a code box has focus. Backspace clears the current box, or if it
        /// is already empty clears and focuses the previous box, and is always consumed; for
        /// example, Backspace in an empty box 3 clears box 2. Left and Right move between boxes and
        /// go to the base handler at the first or last box.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
            TextBox textBox = null;
            int index = -1;
            if (CodeTextBox1.Focused) {
                textBox = CodeTextBox1;
                index = 0;
            } else if (CodeTextBox2.Focused) {
                textBox = CodeTextBox2;
                index = 1;
            } else if (CodeTextBox3.Focused) {
                textBox = CodeTextBox3;
                index = 2;
            } else if (CodeTextBox4.Focused) {
                textBox = CodeTextBox4;
                index = 3;
            }
            if (textBox != null) {
                switch (keyData) {
                    case Keys.Back:
                    if (!String.IsNullOrEmpty(textBox.Text)) {
                        textBox.Text = "";
                    } else {
                        index--;
                        if (index >= 0) {
                            _codeTextBoxes[index].Text = "";
                            _codeTextBoxes[index].Focus();
                        }
                    }
                    return true;
                    case Keys.Left:
                    index--;
                    if (index >= 0) {
                        _codeTextBoxes[index].Focus();
                        return true;
                    }
                    break;
                    case Keys.Right:
                    index++;
                    if (index < _codeTextBoxes.Count) {
                        _codeTextBoxes[index].Focus();
                        return true;
                    }
                    break;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// Keeps each box at one digit and sends the code once all four are filled. GetValidChar
        /// skips the box's previous digit, so the newly typed one wins. For example, a box holding
        /// "3" that becomes "37" keeps 7, and "33" keeps 3. A box that becomes "3a" finds no new
        /// digit, so its text is set back to "3".
        /// </summary>
        private void textBox_Code_TextChanged(object sender, EventArgs e) {
            TextBox textBox = sender as TextBox;
            int index = _codeTextBoxes.IndexOf(textBox);
            if (index >= 0 && index < _codeTextBoxes.Count) {
                String text = textBox.Text;
                if (String.IsNullOrEmpty(text)) {
                    _codeChars[index] = null;
                } else {
                    char? c = GetValidChar(text, _codeChars[index]);
                    if (c == null) {
                        // The handler is detached while the text is set in code; otherwise the
                        // assignment would re-enter this method.
                        textBox.TextChanged -= textBox_Code_TextChanged;
                        if (_codeChars[index] != null) {
                            textBox.Text = _codeChars[index].ToString();
                        } else {
                            textBox.Text = "";
                        }
                        textBox.TextChanged += textBox_Code_TextChanged;
                    } else {
                        _codeChars[index] = c;

                        if (text.Length > 1) {
                            textBox.TextChanged -= textBox_Code_TextChanged;
                            textBox.Text = c.ToString();
                            textBox.TextChanged += textBox_Code_TextChanged;
                        }
                    }
                }

                // Searches the other boxes in a circle for the first empty one and focuses it. For
                // example, an edit in box 4 with box 1 empty wraps to index 0. The loop stops when
                // it gets back to the edited box.
                int nextIndex = index + 1;
                while (true) {
                    nextIndex = nextIndex % _codeTextBoxes.Count;
                    if (nextIndex == index) {
                        break;
                    }
                    textBox = _codeTextBoxes[nextIndex];
                    if (String.IsNullOrEmpty(textBox.Text)) {
                        textBox.Focus();
                        break;
                    }
                    nextIndex++;
                }
            }
            CodeMainPanel.Focus();

            // Builds the code in box order, for example "1", "2", "3", "4" gives "1234". The first
            // box without a valid digit is cleared and focused, and the method returns without
            // sending. Any box with more than one character is cut to its digit.
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < _codeChars.Count; i++) {
                if (_codeChars[i] == null) {
                    char? c = GetValidChar(_codeTextBoxes[i].Text, null);
                    if (c != null) {
                        _codeChars[i] = c;
                    } else {
                        _codeTextBoxes[i].TextChanged -= textBox_Code_TextChanged;
                        _codeTextBoxes[i].Text = "";
                        _codeTextBoxes[i].TextChanged += textBox_Code_TextChanged;
                        _codeTextBoxes[i].Focus();
                        return;
                    }
                }
                sb.Append((char)_codeChars[i]);
                if (_codeTextBoxes[i].Text.Length != 1) {
                    _codeTextBoxes[i].TextChanged -= textBox_Code_TextChanged;
                    _codeTextBoxes[i].Text = _codeChars[i].ToString();
                    _codeTextBoxes[i].TextChanged += textBox_Code_TextChanged;
                }
            }

            // Every edit that leaves all four boxes filled reaches this point and sends a
            // verifycode message. The message carries the current LoginID, the remember flag and
            // the culture name, while the "verifying" tip is shown.
            RememberMeCheckBox.Enabled = false;
            WaitingTipsLabel_GettingUserInfo.Visible = false;
            WaitingTipsLabel_VerifyingCode.Visible = true;
            WaitingTipsLabel_RefreshingQRCode.Visible = false;
            WaitingTipsPanel.Visible = true;
            Globals.ThisAddIn.RainMessager.WSSend(new { cmd = "verifycode", loginid = LoginID, code = sb.ToString(), remember = RememberMeCheckBox.Checked, culture = ResourcesManager.CurrentUsedCultureName });
        }

        /// <summary>
        /// Returns the digit to keep, or null. A single-character ASCII digit is returned as it is,
        /// even if it equals except. Otherwise it scans from the end, skips one occurrence of
        /// except, and returns the next ASCII digit; an empty string gives null.
        /// </summary>
        private static char? GetValidChar(String text, char? except) {
            char? c = null;
            if (text.Length == 1 && text[0] >= '0' && text[0] <= '9') {
                c = text[0];
            }else{
                for(int i=text.Length-1;i>=0;i--) {
                    if (text[i] >= '0' && text[i] <= '9') {
                        if (except != null && except.Value == text[i]) {
                            except = null;
                        } else {
                            c = text[i];
                            break;
                        }
                    }
                }
            }
            return c;
        }
        /// <summary>
        /// Selecting all lets the next keystroke replace the digit. The red error border is hidden,
        /// and the blue focus border is placed 10 px outside the box's parent panel on every side.
        /// </summary>
        private void textBox_Code_Enter(object sender, EventArgs e) {
            TextBox textBox = sender as TextBox;
            if (textBox != null) {
                textBox.SelectAll();

                if (CodeBorderPicBox_Red.Visible) {
                    CodeBorderPicBox_Red.Visible = false;
                }


                if (_codeTextBoxes.IndexOf(textBox) >= 0 && textBox.Parent is Panel) {
                    Panel panelTemp = textBox.Parent as Panel;
                    CodeBorderPicBox_Blue.Left = panelTemp.Left - 10;
                    CodeBorderPicBox_Blue.Top = panelTemp.Top - 10;
                    CodeBorderPicBox_Blue.Width = panelTemp.Width + 10 * 2;
                    CodeBorderPicBox_Blue.Height = panelTemp.Height + 10 * 2;
                    if (!CodeBorderPicBox_Blue.Visible)
                        CodeBorderPicBox_Blue.Visible = true;
                }else {
                    CodeBorderPicBox_Blue.Visible = false;
                }

            }
        }

        private void textBox_Code_Leave(object sender, EventArgs e) {
            CodeBorderPicBox_Blue.Visible = false;
        }

        /// <summary>
        /// Enabled boxes and their panels get a lighter grey, 74; disabled ones get 52, the same as
        /// the designer default.
        /// </summary>
        private void panel_Code_EnabledChanged(object sender, EventArgs e) {
            Color color;
            if (CodeMainPanel.Enabled) {
                color = Color.FromArgb(74, 74, 74);
            } else {
                color = Color.FromArgb(52, 52, 52);
            }
            CodeTextBox1.BackColor = color;
            CodeTextBox2.BackColor = color;
            CodeTextBox3.BackColor = color;
            CodeTextBox4.BackColor = color;
            CodePanel1.BackColor = color;
            CodePanel2.BackColor = color;
            CodePanel3.BackColor = color;
            CodePanel4.BackColor = color;
        }

        /// <summary>
        /// The hover hint shows only while the box is unchecked and the confirmation panel is not
        /// open.
        /// </summary>
        private void checkBox_RememberMe_MouseEnter(object sender, EventArgs e) {
            if (!RememberMeCheckingTipsPanel.Visible && sender is CheckBox)
                if (!(sender as CheckBox).Checked)
                    RememberMeMouseEnterTipsPanel.Visible = true;
        }

        private void checkBox_RememberMe_MouseLeave(object sender, EventArgs e) {
            if (RememberMeMouseEnterTipsPanel.Visible)
                RememberMeMouseEnterTipsPanel.Visible = false;
        }

        /// <summary>
        /// AutoCheck is off, so this handler decides the state. A checked box is unchecked at once,
        /// and an unchecked box only opens the confirmation panel, whose buttons set the final
        /// state.
        /// </summary>
        private void checkBox_RememberMe_Click(object sender, EventArgs e) {
            RememberMeMouseEnterTipsPanel.Visible = false;
            CheckBox checkBoxTemp = sender as CheckBox;
            if (checkBoxTemp != null) {
                if (checkBoxTemp.Checked) {
                    RememberMeCheckingTipsPanel.Visible = false;
                    checkBoxTemp.Checked = false;
                } else {
                    RememberMeCheckingTipsPanel.Visible = true;
                }
            }
        }

        private void button_RememberMe_Check_Click(object sender, EventArgs e) {
            RememberMeCheckingTipsPanel.Visible = false;
            if (!RememberMeCheckBox.Checked) {
                RememberMeCheckBox.Checked = true;
            }
        }

        private void button_RememberMe_Uncheck_Click(object sender, EventArgs e) {
            RememberMeCheckingTipsPanel.Visible = false;
            if (RememberMeCheckBox.Checked) {
                RememberMeCheckBox.Checked = false;
            }
        }

        /// <summary>
        /// The JSON shape stored under REMEMBEREDUSER_CONFIGKEY. A UserID of -1 means no user, and
        /// Avater is created in the constructor so LoginSuccess can set its Image without a null
        /// check.
        /// </summary>
        private class RememberedUser {
            public string Name { get; set; }
            public int UserID { get; set; }
            public SerializableImage Avater { get; set; }
            public RememberedUser() {
                Avater = new SerializableImage();
                UserID = -1;
                Name = "";
            }
        }

        /// <summary>
        /// Designer container for components; Dispose releases it together with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout. It wires the Load, FormClosing and FormClosed handlers and the
        /// TextChanged, Enter and Leave handlers for all four code boxes. It turns off AutoCheck on
        /// the "remember me" box and forces upper case in the code boxes.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QRLoginForm));
            this.QRCodePanel = new System.Windows.Forms.Panel();
            this.RememberMeCheckingTipsPanel = new Rain.Controls.Panel_BackgroundOpacity();
            this.RememberMeCheckingTipsLabel_Text3 = new Rain.Controls.Label_BackgroundOpacity();
            this.RememberMeCheckingTipsLabel_Text2 = new Rain.Controls.Label_BackgroundOpacity();
            this.RememberMeCheckingTipsLabel_Text1 = new Rain.Controls.Label_BackgroundOpacity();
            this.RememberMeCheckingTipsLabel_Title = new Rain.Controls.Label_BackgroundOpacity();
            this.RememberMeUncheckBtn = new Rain.Controls.Button_BackgroundOpacity();
            this.RememberMeCheckBtn = new System.Windows.Forms.Button();
            this.RememberMeMouseEnterTipsPanel = new Rain.Controls.Panel_BackgroundOpacity();
            this.RememberMeMouseEnterTipsLabel_Text2 = new Rain.Controls.Label_BackgroundOpacity();
            this.RememberMeMouseEnterTipsLabel_Text1 = new Rain.Controls.Label_BackgroundOpacity();
            this.RememberMeMouseEnterTipsLabel_Title = new Rain.Controls.Label_BackgroundOpacity();
            this.ReSendButton = new System.Windows.Forms.Button();
            this.RememberMeCheckBox = new System.Windows.Forms.CheckBox();
            this.WaitingTipsPanel = new System.Windows.Forms.Panel();
            this.WaitingTipsLabel_VerifyingCode = new System.Windows.Forms.Label();
            this.WaitingTipsLabel_GettingUserInfo = new System.Windows.Forms.Label();
            this.WaitingTipsLabel_RefreshingQRCode = new System.Windows.Forms.Label();
            this.ChangeUserPanel = new System.Windows.Forms.Panel();
            this.RememberedUserTipsLabel = new System.Windows.Forms.Label();
            this.ChangeUserBtn = new System.Windows.Forms.Button();
            this.RememberedUserPanel = new System.Windows.Forms.Panel();
            this.RememberedUserNameLabel = new System.Windows.Forms.Label();
            this.RememberedUserHelloLabel = new System.Windows.Forms.Label();
            this.RememberedUserAvatarPicBox = new System.Windows.Forms.PictureBox();
            this.CodeStatusLabel_ToReconnect = new System.Windows.Forms.Label();
            this.CodeStatusLabel_CodeError = new System.Windows.Forms.Label();
            this.CodeStatusLabel_CodeErrorForManyTimes_L2 = new System.Windows.Forms.Label();
            this.CodeStatusLabel_CodeErrorForManyTimes_L1 = new System.Windows.Forms.Label();
            this.CodeStatusLabel_QRCodeRefreshed = new System.Windows.Forms.Label();
            this.CodeStatusLabel_ToInputCode = new System.Windows.Forms.Label();
            this.CodeStatusLabel_ToGetCode = new System.Windows.Forms.Label();
            this.SubtitleLabel = new System.Windows.Forms.Label();
            this.TitleLabel = new System.Windows.Forms.Label();
            this.CodeMainPanel = new System.Windows.Forms.Panel();
            this.CodePanel4 = new System.Windows.Forms.Panel();
            this.CodeTextBox4 = new System.Windows.Forms.TextBox();
            this.CodePanel3 = new System.Windows.Forms.Panel();
            this.CodeTextBox3 = new System.Windows.Forms.TextBox();
            this.CodePanel2 = new System.Windows.Forms.Panel();
            this.CodeTextBox2 = new System.Windows.Forms.TextBox();
            this.CodePanel1 = new System.Windows.Forms.Panel();
            this.CodeTextBox1 = new System.Windows.Forms.TextBox();
            this.CodeBorderPicBox_Red = new System.Windows.Forms.PictureBox();
            this.CodeBorderPicBox_Blue = new System.Windows.Forms.PictureBox();
            this.QRCodePicBox = new System.Windows.Forms.PictureBox();
            this.UserPanel = new System.Windows.Forms.Panel();
            this.AutoCloseLabel_CountDown = new System.Windows.Forms.Label();
            this.AutoCloseLabel_FormatEnd = new System.Windows.Forms.Label();
            this.AutoCloseLabel_FormatStart = new System.Windows.Forms.Label();
            this.LoginSuccessPicBox = new System.Windows.Forms.PictureBox();
            this.LoginSuccessTipLabel = new System.Windows.Forms.Label();
            this.NameLabel = new System.Windows.Forms.Label();
            this.AvatarPicBox = new System.Windows.Forms.PictureBox();
            this.QRCodePanel.SuspendLayout();
            this.RememberMeCheckingTipsPanel.SuspendLayout();
            this.RememberMeMouseEnterTipsPanel.SuspendLayout();
            this.WaitingTipsPanel.SuspendLayout();
            this.ChangeUserPanel.SuspendLayout();
            this.RememberedUserPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RememberedUserAvatarPicBox)).BeginInit();
            this.CodeMainPanel.SuspendLayout();
            this.CodePanel4.SuspendLayout();
            this.CodePanel3.SuspendLayout();
            this.CodePanel2.SuspendLayout();
            this.CodePanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CodeBorderPicBox_Red)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CodeBorderPicBox_Blue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.QRCodePicBox)).BeginInit();
            this.UserPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LoginSuccessPicBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AvatarPicBox)).BeginInit();
            this.SuspendLayout();
            // 
            // QRCodePanel
            // 
            this.QRCodePanel.Controls.Add(this.RememberMeCheckingTipsPanel);
            this.QRCodePanel.Controls.Add(this.RememberMeMouseEnterTipsPanel);
            this.QRCodePanel.Controls.Add(this.ReSendButton);
            this.QRCodePanel.Controls.Add(this.RememberMeCheckBox);
            this.QRCodePanel.Controls.Add(this.WaitingTipsPanel);
            this.QRCodePanel.Controls.Add(this.ChangeUserPanel);
            this.QRCodePanel.Controls.Add(this.RememberedUserPanel);
            this.QRCodePanel.Controls.Add(this.CodeStatusLabel_ToReconnect);
            this.QRCodePanel.Controls.Add(this.CodeStatusLabel_CodeError);
            this.QRCodePanel.Controls.Add(this.CodeStatusLabel_CodeErrorForManyTimes_L2);
            this.QRCodePanel.Controls.Add(this.CodeStatusLabel_CodeErrorForManyTimes_L1);
            this.QRCodePanel.Controls.Add(this.CodeStatusLabel_QRCodeRefreshed);
            this.QRCodePanel.Controls.Add(this.CodeStatusLabel_ToInputCode);
            this.QRCodePanel.Controls.Add(this.CodeStatusLabel_ToGetCode);
            this.QRCodePanel.Controls.Add(this.SubtitleLabel);
            this.QRCodePanel.Controls.Add(this.TitleLabel);
            this.QRCodePanel.Controls.Add(this.CodeMainPanel);
            this.QRCodePanel.Controls.Add(this.QRCodePicBox);
            resources.ApplyResources(this.QRCodePanel, "QRCodePanel");
            this.QRCodePanel.Name = "QRCodePanel";
            // 
            // RememberMeCheckingTipsPanel
            // 
            this.RememberMeCheckingTipsPanel.BackColor = System.Drawing.Color.FromArgb(63, 63, 63);
            this.RememberMeCheckingTipsPanel.BackgroundOpacity = 80;
            this.RememberMeCheckingTipsPanel.Controls.Add(this.RememberMeCheckingTipsLabel_Text3);
            this.RememberMeCheckingTipsPanel.Controls.Add(this.RememberMeCheckingTipsLabel_Text2);
            this.RememberMeCheckingTipsPanel.Controls.Add(this.RememberMeCheckingTipsLabel_Text1);
            this.RememberMeCheckingTipsPanel.Controls.Add(this.RememberMeCheckingTipsLabel_Title);
            this.RememberMeCheckingTipsPanel.Controls.Add(this.RememberMeUncheckBtn);
            this.RememberMeCheckingTipsPanel.Controls.Add(this.RememberMeCheckBtn);
            resources.ApplyResources(this.RememberMeCheckingTipsPanel, "RememberMeCheckingTipsPanel");
            this.RememberMeCheckingTipsPanel.Name = "RememberMeCheckingTipsPanel";
            // 
            // RememberMeCheckingTipsLabel_Text3
            // 
            resources.ApplyResources(this.RememberMeCheckingTipsLabel_Text3, "RememberMeCheckingTipsLabel_Text3");
            this.RememberMeCheckingTipsLabel_Text3.BackgroundOpacity = 80;
            this.RememberMeCheckingTipsLabel_Text3.ForeColor = System.Drawing.Color.White;
            this.RememberMeCheckingTipsLabel_Text3.Name = "RememberMeCheckingTipsLabel_Text3";
            // 
            // RememberMeCheckingTipsLabel_Text2
            // 
            resources.ApplyResources(this.RememberMeCheckingTipsLabel_Text2, "RememberMeCheckingTipsLabel_Text2");
            this.RememberMeCheckingTipsLabel_Text2.BackgroundOpacity = 80;
            this.RememberMeCheckingTipsLabel_Text2.ForeColor = System.Drawing.Color.White;
            this.RememberMeCheckingTipsLabel_Text2.Name = "RememberMeCheckingTipsLabel_Text2";
            // 
            // RememberMeCheckingTipsLabel_Text1
            // 
            resources.ApplyResources(this.RememberMeCheckingTipsLabel_Text1, "RememberMeCheckingTipsLabel_Text1");
            this.RememberMeCheckingTipsLabel_Text1.BackgroundOpacity = 80;
            this.RememberMeCheckingTipsLabel_Text1.ForeColor = System.Drawing.Color.White;
            this.RememberMeCheckingTipsLabel_Text1.Name = "RememberMeCheckingTipsLabel_Text1";
            // 
            // RememberMeCheckingTipsLabel_Title
            // 
            resources.ApplyResources(this.RememberMeCheckingTipsLabel_Title, "RememberMeCheckingTipsLabel_Title");
            this.RememberMeCheckingTipsLabel_Title.BackgroundOpacity = 80;
            this.RememberMeCheckingTipsLabel_Title.ForeColor = System.Drawing.Color.White;
            this.RememberMeCheckingTipsLabel_Title.Name = "RememberMeCheckingTipsLabel_Title";
            // 
            // RememberMeUncheckBtn
            // 
            this.RememberMeUncheckBtn.BackColor = System.Drawing.Color.FromArgb(63, 63, 63);
            this.RememberMeUncheckBtn.BackColor_MouseDown = System.Drawing.Color.FromArgb(128, 255, 255, 255);
            this.RememberMeUncheckBtn.BackColor_MouseOver = System.Drawing.Color.FromArgb(38, 255, 255, 255);
            this.RememberMeUncheckBtn.BackgroundOpacity = 80;
            resources.ApplyResources(this.RememberMeUncheckBtn, "RememberMeUncheckBtn");
            this.RememberMeUncheckBtn.ForeColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.RememberMeUncheckBtn.Name = "RememberMeUncheckBtn";
            this.RememberMeUncheckBtn.TabStop = true;
            this.RememberMeUncheckBtn.Click += new System.EventHandler(this.button_RememberMe_Uncheck_Click);
            // 
            // RememberMeCheckBtn
            // 
            this.RememberMeCheckBtn.BackColor = System.Drawing.Color.FromArgb(99, 158, 244);
            this.RememberMeCheckBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(99, 158, 244);
            this.RememberMeCheckBtn.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.RememberMeCheckBtn, "RememberMeCheckBtn");
            this.RememberMeCheckBtn.ForeColor = System.Drawing.Color.White;
            this.RememberMeCheckBtn.Name = "RememberMeCheckBtn";
            this.RememberMeCheckBtn.UseVisualStyleBackColor = false;
            this.RememberMeCheckBtn.Click += new System.EventHandler(this.button_RememberMe_Check_Click);
            // 
            // RememberMeMouseEnterTipsPanel
            // 
            this.RememberMeMouseEnterTipsPanel.BackColor = System.Drawing.Color.FromArgb(63, 63, 63);
            this.RememberMeMouseEnterTipsPanel.BackgroundOpacity = 80;
            this.RememberMeMouseEnterTipsPanel.Controls.Add(this.RememberMeMouseEnterTipsLabel_Text2);
            this.RememberMeMouseEnterTipsPanel.Controls.Add(this.RememberMeMouseEnterTipsLabel_Text1);
            this.RememberMeMouseEnterTipsPanel.Controls.Add(this.RememberMeMouseEnterTipsLabel_Title);
            resources.ApplyResources(this.RememberMeMouseEnterTipsPanel, "RememberMeMouseEnterTipsPanel");
            this.RememberMeMouseEnterTipsPanel.Name = "RememberMeMouseEnterTipsPanel";
            // 
            // RememberMeMouseEnterTipsLabel_Text2
            // 
            resources.ApplyResources(this.RememberMeMouseEnterTipsLabel_Text2, "RememberMeMouseEnterTipsLabel_Text2");
            this.RememberMeMouseEnterTipsLabel_Text2.BackgroundOpacity = 80;
            this.RememberMeMouseEnterTipsLabel_Text2.ForeColor = System.Drawing.Color.White;
            this.RememberMeMouseEnterTipsLabel_Text2.Name = "RememberMeMouseEnterTipsLabel_Text2";
            // 
            // RememberMeMouseEnterTipsLabel_Text1
            // 
            resources.ApplyResources(this.RememberMeMouseEnterTipsLabel_Text1, "RememberMeMouseEnterTipsLabel_Text1");
            this.RememberMeMouseEnterTipsLabel_Text1.BackgroundOpacity = 80;
            this.RememberMeMouseEnterTipsLabel_Text1.ForeColor = System.Drawing.Color.White;
            this.RememberMeMouseEnterTipsLabel_Text1.Name = "RememberMeMouseEnterTipsLabel_Text1";
            // 
            // RememberMeMouseEnterTipsLabel_Title
            // 
            resources.ApplyResources(this.RememberMeMouseEnterTipsLabel_Title, "RememberMeMouseEnterTipsLabel_Title");
            this.RememberMeMouseEnterTipsLabel_Title.BackgroundOpacity = 80;
            this.RememberMeMouseEnterTipsLabel_Title.ForeColor = System.Drawing.Color.White;
            this.RememberMeMouseEnterTipsLabel_Title.Name = "RememberMeMouseEnterTipsLabel_Title";
            // 
            // ReSendButton
            // 
            this.ReSendButton.BackColor = System.Drawing.Color.FromArgb(99, 158, 244);
            this.ReSendButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(99, 158, 244);
            this.ReSendButton.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.ReSendButton, "ReSendButton");
            this.ReSendButton.ForeColor = System.Drawing.Color.White;
            this.ReSendButton.Name = "ReSendButton";
            this.ReSendButton.UseVisualStyleBackColor = false;
            this.ReSendButton.Click += new System.EventHandler(this.ReSendButton_Click);
            // 
            // RememberMeCheckBox
            // 
            resources.ApplyResources(this.RememberMeCheckBox, "RememberMeCheckBox");
            this.RememberMeCheckBox.AutoCheck = false;
            this.RememberMeCheckBox.ForeColor = System.Drawing.Color.FromArgb(155, 155, 155);
            this.RememberMeCheckBox.Name = "RememberMeCheckBox";
            this.RememberMeCheckBox.UseVisualStyleBackColor = true;
            this.RememberMeCheckBox.Click += new System.EventHandler(this.checkBox_RememberMe_Click);
            this.RememberMeCheckBox.MouseEnter += new System.EventHandler(this.checkBox_RememberMe_MouseEnter);
            this.RememberMeCheckBox.MouseLeave += new System.EventHandler(this.checkBox_RememberMe_MouseLeave);
            // 
            // WaitingTipsPanel
            // 
            this.WaitingTipsPanel.Controls.Add(this.WaitingTipsLabel_VerifyingCode);
            this.WaitingTipsPanel.Controls.Add(this.WaitingTipsLabel_GettingUserInfo);
            this.WaitingTipsPanel.Controls.Add(this.WaitingTipsLabel_RefreshingQRCode);
            resources.ApplyResources(this.WaitingTipsPanel, "WaitingTipsPanel");
            this.WaitingTipsPanel.Name = "WaitingTipsPanel";
            // 
            // WaitingTipsLabel_VerifyingCode
            // 
            resources.ApplyResources(this.WaitingTipsLabel_VerifyingCode, "WaitingTipsLabel_VerifyingCode");
            this.WaitingTipsLabel_VerifyingCode.ForeColor = System.Drawing.Color.White;
            this.WaitingTipsLabel_VerifyingCode.Name = "WaitingTipsLabel_VerifyingCode";
            // 
            // WaitingTipsLabel_GettingUserInfo
            // 
            resources.ApplyResources(this.WaitingTipsLabel_GettingUserInfo, "WaitingTipsLabel_GettingUserInfo");
            this.WaitingTipsLabel_GettingUserInfo.ForeColor = System.Drawing.Color.White;
            this.WaitingTipsLabel_GettingUserInfo.Name = "WaitingTipsLabel_GettingUserInfo";
            // 
            // WaitingTipsLabel_RefreshingQRCode
            // 
            resources.ApplyResources(this.WaitingTipsLabel_RefreshingQRCode, "WaitingTipsLabel_RefreshingQRCode");
            this.WaitingTipsLabel_RefreshingQRCode.ForeColor = System.Drawing.Color.White;
            this.WaitingTipsLabel_RefreshingQRCode.Name = "WaitingTipsLabel_RefreshingQRCode";
            // 
            // ChangeUserPanel
            // 
            this.ChangeUserPanel.Controls.Add(this.RememberedUserTipsLabel);
            this.ChangeUserPanel.Controls.Add(this.ChangeUserBtn);
            resources.ApplyResources(this.ChangeUserPanel, "ChangeUserPanel");
            this.ChangeUserPanel.Name = "ChangeUserPanel";
            // 
            // RememberedUserTipsLabel
            // 
            resources.ApplyResources(this.RememberedUserTipsLabel, "RememberedUserTipsLabel");
            this.RememberedUserTipsLabel.ForeColor = System.Drawing.Color.White;
            this.RememberedUserTipsLabel.Name = "RememberedUserTipsLabel";
            // 
            // ChangeUserBtn
            // 
            this.ChangeUserBtn.BackColor = System.Drawing.Color.FromArgb(52, 52, 52);
            this.ChangeUserBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.ChangeUserBtn.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.ChangeUserBtn, "ChangeUserBtn");
            this.ChangeUserBtn.ForeColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.ChangeUserBtn.Name = "ChangeUserBtn";
            this.ChangeUserBtn.UseVisualStyleBackColor = false;
            this.ChangeUserBtn.Click += new System.EventHandler(this.button_ChangeUser_Click);
            // 
            // RememberedUserPanel
            // 
            this.RememberedUserPanel.Controls.Add(this.RememberedUserNameLabel);
            this.RememberedUserPanel.Controls.Add(this.RememberedUserHelloLabel);
            this.RememberedUserPanel.Controls.Add(this.RememberedUserAvatarPicBox);
            resources.ApplyResources(this.RememberedUserPanel, "RememberedUserPanel");
            this.RememberedUserPanel.Name = "RememberedUserPanel";
            // 
            // RememberedUserNameLabel
            // 
            resources.ApplyResources(this.RememberedUserNameLabel, "RememberedUserNameLabel");
            this.RememberedUserNameLabel.ForeColor = System.Drawing.Color.White;
            this.RememberedUserNameLabel.Name = "RememberedUserNameLabel";
            // 
            // RememberedUserHelloLabel
            // 
            resources.ApplyResources(this.RememberedUserHelloLabel, "RememberedUserHelloLabel");
            this.RememberedUserHelloLabel.ForeColor = System.Drawing.Color.White;
            this.RememberedUserHelloLabel.Name = "RememberedUserHelloLabel";
            // 
            // RememberedUserAvatarPicBox
            // 
            this.RememberedUserAvatarPicBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.RememberedUserAvatarPicBox.Image = global::Rain.Properties.Resources.loading;
            resources.ApplyResources(this.RememberedUserAvatarPicBox, "RememberedUserAvatarPicBox");
            this.RememberedUserAvatarPicBox.Name = "RememberedUserAvatarPicBox";
            this.RememberedUserAvatarPicBox.TabStop = false;
            // 
            // CodeStatusLabel_ToReconnect
            // 
            resources.ApplyResources(this.CodeStatusLabel_ToReconnect, "CodeStatusLabel_ToReconnect");
            this.CodeStatusLabel_ToReconnect.ForeColor = System.Drawing.Color.FromArgb(155, 155, 155);
            this.CodeStatusLabel_ToReconnect.Name = "CodeStatusLabel_ToReconnect";
            // 
            // CodeStatusLabel_CodeError
            // 
            resources.ApplyResources(this.CodeStatusLabel_CodeError, "CodeStatusLabel_CodeError");
            this.CodeStatusLabel_CodeError.ForeColor = System.Drawing.Color.FromArgb(248, 79, 65);
            this.CodeStatusLabel_CodeError.Name = "CodeStatusLabel_CodeError";
            // 
            // CodeStatusLabel_CodeErrorForManyTimes_L2
            // 
            resources.ApplyResources(this.CodeStatusLabel_CodeErrorForManyTimes_L2, "CodeStatusLabel_CodeErrorForManyTimes_L2");
            this.CodeStatusLabel_CodeErrorForManyTimes_L2.ForeColor = System.Drawing.Color.FromArgb(248, 79, 65);
            this.CodeStatusLabel_CodeErrorForManyTimes_L2.Name = "CodeStatusLabel_CodeErrorForManyTimes_L2";
            // 
            // CodeStatusLabel_CodeErrorForManyTimes_L1
            // 
            resources.ApplyResources(this.CodeStatusLabel_CodeErrorForManyTimes_L1, "CodeStatusLabel_CodeErrorForManyTimes_L1");
            this.CodeStatusLabel_CodeErrorForManyTimes_L1.ForeColor = System.Drawing.Color.FromArgb(248, 79, 65);
            this.CodeStatusLabel_CodeErrorForManyTimes_L1.Name = "CodeStatusLabel_CodeErrorForManyTimes_L1";
            // 
            // CodeStatusLabel_QRCodeRefreshed
            // 
            resources.ApplyResources(this.CodeStatusLabel_QRCodeRefreshed, "CodeStatusLabel_QRCodeRefreshed");
            this.CodeStatusLabel_QRCodeRefreshed.ForeColor = System.Drawing.Color.FromArgb(248, 79, 65);
            this.CodeStatusLabel_QRCodeRefreshed.Name = "CodeStatusLabel_QRCodeRefreshed";
            // 
            // CodeStatusLabel_ToInputCode
            // 
            resources.ApplyResources(this.CodeStatusLabel_ToInputCode, "CodeStatusLabel_ToInputCode");
            this.CodeStatusLabel_ToInputCode.ForeColor = System.Drawing.Color.FromArgb(155, 155, 155);
            this.CodeStatusLabel_ToInputCode.Name = "CodeStatusLabel_ToInputCode";
            // 
            // CodeStatusLabel_ToGetCode
            // 
            resources.ApplyResources(this.CodeStatusLabel_ToGetCode, "CodeStatusLabel_ToGetCode");
            this.CodeStatusLabel_ToGetCode.ForeColor = System.Drawing.Color.FromArgb(155, 155, 155);
            this.CodeStatusLabel_ToGetCode.Name = "CodeStatusLabel_ToGetCode";
            // 
            // SubtitleLabel
            // 
            resources.ApplyResources(this.SubtitleLabel, "SubtitleLabel");
            this.SubtitleLabel.ForeColor = System.Drawing.Color.FromArgb(155, 155, 155);
            this.SubtitleLabel.Name = "SubtitleLabel";
            // 
            // TitleLabel
            // 
            resources.ApplyResources(this.TitleLabel, "TitleLabel");
            this.TitleLabel.ForeColor = System.Drawing.Color.White;
            this.TitleLabel.Name = "TitleLabel";
            // 
            // CodeMainPanel
            // 
            this.CodeMainPanel.Controls.Add(this.CodePanel4);
            this.CodeMainPanel.Controls.Add(this.CodePanel3);
            this.CodeMainPanel.Controls.Add(this.CodePanel2);
            this.CodeMainPanel.Controls.Add(this.CodePanel1);
            this.CodeMainPanel.Controls.Add(this.CodeBorderPicBox_Red);
            this.CodeMainPanel.Controls.Add(this.CodeBorderPicBox_Blue);
            resources.ApplyResources(this.CodeMainPanel, "CodeMainPanel");
            this.CodeMainPanel.Name = "CodeMainPanel";
            this.CodeMainPanel.EnabledChanged += new System.EventHandler(this.panel_Code_EnabledChanged);
            // 
            // CodePanel4
            // 
            this.CodePanel4.BackColor = System.Drawing.Color.FromArgb(52, 52, 52);
            this.CodePanel4.Controls.Add(this.CodeTextBox4);
            resources.ApplyResources(this.CodePanel4, "CodePanel4");
            this.CodePanel4.Name = "CodePanel4";
            // 
            // CodeTextBox4
            // 
            this.CodeTextBox4.BackColor = System.Drawing.Color.FromArgb(52, 52, 52);
            this.CodeTextBox4.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CodeTextBox4.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.CodeTextBox4, "CodeTextBox4");
            this.CodeTextBox4.ForeColor = System.Drawing.Color.White;
            this.CodeTextBox4.Name = "CodeTextBox4";
            this.CodeTextBox4.TextChanged += new System.EventHandler(this.textBox_Code_TextChanged);
            this.CodeTextBox4.Enter += new System.EventHandler(this.textBox_Code_Enter);
            this.CodeTextBox4.Leave += new System.EventHandler(this.textBox_Code_Leave);
            // 
            // CodePanel3
            // 
            this.CodePanel3.BackColor = System.Drawing.Color.FromArgb(52, 52, 52);
            this.CodePanel3.Controls.Add(this.CodeTextBox3);
            resources.ApplyResources(this.CodePanel3, "CodePanel3");
            this.CodePanel3.Name = "CodePanel3";
            // 
            // CodeTextBox3
            // 
            this.CodeTextBox3.BackColor = System.Drawing.Color.FromArgb(52, 52, 52);
            this.CodeTextBox3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CodeTextBox3.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.CodeTextBox3, "CodeTextBox3");
            this.CodeTextBox3.ForeColor = System.Drawing.Color.White;
            this.CodeTextBox3.Name = "CodeTextBox3";
            this.CodeTextBox3.TextChanged += new System.EventHandler(this.textBox_Code_TextChanged);
            this.CodeTextBox3.Enter += new System.EventHandler(this.textBox_Code_Enter);
            this.CodeTextBox3.Leave += new System.EventHandler(this.textBox_Code_Leave);
            // 
            // CodePanel2
            // 
            this.CodePanel2.BackColor = System.Drawing.Color.FromArgb(52, 52, 52);
            this.CodePanel2.Controls.Add(this.CodeTextBox2);
            resources.ApplyResources(this.CodePanel2, "CodePanel2");
            this.CodePanel2.Name = "CodePanel2";
            // 
            // CodeTextBox2
            // 
            this.CodeTextBox2.BackColor = System.Drawing.Color.FromArgb(52, 52, 52);
            this.CodeTextBox2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CodeTextBox2.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.CodeTextBox2, "CodeTextBox2");
            this.CodeTextBox2.ForeColor = System.Drawing.Color.White;
            this.CodeTextBox2.Name = "CodeTextBox2";
            this.CodeTextBox2.TextChanged += new System.EventHandler(this.textBox_Code_TextChanged);
            this.CodeTextBox2.Enter += new System.EventHandler(this.textBox_Code_Enter);
            this.CodeTextBox2.Leave += new System.EventHandler(this.textBox_Code_Leave);
            // 
            // CodePanel1
            // 
            this.CodePanel1.BackColor = System.Drawing.Color.FromArgb(52, 52, 52);
            this.CodePanel1.Controls.Add(this.CodeTextBox1);
            resources.ApplyResources(this.CodePanel1, "CodePanel1");
            this.CodePanel1.Name = "CodePanel1";
            // 
            // CodeTextBox1
            // 
            this.CodeTextBox1.BackColor = System.Drawing.Color.FromArgb(52, 52, 52);
            this.CodeTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CodeTextBox1.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.CodeTextBox1, "CodeTextBox1");
            this.CodeTextBox1.ForeColor = System.Drawing.Color.White;
            this.CodeTextBox1.Name = "CodeTextBox1";
            this.CodeTextBox1.TextChanged += new System.EventHandler(this.textBox_Code_TextChanged);
            this.CodeTextBox1.Enter += new System.EventHandler(this.textBox_Code_Enter);
            this.CodeTextBox1.Leave += new System.EventHandler(this.textBox_Code_Leave);
            // 
            // CodeBorderPicBox_Red
            // 
            this.CodeBorderPicBox_Red.BackgroundImage = global::Rain.Properties.Resources.CodeBorderRed_4bit;
            resources.ApplyResources(this.CodeBorderPicBox_Red, "CodeBorderPicBox_Red");
            this.CodeBorderPicBox_Red.Name = "CodeBorderPicBox_Red";
            this.CodeBorderPicBox_Red.TabStop = false;
            // 
            // CodeBorderPicBox_Blue
            // 
            this.CodeBorderPicBox_Blue.BackgroundImage = global::Rain.Properties.Resources.CodeBorderBlue;
            resources.ApplyResources(this.CodeBorderPicBox_Blue, "CodeBorderPicBox_Blue");
            this.CodeBorderPicBox_Blue.Name = "CodeBorderPicBox_Blue";
            this.CodeBorderPicBox_Blue.TabStop = false;
            // 
            // QRCodePicBox
            // 
            this.QRCodePicBox.Image = global::Rain.Properties.Resources.loading;
            resources.ApplyResources(this.QRCodePicBox, "QRCodePicBox");
            this.QRCodePicBox.Name = "QRCodePicBox";
            this.QRCodePicBox.TabStop = false;
            // 
            // UserPanel
            // 
            this.UserPanel.Controls.Add(this.AutoCloseLabel_CountDown);
            this.UserPanel.Controls.Add(this.AutoCloseLabel_FormatEnd);
            this.UserPanel.Controls.Add(this.AutoCloseLabel_FormatStart);
            this.UserPanel.Controls.Add(this.LoginSuccessPicBox);
            this.UserPanel.Controls.Add(this.LoginSuccessTipLabel);
            this.UserPanel.Controls.Add(this.NameLabel);
            this.UserPanel.Controls.Add(this.AvatarPicBox);
            resources.ApplyResources(this.UserPanel, "UserPanel");
            this.UserPanel.Name = "UserPanel";
            // 
            // AutoCloseLabel_CountDown
            // 
            resources.ApplyResources(this.AutoCloseLabel_CountDown, "AutoCloseLabel_CountDown");
            this.AutoCloseLabel_CountDown.ForeColor = System.Drawing.Color.FromArgb(155, 155, 155);
            this.AutoCloseLabel_CountDown.Name = "AutoCloseLabel_CountDown";
            // 
            // AutoCloseLabel_FormatEnd
            // 
            resources.ApplyResources(this.AutoCloseLabel_FormatEnd, "AutoCloseLabel_FormatEnd");
            this.AutoCloseLabel_FormatEnd.ForeColor = System.Drawing.Color.FromArgb(155, 155, 155);
            this.AutoCloseLabel_FormatEnd.Name = "AutoCloseLabel_FormatEnd";
            // 
            // AutoCloseLabel_FormatStart
            // 
            resources.ApplyResources(this.AutoCloseLabel_FormatStart, "AutoCloseLabel_FormatStart");
            this.AutoCloseLabel_FormatStart.ForeColor = System.Drawing.Color.FromArgb(155, 155, 155);
            this.AutoCloseLabel_FormatStart.Name = "AutoCloseLabel_FormatStart";
            // 
            // LoginSuccessPicBox
            // 
            this.LoginSuccessPicBox.Image = global::Rain.Properties.Resources.success;
            resources.ApplyResources(this.LoginSuccessPicBox, "LoginSuccessPicBox");
            this.LoginSuccessPicBox.Name = "LoginSuccessPicBox";
            this.LoginSuccessPicBox.TabStop = false;
            // 
            // LoginSuccessTipLabel
            // 
            resources.ApplyResources(this.LoginSuccessTipLabel, "LoginSuccessTipLabel");
            this.LoginSuccessTipLabel.ForeColor = System.Drawing.Color.FromArgb(99, 158, 244);
            this.LoginSuccessTipLabel.Name = "LoginSuccessTipLabel";
            // 
            // NameLabel
            // 
            resources.ApplyResources(this.NameLabel, "NameLabel");
            this.NameLabel.ForeColor = System.Drawing.Color.White;
            this.NameLabel.Name = "NameLabel";
            // 
            // AvatarPicBox
            // 
            this.AvatarPicBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.AvatarPicBox.Image = global::Rain.Properties.Resources.loading;
            resources.ApplyResources(this.AvatarPicBox, "AvatarPicBox");
            this.AvatarPicBox.Name = "AvatarPicBox";
            this.AvatarPicBox.TabStop = false;
            // 
            // QRLoginForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.Controls.Add(this.UserPanel);
            this.Controls.Add(this.QRCodePanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QRLoginForm";
            this.ShowIcon = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.QRLoginForm_Closing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.QRLoginForm_FormClosed);
            this.Load += new System.EventHandler(this.QRLoginForm_Load);
            this.QRCodePanel.ResumeLayout(false);
            this.QRCodePanel.PerformLayout();
            this.RememberMeCheckingTipsPanel.ResumeLayout(false);
            this.RememberMeCheckingTipsPanel.PerformLayout();
            this.RememberMeMouseEnterTipsPanel.ResumeLayout(false);
            this.RememberMeMouseEnterTipsPanel.PerformLayout();
            this.WaitingTipsPanel.ResumeLayout(false);
            this.WaitingTipsPanel.PerformLayout();
            this.ChangeUserPanel.ResumeLayout(false);
            this.ChangeUserPanel.PerformLayout();
            this.RememberedUserPanel.ResumeLayout(false);
            this.RememberedUserPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RememberedUserAvatarPicBox)).EndInit();
            this.CodeMainPanel.ResumeLayout(false);
            this.CodePanel4.ResumeLayout(false);
            this.CodePanel4.PerformLayout();
            this.CodePanel3.ResumeLayout(false);
            this.CodePanel3.PerformLayout();
            this.CodePanel2.ResumeLayout(false);
            this.CodePanel2.PerformLayout();
            this.CodePanel1.ResumeLayout(false);
            this.CodePanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CodeBorderPicBox_Red)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CodeBorderPicBox_Blue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.QRCodePicBox)).EndInit();
            this.UserPanel.ResumeLayout(false);
            this.UserPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LoginSuccessPicBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AvatarPicBox)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Designer-created controls; their property values come from the resx through
        /// ApplyResources, both here and when the culture changes.
        /// </summary>
        private System.Windows.Forms.Panel QRCodePanel;
        private System.Windows.Forms.Label SubtitleLabel;
        private System.Windows.Forms.Label CodeStatusLabel_ToGetCode;
        private System.Windows.Forms.Label TitleLabel;
        private System.Windows.Forms.PictureBox QRCodePicBox;
        private System.Windows.Forms.Panel UserPanel;
        private System.Windows.Forms.Label AutoCloseLabel_FormatStart;
        private System.Windows.Forms.Label LoginSuccessTipLabel;
        private System.Windows.Forms.Label NameLabel;
        private System.Windows.Forms.PictureBox AvatarPicBox;
        private System.Windows.Forms.PictureBox LoginSuccessPicBox;
        private System.Windows.Forms.Button ReSendButton;
        private System.Windows.Forms.Panel CodeMainPanel;
        private System.Windows.Forms.Panel CodePanel4;
        private System.Windows.Forms.Panel CodePanel3;
        private System.Windows.Forms.Panel CodePanel2;
        private System.Windows.Forms.Panel CodePanel1;
        private System.Windows.Forms.TextBox CodeTextBox4;
        private System.Windows.Forms.TextBox CodeTextBox3;
        private System.Windows.Forms.TextBox CodeTextBox2;
        private System.Windows.Forms.TextBox CodeTextBox1;
        private System.Windows.Forms.CheckBox RememberMeCheckBox;
        private System.Windows.Forms.Label CodeStatusLabel_QRCodeRefreshed;
        private System.Windows.Forms.Label CodeStatusLabel_CodeError;
        private System.Windows.Forms.Label CodeStatusLabel_ToReconnect;
        private System.Windows.Forms.Button ChangeUserBtn;
        private Rain.Controls.Panel_BackgroundOpacity RememberMeCheckingTipsPanel;
        private Rain.Controls.Panel_BackgroundOpacity RememberMeMouseEnterTipsPanel;
        private Rain.Controls.Button_BackgroundOpacity RememberMeUncheckBtn;
        private System.Windows.Forms.Button RememberMeCheckBtn;
        private Rain.Controls.Label_BackgroundOpacity RememberMeCheckingTipsLabel_Title;
        private Rain.Controls.Label_BackgroundOpacity RememberMeCheckingTipsLabel_Text1;
        private Rain.Controls.Label_BackgroundOpacity RememberMeCheckingTipsLabel_Text3;
        private Rain.Controls.Label_BackgroundOpacity RememberMeCheckingTipsLabel_Text2;
        private Rain.Controls.Label_BackgroundOpacity RememberMeMouseEnterTipsLabel_Text2;
        private Rain.Controls.Label_BackgroundOpacity RememberMeMouseEnterTipsLabel_Text1;
        private Rain.Controls.Label_BackgroundOpacity RememberMeMouseEnterTipsLabel_Title;
        private System.Windows.Forms.PictureBox CodeBorderPicBox_Red;
        private System.Windows.Forms.PictureBox CodeBorderPicBox_Blue;
        private System.Windows.Forms.Panel RememberedUserPanel;
        private System.Windows.Forms.Label RememberedUserNameLabel;
        private System.Windows.Forms.Label RememberedUserHelloLabel;
        private System.Windows.Forms.PictureBox RememberedUserAvatarPicBox;
        private System.Windows.Forms.Panel WaitingTipsPanel;
        private System.Windows.Forms.Label WaitingTipsLabel_VerifyingCode;
        private System.Windows.Forms.Label WaitingTipsLabel_GettingUserInfo;
        private System.Windows.Forms.Label WaitingTipsLabel_RefreshingQRCode;
        private System.Windows.Forms.Label CodeStatusLabel_CodeErrorForManyTimes_L2;
        private System.Windows.Forms.Label CodeStatusLabel_CodeErrorForManyTimes_L1;
        private System.Windows.Forms.Panel ChangeUserPanel;
        private System.Windows.Forms.Label RememberedUserTipsLabel;
        private System.Windows.Forms.Label CodeStatusLabel_ToInputCode;
        private System.Windows.Forms.Label AutoCloseLabel_FormatEnd;
        private System.Windows.Forms.Label AutoCloseLabel_CountDown;
    }
}
