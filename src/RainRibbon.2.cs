/*
 * Drives the PowerPoint add-in ribbon. Click handlers open modal dialogs, insert problem slides,
 * start and end lessons, and import exercise sets from Word or pasted text into slides. Actions
 * that need an account go through loginRequired, which runs its delegate only when an active
 * presentation exists and the user is logged in by the end of the prompt. Button visibility
 * follows add-in state through SwitchLoginBtn and SwitchLessonBtn. Imports run on a background
 * thread and send every PowerPoint, Word and clipboard call through Globals.ThisAddIn.Dispatcher.
 * They share the afterSlide, newPres, clipboardSlide and ImportRF fields, so ImportBtn_Click sets
 * newPres and ImportRF before the import thread starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using Microsoft.Office.Interop.PowerPoint;
using System.IO;
using Microsoft.Office.Core;
using AngleSharp;
using Newtonsoft.Json;
using System.Reflection;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;
using System.Drawing;
using System.Net;
using Microsoft.Office.Tools.Ribbon;
using Rain.Video;
using Rain.Paper;
using Rain.Problem;
using Rain.ProblemImport;

using Office = Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace Rain
{
    public partial class RainRibbon : RibbonBase
    {

        /// <summary>
        /// Runs when the ribbon loads. The first-run block fires only while the JUST_INSTALL app
        /// setting reads "true", and it writes "false" back, so it runs once per install.
        /// </summary>
        private void RainRibbon_Load(object sender, RibbonUIEventArgs e)
        {
            // This is an exact string comparison, so a missing setting or any other value skips
            // the whole block.
            if (Utils.GetAppSettingsValue("JUST_INSTALL") == "true")
            {
                // Tab activation and the help flag apply only when AppVersion is WPP or at least
                // xlsWPP. Other versions still get the setting reset below.
                if ((Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP) || (Globals.ThisAddIn.AppVersion >= ThisAddIn.ApplicationVersion.xlsWPP))
                {
                    // Office2007以后版本首次启动，可弹出帮助框
                    blTab.RibbonUI.ActivateTab(Conf.Config.PRODUCT_ID);
                    // Only a flag on the add-in is set here. Nothing in this method opens the help
                    // itself.
                    Globals.ThisAddIn.NeedOpenHelpAfterNextPres = true;
                }
                // The reset sits outside the version check, so the first-run branch cannot repeat
                // on any version.
                Utils.UpdateAppSettings("JUST_INSTALL", "false");
            }

        }

        #region 隐藏

        /// <summary>
        /// Puts the ribbon into a notice-only state. Every group is hidden, then versionGroup is
        /// shown again under a new label with only AboutBtn and PromptBtn visible. Null groups and
        /// items are skipped. Nothing in this file restores the earlier layout.
        /// </summary>
        internal void Disable()
        {
            if (blTab != null && blTab.Groups != null)
            {
                // This loop also hides versionGroup. That group is made visible again right after.
                foreach (var g in blTab.Groups)
                {
                    if (g == null)
                        continue;
                    g.Visible = false;
                }
                // This must come after the loop, or the loop would hide the group again.
                versionGroup.Visible = true;
                versionGroup.Label = "系统提示";
                if (versionGroup.Items != null)
                {
                    // Every item in the group is hidden first, so SettingBtn and FuncWizardBtn
                    // stay hidden. Only the two buttons below are turned back on.
                    foreach (var i in versionGroup.Items)
                    {
                        if (i == null)
                            continue;
                        i.Visible = false;
                    }
                }
                // PromptBtn starts hidden in the designer, so this call is what first reveals it.
                AboutBtn.Visible = true;
                PromptBtn.Visible = true;
            }
        }

        /// <summary>
        /// Turns off only the Word import button; every other control keeps its current visibility.
        /// </summary>
        internal void DisableFor2007()
        {
            this.ImportBtn.Visible = false;
        }

        /// <summary>
        /// HasForm is true only while the modal dialog is open. ShowDialog blocks, so the flag is
        /// cleared as soon as the dialog closes. The same wrapper is used by the other dialog
        /// buttons here.
        /// </summary>
        private void PromptBtn_Click(object sender, RibbonControlEventArgs e)
        {
            Prompt form = new Prompt();
            Globals.ThisAddIn.HasForm = true;
            form.ShowDialog();
            Globals.ThisAddIn.HasForm = false;
        }

        #endregion

        #region 课堂教学

        /// <summary>
        /// Plain login path. It passes false, while the re-login path below hides task panes first
        /// and passes true.
        /// </summary>
        private void loginBtn_Click(object sender, RibbonControlEventArgs e)
        {
            Globals.ThisAddIn.ShowLogin(false);
        }

        /// <summary>
        /// Reached from the avatar split button's drop-down. Task panes are hidden before the login
        /// window is shown for a user switch.
        /// </summary>
        private void switchloginBtn_Click(object sender, RibbonControlEventArgs e)
        {
            Globals.ThisAddIn.HideTaskPanes();
            Globals.ThisAddIn.ShowLogin(true);
        }

        /// <summary>
        /// Refreshes the avatar button for the user. When logged in, the label is set from the name
        /// and the avatar image is fetched asynchronously. Success and failure both end in
        /// RefreshUserInfo, which also swaps loginBtn and avatarBtn. When not logged in, only that
        /// swap is done.
        /// </summary>
        public void updateLoginBtn(RainUser user)
        {

            if (user.IsLogined)
            {
                    // Name is preferred. Nickname is used when Name is null or empty. uname must
                    // be non-null for the width loop below.
                    string uname = String.IsNullOrEmpty(user.Name) ? user.Nickname : user.Name;
                    // Estimates display width: characters above 127 count as 2 and ASCII
                    // characters as 1. For example, two CJK characters plus "abc" gives 2+2+1+1+1
                    // = 7.
                    int length = 0;
                    foreach (char c in uname)
                    {
                        if (c > 127)
                            length += 2;
                        else
                            length++;
                    }                 
                    // Names of width 10 or less get the trailing "\r" that the designer also puts
                    // on large-button labels. With the 7-wide example above, "\r" is appended; a
                    // 12-wide name is left without it.
                    if (length <= 10)
                        uname += "\r";
                    avatarBtn.Label = uname;
                // With no avatar URL, the default icon is applied and the method returns without
                // any download.
                if (String.IsNullOrEmpty(user.Avatar))
                {
                    UseDefaultIcon();
                    return;
                }
                // DownloadDataAsync returns at once, and the result arrives in
                // DownloadDataCompleted. This catch only sees failures raised before the request
                // starts, such as new Uri rejecting a malformed address. Network errors surface in
                // the callback.
                try
                {
                    WebClient getImageClient = new WebClient();
                    getImageClient.DownloadDataCompleted +=new DownloadDataCompletedEventHandler(DownloadDataCompleted);
                    getImageClient.DownloadDataAsync(new Uri(user.Avatar));
                }catch
                {
                    UseDefaultIcon();
                }

            }else
            {
                // In the logged-out branch the avatar label and image are left as they were; only
                // visibility changes.
                SwitchLoginBtn();
            }
        }

        // 使用默认图标
        private void UseDefaultIcon()
        {
            // The bundled default image goes through the same RefreshUserInfo path as a downloaded
            // avatar, so every update step still runs.
            Image defaultIcon = Properties.Resources.default_64x;
            RefreshUserInfo(defaultIcon);
        }

        /// <summary>
        /// Single sink for a new avatar. It stores the full image on ActiveUser, sets a 32x32 copy
        /// on the ribbon, updates the login dialog if one exists, toggles the login buttons and
        /// refreshes the task-pane user dialog.
        /// </summary>
        private void RefreshUserInfo(Image image)
        {
            // The full-size image is kept on the user object. Only the ribbon copy is shrunk by
            // GenerateIconImage.
            Globals.ThisAddIn.ActiveUser.avatarImage = image;
            avatarBtn.Image = Utils.GenerateIconImage(image, 32,32);
            // LoginDialog is null when no login dialog exists, so the avatar is pushed to it only
            // when present.
            if (Globals.ThisAddIn.LoginDialog != null)
            {
                Globals.ThisAddIn.LoginDialog.SetAvatarImage(image);
            }
            SwitchLoginBtn();
            //以下是更新任务窗格中对话框信息
            Globals.ThisAddIn.UpdateUserInfoDialog();
        }

        /// <summary>
        /// Completion handler for the avatar download. Reading e.Result throws when the download
        /// failed or was cancelled, and Image.FromStream throws on bytes that are not an image.
        /// Both cases fall back to the default icon.
        /// </summary>
        private void DownloadDataCompleted(Object sender, DownloadDataCompletedEventArgs e)
        {
            try
            {
                // The stream is not disposed here. Image.FromStream needs its stream to stay open
                // for as long as the image is used.
                MemoryStream ms = new MemoryStream(e.Result);
                {
                    RefreshUserInfo(System.Drawing.Image.FromStream(ms));
                }
            }
            catch
            {
                UseDefaultIcon();
            }
        }

        /// <summary>
        /// Only the main part of the split button opens the user info dialog. Its drop-down items
        /// go to the re-login and sign-out handlers.
        /// </summary>
        private void avatarBtn_Click(object sender, RibbonControlEventArgs e)
        {
            Globals.ThisAddIn.ShowUserInfoDialog();
        }

        /// <summary>
        /// Asks for Yes/No confirmation. On Yes, LogoutOps runs before the message connection is
        /// closed, so the lesson end inside it happens while the connection is still open.
        /// </summary>
        private void signoutBtn_Click(object sender, RibbonControlEventArgs e)
        {
            if (System.Windows.Forms.MessageBox.Show("你确定要退出登录吗？", "雨课堂",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                LogoutOps();
                Globals.ThisAddIn.RainMessager.CloseConnection();
            }
            
        }

        /// <summary>
        /// Full logout sequence. It forgets the remembered user, ends any running lesson, resets
        /// the lesson and login buttons, logs the user out, clears table data and hides task panes.
        /// It is public and is also reached from the sign-out button.
        /// </summary>
        public void LogoutOps()
        {
            try
            {
                // A failure to write the setting is ignored, so the rest of the logout still runs.
                Utils.UpdateAppSettings("RememberedUser", "");
            }
            catch
            { }
            // A lesson is ended only when a lesson exists, a user exists and the user's ID is
            // positive. The first argument is true here, while the end-lesson button passes false.
            if (Globals.ThisAddIn.ActiveLesson!=null && Globals.ThisAddIn.ActiveUser != null && Globals.ThisAddIn.ActiveUser.UserID > 0)
            {
                Globals.ThisAddIn.EndLesson(true, Globals.ThisAddIn.ActiveUser.UserID, Globals.ThisAddIn.ActiveUser.Auth, Globals.ThisAddIn.ActiveLesson.ID);
            }
            // SwitchLessonBtn reads ActiveLesson, so it is called after EndLesson and shows
            // whatever lesson state EndLesson left.
            SwitchLessonBtn();
            Globals.ThisAddIn.ActiveUser.Logout();
            Globals.ThisAddIn.ClearTableData();
            Globals.ThisAddIn.HideTaskPanes();
            // The user just logged out is passed in, so updateLoginBtn redraws from that user's
            // new state.
            updateLoginBtn(Globals.ThisAddIn.ActiveUser);
            // Nothing in this file makes the reconnect button visible again. Logout just ensures
            // it is hidden.
            this.Reconnectbutton.Visible = false;
        }
        

        /// <summary>
        /// Exactly one of loginBtn and avatarBtn is visible. The choice comes from the add-in's
        /// IsLogin flag, not from the RainUser passed to updateLoginBtn.
        /// </summary>
        public void SwitchLoginBtn()
        {
            bool isLogin = Globals.ThisAddIn.IsLogin;
            loginBtn.Visible = !isLogin;
            avatarBtn.Visible = isLogin;
        }

        /// <summary>
        /// A non-null ActiveLesson counts as being in a lesson. The start button then hides, and
        /// the show and end buttons appear; with no lesson it is the other way round.
        /// </summary>
        public void SwitchLessonBtn()
        {
            bool inLesson = Globals.ThisAddIn.ActiveLesson != null;
            rainClassroomBtn.Visible = !inLesson;
            showPresentation.Visible = inLesson;
            endLesson.Visible = inLesson;
            
        }

        #endregion

        #region 题目制作

        /// <summary>
        /// The button sits in the debug group and is hidden in the designer. It opens the same
        /// upload form as a non-paper upload, behind the login check.
        /// </summary>
        private void previewBtn_Click(object sender, RibbonControlEventArgs e)
        {
            loginRequired("未登录则无法将课件上传至手机端进行同步，是否现在登录？", delegate(Microsoft.Office.Interop.PowerPoint.Presentation pres)
            {
                PPTalk.UploadForm form = new PPTalk.UploadForm(pres);
                Globals.ThisAddIn.HasForm = true;
                form.ShowDialog();
                Globals.ThisAddIn.HasForm = false;
            });
        }

        /// <summary>
        /// Behaviour logging pattern used across this file: Log(-1, code, start) opens an entry and
        /// returns its ID, and Log(id, code, null, end, success) closes it. Here code 403 is closed
        /// as successful whenever ShowVideoChooser returns.
        /// </summary>
        private void xtVideoBtn_Click(object sender, RibbonControlEventArgs e)
        {
            loginRequired("未登录则无法插入慕课视频，是否现在登录？", delegate(Microsoft.Office.Interop.PowerPoint.Presentation pres)
            {
                int logID = Logs.BehaviorLogManager.Log(-1, 403, DateTime.UtcNow);
                Globals.ThisAddIn.ShowVideoChooser(false);
                Logs.BehaviorLogManager.Log(logID, 403, null, DateTime.UtcNow, true);
            });
        }

        /// <summary>
        /// Common guard for account-bound actions. If there is no active presentation nothing
        /// happens. If the user is not logged in, a Yes/No prompt appears; No aborts and Yes opens
        /// login. op runs only if IsLogin is true afterwards. Every exception is absorbed,
        /// including those thrown inside op.
        /// </summary>
        internal static void loginRequired(string msg, rainBtnOp op)
        {
            try
            {

                // Reading ActivePresentation when no presentation is open raises an exception in
                // PowerPoint's object model. The empty catch below turns that into a silent no-op.
                Microsoft.Office.Interop.PowerPoint.Presentation pres = Globals.ThisAddIn.Application.ActivePresentation;
                if (pres != null)
                {
                    if (!Globals.ThisAddIn.IsLogin)
                    {
                        if (System.Windows.Forms.MessageBox.Show(msg, "雨课堂", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            return;
                        }
                        // IsLogin is read again once ShowLogin returns, so op runs right away only
                        // if the login has finished by then.
                        Globals.ThisAddIn.ShowLogin(false);
                    }
                    if (Globals.ThisAddIn.IsLogin)
                    {
                        // op receives the presentation captured above, not one looked up again
                        // after login.
                        op(pres);
                    }
                    return;
                }
            }
            catch
            {
            }
            
        }

        /// <summary>
        /// Opens the web-video dialog with no login check, unlike the MOOC video button.
        /// </summary>
        private void webVideo_Click(object sender, RibbonControlEventArgs e)
        {
            WebVideoForm webvideo = new WebVideoForm();
            Globals.ThisAddIn.HasForm = true;
            webvideo.ShowDialog();
            Globals.ThisAddIn.HasForm = false;
        }

        /// <summary>
        /// Inserts a single-choice problem slide (log code 301). The window is switched to normal
        /// view and the slide pane is activated. A MultipleChoiceSA is created after the current
        /// slide and registered, and the options pane is shown. Any exception only logs a failure;
        /// the user sees nothing.
        /// </summary>
        private void MultichoiceSingle_Click(object sender, RibbonControlEventArgs e)
        {

            int logID = Logs.BehaviorLogManager.Log(-1, 301, DateTime.UtcNow);
            try
            {
                #region 此处无需编辑页面内容检查(第一步)
                // In normal view PowerPoint's Panes(2) is the slide pane. Forcing normal view
                // first makes the index below point at that pane.
                if (Globals.ThisAddIn.Application.ActiveWindow.ViewType != PpViewType.ppViewNormal)
                {
                    Globals.ThisAddIn.Application.ActiveWindow.ViewType = PpViewType.ppViewNormal;
                }
                Globals.ThisAddIn.Application.ActiveWindow.Panes[2].Activate();
                #endregion
                // If the active pane is not in slide view, nothing is inserted and the attempt is
                // logged as failed.
                if (Globals.ThisAddIn.Application.ActiveWindow.Panes[2].ViewType == PpViewType.ppViewSlide)
                {
                    Slide slide = null;
                    try
                    {
                        // slide stays null when View.Slide throws, for example with no slide
                        // selected. MultipleChoiceSA is then built with null.
                        slide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
                    }
                    catch
                    {
                    }
                    MultipleChoiceSA sa = new MultipleChoiceSA(slide);
                    //自动移动光标到选项出
                    (sa.ProblemSlide as Slide).Select();
                    // ProblemTable is keyed by the PowerPoint Slide. Assigning replaces any
                    // problem already registered for that slide.
                    Globals.ThisAddIn.ProblemTable[sa.ProblemSlide as PowerPoint.Slide] = sa;
                    Globals.ThisAddIn.ShowMultipleChoiceOptions(sa);
                    Logs.BehaviorLogManager.Log(logID, 301, null, DateTime.UtcNow, true);
                }
                else
                {
                    Logs.BehaviorLogManager.Log(logID, 301, null, DateTime.UtcNow, false);

                }
            }
            catch (Exception exc)
            {
                string msgtext=exc.Message;
                // Every exception path records the attempt as failed under the same log ID that
                // was opened above.
                Logs.BehaviorLogManager.Log(logID, 301, null, DateTime.UtcNow, false);
            }

        }


        /// <summary>
        /// Same steps as the single-choice handler, but builds a MultipleChoiceMA and logs under
        /// code 302.
        /// </summary>
        private void MultichoiceMulti_Click(object sender, RibbonControlEventArgs e)
        {
            int logID = Logs.BehaviorLogManager.Log(-1, 302, DateTime.UtcNow);
            try
            {
                #region 此处无需编辑页面内容检查(第一步)
                if (Globals.ThisAddIn.Application.ActiveWindow.ViewType != PpViewType.ppViewNormal)
                {
                    Globals.ThisAddIn.Application.ActiveWindow.ViewType = PpViewType.ppViewNormal;
                }
                Globals.ThisAddIn.Application.ActiveWindow.Panes[2].Activate();
                #endregion
                if (Globals.ThisAddIn.Application.ActiveWindow.Panes[2].ViewType == PpViewType.ppViewSlide)
                {
                    Slide slide=null;
                    try
                    {
                        slide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
                    }
                    catch
                    {
                    };
                    MultipleChoiceMA ma = new MultipleChoiceMA(slide);
                    //自动移动光标到选项出
                    (ma.ProblemSlide as Slide).Select();
                    Globals.ThisAddIn.ProblemTable[ma.ProblemSlide as PowerPoint.Slide] = ma;
                    Globals.ThisAddIn.ShowMultipleChoiceOptions(ma);

                    Logs.BehaviorLogManager.Log(logID, 302, null, DateTime.UtcNow, true);
                }
                else
                {
                    Logs.BehaviorLogManager.Log(logID, 302, null, DateTime.UtcNow, false);
                }
            }
            catch
            {
                Logs.BehaviorLogManager.Log(logID, 302, null, DateTime.UtcNow, false);
            }
        }

        /// <summary>
        /// Same steps again with a Polling problem under code 303. It also uses
        /// ShowMultipleChoiceOptions for its option pane.
        /// </summary>
        private void PollingBtn_Click(object sender, RibbonControlEventArgs e)
        {
            int logID = Logs.BehaviorLogManager.Log(-1, 303, DateTime.UtcNow);
            try
            {
                #region 此处无需编辑页面内容检查(第一步)
                if (Globals.ThisAddIn.Application.ActiveWindow.ViewType != PpViewType.ppViewNormal)
                {
                    Globals.ThisAddIn.Application.ActiveWindow.ViewType = PpViewType.ppViewNormal;
                }
                Globals.ThisAddIn.Application.ActiveWindow.Panes[2].Activate();
                #endregion
                if (Globals.ThisAddIn.Application.ActiveWindow.Panes[2].ViewType == PpViewType.ppViewSlide)
                {
                    Slide slide = null;
                    try
                    {
                        slide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
                    }
                    catch
                    {
                    };
                    Polling ma = new Polling(slide);
                    //自动移动光标到选项出
                    (ma.ProblemSlide as Slide).Select();
                    Globals.ThisAddIn.ProblemTable[ma.ProblemSlide as PowerPoint.Slide] = ma;
                    Globals.ThisAddIn.ShowMultipleChoiceOptions(ma);
                    Logs.BehaviorLogManager.Log(logID, 303, null, DateTime.UtcNow, true);
                }
                else
                {
                    Logs.BehaviorLogManager.Log(logID, 303, null, DateTime.UtcNow, false);
                }
            }
            catch
            {
                Logs.BehaviorLogManager.Log(logID, 303, null, DateTime.UtcNow, false);
            }
        }

        private void FillBlankBtn_Click(object sender, RibbonControlEventArgs e)
        {
        }

        /// <summary>
        /// Same steps with a SubjectiveQuestion under code 304. It is also shown through
        /// ShowMultipleChoiceOptions.
        /// </summary>
        private void SubjectiveQuestionBtn_Click(object sender, RibbonControlEventArgs e)
        {
            int logID = Logs.BehaviorLogManager.Log(-1, 304, DateTime.UtcNow);
            try
            {
                #region 此处无需编辑页面内容检查(第一步)
                if (Globals.ThisAddIn.Application.ActiveWindow.ViewType != PpViewType.ppViewNormal)
                {
                    Globals.ThisAddIn.Application.ActiveWindow.ViewType = PpViewType.ppViewNormal;
                }
                Globals.ThisAddIn.Application.ActiveWindow.Panes[2].Activate();
                #endregion
                if (Globals.ThisAddIn.Application.ActiveWindow.Panes[2].ViewType == PpViewType.ppViewSlide)
                {
                    Slide slide = null;
                    try
                    {
                        slide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
                    }
                    catch
                    { }
                    SubjectiveQuestion sa = new SubjectiveQuestion(slide);
                    //自动移动光标到选项出
                    (sa.ProblemSlide as Slide).Select();
                    Globals.ThisAddIn.ProblemTable[sa.ProblemSlide as PowerPoint.Slide] = sa;
                    Globals.ThisAddIn.ShowMultipleChoiceOptions(sa);
                    Logs.BehaviorLogManager.Log(logID, 304, null, DateTime.UtcNow, true);

                }
                else
                {
                    Logs.BehaviorLogManager.Log(logID, 304, null, DateTime.UtcNow, false);
                }
            }
            catch (Exception exc)
            {
                
                string msg=exc.Message;
                Logs.BehaviorLogManager.Log(logID, 304, null, DateTime.UtcNow, false);
            }
        
        }

    
 
        #endregion
        #region 资源制作

        /// <summary>
        /// Starts a lesson behind the login check. It returns silently if a lesson with a positive
        /// ID is already active. An empty presentation gets an error box. Otherwise a
        /// ClassroomChooser dialog runs, and OK installs the chosen lesson and optionally starts
        /// the slideshow.
        /// </summary>
        private void rainClassroomBtn_Click(object sender, RibbonControlEventArgs e)
        {
            loginRequired("未登录则无法开启雨课堂授课，是否现在登录？", delegate(Microsoft.Office.Interop.PowerPoint.Presentation pres)
            {
                // This return comes before the Log call, so an already-running lesson leaves no
                // code-201 entry.
                if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID>0)
                {
                    return;
                }
                int logID=Logs.BehaviorLogManager.Log(-1, 201, DateTime.UtcNow);
                // A presentation with no slides is refused and logged as failed before any dialog
                // opens.
                if (pres.Slides.Count <= 0)
                {
                    Logs.BehaviorLogManager.Log(logID, 201, null, DateTime.UtcNow,false);
                    System.Windows.Forms.MessageBox.Show("当前演示文稿为空，请添加幻灯片，再开启雨课堂授课", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else
                {
                    Lesson.ClassroomChooser classroomChooser = new Lesson.ClassroomChooser();
                    Globals.ThisAddIn.HasForm = true;

                    if (classroomChooser.ShowDialog() == DialogResult.OK)
                    {

                        // ActiveLesson must be set before SwitchLessonBtn, because that method
                        // decides visibility from it.
                        Globals.ThisAddIn.ActiveLesson = classroomChooser.ActivingLesson;

                        Globals.Ribbons.RainRibbon.SwitchLessonBtn();
                        Globals.ThisAddIn.WakeLesson();

                        // The slideshow starts only when the chooser's show-slides option was
                        // checked.
                        if (classroomChooser.ShowSlidesChecked == true)
                        {
                            Globals.ThisAddIn.ShowPresentation();
                        }
                        Logs.BehaviorLogManager.Log(logID, 201, null, DateTime.UtcNow, true);
                    }
                    else
                    {
                        Logs.BehaviorLogManager.Log(logID, 201, null, DateTime.UtcNow,false);
                    }
                    // HasForm is cleared on both the OK and the cancel path.
                    Globals.ThisAddIn.HasForm = false;
                }
            });
        }

        /// <summary>
        /// Ends the active lesson (first argument false). If the user is not logged in or no lesson
        /// is active, a message is shown and the buttons are re-synced to the real state.
        /// </summary>
        private void endLesson_Click(object sender, RibbonControlEventArgs e)
        {
            if (Globals.ThisAddIn.IsLogin)
            {
                if (Globals.ThisAddIn.ActiveLesson != null)
                {
                    Globals.ThisAddIn.EndLesson(false, Globals.ThisAddIn.ActiveUser.UserID, Globals.ThisAddIn.ActiveUser.Auth, Globals.ThisAddIn.ActiveLesson.ID);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("您尚未开启雨课堂", "消息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    SwitchLessonBtn();
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("您尚未登录雨课堂", "消息", MessageBoxButtons.OK, MessageBoxIcon.Information);
                SwitchLessonBtn();
            }
            
        }


        /// <summary>
        /// The presentation returned by PreparePaper is ignored here. ImportBtn_Click uses the same
        /// call and keeps the result as newPres.
        /// </summary>
        private void newPaper_Click(object sender, RibbonControlEventArgs e)
        {
            PaperInfo.PreparePaper();
        }

        /// <summary>
        /// Upload flow behind the login check. Guards run in order: empty presentation,
        /// marked-as-final presentation, network state, then token retrieval. The first failing
        /// guard shows a message and stops. Papers get PaperUploadForm and everything else
        /// PPTalk.UploadForm.
        /// </summary>
        private void UploadBtn_Click(object sender, RibbonControlEventArgs e)
        {
            loginRequired("未登录则无法生成推送课件/试题，是否现在登录？", delegate(Microsoft.Office.Interop.PowerPoint.Presentation pres)
            {
                if (pres.Slides.Count <= 0)
                {
                    System.Windows.Forms.MessageBox.Show("当前演示文稿为空，请添加幻灯片，再生成推送课件/试题", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Final is true when the presentation is marked as final. The message tells the
                // user to choose to edit it anyway before uploading.
                if (pres.Final)
                {
                    System.Windows.Forms.MessageBox.Show("当前幻灯片已被保护，无法上传。\r请点击上方『仍然编辑』取消保护。 ", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (!Globals.ThisAddIn.RainMessager.IsNetworkOK)
                {
                    System.Windows.Forms.MessageBox.Show("网络连接失败，请检查网络连接后重试", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                try
                {
                    // The token value is discarded. The call matters here only for its exception,
                    // whose message is shown before aborting.
                    Utils.GetRainToken(true);
                }
                catch (Exception exce)
                {
                    System.Windows.Forms.MessageBox.Show(exce.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // PaperInfo.IsPaper decides which of the two upload dialogs is used.
                if (PaperInfo.IsPaper(pres))
                {
                    Paper.PaperUploadForm form = new PaperUploadForm(pres);
                    Globals.ThisAddIn.HasForm = true;
                    form.ShowDialog();
                    Globals.ThisAddIn.HasForm = false;
                }
                else
                {
                    PPTalk.UploadForm form = new PPTalk.UploadForm(pres);
                    Globals.ThisAddIn.HasForm = true;
                    form.ShowDialog();
                    Globals.ThisAddIn.HasForm = false;
                }

                // Runs after either dialog closes, whatever the dialog result was.
                Globals.ThisAddIn.BuyRainCoursewareNow();
            });
        }

        /// <summary>
        /// Converts a Word file to parsed HTML. The file is copied to a temp folder and opened
        /// hidden in a new Word instance. List numbering is turned into text and the copy is saved
        /// as filtered HTML. Word is then closed, and the HTML is read back and parsed. It returns
        /// null when the copy fails or no HTML file is produced.
        /// </summary>
        public PaperGenerateTool.HtmlParseResult ReadMsWord2Html(string filePath)
        {
            string TempPath = Utils.GetTemporaryDirectory();
            // The Word interop Open method takes ref object parameters, which is why these locals
            // are typed object. This local also hides System.IO.Path inside the method.
            object Path = TempPath + "\\temp";
            // ReadOnly is false because the temp copy is edited (Final cleared, numbers
            // converted). The user's own file is never opened.
            object ReadOnly = false;
            // This false value is passed both as Open's Visible argument and as Close's
            // SaveChanges argument below.
            object Visible = false;
            object missing = System.Reflection.Missing.Value;
            try
            {
                // The copy overwrites any earlier temp file. A copy failure is ignored, and the
                // File.Exists test below decides whether to go on.
                File.Copy(filePath, Path as string, true);
            }
            catch
            { }
            if (File.Exists(Path as string))
            {
                // A separate Word instance is started for each call. The finally block always
                // tries to quit it.
                Microsoft.Office.Interop.Word.Application word = new Microsoft.Office.Interop.Word.Application();
                Microsoft.Office.Interop.Word.Document document = null;
                string htmfile = null;

                try
                {

                    document = word.Documents.Open(ref Path, ref missing,
                                 ref ReadOnly, ref Visible, ref missing, ref missing,
                                 ref missing, ref missing, ref missing, ref missing,
                                 ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
                    // Clears the marked-as-final state on the copy so the edits that follow are
                    // allowed.
                    document.Final = false;
                    // Turns automatic list numbers into literal characters, so numbering such as
                    // "1." survives into the exported HTML text.
                    document.Content.ListFormat.ConvertNumbersToText();
                    // TempDir is set only after the document opened successfully.
                    TempDir = TempPath;
                    htmfile = TempPath + "\\temp.htm";


                    // SaveAs2 exists only in newer Word object models. The same AppVersion test as
                    // RainRibbon_Load picks SaveAs for the other versions.
                    if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP || Globals.ThisAddIn.AppVersion >= ThisAddIn.ApplicationVersion.xlsWPP)
                    {
                        // The document is saved as filtered HTML with the document's own text
                        // encoding.
                        document.SaveAs2(htmfile, WdSaveFormat.wdFormatFilteredHTML, missing, missing, missing, missing, missing, missing,
                            missing, missing, missing, document.TextEncoding, missing, missing, missing, missing, missing);
                    }
                    else
                    {
                        document.SaveAs(htmfile, WdSaveFormat.wdFormatFilteredHTML, missing, missing, missing, missing, missing, missing,
                            missing, missing, missing, document.TextEncoding, missing, missing, missing, missing);
                    }
                }
                catch
                {
                }
                finally
                {
                    if (document != null)
                    {
                        //关闭！！！迷之BUG，如果不关闭，word程序将会退出失败，PPT会假死。
                        try
                        {
                            ((_Document)document).Close(ref Visible, ref missing, ref missing);//SaveChanges = false
                        }
                        catch
                        { }
                    }
                    // Quit has its own try, so a failed Close does not stop Word from being asked
                    // to quit.
                    try
                    {
                        ((Microsoft.Office.Interop.Word._Application)word).Quit(ref missing, ref missing, ref missing);
                    }
                    catch
                    { }
                }

                // htmfile is still null if Open threw, and the file may be missing if the save
                // threw. Either way the method returns null.
                if (!string.IsNullOrEmpty(htmfile) && File.Exists(htmfile))
                {
                    System.Net.WebClient webclient = new System.Net.WebClient();
                    // WebClient accepts a local file path here and reads the file's contents as a
                    // string.
                    string context = webclient.DownloadString(htmfile);
                    PaperGenerateTool.HtmlParserTool parser = new PaperGenerateTool.HtmlParserTool();
                    // The parse result carries TextContent, which ShowImportResult2 feeds into
                    // Text2Question, and is also handed on to the slide constructors.
                    PaperGenerateTool.HtmlParseResult result = parser.parseWordHtmlStrToResult(context);
                    return result;
                    
                }

            }
            // A null result is treated by ShowImportResult2 as a read failure.
            return null;

        }

        /// <summary>
        /// Splits the text into lines with ParseContextToStrList, then builds questions with fixed
        /// answer, score and explanation settings. The warnings GeneratePaper writes into ss are
        /// dropped here, whereas TexttoProblems keeps them.
        /// </summary>
        public List<PaperGenerateTool.Question> Text2Question(string text)
        {
            PaperGenerateTool.PaperGenerateHandler tool = new PaperGenerateTool.PaperGenerateHandler();
            List<string> s = tool.ParseContextToStrList(text);
            List<string> ss = new List<string>();
            return tool.GeneratePaper(s, ref ss, PaperGenerateTool.ANSWER_TYPE.EVERY_QUESTION_IN_MAINTITLE, PaperGenerateTool.SCORE_TYPE.AGGRESSION_FRONT, PaperGenerateTool.EXPLAIN_TYPE.EVERY_QUESTION, false);
        }

        /// <summary>
        /// 输出解析提示
        /// </summary>
        /// <param name="ques"></param>
        /// <param name="htmlRes"></param>
        /// <returns></returns>
        public List<string> Que2ProblemSlides(List<PaperGenerateTool.Question> ques, PaperGenerateTool.HtmlParseResult htmlRes = null)
        {
            // Builds slides for the questions from a background thread. The insertion point is
            // chosen on the dispatcher. Each new slide then becomes afterSlide, so question order
            // is preserved as a chain. Returns messages for information slides that were flagged.
            this.afterSlide = null;
            List<string> msg = new List<string>();
            // Dispatcher.Invoke is synchronous, so afterSlide is settled before the loop starts.
            // It stays null for an empty presentation.
            Globals.ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() =>
            {
                if (Globals.ThisAddIn.Application.ActivePresentation.Slides.Count > 0)
                {

                    try
                    {
                        // The slide shown in the active window is preferred. If that read throws,
                        // the last slide of the presentation is used instead.
                        this.afterSlide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as PowerPoint.Slide;
                    }
                    catch
                    {
                        this.afterSlide = Globals.ThisAddIn.Application.ActivePresentation.Slides[Globals.ThisAddIn.Application.ActivePresentation.Slides.Count];
                    }
                }
            }));

            // Progress is an integer percent truncated from i/count. For example, question 3 of 7
            // reports 42. An empty list never reports progress.
            for (int i = 1; i <= ques.Count; i++)
            {
                if (this.ImportRF != null && this.ImportRF.NotifyProgress != null)
                {
                    int process=(int)(((float)i / (float)ques.Count)*100);
                    this.ImportRF.NotifyProgress(process, "正在生成幻灯片...");
                }
                PaperGenerateTool.Question q = ques[i - 1];
                Globals.ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() =>
                {
                    try
                    {
                        RainProblem rp = null;
                        InfoSlide info = null;
                        // Only single choice, multi choice, the two information types and the
                        // paper title produce output. Any other type adds nothing.
                        switch (q.Type)
                        {
                            case PaperGenerateTool.QUESTION_TYPE.SINGLE_CHOICE:
                                rp = new MultipleChoiceSA(this.afterSlide, q, htmlRes);
                                this.afterSlide = rp.ProblemSlide as PowerPoint.Slide;
                                break;
                            case PaperGenerateTool.QUESTION_TYPE.MULTI_CHOICE:
                                rp = new MultipleChoiceMA(this.afterSlide, q, htmlRes);
                                this.afterSlide = rp.ProblemSlide as PowerPoint.Slide;
                                break;
                            case PaperGenerateTool.QUESTION_TYPE.INFORMATION:
                            case PaperGenerateTool.QUESTION_TYPE.TYPE_INFORMATION:
                                // Information slides are made only for a non-blank title. A null
                                // Title makes Trim throw, and the catch below skips that question.
                                if (!string.IsNullOrEmpty(q.Title.Trim()))
                                {
                                    info = new InfoSlide(this.afterSlide, q, htmlRes);
                                    this.afterSlide = info.InfomationSlide;
                                    // Each information slide gets an export-exception shape, and a
                                    // message naming its 1-based slide index is added to the
                                    // result.
                                    info.AddExportExceptionShape(this.afterSlide);
                                    msg.Add("第" + this.afterSlide.SlideIndex + "页幻灯片存在异常");
                                }
                                break;
                            case PaperGenerateTool.QUESTION_TYPE.PAPER_TITLE:
                                if (!string.IsNullOrEmpty(q.Title.Trim()))
                                {
                                    // The paper title goes into slide 1 of newPres. When newPres
                                    // is null this throws and the catch absorbs it, so a title
                                    // only takes effect for a new paper presentation.
                                    this.newPres.Slides[1].Shapes.Title.TextFrame.TextRange.Text = q.Title;
                                }
                                break;
                        }
                        // Problems are registered in ProblemTable only when importing into the
                        // current presentation, that is when newPres is null.
                        if (rp != null && this.newPres == null)
                        {
                            Globals.ThisAddIn.ProblemTable[rp.ProblemSlide as PowerPoint.Slide] = rp;
                        }
                    }
                    catch (Exception exce)
                    {
                        // A failing question is skipped. afterSlide keeps pointing at the last
                        // slide that succeeded, so the next question follows it.
                        string exm = exce.Message;
                    }
                }));
            }
            return msg;
            
        }

        /// <summary>
        /// Same slide-building chain as Que2ProblemSlides, but it parses htmlRes itself and reports
        /// neither progress nor messages. The paper-title type is not handled. The insertion point
        /// is read on the calling thread rather than through the dispatcher.
        /// </summary>
        public void Html2PPT(PaperGenerateTool.HtmlParseResult htmlRes)
        {
            PaperGenerateTool.PaperGenerateHandler tool = new PaperGenerateTool.PaperGenerateHandler();
            // htmlRes is dereferenced directly, so it must not be null.
            List<string> s = tool.ParseContextToStrList(htmlRes.TextContent);
            List<string> ss = new List<string>();
            List<PaperGenerateTool.Question> ques = tool.GeneratePaper(s, ref ss, PaperGenerateTool.ANSWER_TYPE.EVERY_QUESTION_IN_MAINTITLE, PaperGenerateTool.SCORE_TYPE.AGGRESSION_FRONT, PaperGenerateTool.EXPLAIN_TYPE.EVERY_QUESTION, false);

            this.afterSlide = null;
            if (Globals.ThisAddIn.Application.ActivePresentation.Slides.Count > 0)
            {

                try
                {
                    this.afterSlide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as PowerPoint.Slide;
                }
                catch
                {
                    this.afterSlide = Globals.ThisAddIn.Application.ActivePresentation.Slides[Globals.ThisAddIn.Application.ActivePresentation.Slides.Count];
                }
            }

            for (int i = 1; i <= ques.Count; i++)
            {
                PaperGenerateTool.Question q = ques[i - 1];
                Globals.ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() =>
                {
                    try
                    {
                        RainProblem rp = null;
                        InfoSlide info = null;
                        switch (q.Type)
                        {
                            case PaperGenerateTool.QUESTION_TYPE.SINGLE_CHOICE:
                                rp = new MultipleChoiceSA(this.afterSlide, q, htmlRes);
                                this.afterSlide = rp.ProblemSlide as PowerPoint.Slide;
                                break;
                            case PaperGenerateTool.QUESTION_TYPE.MULTI_CHOICE:
                                rp = new MultipleChoiceMA(this.afterSlide, q, htmlRes);
                                this.afterSlide = rp.ProblemSlide as PowerPoint.Slide;
                                break;
                            case PaperGenerateTool.QUESTION_TYPE.INFORMATION:
                            case PaperGenerateTool.QUESTION_TYPE.TYPE_INFORMATION:
                                if (!string.IsNullOrEmpty(q.Title.Trim()))
                                {
                                    info = new InfoSlide(this.afterSlide, q, htmlRes);
                                    this.afterSlide = info.InfomationSlide;   
                                }
                                break;
                        }
                        if (rp != null && this.newPres == null)
                        {
                            Globals.ThisAddIn.ProblemTable[rp.ProblemSlide as PowerPoint.Slide] = rp;
                        }
                    }
                    catch (Exception exce)
                    {
                        string exm = exce.Message;
                    }
                }));
            }
        }

        /// <summary>
        /// Older Word import path used by ShowImportResult. The whole file is copied into a scratch
        /// document, where line breaks become paragraphs and tables become text. Each equation and
        /// picture is pasted onto a scratch slide, tagged with an ID, and replaced in the text by a
        /// marker. The text is then read out and passed to TexttoProblems.
        /// </summary>
        public void ReadMsWord(string filePath, ref List<string> msg)
        {
            if (this.ImportRF != null && this.ImportRF.NotifyProgress != null)
            {
                this.ImportRF.NotifyProgress(1, "从习题中读取内容...");
            }
            List<string> exMsg = new List<string>();
            Microsoft.Office.Interop.Word.Application currentApp = new Microsoft.Office.Interop.Word.Application();
            object missing = System.Reflection.Missing.Value;
            object FileName1 = filePath;
            // The source opens read-only, and all edits happen in the scratch document doct.
            object ReadOnly = true;
            Document doc = null;
            Document doct = null;
            string Text = "";
            bool readFailed = false;
            try
            {
            doc = currentApp.Documents.Open(ref FileName1, ref missing, ref ReadOnly, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
            doc.ActiveWindow.Selection.WholeStory();
            // This puts the whole document on the system clipboard. ShowImportResult saves the
            // clipboard before calling here and restores it afterwards.
            doc.ActiveWindow.Selection.Copy();

            // doct is a new blank document that receives the pasted content. Spell checking is
            // turned off on it.
            doct = currentApp.Documents.Add(ref missing, ref missing, ref missing, ref missing);
            doct.SpellingChecked = false;
            doct.ShowSpellingErrors = false;
            doct.Paragraphs.Add(ref missing);
            doct.Paragraphs.First.Range.Paste();
            // Automatic list numbers are turned into literal text so they appear in the extracted
            // text.
            doct.Content.ListFormat.ConvertNumbersToText();
            Range range = doct.Range(missing, missing);
            // Replaces every manual line break (^l) with a paragraph mark (^p), so each visual
            // line becomes its own paragraph in the text.
            range.Find.Execute("^l", missing, missing, missing, missing, missing, missing, missing, missing, "^p", WdReplace.wdReplaceAll, missing, missing, missing, missing);
            string str = range.Text;
            string g2g2 = doct.WordOpenXML;


            

            Globals.ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() =>
            {
                try
                {
                    // An empty presentation first gets one slide, which is selected so that
                    // NewPaper has a current slide to insert after.
                    if (Globals.ThisAddIn.Application.ActivePresentation.Slides.Count == 0)
                    {
                        Globals.ThisAddIn.Application.ActivePresentation.Slides.AddSlide(1, Globals.ThisAddIn.Application.ActivePresentation.SlideMaster.CustomLayouts[1]);
                        Globals.ThisAddIn.Application.ActivePresentation.Slides[1].Select();
                    }
                    // The scratch slide is appended after the last slide and emptied, so it holds
                    // only the objects pasted below. NewPaper deletes it when done.
                    clipboardSlide = Globals.ThisAddIn.Application.ActivePresentation.Slides.AddSlide(Globals.ThisAddIn.Application.ActivePresentation.Slides.Count + 1, Globals.ThisAddIn.Application.ActivePresentation.SlideMaster.CustomLayouts[1]);
                    foreach (PowerPoint.Shape shape in this.clipboardSlide.Shapes)
                    {
                        shape.Delete();
                    }
                }
                catch
                {
                }
            }));

            //文档存表格
            foreach (Microsoft.Office.Interop.Word.Table table in range.Tables)
            {
                // Each table is flattened to plain text inside doct. The assignment to str does
                // not affect the result.
                str = table.Range.Text;
                table.ConvertToText(ref missing, ref missing);
            }
            // One counter runs across equations and then pictures, so IDs stay unique. For
            // example, 2 equations and 3 pictures get IDs 1, 2, 3, 4 and 5.
            int i = 1;
            // The equations are copied into a list first, because deleting their ranges changes
            // the live OMaths collection.
            foreach (OMath math in range.OMaths.Cast<OMath>().ToList())
            {

                // Clipboard calls need an STA thread. A Thread created with new Thread is MTA by
                // default, so this work goes through the dispatcher.
                Globals.ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() =>
                {
                    try
                    {
                        System.Windows.Forms.Clipboard.Clear();
                        math.Range.Copy();
                        // Adds a 500 ms pause per object between copy and paste. Ten objects add
                        // about 5 seconds.
                        System.Threading.Thread.Sleep(500);
                        // The SHAPE_ID tag on the pasted slide shape matches the id written into
                        // the text marker below.
                        this.clipboardSlide.Shapes.Paste().Tags.Add("SHAPE_ID", i.ToString());
                        System.Windows.Forms.Clipboard.Clear();
                        // The marker is Utils.Spliter, the shape type and id, then Spliter again.
                        // It is pasted over the object's range so the extracted text records where
                        // the object was.
                        System.Windows.Forms.Clipboard.SetText(Utils.Spliter + string.Format("shapetype:'OMath', id:'{0}'", i) + Utils.Spliter, System.Windows.Forms.TextDataFormat.Rtf);
                        Range imgRange = math.Range;
                        math.Range.Delete();
                        imgRange.Paste();
                        // Proofing is turned off on the pasted marker's flagged ranges.
                        foreach(Range sp in imgRange.SpellingErrors)
                        { //不检查拼写
                            sp.NoProofing = 1;
                        }

                    }
                    catch
                    {
                        // On failure a placeholder marker replaces the equation, and a message is
                        // recorded under the same ID.
                        UnresolvedTips(ref exMsg, i, math);
                    }
                }));
                i++;
            }

            // Only picture inline shapes are moved to the scratch slide. Every other inline shape
            // type gets the placeholder marker instead.
            foreach (InlineShape shape in range.InlineShapes.Cast<InlineShape>().ToList())
            {
                Globals.ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() =>
                {
                    try
                    {
                        if (shape.Type == WdInlineShapeType.wdInlineShapePicture)
                        {
                            System.Windows.Forms.Clipboard.Clear();
                            shape.Range.Copy();
                            System.Threading.Thread.Sleep(500);
                            this.clipboardSlide.Shapes.Paste().Tags.Add("SHAPE_ID", i.ToString());
                            System.Windows.Forms.Clipboard.Clear();
                            System.Windows.Forms.Clipboard.SetText(Utils.Spliter + string.Format("shapetype:'InlineShapes', id:'{0}'", i) + Utils.Spliter, System.Windows.Forms.TextDataFormat.Rtf);
                            Range imgRange = shape.Range;
                            shape.Delete();
                            imgRange.Paste();
                            foreach (Range sp in imgRange.SpellingErrors)
                            { //不检查拼写
                                sp.NoProofing = 1;
                            }
                        }
                        else
                        {
                            UnresolvedTips(ref exMsg, i, shape);
                        }
                    }
                    catch
                    {
                        UnresolvedTips(ref exMsg, i, shape);
                    }
                }));
                i++;
            }

            Globals.ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() =>
            {
                try
                {
                    // The final text is read from doct after every replacement. A failed read sets
                    // readFailed, which picks the message shown below.
                    Text = doct.Range().Text;
                }
                catch (Exception)
                {
                    readFailed = true;
                }
            }));
            }
            finally
            {
            // Both documents are closed, doct without saving, and Word is quit even when an
            // exception occurred. Such an exception then reaches ShowImportResult's catch.
            if (doc != null)
                ((_Document)doc).Close(ref missing, ref missing, ref missing);
            Object SaveOptions = WdSaveOptions.wdDoNotSaveChanges;
            if (doct != null)
                ((_Document)doct).Close(ref SaveOptions, ref missing, ref missing);
            ((Microsoft.Office.Interop.Word._Application)currentApp).Quit(ref missing, ref missing, ref missing);
            }
            msg.AddRange(exMsg);
            // Blank text ends the import: a message box shown by failure kind, deletion of the
            // scratch slide, Completed(msg, false), and no slides built.
            if (string.IsNullOrWhiteSpace(Text.Trim()))
            {
                if (readFailed)
                {
                    System.Windows.Forms.MessageBox.Show("word文件未能读取成功","提示",MessageBoxButtons.OK,MessageBoxIcon.Information);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("word文件无内容", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                Globals.ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() =>
                {
                    try
                    {
                        this.clipboardSlide.Delete();
                    }
                    catch
                    {
                    }
                }));
                msg.Add("读取失败，请检查Word文档");
                if (this.ImportRF != null && this.ImportRF.Completed != null)
                {
                    this.ImportRF.Completed(msg, false);
                }
                return;
            }

            TexttoProblems(Text, ref msg);
        }

        /// <summary>
        /// Replaces an unhandled inline shape with the placeholder "&amp;未导入元素" + i + "&amp;" by
        /// pasting it as RTF over the shape's range, and adds a message with that placeholder. If
        /// that fails, a shorter message naming only the element number is added.
        /// </summary>
        private static void UnresolvedTips(ref List<string> exMsg, int i, InlineShape shape)
        {
            try
            {
                System.Windows.Forms.Clipboard.Clear();
                System.Windows.Forms.Clipboard.SetText("&未导入元素" + i + "&", System.Windows.Forms.TextDataFormat.Rtf);
                Range temp = shape.Range;
                shape.Delete();
                temp.Paste();
                exMsg.Add("存在\"&未导入元素" + i + "&_\"");
            }
            catch
            {
                exMsg.Add("元素" + i + "未处理");
            }
        }

        /// <summary>
        /// Equation version of the placeholder step. One captured range is deleted and the other
        /// receives the pasted placeholder.
        /// </summary>
        private static void UnresolvedTips(ref List<string> exMsg, int i, OMath shape)
        {
            try
            {
                System.Windows.Forms.Clipboard.Clear();
                System.Windows.Forms.Clipboard.SetText("&未导入元素" + i + "&", System.Windows.Forms.TextDataFormat.Rtf);
                Range tempImgRange = shape.Range;
                Range temp = shape.Range;
                temp.Delete();
                tempImgRange.Paste();
                exMsg.Add("存在\"&未导入元素" + i + "&_\"");
            }
            catch
            {
                exMsg.Add("元素" + i + "未处理");
            }
        }

        /// <summary>
        /// Parses the text into questions with the same settings as Text2Question. The parser's
        /// warnings are appended to msg before NewPaper builds the slides.
        /// </summary>
        private void TexttoProblems(string text, ref List<string> msg)
        {
            if (this.ImportRF != null && this.ImportRF.NotifyProgress != null)
            {
                this.ImportRF.NotifyProgress(1, "正在对习题进行分析...");
            }
            PaperGenerateTool.PaperGenerateHandler tool = new PaperGenerateTool.PaperGenerateHandler();
            List<string> s = tool.ParseContextToStrList(text);
            List<string> ss = new List<string>();
            List<PaperGenerateTool.Question> ques = tool.GeneratePaper(s, ref ss, PaperGenerateTool.ANSWER_TYPE.EVERY_QUESTION_IN_MAINTITLE, PaperGenerateTool.SCORE_TYPE.AGGRESSION_FRONT, PaperGenerateTool.EXPLAIN_TYPE.EVERY_QUESTION, false);
            msg.AddRange(ss);
            
            NewPaper(ques, ref msg);
        }

        /// <summary>
        /// Lets the user pick a file with no filter and runs ReadMsWord2Html on it. The parse
        /// result is not kept, so the temp HTML files and TempDir are the only effects.
        /// </summary>
        public void OpenMsWord()
        {
            string filePath = null;
            OpenFileDialog filedialog = new OpenFileDialog();
            filedialog.Title = "Word File";
            filedialog.RestoreDirectory = true;
            if (filedialog.ShowDialog() == DialogResult.OK)
            {
                filePath = filedialog.FileName.ToString();
                this.ReadMsWord2Html(filePath);
            }
        }

        /// <summary>
        /// Older import driver on a background thread. It saves and clears the clipboard, then
        /// imports a file through ReadMsWord or text through TexttoProblems. On an exception it
        /// deletes the scratch slide and reports failure. Afterwards it always resets newPres and
        /// puts the saved clipboard back.
        /// </summary>
        private void ShowImportResult(string txt,bool importFile)
        {
            Thread newThread = new Thread(new ThreadStart(delegate
            {
                //待提示的导入结果
                List<string> msg = new List<string>();
                object temp = null;
                try
                {
                    
                    Globals.ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() =>
                    {
                        try
                        {
                            // The clipboard contents are captured before the import overwrites
                            // them. They are restored at the end, or the clipboard is cleared if
                            // nothing was captured.
                            temp = System.Windows.Forms.Clipboard.GetDataObject();
                            System.Windows.Forms.Clipboard.Clear();
                        }
                        catch
                        {

                        }
                    }));
                    if (importFile)
                        ReadMsWord(txt, ref msg);
                    else
                    {
                        Globals.ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() =>
                        {
                            try
                            {
                                // Text import still needs a scratch slide, because NewPaper passes
                                // clipboardSlide to the problem constructors and deletes it at the
                                // end.
                                this.clipboardSlide = Globals.ThisAddIn.Application.ActivePresentation.Slides.AddSlide(Globals.ThisAddIn.Application.ActivePresentation.Slides.Count + 1, Globals.ThisAddIn.Application.ActivePresentation.SlideMaster.CustomLayouts[1]);
                                System.Windows.Forms.Clipboard.Clear();
                            }catch{
                                
                            }
                        }));
                        TexttoProblems(txt, ref msg);
                    }
                }
                catch (System.Exception exception)
                {
                    msg.Add(exception.Message);
                    if (this.clipboardSlide != null)
                    {
                        try
                        {
                            this.clipboardSlide.Delete();
                        }
                        catch
                        {
                        }
                    }
                    if (this.ImportRF != null && this.ImportRF.Completed != null)
                    {
                        this.ImportRF.Completed(msg, false);
                    }
                }
                // This step runs after both the success path and the failure path.
                Globals.ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() =>
                {
                    try
                    {
                        this.newPres = null;
                        if (temp == null)
                        {
                            System.Windows.Forms.Clipboard.Clear();
                        }
                        else
                        {
                            System.Windows.Forms.Clipboard.SetDataObject(temp);
                        }
                    }
                    catch
                    {

                    }
                }));
            }));
            newThread.Start();
        }

        /// <summary>
        /// 第二版使用新的word读取器进行读取
        /// </summary>
        /// <param name="txt"></param>
        /// <param name="importFile"></param>
        private void ShowImportResult2(string txt, bool importFile)
        {
            // Import driver used by ImportBtn_Click. A file goes through ReadMsWord2Html,
            // Text2Question and Que2ProblemSlides, with the parsed HTML passed along. Text goes
            // through Text2Question and Que2ProblemSlides only. Code 310 logs file imports and 311
            // text imports. Unlike ShowImportResult, it leaves the clipboard and newPres
            // untouched.
            Thread newThread = new Thread(new ThreadStart(delegate
            {
                //待提示的导入结果
                List<string> msg = new List<string>();
                // Passing -1 to Log opens a new entry and returns its ID, which the closing Log
                // calls reuse.
                int logID = -1;
                int logType = -1;
                try
                {
                    if (importFile)//从文件导入
                    {
                        logType = 310;
                        logID = Logs.BehaviorLogManager.Log(logID, logType, DateTime.UtcNow);
                        //结果读取
                        if (this.ImportRF != null && this.ImportRF.NotifyProgress != null)
                        {
                            this.ImportRF.NotifyProgress(1, "正在提取文件内容...");
                        }
                        PaperGenerateTool.HtmlParseResult res = null;
                        string txtContext = null;
                        try
                        {
                            // Read errors are swallowed here, so they end up in the read-failed
                            // branch below rather than the outer catch.
                            res = ReadMsWord2Html(txt);
                            if(res!=null){
                                txtContext = res.TextContent;
                            }
                        }
                        catch
                        { 
                        }

                        if (!string.IsNullOrEmpty(txtContext))
                        {
                            //结果解析
                            if (this.ImportRF != null && this.ImportRF.NotifyProgress != null)
                            {
                                this.ImportRF.NotifyProgress(1, "正在解析...");
                            }
                            var ques = Text2Question(txtContext);
                            // msg is replaced by the list Que2ProblemSlides returns, which holds
                            // the flagged information-slide messages.
                            msg = Que2ProblemSlides(ques, res);
                        }
                        else
                        {
                            Logs.BehaviorLogManager.Log(logID, logType, null, DateTime.UtcNow, false);
                            msg.Add("读取失败，请检查Word文档");
                            if (this.ImportRF != null && this.ImportRF.Completed != null)
                            {
                                this.ImportRF.Completed(msg, false);
                            }
                            // Returning ends the thread, so the success log and Completed(msg,
                            // true) below are skipped.
                            return;
                        }

                    }
                    else //只输入文本
                    {
                        logType = 311;
                        logID = Logs.BehaviorLogManager.Log(logID, logType, DateTime.UtcNow);
                        var ques=Text2Question(txt);
                        msg = Que2ProblemSlides(ques);
                    }
                }
                catch (System.Exception exception)
                {
                    // The failure is logged under whichever log type was already chosen for this
                    // import.
                    Logs.BehaviorLogManager.Log(logID, logType, null, DateTime.UtcNow, false);
                    msg.Add(exception.Message);
                    if (this.ImportRF != null && this.ImportRF.Completed != null)
                    {
                        this.ImportRF.Completed(msg, false);
                    }
                    return;
                }
                if (this.ImportRF != null && this.ImportRF.Completed != null)
                {
                    // The import reports success even when information slides were flagged. Those
                    // details travel in msg.
                    this.ImportRF.Completed(msg,true);
                }
                Logs.BehaviorLogManager.Log(logID, logType, null, DateTime.UtcNow, true);
            }));
            newThread.Start();
        }

        /// <summary>
        /// Builds slides from questions after the current slide, numbering the choice questions,
        /// then deletes the scratch slide and reports completion.
        /// </summary>
        private void NewPaper(List<PaperGenerateTool.Question> ques, ref List<string> msg)
        {
            int index = 1;
            List<string> exMsg = new List<string>();
            Globals.ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() =>
            {
                try
                {
                    afterSlide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as PowerPoint.Slide;
                    index = afterSlide.SlideIndex;
                    System.Windows.Forms.Clipboard.Clear();
                }
                catch
                {
                    // Fallback when there is no current view slide. Count - 1 skips the scratch
                    // slide appended last. For example, 5 slides pick slide 4, and 1 or 2 slides
                    // pick slide 1.
                    index = Globals.ThisAddIn.Application.ActivePresentation.Slides.Count - 1;
                    if (index > 0)
                    {
                        
                        afterSlide = Globals.ThisAddIn.Application.ActivePresentation.Slides[index];
                    }
                    else
                    {
                        afterSlide = Globals.ThisAddIn.Application.ActivePresentation.Slides[1];
                    }
                    System.Windows.Forms.Clipboard.Clear();
                }
            }));
            // Only choice questions are numbered, with titles prefixed "1. ", "2. " and so on. For
            // example, an information slide, a single choice and a multi choice give unnumbered,
            // "1. " and "2. ".
            int qIndex = 1;
            for (int i = 1; i <= ques.Count; i++)
            {
                if (this.ImportRF != null && this.ImportRF.NotifyProgress != null)
                {
                    int process = (int)(((float)i / (float)ques.Count) * 100);
                    this.ImportRF.NotifyProgress(process, "正在生成幻灯片...");
                }

                PaperGenerateTool.Question q = ques[i - 1];
                Globals.ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() =>
                {
                    try
                    {
                        RainProblem rp = null;
                        InfoSlide info = null;
                        switch (q.Type)
                        {
                            case PaperGenerateTool.QUESTION_TYPE.SINGLE_CHOICE:
                                q.Title = qIndex + ". " + q.Title;
                                qIndex++;
                                // The scratch slide holding the pasted equations and pictures is
                                // handed to the constructor along with the question.
                                rp = new MultipleChoiceSA(this.afterSlide, q, clipboardSlide);
                                this.afterSlide = rp.ProblemSlide as PowerPoint.Slide;
                                index++;
                                break;
                            case PaperGenerateTool.QUESTION_TYPE.MULTI_CHOICE:
                                q.Title = qIndex + ". " + q.Title;
                                qIndex++;
                                rp = new MultipleChoiceMA(this.afterSlide, q, clipboardSlide);
                                this.afterSlide = rp.ProblemSlide as PowerPoint.Slide;
                                index++;
                                break;
                            case PaperGenerateTool.QUESTION_TYPE.INFORMATION:
                            case PaperGenerateTool.QUESTION_TYPE.TYPE_INFORMATION:
                                if (!string.IsNullOrEmpty(q.Title.Trim()))
                                {
                                    info = new InfoSlide(this.afterSlide, q, clipboardSlide);
                                    this.afterSlide = info.InfomationSlide;
                                    index++;
                                }
                                break;
                        }
                        if (rp != null && this.newPres == null)
                        {
                            Globals.ThisAddIn.ProblemTable[rp.ProblemSlide as PowerPoint.Slide] = rp;
                        }
                    }
                    catch (Exception exce)
                    {
                        string exm = exce.Message;
                        // For a failed choice question qIndex has already been incremented, so
                        // qIndex - 1 is that question's number. For example, a failure on the
                        // third numbered question reports 3.
                        int tmpInt = qIndex - 1;
                        exMsg.Add("第" + tmpInt + "道习题未能导入");
                    }
                }));
            }
            // The scratch slide is deleted only after every question has been processed.
            Globals.ThisAddIn.Dispatcher.Invoke(new MethodInvoker(() =>
            {
                try
                {
                    this.clipboardSlide.Delete();
                }
                catch
                {

                }
            }));
            msg.AddRange(exMsg);
            if (this.ImportRF != null && this.ImportRF.Completed != null)
            {
                this.ImportRF.Completed(msg, true);
            }
        }
        #endregion

        /// <summary>
        /// Handler for the debug-group test button. It fills a PostRet from a fixed JSON sample,
        /// then, if OK is true, fills it again from its Data field.
        /// </summary>
        private void Test01_OnClick(object sender, RibbonControlEventArgs e)
        {
            
            PostRet p = new PostRet();
            string sr = "{\"Status\": 200,\"Msg\": \"\",\"data\":{\"tougao_list\":[{\"create_time\":\"2016-07-14 13:12\",\"id\":345,\"content\":\"我是投稿\",\"pic\":\"1.jpg\",\"user_id\":567,\"user_name\":\"用户名\",\"user_avatar\":\"2.jpg\",\"is_collect\":true}],\"direction\": 0,\"lesson_id\":12,\"rest_num\":99,\"response_num\":1}}";
            JsonConvert.PopulateObject(sr,p);
            if(p.OK){
                JsonConvert.PopulateObject(p.Data.ToString(),p);
            }
        }

        /// <summary>
        /// Runs TagSpliter on a fixed string with &lt;sub&gt; and &lt;sup&gt; markup. The result is
        /// only held in a local.
        /// </summary>
        private void TagSpliterTest()
        {            
            TagSpliter tg = new TagSpliter();

            String s = "presub<sub>2</sub>aftersub&presup<sup>3</sup>aftersup";
            tg.Split(s);
            var result=tg.TextList;
        }

        /// <summary>
        /// Same insertion steps as the single-choice handler but without behaviour logging. Any
        /// exception is ignored. The button is hidden in the designer.
        /// </summary>
        private void NewMultiSingle_Click(object sender, RibbonControlEventArgs e)
        {
            
            try
            {
                #region 此处无需编辑页面内容检查(第一步)
                if (Globals.ThisAddIn.Application.ActiveWindow.ViewType != PpViewType.ppViewNormal)
                {
                    Globals.ThisAddIn.Application.ActiveWindow.ViewType = PpViewType.ppViewNormal;
                }
                Globals.ThisAddIn.Application.ActiveWindow.Panes[2].Activate();
                #endregion
                if (Globals.ThisAddIn.Application.ActiveWindow.Panes[2].ViewType == PpViewType.ppViewSlide)
                {
                    Slide slide = null;
                    try
                    {
                        slide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
                    }
                    catch
                    {
                    }

                    MultipleChoiceSA sa = new MultipleChoiceSA(slide);
                    //自动移动光标到选项出
                    (sa.ProblemSlide as Slide).Select();
                    Globals.ThisAddIn.ProblemTable[sa.ProblemSlide as PowerPoint.Slide] = sa;
                    Globals.ThisAddIn.ShowMultipleChoiceOptions(sa);
                    
                }
            }
            catch
            {
            }
        }

        private void Reconnectbutton_Click(object sender, RibbonControlEventArgs e)
        {
            // Only asks the messaging connection to reconnect. Button visibility is not changed
            // here.
            Globals.ThisAddIn.RainMessager.Reconnect();
        }

        #region Debug

        /// <summary>
        /// Creates a new visible presentation in portrait 16:10 on-screen size with one slide using
        /// the first layout, logged under code 402. Text shapes get 24 pt text, and the title is
        /// set to 40 pt afterwards, so the title ends at 40 even though the loop also sets it to
        /// 24.
        /// </summary>
        private void newPreview_Click(object sender, RibbonControlEventArgs e)
        {
            int logID = Logs.BehaviorLogManager.Log(-1, 402, DateTime.UtcNow);
            Microsoft.Office.Interop.PowerPoint.Presentation pres = Globals.ThisAddIn.Application.Presentations.Add(MsoTriState.msoTrue);
            pres.PageSetup.SlideOrientation = MsoOrientation.msoOrientationVertical;
            pres.PageSetup.SlideSize = PpSlideSizeType.ppSlideSizeOnScreen16x10;
            Microsoft.Office.Interop.PowerPoint.Slide slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]);
            for (int i = 1; i <= slide.Shapes.Count; i++)
            {
                if (slide.Shapes[i].HasTextFrame == MsoTriState.msoTrue)
                {
                    slide.Shapes[i].TextFrame.TextRange.Font.Size = 24;
                }
            }
            if (slide.Shapes.HasTitle == MsoTriState.msoTrue)
            {
                slide.Shapes.Title.TextFrame.TextRange.Font.Size = 40;
            }
            Logs.BehaviorLogManager.Log(logID, 402, null, DateTime.UtcNow, true);
        }

        /// <summary>
        /// Opens the share page in the browser behind the login check, logged under code 407. The
        /// page address is built from the user ID and an encrypted token.
        /// </summary>
        private void shareButton_Click(object sender, RibbonControlEventArgs e)
        {
            loginRequired("未登录则无法分享网页链接，是否现在登录？", delegate(Microsoft.Office.Interop.PowerPoint.Presentation pres)
            {
                int logID = Logs.BehaviorLogManager.Log(-1, 407, DateTime.UtcNow);

                // The token encrypts the user's Auth plus the server timestamp, with a key derived
                // from the user ID.
                string param = Utils.GetEncryptString(Globals.ThisAddIn.ActiveUser.Auth + Utils.GetServerTimeStamp(), "RainID" + Globals.ThisAddIn.ActiveUser.UserID);

                // EscapeDataString encodes spaces as %20, which are then turned into "+". For
                // example, "a b" becomes "a%20b" and then "a+b". ADD_LINK takes the user ID, the
                // token and "1.0".
                Utils.LaunchBrowser(string.Format(
                    Rain.Conf.Config.ADD_LINK,
                    Globals.ThisAddIn.ActiveUser.UserID.ToString(), Uri.EscapeDataString(param).Replace("%20", "+"), "1.0"

                    ));

                Logs.BehaviorLogManager.Log(logID, 407, null, DateTime.UtcNow, true);
            });

        }

        /// <summary>
        /// Settings dialog shown modally, with HasForm set while it is open.
        /// </summary>
        private void SettingBtn_Click(object sender, RibbonControlEventArgs e)
        {
            SettingForm form = new SettingForm();
            Globals.ThisAddIn.HasForm = true;
            form.ShowDialog();
            Globals.ThisAddIn.HasForm = false;
        }

        /// <summary>
        /// About dialog shown modally with the same HasForm wrapper.
        /// </summary>
        private void AboutBtn_Click(object sender, RibbonControlEventArgs e)
        {
            AboutUs form = new AboutUs();
            Globals.ThisAddIn.HasForm = true;
            form.ShowDialog();
            Globals.ThisAddIn.HasForm = false;
        }

        private void showPresentation_Click(object sender, RibbonControlEventArgs e)
        {
            // Starts the slideshow through the add-in. This button is visible only while a lesson
            // is active.
            Globals.ThisAddIn.ShowPresentation();
        }

        /// <summary>
        /// Import entry point. ImportForm chooses the source; an empty FileName means pasted text
        /// and opens the input tab, otherwise the file tab. ImportConfirmForm then confirms and can
        /// ask for a new paper presentation. ImportResForm shows progress while ShowImportResult2
        /// runs.
        /// </summary>
        private void ImportBtn_Click(object sender, RibbonControlEventArgs e)
        {
            ImportForm importForm = new ImportForm();
            if (importForm.ShowDialog() == DialogResult.OK)
            {
                ImportConfirmForm confirmForm = new ImportConfirmForm();
                string fileName = importForm.FileName;
                if (string.IsNullOrEmpty(fileName))
                {
                    confirmForm.SetInputTab();
                }
                else
                {
                    confirmForm.SetFileTab(fileName);
                }
                if (confirmForm.ShowDialog() == DialogResult.OK)
                {
                    // A null newPres means the import goes into the current presentation, and its
                    // problems are registered in ProblemTable.
                    this.newPres = null;
                    if (confirmForm.NewPPTCheck == true)
                    {
                        this.newPres = PaperInfo.PreparePaper();
                        this.afterSlide = this.newPres.Slides[1];
                        if (!string.IsNullOrEmpty(fileName))
                        {
                            try
                            { 
                                // The title becomes the file name without its extension, for
                                // example "quiz" from a path ending "quiz.docx". If this call
                                // throws, the full string is kept as the title.
                                fileName = Path.GetFileNameWithoutExtension(fileName);
                            }catch
                            {
                            
                            }
                            this.newPres.Slides[1].Shapes.Title.TextFrame.TextRange.Text = fileName;
                        }
                        // Que2ProblemSlides resets afterSlide and reads the active window's slide.
                        // Selecting slide 1 of the new presentation is what makes it the insertion
                        // point.
                        this.newPres.Slides[1].Select();
                    }
                    this.ImportRF = new ImportResForm();
                    // ImportRF is shown modally, and the import thread starts once it is shown, so
                    // the dialog receives its progress and completion.
                    this.ImportRF.Shown += delegate { this.ShowImportResult2(confirmForm.Data, confirmForm.ImportFile); };
                    this.ImportRF.ShowDialog();

                }
            }
        }
        #endregion
        #region 快速指南
        private void FuncWizardBtn_Click(object sender, RibbonControlEventArgs e)
        {
            // Opens the help presentation through the add-in.
            Globals.ThisAddIn.OpenHelpPres();
        }

        #endregion
        #region 我的课件
        // 2016-09-19 我的课件放到云端浏览
        private void RainCourseBtn_Click(object sender, RibbonControlEventArgs e)
        {
            // Opens the courseware page behind the login check. It uses the same encrypted-token
            // scheme and "+" space encoding as the share button, with RAIN_COURSE_MARKET as the
            // address format and no behaviour logging.
            loginRequired("未登录则无法查看雨课件列表，是否现在登录？", delegate(Microsoft.Office.Interop.PowerPoint.Presentation pres)
            {
                string myParam = "";
                string sid = "";
                string v = Globals.ThisAddIn.ActiveUser.Auth;
                sid = Globals.ThisAddIn.ActiveUser.UserID.ToString();
                myParam = Utils.GetEncryptString(v + Utils.GetServerTimeStamp(), "RainID" + sid);
                Utils.LaunchBrowser(string.Format(
                Rain.Conf.Config.RAIN_COURSE_MARKET,
                sid, Uri.EscapeDataString(myParam).Replace("%20", "+"), "1.0"

                ));
            });
            
        }
        #endregion


        private void button_ConvertToRainCourseware_Click(object sender, RibbonControlEventArgs e)
        {
            // The converter form is shown modally without the HasForm wrapper the other dialogs
            // use.
            RainCourseConvertorForm form = new RainCourseConvertorForm();
            form.ShowDialog();
        }
    }
}
