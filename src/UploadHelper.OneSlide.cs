/*
 * Uploads the cover and thumbnail images of individually requested slides on a single background
 * worker. InitExCoverOne queues a 1-based slide index and starts the worker when none is running.
 * The worker takes indexes from the front of the shared list, exports each missing image from
 * PowerPoint on the dispatcher thread during a slide show, uploads it, and records the URL or an
 * error marker on the presentation's slide model. The processing lock shared with the
 * whole-presentation worker keeps the two workers from handling slides at the same time.
 * UploadCompleted is raised at most every two seconds while uploads succeed, and once more when
 * the queue drains.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Qiniu.IO;
using System.Net;
using System.IO;
using System.Windows;
using Microsoft.Office.Interop.PowerPoint;
using Rain.Conf;
using Newtonsoft.Json.Linq;
using Rain.Lesson;

namespace Rain
{
    partial class UploadHelper
    {
        /// <summary>
        /// Current queue worker. It is read and replaced under the s_slideIndexes lock when a
        /// worker is started, and the worker sets it back to null itself once it finds the queue
        /// empty.
        /// </summary>
        private static Thread s_uploadSlideThread = null;

        /// <summary>
        /// Pending 1-based slide indexes in request order. The worker reads index 0, processes it,
        /// and only then removes it, so an index stays queued while it is being worked on.
        /// Duplicates are allowed; the second pass over a slide skips images that already have a
        /// URL.
        /// </summary>
        private static List<int> s_slideIndexes = new List<int>();

        /// <summary>
        /// Queues slideIndex and starts a worker if none is alive; a running worker picks up the
        /// new index without a new thread. The handler is attached only when UploadCompleted has no
        /// subscriber yet, so when subscribers exist the argument is ignored.
        /// </summary>
        public static void InitExCoverOne(EventHandler uploadCompleted, int slideIndex)
        {
            // The list is shared with the worker thread, so every access to it takes its lock.
            lock (s_slideIndexes)
            {
                s_slideIndexes.Add(slideIndex);
                // Checking liveness inside the same lock pairs with HasQueuedSlideIndex. A worker
                // that has already seen an empty queue has cleared s_uploadSlideThread, so a fresh
                // thread is started here instead of leaving the new index stranded behind a thread
                // that is about to exit.
                if (!IsExCoverOneAlive())
                {
                    if (UploadCompleted == null && uploadCompleted != null)
                    {
                        UploadCompleted += uploadCompleted;
                    }
                    s_uploadSlideThread = new Thread(StartExCoverOne);
                    // A background thread, so a pending upload does not keep the process alive
                    // when it exits.
                    s_uploadSlideThread.IsBackground = true;
                    s_uploadSlideThread.Start();
                }
            }
        }

        /// <summary>
        /// True only while a queue worker thread is running; false after the worker has returned or
        /// been aborted, even if the field was not cleared.
        /// </summary>
        public static bool IsExCoverOneAlive()
        {
            return s_uploadSlideThread != null && s_uploadSlideThread.IsAlive;
        }

        /// <summary>
        /// Loop condition of the worker. When the queue is empty, the worker clears its own thread
        /// field under the lock before it exits, so InitExCoverOne, which takes the same lock,
        /// never sees a live worker that will not read the list again. The field is cleared only
        /// when it refers to the calling thread.
        /// </summary>
        private static bool HasQueuedSlideIndex()
        {
            lock (s_slideIndexes)
            {
                if (s_slideIndexes.Count > 0) return true;
                if (s_uploadSlideThread == Thread.CurrentThread) s_uploadSlideThread = null;
                return false;
            }
        }

        /// <summary>
        /// Aborts the queue worker if one is running and drops all pending indexes. Any exception
        /// from the abort is swallowed and the queue is cleared regardless. An abort taken while a
        /// slide is being processed still releases the processing lock through the worker's finally
        /// block.
        /// </summary>
        public static void StopExCoverOne()
        {
            try
            {
                if (IsExCoverOneAlive())
                {
                    s_uploadSlideThread.Abort();
                }
            }
            catch
            { }
            lock (s_slideIndexes)
            {
                s_slideIndexes.Clear();
            }
        }

        /// <summary>
        /// Worker loop. It fetches an upload token, builds one client reused for every upload, then
        /// processes queued indexes until the list is empty. It returns early, with the current
        /// index still queued and without the final UploadCompleted, if the token cannot be
        /// obtained or if no slide show is running when an image must be exported.
        /// </summary>
        private static void StartExCoverOne()
        {
            string tdir = null;
            try
            {
                string token = null;
                try
                {
                    token = Utils.GetRainToken(true);
                }
                catch (ThreadAbortException)
                {
                    // A thread abort is rethrown so it is not treated as a token failure; any
                    // other failure ends the worker quietly before any slide is touched.
                    throw;
                }
                catch
                {
                    // 获取Token失败
                    return;
                }

                IOClient ioClient = new IOClient();  // 默认返回json格式
                try
                {
                    // With USEIEPROXY set, the system default proxy is used; otherwise a WebProxy
                    // with no address is used, which sends requests directly. A failure while
                    // setting the proxy leaves the client's default.
                    if (Rain.Conf.Config.USEIEPROXY)
                    {
                        ioClient.Proxy = WebRequest.DefaultWebProxy;
                    }
                    else
                    {
                        ioClient.Proxy = new WebProxy();
                    }
                }
                catch
                { }
                PutExtra putExtra = new PutExtra();

                string fdir = null;

                Microsoft.Office.Interop.PowerPoint.Slides slides = null;
                int slidesCount = 0;
                Rain.Lesson.Presentation activePres = Globals.ThisAddIn.ActivePres;
                // The presentation keeps one temp directory across runs. It is recreated and
                // stored back only when missing, so files exported by earlier runs can be uploaded
                // again without a new export.
                if (string.IsNullOrEmpty(activePres.TempDir) || !Directory.Exists(activePres.TempDir))
                {
                    activePres.TempDir = Utils.GetTemporaryDirectory();
                }
                tdir = activePres.TempDir;
                // PowerPoint objects are touched only inside Dispatcher.Invoke. If the slides
                // collection cannot be read, slides stays null, every count read fails,
                // slidesCount stays 0, and each positive queued index is removed without work.
                Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        slides = activePres.OPres.Slides;
                    }
                    catch
                    {
                        // 课件不可用
                    }
                }));

                // existsUploadedSlides records a successful upload since the last UploadCompleted;
                // lastRefreshTime throttles the raise inside the loop.
                bool existsUploadedSlides = false;
                DateTime lastRefreshTime = DateTime.UtcNow;
                while (HasQueuedSlideIndex())
                {
                    // For example, uploads that finish 0.5 s and 1.5 s after the last raise
                    // produce a single raise, on the first loop pass after 2 s have elapsed.
                    if (existsUploadedSlides && UploadCompleted != null && DateTime.UtcNow - lastRefreshTime > new TimeSpan(0, 0, 2))
                    {
                        existsUploadedSlides = false;
                        lastRefreshTime = DateTime.UtcNow;
                        UploadCompleted(null, new EventArgs());
                    }
                    // The processing lock is shared with the whole-presentation worker. While that
                    // worker holds it, nothing is taken from the queue and the loop retries at
                    // once without waiting, so this thread spins until the lock is released.
                    if (Monitor.TryEnter(_locker_ProcessingOne))
                    {
                        try
                        {
                            bool? needExport = null;
                            int slideIndex;
                            // Peek, not remove: the index leaves the queue only after both of its
                            // images are handled.
                            lock (s_slideIndexes) { slideIndex = s_slideIndexes[0]; }
                            // The count is re-read for every index because slides may be added or
                            // removed during the run. Indexes beyond the count are removed without
                            // processing.
                            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                            {
                                try
                                {
                                    slidesCount = slides.Count;
                                }
                                catch
                                {
                                    // Microsoft.Office.Interop.PowerPoint.Slides不可用
                                }
                            }));
                            if (slideIndex <= slidesCount)
                            {
                                // The model list is 0-based while PowerPoint's Slides collection
                                // is 1-based, so slides[slideIndex] below is the same slide as
                                // activePres.Slides[slideIndex - 1].
                                Rain.Lesson.Slide slide = activePres.Slides[slideIndex - 1];

                                // needExport is null when no cover value is stored yet (first
                                // attempt), false when the stored value starts with
                                // URLPREFIX_ERROR (an earlier failure to retry), and true when a
                                // URL is stored, in which case the cover is skipped.
                                needExport = null;
                                if (!string.IsNullOrEmpty(slide.Cover))
                                    needExport = !slide.Cover.StartsWith(URLPREFIX_ERROR);
                                if (!needExport.HasValue || !needExport.Value)
                                {
                                    // 还没有上传封面
                                    if (string.IsNullOrEmpty(slide.CoverLocalPath) ||
                                        !File.Exists(slide.CoverLocalPath))
                                    {
                                        // Exporting needs a running slide show. Without one, the
                                        // worker returns and the index stays queued for the next
                                        // worker.
                                        fdir = null;
                                        // 导出封面
                                        if (!Globals.ThisAddIn.IsSlideShow) return;
                                        Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                        {
                                            try
                                            {
                                                // Files are named by SlideID, which PowerPoint keeps
                                                // when slides are moved, so a slide keeps its file
                                                // name after reordering. Width is fixed at 640 and
                                                // height keeps the layout's aspect ratio: a 960 x
                                                // 540 layout exports at 640 x 360, and a 720 x 540
                                                // layout at 640 x 480.
                                                fdir = string.Format(@"{0}\cover{1}.png", tdir, slides[slideIndex].SlideID);
                                                slides[slideIndex].Export(fdir, "PNG",
                                                    640,
                                                    (int)(slides[slideIndex].CustomLayout.Height * 640.0f / slides[slideIndex].CustomLayout.Width));
                                                Globals.ThisAddIn.ActiveSlideShowWnd();
                                            }
                                            catch (ThreadAbortException)
                                            {
                                                throw;
                                            }
                                            catch
                                            {
                                                // 未知错误
                                            }
                                        }));  // SlideShow状态下导出幻灯片会导致假死，所以把SlideShow放在了Dispatcher中
                                        // One retry when no file appeared. The path is rebuilt if
                                        // the first attempt failed before it was set.
                                        if (!File.Exists(fdir))
                                        {
                                            if (!Globals.ThisAddIn.IsSlideShow) return;
                                            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                            {
                                                try
                                                {
                                                    if (string.IsNullOrEmpty(fdir))
                                                    {
                                                        fdir = string.Format(@"{0}\cover{1}.png", tdir, slides[slideIndex].SlideID);
                                                    }
                                                    slides[slideIndex].Export(fdir, "PNG",
                                                        640,
                                                        (int)(slides[slideIndex].CustomLayout.Height * 640.0f / slides[slideIndex].CustomLayout.Width));
                                                    Globals.ThisAddIn.ActiveSlideShowWnd();
                                                }
                                                catch (ThreadAbortException)
                                                {
                                                    throw;
                                                }
                                                catch
                                                {
                                                    // 未知错误
                                                }
                                            }));  // SlideShow状态下导出幻灯片会导致假死，所以把SlideShow放在了Dispatcher中
                                        }
                                    }
                                    else
                                    {
                                        // An image exported earlier is uploaded again rather than
                                        // exported again.
                                        fdir = slide.CoverLocalPath;
                                    }
                                    // Counter rules: ErrCount rises only on a first failed attempt
                                    // and falls when a retry of a failed image succeeds, so each
                                    // image adds at most one error. CoverRemain falls once per
                                    // image, on its first attempt. Example: a first upload failure
                                    // stores URL_UPLOADERROR, ErrCount +1, CoverRemain -1; the
                                    // next request finds needExport false, and a successful upload
                                    // then gives ErrCount -1 with CoverRemain unchanged.
                                    if (File.Exists(fdir))
                                    {
                                        // 上传封面
                                        slide.CoverLocalPath = fdir;
                                        // The local path was stored just above, so a failed upload
                                        // can be retried from this file. An empty or null result
                                        // counts as a failure.
                                        string url = Utils.PutFileWithoutKey(ioClient, token, fdir, putExtra, true, 1);
                                        if (!string.IsNullOrEmpty(url))
                                        {
                                            slide.Cover = url;
                                            if (needExport.HasValue)
                                            {
                                                activePres.ErrCount--;
                                            }
                                            // Only successful uploads arm the next UploadCompleted
                                            // raise.
                                            existsUploadedSlides = true;
                                        }
                                        else
                                        {
                                            slide.Cover = URL_UPLOADERROR;
                                            if (!needExport.HasValue)
                                            {
                                                activePres.ErrCount++;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // File.Exists returns false for a null path, so an export
                                        // that never set fdir also ends here.
                                        slide.Cover = URL_EXPORTERROR;
                                        if (!needExport.HasValue)
                                        {
                                            activePres.ErrCount++;
                                        }
                                    }

                                    if (!needExport.HasValue)
                                    {
                                        activePres.CoverRemain--;
                                    }
                                }
                                // Thumbnail handling repeats the cover steps with its own fields,
                                // a 320-pixel width and ThumbRemain; a 960 x 540 layout exports at
                                // 320 x 180.
                                needExport = null;
                                if (!string.IsNullOrEmpty(slide.Thumbnail))
                                    needExport = !slide.Thumbnail.StartsWith(URLPREFIX_ERROR);
                                if (!needExport.HasValue || !needExport.Value)
                                {
                                    // 还没有上传缩略图
                                    if (string.IsNullOrEmpty(slide.ThumbnailLocalPath) ||
                                        !File.Exists(slide.ThumbnailLocalPath))
                                    {
                                        // As for the cover, returning here leaves the index
                                        // queued, even when the cover was already uploaded; the
                                        // next worker then skips the cover.
                                        fdir = null;
                                        // 导出缩略图
                                        if (!Globals.ThisAddIn.IsSlideShow) return;
                                        Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                        {
                                            try
                                            {
                                                fdir = string.Format(@"{0}\thumbnail{1}.png", tdir, slides[slideIndex].SlideID);
                                                slides[slideIndex].Export(fdir, "PNG",
                                                    320,
                                                    (int)(slides[slideIndex].CustomLayout.Height * 320.0f / slides[slideIndex].CustomLayout.Width));
                                                Globals.ThisAddIn.ActiveSlideShowWnd();
                                            }
                                            catch (ThreadAbortException)
                                            {
                                                throw;
                                            }
                                            catch
                                            {
                                                // 未知错误
                                            }
                                        }));  // SlideShow状态下导出幻灯片会导致假死，所以把SlideShow放在了Dispatcher中
                                        // Same single retry as for the cover.
                                        if (!File.Exists(fdir))
                                        {
                                            if (!Globals.ThisAddIn.IsSlideShow) return;
                                            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                            {
                                                try
                                                {
                                                    if (string.IsNullOrEmpty(fdir))
                                                    {
                                                        fdir = string.Format(@"{0}\thumbnail{1}.png", tdir, slides[slideIndex].SlideID);
                                                    }
                                                    slides[slideIndex].Export(fdir, "PNG",
                                                        320,
                                                        (int)(slides[slideIndex].CustomLayout.Height * 320.0f / slides[slideIndex].CustomLayout.Width));
                                                    Globals.ThisAddIn.ActiveSlideShowWnd();
                                                }
                                                catch (ThreadAbortException)
                                                {
                                                    throw;
                                                }
                                                catch
                                                {
                                                    // 未知错误
                                                }
                                            }));  // SlideShow状态下导出幻灯片会导致假死，所以把SlideShow放在了Dispatcher中
                                        }
                                    }
                                    else
                                    {
                                        fdir = slide.ThumbnailLocalPath;
                                    }
                                    // Same counter rules as for the cover, applied to the
                                    // thumbnail and ThumbRemain.
                                    if (File.Exists(fdir))
                                    {
                                        // 上传缩略图
                                        slide.ThumbnailLocalPath = fdir;

                                        string url = Utils.PutFileWithoutKey(ioClient, token, fdir, putExtra, true, 1);
                                        if (!string.IsNullOrEmpty(url))
                                        {
                                            slide.Thumbnail = url;
                                            if (needExport.HasValue)
                                            {
                                                activePres.ErrCount--;
                                            }
                                            existsUploadedSlides = true;
                                        }
                                        else
                                        {
                                            slide.Thumbnail = URL_UPLOADERROR;
                                            if (!needExport.HasValue)
                                            {
                                                activePres.ErrCount++;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        slide.Thumbnail = URL_EXPORTERROR;
                                        if (!needExport.HasValue)
                                        {
                                            activePres.ErrCount++;
                                        }
                                    }

                                    if (!needExport.HasValue)
                                    {
                                        activePres.ThumbRemain--;
                                    }
                                }
                            }
                            // Removed only after both images are done or the index is out of
                            // range. An early return or an exception leaves it at the front of the
                            // queue.
                            lock (s_slideIndexes) { s_slideIndexes.RemoveAt(0); }
                        }
                        finally
                        {
                            // Released in finally, so an abort or an exception while processing
                            // does not leave the whole-presentation worker spinning forever.
                            Monitor.Exit(_locker_ProcessingOne);
                        }
                    }
                }
                // The final raise covers uploads made since the last throttled raise; nothing is
                // raised if none succeeded since then.
                if (existsUploadedSlides && UploadCompleted != null)
                {
                    UploadCompleted(null, new EventArgs());
                }
            }
            catch (ThreadAbortException)
            {
                // Aborts are rethrown so the thread ends as aborted. Any other failure ends the
                // worker silently with the current index still queued.
                throw;
            }
            catch
            {
                // 未知错误
            }
        }
    }
}
