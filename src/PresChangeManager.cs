/*
 * Keeps the add-in's local slide list in step with the open PowerPoint presentation and reports
 * each difference to the server. StartUpdateChanges pauses the global upload timer and runs
 * UpdateChanges on a background thread. UpdateChanges drops slides that vanished from PowerPoint,
 * then walks the PowerPoint slides to find new or changed ones, then sends delete, add, update and
 * sequence operations. SendOP posts each operation through PresChangeRet and writes server ids
 * back onto slides found in addCollection and updCollection, so those collections must be filled
 * before SendOP runs. PowerPoint COM objects are always read through Dispatcher.Invoke. The file
 * also holds WPF easing animations and multi-value converters that scale sizes by a bound value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;

namespace Rain
{
    /// <summary>
    /// The collections are per-run state: UpdateChanges clears and fills them, and SendOP reads
    /// them to match reply data to slides, so they live only until the next run starts.
    /// </summary>
    public class PresChangeManager
    {
        /// <summary>
        /// Payload for the delete operation, holding one anonymous { slide_id } entry per deleted
        /// slide that already has a server id.
        /// </summary>
        private List<Object> del;
        /// <summary>
        /// Deleted slides keyed by server SlideID; GetPreID reads it so a new slide is never
        /// anchored after a slide deleted in the same run.
        /// </summary>
        private Dictionary<int, Lesson.Slide> delCollection;
        /// <summary>
        /// New slides grouped by pre_id, the server id of the nearest earlier surviving slide (0
        /// when none). Each list keeps insertion order, and SendOP pairs reply Data[j] with list
        /// item j by position.
        /// </summary>
        private Dictionary<int, List<Lesson.Slide>> addCollection;
        /// <summary>
        /// Changed slides keyed by server SlideID, so SendOP can find each slide again from the
        /// Slide_id in the update reply.
        /// </summary>
        private Dictionary<int, Lesson.Slide> updCollection;
        /// <summary>
        /// Server slide ids in local list order, sent as the sequence operation; filled only by
        /// GetReorderSequence and cleared at the start of each run.
        /// </summary>
        public List<int> sids;
        public Timer UploadTimer;
        /// <summary>
        /// Null until the first StartUpdateChanges; IsUpdateChangesAlive tests it before every
        /// start or abort.
        /// </summary>
        private Thread _updateChangesThread;

        //是否需要检查更新
        private bool _needUpload;
        /// <summary>
        /// Together with _needUpload, this decides in the finally block of UpdateChanges whether
        /// the upload timer is restarted, since StartUpdateChanges suspends that timer before the
        /// scan.
        /// </summary>
        private bool _needUpdateTimer;

        /// <summary>
        /// Creates the collections up front so UpdateChanges can call Clear on them without null
        /// checks.
        /// </summary>
        public PresChangeManager()
        {
            this.del = new List<object>();
            this.sids = new List<int>();
            this.addCollection = new Dictionary<int, List<Lesson.Slide>>();
            this.delCollection = new Dictionary<int, Lesson.Slide>();
            this.updCollection = new Dictionary<int, Lesson.Slide>();
        }

        /// <summary>
        /// 启动后台变更检验并上传的线程
        /// </summary>
        public void StartUpdateChanges()
        {
            // A second call while a scan is running does nothing, and the flags of the running
            // scan are left as they are.
            if (!IsUpdateChangesAlive())
            {
                // When the presentation data is not yet complete, uploading is restarted after the
                // scan even if the scan finds no change.
                this._needUpload = !Globals.ThisAddIn.ActivePres.DataCompleted;
                try
                {
                    // A running ExCover upload is stopped here, and _needUpload is forced true so
                    // the finally block of UpdateChanges starts it again once the scan ends.
                    if (UploadHelper.IsExCoverAlive())
                    {
                        this._needUpload = true;
                        UploadHelper.StopExCover();
                    }
                }
                catch { }

                // An unfinished final update makes the scan restart the timer even without new
                // uploads.
                this._needUpdateTimer = !Globals.ThisAddIn.ActivePres.FinalUpdated;
                try
                {
                    if (Globals.ThisAddIn.UploadTimer != null)
                    {
                        // Change(-1, -1) sets both due time and period to Timeout.Infinite,
                        // suspending the timer; only the finally block of UpdateChanges resumes
                        // it, and only during a slide show.
                        Globals.ThisAddIn.UploadTimer.Change(-1, -1);
                    }
                }
                catch { }

                // A background thread does not keep the process alive when the add-in shuts down.
                this._updateChangesThread = new Thread(UpdateChanges);
                this._updateChangesThread.IsBackground = true;
                this._updateChangesThread.Start();
            }
        }

        /// <summary>
        /// 判断后台线程是否已经在运行
        /// </summary>
        /// <returns></returns>
        public bool IsUpdateChangesAlive()
        {
            // IsAlive turns false once UpdateChanges returns or is aborted, so a finished thread
            // can be replaced by a new one.
            return this._updateChangesThread != null && this._updateChangesThread.IsAlive;
        }

        /// <summary>
        /// 停止后台变更上传
        /// </summary>
        public void StopUpdateChanges()
        {
            try
            {
                if (IsUpdateChangesAlive())
                {
                    // Abort raises ThreadAbortException inside UpdateChanges; its finally block
                    // still runs, so the timer and upload restart logic still executes.
                    this._updateChangesThread.Abort();
                }
            }
            catch { }
        }

        /// <summary>
        /// 变更检查代码
        /// </summary>
        private void UpdateChanges()
        {
            // Runs in three phases: remove deleted slides, scan PowerPoint slides for new or
            // changed ones, then send the gathered operations and the reorder sequence. Any other
            // exception ends the run quietly, but the finally block still runs.
            try
            {
                // Data left from an earlier run must not be matched against this run's server
                // replies.
                this.del.Clear();
                this.sids.Clear();
                this.addCollection.Clear();
                this.delCollection.Clear();
                this.updCollection.Clear();

                #region 所有已删除的Slide

                // Count is re-read on every pass because RemoveAt shrinks the list during the
                // loop.
                for (int i = 0; i < Globals.ThisAddIn.ActivePres.Slides.Count; i++)
                {
                    Lesson.Slide s = Globals.ThisAddIn.ActivePres.Slides[i];
                    bool isDeleted = false;
                    // Invoke is synchronous, so isDeleted is already set when the check after this
                    // call reads it.
                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                    {
                        //判断幻灯片是否被删除
                        try
                        {
                            // A null result or any exception while looking up the stored slide id
                            // counts as a deletion.
                            if (Globals.ThisAddIn.ActivePres.OPres.Slides.FindBySlideID(s.PPTSlide.SlideID) == null)
                            {
                                isDeleted = true;
                            }
                        }
                        catch
                        {
                            isDeleted = true;
                        }
                    }));
                    // The pending and error counters are rolled back for the removed slide's
                    // images so totals keep matching the remaining slides.
                    if (isDeleted)
                    {
                        //辅垫图片删除
                        DeleteLocalImageFile(s);
                        //还需上传数量
                        if (string.IsNullOrEmpty(s.Cover))
                        {
                            //没有客户端预览图上传，因为要上传，所以剩余上传数减1
                            Globals.ThisAddIn.ActivePres.CoverRemain--;
                        }
                        else if (s.Cover.StartsWith("rain://error"))
                        {
                            Globals.ThisAddIn.ActivePres.ErrCount--;
                        }
                        // An empty thumbnail was still pending upload, so it leaves the remaining
                        // count.
                        if (string.IsNullOrEmpty(s.Thumbnail))
                        {
                            //没有缩略图上传，因为要上传，所以剩余上传数减1
                            Globals.ThisAddIn.ActivePres.ThumbRemain--;
                        }
                        else if (s.Thumbnail.StartsWith("rain://error"))
                        {
                            Globals.ThisAddIn.ActivePres.ErrCount--;
                        }
                        //不删除视频文件
                        //删除远程信息
                        if (Globals.ThisAddIn.ActivePres.PresentationID.HasValue && Globals.ThisAddIn.ActivePres.PresentationID.Value > 0)
                        {
                            // Slides never given a server id are only dropped locally and produce
                            // no delete entry.
                            if (s.SlideID.HasValue && s.SlideID.Value > 0)
                            {
                                del.Add(new { slide_id = s.SlideID.Value });
                                // Recorded so GetPreID skips this id when choosing the anchor for
                                // a new slide.
                                delCollection.Add(s.SlideID.Value, s);
                            }
                        }
                        //删除缓存记录
                        Globals.ThisAddIn.LessonSlideTable.Remove(s.PPTSlide);
                        //删除本地记录
                        Globals.ThisAddIn.ActivePres.Slides.RemoveAt(i);
                        // RemoveAt shifts later items left; stepping back makes the loop revisit
                        // the same index. Removing at i = 2 moves the old item 3 to index 2, and
                        // after i-- and the loop increment, index 2 is checked again.
                        i--;
                    }
                }
                // One delete operation covers every deleted slide and is sent before any add, so
                // the server drops them before new slides are anchored.
                if (Globals.ThisAddIn.ActivePres.PresentationID.HasValue)
                {
                    if (Globals.ThisAddIn.ActivePres.PresentationID.Value > 0 && del.Count > 0)
                    {
                        // A delete changes the server copy, so the timer must run afterwards even
                        // if nothing needs uploading.
                        SendOP(new { op = "delete", data = del });
                        this._needUpdateTimer = true;
                    }
                }
                #endregion

                #region 遍历所有幻灯片
                // If reading the slides fails, slides stays null and slidecount stays 0, so the
                // scan loop below is skipped.
                int slidecount = 0;
                PowerPoint.Slides slides = null;
                Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        slides = Globals.ThisAddIn.Application.ActivePresentation.Slides;
                        slidecount = slides.Count;
                    }
                    catch
                    {
                    }
                }));

                // PowerPoint slide collections are 1-based, so PowerPoint slide i matches local
                // list index i - 1.
                for (int i = 1; i <= slidecount; i++)
                {
                    try
                    {
                        Lesson.Slide s = null;
                        // LessonSlideTable maps a PowerPoint slide object to its Lesson.Slide and
                        // is read on the dispatcher thread.
                        Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                if (Globals.ThisAddIn.LessonSlideTable.ContainsKey(slides[i]))
                                {
                                    s = Globals.ThisAddIn.LessonSlideTable[slides[i]];
                                }
                            }
                            catch
                            {
                            }
                        }));
                        // A slide is treated as new when the table has no entry for it, or when
                        // its entry is no longer in the local list.
                        if (s == null || !Globals.ThisAddIn.ActivePres.Slides.Contains(s))
                        {
                            #region 新建幻灯片
                            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                            {
                                try
                                {
                                    s = new Lesson.Slide(slides[i].SlideIndex, slides[i]);

                                    //设置题目
                                    try
                                    {
                                        string problemType = null;
                                        // A null result means the slide is not a problem slide; a
                                        // parsed problem has its answer hidden right away.
                                        s.Problem = Globals.ThisAddIn.ParseProblemSlide(slides[i], true, ref problemType);
                                        if (s.Problem != null)
                                        {
                                            //隐藏答案
                                            s.Problem.HideCorrectAnswer();
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    // Empty image fields mark both images as pending, matching the
                                    // CoverRemain and ThumbRemain increments below and the
                                    // decrements in the deletion phase.
                                    s.Cover = "";
                                    s.Thumbnail = "";
                                }
                                catch
                                {
                                }
                            }));
                            // s stays null when building the slide threw, and then the slide is
                            // skipped for this run.
                            if (s != null)
                            {
                                //设置为添加操作
                                s.Opration = "add";
                                //更新幻灯片特征
                                SlideFingerprint.SignSlide(s);
                                //更新幻灯片媒体参数
                                SetSlideShapes(s.PPTSlide, s);
                                //添加到本地列表中
                                Globals.ThisAddIn.ActivePres.InsertSlide(i - 1, s);
                                // Each new slide adds one pending cover and one pending thumbnail.
                                // Clearing DataCompleted and FinalUpdated makes the next
                                // StartUpdateChanges set both restart flags.
                                Globals.ThisAddIn.ActivePres.CoverRemain++;
                                Globals.ThisAddIn.ActivePres.ThumbRemain++;
                                Globals.ThisAddIn.ActivePres.DataCompleted = false;
                                Globals.ThisAddIn.ActivePres.FinalUpdated = false;
                                //发送更新指令
                                if (Globals.ThisAddIn.ActivePres.PresentationID.HasValue && Globals.ThisAddIn.ActivePres.PresentationID.Value > 0)
                                {
                                    // Add operations are gathered only when the presentation
                                    // already exists on the server.
                                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                    {
                                        try
                                        {
                                            // Looks backward from the previous PowerPoint slide
                                            // for a server id. New slides at positions 3 and 4
                                            // after server slide 57 at position 2 both get pre_id
                                            // 57, because new slide 3 has no SlideID yet.
                                            s.Pre_ID = GetPreID(slides, i - 1);
                                            // Grouping under pre_id sends consecutive new slides
                                            // as one ordered add operation.
                                            AddtoACollection(s.Pre_ID.Value, s);
                                            SlideFingerprint.InitExCoverOne(DoUploadCompleted, s);
                                        }
                                        catch
                                        {
                                        }
                                    }));
                                    // A new slide needs its images uploaded, so uploading restarts
                                    // after the scan.
                                    this._needUpload = true;
                                }
                            }
                            #endregion
                        }
                        else
                        {
                            #region 更新幻灯片
                            //比较题目特征
                            string oldFg = s.SlideSignature;
                            // Existing slide: its content is parsed again, and a changed signature
                            // marks it for an update operation.
                            Problem.RainProblem prob = null;
                            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                            {
                                try
                                {
                                    string problemType = null;
                                    prob = Globals.ThisAddIn.ParseProblemSlide(slides[i], true, ref problemType);
                                    if (prob != null)
                                    {
                                        //隐藏答案
                                        prob.HideCorrectAnswer();
                                    }
                                }
                                catch
                                {
                                }
                            }));
                            if (prob != null)
                            {
                                // The problem-aware hash is compared with the stored signature;
                                // equal values mean nothing changed.
                                string newFg = SlideFingerprint.GetProblemHash(s, prob);
                                if (oldFg != newFg)
                                {
                                    //更新操作
                                    s.Opration = "update";
                                    //辅垫图片删除
                                    DeleteLocalImageFile(s);
                                    //设定为正在更新
                                    SetSlideBeingUpdated(s);
                                    //更新幻灯片媒体参数
                                    SetSlideShapes(s.PPTSlide, s);
                                    // The freshly parsed problem replaces the stored one.
                                    if (s.Problem != prob)
                                    {
                                        s.Problem = prob;
                                    }
                                    // Stored so the same content yields no update on the next run.
                                    s.SlideSignature = newFg;
                                    //发送更新指令
                                    if (Globals.ThisAddIn.ActivePres.PresentationID.HasValue && Globals.ThisAddIn.ActivePres.PresentationID.Value > 0)
                                    {
                                        // Keyed by server id so SendOP can map the reply's problem
                                        // id back onto this slide.
                                        updCollection.Add(s.SlideID.Value, s);
                                        Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                        {
                                            try
                                            {
                                                SlideFingerprint.InitExCoverOne(DoUploadCompleted, s);
                                            }
                                            catch
                                            {
                                            }
                                        }));
                                        this._needUpload = true;
                                    }
                                }
                            }
                            else
                            {
                                // Non-problem slides use the plain signature. A slide that stopped
                                // being a problem also changes hash here, so its old problem is
                                // removed below.
                                string newFg = SlideFingerprint.GetSignHash(s);
                                if (oldFg != newFg)
                                {
                                    //更新操作
                                    s.Opration = "update";
                                    //辅垫图片删除
                                    DeleteLocalImageFile(s);
                                    //设定为正在更新
                                    SetSlideBeingUpdated(s);
                                    //更新幻灯片媒体参数
                                    SetSlideShapes(s.PPTSlide, s);
                                    //显示答案
                                    if (s.Problem != null)
                                    {
                                        Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                        {
                                            try
                                            {
                                                // Undoes the HideCorrectAnswer applied when the
                                                // slide was parsed as a problem, so the answer shows
                                                // again on the slide.
                                                s.Problem.ShowCorrectAnswer();
                                            }
                                            catch { }
                                            s.Problem = null;
                                            try
                                            {
                                                // Refreshed after the problem is cleared so the
                                                // problem pad stops listing it.
                                                Globals.ThisAddIn.RefreshProblemPad();
                                            }
                                            catch { }
                                        }));
                                    }
                                    s.SlideSignature = newFg;
                                    //发送更新指令
                                    if (Globals.ThisAddIn.ActivePres.PresentationID.HasValue && Globals.ThisAddIn.ActivePres.PresentationID.Value > 0)
                                    {
                                        updCollection.Add(s.SlideID.Value, s);
                                        Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                        {
                                            try
                                            {
                                                SlideFingerprint.InitExCoverOne(DoUploadCompleted, s);
                                            }
                                            catch
                                            {
                                            }
                                        }));
                                        this._needUpload = true;
                                    }
                                }
                            }
                            #endregion
                        }
                        //都要重新设定为正确的Index（一旦顺序错乱（用户编辑或插入的情况）则重新排序）
                        Globals.ThisAddIn.ActivePres.Slides[i - 1].SlideIndex = i;
                    }
                    catch { }
                }
                #endregion

                #region 发送add指令
                // One add operation per pre_id group, each sent as its own request through SendOP.
                for (int i = 0; i < addCollection.Count; i++)
                {
                    KeyValuePair<int, List<Lesson.Slide>> pair = addCollection.ElementAt(i);
                    //发送add指令
                    SendOP(new { op = "add", pre_id = pair.Key, data = pair.Value });
                }

                // Each changed slide is sent as its own update operation, with its server id as
                // slide and the slide object as data.
                for (int i = 0; i < updCollection.Count; i++)
                {
                    KeyValuePair<int, Lesson.Slide> pair = updCollection.ElementAt(i);
                    List<object> ul = new List<object>();
                    ul.Add(new { slide = pair.Key, data = pair.Value });
                    SendOP(new { op = "update", data = ul });
                }
                #endregion

                #region 计算移动排序值
                //利用实际内部幻灯片顺序计算
                if (ReorderLocalSlides())
                {
                    //实际幻灯片顺序计算
                    GetReorderSequence();
                }
                // The sequence is sent only for a presentation that exists on the server and only
                // when reordering filled sids.
                if (Globals.ThisAddIn.ActivePres.PresentationID.HasValue && Globals.ThisAddIn.ActivePres.PresentationID.Value > 0)
                {
                    //发送sequence指令
                    if (this.sids.Count > 0)
                    {
                        // The server receives the order as a list containing a single id list.
                        List<List<int>> newSeqs = new List<List<int>>();
                        newSeqs.Add(this.sids);
                        SendOP(new { op = "sequence", data = newSeqs });
                        this._needUpdateTimer = true;
                    }
                }
                #endregion
            }
            catch (ThreadAbortException)
            {
                // Abort keeps propagating while the catch-all below swallows every other
                // exception; the finally block runs in both cases.
                throw;
            }
            catch
            {
            }
            finally
            {
                // Outside a slide show the timer stays suspended, as StartUpdateChanges left it.
                if (Globals.ThisAddIn.IsSlideShow)
                {
                    // Used as the timer due time. With updateInterval 5000, an upload gives
                    // Change(5000, 5000), and a timer-only restart gives Change(0, 5000), which
                    // ticks at once.
                    int startUploadTask = 0;
                    if (this._needUpload)
                    {
                        //在需要时就开启上传线程
                        UploadHelper.InitExCover(Globals.ThisAddIn.DoUploadCompleted);
                        //确保开启上传后开启定时服务器同步
                        startUploadTask = Globals.ThisAddIn.updateInterval;
                    }
                    if (this._needUpdateTimer || startUploadTask > 0)
                    {
                        // Neither flag set leaves the timer suspended.
                        Globals.ThisAddIn.UploadTimer.Change(startUploadTask, Globals.ThisAddIn.updateInterval);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the slide's Shapes list from the PowerPoint slide, recording only media shapes
        /// with their id, position, size and z-order. It returns at once for the WPP app version or
        /// a null argument.
        /// </summary>
        public void SetSlideShapes(PowerPoint.Slide slide, Lesson.Slide s)
        {
            if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP) return;

            if (slide == null || s == null) return;

            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
            {
                // Cleared first so media removed from the slide also leaves the list.
                s.Shapes.Clear();
                foreach (PowerPoint.Shape shape in slide.Shapes)
                {
                    //只记录媒体文件
                    if (shape.Type == MsoShapeType.msoMedia)
                    {
                        Lesson.Shape sp = new Lesson.Shape
                        {
                            PPTShapeId = shape.Id,
                            PPTShapeType = (int)shape.Type,
                            Left = shape.Left,
                            Top = shape.Top,
                            Width = shape.Width,
                            Height = shape.Height,
                            ZOrderPosition = shape.ZOrderPosition
                        };
                        s.Shapes.Add(sp);
                    }
                }
            }));
        }

        /// <summary>
        /// Clears the slide's cover and thumbnail so both are uploaded again. A slide with an
        /// uploaded cover and an error thumbnail gives CoverRemain +1, ErrCount -1 and ThumbRemain
        /// +1; empty fields were already pending and change no counter.
        /// </summary>
        private static void SetSlideBeingUpdated(Lesson.Slide s)
        {
            //设定没有图片，因为要上传，所以剩余上传数量应该增加
            if (!string.IsNullOrEmpty(s.Cover))
            {
                if (s.Cover.StartsWith("rain://error"))
                {
                    Globals.ThisAddIn.ActivePres.ErrCount--;
                }
                Globals.ThisAddIn.ActivePres.CoverRemain++;
                s.Cover = "";
            }
            if (!string.IsNullOrEmpty(s.Thumbnail))
            {
                if (s.Thumbnail.StartsWith("rain://error"))
                {
                    Globals.ThisAddIn.ActivePres.ErrCount--;
                }
                Globals.ThisAddIn.ActivePres.ThumbRemain++;
                s.Thumbnail = "";
            }
            //标记为未验证，将导致之后重新验证文件
            Globals.ThisAddIn.ActivePres.DataCompleted = false;
            // Both flags false makes the next StartUpdateChanges restart uploading and the timer.
            Globals.ThisAddIn.ActivePres.FinalUpdated = false;
        }

        /// <summary>
        /// Sorts the local list to match PowerPoint order by swapping, and returns whether any
        /// slide sat too early. For local [A,B,C] with PowerPoint order B,C,A: A (index 3) swaps
        /// into position 3, giving [C,B,A]; C (index 2) swaps to give [B,C,A]; then every slide
        /// matches and true is returned.
        /// </summary>
        private static bool ReorderLocalSlides()
        {
            bool found = false;
            if (Globals.ThisAddIn.ActivePres != null)
            {
                //内排序
                for (int i = 0; i < Globals.ThisAddIn.ActivePres.Slides.Count; i++)
                {
                    // Stays 0 when the PowerPoint slide can't be read, and such a slide is left
                    // where it is.
                    int newSIndex = 0;
                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            newSIndex = Globals.ThisAddIn.ActivePres.Slides[i].PPTSlide.SlideIndex;
                        }
                        catch
                        {
                        }
                    }));
                    if (newSIndex > 0)
                    {
                        if (newSIndex > i + 1)
                        {
                            found = true;
                            //内部交换
                            Globals.ThisAddIn.ActivePres.Slides[i].SlideIndex = newSIndex;
                            // The target is limited to the last local position when PowerPoint
                            // reports a higher index than the local list holds.
                            if (newSIndex > Globals.ThisAddIn.ActivePres.Slides.Count)
                            {
                                newSIndex = Globals.ThisAddIn.ActivePres.Slides.Count;
                            }
                            Lesson.Slide temps = Globals.ThisAddIn.ActivePres.Slides[newSIndex - 1];
                            Globals.ThisAddIn.ActivePres.Slides[newSIndex - 1] = Globals.ThisAddIn.ActivePres.Slides[i];
                            Globals.ThisAddIn.ActivePres.Slides[i] = temps;
                            // The slide swapped into position i is checked again on the next pass.
                            i--;
                        }
                        else
                        {
                            // A slide at or after its PowerPoint position only has its stored
                            // index updated.
                            if (Globals.ThisAddIn.ActivePres.Slides[i].SlideIndex != newSIndex)
                            {
                                Globals.ThisAddIn.ActivePres.Slides[i].SlideIndex = newSIndex;
                            }
                        }
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Appends server ids in local list order, skipping slides without an id and ids already in
        /// sids.
        /// </summary>
        private void GetReorderSequence()
        {
            for (int i = 0; i < Globals.ThisAddIn.ActivePres.Slides.Count; i++)
            {
                if (Globals.ThisAddIn.ActivePres.Slides[i].SlideID.HasValue)
                {
                    if (!this.sids.Contains(Globals.ThisAddIn.ActivePres.Slides[i].SlideID.Value))
                    {
                        this.sids.Add(Globals.ThisAddIn.ActivePres.Slides[i].SlideID.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the slide's cached cover and thumbnail files. Each path is cleared in finally,
        /// so it is emptied even when the delete throws.
        /// </summary>
        private static void DeleteLocalImageFile(Lesson.Slide s)
        {
            if (!string.IsNullOrEmpty(s.CoverLocalPath))
            {
                try
                {
                    if (System.IO.File.Exists(s.CoverLocalPath))
                    {
                        System.IO.File.Delete(s.CoverLocalPath);
                    }
                }
                catch
                {
                }
                finally
                {
                    s.CoverLocalPath = "";
                }
            }
            if (!string.IsNullOrEmpty(s.ThumbnailLocalPath))
            {
                try
                {
                    if (System.IO.File.Exists(s.ThumbnailLocalPath))
                    {
                        System.IO.File.Delete(s.ThumbnailLocalPath);
                    }
                }
                catch
                {
                }
                finally
                {
                    s.ThumbnailLocalPath = "";
                }
            }
        }

        /// <summary>
        /// Walks PowerPoint slides backward from 1-based index c and returns the first server id
        /// that is known and not deleted in this run, or 0 when none is found before index 1.
        /// </summary>
        private int GetPreID(PowerPoint.Slides slides, int c)
        {
            int pre_id = 0;
            while (c > 0)
            {
                if (Globals.ThisAddIn.LessonSlideTable.ContainsKey(slides[c]))
                {
                    Int32? tid = Globals.ThisAddIn.LessonSlideTable[slides[c]].SlideID;
                    // Slides without an id, such as ones added in this same run, are passed over.
                    if (tid.HasValue && !delCollection.ContainsKey(tid.Value))
                    {
                        pre_id = tid.Value;
                        break;
                    }
                }
                c--;
            }
            return pre_id;
        }

        /// <summary>
        /// Appends to the pre_id group in call order, and that order is the order the server
        /// receives.
        /// </summary>
        private void AddtoACollection(int id, Lesson.Slide s)
        {
            if (addCollection.ContainsKey(id))
            {
                addCollection[id].Add(s);
            }
            else
            {
                List<Lesson.Slide> ll = new List<Lesson.Slide>();
                ll.Add(s);
                addCollection.Add(id, ll);
            }
        }

        /// <summary>
        /// Sends a single update operation for one slide; its slide field is the nullable SlideID.
        /// </summary>
        private void SendUpdateOp(Lesson.Slide slide)
        {
            List<object> ul = new List<object>();
            ul.Add(new { slide = slide.SlideID, data = slide });
            SendOP(new { op = "update", data = ul });
        }

        /// <summary>
        /// Wraps one operation in a list and posts it. On success it sends a presentationupdated
        /// message over the WebSocket and copies returned ids onto local slides.
        /// </summary>
        public void SendOP(object op)
        {
            List<object> ops = new List<object>();
            ops.Add(op);

            PresChangeRet ret = new PresChangeRet();
            ret.PresentationChanged(ops);
            if (ret.OK)
            {
                Globals.ThisAddIn.RainMessager.WSSend(new
                {
                    action = "presentationupdated",
                    lesson = Globals.ThisAddIn.ActiveLesson.ID,
                    pres = Globals.ThisAddIn.ActivePres.PresentationID,
                    completed = Globals.ThisAddIn.ActivePres.DataCompleted
                });
                for (int i = 0; i < ret.Operations.Count; i++)
                {
                    switch (ret.Operations[i].Op)
                    {
                        case "add":
                            // Each reply item j is written onto slide j of the pre_id group by
                            // position. For a group [X, Y] and Data slide ids [101, 102], X gets
                            // 101 and Y gets 102.
                            if (this.addCollection.ContainsKey(ret.Operations[i].Pre_id.Value))
                            {
                                List<Lesson.Slide> pl = this.addCollection[ret.Operations[i].Pre_id.Value];
                                for (int j = 0; j < pl.Count; j++)
                                {
                                    pl[j].SlideID = ret.Operations[i].Data[j].Slide_id;
                                    Globals.ThisAddIn.log("add new slide id:" + ret.Operations[i].Data[j].Slide_id);
                                    if (pl[j].Problem != null)
                                    {
                                        // Only slides that hold a parsed problem receive a problem
                                        // id.
                                        pl[j].Problem.ProblemID = ret.Operations[i].Data[j].Problem_id;
                                        Globals.ThisAddIn.log("add new problem id:" + ret.Operations[i].Data[j].Problem_id);
                                    }
                                }
                            }
                            break;
                        case "update":
                            // Update replies are matched by Slide_id through updCollection, not by
                            // position.
                            List<SlideRet> sl = ret.Operations[i].Data;
                            for (int j = 0; j < sl.Count; j++)
                            {
                                if (this.updCollection.ContainsKey(sl[j].Slide_id))
                                {
                                    Globals.ThisAddIn.log("update slide id:" + sl[j].Slide_id);
                                    Lesson.Slide slide = this.updCollection[sl[j].Slide_id];
                                    if (slide.Problem != null)
                                    {
                                        // The problem id is replaced only when the server returns
                                        // a different one.
                                        if (slide.Problem.ProblemID != sl[j].Problem_id)
                                        {
                                            slide.Problem.ProblemID = sl[j].Problem_id;
                                            Globals.ThisAddIn.log("update new problem id:" + sl[j].Problem_id);
                                        }
                                    }
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        //上传完成
        internal void DoUploadCompleted(object sender, EventArgs e)
        {
        }
    }

    /// <summary>
    /// Filled from the server reply by PopulateObject. Json.NET matches member names without regard
    /// to case, so reply keys such as "operations" and "pre_id" fill Operations and Pre_id.
    /// </summary>
    public class PresChangeRet : RainRet
    {
        public int UserID;
        public int PresentationID;
        public List<Operat> Operations;
        public void PresentationChanged(List<Object> ops)
        {
            RainUser u = Globals.ThisAddIn.ActiveUser;
            // Request body: the user and auth, a protocol version, the current culture name, the
            // presentation id and the operations.
            Object o = new
            {
                user = u.UserID,
                auth = u.Auth,
                ver = "1.2",
                lang = ResourcesManager.CurrentUsedCultureName,
                pres = Globals.ThisAddIn.ActivePres.PresentationID,
                ops = ops
            };
            // The serialized operations are used only for the log line below.
            string oString = Newtonsoft.Json.JsonConvert.SerializeObject(ops, Newtonsoft.Json.Formatting.None);
            CallRet cr = Utils.PostJSON("/api/lesson/change_presentation", o, 100000, 0, 0);
            Globals.ThisAddIn.log("post json: " + oString);
            if (cr.OK)
            {
                Globals.ThisAddIn.log(cr.Response);
                // Fields are filled only on success; after a failed post they keep their earlier
                // values when SendOP reads OK.
                Newtonsoft.Json.JsonConvert.PopulateObject(cr.Response, this);
            }
            else
            {
                Globals.ThisAddIn.log("post failed");
            }
        }
    }

    /// <summary>
    /// One operation from the server reply: its name, the anchor id for add operations, and one
    /// result per slide.
    /// </summary>
    public class Operat
    {
        public string Op;
        public Int32? Pre_id;
        public List<SlideRet> Data;
    }
    /// <summary>
    /// Per-slide result that carries the server slide and problem ids.
    /// </summary>
    public class SlideRet
    {
        public int Slide_id;
        public int Problem_id;
        public bool Success;
    }

    /// <summary>
    /// Builds one-second cubic ease-out animations. FillBehavior.Stop returns the animated property
    /// to its base value once the animation ends.
    /// </summary>
    public static class AnimationStorage
    {
        /// <summary>
        /// Animates from 0 up to the given value.
        /// </summary>
        public static System.Windows.Media.Animation.DoubleAnimation AnimateSlideInFromTop(double to)
        {
            var easing = new System.Windows.Media.Animation.CubicEase();
            easing.EasingMode = System.Windows.Media.Animation.EasingMode.EaseOut;
            return new System.Windows.Media.Animation.DoubleAnimation()
            {
                From = 0.0,
                To = to,
                Duration = (TimeSpan)TimeSpan.FromSeconds(1),
                FillBehavior = System.Windows.Media.Animation.FillBehavior.Stop,
                EasingFunction = easing
            };
        }

        /// <summary>
        /// Animates from the given value down to 0.
        /// </summary>
        public static System.Windows.Media.Animation.DoubleAnimation AnimateSlideOutFromTop(double from)
        {
            var easing = new System.Windows.Media.Animation.CubicEase();
            easing.EasingMode = System.Windows.Media.Animation.EasingMode.EaseOut;
            return new System.Windows.Media.Animation.DoubleAnimation()
            {
                From = from,
                To = 0.0,
                Duration = (TimeSpan)TimeSpan.FromSeconds(1),
                FillBehavior = System.Windows.Media.Animation.FillBehavior.Stop,
                EasingFunction = easing
            };
        }
    }

    /// <summary>
    /// Scales values[0] by values[1] / 768. With values[0] = 100 and values[1] = 384 it returns 100
    /// * 384 / 768 = 50.
    /// </summary>
    public sealed class HeightScaleConverter : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double result = System.Convert.ToDouble(values[0]);
            // An unset second binding yields the unscaled value rather than a failed conversion.
            if (values[1] == System.Windows.DependencyProperty.UnsetValue)
            {
                return result;
            }
            double bound = System.Convert.ToDouble(values[1]);
            // A zero or negative bound also leaves the value unscaled.
            if (bound > 0)
            {
                return (result * bound) / 768.0;
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// The converter works one way only; converting back throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Same scaling as HeightScaleConverter, returned as a pixel GridLength so it can set a row
    /// height.
    /// </summary>
    public sealed class HeightGLScaleConverter : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double result = System.Convert.ToDouble(values[0]);
            if (values[1] == System.Windows.DependencyProperty.UnsetValue)
            {
                return new System.Windows.GridLength(result);
            }
            double bound = System.Convert.ToDouble(values[1]);
            if (bound > 0)
            {
                return new System.Windows.GridLength((result * bound) / 768.0);
            }
            else
            {
                return new System.Windows.GridLength(result);
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }


    /// <summary>
    /// Scales values[0] by values[1] / 1366. With values[0] = 200 and values[1] = 683 it returns
    /// 200 * 683 / 1366 = 100; an unset or non-positive bound returns 200 unchanged.
    /// </summary>
    public sealed class WidthScaleConverter : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double result = System.Convert.ToDouble(values[0]);
            if (values[1] == System.Windows.DependencyProperty.UnsetValue)
            {
                return result;
            }
            double bound = System.Convert.ToDouble(values[1]);
            if (bound > 0)
            {
                return (result * bound) / 1366.0;
            }
            else
            {
                return result;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
