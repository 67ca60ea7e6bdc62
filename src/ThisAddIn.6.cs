using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using Microsoft.Office.Tools;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using Newtonsoft.Json;
using System.Net;

namespace Rain
{
    [Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObject(0)]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.AddInBase
    {
        private Dictionary<Presentation, RainTaskPanes> taskPaneTable =
            new Dictionary<Presentation, RainTaskPanes>();

        private Dictionary<Presentation, PPTalk.Cards> CardsTable =
            new Dictionary<Presentation, PPTalk.Cards>();

        private Dictionary<Presentation, Lesson.Presentation> SlideShowTable =
            new Dictionary<Presentation, Lesson.Presentation>();

        private Dictionary<Slide, Problem.RainProblem> ProblemTable =
            new Dictionary<Slide, Problem.RainProblem>();

        private int updateInterval = 10 * 1000; // milliseconds

        public Rain.RainUser ActiveUser { get { return _user; } }
        public System.Windows.Threading.Dispatcher Dispatcher { get { return _dispatcher; } }

        public Rain.Lesson.RainLesson ActiveLesson
        {
            get
            {
                return _lesson;
            }
            set
            {
                _lesson = value;
                if (value != null)
                {
                    n = new NTWin();
                    n.p.ChangeQRCode(_lesson.QRCodeURL, _lesson.InviteCode);
                }
                else if (n != null)
                {
                    n.Dispatcher.Invoke(new Action(() =>
                    {
                        n.Close();
                        n = null;
                    }));
                }
            }
        }

        public void ShowPresentation()
        {
            gotoIndex = 1;
            try
            {
                gotoIndex = Globals.ThisAddIn.Application.ActiveWindow.Selection.SlideRange.SlideIndex;
            }
            catch { }

            Globals.ThisAddIn.Application.ActiveWindow.Presentation.SlideShowSettings.RangeType
                = PpSlideShowRangeType.ppShowAll;

            Globals.ThisAddIn.Application.ActiveWindow.Presentation.SlideShowSettings.ShowPresenterView
                = MsoTriState.msoFalse;

            Globals.ThisAddIn.Application.ActiveWindow.Presentation.SlideShowSettings.Run();
        }

        private void Application_WindowActivate(Presentation Pres, DocumentWindow Wn)
        {
            if (Pres != null && Pres.PageSetup.SlideOrientation == MsoOrientation.msoOrientationVertical)
                Globals.Ribbons.RainRibbon.SetOrientationBtn(false);
            else
                Globals.Ribbons.RainRibbon.SetOrientationBtn(true);
        }

        private void PresentationBeforeClose(Presentation Pres, ref bool Cancel)
        {
            if (_lesson != null && this.Application.Presentations.Count == 1) // will close
            {
                if (System.Windows.Forms.MessageBox.Show("结束本次授课并退出吗？", "雨课堂", System.Windows.Forms.MessageBoxButtons.YesNo,
                    System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    if (RainMessager.IsNetworkOK)
                    {
                        Globals.ThisAddIn.EndLessonNow(true, this._user.UserID, this._user.Auth, this._lesson.ID);

                        Globals.ThisAddIn.ActiveUser.Logout();
                        Globals.Ribbons.RainRibbon.SwitchLoginBtn();
                    }
                    Cancel = false;
                }
                else
                    Cancel = true;
            }
        }

        private void ThisAddIn_Shutdown(object sender, System.EventArgs e)
        {
            if (Conf.Config.IS_DEBUG)
            {
                logForm.Dispose();
            }
            RainMessager.CloseConnection();
        }

        public void ClearTableData()
        {
            CardsTable.Clear();
            SlideShowTable.Clear();
            ProblemTable.Clear();
            RainMessager.ClearData();
        }

        public void HideTaskPanes()
        {
            foreach (var kv in taskPaneTable)
            {
                kv.Value.HideAllPanes();
            }
        }

        public void ClearTaskPanes()
        {
            foreach (var kv in taskPaneTable)
            {
                kv.Value.DestroyTaskPanes();
            }
            taskPaneTable.Clear();
        }

        private void processSelectedShape(Shape selectedShape, Shape lastSelectedShape, Selection Sel)
        {
            if (selectedShape != null)
            {
                int mid = Video.MOOCVideo.GetMOOCVideoID(selectedShape);
                if (mid >= 0)
                {
                    // selected a MOOC video shape
                    GetRainTaskPanes().GetVideoPreview().TrySetMOOCVideo(mid, selectedShape);
                    ShowVideoPreview();
                }
                else if (Utils.GetShapeTag(selectedShape, "RainProblem") != null)
                {
                    // selected a problem slide
                    try
                    {
                        Slide pSlide = selectedShape.Parent as Slide;
                        if (pSlide == null)
                        {
                            if (Globals.ThisAddIn.Application.ActiveWindow.ViewType != PpViewType.ppViewNormal)
                            {
                                Globals.ThisAddIn.Application.ActiveWindow.ViewType = PpViewType.ppViewNormal;
                            }
                            Globals.ThisAddIn.Application.ActiveWindow.Panes[2].Activate();
                            pSlide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
                        }
                        precessSlideProblem(pSlide, Sel, true);
                    }
                    catch { } // outline view
                }
            }
            else if ((Globals.ThisAddIn.Application.ActiveWindow.ViewType == PpViewType.ppViewNormal))
            {
                RainTaskPanes ptps = GetRainTaskPanes();
                if (ptps != null && ptps.MultipleChoiceOptionsPane.Visible)
                {
                    Slide slide = this.Application.ActiveWindow.View.Slide as Slide;
                    if (slide == null)
                    {
                        Pane activePane = this.Application.ActiveWindow.ActivePane;
                        this.Application.ActiveWindow.Panes[2].Activate();
                        slide = Globals.ThisAddIn.Application.ActiveWindow.View.Slide as Slide;
                        if (activePane != null)
                        {
                            activePane.Activate();
                        }
                    }
                    precessSlideProblem(slide, Sel, true);
                }
            }
        }

        private void precessSlideProblem(Slide slide, Selection sel, bool aggressive)
        {
            if (slide != null)
            {
                try
                {
                    Problem.RainProblem rp = ParseProblemSlide(slide, false);
                    if ((rp is Problem.MultipleChoiceSA) || (rp is Problem.MultipleChoiceMA) || (rp is Problem.Polling))
                    {
                        if (aggressive)
                        {
                            Globals.ThisAddIn.ShowMultipleChoiceOptions(rp);
                        }
                    }
                    else
                    {
                        RainTaskPanes ptps = GetRainTaskPanes();
                        if (ptps != null && ptps.MultipleChoiceOptionsPane.Visible)
                        {
                            ptps.MultipleChoiceOptionsPane.Visible = false;
                        }
                    }
                }
                catch (Problem.ProblemException e)
                {
                    if (e.Status == 104)
                    {
                        // not a problem slide
                        ProblemTable.Remove(slide);
                        RainTaskPanes ptps = GetRainTaskPanes();
                        if (ptps != null && ptps.MultipleChoiceOptionsPane.Visible)
                        {
                            ptps.MultipleChoiceOptionsPane.Visible = false;
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(e.Message, Conf.Config.PRODUCT_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        public RainTaskPanes GetRainTaskPanes()
        {
            Presentation Pres = this.Application.ActivePresentation;
            RainTaskPanes ptps = null;
            taskPaneTable.TryGetValue(Pres, out ptps);

            return ptps;
        }

        public void ShowVideoPreview(bool backLink = false)
        {
            Presentation Pres = this.Application.ActivePresentation;
            RainTaskPanes ptps = null;
            if (taskPaneTable.TryGetValue(Pres, out ptps) && ptps != null)
            {
                ptps.ShowVideoPreview(backLink);
            }
        }
        public void ShowVideoChooser()
        {
            Presentation Pres = this.Application.ActivePresentation;
            RainTaskPanes ptps = null;
            if (taskPaneTable.TryGetValue(Pres, out ptps) && ptps != null)
            {
                ptps.ShowVideoChooser();
            }
        }
        public void ShowMultipleChoiceOptions(Problem.RainProblem problem)
        {
            RainTaskPanes ptps = null;
            if (taskPaneTable.TryGetValue(problem.Pres, out ptps) && ptps != null)
            {
                ptps.ShowMultipleChoiceOptions(problem);
            }
        }
        public Problem.RainProblem ParseProblemSlide(Slide slide, bool strict)
        {
            Problem.RainProblem problem = null;

            if (ProblemTable.TryGetValue(slide, out problem))
                problem.BuildProblem(strict);
            else
            {
                problem = Problem.ProblemFactory.NewProblem(slide, strict);
                ProblemTable[slide] = problem; // include null
            }

            return problem;
        }

        public void ShowPresAsync(Presentation activePresentation)
        {
            // Presentation has not been uploaded, create new Presentation
            if (!SlideShowTable.TryGetValue(activePresentation, out ActivePres))
            {
                ActivePres = new Lesson.Presentation(ActiveLesson);
                ActivePres.Width = activePresentation.PageSetup.SlideWidth;
                ActivePres.Height = activePresentation.PageSetup.SlideHeight;
                ActivePres.Title = Utils.GetPresentationTitle(activePresentation);

                // data for NewPresentation request to be uploaded
                foreach (Slide s in activePresentation.Slides) // Shapes & Problems
                {
                    Lesson.Slide sd = new Lesson.Slide(s.SlideIndex);
                    try
                    {
                        try
                        {
                            sd.Problem = Globals.ThisAddIn.ParseProblemSlide(s, true);
                            if (sd.Problem != null)
                            {
                                // this addin might have been upgraded and lesson has been resumed
                                sd.Problem.HideCorrectAnswer();
                            }
                        }
                        catch
                        {
                            // not a problem
                        }

                        sd.Cover = "";
                        sd.Thumbnail = "";
                    }
                    catch { } // selecting shapes on a hidden slide

                    ActivePres.AddSlide(sd);
                }

                // slide data is prepared, start export slide cover & thumbnail
                thumbRemain = coverRemain = activePresentation.Slides.Count;
                initExCover();

                SlideShowTable.Add(activePresentation, ActivePres);

                UploadTimer.Change(updateInterval, updateInterval);
            }
            else
            {
                foreach (Lesson.Slide sd in ActivePres.Slides)
                {
                    if (sd.Problem != null)
                    {
                        // this addin might have been upgraded and lesson has been resumed
                        sd.Problem.HideCorrectAnswer();
                    }
                }

                // resume QR Code
                if (ActivePres.PresentationID > 0)
                {
                    n.p.ResumeButton(true);
                    QRCodeZoomed(101);
                }

                // slide cover/thumbnail export might have been interrupted
                if (!ActivePres.DataCompleted)
                    UploadTimer.Change(updateInterval, updateInterval);
            }

            return;
        }

        private void UploadTimer_Tick(object sender)
        {
            UploadTimer.Change(Timeout.Infinite, Timeout.Infinite);

            if (coverRemain + thumbRemain == 0)
                ActivePres.DataCompleted = true;

            bool GoOn = ActivePres.PresentationID == null || ActivePres.PresentationID < 1 ?
                NewPresentation() : UpdatePresentation();

            if (GoOn)
            {
                if (ActivePres != null && ActivePres.DataCompleted)
                {
                    Globals.ThisAddIn.stopExCover();
                    Utils.DeleteDirectory(Utils.GetTemporaryDirectory());
                }
                else
                    UploadTimer.Change(updateInterval, updateInterval);
            }
            else
            {
                Globals.ThisAddIn.stopExCover();
                Utils.DeleteDirectory(Utils.GetTemporaryDirectory());
            }
        }

        public bool UpdatePresentation()
        {
            bool ret = false;
            if (ActivePres != null && ActivePres.PresentationID > 0)
            {
                CallRet post_ret = Utils.PostJSON(Conf.Config.API_HOST + "update_presentation", ActivePres);
                if (post_ret.OK)
                {
                    try
                    {
                        Lesson.NewPresentationRet response = new Lesson.NewPresentationRet();
                        JsonConvert.PopulateObject(post_ret.Response, response);
                        if (response.OK)
                        {
                            ActivePres.PresentationID = response.PresentationID;
                            RainMessager.WSSend(new
                            {
                                jcmd = "presentationupdated",
                                lid = ActiveLesson.ID,
                                pid = ActivePres.PresentationID,
                                done = ActivePres.DataCompleted
                            });
                            ret = true;
                        }
                        else  // OK = false
                        {
                            Globals.ThisAddIn.ShowMessage(response.Msg, null, false);
                        }
                    }
                    catch
                    {
                        Globals.ThisAddIn.ShowMessage("操作失败，请重试", null, false);
                    }
                }
                else
                {  // post failed
                    Globals.ThisAddIn.ShowMessage("上传幻灯片失败，请检查网络并重新开启授课", null, false);
                }
            }
            return ret;  // false means STOP
        }

        public bool NewPresentation()
        {            
            bool ret = false;
            if (ActivePres != null)
            {
                CallRet post_ret = Utils.PostJSON(Conf.Config.API_HOST + "new_presentation", ActivePres);
                if (post_ret.OK)
                {
                    try
                    {
                        Lesson.NewPresentationRet response = new Lesson.NewPresentationRet();
                        JsonConvert.PopulateObject(post_ret.Response, response);
                        if (response.OK)
                        {
                            ActivePres.PresentationID = response.PresentationID;
                            for (int si = 0; si < ActivePres.Slides.Count; si++)
                            {
                                if (response.SlidesID[si].Contains(":"))
                                {
                                    ActivePres.Slides[si].SlideID = Convert.ToInt32(response.SlidesID[si].Substring(0, response.SlidesID[si].IndexOf(":")));
                                    ActivePres.Slides[si].Problem.ProblemID = Convert.ToInt32(response.SlidesID[si].Substring(response.SlidesID[si].IndexOf("-") + 1));
                                }
                                else
                                    ActivePres.Slides[si].SlideID = Convert.ToInt32(response.SlidesID[si]);
                            }
                            RainMessager.WSSend(new
                            {
                                jcmd = "presentationcreated",
                                lid = ActiveLesson.ID,
                                pid = ActivePres.PresentationID,
                                done = ActivePres.DataCompleted
                            });
                            n.Dispatcher.Invoke(new Action(() =>
                            {
                                n.p.ResumeButton(false);
                            }));
                            ret = true;
                        }
                        else  // OK = false
                        {
                            Globals.ThisAddIn.ShowMessage(response.Msg, null, false);
                        }
                    }
                    catch
                    {
                        Globals.ThisAddIn.ShowMessage("操作失败，请重试", null, false);
                    }
                }
                else
                {  // post failed
                    Globals.ThisAddIn.ShowMessage("上传幻灯片失败，请检查网络并重新开启授课", null, false);
                }
            }
            return ret;  // retry?
        }      

        private void DoBeginSlideShow(SlideShowWindow wnd)
        {
            if (this.IsLogin && _lesson != null)
            {
                wnd.View.GotoSlide(gotoIndex, MsoTriState.msoTrue);

                if (n != null)  // n may be null after download (if n is null, ShowPresAsync will do)
                {
                    n.Dispatcher.Invoke(new Action(() =>
                    {
                        if (n.Content != n.p)
                        {
                            n.Content = n.p;
                        }
                    }));
                }

                CalSizePosition(wnd);
                n.SlideShowWnd = wnd;
                n.Width = aWidth;
                n.Height = aHeight;
                n.Left = aLeft;
                n.Top = aTop;

                msgWin.Width = aWidth;
                msgWin.Height = aHeight;
                msgWin.Left = aLeft;
                msgWin.Top = aTop;

                if (this.SharedVersion)  // shared lesson in other server
                {
                    if (SlideShowTable.TryGetValue(wnd.Presentation, out ActivePres))  // presentation has been started
                    {
                        StartRainLesson(wnd);
                    }
                    else  // alert that not supported
                    {
                        n.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                n.sv.Init(aWidth, aHeight);
                                n.ShowWin(5, -1);
                                n.Show();
                            }
                            catch (Exception) { }
                        }));
                    }
                }
                else
                {
                    StartRainLesson(wnd);
                }
            }
        }

        public void StartRainLesson(SlideShowWindow wnd)
        {
            n.p.SlideShowWnd = wnd;
            ShowRainPad();
            ShowPresAsync(wnd.Presentation);
        }
        public void ShowRainPad()
        {
            try
            {
                IsSlideShow = true;

                n.ShowWin(0, -1);
                n.p.AdjustQRCode(n.Width, n.Height);
                n.p.Visibility = System.Windows.Visibility.Visible;
                n.Show();
                n.p.DownloadAndShowQRCode();
            }
            catch (Exception) { }
        }

        public int GetNWinPage()
        {
            if (n != null) return n.GetShowWin();
            return -1;
        }

        private void CalSizePosition(SlideShowWindow wnd)
        {
            aWidth = wnd.Presentation.PageSetup.SlideWidth * wnd.View.Zoom / 100.0f * 96.0f / 72.0f;
            aHeight = wnd.Presentation.PageSetup.SlideHeight * wnd.View.Zoom / 100.0f * 96.0f / 72.0f;
            aLeft = wnd.Left * 96.0f / 72.0f + (wnd.Width * 96.0f / 72.0f - aWidth) / 2.0f;
            aTop = wnd.Top * 96.0f / 72.0f + (wnd.Height * 96.0f / 72.0f - aHeight) / 2.0f;
        }

        public void ShowMessaggeBox()
        {
            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
            {
                System.Windows.Forms.MessageBox.Show("网络不可用，请检查网络连接后点击头像右边的“服务重连”按钮。", "错误",
                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }));
        }

        public bool ShowMessage(string msg, string btnText, bool showOK)
        {
            if (msgWin != null && ActivePres != null && n != null && n.Visibility == System.Windows.Visibility.Visible)
            {
                msgWin.Dispatcher.Invoke(new Action(() =>
                {
                    msgWin.SetMessage(msg, btnText, showOK);
                }));
                return true;
            }
            else
            {
                return false;
            }
        }

        public void HideMessage()
        {
            if (msgWin != null && ActivePres != null && n != null && n.Visibility == System.Windows.Visibility.Visible)
            {
                msgWin.Dispatcher.Invoke(new Action(() =>
                {
                    msgWin.Hide();
                }));
            }
        }

        public void MsgWinClick(object obj)
        {
            Globals.ThisAddIn.RainMessager.Reconnect();
            HideMessage();
        }

        private void DoEndSlideShow(Presentation pres)
        {
            if (n != null && n.p.SlideShowWnd != null)  // started
            {
                IsSlideShow = false;

                // show correct answers
                foreach (Lesson.Slide sd in ActivePres.Slides)
                    if (sd.Problem != null)
                        sd.Problem.ShowCorrectAnswer();

                UploadTimer.Change(Timeout.Infinite, Timeout.Infinite);

                n.p.SlideShowWnd = null;
                n.Hide();

                EndPresentation();
            }
        }

        int currentSlideIndex = 0; // initilied as not on rain pad
        bool sliceSend;
        private void Timer_Tick(object sender)
        {
            timer.Change(Timeout.Infinite, Timeout.Infinite);

            if (currentSlideIndex == 0)
                return;
            else
            {
                if (this.IsLogin && ActivePres != null && ActivePres.PresentationID != null
                    && ActivePres.PresentationID > 0)
                {
                    RainMessager.WSSend(new {
                        jcmd = "slidenav", lid = ActiveLesson.ID, pid = ActivePres.PresentationID, index = currentSlideIndex, submit = false
                    });
                    sliceSend = true;
                }
            }
        }

        private void DoNextClick(SlideShowWindow wnd, Effect nEff)
        {
            timer.Change(Timeout.Infinite, Timeout.Infinite);
            if (!sliceSend)
                timer.Change(3600, 3600);
        }

        internal void DoNextSlideSlideShow(SlideShowWindow wnd)
        {
            if (this.IsLogin && ActivePres != null && ActivePres.PresentationID != null
                && ActivePres.PresentationID > 0)
            {
                currentSlideIndex = wnd.View.Slide.SlideIndex;

                RainMessager.WSSend(new
                {
                    jcmd = "slidenav",
                    lid = ActiveLesson.ID,
                    pid = ActivePres.PresentationID,
                    index = currentSlideIndex,
                    submit = true
                });

                Lesson.Slide CurrentSlide = null;
                if (currentSlideIndex > 0 && currentSlideIndex <= ActivePres.Slides.Count)
                    CurrentSlide = ActivePres.Slides[currentSlideIndex - 1];
                if (CurrentSlide != null && CurrentSlide.Problem != null && CurrentSlide.Problem.Submit != null)
                {
                    double scale = aHeight / wnd.View.Slide.CustomLayout.Height;
                    n.dc.SlideShowWnd = wnd;
                    n.dc.SetBtnPosition(
                       CurrentSlide.Problem.Submit.Left * scale,
                       CurrentSlide.Problem.Submit.Top * scale,
                       CurrentSlide.Problem.Submit.Width * scale,
                       CurrentSlide.Problem.Submit.Height * scale,
                       CurrentSlide);
                    if (!n.p.IsActive) {
                        n.Dispatcher.Invoke(new Action(() =>
                        {
                            n.ShowWin(3, -1);
                            n.Show();

                            n.SlideShowWnd.Activate();
                        }));
                    }
                }
                else
                {
                    n.dc.SetBtnVisible(false);
                }

                timer.Change(3600, 3600);
                sliceSend = false;
            }
        }

        private void DoNewPresentation(Presentation Pres)
        {
            taskPaneTable.Add(Pres, new RainTaskPanes(this, Pres));
            selectedShapeTable.Add(Pres, null);
        }

        private void DoByePresentation(Presentation Pres)
        {
            RainTaskPanes ptps = null;
            if (taskPaneTable.TryGetValue(Pres, out ptps))
            {
                if (ptps != null)
                {
                    ptps.DestroyTaskPanes();
                }
                taskPaneTable.Remove(Pres);
            }
        }

        private void DoWindowSelectionChange(Selection Sel)
        {
            try
            {
                Presentation Pres = this.Application.ActivePresentation;
                Shape lastSelectedShape = selectedShapeTable[Pres];

                gotoIndex = Globals.ThisAddIn.Application.ActiveWindow.Selection.SlideRange.SlideIndex;

                switch (Sel.Type)
                {
                    case PpSelectionType.ppSelectionNone:
                    case PpSelectionType.ppSelectionSlides:
                        if (lastSelectedShape != null)  // cancel selection
                        {
                            selectedShapeTable[Pres] = null;
                            processSelectedShape(null, lastSelectedShape, Sel);
                        }
                        else
                        {
                            processSelectedShape(null, lastSelectedShape, Sel);
                        }
                        break;
                    case PpSelectionType.ppSelectionShapes:
                    case PpSelectionType.ppSelectionText:
                        // get shape when one and only one shape is selected
                        ShapeRange shr = Sel.ShapeRange;
                        Shape selectedShape = null;
                        if (shr.Count == 1)
                        {
                            foreach (Shape shape in shr)
                            {
                                selectedShape = shape;
                            }
                        }

                        if (selectedShape != null)
                        {
                            if (lastSelectedShape != selectedShape)
                            {
                                selectedShapeTable[Pres] = selectedShape;
                                processSelectedShape(selectedShape, lastSelectedShape, Sel);
                            }
                        }

                        break;
                }
            }
            catch { }
        }

        public void EndPresentation()
        {
            // end presentation
            if (ActivePres != null)
            {
                if (ActivePres.PresentationID != null)
                {
                    new Thread(() =>
                    {
                        RainMessager.WSSend(new
                        {
                            jcmd = "showfinished",
                            lid = ActiveLesson.ID,
                            pid = ActivePres.PresentationID,
                            title = ActivePres.Title,
                        });

                        CallRet postRet = Utils.PostJSON(Conf.Config.API_HOST + "end_presentation", new
                        {
                            userid = ActiveUser.UserID,
                            auth = ActiveUser.Auth,
                            version = "0.4",
                            pid = ActivePres.PresentationID,
                            title = ActivePres.Title,
                        });

                        Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                        {
                            if (postRet.OK)
                            {
                                try
                                {
                                    RainRet response = new RainRet();
                                    JsonConvert.PopulateObject(postRet.Response, response);

                                    if (response.OK)
                                    {
                                        ActivePres = null;
                                    }
                                    else
                                    {
                                        System.Windows.Forms.MessageBox.Show(response.Msg, "错误", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                                    }
                                }
                                catch
                                {
                                    System.Windows.Forms.MessageBox.Show("操作失败，请重试", "错误", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                                }
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show("网络连接失败，请检查网络连接后重试", "错误", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            }
                        }));
                    }).Start();
                }
            }
        }

        public void EndLessonNow(bool quiet, int userid, string auth, int lessonid)
        {
            CallRet postRet = Utils.PostJSON(Conf.Config.API_HOST + "end_lesson", new
            {
                userid = userid,
                auth = auth,
                version = "0.4",
                lid = lessonid,
            });

            RainMessager.WSSend(new
            {
                jcmd = "lessonfinished",
                lid = lessonid
            });

            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
            {
                if (postRet.OK)
                {
                    try
                    {
                        RainRet response = new RainRet();
                        JsonConvert.PopulateObject(postRet.Response, response);

                        if (response.OK)
                        {
                            ActiveLesson = null;
                            SlideShowTable.Clear();
                            ProblemTable.Clear();

                            Globals.Ribbons.RainRibbon.SwitchLessonBtn();
                        }
                        else
                        {
                            if (!quiet)
                                System.Windows.Forms.MessageBox.Show(response.Msg, "错误", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        }
                    }
                    catch
                    {
                        if (!quiet)
                            System.Windows.Forms.MessageBox.Show("操作失败，请重试", "错误", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }
                }
                else
                {
                    if (!quiet)
                        System.Windows.Forms.MessageBox.Show("与服务器通信失败，请检查网络连接后重试。", "错误", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }));

            if (quiet)
            {
                ActiveLesson = null;
            }            
        }

        public void EndLesson(bool quiet, int userid, string auth, int lessonid)
        {
            new Thread(() =>
            {
                EndLessonNow(quiet, userid, auth, lessonid);
            }).Start();
        }

        public bool IsLogin
        {
            get
            {
                return this._user.IsLogined;
            }
        }

        public void ShowLogin()
        {
            LoginDialog = new Login.QRLoginForm();
            HasForm = true;
            LoginDialog.ShowDialog();
            HasForm = false;
            LoginDialog = null;

            if (IsLogin && ActiveUser.Stable.ElderThan("1.1.0.20"))
            {
                string lsIgnoreVer = Utils.GetAppSettingsValue("VersionIgnore");
                if (!string.IsNullOrEmpty(lsIgnoreVer) && ActiveUser.Stable.ElderThan(lsIgnoreVer))
                {
                    ProductUpdateForm puf = new ProductUpdateForm(ActiveUser.Stable);
                    Globals.ThisAddIn.HasForm = true;
                    puf.ShowDialog();
                    Globals.ThisAddIn.HasForm = false;
                }
                else
                {
                    if (string.IsNullOrEmpty(lsIgnoreVer))
                    {
                        ProductUpdateForm puf = new ProductUpdateForm(ActiveUser.Stable);
                        Globals.ThisAddIn.HasForm = true;
                        puf.ShowDialog();
                        Globals.ThisAddIn.HasForm = false;
                    }
                }
                
            }
        }

        public void UpdateUserInfoDialog()
        {
            if (this.userInfoDialog == null)
            {
                this.userInfoDialog = new Login.Form_UserInfo(this.ActiveUser);
            }
            else
            {
                this.userInfoDialog.UpdateInfo(this.ActiveUser);
            }
        }

        public void ShowUserInfoDialog()
        {
            if (this.userInfoDialog == null)
                UpdateUserInfoDialog();
            Globals.ThisAddIn.HasForm = true;
            this.userInfoDialog.ShowDialog();
            Globals.ThisAddIn.HasForm = false;
        }

        public void QRCodeZoomed(int qrcode)
        {
            RainMessager.WSSend(new
            {
                jcmd = "qrcodezoomed",
                lid = ActiveLesson.ID,
                qr = qrcode
            });
        }

        public void WakeLesson()
        {
            RainMessager.WSSend(new
            {
                jcmd = "wakelesson",
                lid = ActiveLesson.ID
            });
        }

        public void SpeedTest(string msgid, string rec)
        {
            RainMessager.WSSend(new
            {
                jcmd = "speedtest",
                tbo = "addin",
                id = msgid,
                lid = ActiveLesson.ID,
                rec = rec
            });
        }

        public void ShowPresentation(int slideIndex)
        {
            n.Dispatcher.Invoke(new Action(() =>
            {
                n.ShowWin(3, -1);
                n.Show();
                n.SlideShowWnd.Activate();
            }));

            RainMessager.WSSend(new
            {
                jcmd = "showpresentation",
                lid = ActiveLesson.ID,
                pid = ActivePres.PresentationID,
                index = slideIndex,
                filename = ActivePres.Title
            });
        }


        Thread exCoverThread = null;
        int coverRemain = 0, thumbRemain = 0;
        public void initExCover()
        {
            if (exCoverThread == null || !exCoverThread.IsAlive)
            {
                exCoverThread = new Thread(StartExCover);
                exCoverThread.IsBackground = true;
                exCoverThread.Start();
            }
        }
        public void stopExCover()
        {
            if (exCoverThread != null && exCoverThread.IsAlive)
            {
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
                // new folder
                string dirpath = Utils.GetTemporaryDirectory();

                // dir will be deleted after finished

                string uptoken = null;
                try
                {
                    uptoken = Utils.GetRainToken(true);
                }
                catch (Exception e1)
                {
                    ShowMessage(e1.Message, null, true);
                    return;
                }

                Qiniu.IO.IOClient ioc = new Qiniu.IO.IOClient();
                Qiniu.IO.PutExtra pe = new Qiniu.IO.PutExtra();

                int fail = 0;
                // export slides
                foreach (Slide s in this.Application.ActivePresentation.Slides)
                {
                    // 1st slice Rain pad, slides start with index(1)
                    string fileLossPart = dirpath + "\\cover" + s.SlideIndex + ".png";
                    s.Export(fileLossPart, "PNG", 640, (int)(s.CustomLayout.Height * 640.0f / s.CustomLayout.Width));
                    if (!System.IO.File.Exists(fileLossPart))
                    {
                        s.Export(fileLossPart, "PNG", 640, (int)(s.CustomLayout.Height * 640.0f / s.CustomLayout.Width));
                    }

                    if (System.IO.File.Exists(fileLossPart))
                    {
                        Qiniu.IO.PutRet putRet = ioc.PutFileWithoutKey(uptoken, fileLossPart, pe);
                        if (putRet.StatusCode == System.Net.HttpStatusCode.OK)
                        {
                            pres.Slides[s.SlideIndex - 1].Cover = Conf.Config.QINIU_BUCKET_URL + putRet.key;
                            coverRemain--;
                        }
                        else
                        {
                            if (putRet.Exception != null && !string.IsNullOrEmpty(putRet.Exception.Message) && putRet.Exception.Message.Contains("401"))
                            {
                                // token expired
                                try
                                {
                                    uptoken = Utils.GetRainToken(true);
                                }
                                catch (Exception e1)
                                {
                                    ShowMessage(e1.Message, null, true);
                                    return;
                                }
                            }

                            putRet = ioc.PutFileWithoutKey(uptoken, fileLossPart, pe);
                            if (putRet.StatusCode != System.Net.HttpStatusCode.OK)
                            {
                                pres.Slides[s.SlideIndex - 1].Cover = "rain://error/upload-error";
                                coverRemain--;
                                fail++;
                            }
                            else
                            {
                                pres.Slides[s.SlideIndex - 1].Cover = Conf.Config.QINIU_BUCKET_URL + putRet.key;
                                coverRemain--;
                            }
                        }
                    }
                    else
                    {
                        pres.Slides[s.SlideIndex - 1].Cover = "rain://error/export-error";
                        coverRemain--;
                        fail++;
                    }

                    fileLossPart = dirpath + "\\thumbnail" + s.SlideIndex + ".png";
                    s.Export(fileLossPart, "PNG", 320, (int)(s.CustomLayout.Height * 320.0f / s.CustomLayout.Width));
                    if (!System.IO.File.Exists(fileLossPart))
                    {
                        s.Export(fileLossPart, "PNG", 320, (int)(s.CustomLayout.Height * 320.0f / s.CustomLayout.Width));
                    }

                    if (System.IO.File.Exists(fileLossPart))
                    {
                        Qiniu.IO.PutRet putRet = ioc.PutFileWithoutKey(uptoken, fileLossPart, pe);
                        if (putRet.StatusCode == System.Net.HttpStatusCode.OK)
                        {
                            pres.Slides[s.SlideIndex - 1].Thumbnail = Conf.Config.QINIU_BUCKET_URL + putRet.key;
                            thumbRemain--;
                        }
                        else
                        {
                            if (putRet.Exception != null && !string.IsNullOrEmpty(putRet.Exception.Message) && putRet.Exception.Message.Contains("401"))
                            {
                                // token expired
                                try
                                {
                                    uptoken = Utils.GetRainToken(true);
                                }
                                catch (Exception e1)
                                {
                                    ShowMessage(e1.Message, null, true);
                                    return;
                                }
                            }

                            putRet = ioc.PutFileWithoutKey(uptoken, fileLossPart, pe);
                            if (putRet.StatusCode != System.Net.HttpStatusCode.OK)
                            {
                                pres.Slides[s.SlideIndex - 1].Thumbnail = "rain://error/upload-error";
                                thumbRemain--;
                                fail++;
                            }
                            else
                            {
                                pres.Slides[s.SlideIndex - 1].Thumbnail = Conf.Config.QINIU_BUCKET_URL + putRet.key;
                                thumbRemain--;
                            }
                        }
                    }
                    else
                    {
                        pres.Slides[s.SlideIndex - 1].Thumbnail = "rain://error/export-error";
                        thumbRemain--;
                        fail++;
                    }
                }
            }
            catch (Exception) { }
        }

        public void ShowProblemChart(int problemid)
        {
            if (n != null)
            {
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.ShowWin(1, problemid);
                    n.Show();
                }));
            }
        }

        public void ShowPollingChart(int pollingid)
        {
            if (n != null)
            {
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.ShowWin(4, pollingid);
                    n.Show();
                }));
            }
        }

        public void ShowQuizResult(int quizid)
        {
            if (n != null)
            {
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.ShowWin(2, quizid);
                    n.Show();
                }));
            }
        }

        public void HideNTWin()
        {
            if (n != null)
            {
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.Hide();
                }));
            }
        }

        public void SetBtnContent(string text, bool isSend)
        {
            if (n != null)
            {
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.dc.SetBtnContent(text, isSend);
                }));
            }
        }

        public void ShowDanmakuCurtain()
        {
            if (n != null)
            {
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.ShowWin(3, -1);
                    n.Show();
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

        public void NewDanmaku(string danmu)
        {
            if (n != null)
            {
                n.Dispatcher.Invoke(new Action(() =>
                {
                    n.ShowWin(3, -1);
                    n.Show();
                    n.SlideShowWnd.Activate();
                    n.dc.Shoot(danmu);
                }));
            }
        }

        public void ShowQRCode(int qrcode)
        {
            if (n != null)
            {
                n.Dispatcher.Invoke(new Action(() =>
                {
                    if (qrcode == 99)
                    {
                        n.Content = n.p;
                        n.p.ResumeButton(true);
                        n.p.Visibility = System.Windows.Visibility.Visible;
                        n.Show();
                        QRCodeZoomed(99);
                    }
                    else
                    {
                        n.p.ZoomQRCode(qrcode);
                    }
                }));
            }
        }

        public void ShowQRCode(string qrcode, string loginID, int expireSeconds)
        {
            if (LoginDialog != null)
            {
                LoginDialog.Invoke((System.Windows.Forms.MethodInvoker)(() =>
                {
                    LoginDialog.ShowQRCode(qrcode, loginID, expireSeconds);
                }));
            }
        }

        public void LoginSuccess(string jcmd, string loginID)
        {
            if (LoginDialog != null)
            {
                LoginDialog.Invoke((System.Windows.Forms.MethodInvoker)(() =>
                {
                    LoginDialog.LoginSuccess(jcmd, loginID);
                }));
            }
        }

        private void InternalStartup()
        {
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
        }

        private void initDebug()
        {
            if (logForm == null || logForm.IsDisposed)
            {
                logForm = new Debug.LogForm();
            }
            logForm.Show();
        }

        public void LogMsg(object msg)
        {
            log("System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase:" + AppDomain.CurrentDomain.SetupInformation.ApplicationBase);
        }

        public void ShowDebugWin(SlideShowWindow wnd = null)
        {
            if (debugWin == null)
            {
                debugWin = new Debug.DebugWin();
                debugWin.ShowWin(3, -1);
                debugWin.SlideShowWnd = wnd;
                if (debugWin.SlideShowWnd != null)
                {
                    SlideShowWindow tmpWnd = debugWin.SlideShowWnd;
                    debugWin.Width = tmpWnd.Presentation.PageSetup.SlideWidth * tmpWnd.View.Zoom / 100.0f * 96.0f / 72.0f;
                    debugWin.Height = tmpWnd.Presentation.PageSetup.SlideHeight * tmpWnd.View.Zoom / 100.0f * 96.0f / 72.0f;
                    debugWin.Left = tmpWnd.Left * 96.0f / 72.0f + (tmpWnd.Width * 96.0f / 72.0f - debugWin.Width) / 2.0f;
                    debugWin.Top = tmpWnd.Top * 96.0f / 72.0f + (tmpWnd.Height * 96.0f / 72.0f - debugWin.Height) / 2.0f;
                }
                else if (wnd != null)
                {
                    debugWin.SlideShowWnd = wnd;
                    debugWin.Width = wnd.Presentation.PageSetup.SlideWidth * wnd.View.Zoom / 100.0f * 96.0f / 72.0f;
                    debugWin.Height = wnd.Presentation.PageSetup.SlideHeight * wnd.View.Zoom / 100.0f * 96.0f / 72.0f;
                    debugWin.Left = wnd.Left * 96.0f / 72.0f + (wnd.Width * 96.0f / 72.0f - debugWin.Width) / 2.0f;
                    debugWin.Top = wnd.Top * 96.0f / 72.0f + (wnd.Height * 96.0f / 72.0f - debugWin.Height) / 2.0f;
                }
                debugWin.Show();
                debugWin.SlideShowWnd.Activate();
            }
        }

        public void log(string logText)
        {
            if (Conf.Config.IS_DEBUG)
            {
                logForm.Invoke((System.Windows.Forms.MethodInvoker)(() =>
                {
                    if (logText == null)
                    {
                        logForm.appendLog("#### null string ####");
                        return;
                    }
                    logForm.appendLog(logText);
                }));
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ThisAddIn(Microsoft.Office.Tools.Factory factory, System.IServiceProvider serviceProvider) :
            base(factory, serviceProvider, "AddIn", "ThisAddIn")
        {
            selectedShapeTable = new Dictionary<Presentation, Shape>();
            _dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            missing = System.Type.Missing;
            Globals.Factory = factory;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void Initialize()
        {
            base.Initialize();
            this.Application = this.GetHostItem<Microsoft.Office.Interop.PowerPoint.Application>(typeof(Microsoft.Office.Interop.PowerPoint.Application), "Application");
            Globals.ThisAddIn = this;
            System.Windows.Forms.Application.EnableVisualStyles();
            this.InitializeCachedData();
            this.InitializeControls();
            this.InitializeComponents();
            this.InitializeData();
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void FinishInitialization()
        {
            this.InternalStartup();
            this.OnStartup();
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void InitializeDataBindings()
        {
            this.BeginInitialization();
            this.BindToData();
            this.EndInitialization();
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeCachedData()
        {
            if (this.DataHost == null)
            {
                return;
            }
            if (this.DataHost.IsCacheInitialized)
            {
                this.DataHost.FillCachedData(this);
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeData()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void BindToData()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void StartCaching(string MemberName)
        {
            this.DataHost.StartCaching(this, MemberName);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void StopCaching(string MemberName)
        {
            this.DataHost.StopCaching(this, MemberName);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool IsCached(string MemberName)
        {
            return this.DataHost.IsCached(this, MemberName);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void BeginInitialization()
        {
            this.BeginInit();
            this.CustomTaskPanes.BeginInit();
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void EndInitialization()
        {
            this.CustomTaskPanes.EndInit();
            this.EndInit();
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeControls()
        {
            this.CustomTaskPanes = Globals.Factory.CreateCustomTaskPaneCollection(null, null, "CustomTaskPanes", "CustomTaskPanes", this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeComponents()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool NeedsFill(string MemberName)
        {
            return this.DataHost.NeedsFill(this, MemberName);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void OnShutdown()
        {
            this.CustomTaskPanes.Dispose();
            base.OnShutdown();
        }
    }
}
