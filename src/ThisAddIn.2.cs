/*
 * Runs the classroom add-in's lesson and slide-show life cycle inside the presentation host, and
 * forwards classroom events to the overlay window n and the login dialog. Editing-time events
 * (new, activated, closed presentations, selection changes) keep per-presentation dictionaries of
 * task panes and last-selected shapes, and re-parse problem slides so the options pane follows the
 * selection. Starting a show with a logged-in user and an active lesson sizes the overlays, builds
 * a Lesson.Presentation from every slide, and uploads it on UploadTimer until the server has
 * assigned ids and all data is complete. Slide changes and clicks send "slidenav" messages, and
 * ending the show restores answers, stops timers and tells the server. Background threads marshal
 * back through Dispatcher, n.Dispatcher or Control.Invoke, and _lastErrorForUpload, ActivePres and
 * gotoIndex are shared state across these paths.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using Rain.Lesson;
using Rain.Problem;
using Microsoft.Office.Interop.PowerPoint;
using Newtonsoft.Json;
using Office = Microsoft.Office.Core;
using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
using Slide = Microsoft.Office.Interop.PowerPoint.Slide;
using Visibility = System.Windows.Visibility;


namespace Rain
{
    public partial class ThisAddIn
    {
        /// <summary>
        /// Lazily writes the Settings_Shape resource to a temp file and returns its path. The file
        /// is written again whenever the cached path is empty or the file has vanished, and
        /// ThisAddIn_Shutdown deletes it.
        /// </summary>
        public string ProblemSettingsPicturePath
        {
            get
            {
                // The File.Exists check makes the getter self-healing: if something removes the
                // temp file between calls, the next read recreates it instead of returning a
                // dangling path.
                if (string.IsNullOrEmpty(_problemSettingsPicturePath) || !File.Exists(_problemSettingsPicturePath))
                {
                    try
                    {
                        // GetTempFileName creates a unique zero-length file, and Save then writes
                        // the picture into that same path.
                        _problemSettingsPicturePath = Path.GetTempFileName();
                        Properties.Resources.Settings_Shape.Save(_problemSettingsPicturePath);
                    }
                    catch { _problemSettingsPicturePath = null; }
                }
                // This is null after a failed write. Because null fails the IsNullOrEmpty test,
                // the next call tries again rather than caching the failure.
                return _problemSettingsPicturePath;
            }
        }
        /// <summary>
        /// Same lazy temp-file scheme as ProblemSettingsPicturePath, but for the VideoBack_Shape
        /// resource. The two paths are independent and are cleaned up separately at shutdown.
        /// </summary>
        public string VideoBackgroundPicturePath
        {
            get
            {
                if (string.IsNullOrEmpty(_videoBackgroundPicturePath) || !File.Exists(_videoBackgroundPicturePath))
                {
                    try
                    {
                        _videoBackgroundPicturePath = Path.GetTempFileName();
                        Properties.Resources.VideoBack_Shape.Save(_videoBackgroundPicturePath);
                    }
                    catch { _videoBackgroundPicturePath = null; }
                }
                return _videoBackgroundPicturePath;
            }
        }
        /// <summary>
        /// Detects the host once and caches the result in _appVersion. ApplicationVersion.None
        /// means "not detected yet", so every call repeats detection until one attempt succeeds.
        /// </summary>
        internal ApplicationVersion AppVersion
        {
            get
            {
                if (_appVersion == ApplicationVersion.None)
                {
                    // The host counts as WPP only when both tests pass: the upper-cased install
                    // path contains "WPS", and wpp.exe exists in that folder. Either test on its
                    // own is not enough.
                    if (Application.Path.ToUpper().Contains("WPS") && File.Exists(Path.Combine(Application.Path, "wpp.exe")))
                    {
                        _appVersion = ApplicationVersion.WPP;
                        return _appVersion;
                    }
                    string appVersionStr = Application.Version;
                    // Collects only the digit characters that come before the first '.'. For
                    // example, "14.0.6023" gives "14" and "v16.0" gives "16". A version string
                    // that starts with '.' gives an empty string.
                    string appNumberStr = "";
                    foreach (char c in appVersionStr)
                    {
                        if (c == '.')
                            break;
                        if (c >= '0' && c <= '9')
                            appNumberStr = appNumberStr + c;
                    }
                    if (!string.IsNullOrEmpty(appNumberStr))
                    {
                        try
                        {
                            // The major number is cast straight to the enum, so later checks such
                            // as >= PowerPoint2010 compare plain integers. If Convert.ToInt32
                            // overflows, the catch leaves _appVersion at None.
                            _appVersion = (ApplicationVersion)Convert.ToInt32(appNumberStr);
                        }
                        catch { }
                    }

                }
                // Returns None when no digits come before the first '.', so callers then see a
                // value below every numbered version.
                return _appVersion;
            }
        }

        public RainUser ActiveUser
        {
            get{ return _user; }
        }

        /// <summary>
        /// Holds the dispatcher captured by the constructor (Dispatcher.CurrentDispatcher). Worker
        /// threads in this class use it to run dialogs and ribbon updates back on that thread.
        /// </summary>
        public Dispatcher Dispatcher
        {
            get { return _dispatcher; }
        }

        /// <summary>
        /// Setting the lesson also drives the overlay window. A non-null value builds a fresh NTWin
        /// and passes it the lesson's QR data. Null closes n on n's own thread and resets
        /// Participations.LessonID to 0.
        /// </summary>
        public RainLesson ActiveLesson
        {
            get { return _lesson; }
            set
            {
                _lesson = value;
                if (value != null)
                {
                    // A new NTWin is constructed for every non-null assignment, including the one
                    // ShowLogin makes when a lesson is resumed.
                    n = new NTWin();
                    n.p.ChangeQRCode(_lesson.QRCodeURL, _lesson.InviteCode, _lesson.QRCodeText);
                    Participations.LessonID = _lesson.ID;
                }
                else
                {
                    if (n != null)
                        n.Dispatcher.Invoke(new Action(()=> 
                        {
                            // This is checked again inside the delegate because n may have been
                            // cleared between the outer test and the moment the dispatcher runs
                            // this code.
                            if (n != null)
                            {
                                n.Close();
                                n = null;
                            }
                        }));
                    Participations.LessonID = 0;
                }
            }
        }

        /// <summary>
        /// Aligns msgForm with the slide area during a show, using aWidth/aHeight/aLeft/aTop from
        /// CalSizePosition. Outside a show it covers the active document window instead.
        /// CalSizePosition must have run at least once for the show branch to be meaningful.
        /// </summary>
        public void SetMsgNetLocation()
        {
            if (IsSlideShow)
            {
                msgForm.Width = aWidth;
                msgForm.Height = aHeight;
                msgForm.Left = aLeft;
                msgForm.Top = aTop;
            }
            else
            {

                msgForm.Width = Globals.ThisAddIn.Application.ActiveWindow.Width;
                msgForm.Height = Globals.ThisAddIn.Application.ActiveWindow.Height;
                msgForm.Left = Globals.ThisAddIn.Application.ActiveWindow.Left;
                msgForm.Top = Globals.ThisAddIn.Application.ActiveWindow.Top;
            }
        }

        /// <summary>
        /// Starts a full-deck show after recording where the user was. The show always runs
        /// ppShowAll from slide 1, and StartRainLesson later jumps to gotoIndex when it is greater
        /// than 1.
        /// </summary>
        public void ShowPresentation()
        {
            // A presentation marked Final is refused with a notice and is not run.
            // DoBeginSlideShow applies the same rule to shows started by other means.
            if (Globals.ThisAddIn.Application.ActiveWindow.Presentation.Final)
            {

                System.Windows.Forms.MessageBox.Show(
                    "当前幻灯片已被保护，无法放映。\r请点击上方『仍然编辑』取消保护。 ", 
                    "提示",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Asterisk
                );
                return;
            }
            // Defaults to slide 1, because SlideRange access throws when the selection holds no
            // slide. For example, with nothing selected, gotoIndex stays 1 and no jump happens.
            gotoIndex = 1;
            try
            {
                gotoIndex = Globals.ThisAddIn.Application.ActiveWindow.Selection.SlideRange.SlideIndex;
            }
            catch {}
            Globals.ThisAddIn.Application.ActiveWindow.Presentation.SlideShowSettings.RangeType = PpSlideShowRangeType.ppShowAll;
            // ShowPresenterView is only touched on WPP or 2010-and-later hosts. On older versions
            // the setting is left as it was.
            if (AppVersion == ApplicationVersion.WPP || AppVersion >= ApplicationVersion.PowerPoint2010)
            {
                Globals.ThisAddIn.Application.ActiveWindow.Presentation.SlideShowSettings.ShowPresenterView = Office.MsoTriState.msoFalse;
            }
            Globals.ThisAddIn.Application.ActiveWindow.Presentation.SlideShowSettings.Run();
        }

        /// <summary>
        /// Only asks for confirmation when a lesson is active and this is the last open
        /// presentation. Closing one of several presentations never prompts.
        /// </summary>
        void PresentationBeforeClose(Presentation Pres, ref bool Cancel)
        {
            if (_lesson != null && Globals.ThisAddIn.Application.Presentations.Count == 1)
            {
                if (System.Windows.Forms.MessageBox.Show(
                    "结束本次授课并退出吗？",
                    "雨课堂",
                    System.Windows.Forms.MessageBoxButtons.YesNo,
                    System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    // When the network is reported down, the close is still allowed (Cancel =
                    // false), but no end_lesson request, logout or ribbon switch happens.
                    if (RainMessager.IsNetworkOK)
                    {
                        // With quiet = true, EndLessonNow clears local lesson data through
                        // Dispatcher.Invoke and then posts synchronously on this thread, ignoring
                        // the reply.
                        Globals.ThisAddIn.EndLessonNow(true, _user.UserID, _user.Auth, _lesson.ID);
                        Globals.ThisAddIn.ActiveUser.Logout();
                        Globals.Ribbons.RainRibbon.SwitchLoginBtn();
                    }
                    Cancel = false;
                }
                else
                {
                    // Answering No sets Cancel, which keeps the presentation open.
                    Cancel = true;
                }
            }
        }

        /// <summary>
        /// Removes everything keyed by the closing presentation. The task panes are taken out of
        /// taskPaneTable before DestroyTaskPanes runs, so no other lookup can find half-destroyed
        /// panes.
        /// </summary>
        void DoPresentationClose(Presentation Pres)
        {
            RainTaskPanes panes = null;
            if (taskPaneTable.TryGetValue(Pres, out panes))
            {
                taskPaneTable.Remove(Pres);
                if (panes != null)
                    panes.DestroyTaskPanes();
            }
            if (selectedShapeTable.ContainsKey(Pres))
            {
                selectedShapeTable.Remove(Pres);
            }
            // If the help deck is the one closing, HelpPres is cleared so that OpenHelpPres opens
            // a new copy instead of activating a dead window.
            if (HelpPres == Pres)
                HelpPres = null;
        }

        /// <summary>
        /// Each temp picture is deleted in its own try block, so a locked or missing first file
        /// does not stop the second from being removed. Only the backing fields are read here, so
        /// the lazy getters cannot create new files during shutdown.
        /// </summary>
        private void ThisAddIn_Shutdown(object sender, System.EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(_problemSettingsPicturePath) && File.Exists(_problemSettingsPicturePath))
                {
                    File.Delete(_problemSettingsPicturePath);
                }
            }
            catch { }
            try
            {
                if (!string.IsNullOrEmpty(_videoBackgroundPicturePath) && File.Exists(_videoBackgroundPicturePath))
                {
                    File.Delete(_videoBackgroundPicturePath);
                }
            }
            catch { }
            // logForm is created only in debug configuration (initDebug), so it is only disposed
            // under the same flag.
            if (Rain.Conf.Config.IS_DEBUG)
            {
                logForm.Dispose();
            }
            // The messager connection is closed last, after the local cleanup that does not depend
            // on it.
            RainMessager.CloseConnection();
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        public void ClearTableData()
        {
            //清空雨课件对象
            CardsTable.Clear();
            //清空课件播放数据
            ClearSlideShowTableData();
            //清空问题
            ProblemTable.Clear();
            // Messager data is cleared after the local tables, so each of the four stores is
            // emptied on every call.
            RainMessager.ClearData();
        }

        /// <summary>
        /// Deletes each cached show's TempDir before dropping the entries. Clearing the dictionary
        /// first would lose the only references to those directories.
        /// </summary>
        public void ClearSlideShowTableData()
        {
            foreach (KeyValuePair<Presentation, Lesson.Presentation> item in SlideShowTable)
            {
                // Entries with a null value or an empty TempDir are skipped and simply removed
                // with the rest.
                if (item.Value != null && !string.IsNullOrEmpty(item.Value.TempDir))
                    Rain.Utils.DeleteDirectory(item.Value.TempDir);
            }
            SlideShowTable.Clear();
        }

        /// <summary>
        /// 隐藏自定义窗格
        /// </summary>
        public void HideTaskPanes()
        {
            // Hides the panes of every presentation in taskPaneTable, not only the active one.
            foreach (KeyValuePair<Presentation, RainTaskPanes> item in taskPaneTable)
            {
                item.Value.HideAllPanes();
            }
        }

        /// <summary>
        /// Reacts to a new selection. With a single shape, a MOOC video shape loads the video
        /// preview pane, and a problem-tagged shape re-parses its slide. With no shape, in Normal
        /// view, the current slide is re-parsed only while the options pane is open, so the pane
        /// follows slide changes.
        /// </summary>
        void processSelectedShape(Shape selectedShape, Shape lastSelectedShape, Selection Sel)
        {
            if (selectedShape != null)
            {
                // video object
                int id = Video.MOOCVideo.GetMOOCVideoID(selectedShape);
                // GetMOOCVideoID is treated as returning a negative value for shapes that are not
                // videos, so only ids of 0 or more reach the preview pane.
                if (id >= 0)
                {
                    // The preview pane is loaded before it is shown, and ShowVideoPreview(false)
                    // passes no back link.
                    GetRainTaskPanes().GetVideoPreview().TrySetMOOCVideo(id, selectedShape);
                    ShowVideoPreview(false);
                } // problem

                else if (PPTTagUtils.GetShapeTag(selectedShape, PPTTagUtils.PROBLEM_TAG) != null && PPTTagUtils.GetShapeTag(selectedShape, PPTTagUtils.PROBLEM_TYPE_TAG) != "ProblemTypeMarker")
                {
                    try
                    {
                        // GetCurrentSlide may switch the window to Normal view and activate the
                        // slide pane. Any COM error here is swallowed, leaving the pane as it was.
                        Slide selectedProblemSlide = GetCurrentSlide(selectedShape);
                        precessSlideProblem(selectedProblemSlide, Sel, true);
                    }
                    catch { }
                }
            }
            else if (Globals.ThisAddIn.Application.ActiveWindow.ViewType == PpViewType.ppViewNormal)
            {
                Rain.RainTaskPanes panes = GetRainTaskPanes();
                if (panes != null)
                {
                    // viewProblemOption detect activeslide
                    if (panes.MultipleChoiceOptionsPane.Visible)
                    {
                        // The cast gives null when the active view does not expose a Slide. In
                        // that case the slide pane (Panes[2] in Normal view) is briefly activated
                        // to read the slide, and the previously active pane is then restored so
                        // the user's focus does not move.
                        Slide selectedSlide = Application.ActiveWindow.View.Slide as Slide;
                        if (selectedSlide == null)
                        {
                            Pane lastActivePane = Application.ActiveWindow.ActivePane;
                            Application.ActiveWindow.Panes[2].Activate();
                            selectedSlide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
                            if (lastActivePane != null)
                                lastActivePane.Activate();
                        }
                        // selectedSlide may still be null at this point. precessSlideProblem
                        // ignores a null slide.
                        precessSlideProblem(selectedSlide, Sel, true);
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the slide a shape lives on. When Parent is not a Slide, it forces Normal view
        /// and reads the slide from pane 2, which can change the user's view. Callers wrap it in
        /// try/catch because those COM calls can throw.
        /// </summary>
        private static Slide GetCurrentSlide(Shape selectedShape)
        {
            Slide selectedProblemSlide = selectedShape.Parent as Slide;
            if (selectedProblemSlide == null)
            {
                if (Globals.ThisAddIn.Application.ActiveWindow.ViewType != PpViewType.ppViewNormal)
                {
                    Globals.ThisAddIn.Application.ActiveWindow.ViewType = PpViewType.ppViewNormal;
                }
                Globals.ThisAddIn.Application.ActiveWindow.Panes[2].Activate();
                selectedProblemSlide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
            }
            return selectedProblemSlide;
        }

        /// <summary>
        /// 处理问题幻灯片
        /// </summary>
        /// <param name="slide">需要处理的问题幻灯片</param>
        /// <param name="sel">当前幻灯片版式的选择范围</param>
        /// <param name="aggressive">是否加载客观题控制面板</param>
        void precessSlideProblem(Slide slide, Selection sel, bool aggressive)
        {
            // A null slide is ignored entirely, which leaves the options pane unchanged.
            if (slide != null)
            {
                RainProblem thisProblem = null;
                try
                {
                    // Non-strict parsing is used while editing. Strict parsing, which also
                    // validates the chosen correct answers, is used when building the show in
                    // ShowPresAsync.
                    thisProblem = ParseProblemSlide(slide, false);
                }
                catch (ProblemException pe)
                {
                    // Status 104 drops the cached problem for this slide and closes the options
                    // pane. No message is shown for this status.
                    if(pe.Status == 104)
                    {
                        // Removing the slide from ProblemTable means the next ParseProblemSlide
                        // call builds the slide again through ProblemFactory instead of rebuilding
                        // the old object.
                        ProblemTable.Remove(slide);
                        Rain.RainTaskPanes panes = GetRainTaskPanes();
                        if (panes != null && panes.MultipleChoiceOptionsPane.Visible)
                            panes.MultipleChoiceOptionsPane.Visible = false;
                    }
                    else
                    {
                        //另一个用户登录解除本机登录状态情况下会弹框无法关闭
                        try
                        {
                            // Parse errors are shown at once, except a repeat for the same slide
                            // within 5000 ms of the last message. A successful parse clears
                            // problemSession.
                            if (problemSession == null || problemSession.Problem.ProblemSlide != slide || (DateTime.Now - problemSession.TimeStamp).TotalMilliseconds > 5000)
                                System.Windows.Forms.MessageBox.Show(pe.Message, Rain.Conf.Config.PRODUCT_NAME, 
                                    System.Windows.Forms.MessageBoxButtons.OK, 
                                    System.Windows.Forms.MessageBoxIcon.Stop);
                        }
                        catch { }
                        // Stamping the exception and keeping it as problemSession is what the
                        // throttle test above reads on the next failure. A later successful
                        // ParseProblemSlide sets problemSession back to null.
                        pe.TimeStamp = DateTime.Now;
                        problemSession = pe;
                    }
                }
                
                // Only these four problem types open the options pane, and only when aggressive is
                // true. Every other outcome, including a null problem after a failure, closes the
                // pane if it is visible.
                if (thisProblem is MultipleChoiceSA || thisProblem is MultipleChoiceMA || thisProblem is Polling || thisProblem is SubjectiveQuestion)
                {
                    if (aggressive)
                        Globals.ThisAddIn.ShowMultipleChoiceOptions(thisProblem);
                }
                else
                {
                    Rain.RainTaskPanes panes = GetRainTaskPanes();
                    if (panes != null && panes.MultipleChoiceOptionsPane.Visible)
                        panes.MultipleChoiceOptionsPane.Visible = false;
                }
            }
        }

        /// <summary>
        /// Returns the task panes for Pres, or for the active presentation when Pres is omitted. It
        /// creates them on first use and also replaces a null entry. The returned value is
        /// therefore always a RainTaskPanes instance.
        /// </summary>
        public RainTaskPanes GetRainTaskPanes(Presentation Pres = null)
        {
            if (Pres == null)
                Pres = Application.ActivePresentation;
            RainTaskPanes panes = null;
            if (!taskPaneTable.TryGetValue(Pres, out panes) || panes == null)
            {
                panes = new RainTaskPanes(this, Pres);
                // The indexer is used instead of Add so that an existing key holding null is
                // overwritten rather than throwing.
                taskPaneTable[Pres] = panes;
            }
            return panes;
        }

        public void ShowVideoPreview(bool backLink = false)
        {
            RainTaskPanes panes = GetRainTaskPanes();
            if(panes != null)
                panes.ShowVideoPreview(backLink);
        }

        public void ShowVideoChooser(bool stay)
        {
            RainTaskPanes panes = GetRainTaskPanes();
            if (panes != null)
                panes.ShowVideoChooser(stay);
        }
        public void ShowMultipleChoiceOptions(RainProblem problem)
        {
            // The panes are chosen from the problem's own presentation, not the active one. The
            // cast throws InvalidCastException if the problem is not a PPTProblem.
            RainTaskPanes panes = GetRainTaskPanes(((PPTProblem)problem).Pres);
            if (panes != null)
                panes.ShowMultipleChoiceOptions(problem);
        }

        /// <summary>
        /// 解析课件页
        /// </summary>
        /// <param name="slide">待解析课件幻灯片</param>
        /// <param name="strict">严格模式，保存雨课件时应该让严格模式为真，以检查正确答案是否选择之正确性</param>
        public RainProblem ParseProblemSlide(Slide slide, bool strict)
        {
            // ProblemTable caches one problem per Slide. A cached entry is rebuilt in place, so
            // objects already holding it see the new state. A new slide goes through
            // ProblemFactory and is stored only if construction does not throw.
            RainProblem problem = null;
            if (ProblemTable.TryGetValue(slide, out problem))
            {
                problem.BuildProblem(strict);
            }
            else
            {
                problem = ProblemFactory.NewProblem(slide, strict);
                ProblemTable[slide] = problem;
            }
            // Clearing problemSession after every successful parse means the next parse error is
            // shown at once, even for the same slide within 5000 ms.
            problemSession = null;
            return problem;
        }

        /// <summary>
        /// Runs synchronously on the caller's thread. It builds (or reuses) the Lesson.Presentation
        /// for the show and assigns it to ActivePres. The uploads happen later through UploadTimer
        /// and UploadHelper's ex-cover callback.
        /// </summary>
        private void ShowPresAsync(Presentation activePresentation)
        {
            // Resetting to -1 means the first upload error of this show is reported again,
            // whatever was reported in the previous show.
            _lastErrorForUpload = -1;
            // TryGetValue writes straight into the ActivePres field. On a miss, the field is null
            // until the new object is assigned below.
            if (!SlideShowTable.TryGetValue(activePresentation, out ActivePres))
            {
                ActivePres = new Lesson.Presentation(ActiveLesson, activePresentation);
                // Width and Height come from PageSetup in points, the same units CalSizePosition
                // later scales by 96/72.
                ActivePres.Width = activePresentation.PageSetup.SlideWidth;
                ActivePres.Height = activePresentation.PageSetup.SlideHeight;
                ActivePres.Title = Utils.GetPresentationTitle(activePresentation);

                /// 逐页解析问题，并进行课件验证
                Exception exc = null;
                string userCode = RainCoursewareHelper.GetCurrentUserCode();
                // Both dictionaries are passed by ref to every CheckSlide/CheckShape call, so
                // their results build up across the whole deck rather than per slide.
                Dictionary<string, string> checkedCodes = new Dictionary<string, string>();
                Dictionary<string, RainCourseInfo> deniedCourses = new Dictionary<string, RainCourseInfo>();
                foreach (Slide slide in activePresentation.Slides)
                {
                    RainCoursewareHelper.CheckSlide(slide, userCode, ref checkedCodes, ref deniedCourses, out exc);
                    // The first verification exception stops the walk. The slide that failed is
                    // not added.
                    if (exc != null)
                        break;
                    Lesson.Slide lessonSlide = new Lesson.Slide(slide.SlideIndex);
                    // The inner catch turns a strict-parse failure into a slide with a null
                    // Problem. The outer catch keeps the slide even if assigning Cover or
                    // Thumbnail throws.
                    try
                    {
                        try
                        {
                            // Strict parsing is used because this data is uploaded. Correct
                            // answers are hidden for the duration of the show, and DoEndSlideShow
                            // shows them again.
                            lessonSlide.Problem = Globals.ThisAddIn.ParseProblemSlide(slide, true);
                            if (lessonSlide.Problem != null)
                                lessonSlide.Problem.HideCorrectAnswer();
                        }
                        catch { }
                        lessonSlide.Cover = "";
                        lessonSlide.Thumbnail = "";
                    }
                    catch { }
                    // Shapes tagged RAINCOURSEWARETIP are hidden before the show runs. A
                    // verification exception on any shape stops both loops.
                    foreach (Shape shape in slide.Shapes)
                    {
                        RainCoursewareHelper.CheckShape(shape, userCode, ref checkedCodes, ref deniedCourses, out exc);
                        if (exc != null)
                            break;
                        if (!string.IsNullOrEmpty(PPTTagUtils.GetShapeTag(shape, "RAINCOURSEWARETIP")))
                            shape.Visible = Office.MsoTriState.msoFalse;
                    }
                    if (exc != null)
                        break;
                    // Slides are added in deck order, and the method returns early on any failure.
                    // Whenever this presentation is stored, Slides[i] therefore corresponds to
                    // slide index i + 1, which RefreshProblemPad depends on.
                    ActivePres.AddSlide(lessonSlide);
                }
                // On a verification error, the method returns before the presentation is stored in
                // SlideShowTable, so the next show starts verification again from scratch.
                if (exc != null)
                {
                    Globals.ThisAddIn.ShowMessage("雨课件验证操作失败。\r" + exc.Message, null, false);
                    return;
                }
                /// 有未获授权的雨课件时退出放映
                if (deniedCourses.Count > 0)
                {
                    // The denied courses are copied into DeniedRainCoursewares for
                    // BuyRainCoursewareStart, which DoEndSlideShow calls after the show has been
                    // exited here.
                    List<RainCourseInfo> denied = new List<RainCourseInfo>();
                    foreach (KeyValuePair<string, RainCourseInfo> item in deniedCourses)
                        denied.Add(item.Value);
                    DeniedRainCoursewares = denied;
                    if (n != null && n.SlideShowWnd != null)
                        n.SlideShowWnd.View.Exit();
                    return;
                }

                ActivePres.FinalUpdated = false;
                // Both countdowns start at the slide count. UploadTimer_Tick marks the data
                // complete only when their sum reaches 0.
                ActivePres.ThumbRemain = ActivePres.CoverRemain = activePresentation.Slides.Count;
                SlideShowTable.Add(activePresentation, ActivePres);
                // Uploading is started twice: the ex-cover helper reports back through
                // DoUploadCompleted, and UploadTimer first fires after updateInterval (10000 ms by
                // default) and then repeats at that interval.
                Rain.UploadHelper.InitExCover(DoUploadCompleted);
                UploadTimer.Change(updateInterval, updateInterval);
            }
            else //激活已有课件的放映页面
            {
                // The presentation is already cached, so the answers revealed at the end of the
                // previous show are hidden again.
                foreach (var slide in ActivePres.Slides)
                {
                    if (slide.Problem != null)
                        slide.Problem.HideCorrectAnswer();
                }
                // An id greater than 0 means the server already knows this presentation, so n.p is
                // called with ResumeButton(true) and ZoomOut(true).
                if (ActivePres.PresentationID > 0)
                {
                    n.p.ResumeButton(true);
                    n.p.ZoomOut(true);
                }
                // Uploading resumes only if data is still incomplete. If the data is complete but
                // the final update was never confirmed, a single tick runs right now through
                // DoUploadCompleted.
                if (!ActivePres.DataCompleted)
                {
                    Rain.UploadHelper.InitExCover(DoUploadCompleted);
                    UploadTimer.Change(updateInterval, updateInterval);
                }
                else if (!ActivePres.FinalUpdated)
                {
                    DoUploadCompleted(null, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 异步购买雨课件
        /// </summary>
        internal void BuyRainCoursewareStart()
        {
            // Uses a helper thread that immediately Invokes back onto the add-in dispatcher. The
            // purchase dialog therefore runs on that dispatcher after the current handler returns,
            // and the helper thread waits until the dialog closes.
            if (DeniedRainCoursewares != null && DeniedRainCoursewares.Count > 0)
            {
                Thread t = new Thread(delegate()
                {
                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                    {
                        BuyRainCoursewareNow();
                    }));
                });
                t.Start();
            }
        }

        /// <summary>
        /// 购买雨课件
        /// </summary>
        internal void BuyRainCoursewareNow()
        {
            // The list is taken and then set to null before the dialog opens, so a second call
            // cannot show the same courses twice.
            if (DeniedRainCoursewares != null && DeniedRainCoursewares.Count > 0)
            {
                Rain.RainPPTNotifyForm notifyForm = new RainPPTNotifyForm();
                notifyForm.Coursewares = DeniedRainCoursewares;
                DeniedRainCoursewares = null;
                // HasForm is true only while the modal dialog is open.
                HasForm = true;
                notifyForm.ShowDialog();
                HasForm = false;
            }
        }
        
        /// <summary>
        /// Adapts the ex-cover callback to the timer callback so that one upload attempt runs
        /// immediately.
        /// </summary>
        void DoUploadCompleted(object sender, EventArgs e)
        {
            UploadTimer_Tick(null);
        }

        /// <summary>
        /// 上传课件数据
        /// </summary>
        void UploadTimer_Tick(Object state)
        {
            // The timer is stopped first so that a slow post cannot overlap the next tick. It is
            // restarted at the end only while the data is still incomplete.
            UploadTimer.Change(Timeout.Infinite, Timeout.Infinite);
            bool updateSucceed = false;
            if (ActivePres != null)
            {
                // With both counters at 0, for example 20 covers and 20 thumbnails all done, this
                // upload is marked as the complete one.
                if (ActivePres.CoverRemain + ActivePres.ThumbRemain == 0)
                    ActivePres.DataCompleted = true;
                try
                {
                    // A null or non-positive PresentationID means the server has not created the
                    // presentation yet, so new_presentation is retried on each tick until it
                    // succeeds.
                    if (ActivePres.PresentationID == null || ActivePres.PresentationID < 1)
                    {
                        /// 如果新建不成功，就不置为空，等待下次触发，直到成功为止
                        updateSucceed = NewPresentation();
                    }
                    else
                    {
                        updateSucceed = UpdatePresentation();
                    }
                }
                catch { }
            }
            // A failed post undoes the completion mark. For example, counters at 0 set
            // DataCompleted to true, the post then fails, DataCompleted goes back to false, and
            // the timer below restarts so that a later tick retries.
            if (!updateSucceed && ActivePres != null)
                ActivePres.DataCompleted = false;
            if (ActivePres == null)
            {
                UploadHelper.StopExCover();
            }
            else if (!ActivePres.DataCompleted)
            {
                // The ex-cover helper is restarted only when it has stopped and covers or
                // thumbnails are still outstanding.
                if(!UploadHelper.IsExCoverAlive() && (ActivePres.CoverRemain + ActivePres.ThumbRemain > 0))
                {
                    UploadHelper.InitExCover(DoUploadCompleted);
                }
                // Once a tick succeeds with complete data, this restart is skipped and the timer
                // stays stopped.
                UploadTimer.Change(updateInterval, updateInterval);
            }
        }

        //更新课件
        bool UpdatePresentation()
        {
            // Posts the whole ActivePres to update_presentation and announces success over the
            // websocket with the current dtafinished flag. FinalUpdated becomes true only after a
            // successful post that carried DataCompleted.
            bool updateSucceed = false;
            if (ActivePres != null && ActivePres.PresentationID > 0)
            {
                CallRet postRet = Utils.PostJSON("/api/update_presentation", ActivePres, 0, 0);
                if (postRet.OK)
                {
                    try
                    {
                        NewPresentationRet ret = new NewPresentationRet();
                        JsonConvert.PopulateObject(postRet.Response, ret);
                        if (ret.OK)
                        {
                            // _lastErrorForUpload uses -1 for no error, -2 for an unreadable
                            // reply, -3 for a failed request, and otherwise the server's status.
                            // Each kind of error is reported once, and success resets the value so
                            // the next failure is shown again.
                            _lastErrorForUpload = -1;
                            ActivePres.PresentationID = ret.PresentationID;
                            RainMessager.WSSend(new
                            {
                                hdr = "presentationupdated",
                                lessonid = ActiveLesson.ID,
                                presentationid = ActivePres.PresentationID,
                                dtafinished = ActivePres.DataCompleted
                            });
                            updateSucceed = true;
                            if (ActivePres.DataCompleted)
                                ActivePres.FinalUpdated = true;
                        }
                        else if (_lastErrorForUpload < 0)
                        {
                            // A server rejection is shown only while the stored value is negative.
                            // Storing ret.Status then keeps later rejections silent for as long as
                            // that status is not negative.
                            _lastErrorForUpload = ret.Status;
                            global::Rain.Globals.ThisAddIn.ShowMessage(ret.Msg, null, false);
                        }
                    }
                    catch
                    {
                        // Reaching this catch means the reply failed to parse or was not of the
                        // expected shape. The retry notice is shown once per run of such failures.
                        if (_lastErrorForUpload != -2)
                        {
                            _lastErrorForUpload = -2;
                            global::Rain.Globals.ThisAddIn.ShowMessage("操作失败，系统将自动重试，请稍后", null, false);
                        }
                    }
                }
                else if (_lastErrorForUpload != -3)
                {
                    _lastErrorForUpload = -3;
                    global::Rain.Globals.ThisAddIn.ShowMessage("上传幻灯片失败，正在重试，请确保网络连接通畅", null, false);
                }
            }
            return updateSucceed;
        }

        /// <summary>
        /// 创建新的presentation
        /// </summary>
        /// <returns></returns>
        bool NewPresentation()
        {
            // Creates the presentation on the server and copies the returned ids back into each
            // slide by list position. The response must list at least as many SlidesID entries as
            // there are slides.
            bool updateSucceed = false;
            if (ActivePres != null)
            {
                CallRet postRet = Utils.PostJSON("/api/new_presentation", ActivePres, 0, 0);
                if (postRet.OK)
                {
                    try
                    {
                        NewPresentationRet ret = new NewPresentationRet();
                        JsonConvert.PopulateObject(postRet.Response, ret);
                        if (ret.OK)
                        {
                            _lastErrorForUpload = -1;
                            ActivePres.PresentationID = ret.PresentationID;
                            for (int i = 0; i < ActivePres.Slides.Count; ++i)
                            {
                                // An entry containing ':' carries both a slide id and a problem
                                // id. For "12:3-45", SlideID becomes 12 (the text before ':') and
                                // ProblemID becomes 45 (the text after the first '-'). An entry
                                // without ':', such as "12", sets only SlideID.
                                if(ret.SlidesID[i].Contains(":"))
                                {
                                    ActivePres.Slides[i].SlideID = Convert.ToInt32(ret.SlidesID[i].Substring(0, ret.SlidesID[i].IndexOf(":")));
                                    ActivePres.Slides[i].Problem.ProblemID = Convert.ToInt32(ret.SlidesID[i].Substring(ret.SlidesID[i].IndexOf("-")+1));
                                }
                                else
                                    ActivePres.Slides[i].SlideID = Convert.ToInt32(ret.SlidesID[i]);
                            }
                            RainMessager.WSSend(new
                            {
                                hdr = "presentationcreated",
                                lessonid = ActiveLesson.ID,
                                presentationid = ActivePres.PresentationID,
                                dtafinished = ActivePres.DataCompleted
                            });
                            // The change to n.p is marshalled onto n's dispatcher, because this
                            // method runs wherever UploadTimer_Tick was invoked.
                            n.Dispatcher.Invoke(new Action(() => { n.p.ResumeButton(false); }));
                            updateSucceed = true;
                            if (ActivePres.DataCompleted)
                                ActivePres.FinalUpdated = true;
                        }
                        else if (_lastErrorForUpload < 0)
                        {
                            _lastErrorForUpload = ret.Status;
                            global::Rain.Globals.ThisAddIn.ShowMessage(ret.Msg, null, false);
                        }
                    }
                    catch
                    {
                        if (_lastErrorForUpload != -2)
                        {
                            _lastErrorForUpload = -2;
                            global::Rain.Globals.ThisAddIn.ShowMessage("操作失败，系统将自动重试，请稍后", null, false);
                        }
                    }
                }
                else if (_lastErrorForUpload != -3)
                {
                    _lastErrorForUpload = -3;
                    global::Rain.Globals.ThisAddIn.ShowMessage("上传幻灯片失败，正在重试，请确保网络连接通畅", null, false);
                }
            }
            return updateSucceed;
        }

        /// <summary>
        /// The overlay is only set up when a user is logged in and a lesson is active. Without
        /// both, the show runs as a plain show with nothing attached.
        /// </summary>
        void DoBeginSlideShow(SlideShowWindow wnd)
        {
            //课件验证，如果未登录，不能放映。
            if (IsLogin && _lesson != null)
            {
                // A show on a Final presentation is exited immediately, and the same notice as
                // ShowPresentation is shown.
                if (wnd.Presentation.Final)
                {
                    wnd.View.Exit();
                    System.Windows.Forms.MessageBox.Show(
                        "当前幻灯片已被保护，无法放映。\r请点击上方『仍然编辑』取消保护。 ",
                        "提示",
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Asterisk
                    );
                    return;
                }
                
                if (n != null)
                {
                    n.Dispatcher.Invoke(new Action(() => 
                    {
                        //放映开始时总是置n.ActivePageIndex为0，即手写涂鸦；
                        //因为放映结束时并未关闭弹出的各个窗口，下一次放映时各种位置参数无法提前知道
                        if (n.Content != n.p)
                        {
                            n.Content = n.p;
                            n.ActivePageIndex = 0;
                        }
                    }));
                    // LastPointerType is reset at the start of each show.
                    n.LastPointerType = null;
                }

                // CalSizePosition must run before the assignments below, because n, msgWin and
                // msgForm are all sized from the aWidth/aHeight/aLeft/aTop values it computes.
                CalSizePosition(wnd);
                // Both n and n.p keep the show window. DoEndSlideShow tests n.p.SlideShowWnd to
                // decide whether to run its teardown.
                n.SlideShowWnd = wnd;
                n.p.SlideShowWnd = wnd;
                n.Width = aWidth;
                n.Height = aHeight;
                n.Left = aLeft;
                n.Top = aTop;
                msgWin.Width = aWidth;
                msgWin.Height = aHeight;
                msgWin.Left = aLeft;
                msgWin.Top = aTop;

                msgForm.Width = aWidth;
                msgForm.Height = aHeight;
                msgForm.Left = aLeft;
                msgForm.Top = aTop;
                // In SharedVersion, TryGetValue also sets ActivePres. A miss (null) shows page 5
                // after n.sv.Init, instead of starting the lesson.
                n.ShowPointerForRainPad();

                // 显示互动窗口
                if (SharedVersion)
                {
                    // 共享版执行到这里时，仍不知道此课件是否上传成功且从服务器获取到了课件ID
                    if (!SlideShowTable.TryGetValue(wnd.Presentation, out ActivePres))
                    {
                        n.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                n.sv.Init(aWidth, aHeight);
                                n.ShowWin(5);
                                n.Show();
                                n.Activate();
                            }
                            catch { }
                        }));
                    }
                    else
                        StartRainLesson(wnd);
                }
                else
                {
                    // The non-shared path always starts the lesson here.
                    StartRainLesson(wnd);
                }
            }
        }
        
        public void StartRainLesson(SlideShowWindow wnd)
        {
            // The order matters. The pad is laid out and shown, then ShowPresAsync builds or
            // resumes the upload, then the show jumps to gotoIndex, and only then do participant
            // updates and the first CalledList page start.
            n.p.AdjustComponent(n.Width, n.Height);
            ShowRainPad();
            ShowPresAsync(wnd.Presentation);
            // gotoIndex 1 means the show stays on the first slide. For example, with slide 7
            // selected before the show, GotoSlide(7) runs and the show window and n are then
            // re-activated.
            if (gotoIndex > 1)
            {
                wnd.View.GotoSlide(gotoIndex, Office.MsoTriState.msoTrue);
                n.SlideShowWnd.Activate();
                n.Activate();
            }
            Participations.StartUpdateList();
            // Requests page 0 of the called list, using CalledListPageSize entries and a fresh
            // message id.
            SignInList.CalledList(Globals.ThisAddIn.ActiveLesson.ID, RainProtocol.NewMsgID(), 0, SignInList.CalledListPageSize);
        }

        private void ShowRainPad()
        {
            try
            {
                // IsSlideShow is set before anything that can throw, so SetMsgNetLocation uses the
                // show geometry even if a later step fails.
                IsSlideShow = true;
                n.ShowWin(0);
                n.p.Visibility = Visibility.Visible;
                n.Show();
                n.Activate();
                n.p.SelectDefaultButton();
                // Exceptions are swallowed, so a pad failure never stops the show.
                n.p.DownloadAndShowQRCode();
            }
            catch { }
        }

        /// <summary>
        /// Returns n.ActivePageIndex, or -1 when there is no n. TurnOnDanmu compares the result
        /// with 3.
        /// </summary>
        public int GetNWinPage()
        {
            if (n != null)
            {
                return n.ActivePageIndex;
            }
            return -1;
        }

        void CalSizePosition(SlideShowWindow wnd)
        {
            //计算窗口大小和位置
            aWidth = wnd.Presentation.PageSetup.SlideWidth * wnd.View.Zoom / 100.0f * 96 / 72;
            aHeight = wnd.Presentation.PageSetup.SlideHeight * wnd.View.Zoom / 100.0f * 96 / 72;
            aLeft = wnd.Left * 96 / 72 + (wnd.Width * 96 / 72 - aWidth) / 2;
            aTop = wnd.Top * 96 / 72 + (wnd.Height * 96 / 72 - aHeight) / 2;
        }

        internal double GetScale(SlideShowWindow wnd)
        {
            // Pixels per layout point. For example, aHeight 720 over a layout 540 points high
            // gives about 1.333.
            return aHeight / wnd.View.Slide.CustomLayout.Height;
        }

        public bool ShowMessage(string msg, string btnText, bool showOK)
        {
            // Shows the message only while the show overlay is up, meaning msgWin exists, a
            // presentation is active and n is visible. The return value tells the caller whether
            // anything was shown.
            if (msgWin != null && ActivePres != null && n != null && n.Visibility == Visibility.Visible)
            {
                // Invoke is synchronous, so the message is already set when this method returns
                // true.
                msgWin.Dispatcher.Invoke(new Action(() => 
                {
                    msgWin.SetMessage(msg, btnText, showOK);
                }));
                return true;
            }
            return false;
        }

        public void HideMessage()
        {
            // Uses the same guard as ShowMessage, so nothing is hidden when the overlay is not
            // visible.
            if (msgWin != null && ActivePres != null && n != null && n.Visibility == Visibility.Visible)
            {
                msgWin.Dispatcher.Invoke(new Action(() =>
                {
                    msgWin.Hide();
                }));
            }
        }

        public void ShowMsgForm(string msg, string btnTxt)
        {
            // Runs on the add-in dispatcher, and the null check is done inside the delegate, so
            // calls from any thread are marshalled before msgForm is touched.
            Dispatcher.Invoke(new System.Windows.Forms.MethodInvoker(() =>
            {
                if (msgForm != null)
                    msgForm.SetMessage(msg, btnTxt);
            }));
        }

        public void HideMsgForm()
        {
            Dispatcher.Invoke(new MethodInvoker(() =>
            {
                if (msgForm != null)
                    msgForm.Hide();
            }));
        }
        //课堂习题框的选择按钮事件处理函数（关闭消息框）
        public void MsgWinClick(System.Object obj)
        {
            HideMessage();
        }

        public void MsgNetWinClick(System.Object obj)
        {
            // The form is hidden before Reconnect is called, so the notice goes away even if
            // reconnecting takes time or fails.
            HideMsgForm();
            Globals.ThisAddIn.RainMessager.Reconnect();
        }

        void DoEndSlideShow(Presentation pres)
        {
            /// 如果是IsSlideShow为假，说明退出的这个是WPS，而不是PPT，而WPS退出雨课件不能这样退出
            /// 当WPS启动时第一次进入放映，会调用BeginShow函数，于是会置wn.p.SlideShowWnd和wn.SlideShowWnd不为空
            /// 所以还不能保证WPS退出此函数会被调用（如果置wn.p.SlideShowWnd和wn.SlideShowWnd不为空之操作在ShowRainPad函数中的话）
            /// EndShow函数只对PPT负责。
            if (n != null && n.p.SlideShowWnd != null)
            {
                // Teardown order: restore the answers hidden for the show, stop UploadTimer, the
                // ex-cover helper and the slide timer, clear the window references so the next end
                // event skips this block, hide the overlays, then notify the server and offer any
                // denied coursewares for purchase.
                IsSlideShow = false;
                if (ActivePres != null)
                foreach (var slide in ActivePres.Slides)
                {
                    if (slide.Problem != null)
                        slide.Problem.ShowCorrectAnswer();
                }
                UploadTimer.Change(Timeout.Infinite, Timeout.Infinite);
                UploadHelper.StopExCover();
                if (timer != null)
                    timer.Change(Timeout.Infinite, Timeout.Infinite);
                // sliceSend is set to true so that DoNextClick stops re-arming the slide timer
                // after the show.
                sliceSend = true;
                n.p.SlideShowWnd = null;
                n.p.IsActive = false;
                n.SlideShowWnd = null;
                n.Hide();
                msgWin.Hide();

                EndPresentation();
                BuyRainCoursewareStart();
            }
        }
        private void Timer_Tick(System.Object sender)
        {
            // The timer is one-shot in effect, because it stops itself before sending.
            timer.Change(Timeout.Infinite, Timeout.Infinite);

            // 如果只有功能动画没有在课件上翻页则取消计时器
            if(CurrentSlideIndex == 0)
                return;
            // The resend needs a lesson and a server-assigned presentation id. Without them the
            // tick does nothing, and sliceSend stays false.
            if (IsLogin && ActiveLesson != null && ActivePres != null && ActivePres.PresentationID != null && ActivePres.PresentationID > 0)
            {
                RainMessager.WSSend(new
                {
                    hdr = "slidenav",
                    lessonid = ActiveLesson.ID,
                    presentationid = ActivePres.PresentationID,
                    slideindex = CurrentSlideIndex,
                    slideid = CurrentSlideID,
                    firstload = false
                });
                // After the delayed "slidenav" with firstload false has been sent, sliceSend turns
                // true, so further clicks on this slide do not send it again.
                sliceSend = true;
            }
        }
        void DoNextClick(SlideShowWindow wnd, global::Microsoft.Office.Interop.PowerPoint.Effect nEff)
        {
            // Each click restarts the 3600 ms delay while a resend is pending. For example, clicks
            // at 0 s and 2 s give a single send at about 5.6 s.
            timer.Change(Timeout.Infinite, Timeout.Infinite);
            if (!sliceSend)
            {
                timer.Change(3600, 3600);
            }
        }
        internal void DoNextSlideSlideShow(SlideShowWindow wnd)
        {
            // 课堂习题
            if (IsLogin && ActiveLesson != null && ActivePres != null && ActivePres.PresentationID != null && ActivePres.PresentationID > 0)
            {
                // On a slide change, the current index and id are recorded first, because the
                // "slidenav" sent next, RefreshProblemPad and Timer_Tick all read them.
                CurrentSlideIndex = wnd.View.Slide.SlideIndex;
                CurrentSlideID = wnd.View.Slide.SlideID;
                RainMessager.WSSend(new
                {
                    hdr = "slidenav",
                    lessonid = ActiveLesson.ID,
                    presentationid = ActivePres.PresentationID,
                    slideindex = CurrentSlideIndex,
                    slideid = CurrentSlideID,
                    firstload = true
                });

                RefreshProblemPad(wnd);

                // When n.p is not active, the delayed resend is armed and sliceSend is cleared, so
                // later animation clicks on this slide push the resend back.
                if (!n.p.IsActive)
                {
                    timer.Change(3600, 3600);
                    sliceSend = false;
                }
            }
        }

        internal void RefreshProblemPad(SlideShowWindow wnd)  //课堂习题
        {
            Lesson.Slide pro = null;
            // CurrentSlideIndex is 1-based and the slide list is 0-based, so slide 3 reads
            // Slides[2]. An index of 0 or one past the end leaves pro null.
            if (CurrentSlideIndex > 0 && CurrentSlideIndex <= ActivePres.Slides.Count)
            {
                pro = ActivePres.Slides[CurrentSlideIndex - 1];
            }
            if (pro != null && pro.Problem != null && pro.Problem.Submit != null)
            {
                // The Submit rectangle is stored in layout points and scaled to overlay pixels.
                // For example, Left 100 with scale 1.333 becomes about 133.3.
                double scale = aHeight / wnd.View.Slide.CustomLayout.Height;
                n.dc.SetBtnPosition(pro.Problem.Submit.Left * scale, pro.Problem.Submit.Top * scale, pro.Problem.Submit.Width * scale, pro.Problem.Submit.Height * scale, pro);
                n.ShowTimeLimit();
            }
            else
            {
                // Slides without a problem, or without a Submit area, hide both the button and the
                // time limit.
                n.dc.SetBtnVisible(false);
                n.HideTimeLimit();
            }
            // When n.p is not active, page 3 is shown on n's dispatcher.
            if (!n.p.IsActive)
            {
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.ShowWin(3);
                    n.Show();
                }));
            }
        }

        /// <summary>
        /// Called when a presentation is added. It ensures a panes entry and a selection entry
        /// exist, hides the first RAINCOURSEWARETIP shape on each slide tagged METADATA, and opens
        /// the help deck if one was requested.
        /// </summary>
        void DoNewPresentation(Presentation Pres)
        {
            RainTaskPanes panes = null;
            if (!taskPaneTable.TryGetValue(Pres, out panes) || panes == null)
            {
                taskPaneTable[Pres] = new RainTaskPanes(this, Pres);
            }
            // The entry starts as null, so DoWindowSelectionChange can read it without a
            // KeyNotFoundException.
            if (!selectedShapeTable.ContainsKey(Pres))
                selectedShapeTable.Add(Pres, null);
            /// 课件验证
            try
            {
                foreach (Slide slide in Pres.Slides)
                {
                    if (!string.IsNullOrEmpty(PPTTagUtils.GetSlideTag(slide, "METADATA")))
                    {
                        foreach (Shape item in slide.Shapes)
                        {
                            if (!string.IsNullOrEmpty(PPTTagUtils.GetShapeTag(item, "RAINCOURSEWARETIP")))
                            {
                                item.Visible = Office.MsoTriState.msoFalse;
                                // Only the first tip shape on each slide is hidden. ShowPresAsync
                                // hides every tagged shape when a show starts.
                                break;
                            }
                        }
                    }
                }
            }
            catch { }
            // The help request is used up here. If the new presentation is the temp help copy
            // itself, it is only recorded as HelpPres, so it is not opened a second time.
            if (NeedOpenHelpAfterNextPres)
            {
                NeedOpenHelpAfterNextPres = false;
                if (!IsHelpPres(Pres, Path.Combine(Path.GetTempPath(), "雨课堂操作说明V2.0.pptx")))
                   OpenHelpPres();
                else
                    HelpPres = Pres;
            }
        }

        /// <summary>
        /// Performs the same cleanup as DoPresentationClose: panes are removed and destroyed, the
        /// selection entry is dropped, and HelpPres is cleared if it matches.
        /// </summary>
        void DoByePresentation(Presentation Pres)
        {
            RainTaskPanes panes = null;
            if (taskPaneTable.TryGetValue(Pres, out panes))
            {
                taskPaneTable.Remove(Pres);
                if (panes != null)
                    panes.DestroyTaskPanes();
            }
            if (selectedShapeTable.ContainsKey(Pres))
            {
                selectedShapeTable.Remove(Pres);
            }
            if (HelpPres == Pres)
                HelpPres = null;
        }

        void DoWindowActivate(Presentation Pres, DocumentWindow Wn)
        {
            // workaround of CTP and BETA
            if (AppVersion == ApplicationVersion.WPP || AppVersion < ApplicationVersion.PowerPoint2010)
            {
                // On WPP and on hosts older than 2010, activating a window hides the panes that
                // belong to every other presentation.
                foreach (KeyValuePair<Presentation, RainTaskPanes> item in taskPaneTable)
                {
                    if (item.Key != Pres)
                        item.Value.HideAllPanes();
                }
            }
        }

        void DoWindowSelectionChange(Selection Sel)
        {
            try
            {
            // The whole handler sits inside try/catch, so COM errors from selection or view access
            // never escape the event.
            Presentation presentation = Application.ActivePresentation;
            Shape lastSelectedShape = null;
            if (selectedShapeTable.ContainsKey(presentation))
            {
                // The remembered shape is used to skip reprocessing when the same single shape is
                // selected again.
                lastSelectedShape = selectedShapeTable[presentation];
            }
            else
            {
                selectedShapeTable[presentation] = null;
            }
            switch (Sel.Type)
            {
                case PpSelectionType.ppSelectionShapes:
                case PpSelectionType.ppSelectionText:
                    ShapeRange shapeRange = Sel.ShapeRange;
                    Shape selectedShape = null;
                    // Only a single-shape selection counts. Selecting several shapes leaves
                    // selectedShape null, and nothing is processed.
                    if (shapeRange.Count == 1)
                    {
                        // The ShapeRange is enumerated to take its only item. The loop assigns
                        // once when Count is 1.
                        foreach (object shape in shapeRange)
                        {
                            selectedShape = (Shape)shape;
                        }
                    }
                    // This is a reference comparison. Reprocessing happens only when it reports a
                    // different shape.
                    if (selectedShape != null && lastSelectedShape != selectedShape)
                    {
                        selectedShapeTable[presentation] = selectedShape;
                        processSelectedShape(selectedShape, lastSelectedShape, Sel);
                    }
                    break;
                case PpSelectionType.ppSelectionNone:
                    // Clearing the selection forgets the shape. The no-shape path still runs, so
                    // an open options pane follows the current slide.
                    if (lastSelectedShape != null)
                    {
                        selectedShapeTable[presentation] = null;
                    }
                    processSelectedShape(null, lastSelectedShape, Sel);
                    break;
            }
            // gotoIndex follows a slide selection directly, or otherwise the slide of the
            // remembered shape, so ShowPresentation starts the show there.
            if (Sel.Type == PpSelectionType.ppSelectionSlides)
            {
                gotoIndex = Sel.SlideRange.SlideIndex;
            }
            else if (selectedShapeTable[presentation] != null)
            {
                try
                {
                    //视图不为普通视图会抛异常
                    Slide s = GetCurrentSlide(selectedShapeTable[presentation]);
                    if (s != null)
                        gotoIndex = s.SlideIndex;
                }
                catch { }
            }
            }
            catch { }
        }

        void DoSlideSelectionChanged(SlideRange SldRange)
        {
            try
            {
                // Like DoWindowSelectionChange, the remembered shape is forgotten whenever the
                // slide selection changes.
                Presentation presentation = Application.ActivePresentation;
                Shape lastSelectedShape = null;
                if (selectedShapeTable.ContainsKey(presentation))
                {
                    lastSelectedShape = selectedShapeTable[presentation];
                }
                else
                {
                    selectedShapeTable[presentation] = null;
                }

                if (lastSelectedShape != null)
                    selectedShapeTable[presentation] = null;
                // gotoIndex doubles as the last slide handled here. Reselecting the same slide, or
                // an empty range, skips the no-shape processing.
                if (SldRange.Count > 0 && SldRange.SlideIndex > 0 && gotoIndex != SldRange.SlideIndex)
                {
                    gotoIndex = SldRange.SlideIndex;
                    processSelectedShape(null, lastSelectedShape, Application.ActiveWindow.Selection);
                }
            }
            catch { }
        }

        public void EndPresentation()
        {
            // Does nothing unless the presentation has a PresentationID.
            if (ActivePres != null && ActivePres.PresentationID != null)
            {
                // The network work runs on a new thread, and its outcome is shown on the add-in
                // dispatcher. ActivePres and ActiveUser are read when the thread runs, not when it
                // is queued.
                Thread postThread = new Thread(delegate()
                {
                    RainMessager.WSSend(new
                    {
                        hdr = "showfinished",
                        lessonid = ActiveLesson.ID,
                        presentationid = ActivePres.PresentationID,
                        title = ActivePres.Title
                    });
                    CallRet postRet = Utils.PostJSON(
                        "/api/end_presentation",
                        new
                        {
                            userid = ActiveUser.UserID,
                            auth = ActiveUser.Auth,
                            version = "1.0",
                            presentationid = ActivePres.PresentationID,
                            title = ActivePres.Title
                        },
                        0, 0);
                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                    {
                        if (postRet.OK)
                        {
                            try
                            {
                                RainRet ret = new RainRet();
                                JsonConvert.PopulateObject(postRet.Response, ret);
                                if (ret.OK)
                                {
                                    // ActivePres is cleared only after the server confirms. If the
                                    // server rejects the call or it fails, ActivePres stays set
                                    // and an error box is shown.
                                    ActivePres = null;
                                }
                                else
                                {
                                    System.Windows.Forms.MessageBox.Show(ret.Msg, "错误",
                                        System.Windows.Forms.MessageBoxButtons.OK,
                                        System.Windows.Forms.MessageBoxIcon.Error);
                                }
                            }
                            catch
                            {
                                System.Windows.Forms.MessageBox.Show("操作失败，请重试", "错误",
                                    System.Windows.Forms.MessageBoxButtons.OK,
                                    System.Windows.Forms.MessageBoxIcon.Error);
                            }
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show(
                                "网络连接失败，请检查网络连接后重试", "错误",
                                    System.Windows.Forms.MessageBoxButtons.OK,
                                    System.Windows.Forms.MessageBoxIcon.Error);
                        }
                    }));
                });
                postThread.Start();
            }
        }

        /// <summary>
        /// With quiet set, local lesson data is cleared first, the end_lesson post is sent, and its
        /// reply is ignored. Otherwise, local data is cleared only after the server returns OK. UI
        /// work always goes through Dispatcher.Invoke because this usually runs on a worker thread.
        /// </summary>
        public void EndLessonNow(bool quiet, int userid, string auth, int lessonid)
        {
            if (quiet)
            {
                Globals.ThisAddIn.Dispatcher.Invoke(new Action(()=> 
                {
                    ClearLessonData();
                    Globals.Ribbons.RainRibbon.SwitchLessonBtn();
                }));
            }
            CallRet postRet = Utils.PostJSON(
                "/api/end_lesson",
                new
                {
                    userid = userid,
                    auth = auth,
                    version = "1.0",
                    id = lessonid
                },
                0, 0);
            // In quiet mode the method returns here and never looks at the response.
            if (quiet)
            {
                return;
            }
            if (postRet.OK)
            {
                try
                {
                    RainRet ret = new RainRet();
                    JsonConvert.PopulateObject(postRet.Response, ret);
                    if (ret.OK)
                    {
                        Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                            {
                                ClearLessonData();
                                Globals.Ribbons.RainRibbon.SwitchLessonBtn();
                            }));
                    }
                    else
                    {
                        Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                            {
                                System.Windows.Forms.MessageBox.Show(ret.Msg, "错误",
                                    System.Windows.Forms.MessageBoxButtons.OK,
                                    System.Windows.Forms.MessageBoxIcon.Error);
                            }));
                    }
                }
                catch
                {
                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                            {
                                System.Windows.Forms.MessageBox.Show("操作失败，请重试", "错误",
                                    System.Windows.Forms.MessageBoxButtons.OK,
                                    System.Windows.Forms.MessageBoxIcon.Error);
                            }));
                }
            }
            else
            {
                Globals.ThisAddIn.Dispatcher.Invoke(new Action(() => 
                    {
                        System.Windows.Forms.MessageBox.Show(
                            "与服务器通信失败，请检查网络连接后重试。", "错误",
                                System.Windows.Forms.MessageBoxButtons.OK,
                                System.Windows.Forms.MessageBoxIcon.Error);
                    }));
            }
        }

        /// <summary>
        /// 清除课堂数据
        /// </summary>
        internal void ClearLessonData()
        {
            // Assigning null runs the ActiveLesson setter, which closes n and sets
            // Participations.LessonID to 0 before the show and problem caches are emptied.
            ActiveLesson = null;
            ClearSlideShowTableData();
            ProblemTable.Clear();
        }

        /// <summary>
        /// Only posts end_lesson. It leaves local data untouched and ignores both quiet and the
        /// response.
        /// </summary>
        private void EndLessonNowByID(bool quiet, int userid, string auth, int lessonid)
        {
            CallRet postRet = Utils.PostJSON(
               "/api/end_lesson",
               new
               {
                   userid = userid,
                   auth = auth,
                   version = "1.0",
                   id = lessonid
               },
               0, 0);
        }

        public void EndLesson(bool quiet, int userid, string auth, int lessonid)
        {
            // Fire-and-forget: the caller does not wait, and errors are reported, if at all,
            // through the dispatcher dialogs inside EndLessonNow.
            Thread t = new Thread(delegate()
            {
                EndLessonNow(quiet, userid, auth, lessonid);
            });
            t.Start();
        }

        public void EndLessonByID(bool quiet, int userid, string auth, int lessonid)
        {
            Thread t = new Thread(delegate()
            {
                EndLessonNowByID(quiet, userid, auth, lessonid);
            });
            t.Start();
        }

        /// <summary>
        /// 是否已登录
        /// </summary>
        public bool IsLogin
        {
            // Reads _user directly, so callers need _user to be set.
            get { return _user.IsLogined; }
        }

        #region Event Implement
        public void ShowLogin(bool isSwitch)
        {
            // The op code is 102 for switching user and 101 for a first login. The id returned by
            // the first Log call is passed to the closing Log call, which records success or
            // failure.
            int opCode = isSwitch ? 102 : 101;
            int lid = Logs.BehaviorLogManager.Log(-1, opCode, DateTime.UtcNow, null, null);
            try
            {
                Application.ActiveWindow.Activate(); 
            } catch { }
            // LoginDialog is non-null only while this dialog is open. The ShowQRCode(string...)
            // and Login* forwarders below depend on that.
            LoginDialog = new Rain.Login.QRLoginForm();
            //由于QRLoginForm有跟雨课堂客户端交互的功能，所以登录过程中关闭客户端时应先关闭登录窗口，否则，如果直接退出PPT会引起异常。
            HasForm = true;
            LoginDialog.ShowDialog();
            HasForm = false;
            // The steps after a successful login are: sync server time, reconcile ongoing lessons,
            // send the websocket "hello", then possibly show the update dialog.
            if (LoginDialog.LoginSucceeded)
            {
                try
                {
                    Utils.GetServerDateTime();
                }
                catch { }
                try
                {
                    //登录成功后如果有正在授课信息，确认是否恢复授课
                    if (Globals.ThisAddIn.ActiveUser.User_On_Lessons != null && Globals.ThisAddIn.ActiveUser.User_On_Lessons.Count > 0)
                    {
                        // No prompt appears when the local lesson already matches the first
                        // ongoing lesson on the server. Any other ongoing lesson clears local data
                        // and asks whether to resume.
                        if (!(Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID > 0 && Globals.ThisAddIn.ActiveLesson.ID == Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].ID))
                        {
                            //清空本地数据
                            Globals.ThisAddIn.ClearLessonData();
                            Globals.Ribbons.RainRibbon.SwitchLessonBtn();
                            string startTime = Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].Start;
                            DateTime startDTime;
                            // If the start time cannot be parsed, the raw string from the server
                            // appears in the prompt.
                            if (DateTime.TryParse(startTime, out startDTime))
                                startTime = startDTime.ToString("M月dd日HH:mm");
                            if (MessageBox.Show(string.Format("您于{0}开启了{1}课程，是否恢复授课？", startTime, Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].Title), "提示",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                            {
                                // Assigning the lesson builds a new n through the setter. The
                                // caches are then cleared and the danmu list is fetched for the
                                // resumed lesson.
                                Globals.ThisAddIn.ActiveLesson = new RainLesson(Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].Title, Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].ID, Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].Classroom_ID, Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].QR_Code,
                                    Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].Invite_Code, Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].QR_Code_Text);
                                Globals.ThisAddIn.ClearSlideShowTableData();
                                Globals.ThisAddIn.ProblemTable.Clear();
                                Globals.Ribbons.RainRibbon.SwitchLessonBtn();
                                Globals.ThisAddIn.ActiveLesson.DM.GetDanmuList();
                            }
                            else {
                                // Declining ends that ongoing lesson on the server in the
                                // background and leaves local data cleared.
                                Globals.ThisAddIn.EndLessonByID(true, Globals.ThisAddIn.ActiveUser.UserID, Globals.ThisAddIn.ActiveUser.Auth, Globals.ThisAddIn.ActiveUser.User_On_Lessons[0].ID);
                            }
                        }
                            
                    }
                    //没有正在授课信息，但有保存在本地的授课信息，清除
                    else if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID > 0)
                    {
                            // The server reports no ongoing lesson but a local one exists, so
                            // local data is cleared.
                            Globals.ThisAddIn.ClearLessonData();
                            Globals.Ribbons.RainRibbon.SwitchLessonBtn();
                    }
                }
                catch { }
                finally
                {
                    // The list of ongoing lessons is emptied in all cases, so a later login cannot
                    // act on stale entries.
                    if (Globals.ThisAddIn.ActiveUser.User_On_Lessons != null)
                        Globals.ThisAddIn.ActiveUser.User_On_Lessons.Clear();   //授课信息使用后清空
                }
                try
                {
                    // The "hello" carries the lesson id only when a lesson is active. It also
                    // carries ppid, slidenum and slideid when ActivePres has a server id, so the
                    // server can restore the current slide.
                    if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID > 0)
                    {
                        // 当授课课件结束了，清空了ActivePres，即使有了授课课件，也不能当做当前授课课件
                        if (Globals.ThisAddIn.ActivePres != null && Globals.ThisAddIn.ActivePres.PresentationID != null && Globals.ThisAddIn.ActivePres.PresentationID > 0)
                            Globals.ThisAddIn.RainMessager.WSSend(new
                            {
                                hdr = "hello",
                                type = "addin",
                                userid = Globals.ThisAddIn.ActiveUser.UserID,
                                auth = Globals.ThisAddIn.ActiveUser.Auth,
                                version = "1.0",
                                lessonid = Globals.ThisAddIn.ActiveLesson.ID,
                                status = Globals.ThisAddIn.GetStatusCode("call"),
                                ppid = Globals.ThisAddIn.ActivePres.PresentationID,
                                slidenum = Globals.ThisAddIn.CurrentSlideIndex,
                                slideid = Globals.ThisAddIn.CurrentSlideID
                            });
                        else
                            Globals.ThisAddIn.RainMessager.WSSend(new
                            {
                                hdr = "hello",
                                type = "addin",
                                userid = Globals.ThisAddIn.ActiveUser.UserID,
                                auth = Globals.ThisAddIn.ActiveUser.Auth,
                                version = "1.0",
                                lessonid = Globals.ThisAddIn.ActiveLesson.ID,
                                status = Globals.ThisAddIn.GetStatusCode("call")
                            });

                        // 只有授课课堂已经开启的时候才发送 CalledListReq
                        SignInList.CalledList(Globals.ThisAddIn.ActiveLesson.ID, RainProtocol.NewMsgID(), 0, SignInList.CalledListPageSize);
                    }
                    else
                        Globals.ThisAddIn.RainMessager.WSSend(new
                        {
                            hdr = "hello",
                            type = "addin",
                            userid = Globals.ThisAddIn.ActiveUser.UserID,
                            auth = Globals.ThisAddIn.ActiveUser.Auth,
                            version = "1.0"
                        });
                    // 用于统计
                    Logs.BehaviorLogManager.Log(lid, opCode, null, DateTime.UtcNow, true);
                }
                catch
                {
                    // Any failure while sending "hello" is logged as a failed login step and
                    // reported with an error box.
                    Logs.BehaviorLogManager.Log(lid, opCode, null, DateTime.UtcNow, false);
                    System.Windows.Forms.MessageBox.Show("抱歉，与服务器通讯发生错误，请您稍候再试。", "错误", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
            else
                Logs.BehaviorLogManager.Log(lid, opCode, null, DateTime.UtcNow, false);
            LoginDialog = null;
            // 登录成功后要检测客户端版本
            if (!isSwitch && IsLogin && ActiveUser.Stable.ElderThan("2.0.0.209"))
            {
                string ignore = Utils.GetAppSettingsValue("VersionIgnore");
                if (string.IsNullOrEmpty(ignore) || ActiveUser.Stable.ElderThan(ignore))
                {
                    Rain.ProductUpdateForm upd = new Rain.ProductUpdateForm(ActiveUser.Stable);
                    HasForm = true;
                    upd.ShowDialog();
                    HasForm = false;
                }
            }

        }

        public void UpdateUserInfoDialog()
        {
            // The dialog is created once and refreshed on later calls.
            if (userInfoDialog == null)
                userInfoDialog = new Rain.Login.Form_UserInfo(ActiveUser);
            else
                userInfoDialog.UpdateInfo(ActiveUser);
        }

        public void ShowUserInfoDialog()
        {
            if (userInfoDialog == null)
                UpdateUserInfoDialog();
            HasForm = true;
            userInfoDialog.ShowDialog();
            HasForm = false;
        }

        public void QRCodeZoomed(int qrcode)
        {
            // These senders dereference ActiveLesson.ID, so they require an active lesson.
            RainMessager.WSSend(new
            {
                hdr = "qrcodezoomed",
                lessonid = ActiveLesson.ID,
                qrcode = qrcode
            });
        }
        public void WakeLesson()
        {
            RainMessager.WSSend(new
            {
                hdr = "wakelesson",
                lessonid = ActiveLesson.ID
            });
        }

        public void SpeedTest(string msgid, string rec)
        {
            RainMessager.WSSend(new
            {
                hdr = "speedtest",
                type = "addin",
                id = msgid,
                lessonid = ActiveLesson.ID,
                _rec = rec
            });
        }

        /// <summary>
        /// Updates the current slide fields and sends "showpresentation". This requires both
        /// ActiveLesson and ActivePres to be set.
        /// </summary>
        public void ShowPresentation(Slide slide)
        {
            Globals.ThisAddIn.CurrentSlideIndex = slide.SlideIndex;
            Globals.ThisAddIn.CurrentSlideID = slide.SlideID;
            RainMessager.WSSend(new
            {
                hdr = "showpresentation",
                lessonid = ActiveLesson.ID,
                presentationid = ActivePres.PresentationID,
                slideindex = slide.SlideIndex,
                slideid = slide.SlideID,
                _title = ActivePres.Title
            });
        }

        public void ShowProblemChart(int problemid)
        {
            // All of the overlay commands below do nothing when n is null. Where
            // ShowPointerForRainPad is called, it runs on the calling thread before the rest is
            // Invoked on n's dispatcher.
            if (n != null)
            {
                n.ShowPointerForRainPad();
                n.Dispatcher.Invoke(new Action(() =>
                {
                    // Page 1 is given the problem id, page 4 the polling id, and page 3 takes the
                    // remaining chart and list commands through n.dc.
                    n.ShowWin(1, problemid);
                    n.Show();
                    n.Activate();
                }));
            }
        }

        public void ShowColumnChart(int problemid)
        {
            if (n != null)
            {
                n.ShowPointerForRainPad();
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.ShowWin(3);
                    n.Show();
                    n.dc.ShowColumnChart(problemid);
                }));
            }
        }

        public void HideColumnChart()
        {
            if (n != null)
            {
                n.ShowPointerForRainPad();
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.ShowWin(3);
                    n.Show();
                    n.dc.HideColumnChart();
                }));
            }
        }

        public void ShowPollingChart(int pollingid)
        {
            if (n != null)
            {
                n.ShowPointerForRainPad();
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.ShowWin(4, pollingid);
                    n.Show();
                    n.Activate();
                }));
            }
        }

        public void ShowQuizResult(int quizid)
        {
            if (n != null)
            {
                n.ShowPointerForRainPad();
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.ShowWin(3);
                    n.Show();
                    n.dc.ShowPieChart(quizid);
                }));
            }
        }

        public void HideQuizResult()
        {
            if (n != null)
            {
                n.ShowPointerForRainPad();
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.ShowWin(3);
                    n.Show();
                    n.dc.HidePieChart();
                }));
            }
        }

        public void ShowRollCallReady()
        {
            if (n != null)
            {
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.ShowWin(3);
                    n.Show();
                    // The participant count is read when the delegate runs on n's dispatcher.
                    n.dc.ShowRollCallReady(Globals.ThisAddIn.Participations.Count);
                }));
            }
        }

        public void ShowRollCallStart(int lessonid, int? msgid)
        {
            if (n != null)
            {
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.ShowWin(3);
                    n.Show();
                    n.dc.ShowRollCallStart(lessonid, msgid);
                }));
            }
        }

        public void ShowDanmuStill(int lessonid, int danmuid, string danmu, int msgid)
        {
            if (n != null)
            {
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.ShowWin(3);
                    n.Show();
                    n.dc.ShowDanmuStill(lessonid, danmuid, danmu, msgid);
                }));
            }
        }

        public void ShowPost(int lessonid, int postid)
        {
            if (n != null)
            {
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.ShowWin(3);
                    n.Show();
                    n.dc.ShowPost(lessonid, postid);
                }));
            }
        }

        public void ShowSubjQuesReply(int lessonid, int spid, int msgid)    //主观题新增
        {
            if (n != null)
            {
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.ShowWin(3);
                    n.Show();
                    n.dc.ShowSubjQuesReply(lessonid, spid, msgid);
                }));
            }
        }

        public void RollStop(int lessonid, int? msgid, int uid, long dt)
        {
            if (n != null)
            {
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.dc.RollStop(lessonid, msgid, uid, dt);
                }));
            }
        }

        public void HideRollCall(bool wsSend)
        {
            if (n != null)
            {
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.ShowWin(3);
                    n.Show();
                    n.dc.HideRollCall(wsSend);
                }));
            }
        }

        public void HidePost(bool wsSend)
        {
            if (n != null)
            {
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.ShowWin(3);
                    n.Show();
                    n.dc.HidePost(wsSend);
                }));
            }
        }

        public void HideSubjReply(bool wsSend)
        {
            if (n != null)
            {
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.ShowWin(3);
                    n.Show();
                    n.dc.HideSubjQuesReply(wsSend);
                }));
            }
        }

        public void HideDanmu(bool wsSend)
        {
            if (n != null)
            {
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.ShowWin(3);
                    n.Show();
                    n.dc.HideDanmu(wsSend);
                }));
            }
        }

        /// <summary>
        /// The local hide always receives false, so it sends nothing itself. The single "all" close
        /// message is sent from here, and only when wsSend is true.
        /// </summary>
        public void HideAll(bool wsSend)
        {
            if (n != null)
            {
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.ShowWin(3);
                    n.Show();
                    n.dc.HideAll(false);
                }));
                if (wsSend)
                {
                    RainProtocol.WSSend_ClosedMask(Globals.ThisAddIn.ActiveLesson.ID, RainProtocol.NewMsgID(), "all");
                }    
            }
        }

        public void HideNTWin()
        {
            if (n != null)
            {
                // The pointer type is reset on the calling thread, before n is hidden on its own
                // dispatcher.
                n.ResetSlideShowPointerType();
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.Hide();
                }));
            }
        }

        public void SetBtnContent(string text, bool isSend, DateTime? endTime)
        {
            if (n != null)
            {
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.dc.SetBtnContent(text, isSend, endTime);
                    // The time limit is shown together with every button content update.
                    n.ShowTimeLimit();
                }));
            }
        }

        public void ShowDanmakuCurtain()
        {
            if (n != null)
            {
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.ShowWin(3);
                    n.Show();
                    // Reactivating the show window after showing page 3 gives focus back to the
                    // running show.
                    if (n.SlideShowWnd != null)
                        n.SlideShowWnd.Activate();
                }));
            }
        }

        public void LaunchPresentation()
        {
            if (n != null)
            {
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.p.LaunchPresentation();
                }));
            }
        }

        /// <summary>
        /// A positive id is recorded in the lesson's danmu list before the text is shot. The
        /// default -1 only shoots, which is how the local on/off notices are shown.
        /// </summary>
        public void NewDanmaku(string danmu, int id = -1) //开放此 API
        {
            if (n != null)
            {
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.ShowWin(3);
                    n.Show();
                    if (id > 0)
                        Globals.ThisAddIn.ActiveLesson.DM.AddDanmu(id, danmu);
                    n.dc.Shoot(danmu);
                }));
            }
        }

        internal void TurnOnDanmu(bool danmuOn, bool sendMessage)
        {
            // The flag is set before anything else. The curtain opens only when it is turned on,
            // and the local notice appears only if n is already on page 3.
            RainMessager.DanmuOn = danmuOn;
            if (RainMessager.DanmuOn)
            {
                ShowDanmakuCurtain();
                if (GetNWinPage() == 3) //当老师端课堂习题正在放映时再显示
                    NewDanmaku("老师已开启弹幕", -1);
            }
            // sendMessage decides whether the change is broadcast. The message text carries a UTC
            // timestamp from Utils.GetTimeStemp.
            if (sendMessage)
            {
                if (RainMessager.DanmuOn)
                {
                    RainMessager.WSSend(new
                    {
                        hdr = "turnondanmu",
                        lessonid = ActiveLesson.ID,
                        danmu = new
                        {
                            type = "event",
                            message = "老师已开启弹幕",
                            timestamp = Utils.GetTimeStemp(DateTime.UtcNow)
                        }
                    });
                }
                else
                {
                    RainMessager.WSSend(new
                    {
                        hdr = "turnoffdanmu",
                        lessonid = ActiveLesson.ID,
                        danmu = new
                        {
                            type = "event",
                            message = "老师已关闭弹幕",
                            timestamp = Utils.GetTimeStemp(DateTime.UtcNow)
                        }
                    });
                }
            }
        }

        public void ClearDanmaku()
        {
            if (n != null)
            {
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.dc.ClearDanmu();
                }));
            }
        }

        public void ShowQRCode(int qrcode)
        {
            if (n != null)
            {
                n.Dispatcher.Invoke(new Action(() =>
                    {
                        // The value 99 restores the pad page completely and echoes
                        // QRCodeZoomed(99). Any other value only zooms the QR code, and only while
                        // page 0 is active.
                        if (qrcode == 99)
                        {
                            n.ShowPointerForRainPad();
                            n.Content = n.p;
                            n.ActivePageIndex = 0;
                            n.p.SetPadState(true);
                            n.p.ResumeButton(true);
                            n.p.Visibility = Visibility.Visible;
                            n.Show();
                            n.Activate();
                            n.p.SelectDefaultButton();
                            QRCodeZoomed(99);
                        }
                        else
                        {
                            if (n.ActivePageIndex == 0)
                                n.p.ZoomQRCode(qrcode);
                        }
                    }));
            }
        }

        public void ShowQRCode(string qrcode, string loginID, int expireSeconds)
        {
            // Control.Invoke runs the call on the login form's thread. When no login dialog is
            // open, the call is dropped.
            if (LoginDialog != null)
                LoginDialog.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    LoginDialog.ShowQRCode(qrcode, loginID, expireSeconds);
                }));
        }

        //自动布局功能函数
        public int GetStatusCode(string type)
        {
            if (n != null)
            {
                // Returns -1 when there is no n.
                return n.GetStatusCode(type);
            }
            return -1;
        }

        public void LoginSuccess(string jcmd, string loginID)
        {
            if (LoginDialog != null)
                LoginDialog.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    LoginDialog.LoginSuccess(jcmd, loginID);
                }));
        }

        public void LoginSendCode(string loginID)
        {
            if (LoginDialog != null)
                LoginDialog.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    LoginDialog.SendCode(loginID);
                }));
        }

        public void LoginVerifyCode(string loginID, bool error)
        {
            if (LoginDialog != null)
                LoginDialog.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    LoginDialog.VerifyCode(loginID, error);
                }));
        }
        #endregion

        /// <summary>
        /// Compares full paths after turning '/' into '\\', ignoring case. Reading FullName from a
        /// closed presentation throws, which is reported as false.
        /// </summary>
        static bool IsHelpPres(Presentation Pres, string destPath)
        {
            try
            {
                return Pres != null && string.Equals(destPath.Replace('/', '\\'), Pres.FullName.Replace('/', '\\'), StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }
        public void OpenHelpPres()
        {
            /// 可能需要找一个合适的地方在退出应用时删除新复制的文件
            string destPath = Path.Combine(Path.GetTempPath(), "雨课堂操作说明V2.0.pptx");
            try
            {
                // A help deck that is already open is activated instead of being opened a second
                // time. Its first window may already be gone, which is why Activate has its own
                // catch.
                if (IsHelpPres(HelpPres, destPath))
                {
                    try
                    {
                        HelpPres.Windows[1].Activate();
                    }
                    catch { }
                    return;
                }
                else
                    HelpPres = null;
            }
            catch
            {
                // 当关闭说明时，HelpPres.Windows[1]会抛出异常，说明此时HelpPres.Windows[1]已经被销毁
                HelpPres = null;
            }
            // 注册表中REG_SZ值如果以file://开头，那么它可能实际上是一个Description值，应类似"file:///D:/雨课堂操作说明.pptx|0008"
            string regSZVal = null;
            try
            {
                // The 32-bit registry view is tried first, and the Wow6432Node path only when the
                // first read gives nothing.
                regSZVal = RegistryHelpers.GetRegistryValue(@"Software\Microsoft\Office\PowerPoint\Addins\rain_classroom", Microsoft.Win32.RegistryValueKind.String);
                if (string.IsNullOrEmpty(regSZVal))
                    regSZVal = RegistryHelpers.GetRegistryValue(@"Software\Wow6432Node\Microsoft\Office\PowerPoint\Addins\rain_classroom", Microsoft.Win32.RegistryValueKind.String);
                if (!string.IsNullOrEmpty(regSZVal))
                {
                    if (regSZVal.Length > 8 && regSZVal.StartsWith("file:///"))
                        regSZVal = regSZVal.Substring(8);
                    int pos = regSZVal.IndexOf('|');
                    // 管道符两边的不应该有空格，否则说不准会出现什么情况
                    if(pos > 0)
                        regSZVal = regSZVal.Substring(0, pos);
                    else if (pos == 0)
                        regSZVal = null; // 有很大的可能空指定描述，即以"file://|0008"开头的
                }
            }
            catch
            {
                // 有可能会出现找不到路径的异常，所以catch它
                regSZVal = null;
            }
            // 当REG_SZ值被取到并且Help pptx存在时，复制它到临时文件夹下
            if (!string.IsNullOrEmpty(regSZVal))
            {
                // The help deck is expected in the directory of the path read from the registry,
                // and it is copied over any older temp copy.
                string srcPath = Path.Combine(Path.GetDirectoryName(regSZVal), "雨课堂操作说明V2.0.pptx");
                if (File.Exists(srcPath))
                {
                    try
                    {
                        File.Copy(srcPath, destPath, true);
                    }
                    catch { }
                    // The deck opens from the temp copy whenever one exists, even if the copy just
                    // made failed. The Open arguments are: not read-only, not untitled, with a
                    // window.
                    if (File.Exists(destPath))
                    {
                        Globals.ThisAddIn.HelpPres = Globals.ThisAddIn.Application.Presentations.Open(destPath, Office.MsoTriState.msoFalse, Office.MsoTriState.msoFalse, Office.MsoTriState.msoTrue);
                        // The tab is forced active only on WPP or 2010-and-later hosts, and
                        // failures are ignored.
                        if (Globals.ThisAddIn.AppVersion == ApplicationVersion.WPP || Globals.ThisAddIn.AppVersion >= ApplicationVersion.PowerPoint2010)
                        {
                            try
                            {
                                /// 强制激活雨课堂选项卡
                                Globals.Ribbons.RainRibbon.blTab.RibbonUI.ActivateTab(Rain.Conf.Config.PRODUCT_ID);
                            }
                            catch { }
                        }
                    }
                }
            }
        }


        internal void CheckUSBDeviceChangedNow()
        {
            if (n != null)
                n.CheckUSBDeviceChangedNow();
        }

        #region 调试代码
        private void initDebug()
        {
            // A disposed log form cannot be shown again, so a new one is created.
            if (logForm == null || logForm.IsDisposed)
                logForm = new Rain.Debug.LogForm();
            logForm.Show();
        }

        public void LogMsg(object msg)
        {
            // Writes the add-in's application base directory to the debug log.
            log("System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase:" + AppDomain.CurrentDomain.SetupInformation.ApplicationBase);
        }

        public void ShowDebugWin(SlideShowWindow wnd = null)
        {
            // The debug window is created and sized only once. Later calls do nothing until
            // CloseDebugWindow clears it.
            if (debugWin == null)
            {
                debugWin = new Rain.Debug.DebugWin();
                debugWin.ShowWin(3, -1);
                debugWin.SlideShowWnd = wnd;
                if (debugWin.SlideShowWnd != null)
                {
                    //计算窗口大小和位置
                    SlideShowWindow swnd = debugWin.SlideShowWnd;
                    // Uses the same points-to-96-DPI centring as CalSizePosition, applied to the
                    // debug window.
                    debugWin.Width = swnd.Presentation.PageSetup.SlideWidth * swnd.View.Zoom / 100.0f * 96 / 72;
                    debugWin.Height = swnd.Presentation.PageSetup.SlideHeight * swnd.View.Zoom / 100.0f * 96 / 72;
                    debugWin.Left = swnd.Left * 96 / 72 + (swnd.Width * 96 / 72 - debugWin.Width) / 2;
                    debugWin.Top = swnd.Top * 96 / 72 + (swnd.Height * 96 / 72 - debugWin.Height) / 2;
                }
                else if (wnd != null)
                {
                    debugWin.SlideShowWnd = wnd;
                    //计算窗口大小和位置
                    debugWin.Width = wnd.Presentation.PageSetup.SlideWidth * wnd.View.Zoom / 100.0f * 96 / 72;
                    debugWin.Height = wnd.Presentation.PageSetup.SlideHeight * wnd.View.Zoom / 100.0f * 96 / 72;
                    debugWin.Left = wnd.Left * 96 / 72 + (wnd.Width * 96 / 72 - debugWin.Width) / 2;
                    debugWin.Top = wnd.Top * 96 / 72 + (wnd.Height * 96 / 72 - debugWin.Height) / 2;
                }

                debugWin.Show();
                debugWin.SlideShowWnd.Activate();
            }
        }

        public void ShowDebugWin_DanmukuPreview(double left, double top, double width, double height)
        {
            if (debugWin == null)
            {
                debugWin = new Rain.Debug.DebugWin();
                debugWin.SlideShowWnd = null;
            }
            // The debug window is maximized on page 3 to preview danmu.
            debugWin.ShowWin(3, -1);
            debugWin.WindowState = System.Windows.WindowState.Maximized;
            debugWin.Show();
        }

        public void PreviewDanmuku(string value)
        {
            // A preview is shot only while the debug window exists and is on page 3.
            if (debugWin != null && debugWin.ActivePageIndex == 3)
            {
                debugWin.dc.Shoot(value);
            }
        }

        public void CloseDebugWindow()
        {
            if (debugWin != null)
            {
                debugWin.Close();
                debugWin = null;
            }
        }
        public void log(string logText)
        {
            // Logging only happens in debug configuration, where initDebug creates logForm. The
            // text is appended on the form's thread, and a null input is written as a marker line.
            if (Rain.Conf.Config.IS_DEBUG)
            {
                logForm.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    if (logText == null)
                        logForm.appendLog("#### null string ####");
                    else
                        logForm.appendLog(logText);
                }));
            }
        }
        #endregion

        #region VSTO 生成的代码
        private void InternalStartup()
        {
            // Hooks the startup and shutdown handlers. FinishInitialization in the designer part
            // calls this before OnStartup.
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
        }
        #endregion
    }
}
