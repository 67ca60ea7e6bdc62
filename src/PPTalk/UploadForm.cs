/*
 * Uploads a PowerPoint presentation as a Cards object using three BackgroundWorkers that share one
 * queue of IUploadable items. cardsWorker walks the slides, rejects the run on courseware or
 * problem-parsing errors, and queues each visible slide cover, shape, master and layout element
 * with a PNG path in a temporary directory. exportWorker renders queued items to those paths while
 * uploadWorker trails behind it, sending each PNG to Qiniu and storing the returned URL. The
 * integer uploadState, read and written by all three workers, drives the hand-offs: each loop runs
 * only while the state is at or below its own phase. After all files and backgrounds are sent, the
 * Cards JSON is posted, an optional folder move is requested, and the form shows either a pushed
 * notice or a downloaded QR code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Drawing;

using Newtonsoft.Json;
using PPT = Microsoft.Office.Interop.PowerPoint;
using Office = Microsoft.Office.Core;

using Qiniu.IO;
using Rain.Conf;
using Rain.Problem;

namespace Rain.PPTalk
{
    public partial class UploadForm : RainForms.ShadowForm
    {
        /// <summary>
        /// The presentation being uploaded. Worker code reads its slides only inside Invoke blocks,
        /// so those COM calls run on the UI thread.
        /// </summary>
        private Microsoft.Office.Interop.PowerPoint.Presentation _Pres;

        //上传流程
        //更新PPT信息到Cards对象中
        //使用PNG格式分块导出各页渲染后的图形
        //上传PPT图形
        //上传Cards对象（JSON）
        //UI显示后续动作

        private int uploadState = INITIAL;
        /// <summary>
        /// Phase values, which are also the ProgressPercentage passed to ReportProgress. Their
        /// order matters: the export loop runs while uploadState &lt;= EXPORTING, the upload loop
        /// while it is &lt;= UPLOADING, and cardsWorker moves to EXPORTING only when the state is
        /// still below it, so a FAILED set during parsing is kept.
        /// </summary>
        private const int INITIAL = 0;
        private const int PREPARING = 10;
        private const int PARSING = 20;
        private const int EXPORTING = 30;
        private const int UPLOADING = 40;
        private const int POSTING = 60;

        /// <summary>
        /// Terminal values sit above UPLOADING, so setting any of them ends both the export and the
        /// upload loop. PUSHED and every value above it count as success when the follow-up detail
        /// text is chosen.
        /// </summary>
        private const int FAILED = 80;
        private const int UNAUTHORIZED = 90;
        private const int PUSHED = 98;
        private const int QR_CODING = 99;
        private const int ENDED = 100;

        /// <summary>
        /// Counts of uploads that returned a URL and uploads that returned none. They feed the
        /// give-up rule in uploadWorker_DoWork, and only RerunBtn_Click resets them.
        /// </summary>
        private int uploadSucCount = 0;
        private int uploadErrCount = 0;
        /// <summary>
        /// Work list filled by cardsWorker in slide order: a slide's cover, then its shapes, then
        /// the shapes of any master or layout not seen before. exportIndex counts items already
        /// exported and uploadIndex counts items already uploaded. The upload side only takes items
        /// below exportIndex, so uploadIndex never passes exportIndex.
        /// </summary>
        private List<IUploadable> uploadQueue = null;
        private int exportIndex = 0;
        private int uploadIndex = 0;
        /// <summary>
        /// One-shot starter for cardsWorker. It is created disarmed, UploadForm_Shown arms it, and
        /// its first tick disarms it again.
        /// </summary>
        private System.Threading.Timer delayStart;
        private int exportErrCount = 0;
        /// <summary>
        /// Folder that receives every exported PNG. A new one is taken on Shown and on rerun, and
        /// uploadWorker deletes it after all uploads and before the JSON post.
        /// </summary>
        private string tdir;

        //导出失败时设置为true
        private bool cancelAll = false;
        //cancelBtn点击时设置为true
        private bool _cancellationPending = false;
        //FormClosing设置为true
        private bool _closeFormPending = false;

        //当前上传的课件对象
        private Cards cards = null;
        //上传失败提示详情
        private string failedMsg = null;

        //记录背景PowerPoint.ShapeRange与其引用背景对象的查找表
        private Dictionary<Microsoft.Office.Interop.PowerPoint.ShapeRange, Background> backgroundTable;

        //辅助分析占位符对象
        private PPT.Presentation clipBoardPres = null;
        /// <summary>
        /// Slide of the helper presentation, passed as the second argument to every Shape
        /// constructor. It stays null when AppVersion is not above zero.
        /// </summary>
        private PPT.Slide clipBoradSlide = null;

        //记录被隐藏的幻灯片序号
        private List<int> hiddenSlides = null;

        /// <summary>
        /// Server ID of the uploaded Cards. It is -1 until a successful post, and MoveResult does
        /// nothing while it is not positive.
        /// </summary>
        public int CardsID;

        /// <summary>
        /// Folder the new Cards is moved into after a successful post. Zero or less skips the move
        /// and selects the no-move notice. TargetName is only used to fill the moved message.
        /// </summary>
        public int TargetID;
        public string TargetName;

        /// <summary>
        /// Success detail prefix chosen after posting: no move, moved, or move failed. The PUSHED,
        /// QR_CODING and ENDED messages place it on the line above their own detail text.
        /// </summary>
        private string _preDetails;

        /// <summary>
        /// Prepares the form without starting any work. Nothing runs until UploadForm_Shown arms
        /// the timer. When AppVersion is above zero, a helper presentation with a window and one
        /// slide is created before the PowerPoint windows are rearranged.
        /// </summary>
        public UploadForm(Microsoft.Office.Interop.PowerPoint.Presentation Pres)
        {
            CardsID = -1;
            this._Pres = Pres;
            InitializeComponent();
            // Set after InitializeComponent so it applies to the controls that are already built.
            this.SkinMobile = true;

            // The form starts with only cancelBtn offered, so UploadForm_FormClosing refuses a
            // close until a close button is made visible.
            this.cancelBtn.Visible = true;

            // A due time and period of Infinite keep the timer stopped. UploadForm_Shown later
            // calls Change(100, 100).
            this.delayStart = new System.Threading.Timer(DelayStart_Tick, null, Timeout.Infinite, Timeout.Infinite);

            if ((int)Globals.ThisAddIn.AppVersion > 0)
            {
                //分析内容为占位符对象及避免程序页面最小化时停止演示及上传过程
                this.clipBoardPres = Globals.ThisAddIn.Application.Presentations.Add(Office.MsoTriState.msoTrue);
                // Its only slide uses the first custom layout of the helper's slide master. This
                // is the slide handed to every Shape built during parsing.
                this.clipBoradSlide = this.clipBoardPres.Slides.AddSlide(1, this.clipBoardPres.SlideMaster.CustomLayouts[1]);
                // From version 14 on, the active window is minimized. Older versions bring the
                // original presentation's window back instead.
                if ((int)Globals.ThisAddIn.AppVersion >= 14)
                {
                    Globals.ThisAddIn.Application.ActiveWindow.WindowState = PPT.PpWindowState.ppWindowMinimized;
                }
                else
                {
                    // If the original presentation has no first window, or activating it throws,
                    // the active window is minimized as in the newer path.
                    try
                    {
                        this._Pres.Windows[1].Activate();
                    }
                    catch
                    {
                        Globals.ThisAddIn.Application.ActiveWindow.WindowState = PPT.PpWindowState.ppWindowMinimized;
                    }
                }
            }

            // Collects the 1-based indices of hidden slides during parsing. RerunBtn_Click clears
            // it; UploadForm_Shown does not.
            this.hiddenSlides = new List<int>();
        }

        /// <summary>
        /// Applies the current culture once on load, and keeps following culture changes until
        /// FormClosed removes the handler.
        /// </summary>
        private void UploadForm_Load(object sender, EventArgs e)
        {
            this.ApplyResources();
            ResourcesManager.CultureChanged += this.ResourcesManager_CultureChanged;
        }

        private void ResourcesManager_CultureChanged(object sender, EventArgs e)
        {
            this.ApplyResources();
        }

        private void UploadForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Detaching here stops ResourcesManager from calling back into the closed form.
            ResourcesManager.CultureChanged -= this.ResourcesManager_CultureChanged;
        }

        /// <summary>
        /// Re-applies localized resources for the current culture without losing run-time state.
        /// ApplyResources resets text, visibility and images to their resource values, so the
        /// method first records the message texts, each button's visibility and the logo's image
        /// and visibility, and writes them back afterwards. Layout stays suspended throughout, and
        /// the messages are re-laid out at the end.
        /// </summary>
        private void ApplyResources()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UploadForm));
            // The culture comes from ResourcesManager and not from the thread, so switching
            // languages in the add-in updates this form too.
            System.Globalization.CultureInfo curCulture = ResourcesManager.CurrentResourcesCulture;
            ((System.ComponentModel.ISupportInitialize)(this.logoPic)).BeginInit();
            this.MainPanel.SuspendLayout();
            this.MessagePanel.SuspendLayout();
            this.SuspendLayout();
            resources.ApplyResources(this.MainPanel, "MainPanel", curCulture);
            resources.ApplyResources(this.MessagePanel, "MessagePanel", curCulture);
            // The labels hold progress text set at run time, so their current text is saved here
            // and written back after the resources are applied.
            string val_uploadMessage = this.uploadMessage.Text;
            resources.ApplyResources(this.uploadMessage, "uploadMessage", curCulture);
            string val_detailsMessage = this.detailsMessage.Text;
            resources.ApplyResources(this.detailsMessage, "detailsMessage", curCulture);
            // Each button's visibility reflects the current run phase, such as a failed run
            // showing RerunBtn. Only a value the resource changed is put back.
            bool val_closeBtn = this.closeBtn.Visible;
            resources.ApplyResources(this.closeBtn, "closeBtn", curCulture);
            if (this.closeBtn.Visible != val_closeBtn)
            {
                this.closeBtn.Visible = val_closeBtn;
            }
            bool val_cancelBtn = this.cancelBtn.Visible;
            resources.ApplyResources(this.cancelBtn, "cancelBtn", curCulture);
            if (this.cancelBtn.Visible != val_cancelBtn)
            {
                this.cancelBtn.Visible = val_cancelBtn;
            }
            bool val_RerunBtn = this.RerunBtn.Visible;
            resources.ApplyResources(this.RerunBtn, "RerunBtn", curCulture);
            if (this.RerunBtn.Visible != val_RerunBtn)
            {
                this.RerunBtn.Visible = val_RerunBtn;
            }
            bool val_closeBtn2 = this.closeBtn2.Visible;
            resources.ApplyResources(this.closeBtn2, "closeBtn2", curCulture);
            if (this.closeBtn2.Visible != val_closeBtn2)
            {
                this.closeBtn2.Visible = val_closeBtn2;
            }
            // Restoring the previous image keeps a QR code shown in logoPic through a culture
            // change. A null image is never written back.
            Image val_logoPic = this.logoPic.Image;
            bool val_logoPic2 = this.logoPic.Visible;
            resources.ApplyResources(this.logoPic, "logoPic", curCulture);
            // The cast makes this a reference comparison between the two Image objects.
            if (val_logoPic != null && (object)this.logoPic.Image != val_logoPic)
            {
                this.logoPic.Image = val_logoPic;
            }
            if (this.logoPic.Visible != val_logoPic2)
            {
                this.logoPic.Visible = val_logoPic2;
            }
            // Applies the form's own "$this" entries last, after its child controls.
            resources.ApplyResources(this, "$this", curCulture);
            ((System.ComponentModel.ISupportInitialize)(this.logoPic)).EndInit();
            this.MainPanel.ResumeLayout(false);
            this.MessagePanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.uploadMessage.Text = val_uploadMessage;
            this.detailsMessage.Text = val_detailsMessage;
            // Restored texts and resource sizes can move the labels, so their positions are
            // recomputed from the logo's visibility.
            this.ResetMessageLayout();
        }

        #region Common Methods

        /// <summary>
        /// 统一延迟启动BackgroundWorker
        /// </summary>
        /// <param name="sender"></param>
        private void DelayStart_Tick(object sender)
        {
            // Disarming first stops further 100 ms ticks, because calling RunWorkerAsync on a busy
            // worker throws. The callback runs on a thread-pool thread, and
            // cardsWorker_ProgressChanged moves its UI work onto the UI thread with Invoke.
            this.delayStart.Change(Timeout.Infinite, Timeout.Infinite);
            this.cardsWorker.RunWorkerAsync();
        }

        /// <summary>
        /// 将需要上传的对象存储至uploadQueue中
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="localPath"></param>
        /// <param name="slideIndex"></param>
        private void enQueue(IUploadable shape, string localPath,int slideIndex)
        {
            // Records where the item's PNG will be written and which slide it belongs to, then
            // queues it. Master and layout shapes pass -1, so their upload reports give a
            // non-positive position that the UI ignores.
            shape.LocalPath = localPath;
            shape.SlideIndex = slideIndex;
            this.uploadQueue.Add(shape);
        }

        /// <summary>
        /// 解析母版和版式中的占位符对象
        /// </summary>
        /// <param name="pptShape"></param>
        /// <param name="card"></param>
        /// <param name="slideIndex"></param>
        private void analysePlaceholder(PPT.Shape pptShape, Card card, int slideIndex, string exdir, string type, PPT.Slide pptSlide)
        {
            // If reading Type throws, shapeType stays 0, which matches neither test below. Such a
            // shape is therefore queued as a plain shape.
            Office.MsoShapeType shapeType = 0;
            try
            {
                shapeType = pptShape.Type;
            }
            catch { }
            if (shapeType == Office.MsoShapeType.msoGroup)
            {
                // Group members are analysed with the same card, index and type, so their files
                // differ only by shape Id.
                foreach (PPT.Shape item in pptShape.GroupItems)
                {
                    this.analysePlaceholder(item, card, slideIndex, exdir, type, pptSlide);
                }
            }
            else if (shapeType != Office.MsoShapeType.msoPlaceholder)
            {
                Shape shape = new Shape(pptShape,this.clipBoradSlide);
                card.AddShape(shape);
                this.enQueue(
                    shape,
                    string.Format("{0}\\{1}_{2}_{3}.png", exdir, type, slideIndex, pptShape.Id),
                    -1
                );
            }
        }

        #endregion

        #region BackgroundWorker: cardsWorker

        /// <summary>
        /// 创建背景对象
        /// </summary>
        /// <param name="backgroundShape"></param>
        /// <param name="sample"></param>
        /// <returns></returns>
        private Background newBackground(PPT.ShapeRange backgroundShape, PPT.Slide sample)
        {
            Background background = new Background(backgroundShape.Fill, sample);
            backgroundTable.Add(backgroundShape, background);
            // Index is the table size after adding, so indices are 1-based in creation order. The
            // third distinct background gets Index 3 and is later written as background_3.png.
            background.Index = backgroundTable.Count;
            return background;
        }

        /// <summary>
        /// 后台解析PowerPoint演示文稿
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cardsWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            System.ComponentModel.BackgroundWorker worker = sender as System.ComponentModel.BackgroundWorker;

            // False when the Cards was created here. It is then added to ThisAddIn.CardsTable
            // after the Invoke, whatever the parse outcome, so a later upload of the same
            // presentation finds it.
            bool savedInTable = true;
            // Per-run lookup tables, so each master and layout is analysed and queued once however
            // many slides use it.
            Dictionary<PPT.CustomLayout, Layout> layoutTable = new Dictionary<PPT.CustomLayout, Layout>();
            Dictionary<PPT.Master, Master> masterTable = new Dictionary<PPT.Master, Master>();

            // Leaves before touching the presentation when the form is already cancelling or
            // closing.
            if (this.Stopping)
            {
                e.Cancel = true;
                return;
            }

            // 在UI线程中访问演示文稿
            this.Invoke(new MethodInvoker(() =>
            {
                // Reuses the Cards cached for this presentation when there is one. UpdateInfo and
                // Clear are called on it either way before any slide is added.
                if (!Globals.ThisAddIn.CardsTable.TryGetValue(this._Pres, out this.cards))
                {
                    this.cards = new Cards(this._Pres);
                    savedInTable = false;
                }
                this.cards.UpdateInfo();
                this.cards.Clear();

                this.uploadState = PREPARING;
                worker.ReportProgress(this.uploadState);

                // Inside the lambda, return only exits Invoke. e.Cancel marks the worker as
                // cancelled, and the code after Invoke still runs.
                if (worker.CancellationPending || this.Stopping)
                {
                    e.Cancel = true;
                    return;
                }

                // Shared by all slides and shapes: CheckSlide and CheckShape receive
                // decodedCourses and deniedCourses by ref. A non-null rainCoursewareExp ends both
                // loops.
                Exception rainCoursewareExp = null;
                Dictionary<string, string> decodedCourses = new Dictionary<string, string>();
                Dictionary<string, RainCourseInfo> deniedCourses = new Dictionary<string, RainCourseInfo>();

                // PowerPoint collections are 1-based, so i runs from 1 to Count.
                for (int i = 1; i <= this._Pres.Slides.Count; i++)
                {
                    if (worker.CancellationPending || this.Stopping)
                    {
                        e.Cancel = true;
                        return;
                    }
                    // The try around each slide means a COM failure skips only the rest of that
                    // slide, and the loop goes on with the next one.
                    try
                    {
                        PPT.Slide pptSlide = this._Pres.Slides[i];
                        // Hidden slides are recorded by their 1-based SlideIndex, in ascending
                        // order because slides are visited in order. They get no Slide object. The
                        // progress count in uploadWorker_DoWork relies on this order.
                        if (pptSlide.SlideShowTransition.Hidden == Office.MsoTriState.msoTrue)
                        {
                            this.hiddenSlides.Add(pptSlide.SlideIndex);
                            continue;
                        }

                        RainCoursewareHelper.CheckSlide(
                                pptSlide,
                                ref decodedCourses,
                                ref deniedCourses,
                                out rainCoursewareExp
                            );
                        // An access error from the slide-level check stops the whole first pass
                        // before a Slide is created for this slide.
                        if (rainCoursewareExp != null) { break; }

                        // The Slide is added to cards before its problem is parsed.
                        Slide slide = new Slide(pptSlide, this.cards);
                        this.cards.AddSlide(slide);

                        try {
                            string unused = null;
                            // ParseProblemSlide returns the slide's problem and writes any warning
                            // text into unused. Leading and trailing line breaks are trimmed
                            // first, so a warning made only of "\r\n" is ignored.
                            slide.Problem = Globals.ThisAddIn.ParseProblemSlide(pptSlide, true, ref unused);

                            if (!string.IsNullOrEmpty(unused))
                            {
                                unused = unused.Trim('\r', '\n');
                                if (!string.IsNullOrEmpty(unused))
                                {
                                    //优先提示错误消息，不会尝试上传存在解析异常的题目
                                    this.uploadState = FAILED;
                                    // Any remaining warning fails the whole run. The detail text
                                    // is the warning followed by a fixed closing message.
                                    this.failedMsg = unused + Rain.Properties.Resources.String_RAINPROBLEM_WARNINGMSG_ENDPART;
                                    worker.ReportProgress(this.uploadState);
                                    // This return leaves only the lambda. Because uploadState is
                                    // FAILED, the EXPORTING step after Invoke is skipped, and
                                    // exportWorker never starts because PARSING was not reported.
                                    return;
                                }
                            }
                        }
                        catch (ProblemException problemEx) {
                            // Status 104 removes the slide from ProblemTable and parsing
                            // continues. Any other status fails the run with the exception's
                            // message. Exceptions of other types are ignored, and the slide stays
                            // in cards.
                            int problemStatus = problemEx.Status;
                            if (problemStatus == 104) {
                                Globals.ThisAddIn.ProblemTable.Remove(pptSlide);
                            } else {
                                this.uploadState = FAILED;
                                this.failedMsg = problemEx.Message;
                                worker.ReportProgress(this.uploadState);
                                return;
                            }
                        }
                        catch
                        {}
                        // Every shape is checked for courseware access. An error breaks out of
                        // this shape loop, and the check after it breaks out of the slide loop
                        // too. An exception from a single shape is ignored.
                        for (int j = 1; j <= pptSlide.Shapes.Count; j++)
                        {
                            try
                            {
                                RainCoursewareHelper.CheckShape(
                                        pptSlide.Shapes[j],
                                        ref decodedCourses,
                                        ref deniedCourses,
                                        out rainCoursewareExp
                                    );
                                if (rainCoursewareExp != null)
                                {
                                    break;
                                }
                            }
                            catch
                            { }
                        }
                        if (rainCoursewareExp != null) { break; }
                    }
                    catch
                    { }
                }

                // A courseware exception takes precedence over denied courses. Its message is
                // shown through the access-denied format, and nothing is queued.
                if (rainCoursewareExp != null)
                {
                    this.uploadState = FAILED;
                    this.failedMsg = string.Format(Rain.Properties.Resources.String_RAINCOURSEWARE_ERRORFORMAT_ACCESSDENIED, rainCoursewareExp.Message);
                    worker.ReportProgress(this.uploadState);
                    return;
                }
                // Denied courseware ends the run by publishing the list to
                // ThisAddIn.DeniedRainCoursewares and closing the form. This already runs on the
                // UI thread inside Invoke.
                if (deniedCourses.Count > 0)
                {
                    this.uploadState = FAILED;
                    worker.ReportProgress(this.uploadState);
                    // closeBtn is made visible before Close, because UploadForm_FormClosing
                    // cancels any close while both close buttons are hidden.
                    this.closeBtn.Visible = true;
                    this.cancelBtn.Visible = false;
                    List<RainCourseInfo> denied = new List<RainCourseInfo>();
                    foreach (var item in deniedCourses)
                    {
                        denied.Add(item.Value);
                    }
                    Globals.ThisAddIn.DeniedRainCoursewares = denied;
                    this.Close();

                    return;
                }

                // Reporting PARSING makes cardsWorker_ProgressChanged start exportWorker. While
                // the state is still PARSING and the exporter has caught up with the queue, it
                // sleeps instead of moving on to uploading.
                this.uploadState = PARSING;
                worker.ReportProgress(this.uploadState);

                // Second pass, over the Slide objects created above. Any slide that now reads as
                // hidden is skipped again.
                for (int i = 0; i < this.cards.Slides.Count; i++)
                {
                    try
                    {
                        Slide slide = this.cards.Slides[i];
                        PPT.Slide pptSlide = slide.GetPPTSlide();
                        if (pptSlide.SlideShowTransition.Hidden == Office.MsoTriState.msoTrue)
                        {
                            continue;
                        }

                        // Each slide's cover is queued first, at tdir\cover{SlideIndex}.png, so
                        // the third slide gives cover3.png.
                        this.enQueue(
                            slide,
                            string.Format(
                                    "{0}\\cover{1}.png",
                                    this.tdir,
                                    pptSlide.SlideIndex
                                ),
                            pptSlide.SlideIndex
                        );

                        // Shapes are visited in z-order from 1. A failure on one shape skips only
                        // that shape.
                        for (int j = 1; j <= pptSlide.Shapes.Count; j++)
                        {
                            try
                            {
                                PPT.Shape pptShape = pptSlide.Shapes[j];
                                // Invisible shapes, and shapes tagged as a problem, a courseware
                                // tip or a product version tip, are left out of the model
                                // entirely.
                                if (
                                        pptShape.Visible == Microsoft.Office.Core.MsoTriState.msoFalse ||
                                        PPTTagUtils.GetShapeTag(pptShape, PPTTagUtils.PROBLEM_TYPE_TAG) != null ||
                                        PPTTagUtils.GetShapeTag(pptShape, "RAINCOURSEWARETIP") != null ||
                                        PPTTagUtils.GetShapeTag(pptShape, "PRODUCTVERSIONTIP") != null
                                    )
                                {
                                    continue;
                                }
                                // A shape with zero width or zero height is dropped only if it
                                // also shows nothing: no text, no visible fill and no visible
                                // line. A zero-height line with a visible stroke is therefore
                                // kept.
                                if (pptShape.Height == 0 || pptShape.Width == 0)
                                {
                                    if (
                                            (pptShape.HasTextFrame == Office.MsoTriState.msoFalse ||
                                            pptShape.TextFrame.HasText == Office.MsoTriState.msoFalse) &&
                                            pptShape.Fill.Visible == Office.MsoTriState.msoFalse &&
                                            pptShape.Line.Visible == Office.MsoTriState.msoFalse
                                        )
                                    {
                                        continue;
                                    }
                                }

                                // Every remaining shape is added to the slide, whether or not it
                                // already has a URL.
                                Shape shape = new Shape(pptShape,this.clipBoradSlide);
                                slide.AddShape(shape);

                                // A URL already stored on the shape is reused, so the shape is
                                // neither exported nor uploaded. Otherwise it is queued as
                                // slide_{SlideIndex}_{Id}.png.
                                string url = PPTTagUtils.GetRainShapeURL(pptShape);
                                if (url == null)
                                {
                                    this.enQueue(
                                        shape,
                                        string.Format(
                                                "{0}\\slide_{1}_{2}.png",
                                                this.tdir,
                                                pptSlide.SlideIndex,
                                                pptShape.Id
                                            ),
                                        pptSlide.SlideIndex
                                    );
                                }
                                else
                                {
                                    shape.URL = url;
                                }
                            }
                            catch
                            { }
                        }

                        // Master, layout and three-level background handling runs for WPP or when
                        // AppVersion is 14 or higher. Other versions get only a per-slide
                        // Background and no master or layout indices.
                        if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP || (int)Globals.ThisAddIn.AppVersion >= 14)
                        {
                            try
                            {
                                // Only slides that display master shapes get master and layout
                                // indices. Any other slide gets -1 for both.
                                if (pptSlide.DisplayMasterShapes == Office.MsoTriState.msoTrue)
                                {
                                    Master card0;
                                    // Masters are numbered 1, 2 and so on in order of first use. A
                                    // master's non-placeholder shapes are queued only the first
                                    // time it is met.
                                    if (!masterTable.TryGetValue(pptSlide.Master, out card0))
                                    {
                                        card0 = new Master(pptSlide.Master);
                                        masterTable.Add(pptSlide.Master, card0);
                                        this.cards.Masters.Add(card0);
                                        card0.Index = this.cards.Masters.Count;

                                        foreach (PPT.Shape pptShape in pptSlide.Master.Shapes)
                                        {
                                            this.analysePlaceholder(pptShape, card0, card0.Index, this.tdir, "master", pptSlide);
                                        }
                                    }
                                    slide.MasterIndex = card0.Index;

                                    Layout card1;
                                    // Layouts are numbered within their own master. The first new
                                    // layout under master 2 gets Index 1, and its shapes are
                                    // queued with type "layout_2", giving files such as
                                    // layout_2_1_{Id}.png.
                                    if (!layoutTable.TryGetValue(pptSlide.CustomLayout, out card1))
                                    {
                                        card1 = new Layout(pptSlide.CustomLayout);
                                        layoutTable.Add(pptSlide.CustomLayout, card1);
                                        card0.Layouts.Add(card1);
                                        card1.Index = card0.Layouts.Count;

                                        foreach (PPT.Shape pptShape in pptSlide.CustomLayout.Shapes)
                                        {
                                            this.analysePlaceholder(pptShape, card1, card1.Index, this.tdir, "layout_" + card0.Index, pptSlide);
                                        }
                                    }
                                    slide.LayoutIndex = card1.Index;
                                }
                                else
                                {
                                    slide.MasterIndex = -1;
                                    slide.LayoutIndex = -1;
                                }
                            }
                            catch
                            { }

                            try
                            {
                                Background background = null;
                                // The background comes from the nearest level that defines one:
                                // the master's when both the slide and its layout follow the
                                // master, the layout's when only the slide follows, and otherwise
                                // the slide's own. Each distinct ShapeRange yields one Background,
                                // shared by every slide that resolves to it.
                                if (pptSlide.FollowMasterBackground == Office.MsoTriState.msoTrue)
                                {
                                    if (pptSlide.CustomLayout.FollowMasterBackground == Office.MsoTriState.msoTrue)
                                    {
                                        if (!backgroundTable.TryGetValue(pptSlide.Master.Background, out background))
                                        {
                                            background = this.newBackground(pptSlide.Master.Background, pptSlide);
                                        }
                                    }
                                    else if (!backgroundTable.TryGetValue(pptSlide.CustomLayout.Background, out background))
                                    {
                                        background = this.newBackground(pptSlide.CustomLayout.Background, pptSlide);
                                    }
                                }
                                else if (!backgroundTable.TryGetValue(pptSlide.Background, out background))
                                {
                                    background = this.newBackground(pptSlide.Background, pptSlide);
                                }
                                slide.Background = background;
                            }
                            catch
                            { }
                        }
                        else
                        {
                            // Older versions build the Background from the slide itself. It is
                            // still keyed by the slide's background range and numbered as in
                            // newBackground.
                            try
                            {
                                Background background = null;
                                if (!backgroundTable.TryGetValue(pptSlide.Background, out background))
                                {
                                    background = new Background(pptSlide);
                                    backgroundTable.Add(pptSlide.Background, background);
                                    background.Index = backgroundTable.Count;
                                }
                                slide.Background = background;
                            }
                            catch
                            { }
                        }
                    }
                    catch
                    { }
                }
            }));

            // The state moves to EXPORTING only if parsing has not already set a higher value;
            // FAILED is 80 and is kept.
            if (this.uploadState < EXPORTING)
            {
                this.uploadState = EXPORTING;
                worker.ReportProgress(this.uploadState);
            }

            // Caches the Cards for this presentation. This runs outside Invoke and uses _Pres only
            // as the dictionary key.
            if (!savedInTable)
            {
                Globals.ThisAddIn.CardsTable.Add(this._Pres, this.cards);
            }
        }

        /// <summary>
        /// 报告实时分析进度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cardsWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if ((sender as System.ComponentModel.BackgroundWorker).CancellationPending || this.Stopping) { return; }

            switch (e.ProgressPercentage)
            {
                case PREPARING:
                    this.Invoke(new MethodInvoker(() =>
                    {
                        this.uploadMessage.Text = Properties.Resources.String_UPLOAD_PROGRESSMSG_GENERAL_PARSE_PREPARING;
                        if (!string.IsNullOrEmpty(this.detailsMessage.Text))
                        {
                            this.detailsMessage.Text = string.Empty;
                        }
                        this.ResetMessageLayout();
                    }));
                    break;
                case PARSING:
                    this.Invoke(new MethodInvoker(() =>
                    {
                        this.uploadMessage.Text = Properties.Resources.String_UPLOAD_PROGRESSMSG_GENERAL_PARSE_PARSING;
                        if (!string.IsNullOrEmpty(this.detailsMessage.Text))
                        {
                            this.detailsMessage.Text = string.Empty;
                        }
                        this.ResetMessageLayout();

                        // PARSING is reported at most once per run, so exportWorker is started
                        // once and cannot hit the busy-worker exception from here.
                        this.exportWorker.RunWorkerAsync();
                    }));
                    break;
                case EXPORTING:
                    this.Invoke(new MethodInvoker(() =>
                    {
                        this.uploadMessage.Text = Properties.Resources.String_UPLOAD_PROGRESSMSG_GENERAL_PARSE_EXPORTING;
                        if (!string.IsNullOrEmpty(this.detailsMessage.Text))
                        {
                            this.detailsMessage.Text = string.Empty;
                        }
                        this.ResetMessageLayout();
                    }));
                    break;
                case FAILED:
                    this.Invoke(new MethodInvoker(() =>
                    {
                        this.uploadMessage.Text = Properties.Resources.String_UPLOAD_PROGRESSMSG_GENERAL_FAILED;
                        // failedMsg may be empty, for example when denied courseware failed the
                        // run. closeBtn is shown so the form can be closed.
                        this.detailsMessage.Text = string.IsNullOrWhiteSpace(this.failedMsg) ? string.Empty : this.failedMsg;
                        this.ResetMessageLayout();

                        this.closeBtn.Visible = true;
                        this.cancelBtn.Visible = false;
                    }));
                    break;
            }
        }
        /// <summary>
        /// 后台解析结束
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cardsWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }
        /// <summary>
        /// 页面加载完开始使用BackgroundWorker解析PPT
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UploadForm_Shown(object sender, EventArgs e)
        {
            this.uploadMessage.Text = Rain.Properties.Resources.String_UPLOAD_PROGRESSMSG_GENERAL_INITIALIZING;
            this.detailsMessage.Text = string.Empty;
            this.ResetMessageLayout();

            this.uploadState = INITIAL;
            this.uploadQueue = new List<IUploadable>();
            // A new background table per run, keyed by the PowerPoint ShapeRange that each
            // Background was built from.
            this.backgroundTable = new Dictionary<PPT.ShapeRange, Background>();
            this.exportIndex = this.uploadIndex = 0;
            this.tdir = Utils.GetTemporaryDirectory();
            this.cancelAll = false;

            this.delayStart.Change(100, 100);
        }

        #endregion

        #region BackgroundWorker: exportWorker

        /// <summary>
        /// Renders one item to its LocalPath on the UI thread, and Invoke blocks the calling worker
        /// until the render is done. If Export returns false or throws, LocalPath is cleared, and
        /// that is what makes uploadWorker skip the item. showError decides whether a false result
        /// is counted in exportErrCount; exceptions are never counted.
        /// </summary>
        private void DoExport(System.ComponentModel.BackgroundWorker worker, IUploadable rain, bool showError)
        {
            this.Invoke(new MethodInvoker(()=> {
                try
                {
                    if (!rain.Export(rain.LocalPath))
                    {
                        //导出失败时不上传
                        rain.LocalPath = null;
                        if (showError)
                        {
                            this.exportErrCount++;
                        }
                    }
                }
                catch
                {
                    rain.LocalPath = null;
                }
            }));
        }

        /// <summary>
        /// 后台导出所有需要上传的元素
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exportWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            System.ComponentModel.BackgroundWorker worker = sender as System.ComponentModel.BackgroundWorker;
            while (this.uploadState <= EXPORTING)
            {
                if (worker.CancellationPending || this.Stopping)
                {
                    e.Cancel = true;
                    return;
                }

                // With nothing queued, the state jumps to UPLOADING, so this loop ends and the
                // uploader goes straight to its final stage.
                if (this.uploadQueue.Count == 0)
                {
                    this.uploadState = UPLOADING;

                    this.uploadWorker.RunWorkerAsync();
                }
                else if (this.exportIndex < this.uploadQueue.Count)
                {
                    IUploadable rain = this.uploadQueue[this.exportIndex];

                    if (this.Stopping)
                    {
                        e.Cancel = true;
                        return;
                    }

                    DoExport(worker, rain, true);

                    if (rain is Slide)
                    {
                        Background background = (rain as Slide).Background;
                        // A slide's background is exported with that slide the first time it is
                        // met, which is tracked by an empty LocalPath. A background shared by many
                        // slides is therefore rendered once, as background_{Index}.png, and its
                        // failures are not counted.
                        if (background != null && background.ExportRequired && string.IsNullOrEmpty(background.LocalPath))
                        {
                            background.LocalPath = string.Format(
                                    "{0}\\background_{1}.png",
                                    this.tdir,
                                    background.Index
                                );
                            DoExport(worker, background, false);
                        }
                    }

                    // exportIndex grows only after the item and its background are written, so the
                    // uploader never picks up a file that is still being rendered.
                    this.exportIndex++;

                    // uploadWorker is started here, after the first export, so uploading runs
                    // alongside the rest of the exports.
                    if (this.exportIndex == 1)
                    {
                        this.uploadWorker.RunWorkerAsync();
                    }
                }
                else
                {
                    if (this.uploadState == PARSING)
                    {
                        // ENDED is 100, so this waits 100 ms before checking for newly queued
                        // items.
                        Thread.Sleep(ENDED);
                    }
                    else
                    {
                        // The UPLOADING report only records the change; the handler has no action
                        // for it. The loop ends because UPLOADING is above EXPORTING.
                        this.uploadState = UPLOADING;
                        worker.ReportProgress(this.uploadState);
                    }
                }
            }
        }

        /// <summary>
        /// 报告实时导出进度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exportWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            System.ComponentModel.BackgroundWorker worker = sender as System.ComponentModel.BackgroundWorker;
            if (worker.CancellationPending || this.Stopping) { return; }

            switch (e.ProgressPercentage)
            {
                case UPLOADING:
                    break;
                case FAILED:
                    worker.CancelAsync();
                    this.uploadWorker.CancelAsync();
                    this.cancelAll = true;
                    this.Invoke(new MethodInvoker(() =>
                    {
                        this.uploadMessage.Text = Properties.Resources.String_UPLOAD_PROGRESSMSG_GENERAL_EXPORT_FAILED;
                        this.detailsMessage.Text = string.IsNullOrWhiteSpace(this.failedMsg) ? string.Empty : this.failedMsg;
                        this.ResetMessageLayout();

                        this.closeBtn.Visible = true;
                        this.cancelBtn.Visible = false;
                        this.RerunBtn.Visible = false;
                        this.closeBtn2.Visible = false;
                    }));
                    break;
            }
        }
        /// <summary>
        /// 后台导出结束
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exportWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        #endregion

        #region BackgroundWorker: uploadWorker

        /// <summary>
        /// 后台上传数据对象
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uploadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            System.ComponentModel.BackgroundWorker worker = sender as System.ComponentModel.BackgroundWorker;
            string token;
            // A failure to get the token fails the run before anything is uploaded.
            try
            {
                 token = Utils.GetRainToken(false);
            }
            catch (Exception ex) {
                this.uploadState = FAILED;
                this.failedMsg = ex.Message;
                worker.ReportProgress(this.uploadState);
                return;
            }
            Qiniu.IO.IOClient ioClient;
            ioClient = new IOClient();
            try
            {
                // Without the IE proxy option, the client gets an empty WebProxy, meaning no proxy
                // server. With it, the system default proxy is used. Errors here are ignored, and
                // the client keeps its own default.
                if (!Rain.Conf.Config.USEIEPROXY)
                {
                    ioClient.Proxy = new WebProxy();
                }else
                {
                    ioClient.Proxy = WebRequest.DefaultWebProxy;
                }          
            }
            catch
            {
            }

            PutExtra putExtra = new PutExtra();
            while (this.uploadState <= UPLOADING)
            {
                if (worker.CancellationPending || this.Stopping)
                {
                    e.Cancel = true;
                    return;
                }

                // Only items whose export has finished, those below exportIndex, are taken.
                if (this.uploadIndex < this.exportIndex && this.uploadIndex < this.uploadQueue.Count)
                {
                    IUploadable rain = this.uploadQueue[this.uploadIndex];

                    // A null LocalPath means the item's export failed. The item is passed over but
                    // still counted in uploadIndex and in the progress report.
                    if (rain.LocalPath != null)
                    {
                        //上传图片到七牛服务器
                        string url = null;
                        try
                        {
                            url = Utils.PutFileWithoutKey(ioClient, token, rain.LocalPath, putExtra, false);
                        }
                        catch (Exception ex)
                        {
                            this.uploadState = FAILED;
                            this.failedMsg = ex.Message;
                            worker.ReportProgress(this.uploadState);
                            // break leaves the upload loop after a thrown upload error, so the
                            // worker ends with FAILED reported.
                            break;
                        }

                        if (!string.IsNullOrEmpty(url))
                        {
                            rain.URL = url;
                            this.uploadSucCount++;
                        }
                        else
                        {
                            // Empty URLs are tolerated up to a limit. The run fails once there are
                            // at least 5 errors and more than twice as many errors as successes,
                            // or more than PREPARING (10) errors in total. With 5 errors and 2
                            // successes, 5 > 4 fails the run; with 5 errors and 3 successes, 5 > 6
                            // is false and uploading goes on. An eleventh error always fails it.
                            this.uploadErrCount++;
                            //5次及其以上的出错处理
                            if (
                                    (this.uploadErrCount >= 5 && this.uploadErrCount > (this.uploadSucCount << 1)) || 
                                    this.uploadErrCount > Rain.PPTalk.UploadForm.PREPARING 
                                )
                            {
                                this.uploadState = FAILED;
                                this.failedMsg = Rain.Properties.Resources.String_UPLOAD_PROGRESSDETAIL_GENERAL_UPLOAD_FAILED;
                                worker.ReportProgress(this.uploadState);
                                return;
                            }
                        }
                    }

                    // A slide's background is uploaded the first time a slide using it comes
                    // through. An empty URL leaves it for the final background pass below.
                    if (rain is Slide)
                    {
                        Background background = (rain as Slide).Background;
                        if (background != null && string.IsNullOrEmpty(background.URL) && !string.IsNullOrEmpty(background.LocalPath))
                        {
                            string url = null;
                            try
                            {
                                url = Utils.PutFileWithoutKey(ioClient, token, background.LocalPath, putExtra,false);
                            }
                            catch (Exception ex)
                            {
                                this.uploadState = FAILED;
                                this.failedMsg = ex.Message;
                                worker.ReportProgress(this.uploadState);
                                break;
                            }

                            if (!string.IsNullOrEmpty(url))
                            {
                                background.URL = url;
                            }
                        }
                    }

                    // Advanced even for skipped items, so the uploader keeps pace with
                    // exportIndex.
                    this.uploadIndex++;

                    // 计算已免检的隐藏幻灯片数
                    int exemptInvalidSlideCount = 0;
                    // Counts the hidden slides whose index is at or below this item's, which
                    // relies on hiddenSlides being in ascending order. With hidden slides [2, 5]
                    // and SlideIndex 4, the count is 1 and 3 is reported. A master shape with
                    // SlideIndex -1 reports -1, which the UI ignores.
                    for (; exemptInvalidSlideCount < this.hiddenSlides.Count; exemptInvalidSlideCount++)
                    {
                        if (rain.SlideIndex < this.hiddenSlides[exemptInvalidSlideCount])
                        {
                            break;
                        }
                    }
                    // The current uploadState is passed as the progress value, so
                    // uploadWorker_ProgressChanged treats every phase up to UPLOADING in the same
                    // way.
                    worker.ReportProgress(this.uploadState, rain.SlideIndex - exemptInvalidSlideCount);
                }
                else
                {
                    // While exports may still arrive, the worker waits 100 ms (ENDED) and polls
                    // again.
                    if (this.uploadState == EXPORTING)
                    {
                        Thread.Sleep(ENDED);
                    }
                    else
                    {
                        if (this.Stopping)
                        {
                            e.Cancel = true;
                            return;
                        }

                        //全部上传后额外上传所有背景和模版图
                        foreach (Background background in this.backgroundTable.Values)
                        {
                            // Backgrounds without a URL, including ones no slide export reached,
                            // are exported on demand and uploaded here. A failed export leaves
                            // LocalPath null and the background is skipped. A thrown upload fails
                            // the whole run.
                            if (background.ExportRequired && string.IsNullOrEmpty(background.URL))
                            {
                                if (string.IsNullOrEmpty(background.LocalPath))
                                {
                                    background.LocalPath = string.Format(
                                            "{0}\\background_{1}.png",
                                            this.tdir,
                                            background.Index
                                        );
                                    this.DoExport(worker, background, false);
                                }
                                if (!string.IsNullOrEmpty(background.LocalPath))
                                {
                                    string url = null;
                                    try
                                    {
                                        url = Utils.PutFileWithoutKey(ioClient, token, background.LocalPath, putExtra, false);
                                    }
                                    catch (Exception ex)
                                    {
                                        this.uploadState = FAILED;
                                        this.failedMsg = ex.Message;
                                        worker.ReportProgress(this.uploadState);
                                        return;
                                    }

                                    if (!string.IsNullOrEmpty(url))
                                    {
                                        background.URL = url;
                                    }
                                }
                            }
                        }

                        // All files have been sent or skipped, so the temporary PNGs are removed
                        // before the post.
                        Utils.DeleteDirectory(this.tdir);

                        this.uploadState = POSTING;
                        worker.ReportProgress(this.uploadState);

                        CallRet postRet = null;
                        if (this.Stopping)
                        {
                            e.Cancel = true;
                            return;
                        }
                        // The Cards object is posted from the UI thread through Invoke. A null or
                        // non-OK result becomes FAILED below.
                        this.Invoke(new MethodInvoker(() =>
                        {
                            postRet = Utils.PostJSON("/api/new_collection", this.cards, 100000);
                        }));

                        if (postRet == null || !postRet.OK)
                        {
                            this.uploadState = FAILED;
                        }
                        else
                        {
                            try
                            {
                                NewCardsRet cardsRet = new NewCardsRet();
                                // Fills a new NewCardsRet from the response JSON. A parse error
                                // falls into the catch and fails the run.
                                JsonConvert.PopulateObject(postRet.Response, cardsRet);
                                if (cardsRet.OK)
                                {
                                    this.CardsID = cardsRet.ID;

                                    // A pushed reply ends at PUSHED. Otherwise a returned URL
                                    // leads to downloading a QR image, and a reply with neither is
                                    // FAILED.
                                    if (cardsRet.Pushed)
                                    {
                                        this.uploadState = PUSHED;
                                    }
                                    else if (cardsRet.URL != null)
                                    {
                                        this.uploadState = QR_CODING;
                                        worker.ReportProgress(this.uploadState);

                                        //下载二维码图片
                                        System.Net.WebClient web = new System.Net.WebClient();
                                        // The default proxy is replaced with an empty WebProxy
                                        // when it would be used for this URL and the IE proxy
                                        // option is off, matching the setting on the Qiniu client.
                                        if (web.Proxy != null && !web.Proxy.IsBypassed(new Uri(cardsRet.URL)) && !Rain.Conf.Config.USEIEPROXY)
                                        {
                                            web.Proxy = new WebProxy();
                                        }
                                        using (MemoryStream stream = new MemoryStream(web.DownloadData(cardsRet.URL)))
                                        {
                                            System.Drawing.Image image = System.Drawing.Image.FromStream(stream);

                                            // Stopping after the download sets Cancel. break
                                            // leaves the while loop, so the detail text and the
                                            // final report are skipped.
                                            if (this.Stopping)
                                            {
                                                e.Cancel = true;
                                                break;
                                            }
                                            this.Invoke(new MethodInvoker(() =>
                                            {
                                                // The QR image is scaled to a square matching
                                                // logoPic's shorter side; a 120 by 96 box gives a 96
                                                // by 96 image.
                                                int veryShortSideLength = this.logoPic.Width < this.logoPic.Height ? this.logoPic.Width : this.logoPic.Height;
                                                this.logoPic.Image = Utils.GenerateIconImage(image, veryShortSideLength, veryShortSideLength);
                                            }));
                                            this.uploadState = ENDED;
                                        }
                                    }
                                    else
                                    {
                                        this.uploadState = FAILED;
                                    }

                                    this._preDetails = null;
                                    // Every success state picks a detail prefix: no target folder,
                                    // moved (naming TargetName), or move failed. MoveResult is
                                    // called here, on the worker thread.
                                    if (this.uploadState >= PUSHED)
                                    {
                                        if (this.TargetID <= 0)
                                        {
                                            this._preDetails = Properties.Resources.String_UPLOAD_PROGRESSDETAIL_SLIDES_PRESUCCESS_NOMOVE;
                                        }
                                        else if (this.MoveResult())
                                        {
                                            this._preDetails = string.Format(Rain.Properties.Resources.String_UPLOAD_PROGRESSDETAIL_SLIDES_PRESUCCESS_MOVEDFORMAT, this.TargetName);
                                        }
                                        else
                                        {
                                            this._preDetails = Properties.Resources.String_UPLOAD_PROGRESSDETAIL_SLIDES_PRESUCCESS_MOVEFAILED;
                                        }
                                    }
                                }
                                else
                                {
                                    // A reply that parses but is not OK is shown as UNAUTHORIZED
                                    // and not as FAILED.
                                    this.uploadState = UNAUTHORIZED;
                                }
                            }
                            catch
                            {
                                this.uploadState = FAILED;
                            }
                        }
                        // Reports the final state. Every outcome reaching this line is above
                        // UPLOADING, so the loop also ends.
                        worker.ReportProgress(this.uploadState);
                    }
                }
            }
        }

        /// <summary>
        /// Asks the server to move the new Cards into TargetID. It returns true only when both IDs
        /// are positive, the call succeeds and the reply's OK flag is set. A reply that fails to
        /// parse counts as false.
        /// </summary>
        private bool MoveResult()
        {
            bool ret = false;
            if (this.TargetID > 0 && this.CardsID > 0)
            {
                var request = new
                {
                    UserID = Globals.ThisAddIn.ActiveUser.UserID, Auth = Globals.ThisAddIn.ActiveUser.Auth,
                    Version = "1.2",
                    Culture = ResourcesManager.CurrentUsedCultureName,
                    Action = "move", Type = 1, IDs = new int[] { this.CardsID }, Source = 0, Target = this.TargetID
                };
                CallRet postRet = Utils.PostJSON("/api/cop/ppt_change_directory", request, 100000);
                if (postRet != null && postRet.OK)
                {
                    try
                    {
                        if (JsonConvert.DeserializeObject<RainRet>(postRet.Response).OK)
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
        /// 报告实时上传进度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uploadWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            System.ComponentModel.BackgroundWorker worker = sender as System.ComponentModel.BackgroundWorker;
            if (this.cancelAll) { return; }
            if (worker.CancellationPending || this.Stopping) { return; }

            switch (e.ProgressPercentage)
            {
                case POSTING:
                    this.Invoke(new MethodInvoker(() =>
                    {
                        this.uploadMessage.Text = Properties.Resources.String_UPLOAD_PROGRESSMSG_GENERAL_UPLOAD_POSTING;
                        if (!string.IsNullOrEmpty(this.detailsMessage.Text))
                        {
                            this.detailsMessage.Text = string.Empty;
                        }
                        this.ResetMessageLayout();
                    }));
                    break;
                case FAILED:
                    worker.CancelAsync();
                    this.Invoke(new MethodInvoker(() =>
                    {
                        this.uploadMessage.Text = Properties.Resources.String_UPLOAD_PROGRESSMSG_GENERAL_UPLOAD_FAILED;
                        this.detailsMessage.Text = string.IsNullOrWhiteSpace(this.failedMsg) ? string.Empty : this.failedMsg;
                        this.ResetMessageLayout();

                        this.closeBtn.Visible = false;
                        this.cancelBtn.Visible = false;
                        this.RerunBtn.Visible = true;
                        this.closeBtn2.Visible = true;
                    }));
                    break;
                case UNAUTHORIZED:
                    this.Invoke(new MethodInvoker(() =>
                    {
                        this.uploadMessage.Text = Properties.Resources.String_UPLOAD_PROGRESSMSG_GENERAL_UPLOAD_UNAUTHORIZED;
                        this.detailsMessage.Text = Properties.Resources.String_UPLOAD_PROGRESSDETAIL_GENERAL_UPLOAD_UNAUTHORIZED;
                        this.ResetMessageLayout();

                        this.closeBtn.Visible = true;
                        this.cancelBtn.Visible = false;
                        this.RerunBtn.Visible = false;
                        this.closeBtn2.Visible = false;
                    }));
                    break;
                case PUSHED:
                    this.Invoke(new MethodInvoker(() =>
                    {
                        this.uploadMessage.Text = Properties.Resources.String_UPLOAD_PROGRESSMSG_GENERAL_UPLOAD_PUSHED;
                        this.detailsMessage.Text = string.IsNullOrEmpty(this._preDetails) ? Properties.Resources.String_UPLOAD_PROGRESSDETAIL_SLIDES_UPLOAD_PUSHED : this._preDetails + Environment.NewLine + Properties.Resources.String_UPLOAD_PROGRESSDETAIL_SLIDES_UPLOAD_PUSHED;
                        this.ResetMessageLayout();

                        this.closeBtn.Visible = true;
                        this.cancelBtn.Visible = false;
                        this.RerunBtn.Visible = false;
                        this.closeBtn2.Visible = false;

                        // Once the pushed message is on screen, uploadState moves to ENDED on the
                        // UI thread.
                        this.uploadState = ENDED;
                    }));
                    break;
                case QR_CODING:
                    this.Invoke(new MethodInvoker(() =>
                    {
                        this.uploadMessage.Text = Properties.Resources.String_UPLOAD_PROGRESSMSG_GENERAL_UPLOAD_QRCODING;
                        this.detailsMessage.Text = string.IsNullOrEmpty(this._preDetails) ? Properties.Resources.String_UPLOAD_PROGRESSDETAIL_GENERAL_UPLOAD_QRCODING : this._preDetails + Environment.NewLine + Properties.Resources.String_UPLOAD_PROGRESSDETAIL_GENERAL_UPLOAD_QRCODING;
                        // logoPic is shown before the re-layout so that ResetMessageLayout narrows
                        // the message panel to sit left of the QR code.
                        this.logoPic.Visible = true;
                        this.ResetMessageLayout();

                        this.closeBtn.Visible = true;
                        this.cancelBtn.Visible = false;
                        this.RerunBtn.Visible = false;
                        this.closeBtn2.Visible = false;
                    }));
                    break;
                case ENDED:
                    this.Invoke(new MethodInvoker(() =>
                    {
                        this.uploadMessage.Text = Properties.Resources.String_UPLOAD_PROGRESSMSG_GENERAL_UPLOAD_ENDED;
                        this.detailsMessage.Text = string.IsNullOrEmpty(this._preDetails) ? Properties.Resources.String_UPLOAD_PROGRESSDETAIL_SLIDES_UPLOAD_ENDED : this._preDetails + Environment.NewLine + Properties.Resources.String_UPLOAD_PROGRESSDETAIL_SLIDES_UPLOAD_ENDED;
                        this.ResetMessageLayout();

                        this.closeBtn.Visible = true;
                        this.cancelBtn.Visible = false;
                        this.RerunBtn.Visible = false;
                        this.closeBtn2.Visible = false;
                    }));
                    break;
                case PREPARING:
                case PARSING:
                case EXPORTING:
                case UPLOADING:
                    // Progress text is shown only for a positive visible-slide position, so master
                    // and layout items, which report -1, leave the message unchanged.
                    if (e.UserState is int exemptInvalidSlideCount && exemptInvalidSlideCount > 0)
                    {
                        // 当且仅当上传至服务器的文件数大于0时提示上传文件数量
                        this.Invoke(new MethodInvoker(() =>
                        {
                            this.uploadMessage.Text = Properties.Resources.String_UPLOAD_PROGRESSMSG_GENERAL_UPLOAD_UPLOADING;
                            // The total is _Pres.Slides.Count, which includes hidden slides.
                            string details = string.Format(Properties.Resources.String_UPLOAD_PROGRESSDETAILFORMAT_GENERAL_UPLOADING, e.UserState.ToString(), this._Pres.Slides.Count);
                            if (this.hiddenSlides.Count > 0)
                            {
                                // Each hidden slide number is appended through the item format,
                                // and the joined text loses its final character before it goes
                                // into the hidden-info format.
                                StringBuilder sb = new StringBuilder();
                                for (int i = 0; i < this.hiddenSlides.Count; i++)
                                {
                                    sb.Append(string.Format(Rain.Properties.Resources.String_UPLOAD_PROGRESSDETAILFORMAT_GENERAL_UPLOADING_HIDENITEM, this.hiddenSlides[i]));
                                }
                                this.detailsMessage.Text = string.Format(
                                            "{1}{0}{2}",
                                            Environment.NewLine,
                                            details,
                                            string.Format(Rain.Properties.Resources.String_UPLOAD_PROGRESSDETAILFORMAT_GENERAL_UPLOADING_HIDENINFO, sb.ToString(0, sb.Length - 1))
                                        );
                            }
                            else { this.detailsMessage.Text = details; }
                            this.ResetMessageLayout();
                        }));
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 后台上传结束
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uploadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }
        #endregion

        #region Panel Layout

        /// <summary>
        /// 调整提示信息区Panel的Width及文字布局
        /// </summary>
        private void ResetMessageLayout()
        {
            if (this.logoPic.Visible)
            {
                // This branch only ever shrinks the panel, and only when it would overlap the
                // logo.
                if (this.MessagePanel.Right > this.logoPic.Left)
                {
                    this.MessagePanel.Width = this.logoPic.Left - this.MessagePanel.Left;
                }
                if (this.uploadMessage.TextAlign != ContentAlignment.TopLeft)
                {
                    this.uploadMessage.TextAlign = ContentAlignment.TopLeft;
                }
                if (this.detailsMessage.TextAlign != ContentAlignment.TopLeft)
                {
                    this.detailsMessage.TextAlign = ContentAlignment.TopLeft;
                }
                if (this.uploadMessage.Top > 0)
                {
                    this.uploadMessage.Top = 0;
                }
                // Details are only pulled up here, never pushed down.
                if (this.detailsMessage.Top > this.uploadMessage.Bottom + 10)
                {
                    this.detailsMessage.Top = this.uploadMessage.Bottom + 10;
                    this.detailsMessage.Height = this.MessagePanel.Height - this.detailsMessage.Top - 1;
                }
            }
            else
            {
                // This branch only ever widens the panel.
                if (this.MessagePanel.Right < this.logoPic.Right)
                {
                    this.MessagePanel.Width = this.logoPic.Right - this.MessagePanel.Left;
                }
                if (this.uploadMessage.TextAlign != ContentAlignment.TopCenter)
                {
                    this.uploadMessage.TextAlign = ContentAlignment.TopCenter;
                }
                if (this.detailsMessage.TextAlign != ContentAlignment.TopCenter)
                {
                    this.detailsMessage.TextAlign = ContentAlignment.TopCenter;
                }
                // center converts MainPanel's midline into MessagePanel coordinates. With a
                // MainPanel height of 200 and a MessagePanel.Top of 20, it is 80. A 30-pixel title
                // whose bottom lies above that moves to Top 51 and ends at 81.
                int center = this.MainPanel.Height / 2 - this.MessagePanel.Top;
                if (this.uploadMessage.Bottom < center)
                {
                    this.uploadMessage.Top = center + 1 - this.uploadMessage.Height;
                }
                // Details are only pushed down here, to 10 pixels below the title.
                if (this.detailsMessage.Top < this.uploadMessage.Bottom + 10)
                {
                    this.detailsMessage.Top = this.uploadMessage.Bottom + 10;
                    this.detailsMessage.Height = this.MessagePanel.Height - this.detailsMessage.Top - 1;
                }
            }
        }
        /// <summary>
        /// 处理基本按钮响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void closeBtn_Click(object sender, EventArgs e)
        {
            // Shared by closeBtn and closeBtn2. The teardown itself happens in
            // UploadForm_FormClosing.
            this.Close();
        }
        /// <summary>
        /// 关闭页面时解除后台任务的事件绑定并关闭辅助演示文稿
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UploadForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!this.closeBtn.Visible && !this.closeBtn2.Visible)
            {
                e.Cancel = true;
                return;
            }
            
            //标记Closing发生
            this._closeFormPending = true;

            // Removing with a new delegate instance works because delegates compare equal by
            // target and method.
            this.cardsWorker.DoWork -= new System.ComponentModel.DoWorkEventHandler(this.cardsWorker_DoWork);
            this.cardsWorker.ProgressChanged -= new System.ComponentModel.ProgressChangedEventHandler(this.cardsWorker_ProgressChanged);
            this.cardsWorker.RunWorkerCompleted -= new System.ComponentModel.RunWorkerCompletedEventHandler(this.cardsWorker_RunWorkerCompleted);
            this.uploadWorker.DoWork -= new System.ComponentModel.DoWorkEventHandler(this.uploadWorker_DoWork);
            this.uploadWorker.ProgressChanged -= new System.ComponentModel.ProgressChangedEventHandler(this.uploadWorker_ProgressChanged);
            this.uploadWorker.RunWorkerCompleted -= new System.ComponentModel.RunWorkerCompletedEventHandler(this.uploadWorker_RunWorkerCompleted);
            this.exportWorker.DoWork -= new System.ComponentModel.DoWorkEventHandler(this.exportWorker_DoWork);
            this.exportWorker.ProgressChanged -= new System.ComponentModel.ProgressChangedEventHandler(this.exportWorker_ProgressChanged);
            this.exportWorker.RunWorkerCompleted -= new System.ComponentModel.RunWorkerCompletedEventHandler(this.exportWorker_RunWorkerCompleted);

            if (this.clipBoardPres != null)
            {
                //关闭辅助分析占位符对象的演示文稿
                try
                {
                    // Marking the helper presentation as saved before Close stops PowerPoint from
                    // asking to save it. Each step has its own try, so a failure in one still lets
                    // the other run.
                    this.clipBoardPres.Saved = Office.MsoTriState.msoTrue;
                }
                catch
                { }
                try
                {
                    this.clipBoardPres.Close();
                }
                catch
                { }
                this.clipBoardPres = null;
            }
        }
        /// <summary>
        /// 取消正在运行的所有任务
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this._cancellationPending = true;

            this.closeBtn.Visible = true;
            this.cardsWorker.CancelAsync();
            this.uploadWorker.CancelAsync();
            this.exportWorker.CancelAsync();
            this.uploadMessage.Text = Rain.Properties.Resources.String_UPLOAD_PROGRESSMSG_GENERAL_CANCELLED;
            this.detailsMessage.Text = string.Empty;
            this.ResetMessageLayout();
            this.cancelBtn.Visible = false;
        }
        /// <summary>
        /// 重新运行上传
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RerunBtn_Click(object sender, EventArgs e)
        {
            this.closeBtn.Visible = false;
            this.cancelBtn.Visible = true;
            this.RerunBtn.Visible = false;
            this.closeBtn2.Visible = false;

            this.uploadMessage.Text = Rain.Properties.Resources.String_UPLOAD_PROGRESSMSG_GENERAL_INITIALIZING;
            this.detailsMessage.Text = string.Empty;
            this.ResetMessageLayout();

            this.uploadState = INITIAL;
            this.uploadQueue.Clear();
            this.backgroundTable.Clear();
            this.hiddenSlides.Clear();
            this.exportIndex = this.uploadIndex = 0;
            this.uploadSucCount = this.uploadErrCount = 0;
            this.tdir = Utils.GetTemporaryDirectory();

            this.cardsWorker.RunWorkerAsync();
        }
        //get Task Process State Bindings
        private bool Stopping
        {
            // True after cancelBtn or FormClosing. Every worker loop checks it together with
            // CancellationPending, and neither flag behind it is cleared anywhere in this class.
            get
            {
                return this._cancellationPending || this._closeFormPending;
            }
        }

        #endregion

        private void UploadForm_Paint(object sender, PaintEventArgs e)
        {

        }
    }
}
