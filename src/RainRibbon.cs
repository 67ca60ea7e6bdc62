/*
 * Runs the add-in's PowerPoint ribbon tab: it handles clicks for login, lessons, problem slides,
 * media, upload and settings, and turns Word files or pasted text into problem slides. Most
 * handlers check for an active presentation or a login, open a first BehaviorLogManager entry and
 * close it with a success flag, and leave the real work to Globals.ThisAddIn. An import runs on a
 * worker thread. It parses the text into questions and creates slides one at a time, sending every
 * PowerPoint call through the add-in's Dispatcher and reporting progress to the static ImportRF
 * form. The fields afterSlide, clipboardSlide and newPres hold the insertion point, the scratch
 * slide and the target deck between those steps. ApplyResources localizes the tab when it loads
 * and again on every culture change.
 */
using System;
using System.Collections.Generic;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace Rain
{
    /// <summary>
    /// ppt主菜单
    /// </summary>
    public partial class RainRibbon
    {
        /// <summary>
        /// The action that loginRequired runs after its checks pass. It receives the active
        /// presentation, or null when the caller did not ask for one.
        /// </summary>
        internal delegate void rainBtnOp(PowerPoint.Presentation pres);
        /// <summary>
        /// Result and progress form of the current import. The worker thread reports through its
        /// NotifyProgress, Completed and SetTotalCountLabel members. It is static, so every ribbon
        /// instance shares it, and it stays null until ImportBtn_Click first creates it.
        /// </summary>
        private static Rain.ProblemImport.ImportResForm ImportRF = null;
        /// <summary>
        /// Slide after which the next generated slide goes in. Each creation step moves it to the
        /// slide just made, so the output keeps the order of the questions. Que2ProblemSlides and
        /// Html2PPT reset it to null, and it stays null when the deck has no slides.
        /// </summary>
        private PowerPoint.Slide afterSlide = null;
        /// <summary>
        /// Scratch slide added at the end of the deck during the older import path. Formulas and
        /// pictures from Word are pasted onto it with a SHAPE_ID tag, NewPaper passes it to the
        /// problem constructors, and it is deleted when the import ends or fails.
        /// </summary>
        private PowerPoint.Slide clipboardSlide;
        /// <summary>
        /// Deck created by ImportBtn_Click when the user asks for a new presentation; otherwise
        /// null. A PAPER_TITLE question writes into its first slide. Html2PPT and NewPaper skip
        /// ProblemTable registration while it is set.
        /// </summary>
        private PowerPoint.Presentation newPres;
        /// <summary>
        /// Worker that downloads the avatar of the logged-in user. A new download aborts the
        /// previous one, and Dispose aborts it too.
        /// </summary>
        private System.Threading.Thread _downloadAvatarThread;
        /// <summary>
        /// Folder that holds the temporary copy and the HTML export made by ReadMsWord2Html. Only
        /// that method sets it.
        /// </summary>
        internal string TempDir;

        #region 辅助方法
        /// <summary>
        /// 应用当前语言资源
        /// </summary>
        private void ApplyResources()
        {
            // Reads the same resource keys that InitializeComponent uses, but applies them with
            // ResourcesManager's current culture, so labels follow a language switch at runtime
            // instead of the culture at startup.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RainRibbon));
            System.Globalization.CultureInfo ci = ResourcesManager.CurrentResourcesCulture;

            //Tab可见性
            this.blTab.SuspendLayout();
            this.loginLabel.SuspendLayout();
            this.lessonGroup.SuspendLayout();
            this.problemGroup.SuspendLayout();
            this.resourcesGroup.SuspendLayout();
            this.versionGroup.SuspendLayout();
            this.debugGroup.SuspendLayout();
            this.SuspendLayout();

            // Visibility at runtime comes from login state, Disable, DisableFor2007 and the debug
            // switch. The current value is saved and put back after ApplyResources, in case the
            // resources carry a Visible value that would undo that state.
            bool visible = this.blTab.Visible;
            try
            {
                // An exception while localizing one control is dropped, so the remaining controls
                // are still processed.
                resources.ApplyResources(this.blTab, "blTab", ci);
            }
            catch
            {
            }
            if (this.blTab.Visible != visible) this.blTab.Visible = visible;

            //两级菜单（TAB+GROUPS+ITEMS）
            foreach (Microsoft.Office.Tools.Ribbon.RibbonGroup group in this.blTab.Groups)
            {
                visible = group.Visible;
                try
                {
                    resources.ApplyResources(group, group.Name, ci);
                }
                catch
                {
                }
                if (group.Visible != visible) group.Visible = visible;
                try
                {
                    foreach (Microsoft.Office.Tools.Ribbon.RibbonControl control in group.Items)
                    {
                        // While a user is logged in, the avatar button is skipped. updateLoginBtn
                        // has put the user's name and picture on it, and the resource values would
                        // replace them with the default label.
                        if (control != this.avatarBtn || !Rain.Globals.ThisAddIn.IsLogin)
                        {
                            visible = control.Visible;
                            try
                            {
                                resources.ApplyResources(control, control.Name, ci);
                            }
                            catch
                            {
                            }
                            if (control.Visible != visible) control.Visible = visible;
                        }
                        // The switch-user and sign-out buttons live in the avatar split button's
                        // own Items, not in the group, so split buttons are walked one level
                        // further.
                        if (control is Microsoft.Office.Tools.Ribbon.RibbonSplitButton)
                        {
                            try
                            {
                                foreach (Microsoft.Office.Tools.Ribbon.RibbonControl n in ((Microsoft.Office.Tools.Ribbon.RibbonSplitButton)control).Items)
                                {
                                    visible = n.Visible;
                                    try
                                    {
                                        resources.ApplyResources(n, n.Name, ci);
                                    }
                                    catch
                                    {
                                    }
                                    if (n.Visible != visible) n.Visible = visible;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            // Brings back the group label that Disable sets. Applying the resources resets the
            // label, and the label is restored whenever the group and its prompt button are both
            // visible.
            if (this.versionGroup.Visible && this.PromptBtn.Visible) this.versionGroup.Label = Rain.Properties.Resources.String_RIBBON_GROUP_SYSTEMPROMPT;
            // Refreshes the list of supported video sites while the web video button is shown, so
            // the data stays current after a language change.
            if (this.resourcesGroup.Visible && this.webVideo.Visible) Rain.Video.WebVideo.UpdateSupportedSites();
            // The constructor set the tab label from the product name, and applying the resources
            // overwrote it, so it is set again.
            this.blTab.Label = Conf.Config.PRODUCT_NAME;

            // Each group resumes in the order it was suspended. The ribbon itself resumes last.
            this.blTab.ResumeLayout(false);
            this.blTab.PerformLayout();
            this.loginLabel.ResumeLayout(false);
            this.loginLabel.PerformLayout();
            this.lessonGroup.ResumeLayout(false);
            this.lessonGroup.PerformLayout();
            this.problemGroup.ResumeLayout(false);
            this.problemGroup.PerformLayout();
            this.resourcesGroup.ResumeLayout(false);
            this.resourcesGroup.PerformLayout();
            this.versionGroup.ResumeLayout(false);
            this.versionGroup.PerformLayout();
            this.debugGroup.ResumeLayout(false);
            this.debugGroup.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Unsubscribes from the static CultureChanged event. Without this, the static event would
        /// keep the closed ribbon alive and keep calling ApplyResources on it. Removal works with a
        /// new delegate because delegates compare equal by target and method.
        /// </summary>
        private void RainRibbon_Close(object sender, EventArgs e)
        {
            Rain.ResourcesManager.CultureChanged -= new EventHandler(ResourcesManager_CultureChanged);
        }

        /// <summary>
        /// Fires on each language change, including changes made from the settings form.
        /// </summary>
        private void ResourcesManager_CultureChanged(object sender, EventArgs e)
        {
            ApplyResources();
        }
        #endregion

        /// <summary>
        /// Localizes before subscribing, so the first pass does not run twice. A first run after
        /// install is marked by the JUST_INSTALL app setting being "true". On that run the flag is
        /// cleared, the tab is activated, and the help presentation is queued to open.
        /// </summary>
        private void RainRibbon_Load(object sender, Microsoft.Office.Tools.Ribbon.RibbonUIEventArgs e)
        {
            ApplyResources();
            Rain.ResourcesManager.CultureChanged += new EventHandler(ResourcesManager_CultureChanged);
            // Any value other than "true", including a missing one, skips the first-run steps.
            if (Rain.Utils.GetAppSettingsValue("JUST_INSTALL") == "true")
            {
                try
                {
                    // If the app settings cannot be written, the catch uses the PRODUCTVERSION
                    // user setting as a once-only marker. When it already holds the fixed version
                    // string, the method returns early. Otherwise the string is stored and the
                    // first-run steps go ahead once.
                    Rain.Utils.UpdateAppSettings("JUST_INSTALL", "false");
                    Utils.UpdateUserSettings("PRODUCTVERSION","");
                }
                catch
                {
                    if(Rain.Utils.GetUserSettingsValue("PRODUCTVERSION")=="2.2.1.396")
                    {
                        return;
                    }
                    else
                    {
                        Rain.Utils.UpdateUserSettings("PRODUCTVERSION","2.2.1.396");
                    }
                }
                // ActivateTab is only called on WPP or on PowerPoint 2010 and later. On older
                // versions the tab is not brought to the front.
                if(Rain.Globals.ThisAddIn.AppVersion == Rain.ThisAddIn.ApplicationVersion.WPP || Rain.Globals.ThisAddIn.AppVersion >= Rain.ThisAddIn.ApplicationVersion._2010)
                    base.RibbonUI.ActivateTab(Rain.Conf.Config.PRODUCT_ID);
                // Other add-in code reads this flag and opens help after the next presentation.
                Rain.Globals.ThisAddIn.NeedOpenHelpAfterNextPres = true;
            }
        }

        /// <summary>
        /// Puts the ribbon in a reduced state. Every group is hidden, then only versionGroup
        /// returns, with just the About and Prompt buttons and the system-prompt label.
        /// ApplyResources keeps this state because it restores visibility and puts the label back.
        /// </summary>
        internal void Disable()
        {
            if (blTab != null && blTab.Groups != null)
            {
                foreach (Microsoft.Office.Tools.Ribbon.RibbonGroup group in blTab.Groups)
                {
                    if (group != null) group.Visible = false;
                }
                // The group is made visible again after the loop hid it together with all the
                // others.
                this.versionGroup.Visible = true;
                this.versionGroup.Label = Rain.Properties.Resources.String_RIBBON_GROUP_SYSTEMPROMPT;
                if (this.versionGroup.Items != null)
                {
                    // Hides all items first so that the two lines below are the only buttons left
                    // showing.
                    foreach (Microsoft.Office.Tools.Ribbon.RibbonControl control in versionGroup.Items)
                    {
                        if (control != null) control.Visible = false;
                    }
                }
                this.AboutBtn.Visible = true;
                this.PromptBtn.Visible = true;
            }
        }

        /// <summary>
        /// Hides only the import button. The other groups are left as they are.
        /// </summary>
        internal void DisableFor2007()
        {
            this.ImportBtn.Visible = false;
        }

        internal void ResetWebVideoSuperTip()
        {
            // Fills the format resource with the current SUPPORTED_SITES value. Call this after
            // that list changes, or the tooltip shows the old sites.
            this.webVideo.SuperTip = string.Format(Rain.Properties.Resources.String_VIDEO_WEB_RIBBONSUPERTIPSFORMAT, Rain.Video.WebVideo.SUPPORTED_SITES);
        }

        private void PromptBtn_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // HasForm is true while the modal dialog is open and false after it closes. Each
            // dialog in this class is wrapped the same way, so other add-in code can tell that a
            // form is showing.
            Rain.Prompt prompt = new Rain.Prompt();
            Rain.Globals.ThisAddIn.HasForm = true;
            prompt.ShowDialog();
            Rain.Globals.ThisAddIn.HasForm = false;
        }

        private void loginBtn_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // The flag passed to ShowLogin is false here. Switching user passes true.
            Rain.Globals.ThisAddIn.ShowLogin(false);
        }

        private void switchloginBtn_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // Task panes belong to the current user, so they are hidden before the login dialog
            // opens for another user.
            Rain.Globals.ThisAddIn.HideTaskPanes();
            Rain.Globals.ThisAddIn.ShowLogin(true);
        }

        public void updateLoginBtn()
        {
            // Convenience overload that uses the add-in's active user.
            updateLoginBtn(Rain.Globals.ThisAddIn.ActiveUser);
        }

        public void updateLoginBtn(Rain.RainUser user)
        {
            // A user who is not logged in only gets the login and avatar buttons switched. Label
            // and image are left unchanged.
            if (user.IsLogined)
            {
                // Name is preferred. Nickname is used when Name is null or empty.
                string name = string.IsNullOrEmpty(user.Name) ? user.Nickname : user.Name;
                // Shortened with GetString_CharacterEllipsis to a limit of 10, then a carriage
                // return is added before the text goes on the button label.
                name = Rain.Utils.GetString_CharacterEllipsis(name, 10) + "\r";
                this.avatarBtn.Label = name;
                // The default picture is set first, so the button never shows an earlier user's
                // avatar while the new one downloads. This call also switches the buttons and
                // refreshes the user info dialog.
                this.RefreshUserInfo(Rain.Properties.Resources.default_64x);
                // With no avatar URL, the default picture stays and no thread starts.
                if (!string.IsNullOrEmpty(user.Avatar))
                {
                    // An unfinished earlier download is aborted, so only one download runs at a
                    // time.
                    if (this._downloadAvatarThread != null && this._downloadAvatarThread.IsAlive)
                    {
                        this._downloadAvatarThread.Abort();
                    }
                    this._downloadAvatarThread = new System.Threading.Thread(() =>
                    {
                        try
                        {
                            System.Net.WebClient webClient = new System.Net.WebClient();
                            // If WebClient has a default proxy that this URL does not bypass, and
                            // USEIEPROXY is off, an empty WebProxy takes its place and the request
                            // goes out directly.
                            if (webClient.Proxy != null && !(webClient.Proxy.IsBypassed(new Uri(user.Avatar))) && !Rain.Conf.Config.USEIEPROXY)
                            {
                                webClient.Proxy = new System.Net.WebProxy();
                            }
                            // DownloadData blocks the worker thread. Image.FromStream needs its
                            // stream open for the life of the image, so the MemoryStream is not
                            // disposed here.
                            System.IO.MemoryStream ms = new System.IO.MemoryStream(webClient.DownloadData(user.Avatar));
                            {
                                // Ribbon controls and ActiveUser are touched on the add-in's
                                // Dispatcher, not on the download thread.
                                Rain.Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                {
                                    // The user ID is compared with the active user when the
                                    // download ends. If the user changed in the meantime, the
                                    // finished download is dropped instead of replacing the new
                                    // user's picture.
                                    if (user.UserID == Rain.Globals.ThisAddIn.ActiveUser.UserID)
                                    {
                                        RefreshUserInfo(System.Drawing.Image.FromStream(ms));
                                    }
                                }));
                            }
                        }
                        catch
                        {
                        }
                    });
                    // On any download or decoding error the default picture stays. Exceptions are
                    // caught inside the thread.
                    this._downloadAvatarThread.Start();
                }
            }
            else
                this.SwitchLoginBtn();
        }

        /// <summary>
        /// Called twice per login, first with the default picture and then with the downloaded one.
        /// Each call stores the full image on ActiveUser, puts a 32x32 icon on the ribbon, updates
        /// an open login dialog, switches the buttons and refreshes the user info dialog.
        /// </summary>
        private void RefreshUserInfo(System.Drawing.Image image)
        {
            Rain.Globals.ThisAddIn.ActiveUser.avatarImage = image;
            // The full image goes to ActiveUser and the login dialog. Only the ribbon gets the
            // 32x32 version.
            this.avatarBtn.Image = Rain.Utils.GenerateIconImage(image, 32, 32);
            if (Globals.ThisAddIn.LoginDialog != null)
                Globals.ThisAddIn.LoginDialog.SetAvatarImage(image);
            this.SwitchLoginBtn();
            Globals.ThisAddIn.UpdateUserInfoDialog();
        }

        private void avatarBtn_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // Clicking the main part of the split button opens the user info dialog. The dropdown
            // items have their own handlers.
            Rain.Globals.ThisAddIn.ShowUserInfoDialog();
        }

        private void signoutBtn_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // Logs out only when the user answers Yes. The Yes button is the default.
            if(System.Windows.Forms.MessageBoxManager.Show(Rain.Properties.Resources.String_MESSAGEBOX_QUESTION_LOGOUTCONFIRM, Rain.Properties.Resources.String_MESSAGEBOX_TITLE_PRODUCTNAME, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.Yes)
            {
                // Local state is cleared first, then the server connection is closed.
                LogoutOps();
                Rain.Globals.ThisAddIn.RainMessager.CloseConnection();
            }
        }

        /// <summary>
        /// Logs out without asking. The order matters: the remembered user is cleared, then any
        /// active lesson is ended with the user's ID and Auth, which are read before
        /// ActiveUser.Logout runs. After that come button, table and pane cleanup.
        /// </summary>
        public void LogoutOps()
        {
            try
            {
                // If the setting cannot be written, the error is ignored and logout continues.
                Rain.Utils.UpdateAppSettings("RememberedUser", "");
            }
            catch
            {
            }
            // The lesson is ended only when there is an active lesson and a user with a positive
            // ID. The first EndLesson argument is true here, while the end-lesson button passes
            // false.
            if (Rain.Globals.ThisAddIn.ActiveLesson != null && Rain.Globals.ThisAddIn.ActiveUser != null && Rain.Globals.ThisAddIn.ActiveUser.UserID > 0)
            {
                Rain.Globals.ThisAddIn.EndLesson(true, Rain.Globals.ThisAddIn.ActiveUser.UserID, Rain.Globals.ThisAddIn.ActiveUser.Auth, Rain.Globals.ThisAddIn.ActiveLesson.ID);
            }
            this.SwitchLessonBtn();
            Rain.Globals.ThisAddIn.ActiveUser.Logout();
            Rain.Globals.ThisAddIn.ClearTableData();
            Rain.Globals.ThisAddIn.HideTaskPanes();
            // Called after Logout, so the user counts as not logged in and only the button
            // visibility switches.
            this.updateLoginBtn(Rain.Globals.ThisAddIn.ActiveUser);
            // Reconnect is hidden after logout. This class never shows it again.
            this.Reconnectbutton.Visible = false;
        }

        public void SwitchLoginBtn()
        {
            // The login button and the avatar button are always shown one at a time, driven by
            // IsLogin.
            bool isLogined = Rain.Globals.ThisAddIn.IsLogin;
            this.loginBtn.Visible = !isLogined;
            this.avatarBtn.Visible = isLogined;
        }

        public void SwitchLessonBtn()
        {
            // Start is visible when no lesson is active. Show-slides and end are visible when one
            // is.
            bool isLessonStarted = Rain.Globals.ThisAddIn.ActiveLesson != null;
            this.rainClassroomBtn.Visible = !isLessonStarted;
            this.showPresentation.Visible = isLessonStarted;
            this.endLesson.Visible = isLessonStarted;
        }

        private void previewBtn_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
        }

        private void xtVideoBtn_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // Needs an active presentation and a login. The log code is passed to both the first
            // and the closing BehaviorLogManager call so they pair up.
            loginRequired(Rain.Properties.Resources.String_MESSAGEBOX_LOGINREQUIRED_MESSAGE_INSERTMOOCVIDEO, true, delegate(PowerPoint.Presentation pres)
            {
                // Log with -1 opens a new entry and returns its id. The later call with that id,
                // an end time and a success flag closes the entry.
                int logid = Logs.BehaviorLogManager.Log(-1, 403, DateTime.UtcNow);
                Rain.Globals.ThisAddIn.ShowVideoChooser(false);
                Logs.BehaviorLogManager.Log(logid, 403, null, DateTime.UtcNow, true);
            });
        }

        /// <summary>
        /// Order of checks: if presRequeired, the presentation check comes first, and the method
        /// quietly returns when it yields null. Next, a logged-out user is asked to log in, and No
        /// ends the method. Any exception from the checks or from op is caught and dropped.
        /// </summary>
        internal static void loginRequired(string msg, bool presRequeired, rainBtnOp op)
        {
            try
            {
                // When presRequeired is false, pres stays null. The share and course handlers pass
                // false and never use it.
                PowerPoint.Presentation pres = null;
                if (presRequeired)
                {
                    pres = Rain.Globals.ThisAddIn.CheckActivePresentation(null);
                    if (pres == null)
                        return;
                }
                if (!Rain.Globals.ThisAddIn.IsLogin)
                {
                    // Only an explicit No ends the method. Yes opens the login dialog.
                    if(System.Windows.Forms.MessageBoxManager.Show(msg, Rain.Properties.Resources.String_MESSAGEBOX_TITLE_PRODUCTNAME, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.No) {
                        return;
                    }
                    Rain.Globals.ThisAddIn.ShowLogin(false);
                }

                // IsLogin is read again after ShowLogin returns, so op runs only when the user is
                // logged in at that point.
                if (Rain.Globals.ThisAddIn.IsLogin)
                {
                    op(pres);
                }
            }
            catch
            {
            }
        }

        private void webVideo_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // Returns at once when there is no active presentation.
            if (Rain.Globals.ThisAddIn.CheckActivePresentation() == null) return;
            // The open dialog is kept in WebVideoDialog so other add-in code can reach it. The
            // reference is cleared once the dialog closes.
            Rain.Globals.ThisAddIn.WebVideoDialog = new Video.WebVideoForm();
            Rain.Globals.ThisAddIn.HasForm = true;
            Rain.Globals.ThisAddIn.WebVideoDialog.ShowDialog();
            Rain.Globals.ThisAddIn.HasForm = false;
            Rain.Globals.ThisAddIn.WebVideoDialog = null;
        }

        /// <summary>
        /// Switches the window to normal view and activates Panes[2], the slide pane in normal
        /// view. Only if that pane is in slide view does it create a single-answer problem after
        /// the current slide, register it, select it and open the options pane. Each other outcome
        /// closes the log entry as failed.
        /// </summary>
        private void MultichoiceSingle_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            if (Rain.Globals.ThisAddIn.CheckActivePresentation() == null) return;
            // The log entry opens before any work, so every exit path below closes it with a
            // success or failure flag.
            int logid = Rain.Logs.BehaviorLogManager.Log(-1, 301, DateTime.UtcNow);
            try
            {
                // The view type is written only when it differs from normal view.
                if (Rain.Globals.ThisAddIn.Application.ActiveWindow.ViewType != PowerPoint.PpViewType.ppViewNormal)
                    Rain.Globals.ThisAddIn.Application.ActiveWindow.ViewType = PowerPoint.PpViewType.ppViewNormal;
                (Rain.Globals.ThisAddIn.Application.ActiveWindow.Panes[2]).Activate();
                // If the activated pane does not report slide view, nothing is created and the
                // entry is logged as failed.
                if ((Rain.Globals.ThisAddIn.Application.ActiveWindow.Panes[2]).ViewType == PowerPoint.PpViewType.ppViewSlide)
                {
                    // A local, not the afterSlide field, so an import's insertion point is not
                    // disturbed. It stays null when View.Slide throws.
                    PowerPoint.Slide afterSlide = null;
                    try { afterSlide = Rain.Globals.ThisAddIn.Application.ActiveWindow.View.Slide as PowerPoint.Slide; }
                    catch { }

                    // MultichoiceMulti and Polling pass the same two numbers. SubjectiveQuestion
                    // passes 10 in the first place.
                    Rain.Problem.MultipleChoiceSA problem = new Rain.Problem.MultipleChoiceSA(afterSlide, 1, 0);
                    // ProblemTable is keyed by slide. Writing the same slide again replaces the
                    // earlier problem.
                    Rain.Globals.ThisAddIn.ProblemTable[(problem.ProblemSlide as PowerPoint.Slide)] = problem;
                    (problem.ProblemSlide as PowerPoint.Slide).Select();
                    try
                    {
                        // BuildProblem runs right away only on WPP. Its message and any exception
                        // are dropped, so the options pane opens in every case.
                        if (Rain.Globals.ThisAddIn.AppVersion == Rain.ThisAddIn.ApplicationVersion.WPP)
                        { string msg = null; problem.BuildProblem(false, ref msg); }
                    }
                    catch { }
                    Rain.Globals.ThisAddIn.ShowMultipleChoiceOptions(problem);
                    Rain.Logs.BehaviorLogManager.Log(logid, 301, null, DateTime.UtcNow, true);
                }
                else
                {
                    Rain.Logs.BehaviorLogManager.Log(logid, 301, null, DateTime.UtcNow, false);
                }
            }
            catch (Exception)
            {
                Rain.Logs.BehaviorLogManager.Log(logid, 301, null, DateTime.UtcNow, false);
            }
        }

        /// <summary>
        /// Same flow as MultichoiceSingle_Click, with a multiple-answer problem.
        /// </summary>
        private void MultichoiceMulti_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            if (Rain.Globals.ThisAddIn.CheckActivePresentation() == null) return;
            // Opens a log entry for this button. The matching calls below close it.
            int logid = Rain.Logs.BehaviorLogManager.Log(-1, 302, DateTime.UtcNow);
            try
            {
                if (Rain.Globals.ThisAddIn.Application.ActiveWindow.ViewType != PowerPoint.PpViewType.ppViewNormal)
                    Rain.Globals.ThisAddIn.Application.ActiveWindow.ViewType = PowerPoint.PpViewType.ppViewNormal;
                (Rain.Globals.ThisAddIn.Application.ActiveWindow.Panes[2]).Activate();
                if ((Rain.Globals.ThisAddIn.Application.ActiveWindow.Panes[2]).ViewType == PowerPoint.PpViewType.ppViewSlide)
                {
                    PowerPoint.Slide afterSlide = null;
                    try { afterSlide = Rain.Globals.ThisAddIn.Application.ActiveWindow.View.Slide as PowerPoint.Slide; }
                    catch { }

                    // A multiple-answer problem, inserted after the current slide or with null
                    // when View.Slide threw.
                    Rain.Problem.MultipleChoiceMA problem = new Rain.Problem.MultipleChoiceMA(afterSlide, 1, 0);
                    Rain.Globals.ThisAddIn.ProblemTable[(problem.ProblemSlide as PowerPoint.Slide)] = problem;
                    (problem.ProblemSlide as PowerPoint.Slide).Select();
                    try
                    {
                        // Built at once only on WPP, as in the single-answer handler.
                        if(Rain.Globals.ThisAddIn.AppVersion == Rain.ThisAddIn.ApplicationVersion.WPP)
                        { string msg = null;  problem.BuildProblem(false, ref msg); }
                    }
                    catch { }
                    Rain.Globals.ThisAddIn.ShowMultipleChoiceOptions(problem);

                    Rain.Logs.BehaviorLogManager.Log(logid, 302, null, DateTime.UtcNow, true);
                }
                else
                {
                    Rain.Logs.BehaviorLogManager.Log(logid, 302, null, DateTime.UtcNow, false);
                }
            }
            catch
            {
                Rain.Logs.BehaviorLogManager.Log(logid, 302, null, DateTime.UtcNow, false);
            }
        }

        /// <summary>
        /// Same flow as MultichoiceSingle_Click, with a polling problem. It also opens the
        /// multiple-choice options pane.
        /// </summary>
        private void PollingBtn_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            if (Rain.Globals.ThisAddIn.CheckActivePresentation() == null) return;
            int logid = Rain.Logs.BehaviorLogManager.Log(-1, 303, DateTime.UtcNow);
            try
            {
                if (Rain.Globals.ThisAddIn.Application.ActiveWindow.ViewType != PowerPoint.PpViewType.ppViewNormal)
                    Rain.Globals.ThisAddIn.Application.ActiveWindow.ViewType = PowerPoint.PpViewType.ppViewNormal;
                (Rain.Globals.ThisAddIn.Application.ActiveWindow.Panes[2]).Activate();
                if ((Rain.Globals.ThisAddIn.Application.ActiveWindow.Panes[2]).ViewType == PowerPoint.PpViewType.ppViewSlide)
                {
                    PowerPoint.Slide afterSlide = null;
                    try { afterSlide = Rain.Globals.ThisAddIn.Application.ActiveWindow.View.Slide as PowerPoint.Slide; }
                    catch { }

                    // Polling problem built from the same arguments as the choice problems.
                    Rain.Problem.Polling problem = new Rain.Problem.Polling(afterSlide, 1, 0);
                    Rain.Globals.ThisAddIn.ProblemTable[(problem.ProblemSlide as PowerPoint.Slide)] = problem;
                    (problem.ProblemSlide as PowerPoint.Slide).Select();
                    try
                    {
                        if (Rain.Globals.ThisAddIn.AppVersion == Rain.ThisAddIn.ApplicationVersion.WPP)
                        {
                            string msg = null;  problem.BuildProblem(false, ref msg); }
                    }
                    catch { }
                    // Polling problems share the multiple-choice options pane.
                    Rain.Globals.ThisAddIn.ShowMultipleChoiceOptions(problem);

                    Rain.Logs.BehaviorLogManager.Log(logid, 303, null, DateTime.UtcNow, true);
                }
                else
                {
                    Rain.Logs.BehaviorLogManager.Log(logid, 303, null, DateTime.UtcNow, false);
                }
            }
            catch
            {
                Rain.Logs.BehaviorLogManager.Log(logid, 303, null, DateTime.UtcNow, false);
            }
        }

        private void FillBlankBtn_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // The presentation check is the only thing this handler does.
            if (Rain.Globals.ThisAddIn.CheckActivePresentation() == null) return;
        }

        /// <summary>
        /// Same flow as MultichoiceSingle_Click, with a subjective question.
        /// </summary>
        private void SubjectiveQuestionBtn_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            if (Rain.Globals.ThisAddIn.CheckActivePresentation() == null) return;
            int logid = Rain.Logs.BehaviorLogManager.Log(-1, 304, DateTime.UtcNow);
            try
            {
                if (Rain.Globals.ThisAddIn.Application.ActiveWindow.ViewType != PowerPoint.PpViewType.ppViewNormal)
                    Rain.Globals.ThisAddIn.Application.ActiveWindow.ViewType = PowerPoint.PpViewType.ppViewNormal;
                (Rain.Globals.ThisAddIn.Application.ActiveWindow.Panes[2]).Activate();
                if ((Rain.Globals.ThisAddIn.Application.ActiveWindow.Panes[2]).ViewType == PowerPoint.PpViewType.ppViewSlide)
                {
                    PowerPoint.Slide afterSlide = null;
                    try { afterSlide = Rain.Globals.ThisAddIn.Application.ActiveWindow.View.Slide as PowerPoint.Slide; }
                    catch { }

                    // Subjective questions pass 10 where the choice problems pass 1.
                    Rain.Problem.SubjectiveQuestion problem = new Rain.Problem.SubjectiveQuestion(afterSlide, 10, 0);
                    Rain.Globals.ThisAddIn.ProblemTable[(problem.ProblemSlide as PowerPoint.Slide)] = problem;
                    (problem.ProblemSlide as PowerPoint.Slide).Select();
                    try
                    {
                        if (Rain.Globals.ThisAddIn.AppVersion == Rain.ThisAddIn.ApplicationVersion.WPP)
                        { string msg = null;  problem.BuildProblem(false, ref msg); }
                    }
                    catch { }
                    // Subjective questions also open the multiple-choice options pane.
                    Rain.Globals.ThisAddIn.ShowMultipleChoiceOptions(problem);
                    Rain.Logs.BehaviorLogManager.Log(logid, 304, null, DateTime.UtcNow, true);
                }
                else
                {
                    Rain.Logs.BehaviorLogManager.Log(logid, 304, null, DateTime.UtcNow, false);
                }
            }
            catch (Exception)
            {
                Rain.Logs.BehaviorLogManager.Log(logid, 304, null, DateTime.UtcNow, false);
            }
        }

        /// <summary>
        /// Needs a presentation and a login. The op does nothing if a lesson with a positive ID is
        /// already active. It refuses an empty deck. Otherwise it lets the user pick a classroom,
        /// and on OK it stores the lesson, switches the lesson buttons and wakes the lesson.
        /// </summary>
        private void rainClassroomBtn_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            loginRequired(Rain.Properties.Resources.String_MESSAGEBOX_LOGINREQUIRED_MESSAGE_STARTLESSON, true, delegate(PowerPoint.Presentation pres)
            {
                // Returns before the log entry opens, so an already running lesson leaves no log
                // record.
                if (Rain.Globals.ThisAddIn.ActiveLesson != null && Rain.Globals.ThisAddIn.ActiveLesson.ID > 0)
                    return;
                int logid = Rain.Logs.BehaviorLogManager.Log(-1, 201, DateTime.UtcNow);
                // Zero slides is reported as an error and closes the log entry as failed.
                if (pres.Slides.Count <= 0)
                {
                    Rain.Logs.BehaviorLogManager.Log(logid, 201, null, DateTime.UtcNow, false);
                    System.Windows.Forms.MessageBoxManager.Show(Rain.Properties.Resources.String_LESSON_ERRORMSG_PRESENTATIONISEMPTY, Rain.Properties.Resources.String_GENERAL_ERROR, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return ;
                }
                Lesson.ClassroomChooser classroomChooser = new Rain.Lesson.ClassroomChooser();
                Rain.Globals.ThisAddIn.HasForm = true;
                if (classroomChooser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The chosen lesson must be stored before SwitchLessonBtn runs, because that
                    // method reads ActiveLesson to pick which buttons to show.
                    Rain.Globals.ThisAddIn.ActiveLesson = classroomChooser.ActivingLesson;
                    // Goes through Globals.Ribbons, which reaches the RainRibbon instance that
                    // ThisRibbonCollection returns.
                    Rain.Globals.Ribbons.RainRibbon.SwitchLessonBtn();
                    Rain.Globals.ThisAddIn.WakeLesson();
                    // The slideshow starts only when the chooser's show-slides option is checked.
                    if (classroomChooser.ShowSlidesChecked) Rain.Globals.ThisAddIn.ShowPresentation();
                    Rain.Logs.BehaviorLogManager.Log(logid, 201, null, DateTime.UtcNow, true);
                }
                else
                {
                    Rain.Logs.BehaviorLogManager.Log(logid, 201, null, DateTime.UtcNow, false);
                }
                // Reset after either dialog result. The early returns above happen before HasForm
                // is set.
                Rain.Globals.ThisAddIn.HasForm = false;
            });
        }

        /// <summary>
        /// Points afterSlide at the slide shown in the active view. If reading it throws, the last
        /// slide of the deck is used. With no slides, afterSlide keeps whatever value it had.
        /// </summary>
        private void LocateAfterSlide()
        {
            if (Rain.Globals.ThisAddIn.Application.ActivePresentation.Slides.Count > 0)
            {
                try
                {
                    afterSlide = Rain.Globals.ThisAddIn.Application.ActiveWindow.View.Slide as PowerPoint.Slide;
                }
                catch
                {
                    afterSlide = Rain.Globals.ThisAddIn.Application.ActivePresentation.Slides[Rain.Globals.ThisAddIn.Application.ActivePresentation.Slides.Count];
                }
            }
        }
        /// <summary>
        /// Makes sure the deck has a real slide, then adds an empty scratch slide at the end. For
        /// example, an empty deck first gets slide 1, and the scratch slide becomes slide 2.
        /// </summary>
        private void PrepareClipboardSlide()
        {
            try
            {
                // In an empty deck the new first slide is also selected, so the scratch slide is
                // never the only slide.
                if (Rain.Globals.ThisAddIn.Application.ActivePresentation.Slides.Count == 0)
                {
                    Rain.Globals.ThisAddIn.Application.ActivePresentation.Slides.AddSlide(1, Rain.Globals.ThisAddIn.Application.ActivePresentation.SlideMaster.CustomLayouts[1]);
                    Rain.Globals.ThisAddIn.Application.ActivePresentation.Slides[1].Select();
                }
                // Count + 1 places the slide at the end with the master's first custom layout. The
                // shapes that layout brings are then deleted.
                clipboardSlide = Rain.Globals.ThisAddIn.Application.ActivePresentation.Slides.AddSlide(Rain.Globals.ThisAddIn.Application.ActivePresentation.Slides.Count + 1, Rain.Globals.ThisAddIn.Application.ActivePresentation.SlideMaster.CustomLayouts[1]);
                //清空剪贴板专用幻灯片
                foreach (PowerPoint.Shape shape in clipboardSlide.Shapes)
                    shape.Delete();
            }
            catch { }
        }
        /// <summary>
        /// Unlike PrepareClipboardSlide, this neither adds a first slide nor removes layout shapes.
        /// It only adds the slide at the end and clears the clipboard.
        /// </summary>
        private void AddClipboardSlide()
        {
            try
            {
                clipboardSlide = Rain.Globals.ThisAddIn.Application.ActivePresentation.Slides.AddSlide(Rain.Globals.ThisAddIn.Application.ActivePresentation.Slides.Count + 1, Rain.Globals.ThisAddIn.Application.ActivePresentation.SlideMaster.CustomLayouts[1]);
                System.Windows.Forms.Clipboard.Clear();
            }
            catch { }
        }
        /// <summary>
        /// Errors are ignored, including the case where no scratch slide was ever made.
        /// </summary>
        private void DeleteClipboardSlide()
        {
            try
            {
                clipboardSlide.Delete();
            }
            catch { }
        }

        /// <summary>
        /// Ends the active lesson for a logged-in user. In the other cases it shows a notice and
        /// calls SwitchLessonBtn to bring the buttons back in line with the real state.
        /// </summary>
        private void endLesson_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            if (Rain.Globals.ThisAddIn.IsLogin)
            {
                if (Rain.Globals.ThisAddIn.ActiveLesson != null)
                {
                    // LogoutOps passes true as the first argument. This button passes false.
                    Rain.Globals.ThisAddIn.EndLesson(false, Rain.Globals.ThisAddIn.ActiveUser.UserID, Rain.Globals.ThisAddIn.ActiveUser.Auth, Rain.Globals.ThisAddIn.ActiveLesson.ID);
                }
                else
                {
                    System.Windows.Forms.MessageBoxManager.Show(Rain.Properties.Resources.String_LESSON_ERRORMSG_ENDLESSONERROR_NOTSTARTED, Rain.Properties.Resources.String_GENERAL_INFORMATION, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    // Reached when the end button was showing without an active lesson. The
                    // buttons are switched back.
                    SwitchLessonBtn();
                }
            }
            else
            {
                System.Windows.Forms.MessageBoxManager.Show(Rain.Properties.Resources.String_LESSON_ERRORMSG_ENDLESSONERROR_NOTLOGGEDIN, Rain.Properties.Resources.String_GENERAL_INFORMATION, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                SwitchLessonBtn();
            }
        }

        private void newPaper_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // The deck returned by PreparePaper is not kept here. ImportBtn_Click stores it in
            // newPres.
            Rain.Paper.PaperInfo.PreparePaper();
        }

        /// <summary>
        /// Needs a presentation and a login. The op then checks in turn for an empty deck, the
        /// active presentation again, the network and the token. Next comes the upload
        /// confirmation, and CID picks which upload form follows.
        /// </summary>
        private void UploadBtn_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            loginRequired(Rain.Properties.Resources.String_MESSAGEBOX_LOGINREQUIRED_MESSAGE_UPLOAD, true, delegate(PowerPoint.Presentation pres)
            {
                // An empty deck is reported as an error before any network check.
                if (pres.Slides.Count <= 0)
                {
                    System.Windows.Forms.MessageBoxManager.Show(Rain.Properties.Resources.String_UPLOAD_ERRORMSG_PRESENTATIONISEMPTY, Rain.Properties.Resources.String_GENERAL_ERROR, System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }
                pres = Rain.Globals.ThisAddIn.CheckActivePresentation(pres);
                if (pres == null) return;
                // The upload is refused while RainMessager reports that the network is not OK.
                if (!Rain.Globals.ThisAddIn.RainMessager.IsNetworkOK)
                {
                    System.Windows.Forms.MessageBoxManager.Show(Rain.Properties.Resources.String_SERVER_ERRORMSG_CONNECTFAILED_GENERAL, Rain.Properties.Resources.String_GENERAL_ERROR, System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }

                try
                {
                    // GetRainToken(true) runs before any dialog. If it throws, its message is
                    // shown and the upload ends.
                    string token = Rain.Utils.GetRainToken(true);
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBoxManager.Show(ex.Message, Rain.Properties.Resources.String_GENERAL_ERROR, System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }

                UploadConfirmForm up = new UploadConfirmForm(pres);
                Rain.Globals.ThisAddIn.HasForm = true;
                System.Windows.Forms.DialogResult dr = up.ShowDialog();
                Rain.Globals.ThisAddIn.HasForm = false;
                if (dr == System.Windows.Forms.DialogResult.OK)
                {
                    // When CID is 2, the paper upload form opens. Every other value opens the
                    // PPTalk upload form. Both get the target ID and name from the confirmation
                    // form.
                    if (up.CID == 2)
                    {
                        Paper.PaperUploadForm paperForm = new Paper.PaperUploadForm(pres);
                        paperForm.TargetID = up.TargetID;
                        paperForm.TargetName = up.TargetName;
                        Rain.Globals.ThisAddIn.HasForm = true;
                        paperForm.ShowDialog();
                        Rain.Globals.ThisAddIn.HasForm = false;
                    }
                    else
                    {
                        PPTalk.UploadForm work = new PPTalk.UploadForm(pres);
                        work.TargetID = up.TargetID;
                        work.TargetName = up.TargetName;
                        Rain.Globals.ThisAddIn.HasForm = true;
                        work.ShowDialog();
                        Rain.Globals.ThisAddIn.HasForm = false;
                    }
                    // Runs after either upload form closes, whatever that form returned.
                    Rain.Globals.ThisAddIn.BuyRainCoursewareNow();
                }
            });
        }

        /// <summary>
        /// Exports a Word file to filtered HTML and parses it. The file is copied to a temporary
        /// folder and opened in a separate, hidden Word instance, where numbering is turned into
        /// text. The copy is saved as temp.htm, Word is closed, and the HTML goes to
        /// HtmlParserTool. Returns null when the copy or the HTML file does not exist. Exceptions
        /// from Word pass to the caller after cleanup.
        /// </summary>
        public Rain.PaperGenerateTool.HtmlParseResult ReadMsWord2Html(string filePath)
        {
            string tempFolder = Utils.GetTemporaryDirectory();
            // Kept as object because the Word interop calls take their arguments by ref.
            object tempFile = tempFolder + @"\temp";
            object missing = System.Reflection.Missing.Value;
            object readOnly = false;
            object isVisible = false;
            object saveChanges = false;
            // Only the copy is opened and changed, never the user's file. An existing temp file is
            // overwritten. A missing source makes Copy throw.
            System.IO.File.Copy(filePath, tempFile as string, true);
            if (System.IO.File.Exists(tempFile as string))
            {
                Microsoft.Office.Interop.Word.Application oApp = new Microsoft.Office.Interop.Word.Application();
                Microsoft.Office.Interop.Word.Document document = null;
                string urlForSave = null;
                try
                {
                    document = oApp.Documents.Open(ref tempFile, ref missing, ref readOnly, ref isVisible,
                        ref missing, ref missing, ref missing, ref missing, ref missing, ref missing,
                        ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
                    // Clears the mark-as-final flag so the conversion below can change the copy.
                    document.Final = false;
                    // Automatic list numbers become literal text, so question numbers and option
                    // letters from Word lists show up in the saved HTML.
                    document.Content.ListFormat.ConvertNumbersToText(ref missing);
                    // Set before the save, so TempDir names the folder even if the save fails.
                    TempDir = tempFolder;
                    urlForSave = tempFolder + @"\temp.htm";
                    object saveFileName = urlForSave;
                    object saveFormat = Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatFilteredHTML;
                    // Passed as the save encoding, so the HTML keeps the document's own text
                    // encoding.
                    object encoding = document.TextEncoding;
                    //保存为筛选后的网页
                    if (Rain.Globals.ThisAddIn.AppVersion == Rain.ThisAddIn.ApplicationVersion.WPP || Rain.Globals.ThisAddIn.AppVersion >= Rain.ThisAddIn.ApplicationVersion._2010)
                        document.SaveAs2(ref saveFileName,
                            ref saveFormat, ref missing, ref missing,
                            ref missing, ref missing, ref missing,
                            ref missing, ref missing, ref missing,
                            ref missing, ref encoding, ref missing,
                            ref missing, ref missing, ref missing, ref missing);
                    else
                        document.SaveAs(ref saveFileName,
                            ref saveFormat, ref missing, ref missing,
                            ref missing, ref missing, ref missing,
                            ref missing, ref missing, ref missing,
                            ref missing, ref encoding, ref missing,
                            ref missing, ref missing, ref missing);
                }
                finally
                {
                    // The document closes without saving (saveChanges is false) and Word quits on
                    // every path, so no hidden Word process is left. Errors during cleanup are
                    // ignored.
                    if (document != null)
                    {
                        try
                        {
                            ((Microsoft.Office.Interop.Word._Document)document).Close(ref saveChanges, ref missing, ref missing);
                        }
                        catch
                        {
                        }
                    }
                    try
                    {
                        ((Microsoft.Office.Interop.Word._Application)oApp).Quit(ref missing, ref missing, ref missing);
                    }
                    catch
                    {
                    }
                }
                // The HTML is parsed only if the save actually produced the file.
                if (!string.IsNullOrEmpty(urlForSave) && System.IO.File.Exists(urlForSave))
                {
                    System.Net.WebClient wc = new System.Net.WebClient();
                    // Same proxy rule as the avatar download. Here the URI is built from a local
                    // path.
                    if (wc.Proxy != null && !(wc.Proxy.IsBypassed(new System.Uri(urlForSave))) && !Rain.Conf.Config.USEIEPROXY)
                    {
                        wc.Proxy = new System.Net.WebProxy();
                    }
                    // The local HTML file is read into a string with WebClient.
                    string context = wc.DownloadString(urlForSave);
                    PaperGenerateTool.HtmlParserTool parser = new PaperGenerateTool.HtmlParserTool();
                    // Returns the parsed result. The caller reads its TextContent and passes the
                    // whole result on to the slide builders.
                    return parser.parseWordHtmlStrToResult(context);
                }
            }
            return null;
        }
        /// <summary>
        /// Splits the text into lines with ParseContextToStrList, then builds questions with the
        /// same fixed answer, score and explanation options as the other paths. Parser messages are
        /// discarded.
        /// </summary>
        public List<PaperGenerateTool.Question> Text2Question(string text)
        {
            PaperGenerateTool.PaperGenerateHandler paperHandler = new PaperGenerateTool.PaperGenerateHandler();
            List<string> contextList = paperHandler.ParseContextToStrList(text);
            List<string> msg = new List<string>();
            return paperHandler.GeneratePaper(contextList, ref msg, Rain.PaperGenerateTool.ANSWER_TYPE.EVERY_QUESTION_IN_MAINTITLE, Rain.PaperGenerateTool.SCORE_TYPE.AGGRESSION_FRONT, Rain.PaperGenerateTool.EXPLAIN_TYPE.EVERY_QUESTION, false);
        }
        /// <summary>
        /// Runs on the import worker thread and creates one slide per question, in order, through
        /// the Dispatcher. Each new slide becomes the next insertion point. Returns per-question
        /// warnings, and gives the slide and problem counts through totalResult.
        /// </summary>
        public List<string> Que2ProblemSlides(out string totalResult, List<PaperGenerateTool.Question> ques, Rain.PaperGenerateTool.HtmlParseResult htmlRes = null)
        {
            // ImportBtn_Click may have set afterSlide to a new deck's first slide, but it is reset
            // here and taken again from the active window.
            afterSlide = null;
            List<string> msg = new List<string>();
            Rain.Globals.ThisAddIn.Dispatcher.Invoke(new System.Windows.Forms.MethodInvoker(() =>
            {
                // The current slide is used, or the last slide if View.Slide throws. With an empty
                // deck afterSlide stays null.
                if (Rain.Globals.ThisAddIn.Application.ActivePresentation.Slides.Count > 0)
                {
                    try
                    {
                        afterSlide = Rain.Globals.ThisAddIn.Application.ActiveWindow.View.Slide as PowerPoint.Slide;
                    }
                    catch
                    {
                        afterSlide = Rain.Globals.ThisAddIn.Application.ActivePresentation.Slides[Rain.Globals.ThisAddIn.Application.ActivePresentation.Slides.Count];
                    }
                }
            }));
            int problemCount = 0, slideCount = 0;
            // Progress is the share of questions reached, truncated. For example, question 3 of 8
            // gives 3/8*100 = 37.5, reported as 37. The last question always reports 100.
            for (int i = 1; i <= ques.Count; i++)
            {
                if (ImportRF != null && ImportRF.NotifyProgress != null)
                    ImportRF.NotifyProgress((int)((((float)i) / ques.Count) * 100), Rain.Properties.Resources.String_RAINPROBLEM_IMPORT_PROGRESS_CREATINGSLIDES);
                // A new local in each pass, so the delegate works on this pass's question.
                PaperGenerateTool.Question q = ques[i-1];
                Rain.Globals.ThisAddIn.Dispatcher.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    try
                    {
                        Rain.Problem.RainProblem problem = null;
                        Rain.Problem.InfoSlide infoSlide = null;
                        switch (q.Type)
                        {
                            // A true/false question with no options gets two options, A yes and B
                            // no, from resources and is then built as a single-answer problem.
                            case PaperGenerateTool.QUESTION_TYPE.JUDGEMENT:
                                //判断题补全“是/否”选项
                                if (q.Options.Count == 0)
                                {
                                    q.Options.Add(new PaperGenerateTool.QueOption("A", Rain.Properties.Resources.String_RAINPROBLEM_MULTIPULCHOICEADJUSTMENT_YES));
                                    q.Options.Add(new PaperGenerateTool.QueOption("B", Rain.Properties.Resources.String_RAINPROBLEM_MULTIPULCHOICEADJUSTMENT_NO));
                                }

                                // The new slide becomes the insertion point for the next question.
                                problem = new Rain.Problem.MultipleChoiceSA(afterSlide, q, htmlRes);
                                afterSlide = problem.ProblemSlide as PowerPoint.Slide;
                                // problemCount counts only real problems. slideCount also counts
                                // information slides.
                                problemCount++;
                                slideCount++;
                                break;
                            case PaperGenerateTool.QUESTION_TYPE.SINGLE_CHOICE:
                                problem = new Rain.Problem.MultipleChoiceSA(afterSlide, q, htmlRes);
                                afterSlide = problem.ProblemSlide as PowerPoint.Slide;
                                problemCount++;
                                slideCount++;
                                break;
                            case PaperGenerateTool.QUESTION_TYPE.MULTI_CHOICE:
                                problem = new Rain.Problem.MultipleChoiceMA(afterSlide, q, htmlRes);
                                afterSlide = problem.ProblemSlide as PowerPoint.Slide;
                                problemCount++;
                                slideCount++;
                                break;
                            case PaperGenerateTool.QUESTION_TYPE.POLLING:
                            case PaperGenerateTool.QUESTION_TYPE.POLLING_MULTI:
                                problem = new Rain.Problem.Polling(afterSlide, q, htmlRes);
                                afterSlide = problem.ProblemSlide as PowerPoint.Slide;
                                problemCount++;
                                slideCount++;
                                break;
                            case PaperGenerateTool.QUESTION_TYPE.GAP_FILLING:
                            case PaperGenerateTool.QUESTION_TYPE.SUBJECTIVE_TOPIC:
                                problem = new Rain.Problem.SubjectiveQuestion(afterSlide, q, htmlRes);
                                afterSlide = problem.ProblemSlide as PowerPoint.Slide;
                                problemCount++;
                                slideCount++;
                                break;
                            // Information questions make a slide only when the title is not blank.
                            // They raise slideCount but not problemCount, and get the export
                            // marker shape.
                            case PaperGenerateTool.QUESTION_TYPE.INFORMATION:
                            case PaperGenerateTool.QUESTION_TYPE.TYPE_INFORMATION:
                                if (!string.IsNullOrEmpty(q.Title.Trim()))
                                {
                                    infoSlide = new Rain.Problem.InfoSlide(afterSlide, q, htmlRes);
                                    afterSlide = infoSlide.InfomationSlide;
                                    Rain.Problem.PPTProblem.AddExportExceptionShape(afterSlide);
                                    slideCount++;
                                }
                                break;
                            // Makes no slide and leaves afterSlide unchanged. It only writes the
                            // paper title into the first slide of a new deck.
                            case PaperGenerateTool.QUESTION_TYPE.PAPER_TITLE:
                                if (!string.IsNullOrEmpty(q.Title.Trim()))
                                {
                                    if (newPres != null)
                                    {
                                        newPres.Slides[1].Shapes.Title.TextFrame.TextRange.Text = q.Title;
                                    }
                                }
                                break;
                        }
                        // The warning uses the index of afterSlide after the switch. That is the
                        // slide just created, or the unchanged insertion point for types that
                        // create none.
                        if (q.ShowPrompt) msg.Add(string.Format(Rain.Properties.Resources.String_RAINPROBLEM_IMPORT_WARNINGMSG_WARNINGSLIDEINDEXFORMAT, afterSlide.SlideIndex));
                        if (problem != null)
                        {
                            // Registered after the warning is added. If this question throws, the
                            // catch skips it and the loop goes on with the next.
                            Rain.Globals.ThisAddIn.ProblemTable[(problem.ProblemSlide as PowerPoint.Slide)] = problem;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }));
            }
            // slideCount goes in first and problemCount second. For example, 5 problems and 2
            // information slides give 7 and 5.
            totalResult = string.Format(Rain.Properties.Resources.String_RAINPROBLEM_IMPORT_RESULTMSG_TOTALIMPORTEDCOUNTFORMAT, slideCount, problemCount);
            // Holds only the warnings. ShowImportResult2 puts totalResult in front when there are
            // any.
            return msg;
        }
        /// <summary>
        /// Builds slides from an HtmlParseResult using only single-answer, multiple-answer and
        /// information questions. It counts nothing and reports nothing. The starting afterSlide is
        /// read directly, not through the Dispatcher.
        /// </summary>
        public void Html2PPT(PaperGenerateTool.HtmlParseResult htmlRes)
        {
            PaperGenerateTool.PaperGenerateHandler paperHandler = new PaperGenerateTool.PaperGenerateHandler();
            List<string> contextList = paperHandler.ParseContextToStrList(htmlRes.TextContent);
            List<string> msg = new List<string>();
            List<PaperGenerateTool.Question> ques = paperHandler.GeneratePaper(contextList, ref msg, Rain.PaperGenerateTool.ANSWER_TYPE.EVERY_QUESTION_IN_MAINTITLE, Rain.PaperGenerateTool.SCORE_TYPE.AGGRESSION_FRONT, Rain.PaperGenerateTool.EXPLAIN_TYPE.EVERY_QUESTION, false);
            afterSlide = null;
            // With an empty deck afterSlide stays null, and the first slide is created from null.
            if (Rain.Globals.ThisAddIn.Application.ActivePresentation.Slides.Count > 0)
            {
                try
                {
                    afterSlide = Rain.Globals.ThisAddIn.Application.ActiveWindow.View.Slide as PowerPoint.Slide;
                }
                catch
                {
                    afterSlide = Rain.Globals.ThisAddIn.Application.ActivePresentation.Slides[Rain.Globals.ThisAddIn.Application.ActivePresentation.Slides.Count];
                }
            }
            for (int i = 1; i <= ques.Count; i++)
            {
                PaperGenerateTool.Question q = ques[i - 1];
                Rain.Globals.ThisAddIn.Dispatcher.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    try
                    {
                        Rain.Problem.RainProblem problem = null;
                        Rain.Problem.InfoSlide infoSlide = null;
                        switch (q.Type)
                        {
                            case PaperGenerateTool.QUESTION_TYPE.SINGLE_CHOICE:
                                problem = new Rain.Problem.MultipleChoiceSA(afterSlide, q, htmlRes);
                                afterSlide = problem.ProblemSlide as PowerPoint.Slide;

                                break;
                            case PaperGenerateTool.QUESTION_TYPE.MULTI_CHOICE:
                                problem = new Rain.Problem.MultipleChoiceMA(afterSlide, q, htmlRes);
                                afterSlide = problem.ProblemSlide as PowerPoint.Slide;

                                break;
                            case PaperGenerateTool.QUESTION_TYPE.INFORMATION:
                            case PaperGenerateTool.QUESTION_TYPE.TYPE_INFORMATION:
                                if (!string.IsNullOrEmpty(q.Title.Trim()))
                                {
                                    infoSlide = new Rain.Problem.InfoSlide(afterSlide, q, htmlRes);
                                    afterSlide = infoSlide.InfomationSlide;
                                }
                                break;
                        }
                        // No registration in ProblemTable while a new deck is the target.
                        if (problem != null && newPres == null)
                        {
                            Rain.Globals.ThisAddIn.ProblemTable[(problem.ProblemSlide as PowerPoint.Slide)] = problem;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }));
            }
        }
        /// <summary>
        /// The older Word import path. It copies the document into a new blank Word document and
        /// moves every formula and picture onto the scratch slide, leaving a numbered marker text
        /// in its place. The resulting plain text goes to TexttoProblems. If no text is read, the
        /// user is told, the scratch slide is deleted, and Completed is called with false.
        /// </summary>
        public void ReadMsWord(string filePath, ref List<string> msg)
        {
            // Progress starts at 1 with the reading-from-document message.
            if (ImportRF != null && ImportRF.NotifyProgress != null) ImportRF.NotifyProgress(1, Rain.Properties.Resources.String_RAINPROBLEM_IMPORT_PROGRESS_READINGFROMDOC);

            // Collected separately and added to msg only after Word has closed.
            List<string> exMsg = new List<string>();

            Microsoft.Office.Interop.Word.Application app = new Microsoft.Office.Interop.Word.Application();

            object missing = System.Reflection.Missing.Value,

                    unknown = (object)filePath,

                    readonly_ = (object)true;

            Microsoft.Office.Interop.Word.Document doc_0 = null;
            Microsoft.Office.Interop.Word.Document doc = null;
            string Text = "";
            bool readFailed = false;
            try
            {
            // The source opens read-only. Its full content is copied through the system clipboard,
            // which ShowImportResult saves and restores.
            doc_0 = app.Documents.Open(ref unknown, ref missing, ref readonly_, ref missing,

                ref missing, ref missing, ref missing, ref missing, ref missing,

                ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);

            doc_0.ActiveWindow.Selection.WholeStory();

            doc_0.ActiveWindow.Selection.Copy();

            // All later changes happen in this unsaved new document, so the source stays
            // untouched.
            doc = app.Documents.Add(ref missing, ref missing, ref missing, ref missing);

            doc.SpellingChecked = false;

            doc.ShowSpellingErrors = false;

            // A paragraph is added first, and the copied content is pasted into the range of the
            // first paragraph.
            doc.Paragraphs.Add(ref missing);

            doc.Paragraphs.First.Range.Paste();

            // List numbering becomes literal text, as in ReadMsWord2Html.
            doc.Content.ListFormat.ConvertNumbersToText(ref missing);

            Microsoft.Office.Interop.Word.Range range = doc.Range(ref missing, ref missing);

            {

                //手动换行替换为段落标记
                range.Find.Execute("^l", ref missing, ref missing, ref missing, ref missing, ref missing, ref missing,

                    ref missing, ref missing, "^p", Microsoft.Office.Interop.Word.WdReplace.wdReplaceAll,

                    ref missing, ref missing, ref missing, ref missing);

            }

            string val = range.Text;

            string val_=doc.WordOpenXML;

            //创建剪贴板专用幻灯片

            Rain.Globals.ThisAddIn.Dispatcher.Invoke(new System.Windows.Forms.MethodInvoker(() =>

            {

                try

                {

                    // Same steps as PrepareClipboardSlide, run here on the Dispatcher because this
                    // method runs on the import thread.
                    if (Rain.Globals.ThisAddIn.Application.ActivePresentation.Slides.Count == 0)

                    {

                        Rain.Globals.ThisAddIn.Application.ActivePresentation.Slides.AddSlide(1, Rain.Globals.ThisAddIn.Application.ActivePresentation.SlideMaster.CustomLayouts[1]);

                        Rain.Globals.ThisAddIn.Application.ActivePresentation.Slides[1].Select();

                    }

                    clipboardSlide = Rain.Globals.ThisAddIn.Application.ActivePresentation.Slides.AddSlide(Rain.Globals.ThisAddIn.Application.ActivePresentation.Slides.Count + 1, Rain.Globals.ThisAddIn.Application.ActivePresentation.SlideMaster.CustomLayouts[1]);

                    //清空剪贴板专用幻灯片

                    foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in clipboardSlide.Shapes)

                        shape.Delete();

                }

                catch { }

            }));

            //处理表格
            foreach (Microsoft.Office.Interop.Word.Table table in range.Tables)
            {
                // Tables become plain text, so their content flows into the text read at the end.
                table.ConvertToText(ref missing, ref missing);
            }

            // One counter for formulas and pictures. With 2 formulas and 3 pictures, the formulas
            // get ids 1 and 2 and the pictures 3, 4 and 5. The id on the slide shape's SHAPE_ID
            // tag matches the id in its marker.
            int i = 1;

            //处理公式

            // Formulas and pictures are listed first, because each one is deleted from the range
            // while the loop runs.
            List<Microsoft.Office.Interop.Word.OMath> maths = new List<Microsoft.Office.Interop.Word.OMath>();
            foreach (Microsoft.Office.Interop.Word.OMath math in range.OMaths) maths.Add(math);
            foreach (Microsoft.Office.Interop.Word.OMath math in maths)

            {

                // The formula loop copies i into the delegate. The picture loop reads i inside its
                // delegate instead.
                int _i = i;

                Rain.Globals.ThisAddIn.Dispatcher.Invoke(new System.Windows.Forms.MethodInvoker(() =>

                {

                    try

                    {

                        System.Windows.Forms.Clipboard.Clear();

                        math.Range.Copy();

                        // Waits 500 ms between Word's copy and PowerPoint's paste, so the
                        // clipboard holds Word's data when PowerPoint reads it.
                        System.Threading.Thread.Sleep(500);

                        // Paste returns the pasted shapes, and the SHAPE_ID tag carries this
                        // item's id.
                        clipboardSlide.Shapes.Paste().Tags.Add("SHAPE_ID", _i.ToString());

                        System.Windows.Forms.Clipboard.Clear();

                        //标记Clipboard
                        System.Windows.Forms.Clipboard.SetText(Rain.Utils.Spliter + string.Format("shapetype:'OMath', id:'{0}'", _i) + Rain.Utils.Spliter, System.Windows.Forms.TextDataFormat.Rtf);

                        // The range is taken before the formula is deleted, so the marker goes
                        // where the formula was.
                        Microsoft.Office.Interop.Word.Range omathRange = math.Range;
                        math.Range.Delete(ref missing, ref missing);
                        omathRange.Paste();
                        foreach (Microsoft.Office.Interop.Word.Range spellingError in omathRange.SpellingErrors)
                        {
                            // Proofing is turned off for every spelling error inside the pasted
                            // marker.
                            spellingError.NoProofing = 1;
                        }

                    }

                    catch

                    {
                        // On failure the formula is replaced with a numbered placeholder for the
                        // user, and a message records it.
                        UnresolvedTips(ref exMsg, i, math);
                    }
                }));
                i++;
            }

            //处理图片

            List<Microsoft.Office.Interop.Word.InlineShape> shapes = new List<Microsoft.Office.Interop.Word.InlineShape>();
            foreach (Microsoft.Office.Interop.Word.InlineShape shape in range.InlineShapes) shapes.Add(shape);
            foreach (Microsoft.Office.Interop.Word.InlineShape shape in shapes)

            {
                Rain.Globals.ThisAddIn.Dispatcher.Invoke(new System.Windows.Forms.MethodInvoker(() =>

                {

                    try

                    {

                        // Only real pictures move to the slide. Any other inline shape type falls
                        // through to UnresolvedTips and gets a placeholder.
                        if (shape.Type == Microsoft.Office.Interop.Word.WdInlineShapeType.wdInlineShapePicture)

                        {

                            System.Windows.Forms.Clipboard.Clear();

                            shape.Range.Copy();

                            System.Threading.Thread.Sleep(500);

                            clipboardSlide.Shapes.Paste().Tags.Add("SHAPE_ID", i.ToString());

                            System.Windows.Forms.Clipboard.Clear();

                            //标记Clipboard
                            System.Windows.Forms.Clipboard.SetText(Rain.Utils.Spliter + string.Format("shapetype:'InlineShapes', id:'{0}'", i) + Rain.Utils.Spliter, System.Windows.Forms.TextDataFormat.Rtf);

                            Microsoft.Office.Interop.Word.Range inlineShapeRange = shape.Range;
                            shape.Delete();
                            inlineShapeRange.Paste();
                            foreach (Microsoft.Office.Interop.Word.Range spellingError in inlineShapeRange.SpellingErrors)
                            {
                                spellingError.NoProofing = 1;
                            }

                            // Returns from the delegate after a successful move, so the
                            // placeholder call below is skipped.
                            return;
                        }
                        UnresolvedTips(ref exMsg, i, shape);

                    }

                    catch

                    {

                        UnresolvedTips(ref exMsg, i, shape);

                    }

                }));

                i++;

            }

            Rain.Globals.ThisAddIn.Dispatcher.Invoke(new System.Windows.Forms.MethodInvoker(() =>
            {

                try
                {
                    // The final text is read after every replacement. If reading fails, readFailed
                    // is set and Text stays empty.
                    Text = doc.Range(ref missing, ref missing).Text;
                }
                catch (Exception)
                {
                    readFailed = true;
                }

            }));
            }
            finally
            {
            if (doc_0 != null)
                ((Microsoft.Office.Interop.Word._Document)doc_0).Close(ref missing, ref missing, ref missing);

            // The source closes with default options. The working copy is discarded unsaved, then
            // Word quits, also when a Word call above threw.
            object saveOption = Microsoft.Office.Interop.Word.WdSaveOptions.wdDoNotSaveChanges;

            if (doc != null)
                ((Microsoft.Office.Interop.Word._Document)doc).Close(ref saveOption, ref missing, ref missing);

            ((Microsoft.Office.Interop.Word._Application)app).Quit(ref missing, ref missing, ref missing);
            }

            // These messages reach the caller even when the method goes on to report an empty
            // document.
            msg.AddRange(exMsg);

            // Empty or whitespace-only text stops the import. The dialog says the read failed or
            // that the document is empty, based on readFailed. The scratch slide is deleted and
            // Completed is called with false.
            if (string.IsNullOrWhiteSpace(Text.Trim()))
            {
                if(readFailed)
                    System.Windows.Forms.MessageBoxManager.Show(Rain.Properties.Resources.String_RAINPROBLEM_IMPORT_DOC_ERRORMSG_READINGFROMDOCFAILED, Rain.Properties.Resources.String_GENERAL_PROMPT);
                else
                    System.Windows.Forms.MessageBoxManager.Show(Rain.Properties.Resources.String_RAINPROBLEM_IMPORT_DOC_ERRORMSG_DOCISEMPTY, Rain.Properties.Resources.String_GENERAL_PROMPT);
                Rain.Globals.ThisAddIn.Dispatcher.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    try
                    {
                        clipboardSlide.Delete();
                    }
                    catch { }
                }));
                msg.Add(Rain.Properties.Resources.String_RAINPROBLEM_IMPORT_DOC_ERRORMSG_READINGFROMDOCFAILED);
                if (ImportRF != null && ImportRF.Completed != null) ImportRF.Completed(msg, false);
                return;
            }

            // Text is only handed on when there is something to parse.
            TexttoProblems(Text, ref msg);

        }

        /// <summary>
        /// Replaces an inline shape that could not be moved with a numbered placeholder text, put
        /// through the clipboard as Rtf. It records a message saying the placeholder exists. If
        /// that replacement fails too, it records an unprocessed-shape warning with the same
        /// number.
        /// </summary>
        static void UnresolvedTips(ref List<string> exMsg, int i, Microsoft.Office.Interop.Word.InlineShape shape)

        {

            try
            {

                System.Windows.Forms.Clipboard.Clear();

                string unresolved = string.Format(Rain.Properties.Resources.String_RAINPROBLEM_IMPORT_PLACEHOLDERFORUSER_UNIMPORTEDITEMFORMAT, i);

                System.Windows.Forms.Clipboard.SetText(unresolved, System.Windows.Forms.TextDataFormat.Rtf);
                Microsoft.Office.Interop.Word.Range rng = shape.Range;
                shape.Delete();
                rng.Paste();
                exMsg.Add(string.Format(Rain.Properties.Resources.String_RAINPROBLEM_IMPORT_PROGRESS_PLACEHOLDERFORUSEREXISTEDFORMAT, unresolved));

            }

            catch

            {

                exMsg.Add(string.Format(Rain.Properties.Resources.String_RAINPROBLEM_IMPORT_WARNINGMSG_UNPROCESSEDSHAPEFORMAT, i));

            }

        }
        /// <summary>
        /// The formula version of the placeholder step. It deletes the formula's range instead of
        /// the shape, then pastes the placeholder in that range.
        /// </summary>
        static void UnresolvedTips(ref List<string> exMsg, int i, Microsoft.Office.Interop.Word.OMath shape)
        {

            try
            {

                System.Windows.Forms.Clipboard.Clear();

                string unresolved = string.Format(Rain.Properties.Resources.String_RAINPROBLEM_IMPORT_PLACEHOLDERFORUSER_UNIMPORTEDITEMFORMAT, i);

                System.Windows.Forms.Clipboard.SetText(unresolved, System.Windows.Forms.TextDataFormat.Rtf);
                Microsoft.Office.Interop.Word.Range rng = shape.Range;
                object missing = System.Reflection.Missing.Value;
                shape.Range.Delete(ref missing, ref missing);
                rng.Paste();
                exMsg.Add(string.Format(Rain.Properties.Resources.String_RAINPROBLEM_IMPORT_PROGRESS_PLACEHOLDERFORUSEREXISTEDFORMAT, unresolved));

            }

            catch

            {

                exMsg.Add(string.Format(Rain.Properties.Resources.String_RAINPROBLEM_IMPORT_WARNINGMSG_UNPROCESSEDSHAPEFORMAT, i));

            }

        }

        /// <summary>
        /// Sets the progress text, parses lines into questions with the same fixed options as
        /// Text2Question, adds the parser's messages to msg, and passes the questions to NewPaper.
        /// </summary>
        private void TexttoProblems(string text, ref List<string> msg)

        {
            if (ImportRF != null && ImportRF.NotifyProgress != null) ImportRF.NotifyProgress(1, Rain.Properties.Resources.String_RAINPROBLEM_IMPORT_PROGRESS_POPULATINGPROBLEMS);
            Rain.PaperGenerateTool.PaperGenerateHandler paperHandler = new PaperGenerateTool.PaperGenerateHandler();
            List<string> contextList = paperHandler.ParseContextToStrList(text);
            List<string> generateMsg = new List<string>();
            List<PaperGenerateTool.Question> ques = paperHandler.GeneratePaper(contextList, ref generateMsg, Rain.PaperGenerateTool.ANSWER_TYPE.EVERY_QUESTION_IN_MAINTITLE, Rain.PaperGenerateTool.SCORE_TYPE.AGGRESSION_FRONT, Rain.PaperGenerateTool.EXPLAIN_TYPE.EVERY_QUESTION, false);

            msg.AddRange(generateMsg);

            NewPaper(ques, ref msg);

        }

        /// <summary>
        /// Lets the user pick a file and runs ReadMsWord2Html on it. That sets TempDir, and the
        /// parse result is not kept.
        /// </summary>
        public void OpenMsWord()

        {

            string strFilePath = null;

            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();

            dlg.Title = "Word File";

            dlg.RestoreDirectory = true;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)

            {

                strFilePath = dlg.FileName.ToString();

                ReadMsWord2Html(strFilePath);

            }

        }

        /// <summary>
        /// Runs the older import on a new thread. The clipboard is saved and cleared first. A file
        /// goes to ReadMsWord, text goes to a new scratch slide and TexttoProblems. On an exception
        /// the error is reported, the scratch slide is removed and Completed is called with false.
        /// At the end newPres is cleared and the saved clipboard is put back.
        /// </summary>
        private void ShowImportResult(string txt, bool importFile)
        {
            System.Threading.Thread thr = new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                List<string> msg = new List<string>();
                object temp = null;
                try
                {
                    Rain.Globals.ThisAddIn.Dispatcher.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                    {
                        try
                        {
                            // The clipboard's data object is saved, because the import copies
                            // formulas, pictures and markers through the clipboard.
                            temp = System.Windows.Forms.Clipboard.GetDataObject();
                            System.Windows.Forms.Clipboard.Clear();
                        }
                        catch { }
                    }));
                    if (importFile)
                        ReadMsWord(txt, ref msg);
                    else
                    {
                        Rain.Globals.ThisAddIn.Dispatcher.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                        {
                            try
                            {
                                //创建剪贴板专用幻灯片
                                clipboardSlide = Rain.Globals.ThisAddIn.Application.ActivePresentation.Slides.AddSlide(Rain.Globals.ThisAddIn.Application.ActivePresentation.Slides.Count + 1, Rain.Globals.ThisAddIn.Application.ActivePresentation.SlideMaster.CustomLayouts[1]);
                                System.Windows.Forms.Clipboard.Clear();
                            }
                            catch { }
                        }));
                        TexttoProblems(txt, ref msg);
                    }

                }
                catch (Exception ex)
                {
                    msg.Add(ex.Message);
                    if (clipboardSlide != null)
                    {
                        try
                        {
                            clipboardSlide.Delete();
                        }
                        catch { }
                    }
                    if (ImportRF != null && ImportRF.Completed != null) ImportRF.Completed(msg, false);
                }
                Rain.Globals.ThisAddIn.Dispatcher.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    try
                    {
                        newPres = null;
                        // When nothing was saved, the clipboard is cleared instead of being
                        // restored.
                        if (temp == null)
                            System.Windows.Forms.Clipboard.Clear();
                        else
                            System.Windows.Forms.Clipboard.SetDataObject(temp);
                    }
                    catch { }
                }));
            }));
            thr.Start();
        }

        /// <summary>
        /// Runs the current import on a new thread. Log code 310 marks a file import and 311 a text
        /// import. Text flows through Text2Question and Que2ProblemSlides. Every failure path
        /// closes the log entry as failed and calls Completed with false. Success calls Completed
        /// with true and shows the totals.
        /// </summary>
        private void ShowImportResult2(string txt, bool importFile)
        {
            System.Threading.Thread thr = new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                List<string> msg = new List<string>();
                // logId starts at -1, so the first Log call opens a new entry.
                int logId = -1, logTyep = -1;
                string totalResult = "";
                ProblemImport.ImportLogItem imtLog = null;
                try
                {
                    if (importFile)
                    {
                        logTyep = 310;
                        logId = Rain.Logs.BehaviorLogManager.Log(logId, logTyep, DateTime.UtcNow);
                        // The detailed import log is kept only for a logged-in user with the
                        // IMPROVEMENTPLAN setting on. It records file paths, timing, messages and
                        // success.
                        if (Rain.Globals.ThisAddIn.IsLogin && Rain.Properties.Settings.Default.IMPROVEMENTPLAN)
                        {
                            imtLog = new ProblemImport.ImportLogItem(logTyep, DateTime.UtcNow);
                        }
                        if (ImportRF != null && ImportRF.NotifyProgress != null) ImportRF.NotifyProgress(1, Rain.Properties.Resources.String_RAINPROBLEM_IMPORT_PROGRESS_READINGCONTEXTFROMDOC);
                        string fileName = "";
                        if (imtLog != null)
                        {
                            try
                            {
                                imtLog.LocalWord = txt;
                                fileName = System.IO.Path.GetFileName(txt);
                            }
                            catch { }

                        }
                        Rain.PaperGenerateTool.HtmlParseResult htmlRes = null;
                        string html = null;
                        try
                        {
                            // An exception here is reported as a failure to read the document,
                            // with the exception details written to the detailed log.
                            htmlRes = ReadMsWord2Html(txt);
                            if (htmlRes != null)
                            {
                                html = htmlRes.TextContent;
                                if (imtLog != null)
                                {
                                    try
                                    {
                                        string inputStr = htmlRes.HtmlParseResultToString();
                                        if (!string.IsNullOrEmpty(inputStr))
                                        {
                                            string localFile = "";
                                            // The parsed input is written to the temp folder as
                                            // the file name plus ".input". For example, exam.docx
                                            // gives exam.docx.input. Without a name,
                                            // GetTempFileName makes a unique file.
                                            if (string.IsNullOrEmpty(fileName))
                                                localFile = System.IO.Path.GetTempFileName();
                                            else
                                                localFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), fileName + ".input");
                                            System.IO.File.WriteAllText(localFile, inputStr);
                                            imtLog.LocalInput = localFile;
                                        }
                                    }
                                    catch { }
                                }
                            }
                        }
                        catch (Exception ex1)
                        {
                            Rain.Logs.BehaviorLogManager.Log(logId, logTyep, null, DateTime.UtcNow, false);
                            msg.Add(Rain.Properties.Resources.String_RAINPROBLEM_IMPORT_DOC_ERRORMSG_READINGCONTEXTFROMDOCFAILED);
                            if (imtLog != null)
                            {
                                try
                                {
                                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                                    foreach (string s in msg)
                                    {
                                        sb.AppendLine(s);
                                    }
                                    sb.AppendLine(ex1.GetType().FullName);
                                    sb.AppendLine(ex1.Message);
                                    sb.AppendLine(ex1.StackTrace);
                                    imtLog.SetEnd(DateTime.UtcNow);
                                    imtLog.Message = sb.ToString();
                                    imtLog.Success = false;
                                }
                                catch { }
                            }
                            if (ImportRF != null && ImportRF.Completed != null) ImportRF.Completed(msg, false);
                            return;
                        }
                        // A null result or empty TextContent is treated like a read failure.
                        if (!string.IsNullOrEmpty(html))
                        {
                            if (ImportRF != null && ImportRF.NotifyProgress != null) ImportRF.NotifyProgress(1, Rain.Properties.Resources.String_RAINPROBLEM_IMPORT_PROGRESS_ANALYZING);
                            List<Rain.PaperGenerateTool.Question> ques = Text2Question(html);
                            if (imtLog != null)
                            {
                                try
                                {
                                    // The generated questions are saved the same way, with the
                                    // ".output" suffix.
                                    string outputStr = Rain.PaperGenerateTool.PaperGenerateHandler.PaperToString(ques);
                                    if (!string.IsNullOrEmpty(outputStr))
                                    {
                                        string localFile = "";
                                        if (string.IsNullOrEmpty(fileName))
                                            localFile = System.IO.Path.GetTempFileName();
                                        else
                                            localFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), fileName + ".output");
                                        System.IO.File.WriteAllText(localFile, outputStr);
                                        imtLog.LocalOutput = localFile;
                                    }
                                }
                                catch { }
                            }
                            msg = Que2ProblemSlides(out totalResult, ques, htmlRes);
                            // totalResult goes in front only when there are warnings. With none,
                            // the result form shows it through SetTotalCountLabel further down.
                            if (msg != null && msg.Count > 0 && !string.IsNullOrEmpty(totalResult))
                            {
                                msg.Insert(0, totalResult);
                            }
                        }
                        else
                        {
                            Rain.Logs.BehaviorLogManager.Log(logId, logTyep, null, DateTime.UtcNow, false);
                            msg.Add(Rain.Properties.Resources.String_RAINPROBLEM_IMPORT_DOC_ERRORMSG_READINGCONTEXTFROMDOCFAILED);
                            if (imtLog != null)
                            {
                                try
                                {
                                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                                    foreach (string s in msg)
                                    {
                                        sb.AppendLine(s);
                                    }
                                    imtLog.SetEnd(DateTime.UtcNow);
                                    imtLog.Message = sb.ToString();
                                    imtLog.Success = false;
                                }
                                catch { }
                            }
                            if (ImportRF != null && ImportRF.Completed != null) ImportRF.Completed(msg, false);
                            return;
                        }

                    }
                    else
                    {
                        logTyep = 311;
                        logId = Rain.Logs.BehaviorLogManager.Log(logId, logTyep, DateTime.UtcNow);
                        // Text input skips the HTML step, so Que2ProblemSlides gets no htmlRes.
                        List<Rain.PaperGenerateTool.Question> ques = Text2Question(txt);
                        msg = Que2ProblemSlides(out totalResult, ques);
                        if (msg != null && msg.Count > 0 && !string.IsNullOrEmpty(totalResult))
                        {
                            msg.Insert(0, totalResult);
                        }
                    }

                }
                catch (Exception ex)
                {
                    Rain.Logs.BehaviorLogManager.Log(logId, logTyep, null, DateTime.UtcNow, false);
                    msg.Add(ex.Message);
                    if (imtLog != null)
                    {
                        try
                        {
                            System.Text.StringBuilder sb = new System.Text.StringBuilder();
                            foreach (string s in msg)
                            {
                                sb.AppendLine(s);
                            }
                            sb.AppendLine(ex.GetType().FullName);
                            sb.AppendLine(ex.Message);
                            sb.AppendLine(ex.StackTrace);
                            imtLog.SetEnd(DateTime.UtcNow);
                            imtLog.Message = sb.ToString();
                            imtLog.Success = false;
                        }
                        catch { }
                    }
                    if (ImportRF != null && ImportRF.Completed != null) ImportRF.Completed(msg, false);
                    return;
                }
                // Completed gets the messages first. The total-count label is set only when there
                // are no messages.
                if (ImportRF != null && ImportRF.Completed != null)
                {
                    ImportRF.Completed(msg, true);
                    if (msg == null || msg.Count == 0)
                    {
                        if (!string.IsNullOrEmpty(totalResult))
                            ImportRF.SetTotalCountLabel(totalResult);
                    }
                }
                Rain.Logs.BehaviorLogManager.Log(logId, logTyep, null, DateTime.UtcNow, true);
                if (imtLog != null)
                {
                    try
                    {

                        imtLog.SetEnd(DateTime.UtcNow);
                        if (msg != null && msg.Count > 0)
                        {
                            System.Text.StringBuilder sb = new System.Text.StringBuilder();
                            foreach (string s in msg)
                            {
                                sb.AppendLine(s);
                            }
                            imtLog.Message = sb.ToString();
                        }
                        else
                        {
                            // A run with no messages is logged with the fixed text "Succeeded".
                            imtLog.Message = "Succeeded";
                        }
                        imtLog.Success = true;
                    }
                    catch { }
                }
            }));

            thr.Start();

        }
        /// <summary>
        /// Turns the questions into slides for the older path. Only single-answer, multiple-answer
        /// and non-blank information questions become slides. Choice titles get a running number.
        /// Each question failure adds a warning. At the end the scratch slide is deleted and
        /// Completed is called with true.
        /// </summary>
        private void NewPaper(List<PaperGenerateTool.Question> ques, ref List<string> msg)

        {

            int i = 1;

            List<string> exMsg = new List<string>();
            Rain.Globals.ThisAddIn.Dispatcher.Invoke(new System.Windows.Forms.MethodInvoker(() =>
            {
                try
                {
                    // The current view slide is the insertion point.
                    afterSlide = Rain.Globals.ThisAddIn.Application.ActiveWindow.View.Slide as PowerPoint.Slide;
                    i = afterSlide.SlideIndex;

                    System.Windows.Forms.Clipboard.Clear();
                }

                catch

                {
                    //plan B
                    i = Rain.Globals.ThisAddIn.Application.ActivePresentation.Slides.Count - 1;
                    // Count - 1 skips the scratch slide at the end. For example, 5 real slides
                    // plus the scratch slide give 6, so slide 5 is used. With one slide the index
                    // is 0, and slide 1 is used.
                    if (i > 0)
                        afterSlide = Rain.Globals.ThisAddIn.Application.ActivePresentation.Slides[i];
                    else
                        afterSlide = Rain.Globals.ThisAddIn.Application.ActivePresentation.Slides[1];
                    System.Windows.Forms.Clipboard.Clear();
                }
            }));
            // Only choice questions are numbered. For example, an information slide followed by
            // two choice questions gives titles "1. …" and "2. …".
            int qIndex = 1;
            for (int _i = 1; _i <= ques.Count; _i++)
            {
                if (ImportRF != null && ImportRF.NotifyProgress != null)
                    ImportRF.NotifyProgress((int)((((float)_i) / ques.Count) * 100), Rain.Properties.Resources.String_RAINPROBLEM_IMPORT_PROGRESS_CREATINGSLIDES);
                PaperGenerateTool.Question q = ques[_i-1];
                Rain.Globals.ThisAddIn.Dispatcher.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    try
                    {
                        Rain.Problem.RainProblem problem=null;
                        Rain.Problem.InfoSlide infoSlide=null;
                        switch (q.Type)
                        {
                            case PaperGenerateTool.QUESTION_TYPE.SINGLE_CHOICE:
                                q.Title = qIndex++ + ". " + q.Title;
                                // The scratch slide is passed in, so the constructor can reach the
                                // tagged formula and picture shapes.
                                problem = new Rain.Problem.MultipleChoiceSA(afterSlide, q, clipboardSlide);
                                afterSlide = problem.ProblemSlide as PowerPoint.Slide;
                                i++;
                                break;
                            case PaperGenerateTool.QUESTION_TYPE.MULTI_CHOICE:
                                q.Title = qIndex++ + ". " + q.Title;
                                problem = new Rain.Problem.MultipleChoiceMA(afterSlide, q, clipboardSlide);
                                afterSlide = problem.ProblemSlide as PowerPoint.Slide;
                                i++;
                                break;
                            case PaperGenerateTool.QUESTION_TYPE.INFORMATION:
                            case PaperGenerateTool.QUESTION_TYPE.TYPE_INFORMATION:
                                if (!string.IsNullOrEmpty(q.Title.Trim()))
                                {
                                    infoSlide = new Rain.Problem.InfoSlide(afterSlide, q, clipboardSlide);
                                    afterSlide = infoSlide.InfomationSlide;
                                    i++;
                                }
                                break;
                        }
                        if (problem != null && newPres == null)
                        {
                            Rain.Globals.ThisAddIn.ProblemTable[(problem.ProblemSlide as PowerPoint.Slide)] = problem;
                        }
                    }
                    catch (Exception)
                    {
                        // For a choice question whose constructor throws, qIndex has already moved
                        // on, so qIndex - 1 is that question's own number. If the third numbered
                        // question fails, qIndex is 4 and 3 is reported.
                        int skipped = qIndex - 1;
                        exMsg.Add(string.Format(Rain.Properties.Resources.String_RAINPROBLEM_IMPORT_WARNINGMSG_UNIMPORTEDPROBLEMFORMAT, skipped));
                    }
                }));
            }
            Rain.Globals.ThisAddIn.Dispatcher.Invoke(new System.Windows.Forms.MethodInvoker(() =>
            {
                try
                {
                    // The scratch slide is deleted after all questions, whether or not some
                    // failed.
                    clipboardSlide.Delete();
                }
                catch { }
            }));

            msg.AddRange(exMsg);
            // This path always calls Completed with true. Failures show up only as messages.
            if (ImportRF != null && ImportRF.Completed != null)
            { ImportRF.Completed(msg, true); }
        }

        private void Test01_OnClick(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)

        {
        }
        private void TagSpliterTest()
        {
            // Splits a sample string with sub and sup tags and reads the result into a local.
            Rain.TagSpliter spliter = new TagSpliter();
            string test = "presub<sub>2</sub>aftersub&presup<sup>3</sup>aftersup";
            spliter.Split(test);
            List<KeyValuePair<string, string>> xx = spliter.TextList;

        }
        /// <summary>
        /// Like MultichoiceSingle_Click, but with no presentation check, no logging and no WPP
        /// build step. It also selects the slide before registering it. All exceptions are dropped.
        /// </summary>
        private void NewMultiSingle_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)

        {

            try

            {

                if (Rain.Globals.ThisAddIn.Application.ActiveWindow.ViewType != PowerPoint.PpViewType.ppViewNormal)

                    Rain.Globals.ThisAddIn.Application.ActiveWindow.ViewType = PowerPoint.PpViewType.ppViewNormal;

                (Rain.Globals.ThisAddIn.Application.ActiveWindow.Panes[2]).Activate();

                if ((Rain.Globals.ThisAddIn.Application.ActiveWindow.Panes[2]).ViewType == PowerPoint.PpViewType.ppViewSlide)

                {

                    PowerPoint.Slide afterSlide = null;

                    try { afterSlide = Rain.Globals.ThisAddIn.Application.ActiveWindow.View.Slide as PowerPoint.Slide; }

                    catch { }

                    Rain.Problem.MultipleChoiceSA problem = new Rain.Problem.MultipleChoiceSA(afterSlide,1,0);

                    (problem.ProblemSlide as PowerPoint.Slide).Select();

                    Rain.Globals.ThisAddIn.ProblemTable[(problem.ProblemSlide as PowerPoint.Slide)] = problem;

                    Rain.Globals.ThisAddIn.ShowMultipleChoiceOptions(problem);

                }

            }

            catch { }

        }

        private void Reconnectbutton_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)

        {

            // Asks RainMessager to reconnect. This handler does no checks of its own.
            Rain.Globals.ThisAddIn.RainMessager.Reconnect();

        }

        /// <summary>
        /// Creates a new visible presentation in portrait 16x10 and formats the title and body
        /// placeholders of its second layout. It then adds one slide with the first layout and sets
        /// that slide's text to 24 pt and its title to 40 pt.
        /// </summary>
        private void newPreview_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            int logid = Logs.BehaviorLogManager.Log(-1, 402, DateTime.UtcNow);

            // msoTrue opens the new presentation in a window.
            PowerPoint.Presentation pres = Rain.Globals.ThisAddIn.Application.Presentations.Add(Microsoft.Office.Core.MsoTriState.msoTrue);

            pres.PageSetup.SlideOrientation = Microsoft.Office.Core.MsoOrientation.msoOrientationVertical;

            pres.PageSetup.SlideSize = Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeOnScreen16x10;

            try
            {

                // Only on versions before 2010 that are not WPP, the width is set from the height.
                // The ratio 5/8 is 10:16, the portrait form of 16x10. For example, a height of 720
                // gives a width of 450.
                if (Rain.Globals.ThisAddIn.AppVersion < Rain.ThisAddIn.ApplicationVersion._2010 && Rain.Globals.ThisAddIn.AppVersion != Rain.ThisAddIn.ApplicationVersion.WPP)
                {

                    float width = pres.PageSetup.SlideHeight * 5 / 8;

                    if (pres.PageSetup.SlideWidth != width) pres.PageSetup.SlideWidth = width;

                }

            }

            catch

            { }

            try

            {

                // Skips layout formatting when the master has fewer than two layouts.
                if (pres.SlideMaster.CustomLayouts.Count >= 2)

                {

                    Microsoft.Office.Interop.PowerPoint.CustomLayout layout = pres.SlideMaster.CustomLayouts[2];

                    Microsoft.Office.Interop.PowerPoint.Shape title = null;

                    try

                    {
                        if (layout.Shapes.HasTitle==Microsoft.Office.Core.MsoTriState.msoTrue)
                        {
                            // The title is centered, with a font size of one eighteenth of the
                            // slide height. For example, a height of 720 gives 40.
                            title = layout.Shapes.Title;
                            //标题居中
                            SetTextFormat(title,
                                Microsoft.Office.Core.MsoHorizontalAnchor.msoAnchorCenter,
                                Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorMiddle,
                                Microsoft.Office.Interop.PowerPoint.PpParagraphAlignment.ppAlignCenter,
                                Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal,
                                pres.PageSetup.SlideHeight/18);
                        }

                    }
                    catch

                    { }
                    try

                    {

                        foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in layout.Shapes)

                        {

                            try

                            {

                                // Every other placeholder is anchored at the top and justified,
                                // with a font size of one twenty-fourth of the height. For
                                // example, 720 gives 30. The title found above is excluded.
                                if (shape != title && shape.Type == Microsoft.Office.Core.MsoShapeType.msoPlaceholder)

                                {
                                    SetTextFormat(shape,
                                        Microsoft.Office.Core.MsoHorizontalAnchor.msoAnchorNone,
                                        Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorTop,
                                        Microsoft.Office.Interop.PowerPoint.PpParagraphAlignment.ppAlignJustify,
                                        Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal,
                                        pres.PageSetup.SlideHeight/24);

                                }

                            }

                            catch

                            { }

                        }

                    }

                    catch

                    { }

                }

            }

            catch

            { }

            // The first slide uses layout 1, so the layout 2 formatting above applies only to
            // slides added later with that layout.
            PowerPoint.Slide afterSlide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]);

            for(int i=1 ; i<= afterSlide.Shapes.Count ; i++)
            {
                if(afterSlide.Shapes[i].HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue)
                {
                    afterSlide.Shapes[i].TextFrame.TextRange.Font.Size = 24;
                }
            }

            if(afterSlide.Shapes.HasTitle == Microsoft.Office.Core.MsoTriState.msoTrue)
            {
                afterSlide.Shapes.Title.TextFrame.TextRange.Font.Size = 40;
            }
            Logs.BehaviorLogManager.Log(logid, 402, null, DateTime.UtcNow, true);

        }

        /// <summary>
        /// Writes each text property only when it differs from the target value. It also sets space
        /// before and after to 0 and line spacing to 1.
        /// </summary>
        static void SetTextFormat(PowerPoint.Shape shape, Microsoft.Office.Core.MsoHorizontalAnchor hAnchor, Microsoft.Office.Core.MsoVerticalAnchor vAnchor, PowerPoint.PpParagraphAlignment pAlignment, Microsoft.Office.Core.MsoTextOrientation orientation, float fontSize)
        {
            if (shape.TextFrame.HorizontalAnchor != hAnchor) shape.TextFrame.HorizontalAnchor = hAnchor;
            if (shape.TextFrame.TextRange.ParagraphFormat.Alignment != pAlignment) shape.TextFrame.TextRange.ParagraphFormat.Alignment = pAlignment;
            if (shape.TextFrame.VerticalAnchor != vAnchor) shape.TextFrame.VerticalAnchor = vAnchor;
            if (shape.TextFrame.TextRange.Font.Size != fontSize) shape.TextFrame.TextRange.Font.Size = fontSize;
            if (shape.TextFrame.Orientation != orientation) shape.TextFrame.Orientation = orientation;
            if (shape.TextFrame.TextRange.ParagraphFormat.SpaceAfter != 0) shape.TextFrame.TextRange.ParagraphFormat.SpaceAfter = 0;
            if (shape.TextFrame.TextRange.ParagraphFormat.SpaceBefore != 0) shape.TextFrame.TextRange.ParagraphFormat.SpaceBefore = 0;
            if (shape.TextFrame.TextRange.ParagraphFormat.SpaceWithin != 1) shape.TextFrame.TextRange.ParagraphFormat.SpaceWithin = 1;

        }
        #region Button_ShareLink
        private void shareButton_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            //检查登录
            loginRequired(Rain.Properties.Resources.String_MESSAGEBOX_LOGINREQUIRED_MESSAGE_MASSMESSAGE, false, delegate(PowerPoint.Presentation pres)
            {
                // Opens a log entry, code 407, that is closed only after the browser launches.
                int logid = Rain.Logs.BehaviorLogManager.Log(-1, 407, DateTime.UtcNow);
                // The user's Auth plus the server timestamp is encrypted, with the key made from
                // the fixed prefix and the user ID.
                string forEncrypt = Rain.Globals.ThisAddIn.ActiveUser.Auth + Rain.Utils.GetServerTimeStamp();
                Exception err = null;
                string encryption = Rain.Utils.GetEncryptString(forEncrypt, "RainID" + Rain.Globals.ThisAddIn.ActiveUser.UserID, out err);
                if (err != null)
                {
                    System.Windows.Forms.MessageBoxManager.Show(err.Message, Rain.Properties.Resources.String_GENERAL_ERROR, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }
                // The link takes the user ID, the encrypted string, the value "1.2" and the
                // culture name. EscapeDataString writes a space as %20, and %20 is then turned
                // into +, so "a b" becomes "a+b".
                Rain.Utils.LaunchBrowser(string.Format(Rain.Conf.Config.ADD_LINK, Rain.Globals.ThisAddIn.ActiveUser.UserID.ToString(), System.Uri.EscapeDataString(encryption).Replace("%20", "+"), "1.2" ,Rain.ResourcesManager.CurrentUsedCultureName));
                Rain.Logs.BehaviorLogManager.Log(logid, 407, null, DateTime.UtcNow, true);
            });
        }
        #endregion
        private void SettingBtn_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // Opens the settings dialog modally with HasForm set. Language changes made there
            // reach ApplyResources through CultureChanged.
            Rain.SettingForm settingForm = new Rain.SettingForm();
            Rain.Globals.ThisAddIn.HasForm = true;
            settingForm.ShowDialog();
            Rain.Globals.ThisAddIn.HasForm = false;
        }

        private void AboutBtn_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // Opens the About dialog modally with HasForm set.
            Rain.AboutUs aboutForm = new Rain.AboutUs();
            Rain.Globals.ThisAddIn.HasForm = true;
            aboutForm.ShowDialog();
            Rain.Globals.ThisAddIn.HasForm = false;
        }

        private void showPresentation_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // Shows the presentation for the active lesson. The button is visible only while a
            // lesson is active.
            Rain.Globals.ThisAddIn.ShowPresentation();
        }

        private void ImportBtn_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // ShowImportResult2 leaves newPres set, so an import into the current deck starts
            // from null here and does not retitle the last paper deck.
            newPres = null;
            string fileName = null;
            // On WPP the file step is skipped, so fileName stays null and only text input is
            // possible.
            if (Rain.Globals.ThisAddIn.AppVersion != Rain.ThisAddIn.ApplicationVersion.WPP)
            {
                Rain.ProblemImport.ImportForm fileForm = new Rain.ProblemImport.ImportForm();
                Rain.Globals.ThisAddIn.HasForm = true;
                System.Windows.Forms.DialogResult dr1 = fileForm.ShowDialog();
                Rain.Globals.ThisAddIn.HasForm = false;
                if (dr1 != System.Windows.Forms.DialogResult.OK) return;
                fileName = fileForm.FileName;
            }
            Rain.ProblemImport.ImportConfirmForm cForm = new Rain.ProblemImport.ImportConfirmForm();
            // With no file name, the confirmation form opens on the text-input tab. On WPP that
            // tab is also locked.
            if (string.IsNullOrEmpty(fileName))
            {
                cForm.SetInputTab();
                if (Rain.Globals.ThisAddIn.AppVersion == Rain.ThisAddIn.ApplicationVersion.WPP)
                    cForm.LockTab();
            }
            else
                cForm.SetFileTab(fileName);
            Rain.Globals.ThisAddIn.HasForm = true;
            System.Windows.Forms.DialogResult dr2 = cForm.ShowDialog();
            Rain.Globals.ThisAddIn.HasForm = false;
            if (dr2 != System.Windows.Forms.DialogResult.OK) return;
            // For a new deck, the insertion point is its first slide. When a file was chosen, the
            // title is the file name without its extension.
            if (cForm.NewPPTCheck)
            {
                newPres = Rain.Paper.PaperInfo.PreparePaper();
                // Que2ProblemSlides reads the insertion point again from the active window, which
                // is why the new deck's first slide is selected below.
                afterSlide = newPres.Slides[1];
                if (!string.IsNullOrEmpty(fileName))
                {
                    try
                    {
                        fileName = System.IO.Path.GetFileNameWithoutExtension(fileName);
                    }
                    catch
                    { }
                    // Without a file, the new deck keeps the title that PreparePaper gave it.
                    newPres.Slides[1].Shapes.Title.TextFrame.TextRange.Text = fileName;
                }
                newPres.Slides[1].Select();
            }
            // The worker starts once the result dialog is shown, so its progress and completion
            // reach this dialog.
            ImportRF = new Rain.ProblemImport.ImportResForm();
            ImportRF.Shown += delegate { ShowImportResult2(cForm.Data, cForm.ImportFile); };
            Rain.Globals.ThisAddIn.HasForm = true;
            ImportRF.ShowDialog();
            Rain.Globals.ThisAddIn.HasForm = false;
        }

        private void FuncWizardBtn_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // Opens the help presentation, the same one first-run setup queues.
            Rain.Globals.ThisAddIn.OpenHelpPres();
        }

        private void RainCourseBtn_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // Same link-building as the share button, but with RAIN_COURSE_MARKET and three
            // arguments (no culture name), and with no behavior logging.
            loginRequired(Rain.Properties.Resources.String_MESSAGEBOX_LOGINREQUIRED_MESSAGE_RAINCOURSEWARE, false, delegate(PowerPoint.Presentation pres)
            {
                string userId = "";
                string token = "";
                string forEncrypt = Rain.Globals.ThisAddIn.ActiveUser.Auth + Rain.Utils.GetServerTimeStamp();

                userId = Rain.Globals.ThisAddIn.ActiveUser.UserID.ToString();

                Exception err3 = null;
                token = Rain.Utils.GetEncryptString(forEncrypt, "RainID" + userId, out err3);

                if (err3 != null)
                {
                    System.Windows.Forms.MessageBoxManager.Show(err3.Message, Rain.Properties.Resources.String_GENERAL_ERROR, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }
                // Spaces in the escaped token become +, as in the share link.
                Rain.Utils.LaunchBrowser(string.Format(Rain.Conf.Config.RAIN_COURSE_MARKET, userId, System.Uri.EscapeDataString(token).Replace("%20", "+"), "1.2"));
            });

        }

        private void button_ConvertToRainCourseware_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // Opens the courseware converter dialog modally with HasForm set.
            Rain.RainCourseConvertorForm form = new Rain.RainCourseConvertorForm();
            Rain.Globals.ThisAddIn.HasForm = true;
            form.ShowDialog();
            Rain.Globals.ThisAddIn.HasForm = false;
        }

        private void HelpBtn_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // The dialog is kept in HelpDialog while open, so other code can reach it, and cleared
            // after it closes.
            Rain.Globals.ThisAddIn.HelpDialog = new Rain.HelpForm();
            Rain.Globals.ThisAddIn.HasForm = true;
            Rain.Globals.ThisAddIn.HelpDialog.ShowDialog();
            Rain.Globals.ThisAddIn.HasForm = false;
            Rain.Globals.ThisAddIn.HelpDialog = null;
        }
    }
}
