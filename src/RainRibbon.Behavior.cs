/*
 * Handles the ribbon's click events and keeps the login and lesson buttons in step with user and
 * lesson state held on Globals.ThisAddIn. The login state drives avatarBtn: updateLoginBtn fills
 * the name and picture through InitAvatarBtn, UpdateUserAvatar gets the picture either over HTTP
 * on a background thread or from the Bluetooth login dialog's user data, and RefreshUserInfo
 * pushes the image into the ribbon and open dialogs on the UI thread. loginRequired gates an
 * action behind an active presentation and a signed-in user. The problem buttons each switch to
 * normal view, create a problem on the current slide, register it in ProblemTable, and bracket the
 * work with an opening and a closing behavior log call.
 */
using Rain.Conf;
using Rain.Data;
using Rain.Forms;
using Rain.Login;
using Rain.Logs;
using Rain.Paper;
using Rain.Paper.Convert;
using Rain.Paper.Pro;
using Rain.Paper.Pro.PaperProForm;
using Rain.Paper.Pro.Publish;
using Rain.Paper.Report;
using Rain.Problem;
using Rain.Setup;
using Rain.Video;
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Interop.PowerPoint;
using PPTNS=Microsoft.Office.Interop.PowerPoint;

namespace Rain
{
    partial class RainRibbon
    {
        private void PromptBtn_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            Prompt dialog = new Rain.Prompt();
            // HasForm is true only for the duration of ShowDialog, which blocks until the dialog
            // closes; webVideo_Click uses the same bracket.
            Globals.ThisAddIn.HasForm = true;
            dialog.ShowDialog();
            Globals.ThisAddIn.HasForm = false;

        }

        private void switchloginBtn_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // Task panes are hidden before the login UI is shown; the current Bluetooth login flag
            // is passed through unchanged.
            Globals.ThisAddIn.HideTaskPanes();
            Globals.ThisAddIn.ShowLogin(true, Globals.ThisAddIn.BluetoothLogin);
        }


        public void updateLoginBtn(RainUser user)
        {

            // A download starts only when the user has an avatar URL but no loaded image yet, so
            // an image already held on the user is not fetched again. A logged-out user only gets
            // the login and avatar buttons toggled.
            if (user.IsLogined)
            {
                InitAvatarBtn(user);

                if (!string.IsNullOrEmpty(user.Avatar) && user.avatarImage == null)
                {
                    UpdateUserAvatar(user);
                }
            }
            else
            {
                SwitchLoginBtn();
            }
        }

        /// <summary>
        /// Loads the avatar picture and hands it to RefreshUserInfo through the add-in's
        /// Dispatcher; an empty Avatar does nothing.
        /// </summary>
        internal void UpdateUserAvatar(RainUser user)
        {
            if (!string.IsNullOrEmpty(user.Avatar))
            {
                // At most one download thread runs: an earlier one still alive is aborted before a
                // new one starts, and the field keeps the latest thread.
                if (_downloadAvatarThread != null && _downloadAvatarThread.IsAlive)
                {
                    _downloadAvatarThread.Abort();
                }

                if(!Globals.ThisAddIn.BluetoothLogin)
                {
                    // The image is stored on the user before the UI update, so it is kept even if
                    // the Invoke throws; ribbon controls are only touched through
                    // Dispatcher.Invoke.
                    _downloadAvatarThread = new Thread(() =>
                    {
                        string log = null;
                        // When DownloadImage yields null, neither the user nor the ribbon is
                        // changed.
                        Image avatarImage = HTTPMethods.DownloadImage(user.Avatar, ref log);
                        if (avatarImage != null)
                        {
                            user.avatarImage = avatarImage;
                        }

                        try
                        {
                            if (avatarImage != null)
                            {
                                Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                {
                                    RefreshUserInfo(avatarImage);
                                }));
                            }
                        }
                        catch { }
                    });
                    _downloadAvatarThread.Start();
                }
                else
                {
                    try
                    {
                        // Bluetooth login takes the picture from the dialog's CurrentUser.UserHead
                        // bytes instead of the network; with no current user nothing happens.
                        if(Globals.ThisAddIn.BluetoothLoginDialog.CurrentUser!=null)
                        {
                            using (MemoryStream headStream = new MemoryStream(Globals.ThisAddIn.BluetoothLoginDialog.CurrentUser.UserHead))
                            {
                                try
                                {
                                    // Dispatcher.Invoke runs synchronously, so the image is
                                    // decoded from headStream before the using block disposes the
                                    // stream.
                                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                    {
                                        RefreshUserInfo(Image.FromStream(headStream));
                                    }));
                                }
                                catch { }
                            }
                        }
                    }
                    catch { }
                    
                }
            }
        }

        /// <summary>
        /// Returns a file path for the active user's avatar image, or an empty string when the user
        /// has no image.
        /// </summary>
        internal static string GetAvaterPath()
        {
            string avatarSavePath = null;
            if (Globals.ThisAddIn.ActiveUser.avatarImage != null)
            {
                avatarSavePath = Globals.ThisAddIn.ActiveUser.avatarLocalPath;
                // A cached path is reused while its file still exists; otherwise the image is
                // written to a new temp path with a .png extension, and the path is cached only
                // after the file is confirmed to exist.
                if (string.IsNullOrEmpty(avatarSavePath) || !File.Exists(avatarSavePath))
                {
                    try
                    {
                        avatarSavePath = Path.ChangeExtension(Path.GetTempFileName(), ".png");
                        Globals.ThisAddIn.ActiveUser.avatarImage.Save(avatarSavePath);
                        if (File.Exists(avatarSavePath))
                        {
                            Globals.ThisAddIn.ActiveUser.avatarLocalPath = avatarSavePath;
                        }
                    }
                    catch { }
                }

            }
            return avatarSavePath != null ? avatarSavePath : string.Empty;
        }

        internal void InitAvatarBtn(RainUser user)
        {

            try
            {
                // Name falls back to Nickname when empty and is passed with a limit of 10 to
                // GetString_CharacterEllipsis, then ends with a carriage return.
                string name = string.IsNullOrEmpty(user.Name) ? user.Nickname : user.Name;
                name = Rain.StringUtils.GetString_CharacterEllipsis(name, 10) + "\r";
                avatarBtn.Label = name;


                // A user image that RefreshUserInfo fails on falls back to the default picture, as
                // does a missing image.
                if (user.avatarImage != null)
                {
                    try
                    {
                        this.RefreshUserInfo(user.avatarImage);
                    }
                    catch
                    {
                        this.RefreshUserInfo(RainData.Properties.Resources.default_64x);
                    }
                }
                else
                {
                    this.RefreshUserInfo(RainData.Properties.Resources.default_64x);
                }
            }
            catch { }
        }

        /// <summary>
        /// UpdateUserAvatar calls this through the Dispatcher. It sets a 32 by 32 icon made from
        /// the image on avatarBtn, passes the full image to the login dialog only while it is
        /// showing, then syncs the login and avatar buttons and the user info dialog.
        /// </summary>
        internal void RefreshUserInfo(Image image)
        {

            avatarBtn.Image = ImageUtils.GenerateIconImage(image, 32, 32, Globals.ThisAddIn.BluetoothLogin);

            if (Globals.ThisAddIn.LoginDialog != null && Globals.ThisAddIn.LoginDialog.IsShow)
            {
                Globals.ThisAddIn.LoginDialog.SetAvatarImage(image);
            }
            SwitchLoginBtn();
            Globals.ThisAddIn.UpdateUserInfoDialog();
        }

        private void avatarBtn_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            Globals.ThisAddIn.ShowUserInfoDialog();
        }

        private void signoutBtn_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // The logout sequence runs only after a Yes answer.
            if (MessageBoxManager.Show_InvokeRequired(RainData.Properties.Resources.String_MESSAGEBOX_QUESTION_LOGOUTCONFIRM, RainData.Properties.Resources.String_MESSAGEBOX_TITLE_PRODUCTNAME, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                //2017/6/14 为了只让自己登出
                Globals.ThisAddIn.RainMessager.WSSend(new ad<string, int>("logoff", Globals.ThisAddIn.ActiveUser.UserID), false);
                //2017/12/25 为了确保消息发送成功
                Thread.Sleep(500);
                // Local logout runs between the two messages, and closing the connection comes
                // last.
                this.LogoutOps();
                Globals.ThisAddIn.RainMessager.WSSendQ(new h<string, string>("updateuser", "exe"), false);

                Globals.ThisAddIn.RainMessager.CloseConnection_Remote();


            }
        }

        /// <summary>
        /// Clears the remembered QR-login user, ends any active lesson, then logs the active user
        /// out and resets the ribbon.
        /// </summary>
        public void LogoutOps()
        {
            try
            {
                QRLoginForm.RecordRememberedUser("");
            }
            catch { }
            // EndLesson is passed the user's UserID and Auth, so it is called before
            // ActiveUser.Logout; it is skipped without an active lesson or with a UserID of 0 or
            // less.
            if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveUser != null && Globals.ThisAddIn.ActiveUser.UserID > 0)
            {
                Globals.ThisAddIn.EndLesson(true, Globals.ThisAddIn.ActiveUser.UserID, Globals.ThisAddIn.ActiveUser.Auth, Globals.ThisAddIn.ActiveLesson.ID);
            }
            SwitchLessonBtn();
            Globals.ThisAddIn.ActiveUser.Logout();
            Globals.ThisAddIn.ClearTableData();
            Globals.ThisAddIn.HideTaskPanes();
            this.updateLoginBtn(Globals.ThisAddIn.ActiveUser);
            // BluetoothLogin is cleared only after updateLoginBtn has run, and the reconnect
            // button is hidden.
            Globals.ThisAddIn.BluetoothLogin = false;
            Reconnectbutton.Visible = false;
            
        }



        /// <summary>
        /// Shows exactly one of loginBtn and avatarBtn, chosen by IsLogin.
        /// </summary>
        public void SwitchLoginBtn()
        {
            bool isLogined = Globals.ThisAddIn.IsLogin;
            try
            {
                loginBtn.Visible = !isLogined;
                avatarBtn.Visible = isLogined;
            }
            catch { }
        }

        /// <summary>
        /// With an active lesson, the start button is hidden and the show-presentation and
        /// end-lesson buttons shown; without one, the reverse.
        /// </summary>
        public void SwitchLessonBtn()
        {
            bool isLesson = Globals.ThisAddIn.ActiveLesson != null;
            try
            {
                rainClassroomBtn.Visible = !isLesson;
                showPresentation.Visible = isLesson;
                endLesson.Visible = isLesson;
            }
            catch { }
        }

        private void previewBtn_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {

        }

        private void xtVideoBtn_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            loginRequired(RainData.Properties.Resources.String_MESSAGEBOX_LOGINREQUIRED_MESSAGE_INSERTMOOCVIDEO, true, (PPTNS.Presentation pres) =>
            {
                // Log called with -1 returns an entry ID; passing that ID back with an end time
                // completes the same entry.
                var bhl = BehaviorLogManager.Log(-1, (int)BehaviorType.INSERT_MOOC_VIDEO, startDateTime: DateTime.UtcNow);
                Globals.ThisAddIn.ShowVideoChooser(false);
                BehaviorLogManager.Log(bhl, (int)BehaviorType.INSERT_MOOC_VIDEO, endDateTime: DateTime.UtcNow, succeed: true);
            });
        }

        /// <summary>
        /// Runs op only when its preconditions hold: with presRequeired set, no active presentation
        /// ends it silently, and pres stays null when presRequeired is false. A logged-out user is
        /// asked whether to log in, and No ends it. Exceptions, including any from op, are
        /// swallowed.
        /// </summary>
        internal static void loginRequired(string msg, bool presRequeired, rainBtnOp op)
        {
            try
            {
                PPTNS.Presentation pres = null;
                if (presRequeired)
                {
                    pres = Globals.ThisAddIn.CheckActivePresentation();
                    if (pres == null)
                    {
                        return;
                    }
                }

                if (!Globals.ThisAddIn.IsLogin)
                {
                    if (MessageBoxManager.Show_InvokeRequired(msg, RainData.Properties.Resources.String_MESSAGEBOX_TITLE_PRODUCTNAME, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
                    {
                        return;
                    }
                    Globals.ThisAddIn.ShowLogin(false, false);
                }

                // IsLogin is checked again after ShowLogin, so closing the login without signing
                // in skips op.
                if (Globals.ThisAddIn.IsLogin)
                {
                    op(pres);
                }
            }
            catch { }
        }

        private void webVideo_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            if (Globals.ThisAddIn.CheckActivePresentation() == null)
            {
                return;
            }

            // The dialog is kept in WebVideoDialog while it is open and reset to null once
            // ShowDialog returns.
            Globals.ThisAddIn.WebVideoDialog = new Rain.Video.WebVideoForm();
            Globals.ThisAddIn.HasForm = true;
            Globals.ThisAddIn.WebVideoDialog.ShowDialog();
            Globals.ThisAddIn.HasForm = false;
            Globals.ThisAddIn.WebVideoDialog = null;
        }

        private void MultichoiceSingle_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            if (Globals.ThisAddIn.CheckActivePresentation() == null)
            {
                return;
            }
            // The entry is opened after the presentation check, so every later exit closes it with
            // succeed true or false.
            int log = BehaviorLogManager.Log(-1, (int)BehaviorType.ADD_MULTIPLE_CHOICE_SINGLE, startDateTime: DateTime.UtcNow);

            try
            {
                // Normal view is forced so that Panes[2] is the slide pane, which is activated
                // before its view type is tested.
                if (Globals.ThisAddIn.Application.ActiveWindow.ViewType != PpViewType.ppViewNormal)
                {
                    Globals.ThisAddIn.Application.ActiveWindow.ViewType = PpViewType.ppViewNormal;
                }
                Globals.ThisAddIn.Application.ActiveWindow.Panes[2].Activate();

                // 检测当前选项卡是否为幻灯片
                if (Globals.ThisAddIn.Application.ActiveWindow.Panes[2].ViewType == PpViewType.ppViewSlide)
                {
                    Slide slide = null;
                    // If reading View.Slide throws, slide stays null and the problem constructor
                    // receives null; the problem's ProblemSlide, not this variable, is what gets
                    // registered and selected.
                    try
                    {
                        slide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
                    }
                    catch { }
                    MultipleChoiceSA problem = new MultipleChoiceSA(slide, 1f, 0);
                    // Indexer assignment means a later problem on the same slide replaces the
                    // earlier entry in ProblemTable.
                    Globals.ThisAddIn.ProblemTable[problem.ProblemSlide as Slide] = problem;
                    (problem.ProblemSlide as Slide).Select();

                    try
                    {
                        // BuildProblem is called here only under WPP; a failure there is ignored
                        // and the options are still shown.
                        if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP)
                        {
                            string trace = null;
                            problem.BuildProblem(false, ref trace);
                        }
                    }
                    catch { }
                    Globals.ThisAddIn.ShowMultipleChoiceOptions(problem);

                    // 内嵌题库考试功能
                    if (PaperInfo.IsPaper(Globals.ThisAddIn.Application.ActivePresentation))
                    {
                        // A paper presentation has its scores recomputed after each problem is
                        // added.
                        PaperInfo.UpdateScore(Globals.ThisAddIn.Application.ActivePresentation);
                    }
                    BehaviorLogManager.Log(log, (int)BehaviorType.ADD_MULTIPLE_CHOICE_SINGLE, endDateTime: DateTime.UtcNow, succeed: true);
                }
                else
                {
                    // Any other pane view type closes the entry as failed without adding a
                    // problem.
                    BehaviorLogManager.Log(log, (int)BehaviorType.ADD_MULTIPLE_CHOICE_SINGLE, endDateTime: DateTime.UtcNow, succeed: false);
                }
            }
            catch(Exception ex)
            {
                _ = ex.Message;
                BehaviorLogManager.Log(log, (int)BehaviorType.ADD_MULTIPLE_CHOICE_SINGLE, endDateTime: DateTime.UtcNow, succeed: false);
            }
        }

        /// <summary>
        /// Same flow as MultichoiceSingle_Click, but creates a MultipleChoiceMA and logs under
        /// ADD_MULTIPLE_CHOICE_MULTI.
        /// </summary>
        private void MultichoiceMulti_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            if (Globals.ThisAddIn.CheckActivePresentation() == null)
            {
                return;
            }
            int log = BehaviorLogManager.Log(-1, (int)BehaviorType.ADD_MULTIPLE_CHOICE_MULTI, startDateTime: DateTime.UtcNow);
            try
            {
                if (Globals.ThisAddIn.Application.ActiveWindow.ViewType != PpViewType.ppViewNormal)
                {
                    Globals.ThisAddIn.Application.ActiveWindow.ViewType = PpViewType.ppViewNormal;
                }
                Globals.ThisAddIn.Application.ActiveWindow.Panes[2].Activate();

                // 检测当前选项卡是否为幻灯片
                if (Globals.ThisAddIn.Application.ActiveWindow.Panes[2].ViewType == PpViewType.ppViewSlide)
                {
                    Slide slide = null;
                    try
                    {
                        slide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
                    }
                    catch { }
                    MultipleChoiceMA problem = new MultipleChoiceMA(slide, 1f, 0);
                    // The new problem is registered under its own slide before the slide is
                    // selected and the options are shown.
                    Globals.ThisAddIn.ProblemTable[problem.ProblemSlide as Slide] = problem;
                    (problem.ProblemSlide as Slide).Select();

                    try
                    {
                        if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP)
                        {
                            string trace = null;
                            problem.BuildProblem(false, ref trace);
                        }
                    }
                    catch { }
                    Globals.ThisAddIn.ShowMultipleChoiceOptions(problem);

                    // 内嵌题库考试功能
                    if (PaperInfo.IsPaper(Globals.ThisAddIn.Application.ActivePresentation))
                    {
                        PaperInfo.UpdateScore(Globals.ThisAddIn.Application.ActivePresentation);
                    }
                    BehaviorLogManager.Log(log, (int)BehaviorType.ADD_MULTIPLE_CHOICE_MULTI, endDateTime: DateTime.UtcNow, succeed: true);
                }
                else
                {
                    BehaviorLogManager.Log(log, (int)BehaviorType.ADD_MULTIPLE_CHOICE_MULTI, endDateTime: DateTime.UtcNow, succeed: false);
                }
            }
            catch
            {
                // Any exception after the entry is opened closes it as failed.
                BehaviorLogManager.Log(log, (int)BehaviorType.ADD_MULTIPLE_CHOICE_MULTI, endDateTime: DateTime.UtcNow, succeed: false);
            }
        }

        /// <summary>
        /// Same flow as the choice buttons, except that no PaperInfo score update follows.
        /// </summary>
        private void PollingBtn_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            if (Globals.ThisAddIn.CheckActivePresentation() == null)
            {
                return;
            }
            int log = BehaviorLogManager.Log(-1, (int)BehaviorType.ADD_POLLING, startDateTime: DateTime.UtcNow);
            try
            {
                if (Globals.ThisAddIn.Application.ActiveWindow.ViewType != PpViewType.ppViewNormal)
                {
                    Globals.ThisAddIn.Application.ActiveWindow.ViewType = PpViewType.ppViewNormal;
                }
                Globals.ThisAddIn.Application.ActiveWindow.Panes[2].Activate();

                // 检测当前选项卡是否为幻灯片
                if (Globals.ThisAddIn.Application.ActiveWindow.Panes[2].ViewType == PpViewType.ppViewSlide)
                {
                    Slide slide = null;
                    try
                    {
                        slide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
                    }
                    catch { }
                    Polling problem = new Polling(slide, 1f, 0);
                    Globals.ThisAddIn.ProblemTable[problem.ProblemSlide as Slide] = problem;
                    (problem.ProblemSlide as Slide).Select();

                    try
                    {
                        if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP)
                        {
                            string trace = null;
                            problem.BuildProblem(false, ref trace);
                        }
                    }
                    catch { }
                    // Polling problems use the same options display as the choice problems.
                    Globals.ThisAddIn.ShowMultipleChoiceOptions(problem);
                    BehaviorLogManager.Log(log, (int)BehaviorType.ADD_POLLING, endDateTime: DateTime.UtcNow, succeed: true);
                }
                else
                {
                    BehaviorLogManager.Log(log, (int)BehaviorType.ADD_POLLING, endDateTime: DateTime.UtcNow, succeed: false);
                }
            }
            catch
            {
                BehaviorLogManager.Log(log, (int)BehaviorType.ADD_POLLING, endDateTime: DateTime.UtcNow, succeed: false);
            }
        }

        /// <summary>
        /// Same flow as MultichoiceSingle_Click, including the paper score update, but creates a
        /// FillBlank.
        /// </summary>
        private void FillBlankBtn_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            if (Globals.ThisAddIn.CheckActivePresentation() == null)
            {
                return;
            }
            int log = BehaviorLogManager.Log(-1, (int)BehaviorType.ADD_FILL_BLANK, startDateTime: DateTime.UtcNow);
            try
            {
                if (Globals.ThisAddIn.Application.ActiveWindow.ViewType != PpViewType.ppViewNormal)
                {
                    Globals.ThisAddIn.Application.ActiveWindow.ViewType = PpViewType.ppViewNormal;
                }
                Globals.ThisAddIn.Application.ActiveWindow.Panes[2].Activate();

                // 检测当前选项卡是否为幻灯片
                if (Globals.ThisAddIn.Application.ActiveWindow.Panes[2].ViewType == PpViewType.ppViewSlide)
                {
                    Slide slide = null;
                    try
                    {
                        slide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
                    }
                    catch { }
                    // FillBlank is given 10f as its second argument where the choice and polling
                    // problems are given 1f.
                    FillBlank problem = new FillBlank(slide, 10f, 0);
                    Globals.ThisAddIn.ProblemTable[problem.ProblemSlide as Slide] = problem;
                    (problem.ProblemSlide as Slide).Select();

                    try
                    {
                        if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP)
                        {
                            string trace = null;
                            problem.BuildProblem(false, ref trace);
                        }
                    }
                    catch { }
                    Globals.ThisAddIn.ShowMultipleChoiceOptions(problem);

                    // 内嵌题库考试功能
                    if (PaperInfo.IsPaper(Globals.ThisAddIn.Application.ActivePresentation))
                    {
                        PaperInfo.UpdateScore(Globals.ThisAddIn.Application.ActivePresentation);
                    }
                    BehaviorLogManager.Log(log, (int)BehaviorType.ADD_FILL_BLANK, endDateTime: DateTime.UtcNow, succeed: true);
                }
                else
                {
                    BehaviorLogManager.Log(log, (int)BehaviorType.ADD_FILL_BLANK, endDateTime: DateTime.UtcNow, succeed: false);
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
                // The exception message is read but not kept; only the failed log entry records
                // the outcome.
                BehaviorLogManager.Log(log, (int)BehaviorType.ADD_FILL_BLANK, endDateTime: DateTime.UtcNow, succeed: false);
            }
        }
    }
}
