/*
 * Handles the PowerPoint ribbon tab: it shows the login or avatar button, signs the user out,
 * changes slide orientation, opens the upload, video, lesson and paper dialogs, and inserts
 * multiple-choice problem slides. Login state comes from Globals.ThisAddIn.IsLogin and ActiveUser.
 * updateLoginBtn either uses a default icon or starts an async avatar download, and both paths end
 * in switchLoginBtn. Buttons that need a session go through loginRequired, which runs its delegate
 * only when logged in. Problem handlers force normal view, build a problem on the current slide
 * and register it in ProblemTable keyed by that slide.
 */
using System;
using System.Drawing;
using System.Linq;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Office.Interop.PowerPoint;
using System.Net;
using Microsoft.Office.Core;
using Newtonsoft.Json;
using System.Windows.Forms;
using System.IO;
using Rain.Video;
using Rain.PPTalk;
using Rain.Paper;
using Rain.Lesson;

namespace Rain
{
    public partial class RainRibbon
    {
        /// <summary>
        /// Empty, so at load the buttons keep their designer defaults: loginBtn is visible and
        /// avatarBtn is hidden until switchLoginBtn runs.
        /// </summary>
        private void RainRibbon_Load(object sender, RibbonUIEventArgs e)
        {
            
        }

        //用户信息 -- 未登录情况下的按钮点击事件
        private void loginBtn_Click(object sender, RibbonControlEventArgs e)
        {
            // The designer wires both loginBtn and switchUserLoginBtn to this handler, so "switch
            // user" opens the same login flow.
            Globals.ThisAddIn.ShowLogin();
        }

        //用户信息 -- 已登录情况下的按钮更新事件
        public void updateLoginBtn(RainUser user)
        {

            // The branch follows user.IsLogined, but switchLoginBtn later reads
            // Globals.ThisAddIn.IsLogin, so the two flags should agree when this is called.
            if(user.IsLogined)
            {
                // The label prefers Name and falls back to Nickname when Name is null or empty.
                avatarBtn.Label = string.IsNullOrEmpty(user.Name) ? user.Nickname : user.Name;
                if (string.IsNullOrEmpty(user.Avatar))
                {
                    UseDefaultIcon();
                }
                else
                {
                    // Only synchronous failures reach this catch, such as a malformed Avatar
                    // string rejected by the Uri constructor; network errors arrive later through
                    // DownloadDataCompleted's e.Error.
                    try
                    {
                        WebClient MyWebClient = new WebClient();
                        // The handler is attached before the download starts. Button visibility is
                        // not switched until the download finishes, because switchLoginBtn runs
                        // inside the handler.
                        MyWebClient.DownloadDataCompleted += new DownloadDataCompletedEventHandler(DownloadDataCompleted);
                        MyWebClient.DownloadDataAsync(new Uri(user.Avatar));
                    }
                    catch
                    {
                        UseDefaultIcon();
                    }
                }
            }
            else
                switchLoginBtn();
            
        }

        //使用默认头像
        private void UseDefaultIcon()
        {
            // The default image is also stored on ActiveUser, so the user info dialog has an
            // avatar whether or not the download worked.
            Image img = Properties.Resources.default_64x;
            Globals.ThisAddIn.ActiveUser.avatarImage = img;
            // The ribbon gets a 32x32 icon built from the image, while ActiveUser keeps the
            // full-size image.
            avatarBtn.Image = Utils.GenerateIconImage(img, 32, 32);//最佳大小：200x200;
            switchLoginBtn();
            //提前下载头像，显示到用户中心面板
            Globals.ThisAddIn.UpdateUserInfoDialog();
        }

        //下载头像
        private void DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e) //异步下载完毕
        {
            // This early return is required: reading e.Result after an error or a cancellation
            // throws, so those cases switch to the default icon instead.
            if (e.Error != null || e.Cancelled)
            {
                UseDefaultIcon();
                return;
            }
            //利用下载数据加载新图标
            MemoryStream ms = new MemoryStream(e.Result);
            {
                // The stream stays open for the image, which is stored on ActiveUser, so the user
                // center panel can show it without downloading again.
                Image img = Image.FromStream(ms);
                // Same steps as UseDefaultIcon, but with the downloaded image, so the rest of the
                // add-in reads one avatar from ActiveUser either way.
                Globals.ThisAddIn.ActiveUser.avatarImage = img;//将图像保存至ActiveUser信息中
                avatarBtn.Image = Utils.GenerateIconImage(img, 32, 32);//最佳大小：200x200;
                switchLoginBtn();
                //提前下载头像，显示到用户中心面板
                Globals.ThisAddIn.UpdateUserInfoDialog();
            }
        }

        private void avatarBtn_Click(object sender, RibbonControlEventArgs e)
        {
            Globals.ThisAddIn.ShowUserInfoDialog();
        }

        private void signoutBtn_Click(object sender, RibbonControlEventArgs e)
        {
            // Nothing changes unless the user answers Yes.
            DialogResult result = MessageBox.Show("你确定要退出登录吗？", "雨课堂", MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);
            
            if (result == DialogResult.Yes)
            {
                // The order is: log out, close the connection, clear the task panes, then refresh
                // the ribbon from the same ActiveUser object Logout just acted on.
                Globals.ThisAddIn.ActiveUser.Logout();//该方法伴随着登出时的弹窗操作
                Globals.ThisAddIn.RainMessager.CloseConnection();//主动断开连接
                Globals.ThisAddIn.ClearTaskPanes();//清空TaskPanes
                Globals.Ribbons.RainRibbon.updateLoginBtn(Globals.ThisAddIn.ActiveUser);//调用用户切换按钮
            }
           
        }

        private void switchLoginBtn()
        {
            // Both visibilities come from one flag, so exactly one of loginBtn and avatarBtn is
            // shown at a time.
            bool isLogin = Globals.ThisAddIn.IsLogin;
            loginBtn.Visible = !isLogin;
            avatarBtn.Visible = isLogin;

        }

        public void SwitchLessonBtn()
        {
            // A lesson counts as running while ActiveLesson is non-null, and the start and end
            // buttons are never visible together.
            bool isLesson = Globals.ThisAddIn.ActiveLesson != null;
            rainClassroomBtn.Visible = !isLesson;
            endLesson.Visible = isLesson;
        }

        //新建竖版
        private void newShowBtn_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // If reading ActivePresentation or setting PageSetup throws, the empty catch below
                // turns the click into a no-op.
                Presentation pres = Globals.ThisAddIn.Application.ActivePresentation;
                if (pres != null)
                {
                    // The result is a portrait slide in the 16:10 on-screen size.
                    pres.PageSetup.SlideOrientation = Microsoft.Office.Core.MsoOrientation.msoOrientationVertical;
                    pres.PageSetup.SlideSize = PpSlideSizeType.ppSlideSizeOnScreen16x10;
                }
            }
            catch
            {

            }
        }

        //课件预览
        private void previewBtn_Click(object sender, RibbonControlEventArgs e)
        {
            //尝试获取活动文档
            loginRequired("未登录则无法将课件上传至手机端进行同步，是否现在登录？", (pres) =>
            {
                // pres is the presentation loginRequired has already fetched and checked for null.
                UploadForm uploader = new UploadForm(pres);
                uploader.ShowDialog();
            });
        }

        //插入慕课视频
        private void xtVideoBtn_Click(object sender, RibbonControlEventArgs e)
        {
            //尝试获取活动文档
            loginRequired("未登录则无法插入慕课视频，是否现在登录？", (pres) =>
            {
                Globals.ThisAddIn.ShowVideoChooser();
            });
        }

        //需要登录才能操作的按钮点击
        delegate void rainBtnOp(Presentation pres);
        /// <summary>
        /// Gets the active presentation, asks the user to log in if needed, and runs op only when
        /// logged in. It returns silently when there is no presentation, when the user declines, or
        /// when login has not happened by the time ShowLogin returns. Because op runs inside the
        /// try, any exception it throws is also swallowed.
        /// </summary>
        private void loginRequired(String msg, rainBtnOp op)
        {
            try
            {
                Presentation pres = Globals.ThisAddIn.Application.ActivePresentation;
                if (pres != null)
                {
                    //未登录时，点击预览按钮必须先登录
                    if (!Globals.ThisAddIn.IsLogin)
                    {
                        DialogResult result = System.Windows.Forms.MessageBox.Show(
                            msg, "雨课堂", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        // Answering No skips op entirely; answering Yes shows the login, and the
                        // IsLogin check below then decides whether op runs.
                        if (result == DialogResult.No)
                        {
                            return;
                        }
                        Globals.ThisAddIn.ShowLogin();
                    }

                    //点击“是”并登录成功之后，或者进来时已经登录了，则直接弹出预览窗口
                    if (Globals.ThisAddIn.IsLogin)
                    {
                        // This check covers two cases: the user was already logged in, or the
                        // login shown above has just succeeded.
                        op(pres);

                    }

                }
            }
            catch
            {

            }
        }

        //网络视频按钮事件
        private void webVideo_Click(object sender, RibbonControlEventArgs e)
        {
            // Needs no login and no open presentation.
            WebVideoForm form = new WebVideoForm();
            form.ShowDialog();
        }

        private void MultichoiceSingle_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // Normal view is forced first, because the Panes[2] lookup and View.Slide below
                // rely on normal view's pane layout.
                if (Globals.ThisAddIn.Application.ActiveWindow.ViewType != PpViewType.ppViewNormal)
                {
                    Globals.ThisAddIn.Application.ActiveWindow.ViewType = PpViewType.ppViewNormal;
                }
                Globals.ThisAddIn.Application.ActiveWindow.Panes[2].Activate();//激活第2个视图，才能获取应用正确的Slide
                if (Globals.ThisAddIn.Application.ActiveWindow.Panes[2].ViewType == PpViewType.ppViewSlide) //普通视图下的【第二个】视图为ppViewSlide
                {
                    // The cast yields null when the view's Slide is not a Slide, and then no
                    // problem is created.
                    Slide pSlide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
                    if (pSlide != null)
                    {
                        Rain.Problem.MultipleChoiceSA P = new Rain.Problem.MultipleChoiceSA(pSlide, 1f, 0);
                        P.ProblemSlide.Select();//先选口Slide，避免后续Shape添加在错误的Slide上

                        //题目生成至Slide中之后，需要记录下来（后续LessonStart方法需要用到）
                        Globals.ThisAddIn.ProblemTable[P.ProblemSlide] = P;

                        // The options UI opens only after the problem is registered in
                        // ProblemTable, so anything it triggers can find the problem by its slide.
                        Globals.ThisAddIn.ShowMultipleChoiceOptions(P);
                    }
                }
            }
            catch (Exception exceptionEvent)
            {
                // Any failure in switching views or creating the problem ends here, and the click
                // has no visible effect.
                String test = exceptionEvent.Message;
            }
        }
        /// <summary>
        /// Same steps as MultichoiceSingle_Click, but it builds the multi-answer problem type, and
        /// failures are swallowed without capturing the message.
        /// </summary>
        private void MultichoiceMulti_Click(object sender, RibbonControlEventArgs e)//多选类似啊
        {
            try
            {
                if (Globals.ThisAddIn.Application.ActiveWindow.ViewType != PpViewType.ppViewNormal)
                {
                    Globals.ThisAddIn.Application.ActiveWindow.ViewType = PpViewType.ppViewNormal;
                }
                Globals.ThisAddIn.Application.ActiveWindow.Panes[2].Activate();//激活第2个视图，才能获取应用正确的Slide
                if (Globals.ThisAddIn.Application.ActiveWindow.Panes[2].ViewType == PpViewType.ppViewSlide) //普通视图下的【第二个】视图为ppViewSlide
                {
                    Slide pSlide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
                    //新建一个题目
                    if (pSlide != null)
                    {
                        Rain.Problem.MultipleChoiceMA P = new Rain.Problem.MultipleChoiceMA(pSlide, 1f, 0);
                        P.ProblemSlide.Select();//先选口Slide，避免后续Shape添加在错误的Slide上

                        //题目生成至Slide中之后，需要记录下来（后续LessonStart方法需要用到）
                        Globals.ThisAddIn.ProblemTable[P.ProblemSlide] = P;

                        Globals.ThisAddIn.ShowMultipleChoiceOptions(P);
                    }
                }
            }
            catch
            {

            }
        }

        //雨课堂授课，登录了之后，可以点击开始授课
        private void rainClassroomBtn_Click(object sender, RibbonControlEventArgs e)
        {
            //尝试获取活动文档
            loginRequired("未登录则无法开启雨课堂教学，是否现在登录？", (pres) =>
            {
                // ShowDialog blocks until the classroom chooser closes.
                ClassroomChooser chooser = new ClassroomChooser();
                chooser.ShowDialog();
            });
        }

        //结束课堂授课

        private void endLesson_Click(object sender, RibbonControlEventArgs e)
        {
            // On failure the buttons stay as they are, so endLesson remains visible and the user
            // can retry.
            bool suc = Globals.ThisAddIn.EndLesson();
            if(suc == true) SwitchLessonBtn();
            else {
                MessageBox.Show("与服务器通信失败，请检查网络连接后重试。", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            
        }

        private void button1_Click(object sender, RibbonControlEventArgs e)
        {
            PaperInfo.PreparePaper();
        }

        //新建试卷
        private void newPaper_Click(object sender, RibbonControlEventArgs e)
        {
            //登录和非登录状态，都可以准备试卷信息，但只有登录的情况下才能上传自动生成的试卷
            PaperInfo.PreparePaper();
        }

        //生成试卷
        private void generatePaperBtn_Click(object sender, RibbonControlEventArgs e)
        {
            loginRequired("未登录则无法上传试题/作业，是否现在登录？", (pres) =>
            {
                // The upload form opens only when PaperInfo.IsPaper accepts the presentation;
                // otherwise an error box is shown and nothing is uploaded.
                if (PaperInfo.IsPaper(pres))
                {
                    PaperUploadForm uploader = new PaperUploadForm(pres);
                    uploader.ShowDialog();
                }
                else
                {
                    MessageBox.Show("当前文档并不是一套试题，请检查后重试。", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            });
        }

        /// <summary>
        /// The designer wires this to button1, which sits in the test group that is hidden at
        /// startup; it passes null to ShowDebugWin.
        /// </summary>
        private void Test01_OnClick(object sender, RibbonControlEventArgs e)
        {
            Globals.ThisAddIn.ShowDebugWin(null);
        }

        private void Test02_OnClick(object sender, RibbonControlEventArgs e)
        {
            Globals.ThisAddIn.StartTimer();
        }

        /// <summary>
        /// This is the visible "新建题目" button (the NewProblem menu is hidden in the designer). It
        /// takes the same single-answer path as MultichoiceSingle_Click.
        /// </summary>
        private void NewMultiSingle_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                if (Globals.ThisAddIn.Application.ActiveWindow.ViewType != PpViewType.ppViewNormal)
                {
                    Globals.ThisAddIn.Application.ActiveWindow.ViewType = PpViewType.ppViewNormal;
                }
                Globals.ThisAddIn.Application.ActiveWindow.Panes[2].Activate();//激活第2个视图，才能获取应用正确的Slide
                if (Globals.ThisAddIn.Application.ActiveWindow.Panes[2].ViewType == PpViewType.ppViewSlide) //普通视图下的【第二个】视图为ppViewSlide
                {
                    Slide pSlide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
                    //新建一个题目
                    if (pSlide != null)
                    {
                        // The same MultipleChoiceSA construction as the single-choice menu item,
                        // so both buttons produce the same kind of problem.
                        Rain.Problem.MultipleChoiceSA P = new Rain.Problem.MultipleChoiceSA(pSlide, 1f, 0);
                        P.ProblemSlide.Select();//先选口Slide，避免后续Shape添加在错误的Slide上

                        //题目生成至Slide中之后，需要记录下来（后续LessonStart方法需要用到）
                        Globals.ThisAddIn.ProblemTable[P.ProblemSlide] = P;

                        Globals.ThisAddIn.ShowMultipleChoiceOptions(P);
                    }
                }
            }
            catch 
            {

            }
        }

        /// <summary>
        /// Reconnectbutton is hidden by default in the designer; this only asks RainMessager to
        /// reconnect and reports nothing back.
        /// </summary>
        private void Reconnectbutton_Click(object sender, RibbonControlEventArgs e)
        {
            Globals.ThisAddIn.RainMessager.Reconnect();
        }
    }
}
