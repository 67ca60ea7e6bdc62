/*
 * Uploads an open PowerPoint presentation and shows the progress in a small dialog. The slides are
 * read into a PaperInfo, each kept shape is exported as a PNG into a temporary directory, the
 * files are uploaded, and the paper is posted as JSON. The result is then shown as pushed, or as a
 * downloaded QR image. Showing the form arms a timer that starts paperWorker, whose PARSING report
 * starts exportWorker; exportWorker starts uploadWorker after its first export, or at once when
 * nothing needs exporting. The three workers share uploadQueue, with exportIndex and uploadIndex
 * as cursors, and uploadState, whose numeric order decides when each loop ends. PowerPoint reads
 * and shape exports run on the UI thread through Invoke, while file uploads run on uploadWorker's
 * thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Qiniu.Conf;
using Qiniu.IO;
using Newtonsoft.Json;
using RainForms;
using Office = Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Rain.PPTalk;
using Rain.Paper;

namespace Rain.Paper
{
    /// <summary>
    /// 课件上传界面
    /// </summary>
    public class PaperUploadForm : ShadowForm
    {
        /// <summary>
        /// Presentation being uploaded; it is read on the UI thread while building the paper, and
        /// its slide count is the total shown in the per-file upload progress.
        /// </summary>
        PowerPoint.Presentation _Pres;

        /// <summary>
        /// Shapes waiting to be exported and uploaded, in slide and shape order; filled by
        /// paperWorker's second pass and recreated each time the form is shown, with exportIndex
        /// and uploadIndex as cursors into it.
        /// </summary>
        List<IUploadable> uploadQueue;

        /// <summary>
        /// Stage shared by all three workers; the constants below are ordered on purpose. The
        /// export loop runs while this is at most EXPORTING and the upload loop while at most
        /// UPLOADING, so setting any higher value, such as FAILED, ends both loops.
        /// paperWorker_RunWorkerCompleted treats anything below EXPORTING as an early failure, and
        /// posting treats PUSHED and above as success.
        /// </summary>
        int uploadState;
        /// <summary>
        /// 初始状态
        /// </summary>
        const int INITIAL = 0;
        /// <summary>
        /// 预备
        /// </summary>
        const int PREPARING = 10;
        /// <summary>
        /// 解析
        /// </summary>
        const int PARSING = 20;
        /// <summary>
        /// 导出
        /// </summary>
        const int EXPORTING = 30;
        /// <summary>
        /// 上传
        /// </summary>
        const int UPLOADING = 40;
        /// <summary>
        /// 提交
        /// </summary>
        const int POSTING = 60;
        /// <summary>
        /// 失败
        /// </summary>
        const int FAILED = 80;
        /// <summary>
        /// 未经授权
        /// </summary>
        const int UNAUTHORIZED = 90;
        /// <summary>
        /// 推送成功
        /// </summary>
        const int PUSHED = 98;
        /// <summary>
        /// 二维码获取中
        /// </summary>
        const int QR_CODING = 99;
        /// <summary>
        /// 成功上传
        /// </summary>
        const int ENDED = 100;

        /// <summary>
        /// Uploads that returned a non-empty URL; used only in the failure-ratio test of
        /// uploadWorker_DoWork.
        /// </summary>
        int uploadSucCount;

        /// <summary>
        /// Uploads that returned an empty URL; an exception during an upload fails the run at once
        /// instead of counting here.
        /// </summary>
        int uploadErrCount;

        /// <summary>
        /// Temporary directory that receives one exported PNG per queued shape; uploadWorker
        /// deletes it once every file is uploaded and before the paper is posted.
        /// </summary>
        string tdir;

        /// <summary>
        /// Paper model built by paperWorker from the visible slides after the first; uploaded
        /// shapes get their URL filled in before the whole object is posted to /api/new_paper.
        /// </summary>
        PaperInfo paper;

        /// <summary>
        /// Count of shapes whose export returned false; such entries have LocalPath set to null and
        /// are skipped by the uploader.
        /// </summary>
        int exportErrCount;
        /// <summary>
        /// Number of queue entries already exported; the uploader never passes it, so it only sends
        /// finished files, and reaching 1 starts uploadWorker.
        /// </summary>
        int exportIndex;
        /// <summary>
        /// Next queue entry to upload; it advances for skipped entries as well as uploaded ones.
        /// </summary>
        int uploadIndex;

        /// <summary>
        /// Timer that defers starting paperWorker until after the form is shown; it is created
        /// stopped and stopped again on its first tick.
        /// </summary>
        private System.Threading.Timer delayStart;

        /// <summary>
        /// Set by the cancel button; read through Stopping.
        /// </summary>
        bool _cancellationPending;
        /// <summary>
        /// Set once FormClosing lets the form close; read through Stopping.
        /// </summary>
        bool _closeFormPending;

        /// <summary>
        /// Detail text for the failure screens, written by the worker that failed and read by the
        /// progress or completion handler that shows it.
        /// </summary>
        string failedMsg;

        /// <summary>
        /// Server ID of the new paper; it stays -1 until /api/new_paper answers OK, and MoveResult
        /// does nothing unless it is positive.
        /// </summary>
        public int PaperID = -1;

        /// <summary>
        /// 指定上传到单位ID
        /// </summary>
        public int TargetID;
        /// <summary>
        /// 指定上传到单位名称
        /// </summary>
        public string TargetName;

        /// <summary>
        /// Line about moving the paper to the target unit, computed after a successful post and put
        /// before the detail text of the PUSHED, QR_CODING and ENDED screens; null leaves it out.
        /// </summary>
        private string _preDetails;

        private IContainer components;
        /// <summary>
        /// The three workers form a pipeline: paperWorker builds the paper, exportWorker renders
        /// shapes to files, and uploadWorker sends them and posts the paper.
        /// </summary>
        private BackgroundWorker paperWorker;
        private BackgroundWorker uploadWorker;
        private BackgroundWorker exportWorker;
        /// <summary>
        /// MainPanel holds the message panel and the logo; ResetMessageLayout positions the labels
        /// relative to both.
        /// </summary>
        private Panel MainPanel;
        private Panel MessagePanel;
        private Label detailsMessage;
        private Label uploadMessage;
        private PictureBox logoPic;
        private Button cancelBtn;
        /// <summary>
        /// The visibility of closeBtn doubles as the close permission that
        /// PaperUploadForm_FormClosing checks.
        /// </summary>
        private Button closeBtn;

        public PaperUploadForm(PowerPoint.Presentation Pres)
        {
            // Only the presentation is stored here; no work starts until the form is shown.
            _Pres = Pres;

            InitializeComponent();

            SkinMobile = true;

            // Due time and period are both Infinite, so the timer is created stopped;
            // PaperUploadForm_Shown arms it.
            delayStart = new System.Threading.Timer(new TimerCallback(DelayStart_Tick), null, Timeout.Infinite, Timeout.Infinite);
        }

        private void PaperUploadForm_Load(object sender, EventArgs e)
        {
            // Applies the current culture's resources and subscribes to the static culture-change
            // event; FormClosed removes the subscription so the event no longer refers to a closed
            // form.
            ApplyResources();
            ResourcesManager.CultureChanged += ResourcesManager_CultureChanged;
        }

        void ResourcesManager_CultureChanged(object sender, EventArgs e)
        {
            ApplyResources();
        }
        private void PaperUploadForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            ResourcesManager.CultureChanged -= ResourcesManager_CultureChanged;
        }

        private void ApplyResources()
        {
            // Re-applies localized layout and text for ResourcesManager.CurrentResourcesCulture,
            // while keeping the state the run has set: both label texts, both buttons' visibility
            // and the logo image, which may already be a downloaded QR image. Without these saves,
            // a culture change during an upload would reset the labels to their resource text and
            // could show the wrong button.
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(PaperUploadForm));
            var culture = ResourcesManager.CurrentResourcesCulture;
            MainPanel.SuspendLayout();
            MessagePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logoPic)).BeginInit();
            SuspendLayout();

            resources.ApplyResources(MainPanel, "MainPanel", culture);
            resources.ApplyResources(MessagePanel, "MessagePanel", culture);
            string txtuploadMessage = uploadMessage.Text;
            resources.ApplyResources(uploadMessage, "uploadMessage", culture);
            uploadMessage.Text = txtuploadMessage;
            string txtdetailsMessage = detailsMessage.Text;
            resources.ApplyResources(detailsMessage, "detailsMessage", culture);
            detailsMessage.Text = txtdetailsMessage;
            bool bccloseBtnVisible = closeBtn.Visible;
            resources.ApplyResources(closeBtn, "closeBtn", culture);
            if (closeBtn.Visible != bccloseBtnVisible) closeBtn.Visible = bccloseBtnVisible;
            bool bccancelBtnVisible = cancelBtn.Visible;
            resources.ApplyResources(cancelBtn, "cancelBtn", culture);
            if (cancelBtn.Visible != bccancelBtnVisible) cancelBtn.Visible = bccancelBtnVisible;
            Image timglogoPic = logoPic.Image;
            resources.ApplyResources(logoPic, "logoPic", culture);
            // The saved image is restored only when there was one; a null image lets the resource
            // image stand.
            if (timglogoPic != null && logoPic.Image != timglogoPic) logoPic.Image = timglogoPic;
            resources.ApplyResources(this, "$this", culture);
            MainPanel.ResumeLayout(false);
            MessagePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.logoPic)).EndInit();
            ResumeLayout(false);


            // The saved texts are written once more after every resource, including the form's
            // own, is applied, and the labels are then laid out for the current logo visibility.
            uploadMessage.Text = txtuploadMessage;
            detailsMessage.Text = txtdetailsMessage;
            ResetMessageLayout();
        }

        #region 窗口事件

        /// <summary>
        /// 延时启动
        /// </summary>
        /// <param name="sender"></param>
        private void DelayStart_Tick(object sender)
        {
            // The timer is stopped before the worker starts, so the 100 ms period set in Shown
            // cannot fire again and call RunWorkerAsync on a busy worker, which would throw.
            delayStart.Change(Timeout.Infinite, Timeout.Infinite);
            paperWorker.RunWorkerAsync();
        }

        private void enQueue(IUploadable shape,string localPath,int slideIndex)
        {
            // Records where the shape will be exported and which slide it belongs to; exportWorker
            // writes to LocalPath and the uploader reports SlideIndex as progress.
            shape.LocalPath = localPath;
            shape.SlideIndex = slideIndex;
            uploadQueue.Add(shape);
        }

        /// <summary>
        /// 枚举课件，并构造
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void paperWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread but does almost all its work inside one Invoke, so every
            // PowerPoint call happens on the UI thread. A plain return from the lambda leaves
            // uploadState at PREPARING, and paperWorker_RunWorkerCompleted then shows failedMsg;
            // paths that want the parse-failure text set FAILED and report it instead.
            BackgroundWorker worker = sender as BackgroundWorker;

            uploadState = PREPARING;
            worker.ReportProgress(uploadState);

            paper = new PaperInfo();

            // A cancel between showing the form and this point ends the worker before the
            // presentation is touched.
            if (Stopping)
                return;

            this.Invoke(new MethodInvoker(() =>
            {
                paper.Title = Utils.GetPresentationTitle_Exact(_Pres);
                // An empty title stops the run with failedMsg set and uploadState still at
                // PREPARING.
                if (String.IsNullOrWhiteSpace(paper.Title))
                {
                    failedMsg = Rain.Properties.Resources.String_UPLOAD_ERRORMSG_PAPER_NOTITLE;
                    return;
                }
                // The first slide is never added to the paper, so a one-slide deck has nothing to
                // upload.
                if (_Pres.Slides.Count == 1)
                {
                    failedMsg = Rain.Properties.Resources.String_UPLOAD_ERRORMSG_PAPER_NOSLIDE;
                    return;
                }
                paper.Width = _Pres.PageSetup.SlideWidth;
                paper.Height = _Pres.PageSetup.SlideHeight;

                // Becomes true only when at least one slide parses as a problem; without one the
                // paper is rejected below.
                bool hasSlide = false;

                Exception accessDeniedException = null;

                // Both dictionaries are filled by RainCoursewareHelper across all slides; any
                // entry left in deniedCoursewares after the loop aborts the upload, while
                // accessDeniedException stops the scan at once.
                Dictionary<string, string> signRainCoursewares = new Dictionary<string, string>();
                Dictionary<string, RainCourseInfo> deniedCoursewares = new Dictionary<string, RainCourseInfo>();
                for (int i = 1; i <= _Pres.Slides.Count; i++)
                {
                    if (worker.CancellationPending || Stopping)
                    {
                        // e is captured by the lambda, so this marks the worker's result as
                        // cancelled.
                        e.Cancel = true;
                        return;
                    }
                    // An exception from one slide is swallowed and the scan moves on to the next
                    // slide.
                    try
                    {
                        var _pptSlide = _Pres.Slides[i];
                        // Hidden slides are neither checked nor added to the paper.
                        if (_pptSlide.SlideShowTransition.Hidden == Office.MsoTriState.msoTrue)
                            continue;

                        RainCoursewareHelper.CheckSlide(_pptSlide, ref signRainCoursewares, ref deniedCoursewares, out accessDeniedException);
                        if (accessDeniedException != null)
                            break;

                        // Slide 1 only has its title shape checked and is then skipped, so it
                        // never becomes a PaperSlide.
                        if (_pptSlide.SlideIndex == 1)
                        {
                            try
                            {
                                if (_pptSlide.Shapes.HasTitle == Office.MsoTriState.msoTrue)
                                {
                                    RainCoursewareHelper.CheckShape(_pptSlide.Shapes.Title, ref signRainCoursewares, ref deniedCoursewares, out accessDeniedException);
                                    // This break sits outside any shape loop, so it leaves the
                                    // slide loop directly.
                                    if (accessDeniedException != null)
                                        break;
                                }
                            }
                            catch { }
                            continue;
                        }

                        // Each other visible slide is added before it is parsed, so it stays in
                        // the paper even when its problem parse throws status 104.
                        var slide = new PaperSlide(_pptSlide);
                        paper.Slides.Add(slide);
                        //检查是否是题目
                        try
                        {
                            String msg = null;
                            // ParseProblemSlide reports errors through msg; only a message that is
                            // still non-empty after CR and LF are trimmed fails the upload, with
                            // the resource's closing text appended.
                            slide.Problem = Globals.ThisAddIn.ParseProblemSlide(_pptSlide, true, ref msg);
                            if (!String.IsNullOrEmpty(msg))
                            {
                                msg = msg.Trim(new char[] { '\r', '\n' });
                                if (!String.IsNullOrEmpty(msg))
                                {
                                    uploadState = FAILED;
                                    failedMsg = msg + Rain.Properties.Resources.String_RAINPROBLEM_WARNINGMSG_ENDPART;
                                    worker.ReportProgress(uploadState);
                                    return;
                                }
                            }
                        }
                        catch (Rain.Problem.ProblemException pe)
                        {
                            int status = pe.Status;
                            // Status 104 drops the slide from the add-in's problem table and
                            // carries on without a Problem from this call; any other status stops
                            // the run with the exception message and the state still at PREPARING.
                            if (status == 104)
                            {
                                Globals.ThisAddIn.ProblemTable.Remove(_pptSlide);
                            }
                            else
                            {
                                failedMsg = pe.Message;
                                return;
                            }
                        }
                        if (slide.Problem != null)
                            hasSlide = true;

                        // Every shape is checked as well; the break inside only ends this shape
                        // loop, so the test after it is what ends the slide loop.
                        for (int j = 1; j <= _pptSlide.Shapes.Count; j++)
                        {
                            try
                            {
                                RainCoursewareHelper.CheckShape(_pptSlide.Shapes[j], ref signRainCoursewares, ref deniedCoursewares, out accessDeniedException);
                                if (accessDeniedException != null)
                                    break;
                            }
                            catch { }
                        }
                        if (accessDeniedException != null)
                            break;
                    }
                    catch { }
                }

                // A denial raised by a check fails the run, with the exception message inserted
                // into the access-denied format.
                if (accessDeniedException != null)
                {
                    uploadState = FAILED;
                    failedMsg = String.Format(Rain.Properties.Resources.String_RAINCOURSEWARE_ERRORFORMAT_ACCESSDENIED, accessDeniedException.Message);
                    worker.ReportProgress(uploadState);
                    return;
                }

                // Denied coursewares end the run by closing the form: closeBtn is made visible
                // first so FormClosing lets Close go ahead, and the denied list is handed to the
                // add-in through DeniedRainCoursewares.
                if (deniedCoursewares.Count > 0)
                {
                    uploadState = FAILED;
                    worker.ReportProgress(uploadState);
                    closeBtn.Visible = true;
                    cancelBtn.Visible = false;

                    List<RainCourseInfo> coursewares = new List<RainCourseInfo>();
                    foreach (var pair in deniedCoursewares)
                    {
                        coursewares.Add(pair.Value);
                    }
                    Globals.ThisAddIn.DeniedRainCoursewares = coursewares;
                    Close();
                    return;
                }


                // No slide parsed as a problem, so the run fails with the no-slide message and the
                // state still at PREPARING.
                if (!hasSlide)
                {
                    failedMsg = Rain.Properties.Resources.String_UPLOAD_ERRORMSG_PAPER_NOSLIDE;
                    return;
                }

                // The handler for this report starts exportWorker; the export loop sleeps while
                // the state is still PARSING, so it waits until the queue below is complete.
                uploadState = PARSING;
                worker.ReportProgress(uploadState);


                // Second pass over the kept slides collects their shapes and queues those that
                // need a file.
                for (int i = 0; i < paper.Slides.Count; i++)
                {
                    try
                    {
                        var slide = paper.Slides[i];
                        var _pptSlide = slide.GetPPTSlide();
                        if (_pptSlide.SlideShowTransition.Hidden == Office.MsoTriState.msoTrue)
                            continue;
                        for (int j = 1; j <= _pptSlide.Shapes.Count; j++)
                        {
                            try
                            {
                                var _pptShape = _pptSlide.Shapes[j];
                                // Invisible shapes, problem-tagged shapes and the two tip shapes
                                // are left out of the paper.
                                if (_pptShape.Visible == Office.MsoTriState.msoFalse || PPTTagUtils.GetShapeTag(_pptShape, PPTTagUtils.PROBLEM_TYPE_TAG) != null || PPTTagUtils.GetShapeTag(_pptShape, "RAINCOURSEWARETIP") != null || PPTTagUtils.GetShapeTag(_pptShape, "PRODUCTVERSIONTIP") != null)
                                    continue;
                                // A shape with zero width or height is still kept if it has text,
                                // a visible fill or a visible line.
                                if (_pptShape.Height == 0 || _pptShape.Width == 0)
                                {
                                    if ((_pptShape.HasTextFrame == Office.MsoTriState.msoFalse || _pptShape.TextFrame.HasText == Office.MsoTriState.msoFalse) && _pptShape.Fill.Visible == Office.MsoTriState.msoFalse && _pptShape.Line.Visible == Office.MsoTriState.msoFalse)
                                        continue;
                                }
                                var shape = new Shape(_pptShape, null);
                                slide.Shapes.Add(shape);
                                // A shape tagged with a stored URL reuses it and is neither
                                // exported nor uploaded; any other shape gets a path such as
                                // tdir\slide_3_7.png for shape ID 7 on slide 3.
                                var rainShapeURL = PPTTagUtils.GetRainShapeURL(_pptShape);
                                if (rainShapeURL == null)
                                    enQueue(shape, String.Format(@"{0}\slide_{1}_{2}.png", tdir, _pptSlide.SlideIndex, _pptShape.Id), _pptSlide.SlideIndex);
                                else
                                    shape.URL = rainShapeURL;
                            }
                            catch { }
                        }
                    }
                    catch { }
                }
                // EXPORTING tells exportWorker the queue is complete; after exporting every entry,
                // it moves the state to UPLOADING.
                uploadState = EXPORTING;
                worker.ReportProgress(uploadState);
            }));
        }

        /// <summary>
        /// 课件构造进度报告
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void paperWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The Invoke wrappers put each label change on the UI thread, whatever thread raises
            // this event; reports after a cancel or close are ignored.
            BackgroundWorker worker = sender as BackgroundWorker;
            if (worker.CancellationPending || Stopping)
                return;

            // Only these four values are reported by paperWorker; the later states come from the
            // other workers.
            switch (e.ProgressPercentage)
            {
                case PREPARING:
                    this.Invoke(new MethodInvoker(() =>
                    {
                        uploadMessage.Text = Rain.Properties.Resources.String_UPLOAD_PROGRESSMSG_GENERAL_PARSE_PREPARING;
                        if (!String.IsNullOrEmpty(detailsMessage.Text))
                            detailsMessage.Text = String.Empty;
                        ResetMessageLayout();
                    }));
                    break;
                case PARSING:
                    this.Invoke(new MethodInvoker(() =>
                    {
                        uploadMessage.Text = Rain.Properties.Resources.String_UPLOAD_PROGRESSMSG_GENERAL_PARSE_PARSING;
                        if (!String.IsNullOrEmpty(detailsMessage.Text))
                            detailsMessage.Text = String.Empty;
                        ResetMessageLayout();
                        // Starts the export loop, which sleeps while the state is PARSING and
                        // drains the queue once EXPORTING is set.
                        exportWorker.RunWorkerAsync();
                    }));
                    break;
                case EXPORTING:
                    this.Invoke(new MethodInvoker(() =>
                    {
                        uploadMessage.Text = Rain.Properties.Resources.String_UPLOAD_PROGRESSMSG_GENERAL_PARSE_EXPORTING;
                        if (!String.IsNullOrEmpty(detailsMessage.Text))
                            detailsMessage.Text = String.Empty;
                        ResetMessageLayout();
                    }));
                    break;
                case FAILED:
                    // FAILED cancels this worker and swaps the cancel button for the close button,
                    // so the dialog can be dismissed.
                    worker.CancelAsync();
                    this.Invoke(new MethodInvoker(() =>
                    {
                        uploadMessage.Text = Rain.Properties.Resources.String_UPLOAD_PROGRESSMSG_PAPER_PARSE_FAILED;
                        detailsMessage.Text = String.IsNullOrWhiteSpace(failedMsg) ? String.Empty : failedMsg;
                        ResetMessageLayout();
                        closeBtn.Visible = true;
                        cancelBtn.Visible = false;
                    }));
                    break;
            }
        }

        /// <summary>
        /// 课件构造完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void paperWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            // Runs that were cancelled or closed show nothing more here.
            if (worker.CancellationPending || Stopping)
            {
                return;
            }

            // Early returns in paperWorker_DoWork leave PREPARING (10), so failedMsg, or an empty
            // detail, is shown here. FAILED (80) is above EXPORTING (30), so those runs are left
            // to the progress handler, and a completed parse at EXPORTING passes through.
            if (uploadState < EXPORTING)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    uploadMessage.Text = Rain.Properties.Resources.String_UPLOAD_PROGRESSMSG_GENERAL_FAILED;
                    detailsMessage.Text = String.IsNullOrWhiteSpace(failedMsg) ? String.Empty : failedMsg;
                    ResetMessageLayout();
                    closeBtn.Visible = true;
                    cancelBtn.Visible = false;
                }));
            }
        }

        /// <summary>
        /// 窗口显示时触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PaperUploadForm_Shown(object sender, EventArgs e)
        {
            // Resets all run state each time the form is shown, then arms the timer that starts
            // paperWorker.
            uploadMessage.Text = Rain.Properties.Resources.String_UPLOAD_PROGRESSMSG_GENERAL_INITIALIZING;
            detailsMessage.Text = String.Empty;

            ResetMessageLayout();

            uploadState = INITIAL;
            uploadQueue = new List<IUploadable>();
            exportIndex = uploadIndex = 0;
            // Each showing gets a new temporary directory for the exported images.
            tdir = Utils.GetTemporaryDirectory();
            cancelBtn.Visible = true;
            // First tick after 100 ms; DelayStart_Tick stops the timer before starting the worker.
            delayStart.Change(100, 100);
        }

        #endregion

        #region 导出

        /// <summary>
        /// 导出工作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exportWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Exports queue entries one at a time while the state is at most EXPORTING. With an
            // empty queue it moves straight to UPLOADING and starts the uploader, which then finds
            // nothing to send and posts the paper. Each export runs on the UI thread, and a failed
            // export nulls LocalPath so the uploader skips it. After the last entry, with the
            // state at EXPORTING, it sets UPLOADING, which ends this loop and the uploader's wait.
            BackgroundWorker worker = sender as BackgroundWorker;
            while (uploadState <= EXPORTING)
            {
                if (worker.CancellationPending || Stopping)
                {
                    e.Cancel = true;
                    break;
                }
                if (uploadQueue.Count == 0)
                {
                    uploadState = UPLOADING;
                    uploadWorker.RunWorkerAsync();
                }
                else if (exportIndex < uploadQueue.Count)
                {
                    var uo = uploadQueue[exportIndex];
                    if (Stopping)
                        break;
                    this.Invoke(new MethodInvoker(() =>
                    {
                        if (!uo.Export(uo.LocalPath))
                        {
                            uo.LocalPath = null;
                            exportErrCount++;
                        }
                    }));
                    exportIndex++;
                    // The uploader is started once, after the first file exists, and afterwards
                    // follows exportIndex.
                    if (exportIndex == 1)
                    {
                        uploadWorker.RunWorkerAsync();
                    }
                }
                else if (uploadState == PARSING)
                {
                    // The queue may still be filling, so the loop waits for paperWorker.
                    Thread.Sleep(100);
                }
                else
                {
                    // Every entry is exported and the queue is complete; the exportWorker progress
                    // handler takes no action on this report.
                    uploadState = UPLOADING;
                    worker.ReportProgress(uploadState);
                }
            }
        }

        /// <summary>
        /// 导出进度报告
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exportWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            if (worker.CancellationPending || Stopping)
            {
                return;
            }
            int status = e.ProgressPercentage;

        }

        /// <summary>
        /// 导出完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exportWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }
        #endregion

        #region 上传

        /// <summary>
        /// 上传工作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uploadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Uploads exported files in queue order while the state is at most UPLOADING, then
            // posts the paper and turns the server reply into the final state. One token, one
            // client and one PutExtra are reused for every file.
            BackgroundWorker worker = sender as BackgroundWorker;
            string token;
            IOClient client;
            PutExtra extra;

            try
            {
                // Without a token the run fails before any file is sent; setting FAILED also ends
                // the export loop.
                token = Utils.GetRainToken(false);
            }
            catch (Exception ex)
            {
                uploadState = FAILED;
                failedMsg = ex.Message;
                worker.ReportProgress(uploadState);
                return;
            }
            client = new IOClient();
            try
            {
                // With USEIEPROXY off, an empty WebProxy sends requests directly; with it on, the
                // system default proxy is used. An exception here leaves the client's own proxy
                // setting.
                if (!Conf.Config.USEIEPROXY)
                    client.Proxy = new WebProxy();
                else
                    client.Proxy = WebRequest.DefaultWebProxy;
            }
            catch { }

            extra = new PutExtra();
            while (uploadState <= UPLOADING)
            {
                if (worker.CancellationPending || Stopping)
                {
                    e.Cancel = true;
                    break;
                }
                // Only entries that are already exported are taken, so uploadIndex never passes
                // exportIndex.
                if (uploadIndex < exportIndex && uploadIndex < uploadQueue.Count)
                {
                    IUploadable sh = uploadQueue[uploadIndex];
                    // A null LocalPath marks a failed export; the entry is skipped but still
                    // reported as progress.
                    if (sh.LocalPath != null)
                    {
                        string uploadURL = null;
                        try
                        {
                            uploadURL = Utils.PutFileWithoutKey(client, token, sh.LocalPath, extra);
                        }
                        catch (Exception ex)
                        {
                            // An exception fails the whole upload at once, unlike an empty URL,
                            // which is only counted below.
                            uploadState = FAILED;
                            failedMsg = ex.Message;
                            worker.ReportProgress(uploadState);
                            break;
                        }
                        if (!String.IsNullOrEmpty(uploadURL))
                        {
                            sh.URL = uploadURL;
                            uploadSucCount++;
                        }
                        else
                        {
                            uploadErrCount++;
                            // The upload is abandoned once failures pass a ratio or an absolute
                            // cap. With 5 failures and 2 successes it stops, since 5 > 4. With 5
                            // failures and 3 successes it goes on, since 5 > 6 is false. An 11th
                            // failure always stops it.
                            if ((uploadErrCount >= 5 && uploadErrCount > uploadSucCount * 2) || uploadErrCount > 10)
                            {
                                uploadState = FAILED;
                                failedMsg = Rain.Properties.Resources.String_UPLOAD_PROGRESSDETAIL_GENERAL_UPLOAD_FAILED;
                                worker.ReportProgress(uploadState);
                                return;
                            }
                        }
                    }
                    uploadIndex++;
                    // The entry's slide index travels as UserState; the handler shows it against
                    // the deck's slide count.
                    worker.ReportProgress(uploadState, sh.SlideIndex);
                }
                else if (uploadState == EXPORTING)
                {
                    // The exporter is still running, so the loop waits for more files.
                    Thread.Sleep(100);
                }
                else
                {
                    // Reached when every exported entry is uploaded and the exporter has set
                    // UPLOADING; the temporary directory is deleted before the paper is posted.
                    Utils.DeleteDirectory(tdir);
                    uploadState = POSTING;
                    worker.ReportProgress(uploadState);

                    CallRet postRet = null;
                    if (Stopping)
                        return;
                    this.Invoke(new MethodInvoker(() =>
                    {
                        // The paper is posted from the UI thread, with 100000 passed to PostJSON
                        // as its timeout.
                        postRet = Utils.PostJSON("/api/new_paper", paper, 100000);
                    }));
                    // A missing or failed HTTP result fails the run; an HTTP success whose body is
                    // not OK counts as unauthorized, and an exception while reading the body fails
                    // it.
                    if (postRet == null || !postRet.OK)
                    {
                        uploadState = FAILED;
                    }
                    else
                    {
                        try
                        {
                            NewPresRet ret = new NewPresRet();
                            JsonConvert.PopulateObject(postRet.Response, ret);
                            if (ret.OK)
                            {
                                PaperID = ret.paperID;
                                // Pushed means no QR step is needed; otherwise a URL to a QR image
                                // is expected, and its absence fails the run.
                                if (ret.Pushed)
                                {
                                    uploadState = PUSHED;
                                }
                                else
                                {
                                    if (ret.URL != null)
                                    {
                                        uploadState = QR_CODING;
                                        worker.ReportProgress(uploadState);
                                        WebClient wc = new WebClient();
                                        // As with the upload client, the download goes direct when
                                        // USEIEPROXY is off and the default proxy would otherwise
                                        // be used for this URL.
                                        if (wc.Proxy != null && !wc.Proxy.IsBypassed(new Uri(ret.URL)) && !Conf.Config.USEIEPROXY)
                                            wc.Proxy = new WebProxy();
                                        using (var ms = new MemoryStream(wc.DownloadData(ret.URL)))
                                        {
                                            Image img = Image.FromStream(ms);
                                            // This break leaves the upload loop, so the image is
                                            // not shown and uploadState stays at QR_CODING.
                                            if (Stopping)
                                                break;
                                            this.Invoke(new MethodInvoker(() =>
                                            {
                                                // The QR image is scaled to a square with the
                                                // shorter side of logoPic.
                                                int iconSize = logoPic.Width < logoPic.Height ? logoPic.Width : logoPic.Height;
                                                logoPic.Image = Utils.GenerateIconImage(img, iconSize, iconSize);
                                            }));
                                        }
                                        // ENDED is set only after the image is in place.
                                        uploadState = ENDED;
                                    }
                                    else
                                    {
                                        uploadState = FAILED;
                                    }
                                }
                                _preDetails = null;
                                // PUSHED (98) and ENDED (100) both pass this test, so either
                                // success works out the move line.
                                if (uploadState >= PUSHED)
                                {
                                    // A TargetID of zero or less means no target unit was chosen,
                                    // and no move is attempted.
                                    if (TargetID <= 0)
                                    {
                                        _preDetails = Rain.Properties.Resources.String_UPLOAD_PROGRESSDETAIL_TESTS_PRESUCCESS_NOMOVE;
                                    }
                                    else if (MoveResult())
                                    {
                                        _preDetails = String.Format(Rain.Properties.Resources.String_UPLOAD_PROGRESSDETAIL_TESTS_PRESUCCESS_MOVEDFORMAT, TargetName);
                                    }
                                    else
                                    {
                                        _preDetails = Rain.Properties.Resources.String_UPLOAD_PROGRESSDETAIL_TESTS_PRESUCCESS_MOVEFAILED;
                                    }
                                }
                            }
                            else
                            {
                                uploadState = UNAUTHORIZED;
                            }
                        }
                        catch
                        {
                            uploadState = FAILED;
                        }
                    }
                    // The final state ends the loop, since every value set above is greater than
                    // UPLOADING.
                    worker.ReportProgress(uploadState);
                }
            }
        }

        /// <summary>
        /// 移动分类
        /// </summary>
        /// <returns></returns>
        private bool MoveResult()
        {
            // Asks the server to move the new paper from source 0 into TargetID; the result is
            // true only when the HTTP call succeeds and the JSON reply has OK set, and any parse
            // error gives false.
            bool ret = false;
            // Nothing is sent unless both IDs are positive; PaperID is still -1 if the post did
            // not succeed.
            if (TargetID > 0 && PaperID > 0)
            {
                var args = new
                {
                    UserID = Globals.ThisAddIn.ActiveUser.UserID,
                    Auth = Globals.ThisAddIn.ActiveUser.Auth,
                    Version = "1.2",
                    Culture = ResourcesManager.CurrentUsedCultureName,
                    Action = "move",
                    Type = 2,
                    IDs = new int[] { PaperID },
                    Source = 0,
                    Target = TargetID
                };
                CallRet cr = Utils.PostJSON("/api/cop/ppt_change_directory", args, 100000);
                if (cr != null && cr.OK)
                {
                    try
                    {
                        if (JsonConvert.DeserializeObject<RainRet>(cr.Response).OK)
                        {
                            ret = true;
                        }
                    }
                    catch { }
                }
            }
            return ret;
        }

        /// <summary>
        /// 上传进度报告
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uploadWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Maps each reported state to the status labels; end states also show closeBtn and
            // hide cancelBtn so the form can be closed.
            BackgroundWorker worker = sender as BackgroundWorker;
            if (worker.CancellationPending || Stopping)
            {
                return;
            }
            switch (e.ProgressPercentage)
            {
                case POSTING:
                    this.Invoke(new MethodInvoker(() =>
                    {
                        uploadMessage.Text = Rain.Properties.Resources.String_UPLOAD_PROGRESSMSG_GENERAL_UPLOAD_POSTING;
                        if (!String.IsNullOrEmpty(detailsMessage.Text))
                            detailsMessage.Text = String.Empty;
                        ResetMessageLayout();
                    }));
                    break;
                case FAILED:
                    // Every FAILED report in uploadWorker_DoWork is followed by leaving its loop,
                    // so CancelAsync here only sets the flag.
                    worker.CancelAsync();
                    this.Invoke(new MethodInvoker(() =>
                    {
                        uploadMessage.Text = Rain.Properties.Resources.String_UPLOAD_PROGRESSMSG_GENERAL_UPLOAD_FAILED;
                        detailsMessage.Text = String.IsNullOrWhiteSpace(failedMsg) ? String.Empty : failedMsg;
                        ResetMessageLayout();
                        closeBtn.Visible = true;
                        cancelBtn.Visible = false;
                    }));
                    break;
                case UNAUTHORIZED:
                    this.Invoke(new MethodInvoker(() =>
                    {
                        uploadMessage.Text = Rain.Properties.Resources.String_UPLOAD_PROGRESSMSG_GENERAL_UPLOAD_UNAUTHORIZED;
                        detailsMessage.Text = Rain.Properties.Resources.String_UPLOAD_PROGRESSDETAIL_GENERAL_UPLOAD_UNAUTHORIZED;
                        ResetMessageLayout();
                        closeBtn.Visible = true;
                        cancelBtn.Visible = false;
                    }));
                    break;
                case PUSHED:
                    this.Invoke(new MethodInvoker(() =>
                    {
                        uploadMessage.Text = Rain.Properties.Resources.String_UPLOAD_PROGRESSMSG_GENERAL_UPLOAD_PUSHED;
                        if (!String.IsNullOrEmpty(_preDetails))
                            detailsMessage.Text = _preDetails + Environment.NewLine + Rain.Properties.Resources.String_UPLOAD_PROGRESSDETAIL_TESTS_UPLOAD_PUSHED;
                        else
                            detailsMessage.Text = Rain.Properties.Resources.String_UPLOAD_PROGRESSDETAIL_TESTS_UPLOAD_PUSHED;
                        ResetMessageLayout();
                        closeBtn.Visible = true;
                        cancelBtn.Visible = false;

                        // Moving to ENDED marks the pushed run as finished; the upload loop has
                        // already exited.
                        uploadState = ENDED;
                    }));
                    break;
                case QR_CODING:
                    this.Invoke(new MethodInvoker(() =>
                    {
                        uploadMessage.Text = Rain.Properties.Resources.String_UPLOAD_PROGRESSMSG_GENERAL_UPLOAD_QRCODING;
                        if (!String.IsNullOrEmpty(_preDetails))
                            detailsMessage.Text = _preDetails + Environment.NewLine + Rain.Properties.Resources.String_UPLOAD_PROGRESSDETAIL_GENERAL_UPLOAD_QRCODING;
                        else
                            detailsMessage.Text = Rain.Properties.Resources.String_UPLOAD_PROGRESSDETAIL_GENERAL_UPLOAD_QRCODING;
                        // Showing the logo switches ResetMessageLayout to the side-by-side layout,
                        // next to the QR image.
                        logoPic.Visible = true;
                        ResetMessageLayout();
                        closeBtn.Visible = true;
                        cancelBtn.Visible = false;
                    }));
                    break;
                case ENDED:
                    this.Invoke(new MethodInvoker(() =>
                    {
                        uploadMessage.Text = Rain.Properties.Resources.String_UPLOAD_PROGRESSMSG_GENERAL_UPLOAD_ENDED;
                        if (!String.IsNullOrEmpty(_preDetails))
                            detailsMessage.Text = _preDetails + Environment.NewLine + Rain.Properties.Resources.String_UPLOAD_PROGRESSDETAIL_TESTS_UPLOAD_ENDED;
                        else
                            detailsMessage.Text = Rain.Properties.Resources.String_UPLOAD_PROGRESSDETAIL_TESTS_UPLOAD_ENDED;
                        ResetMessageLayout();
                        closeBtn.Visible = true;
                        cancelBtn.Visible = false;
                    }));
                    break;
                case PREPARING:
                case PARSING:
                case EXPORTING:
                case UPLOADING:
                    // Per-file reports carry the current state, UPLOADING or EXPORTING, with the
                    // slide index in UserState. For an entry from slide 5 of a 12-slide deck the
                    // format gets 5 and 12; the count includes hidden slides and the first slide.
                    this.Invoke(new MethodInvoker(() =>
                    {
                        uploadMessage.Text = Rain.Properties.Resources.String_UPLOAD_PROGRESSMSG_GENERAL_UPLOAD_UPLOADING;
                        detailsMessage.Text = String.Format(Rain.Properties.Resources.String_UPLOAD_PROGRESSDETAILFORMAT_GENERAL_UPLOADING, e.UserState.ToString(), _Pres.Slides.Count);
                        ResetMessageLayout();
                    }));
                    break;
            }
        }

        /// <summary>
        /// 上传完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uploadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }
        #endregion

        #region 交互界面

        /// <summary>
        /// 重新布局信息区域
        /// </summary>
        private void ResetMessageLayout()
        {
            // Picks one of two layouts by logoPic.Visible. Each adjustment moves only one way:
            // side by side it narrows the panel and pulls the labels up, and stacked it widens the
            // panel and pushes them down, so repeated calls leave settled positions alone.
            if (logoPic.Visible)
            {//左右布局
                if (MessagePanel.Right > logoPic.Left)
                    MessagePanel.Width = logoPic.Left - MessagePanel.Left;
                if (uploadMessage.TextAlign != ContentAlignment.TopLeft)
                    uploadMessage.TextAlign = ContentAlignment.TopLeft;
                if (detailsMessage.TextAlign != ContentAlignment.TopLeft)
                    detailsMessage.TextAlign = ContentAlignment.TopLeft;
                if (uploadMessage.Top > 0)
                    uploadMessage.Top = 0;
                // Side by side, the details label is pulled up to 10 below the title, and its
                // height is stretched to one pixel above the panel bottom.
                if (detailsMessage.Top > uploadMessage.Bottom + 10)
                {
                    detailsMessage.Top = uploadMessage.Bottom + 10;
                    detailsMessage.Height = MessagePanel.Height - detailsMessage.Top - 1;
                }
            }
            else
            {//上下布局
                if (MessagePanel.Right < logoPic.Right)
                    MessagePanel.Width = logoPic.Right - MessagePanel.Left;
                if (uploadMessage.TextAlign != ContentAlignment.TopCenter)
                    uploadMessage.TextAlign = ContentAlignment.TopCenter;
                if (detailsMessage.TextAlign != ContentAlignment.TopCenter)
                    detailsMessage.TextAlign = ContentAlignment.TopCenter;
                // midHeight is the middle of MainPanel in MessagePanel coordinates: with MainPanel
                // 200 high and MessagePanel at top 20 it is 80, so a 30-high title above it moves
                // to top 51, putting its bottom at 81.
                int midHeight = MainPanel.Height / 2 - MessagePanel.Top;
                if (uploadMessage.Bottom < midHeight)
                    uploadMessage.Top = midHeight + 1 - uploadMessage.Height;
                // Stacked, the details label is pushed down to 10 below the title and stretched to
                // one pixel above the panel bottom.
                if (detailsMessage.Top < uploadMessage.Bottom + 10)
                {
                    detailsMessage.Top = uploadMessage.Bottom + 10;
                    detailsMessage.Height = MessagePanel.Height - detailsMessage.Top - 1;
                }
            }
        }
        #endregion

        /// <summary>
        /// 关闭按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void closeBtn_Click(object sender, EventArgs e)
        {
            // The button can only be clicked while visible, which is the condition FormClosing
            // checks, so this close is accepted.
            Close();
        }

        /// <summary>
        /// 窗口关闭事件预处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PaperUploadForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is refused while closeBtn is hidden, whatever triggered it.
            if (!closeBtn.Visible)
            {
                e.Cancel = true;
            }
            else
            {
                // Once closing is allowed, Stopping becomes true and all worker handlers are
                // detached; a worker already inside DoWork runs until it next checks Stopping, and
                // its later reports reach no handler.
                _closeFormPending = true;
                paperWorker.DoWork -= paperWorker_DoWork;
                paperWorker.ProgressChanged -= paperWorker_ProgressChanged;
                paperWorker.RunWorkerCompleted -= paperWorker_RunWorkerCompleted;
                uploadWorker.DoWork -= uploadWorker_DoWork;
                uploadWorker.ProgressChanged -= uploadWorker_ProgressChanged;
                uploadWorker.RunWorkerCompleted -= uploadWorker_RunWorkerCompleted;
                exportWorker.DoWork -= exportWorker_DoWork;
                exportWorker.ProgressChanged -= exportWorker_ProgressChanged;
                exportWorker.RunWorkerCompleted -= exportWorker_RunWorkerCompleted;
            }
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Sets the flag behind Stopping, asks all three workers to cancel and offers the close
            // button; each worker loop stops at its next check, and an export, upload or post
            // already running is not interrupted.
            _cancellationPending = true;
            closeBtn.Visible = true;
            paperWorker.CancelAsync();
            uploadWorker.CancelAsync();
            exportWorker.CancelAsync();
            uploadMessage.Text = Rain.Properties.Resources.String_UPLOAD_PROGRESSMSG_GENERAL_CANCELLED;
            detailsMessage.Text = String.Empty;
            ResetMessageLayout();
            cancelBtn.Visible = false;
        }

        /// <summary>
        /// True after a cancel, or once closing has been allowed; the worker loops and progress
        /// handlers check it, and so do several spots just before an Invoke.
        /// </summary>
        private bool Stopping { get { return _cancellationPending || _closeFormPending; } }
        #region 界面绘制

        private void PaperUploadForm_Paint(object sender, PaintEventArgs e)
        {
        }
        #endregion

        #region 窗体设计

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires the three workers, each with progress reporting and
        /// cancellation enabled, without which ReportProgress and CancelAsync would throw. Layout
        /// and text come from the form's resources, which ApplyResources reapplies for each
        /// culture.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(PaperUploadForm));
            this.paperWorker = new BackgroundWorker();
            this.uploadWorker = new BackgroundWorker();
            this.exportWorker = new BackgroundWorker();
            this.MainPanel = new Panel();
            this.MessagePanel = new Panel();
            this.detailsMessage = new Label();
            this.uploadMessage = new Label();
            this.logoPic = new PictureBox();
            this.cancelBtn = new Button();
            this.closeBtn = new Button();
            this.MainPanel.SuspendLayout();
            this.MessagePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logoPic)).BeginInit();
            this.SuspendLayout();
            // paperWorker
            this.paperWorker.WorkerReportsProgress = true;
            this.paperWorker.WorkerSupportsCancellation = true;
            this.paperWorker.DoWork += new DoWorkEventHandler(this.paperWorker_DoWork);
            this.paperWorker.ProgressChanged += new ProgressChangedEventHandler(this.paperWorker_ProgressChanged);
            this.paperWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.paperWorker_RunWorkerCompleted);
            // uploadWorker
            this.uploadWorker.WorkerReportsProgress = true;
            this.uploadWorker.WorkerSupportsCancellation = true;
            this.uploadWorker.DoWork += new DoWorkEventHandler(this.uploadWorker_DoWork);
            this.uploadWorker.ProgressChanged += new ProgressChangedEventHandler(this.uploadWorker_ProgressChanged);
            this.uploadWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.uploadWorker_RunWorkerCompleted);
            // exportWorker
            this.exportWorker.WorkerReportsProgress = true;
            this.exportWorker.WorkerSupportsCancellation = true;
            this.exportWorker.DoWork += new DoWorkEventHandler(this.exportWorker_DoWork);
            this.exportWorker.ProgressChanged += new ProgressChangedEventHandler(this.exportWorker_ProgressChanged);
            this.exportWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.exportWorker_RunWorkerCompleted);
            // MainPanel
            resources.ApplyResources(this.MainPanel, "MainPanel");
            this.MainPanel.BackColor = Color.FromArgb(249, 249, 249);
            this.MainPanel.Controls.Add(this.MessagePanel);
            this.MainPanel.Controls.Add(this.logoPic);
            this.MainPanel.Name = "MainPanel";
            // MessagePanel
            resources.ApplyResources(this.MessagePanel, "MessagePanel");
            this.MessagePanel.Controls.Add(this.detailsMessage);
            this.MessagePanel.Controls.Add(this.uploadMessage);
            this.MessagePanel.Name = "MessagePanel";
            // detailsMessage
            resources.ApplyResources(this.detailsMessage, "detailsMessage");
            this.detailsMessage.BackColor = Color.Transparent;
            this.detailsMessage.ForeColor = Color.FromArgb(102, 102, 102);
            this.detailsMessage.Name = "detailsMessage";
            // uploadMessage
            resources.ApplyResources(this.uploadMessage, "uploadMessage");
            this.uploadMessage.BackColor = Color.Transparent;
            this.uploadMessage.ForeColor = Color.FromArgb(51, 51, 51);
            this.uploadMessage.Name = "uploadMessage";
            // logoPic
            resources.ApplyResources(this.logoPic, "logoPic");
            this.logoPic.BackColor = Color.FromArgb(249, 249, 249);
            this.logoPic.Image = Rain.Properties.Resources.RainClassroom;
            this.logoPic.Name = "logoPic";
            this.logoPic.TabStop = false;
            // cancelBtn
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.BackColor = Color.White;
            this.cancelBtn.FlatAppearance.BorderColor = Color.FromArgb(99, 158, 244);
            this.cancelBtn.ForeColor = Color.FromArgb(99, 158, 244);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = false;
            this.cancelBtn.Click += new EventHandler(this.cancelBtn_Click);
            // closeBtn
            resources.ApplyResources(this.closeBtn, "closeBtn");
            this.closeBtn.BackColor = Color.FromArgb(99, 158, 244);
            this.closeBtn.FlatAppearance.BorderColor = Color.FromArgb(99, 158, 244);
            this.closeBtn.ForeColor = Color.White;
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.UseVisualStyleBackColor = false;
            this.closeBtn.Click += new EventHandler(this.closeBtn_Click);
            // PaperUploadForm
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.ControlBox = false;
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.closeBtn);
            this.Controls.Add(this.MainPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PaperUploadForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.FormClosing += new FormClosingEventHandler(this.PaperUploadForm_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.PaperUploadForm_FormClosed);
            this.Load += new EventHandler(this.PaperUploadForm_Load);
            this.Shown += new EventHandler(this.PaperUploadForm_Shown);
            this.Paint += new PaintEventHandler(this.PaperUploadForm_Paint);
            this.MainPanel.ResumeLayout(false);
            this.MessagePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.logoPic)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
