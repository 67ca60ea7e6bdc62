/*
 * Keeps per-presentation state in dictionaries keyed by PowerPoint Presentation and Slide objects:
 * task panes, the last selected shape, parsed problems and the lesson-side presentation models. In
 * the editor, selection changes flow from DoWindowSelectionChange to processSelectedShape and then
 * precessSlideProblem, which parse the slide through ParseProblemSlide and show or hide the
 * multiple-choice options pane. When a slide show starts during a lesson, DoBeginSlideShow places
 * window n over the show and calls ShowPresAsync. ShowPresAsync builds a Lesson.Presentation,
 * starts two background threads that export and upload slide images, and starts UploadTimer, whose
 * ticks create or update the presentation on the server until both remaining counters reach zero.
 * Slide navigation is reported through RainMessager.WSSend, and DoEndSlideShow restores answers
 * and ends the presentation on a worker thread.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.PowerPoint;
using Rain.PPTalk;
using Rain.Login;
using Rain.Debug;
using Qiniu.IO;
using Rain.Problem;
using SlideShowWindow = Microsoft.Office.Interop.PowerPoint.SlideShowWindow;

namespace Rain
{
    public partial class ThisAddIn
    {
        // 全局数据
        private LogForm logForm = null;
        private DebugWin debugWin = null;
        /// <summary>
        /// Holds one RainTaskPanes per open presentation. DoNewPresentation adds entries;
        /// DoByePresentation and ClearTaskPanes remove them. Lookups use TryGetValue, so a missing
        /// entry yields null rather than an exception.
        /// </summary>
        private Dictionary<Presentation, RainTaskPanes> taskPaneTable = new Dictionary<Presentation, RainTaskPanes>();
        /// <summary>
        /// ClearTableData empties this table along with SlideShowTable and ProblemTable.
        /// </summary>
        public Dictionary<Presentation, Cards> CardsTable = new Dictionary<Presentation, Cards>();
        /// <summary>
        /// Holds the Lesson.Presentation built the first time each PowerPoint presentation is
        /// shown. A later show reuses that model, including its server IDs and upload state,
        /// instead of rebuilding it.
        /// </summary>
        public Dictionary<Presentation, Lesson.Presentation> SlideShowTable = new Dictionary<Presentation, Lesson.Presentation>();
        /// <summary>
        /// Caches the parsed problem for each slide so that editing and showing share one object.
        /// ParseProblemSlide fills it, and a ProblemException with status 104 removes the slide's
        /// entry.
        /// </summary>
        public Dictionary<Slide, RainProblem> ProblemTable = new Dictionary<Slide, RainProblem>();
        private UserInfo userInfoDialog = null;
        /// <summary>
        /// Is true once the delayed slidenav message with r = false has been sent for the current
        /// slide. DoNextSlideSlideShow resets it to false, and DoNextClick restarts the timer only
        /// while it is false.
        /// </summary>
        private bool sliceSend = false;
        /// <summary>
        /// Remembers the last single selected shape for each presentation. DoNewPresentation seeds
        /// the entry with null. If a presentation has no entry, DoWindowSelectionChange's indexer
        /// throws and the selection is ignored.
        /// </summary>
        private Dictionary<Presentation, Shape> selectedShapeTable = new Dictionary<Presentation, Shape>();
        private object missing = Type.Missing;
        public RainUser ActiveUser { get { return _user; } }

        /// <summary>
        /// Assigning a lesson creates a fresh NTWin in n and a fresh MessageWin in msgWin, then
        /// loads the lesson's QR code and invite code. Assigning null closes n and clears it.
        /// EndLesson assigns null only after the server accepts end_lesson.
        /// </summary>
        public Lesson.RainLesson ActiveLesson
        {
            get { return _lesson; }
            set
            {
                _lesson = value;
                if (value != null)
                {
                    n = new NTWin();
                    //应该确保之前的窗口已经close
                    msgWin = new MessageWin();
                    n.p.ChangeQRCode(_lesson.QRCodeImage, _lesson.InviteCode, true);
                }
                else
                {
                    n.Close();
                    n = null;
                }
            }
        }

        /* 退出确认 */
        private void PresentationBeforeClose(Presentation Pres, ref bool Cancel)
        {
            // Prompts only when a lesson is active and this is the last open presentation. In
            // every other case Cancel is left as it was, and the close goes ahead.
            if (_lesson != null)
            {
                if (this.Application.Presentations.Count == 1)
                {
                    // Yes ends the lesson, logs out, closes the connection and lets the close
                    // proceed. No sets Cancel so the presentation stays open and the lesson keeps
                    // running.
                    if (System.Windows.Forms.MessageBox.Show("结束本次授课并退出吗？", "雨课堂", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                    {
                        // EndLesson posts end_lesson with the user's ID, Auth and the lesson ID,
                        // then clears the problem, card and slide-show tables. All of this happens
                        // before Logout and CloseConnection run.
                        Globals.ThisAddIn.EndLesson();
                        Globals.ThisAddIn.ActiveUser.Logout();
                        RainMessager.CloseConnection();
                        Cancel = false;
                    }
                    else
                    {
                        Cancel = true;
                    }
                }
            }
        }

        private void ThisAddIn_Shutdown(object sender, EventArgs e)
        {
            // Disposes logForm only when Conf.Config.IS_DEBUG is set, the same condition under
            // which log() writes to it.
            if (Conf.Config.IS_DEBUG) logForm.Dispose();
        }

        /* 清空表格数据 */
        public void ClearTableData()
        {
            // Because ProblemTable is cleared, the next ParseProblemSlide call for any slide goes
            // through ProblemFactory.NewProblem again.
            CardsTable.Clear();
            SlideShowTable.Clear();
            ProblemTable.Clear();
        }

        /* 清空TaskPanes */
        public void ClearTaskPanes()
        {
            // Destroys every presentation's panes before emptying the table. After that,
            // GetRainTaskPanes returns null until DoNewPresentation adds entries again.
            foreach (KeyValuePair<Presentation, RainTaskPanes> kv in taskPaneTable)
            {
                RainTaskPanes ctp = kv.Value;
                ctp.DestroyTaskPanes();
            }
            taskPaneTable.Clear();
        }

        //处理选择的对象
        private void processSelectedShape(Microsoft.Office.Interop.PowerPoint.Shape selectedShape, Microsoft.Office.Interop.PowerPoint.Shape lastSelectedShape, Selection Sel)
        {
            // A non-null selectedShape means exactly one newly selected shape. Null means the
            // selection was cleared or slides were selected.
            if (selectedShape != null)
            {//执行动作
                // A video ID of zero or more marks a MOOC video shape. That case is checked first,
                // so a shape that is both a video and tagged RainProblem is treated as a video.
                int videoID = Rain.Video.MOOCVideo.GetMOOCVideoID(selectedShape);
                if (videoID >= 0)
                {
                    GetRainTaskPanes().GetVideoPreview().TrySetMOOCVideo(videoID, selectedShape);
                    ShowVideoPreview();
                }
                else if (Utils.GetShapeTag(selectedShape, "RainProblem") != null)
                {
                    try
                    {
                        // When the shape's Parent is not a Slide, the code switches the window to
                        // normal view, activates pane 2 and takes the slide from the window's view
                        // instead.
                        Slide slide = selectedShape.Parent as Slide; //得到shape容器的slide
                        if (slide == null)
                        {
                            if (Globals.ThisAddIn.Application.ActiveWindow.ViewType != PpViewType.ppViewNormal)
                            {
                                Globals.ThisAddIn.Application.ActiveWindow.ViewType = PpViewType.ppViewNormal;
                            }
                            Globals.ThisAddIn.Application.ActiveWindow.Panes[2].Activate();
                            slide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
                        }
                        // Passes aggressive = true so that a choice problem opens the options
                        // pane.
                        precessSlideProblem(slide, Sel, true);
                    }
                    catch
                    {
                        // Any failure while switching views or parsing ends handling silently.
                        // ProblemException does not reach this catch, because precessSlideProblem
                        // handles it.
                        return;
                    }
                }
            }
            else
            {//不执行动作
                // With no shape selected, handling happens only in normal view. In other views the
                // cleared selection is ignored.
                if (Globals.ThisAddIn.Application.ActiveWindow.ViewType == PpViewType.ppViewNormal)
                {
                    RainTaskPanes ctp = GetRainTaskPanes();
                    if (ctp != null && ctp.MultipleChoiceOptionsPane.Visible)
                    {
                        Slide slide = Application.ActiveWindow.View.Slide as Slide;
                        if (slide == null)
                        {
                            // Remembers the active pane and re-activates it after pane 2 has been
                            // used to read the slide, so the user's active pane stays the same.
                            Pane lPane = Application.ActiveWindow.ActivePane;
                            Application.ActiveWindow.Panes[2].Activate();
                            slide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
                            if (lPane != null) lPane.Activate();
                        }
                    }
                    // Re-parses the slide currently in view even though no shape is selected. The
                    // options pane then follows that slide: shown for a choice problem, hidden
                    // otherwise.
                    precessSlideProblem(Application.ActiveWindow.View.Slide as Slide, Sel, true);
                }
            }
        }

        //处理页面的问题
        private void precessSlideProblem(Slide slide, Selection sel, bool aggressive)
        {
            // A null slide is ignored.
            if (slide != null)
            {
                try
                {
                    // Parses with strict = false while editing; ShowPresAsync uses strict = true
                    // when building the show. The result is cached in ProblemTable.
                    RainProblem problem = ParseProblemSlide(slide, false);
                    if (problem is MultipleChoiceSA || problem is MultipleChoiceMA)
                    {//非严格选择题处理
                        // When aggressive is false, a choice problem is only parsed and cached,
                        // and nothing is shown. Every call in this class passes true.
                        if (aggressive) Globals.ThisAddIn.ShowMultipleChoiceOptions(problem);
                    }
                    else
                    {
                        // Any other result, including null, hides the options pane if it is
                        // visible.
                        RainTaskPanes ctp = GetRainTaskPanes();
                        if (ctp != null && ctp.MultipleChoiceOptionsPane.Visible)
                            ctp.MultipleChoiceOptionsPane.Visible = false;
                    }
                }
                catch (ProblemException pe)
                {//严格选择题处理
                    // Status 104 drops the cached problem, so the next parse rebuilds it from the
                    // slide, and hides the pane. Any other status clears the selection and shows
                    // pe.Message in an error box.
                    switch (pe.Status)
                    {
                        case 104: //DELETED PROBLEM
                            ProblemTable.Remove(slide);
                            RainTaskPanes ctp = GetRainTaskPanes();
                            if (ctp != null && ctp.MultipleChoiceOptionsPane.Visible)
                                ctp.MultipleChoiceOptionsPane.Visible = false;
                            break;
                        default:
                            sel.Unselect();
                            System.Windows.Forms.MessageBox.Show(pe.Message, Conf.Config.PRODUCT_NAME, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            break;
                    }
                }
            }
        }

        /* 任务窗口 */
        public RainTaskPanes GetRainTaskPanes()
        {
            // Looks up panes for the active presentation only. Callers must handle a null result.
            Presentation aPres = this.Application.ActivePresentation;
            RainTaskPanes ctp = null;
            taskPaneTable.TryGetValue(aPres, out ctp);
            return ctp;
        }

        /// <summary>
        /// Passes backLink through to the task panes. Does nothing when the active presentation has
        /// no panes.
        /// </summary>
        public void ShowVideoPreview(bool backLink = false)
        {
            Presentation aPres = this.Application.ActivePresentation;
            RainTaskPanes ctp = null;
            if (taskPaneTable.TryGetValue(aPres, out ctp))
            {
                if (ctp != null) ctp.ShowVideoPreview(backLink);
            }

        }

        public void ShowVideoChooser()
        {
            Presentation aPres = this.Application.ActivePresentation;
            RainTaskPanes ctp = null;
            if (taskPaneTable.TryGetValue(aPres, out ctp))
            {
                if (ctp != null) ctp.ShowVideoChooser();
            }
        }

        /// <summary>
        /// Uses the presentation recorded in problem.Pres rather than the active one, so the
        /// options appear in the pane of the presentation that holds the problem.
        /// </summary>
        public void ShowMultipleChoiceOptions(RainProblem problem)
        {
            RainTaskPanes ctp = null;
            if (taskPaneTable.TryGetValue(problem.Pres, out ctp))
            {
                if (ctp != null) ctp.ShowMultipleChoiceOptions(problem);
            }
        }

        /// <summary>
        /// A cached problem is rebuilt in place with BuildProblem(strict), so the same object stays
        /// in ProblemTable and in any Lesson.Slide that holds it. An uncached slide gets a new
        /// problem from ProblemFactory, which is stored only if creation succeeds. Exceptions from
        /// either path reach the caller.
        /// </summary>
        public RainProblem ParseProblemSlide(Slide slide, bool strict)
        {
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
            return problem;
        }

        /* 放映presentation */
        public void ShowPresAsync(Presentation activePresentation)
        {
            // ActivePres is the out target: it receives the cached model for a repeat show, or is
            // replaced by a new model on the first show.
            if (!SlideShowTable.TryGetValue(activePresentation, out ActivePres))
            {
                ActivePres = new Lesson.Presentation(ActiveLesson);
                // Width and Height are copied from PageSetup, which gives them in points.
                ActivePres.Width = activePresentation.PageSetup.SlideWidth;
                ActivePres.Height = activePresentation.PageSetup.SlideHeight;
                ActivePres.Title = Utils.GetPresentationTitle(activePresentation);
                int slidesCount;
                // Adds one Lesson.Slide per PowerPoint slide, in order. Slide n of the deck
                // therefore sits at index n - 1 in ActivePres.Slides, and the export threads and
                // NewPresentation rely on that.
                foreach (Microsoft.Office.Interop.PowerPoint.Slide slide in activePresentation.Slides)
                {
                    Lesson.Slide lslide = new Lesson.Slide();
                    try
                    {
                        try
                        {
                            // Parses strictly for the show. A parse failure is swallowed, and the
                            // slide is still added without a problem.
                            lslide.Problem = Globals.ThisAddIn.ParseProblemSlide(slide, true);
                            //!!!BE CAREFUL
                            if (lslide.Problem != null)
                            {
                                // Answers are hidden for the duration of the show; DoEndSlideShow
                                // calls ShowCorrectAnswer to restore them. ProblemTable holds the
                                // same object, so the editor sees the same state.
                                lslide.Problem.HideCorrectAnswer();
                            }
                        }
                        catch(Exception ex)
                        {
                            string er = ex.Message;
                        }
                        // Cover and Thumbnail start empty; the export threads fill in the uploaded
                        // URLs later.
                        lslide.Cover = "";
                        lslide.Thumbnail = "";
                    }
                    catch
                    {
                        ;
                    }
                    ActivePres.AddSlide(lslide);
                }

                // Both counters start at the slide count, for example 12 and 12 for a 12-slide
                // deck. Each upload decrements its counter, and an export failure sets it to 0.
                thumbRemain = coverRemain = slidesCount = activePresentation.Slides.Count;

                // The export threads start before the model is registered and the timer starts.
                // Each thread takes ActivePres when it begins.
                initExCover();
                initExThumbnail();

                SlideShowTable.Add(activePresentation, ActivePres);
                // The first UploadTimer tick sends new_presentation, because PresentationID is not
                // yet set.
                UploadTimer.Start();
            }
            else
            {   
                // On a repeat show, answers are hidden again, because the end of the previous show
                // restored them.
                foreach (Lesson.Slide lslide in ActivePres.Slides)
                {
                    if (lslide.Problem != null)
                    {//BE CAREFUL
                        lslide.Problem.HideCorrectAnswer();
                    }
                }
                // A PresentationID above 0 means the server already assigned one, so
                // n.p.ResumeButton(true) is called.
                if (ActivePres.PresentationID > 0)
                    n.p.ResumeButton(true);
                // Restarts uploading only if the previous show ended before all images were sent.
                if (!ActivePres.DataCompleted)
                {
                    UploadTimer.Start();
                }
            }

        }

        private void UploadTimer_Tick(object sender, EventArgs e)
        {
            // Stops the timer first and restarts it only at the end. Each tick's request therefore
            // finishes before the next interval begins.
            UploadTimer.Stop();
            // When both counters reach zero, DataCompleted is set before this tick's request, so
            // that request sends the final URLs with the completion flag.
            if (coverRemain + thumbRemain == 0)
            {
                ActivePres.DataCompleted = true;
            }
            // PresentationID is compared with null, so it is nullable. A value of null or 0 leads
            // to new_presentation; any positive ID leads to update_presentation.
            if (ActivePres.PresentationID == null || ActivePres.PresentationID < 1)
            {
                //新建一个presentation
                NewPresentation();
                n.p.ResumeButton(false);
            }
            else
            {
                //更新presentation
                UpdatePresentation();
            }
            if (ActivePres.DataCompleted)
            {
                stopExCover();
                stopExThumbnail();
                // The temporary image directory is deleted only after both export threads have
                // been stopped.
                Rain.Utils.DeleteDirectory(Rain.Utils.GetTemporaryDirectory());
            }
            else
            {
                // While uploads remain, the timer runs again and the next tick posts the model
                // with the newly filled URLs.
                UploadTimer.Start();
            }
        }

        /* 更新演示文稿数据 */
        public void UpdatePresentation()
        {
            // Posts only once a server ID exists, sending the whole ActivePres as the JSON body.
            if (ActivePres != null && ActivePres.PresentationID>0)
            {
                CallRet ret = Utils.PostJSON(Conf.Config.API_HOST + "update_presentation", ActivePres);
                if (ret.OK)
                {
                    try
                    {
                        Lesson.NewPresentationRet nret = new Lesson.NewPresentationRet();
                        // Copies the response into NewPresentationRet. A failure in parsing or in
                        // WSSend is swallowed; a failure in parsing leaves the ID unchanged.
                        Newtonsoft.Json.JsonConvert.PopulateObject(ret.Response, nret);
                        ActivePres.PresentationID = nret.PresentationID;
                        // Notifies the socket with the lesson ID, the presentation ID and the
                        // completion flag, sent under the key date.
                        RainMessager.WSSend(new { a = "presentationupdated", l = ActiveLesson.ID, p=ActivePres.PresentationID,date = ActivePres.DataCompleted });
                    }
                    catch
                    {
                        ;
                    }
                }
            }
        }

        /* 申请演示文稿资源 */
        public void NewPresentation()
        {
            if (ActivePres != null)
            {
                // If the post fails, nothing changes and PresentationID stays unset, so the next
                // tick tries new_presentation again.
                CallRet ret = Utils.PostJSON(Conf.Config.API_HOST + "new_presentation", ActivePres);
                if (ret.OK)
                {
                    try
                    {
                        Lesson.NewPresentationRet nret = new Lesson.NewPresentationRet();
                        Newtonsoft.Json.JsonConvert.PopulateObject(ret.Response, nret);
                        ActivePres.PresentationID = nret.PresentationID;
                        for (int i = 0; i < ActivePres.Slides.Count; i++)
                        {
                            // Assigns server slide IDs by position. If the response has fewer IDs
                            // than slides, the index throws inside the try: PresentationID is
                            // already set, but presentationcreated is not sent.
                            ActivePres.Slides[i].SlideID = nret.SlidesID[i];
                        }

                        RainMessager.WSSend(new { a = "presentationcreated", l = ActiveLesson.ID, p = ActivePres.PresentationID, date = ActivePres.DataCompleted });
                    }
                    catch
                    {
                        ;
                    }
                }
            }           
        }

        private void NThandler()
        {
            // Resets n.Content to n.p when it holds anything else. This runs through n.Dispatcher
            // so the change happens on the thread that owns n.
            if (n.Content != (object)n.p)
            {
                n.Content = n.p;
            }
        }

        /* 开始“放映”PPT */
        private void DoBeginSlideShow(SlideShowWindow wnd)
        {
            // Acts only when the user is logged in and a lesson is active.
            if (IsLogin && _lesson != null)
            {
                if (n != null)
                {
                    n.Dispatcher.Invoke(new Action(NThandler));
                }
                n.p.SlideShowWnd = wnd;
                n.SlideShowWnd = wnd;
                n.p.Visibility = System.Windows.Visibility.Visible;
                // Converts points to pixels at 96/72. A 720 pt slide at zoom 100 gives 720 × 1 ×
                // 96 / 72 = 960 px. aWidth and aHeight keep the same values.
                n.Width = aWidth = wnd.Presentation.PageSetup.SlideWidth * wnd.View.Zoom / 100f * 96f / 72f;
                n.Height = aHeight = wnd.Presentation.PageSetup.SlideHeight * wnd.View.Zoom / 100f * 96f / 72f;
                // Centers n inside the show window, whose position and size are also converted
                // from points. A 1440 pt wide window at Left 0 is 1920 px, so a 960 px n gets Left
                // = (1920 - 960) / 2 = 480.
                n.Left = wnd.Left * 96f / 72f + (wnd.Width * 96f / 72f - n.Width) / 2;
                n.Top = wnd.Top * 96f / 72f + (wnd.Height * 96f / 72f - n.Height) / 2;
                n.p.AdjustQRCode(n.Width, n.Height);
                n.p.ChangeQRCode(_lesson.QRCodeImage, _lesson.InviteCode, true);
                n.Show();
                // Gives msgWin exactly the bounds of n.
                msgWin.Width = n.Width;
                msgWin.Height = n.Height;
                msgWin.Left = n.Left;
                msgWin.Top = n.Top;


                // The lesson model is built or reused only after the windows are placed and shown.
                ShowPresAsync(wnd.Presentation);
            }
        }

        public void ShowMessage(string msg)
        {
            // Drops the message unless msgWin, an active show model and a visible n all exist.
            if (msgWin != null && ActivePres != null && n != null && n.Visibility == System.Windows.Visibility.Visible)
            {
                // Sets the text on msgWin's dispatcher thread, then re-activates the slide show
                // window.
                msgWin.Dispatcher.Invoke(new Action(() =>
                {
                    msgWin.SetMessage(msg);
                    try
                    {   //如果win中有控件被focus了这里会报错
                        Globals.ThisAddIn.Application.ActivePresentation.SlideShowWindow.Activate();
                    }
                    catch
                    {
                        ;
                    }
                }));
            }
        }

        /* 结束“放映”，现阶段“放映”只能从这里结束 */
        private void DoEndSlideShow(Presentation pres)
        {
            // Acts only if DoBeginSlideShow attached a show window to n.p. It restores answers,
            // stops the upload ticks, hides both windows and ends the presentation.
            if (n != null && n.p.SlideShowWnd != null)
            {
                foreach (Lesson.Slide lslide in ActivePres.Slides)
                {
                    if (lslide.Problem != null)
                    {
                        lslide.Problem.ShowCorrectAnswer();
                    }
                }
                UploadTimer.Stop();
                n.p.SlideShowWnd = null;
                n.Hide();
                msgWin.Hide();
                EndPresentation();
            }
        }

        /// <summary>
        /// Sends the delayed slidenav message with r = false for currentSlideIndex at most once per
        /// slide. DoNextSlideSlideShow sends r = true at once and restarts this timer, and each
        /// animation click in DoNextClick restarts it until this tick has fired.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            if (currentSlideIndex == 0) return; // 逃生通道
            if (IsLogin && ActivePres != null && ActivePres.PresentationID > 0)
            {
                RainMessager.WSSend(new { a = "slidenav", l = ActiveLesson.ID, p = ActivePres.PresentationID, s = currentSlideIndex, r = false });
                sliceSend = true;
            }
        }

        /// <summary>
        /// A click before the delayed message pushes it back a full interval. After sliceSend is
        /// true, clicks only stop the timer.
        /// </summary>
        private void DoNextClick(SlideShowWindow wnd, Effect nEff)
        {
            timer.Stop();
            if (!sliceSend) timer.Start();
        }

        //Currently PowerPoint 2013 does not support the "Next" event on the first click on the first animation slide.!!!
        private void DoNextSlideSlideShow(SlideShowWindow wnd)
        {
            if (IsLogin && ActivePres != null && ActivePres.PresentationID > 0)
            {
                // Records the index of the new slide for Timer_Tick, sends slidenav with r = true,
                // restarts the delay and clears sliceSend.
                currentSlideIndex = wnd.View.Slide.SlideIndex;
                RainMessager.WSSend(new { a = "slidenav", l = ActiveLesson.ID, p = ActivePres.PresentationID, s = wnd.View.Slide.SlideIndex, r = true });
                timer.Stop();
                timer.Start();
                sliceSend = false;
            }
        }

        private void DoNewPresentation(Presentation Pres)
        {
            // Dictionary.Add throws if the same presentation is added twice.
            taskPaneTable.Add(Pres, new RainTaskPanes(this, Pres));
            selectedShapeTable.Add(Pres, null);
        }

        private void DoByePresentation(Presentation Pres)
        {
            RainTaskPanes ctp = null;
            if (taskPaneTable.TryGetValue(Pres, out ctp))
            {
                if (ctp != null) ctp.DestroyTaskPanes();
                taskPaneTable.Remove(Pres);
            }
        }

        private void DoWindowSelectionChange(Selection Sel)
        {
            try
            {
                Presentation aPres = Application.ActivePresentation;
                // The indexer throws when the presentation has no entry; the outer catch then
                // ignores the selection.
                Shape lastSelectedShape = selectedShapeTable[aPres];
                switch (Sel.Type)
                {
                    case PpSelectionType.ppSelectionShapes:
                    case PpSelectionType.ppSelectionText:
                        //选中的对象是否是Shape
                        ShapeRange shapes = Sel.ShapeRange;
                        Shape selectedShape = null;
                        // Only a selection of exactly one shape counts. Several shapes leave
                        // selectedShape null, so nothing is processed and the table is unchanged.
                        if (shapes.Count == 1)
                        {
                            foreach (Shape ashape in shapes)
                            {
                                selectedShape = ashape;
                            }
                        }
                        // Selecting the same shape again is not reprocessed.
                        if (selectedShape != null && lastSelectedShape != selectedShape)
                        {
                            selectedShapeTable[aPres] = selectedShape;
                            processSelectedShape(selectedShape, lastSelectedShape, Sel);
                        }
                        break;
                    case PpSelectionType.ppSelectionNone:
                    case PpSelectionType.ppSelectionSlides:
                        // Leaving a shape selection clears the remembered shape and processes
                        // null. A slide selection with no prior shape is still processed, so the
                        // options pane follows slide changes.
                        if (lastSelectedShape != null)
                        {
                            selectedShapeTable[aPres] = null;
                            processSelectedShape(null, lastSelectedShape, Sel);
                        }
                        else if (Sel.Type == PpSelectionType.ppSelectionSlides)
                        {
                            processSelectedShape(null, lastSelectedShape, Sel);
                        }
                        break;
                }
            }
            catch
            {
                return;
            }
        }
        #region End Of LIFE
        /* 结束本次PowerPoint Show */
        public void EndPresentation()
        {
            // Requires a PresentationID. The socket message and the end_presentation post run on a
            // new thread, which clears ActivePres after both have been sent.
            if (ActivePres != null && ActivePres.PresentationID != null)
            {
                System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(()=>{
                    RainMessager.WSSend(new { a = "showfinished", l = ActiveLesson.ID, p = ActivePres.PresentationID, s = ActivePres.Title});
                    CallRet ret = Utils.PostJSON(Conf.Config.API_HOST + "end_presentation",
                        new { uid = ActiveUser.UserID, auth = ActiveUser.Auth, @v = "0.3", presentationid = ActivePres.PresentationID, title = ActivePres.Title });
                    ActivePres = null;
                }));
                thread.Start();
            }
        }

        /* 结束本次讲课 */
        public bool EndLesson()
        {
            // Posts end_lesson synchronously. lessonfinished is sent and the tables are cleared
            // whatever the result, but ActiveLesson is cleared, which closes n, only when ret.OK
            // is true.
            CallRet ret = Utils.PostJSON(Conf.Config.API_HOST + "end_lesson",
                new { uid = ActiveUser.UserID, auth = ActiveUser.Auth, @v = "0.3", lessonid = ActiveLesson.ID});
            RainMessager.WSSend(new { a = "lessonfinished", l = ActiveLesson.ID});           
            ClearTableData();
            if (ret.OK) ActiveLesson = null;
            return ret.OK;
        }
        #endregion

        #region Login Logic
        public bool IsLogin {
            get { return _user.IsLogined; }
        }

        public void ShowLogin()
        {
            // Shows the login dialog modally. The connection and the update check run only if
            // login succeeded.
            WeinxinForm wf = new WeinxinForm();
            wf.ShowDialog();
            if (IsLogin)
            {
                RainMessager.initConnection();
                if (ActiveUser.Stable.ElderThan("1.0.0.27"))
                {
                    string vi = Utils.GetAppSettingsValue("VersionIgnore");
                    if (!string.IsNullOrEmpty(vi) && ActiveUser.Stable.ElderThan(vi))
                    {
                        ProductUpdateForm f = new ProductUpdateForm(ActiveUser.Stable);
                        f.ShowDialog();
                    }
                    else
                        if (string.IsNullOrEmpty(vi))
                    {
                        ProductUpdateForm f = new ProductUpdateForm(ActiveUser.Stable);
                        f.ShowDialog();
                    }
                }
            }
        }

        public void UpdateUserInfoDialog()
        {
            // Creates the dialog on first use and refreshes its data on later calls.
            if (userInfoDialog == null) userInfoDialog = new UserInfo(ActiveUser);
            else userInfoDialog.UpdateInfo(ActiveUser);
        }

        public void ShowUserInfoDialog()
        {
            if (userInfoDialog == null) UpdateUserInfoDialog();
            userInfoDialog.ShowDialog();
        }
        #endregion


        #region Application Logic
        public void WakeLesson()
        {
            // Reads ActiveLesson.ID, so an active lesson is required. ShowPresentation also needs
            // ActivePres.
            RainMessager.WSSend(new { a = "wakelesson", l = ActiveLesson.ID });
        }

        public void ShowPresentation(int slideIndex)
        {
            RainMessager.WSSend(new { a = "showpresentation", l = ActiveLesson.ID, p = ActivePres.PresentationID, s = slideIndex, t = ActivePres.Title });
        }
        #endregion

        #region Upload
        public void initExCover()
        {
            // Starts a new thread only if none is running, so a repeat call during an export does
            // not run two exports. Background threads do not keep the process alive.
            if (exCoverThread == null || !exCoverThread.IsAlive)
            {
                exCoverThread = new System.Threading.Thread(new System.Threading.ThreadStart(StartExCover));
                exCoverThread.IsBackground = true;
                exCoverThread.Start();
            }
        }

        public void stopExCover()
        {
            if (exCoverThread != null && exCoverThread.IsAlive)
            {
                // Uses Thread.Abort, which raises ThreadAbortException in the thread;
                // StartExCover's catch then sets coverRemain to 0.
                exCoverThread.Abort();
            }
        }
 
        public void StartExCover()
        {
            try
            {
                // The show's presentation is kept here: ending the show clears ActivePres while
                // the exports go on.
                Lesson.Presentation pres = ActivePres;
                string temp = Utils.GetTemporaryDirectory();
                string uptoken = Utils.RainToken;
                IOClient ioclient = new IOClient();
                PutExtra putextra = new PutExtra();
                foreach (Microsoft.Office.Interop.PowerPoint._Slide slide in Application.ActivePresentation.Slides)
                {
                    // Exports at 640 px wide with the layout's aspect ratio: a 720 × 540 layout
                    // gives 640 × 540 / 720 = 480 px high.
                    slide.Export(String.Format("{0}\\cover{1}.png", temp, slide.SlideIndex),
                        "PNG", 640, (int)(slide.CustomLayout.Height * 640f / slide.CustomLayout.Width));
                    PutRet ret = ioclient.PutFileWithoutKey(uptoken, String.Format("{0}\\cover{1}.png", temp, slide.SlideIndex), putextra);
                    // Uploads through the Qiniu IOClient without a key, builds the URL from the
                    // bucket URL and the returned key, and stores it on the matching slide at
                    // SlideIndex - 1.
                    pres.Slides[slide.SlideIndex - 1].Cover = Conf.Config.QINIU_BUCKET_URL + ret.key;
                    coverRemain--;
                }
            }
            catch(Exception ex) { 
                string ip = ex.Message;
                // Setting the counter to 0 on any error lets UploadTimer_Tick reach completion
                // even with covers missing.
                coverRemain = 0;
            }
        }

        public void initExThumbnail()
        {
            if (exThumbThread == null || !exThumbThread.IsAlive)
            {
                exThumbThread = new System.Threading.Thread(new System.Threading.ThreadStart(StartExThumbnail));
                exThumbThread.IsBackground = true;
                exThumbThread.Start();
            }
        }

        public void stopExThumbnail()
        {
            if (exThumbThread != null && exThumbThread.IsAlive)
            {
                exThumbThread.Abort();
            }
        }

        public void StartExThumbnail()
        {
            try
            {
                // The show's presentation is kept here: ending the show clears ActivePres while
                // the exports go on.
                Lesson.Presentation pres = ActivePres;
                string temp = Utils.GetTemporaryDirectory();
                string uptoken = Utils.RainToken;
                IOClient ioclient = new IOClient();
                PutExtra putextra = new PutExtra();
                foreach (Microsoft.Office.Interop.PowerPoint._Slide slide in Application.ActivePresentation.Slides)
                {
                    // Thumbnails are 320 px wide, so a 720 × 540 layout gives 320 × 540 / 720 =
                    // 240 px high.
                    slide.Export(String.Format("{0}\\thumbnail{1}.png", temp, slide.SlideIndex), "PNG", 320, (int)(slide.CustomLayout.Height * 320f / slide.CustomLayout.Width));
                    PutRet ret = ioclient.PutFileWithoutKey(uptoken, String.Format("{0}\\thumbnail{1}.png", temp, slide.SlideIndex), putextra);
                    pres.Slides[slide.SlideIndex - 1].Thumbnail = Conf.Config.QINIU_BUCKET_URL + ret.key;
                    thumbRemain--;
                }
            }
            catch (Exception ex) { 
                string ip = ex.Message;
                // Setting the counter to 0 on any error lets UploadTimer_Tick reach completion
                // even with thumbnails missing.
                thumbRemain = 0;
            }
        }
        #endregion
        #region 课堂实时操作
        /// <summary>
        /// Like the other live-lesson calls below, this one does nothing when n is null and runs
        /// its work through n.Dispatcher.
        /// </summary>
        public void ShowProblemChart(int problemid)
        {
            if (n != null)
            {
                n.Dispatcher.Invoke(new Action(() => { n.ShowWin(1,problemid); n.Show(); }));
            }
        }

        public  void ShowQuizResult(int quizid)
        {
            if (n != null)
            {
                n.Dispatcher.Invoke(new Action(() => { n.ShowWin(2,quizid); n.Show(); }));
            }
        }
        public void HideNTWin()
        {
            if (n != null) n.Dispatcher.Invoke(new Action(() => { n.Hide(); }));
        }
        public void ShowDanmakuCurtain()
        {
            if (n != null)
            {
                // Re-activates n.SlideShowWnd after showing n.
                n.Dispatcher.Invoke(new Action(() => { n.ShowWin(3, -1); n.Show(); n.SlideShowWnd.Activate(); }));
            }
        }
        public void NewDanmaku(string danmu)
        {            
            if (n != null)
            {
                n.Dispatcher.Invoke(new Action(() => { n.dc.Shoot(danmu); }));
            }
        }
        #endregion
        #region debugging log
        private void initDebug()
        {
            // Replaces a disposed form so the log window can be reopened after being closed.
            if (logForm == null || logForm.IsDisposed)
                logForm = new LogForm();
            logForm.Show();
        }

        public void ShowDebugWin(SlideShowWindow wnd = null)
        {
            // Creates the window only once; later calls do nothing while debugWin is set.
            if (debugWin == null)
            {
                debugWin = new DebugWin();
                debugWin.ShowWin(1, 1);
                debugWin.Show();
            }
        }

        public void StartTimer()
        {
            timer.Start();
        }

        public void log(string logText)
        {
            if (Conf.Config.IS_DEBUG)
            {
                // Writes only when IS_DEBUG is set. A null string is logged as a visible marker
                // line.
                if (logText == null) logForm.appendLog("#### null string ####");
                else logForm.appendLog(logText);
            }
        }

        #endregion
        #region VSTO generated code 

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InternalStartup()
        {
            // FinishInitialization calls this before OnStartup, so both handlers are attached by
            // the time startup runs.
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
        }

        #endregion
    }
}
