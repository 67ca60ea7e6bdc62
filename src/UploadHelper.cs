/*
 * Uploads cover and thumbnail images for every slide of the active presentation on one background
 * worker, and holds the error markers, processing lock and UploadCompleted event shared with the
 * single-slide queue. InitExCover replaces all event handlers and starts the worker. The worker
 * walks slides from 1, exports missing images on the dispatcher thread during a slide show,
 * uploads them and stores URLs or error markers. It jumps ahead to the slide being presented when
 * that slide lacks an image, then rescans from 1. Full passes repeat while ErrCount is above zero,
 * and UploadCompleted is then raised once.
 */
using System;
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
        /// Both error markers begin with URLPREFIX_ERROR, so the StartsWith test on a stored Cover
        /// or Thumbnail value treats either marker as a failed image to retry, not as a finished
        /// URL.
        /// </summary>
        internal const string URL_UPLOADERROR = @"rain://error/upload-error";
        internal const string URL_EXPORTERROR = @"rain://error/export-error";

        internal const string URLPREFIX_ERROR = @"rain://error";

        /// <summary>
        /// Held while one slide is processed, both by this worker and by the single-slide queue
        /// worker. Both take it with TryEnter and retry, so only one slide's images are handled at
        /// a time across the two threads.
        /// </summary>
        internal static readonly object _locker_ProcessingOne = new object();
        /// <summary>
        /// Whole-presentation worker. It is never reset to null, so liveness is read from IsAlive.
        /// </summary>
        private static Thread s_exCoverThread = null;

        // 抛出全局事件，UploadCompleted函数最好别引用主线程操作界面的内容
        public static event EventHandler UploadCompleted;

        /// <summary>
        /// Does nothing while a worker is alive, so a handler passed then is not attached.
        /// Otherwise every existing subscriber is removed, including one attached by
        /// InitExCoverOne, before the new handler is added. While that handler remains,
        /// InitExCoverOne attaches none of its own.
        /// </summary>
        public static void InitExCover(EventHandler uploadCompleted)
        {
            if (IsExCoverAlive()) return;  // 防止上传一个页面时重复调用上传线程
            if(UploadCompleted != null)
            {
                // GetInvocationList returns a separate array, so removing handlers while iterating
                // over it is allowed.
                foreach (EventHandler s in UploadCompleted.GetInvocationList())
                {
                    UploadCompleted -= s as EventHandler;
                }
            }
            if (uploadCompleted != null)
            {
                UploadCompleted += uploadCompleted;
            }
            s_exCoverThread = new Thread(StartExCover);
            s_exCoverThread.IsBackground = true;
            s_exCoverThread.Start();
        }

        public static bool IsExCoverAlive()
        {
            return s_exCoverThread != null && s_exCoverThread.IsAlive;
        }

        /// <summary>
        /// Aborts the worker if it is running and swallows any exception from the abort. The slide
        /// model keeps whatever URLs, markers and counters were stored before the abort.
        /// </summary>
        public static void StopExCover()
        {
            try
            {
                if (IsExCoverAlive())
                {
                    s_exCoverThread.Abort();                    
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Worker body. It uses the same token, client, temp directory and slides setup as the
        /// single-slide worker, then makes repeated passes over all slides. It returns without
        /// raising UploadCompleted if the token cannot be obtained or if no slide show is running
        /// when an export is needed; any other exception also ends it silently.
        /// </summary>
        private static void StartExCover()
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
                    // A thread abort is rethrown so it is not treated as a token failure.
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
                    // with no address sends requests directly. A failure here leaves the client's
                    // default proxy.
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
                // The temp directory is reused while it exists, so stored local paths from earlier
                // runs remain valid for re-upload.
                if (string.IsNullOrEmpty(activePres.TempDir) || !Directory.Exists(activePres.TempDir))
                {
                    activePres.TempDir = Utils.GetTemporaryDirectory();
                }
                tdir = activePres.TempDir;
                // If the collection cannot be read, slides stays null, every count read fails,
                // slidesCount stays 0, and each pass ends before any slide is processed.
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
                // startIndex is where the current pass began; only a pass that began at 1 and ran
                // past the last slide counts as complete. jumpedSlide is the last slide jumped to
                // for the presenter, or 0 for none.
                int startIndex = 1;
                int jumpedSlide = 0;
                while (true)
                {
                    bool? needExport = null;
                    int slideIndex = startIndex;
                    while (true)
                    {
                        // The count is re-read before each slide, so slides added or removed
                        // during the run bound the pass. If the read fails, the previous count is
                        // kept.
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
                        if (slideIndex > slidesCount) break;

                        // When the single-slide worker holds the lock, slideIndex is not advanced
                        // and the loop spins back to re-read the count and try again.
                        if (Monitor.TryEnter(_locker_ProcessingOne))
                        {
                            try
                            {
                                needExport = null;
                                // needExport is null when nothing is stored (first attempt), false
                                // for a stored error marker (retry), and true for a stored URL
                                // (skip). ErrCount rises only on a first failure and falls when a
                                // failed image later uploads; CoverRemain falls only on a first
                                // attempt.
                                if (!string.IsNullOrEmpty(activePres.Slides[slideIndex - 1].Cover))
                                    needExport = !activePres.Slides[slideIndex - 1].Cover.StartsWith(URLPREFIX_ERROR);
                                if (!needExport.HasValue || !needExport.Value)
                                {
                                    // 还没有上传封面
                                    if (string.IsNullOrEmpty(activePres.Slides[slideIndex - 1].CoverLocalPath) ||
                                        !File.Exists(activePres.Slides[slideIndex - 1].CoverLocalPath))
                                    {
                                        // Returning here ends the whole worker when no slide show
                                        // is running, and no completion event is raised.
                                        fdir = null;
                                        // 导出封面
                                        if (!Globals.ThisAddIn.IsSlideShow) return;
                                        Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                        {
                                            try
                                            {
                                                // PowerPoint's Slides collection is 1-based, so
                                                // slides[slideIndex] matches
                                                // activePres.Slides[slideIndex - 1]. Files are named
                                                // by SlideID. Width is fixed at 640 with the
                                                // layout's aspect ratio, so a 720 x 540 layout
                                                // exports at 640 x 480.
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
                                        // the first attempt failed before setting it.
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
                                        // An image exported in an earlier run or pass is uploaded
                                        // again instead of being exported again.
                                        fdir = activePres.Slides[slideIndex - 1].CoverLocalPath;
                                    }
                                    // File.Exists returns false for a null path, so an export that
                                    // never set fdir is recorded as URL_EXPORTERROR.
                                    if (File.Exists(fdir))
                                    {
                                        // 上传封面
                                        activePres.Slides[slideIndex - 1].CoverLocalPath = fdir;
                                        // An empty or null result counts as an upload failure.
                                        string url = Utils.PutFileWithoutKey(ioClient, token, fdir, putExtra, true, 1);
                                        if (!string.IsNullOrEmpty(url))
                                        {
                                            activePres.Slides[slideIndex - 1].Cover = url;
                                            if (needExport.HasValue)
                                            {
                                                // Example: slide 3's cover failed in the first pass,
                                                // leaving ErrCount at 1. In the retry pass
                                                // needExport is false, the upload succeeds and
                                                // ErrCount drops to 0, which lets the outer loop
                                                // end.
                                                activePres.ErrCount--;
                                            }
                                        }
                                        else
                                        {
                                            activePres.Slides[slideIndex - 1].Cover = URL_UPLOADERROR;
                                            if (!needExport.HasValue)
                                            {
                                                activePres.ErrCount++;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        activePres.Slides[slideIndex - 1].Cover = URL_EXPORTERROR;
                                        if (!needExport.HasValue)
                                        {
                                            activePres.ErrCount++;
                                        }
                                    }

                                    // CoverRemain falls once per image, on its first attempt; the
                                    // outer loop sets it to 0 after a complete pass in any case.
                                    if (!needExport.HasValue)
                                    {
                                        activePres.CoverRemain--;
                                    }
                                }
                                // Thumbnail handling repeats the cover steps with its own fields,
                                // a 320-pixel width and ThumbRemain; a 720 x 540 layout exports at
                                // 320 x 240.
                                needExport = null;
                                if (!string.IsNullOrEmpty(activePres.Slides[slideIndex - 1].Thumbnail))
                                    needExport = !activePres.Slides[slideIndex - 1].Thumbnail.StartsWith(URLPREFIX_ERROR);
                                if (!needExport.HasValue || !needExport.Value)
                                {
                                    // 还没有上传缩略图
                                    if (string.IsNullOrEmpty(activePres.Slides[slideIndex - 1].ThumbnailLocalPath) ||
                                        !File.Exists(activePres.Slides[slideIndex - 1].ThumbnailLocalPath))
                                    {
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
                                        fdir = activePres.Slides[slideIndex - 1].ThumbnailLocalPath;
                                    }
                                    if (File.Exists(fdir))
                                    {
                                        // 上传缩略图
                                        activePres.Slides[slideIndex - 1].ThumbnailLocalPath = fdir;

                                        string url = Utils.PutFileWithoutKey(ioClient, token, fdir, putExtra, true, 1);
                                        if (!string.IsNullOrEmpty(url))
                                        {
                                            activePres.Slides[slideIndex - 1].Thumbnail = url;
                                            if (needExport.HasValue)
                                            {
                                                activePres.ErrCount--;
                                            }
                                        }
                                        else
                                        {
                                            activePres.Slides[slideIndex - 1].Thumbnail = URL_UPLOADERROR;
                                            if (!needExport.HasValue)
                                            {
                                                activePres.ErrCount++;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        activePres.Slides[slideIndex - 1].Thumbnail = URL_EXPORTERROR;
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

                                // By default the next step is the following slide.
                                int curSlideIndex = slideIndex;
                                slideIndex = curSlideIndex + 1;
                                // If the presenter is on a slide that still lacks a cover or
                                // thumbnail, processing jumps there next, unless it was the last
                                // slide jumped to. startIndex is set too, so the pass is not treated
                                // as complete from 1; the outer loop restarts at 1 afterwards to
                                // cover the skipped slides.
                                int curSlide = Globals.ThisAddIn.CurrentSlideIndex;
                                // Example with 5 slides: after slide 2, the presenter is on slide
                                // 4, which lacks a cover, so slides 4 and 5 are processed next
                                // with startIndex 4. The pass ends, startIndex resets to 1, and
                                // the rescan uploads slide 3 while slides 1, 2, 4 and 5 are
                                // skipped as already uploaded. jumpedSlide stops a slide whose
                                // upload keeps failing from being jumped to after every slide.
                                if (curSlide != slideIndex && curSlide != jumpedSlide && curSlide >= 1 && curSlide <= slidesCount)
                                {
                                    if (string.IsNullOrEmpty(activePres.Slides[curSlide - 1].Cover) ||
                                        activePres.Slides[curSlide - 1].Cover.StartsWith(URLPREFIX_ERROR) ||
                                        string.IsNullOrEmpty(activePres.Slides[curSlide - 1].Thumbnail) ||
                                        activePres.Slides[curSlide - 1].Thumbnail.StartsWith(URLPREFIX_ERROR))
                                    {
                                        slideIndex = curSlide;
                                        startIndex = curSlide;
                                        jumpedSlide = curSlide;
                                    }
                                }
                            }
                            finally
                            {
                                // Released in finally, so an abort or an exception does not leave
                                // the single-slide worker spinning.
                                Monitor.Exit(_locker_ProcessingOne);
                            }
                        }
                    }
                    // A pass counts as complete only if it started at 1. In that case the
                    // remaining counts are zeroed, and the pass is repeated from 1 with no pause
                    // while ErrCount is above zero, retrying every image that holds an error
                    // marker. A pass that started at a jumped-to slide resets startIndex to 1 so
                    // the skipped earlier slides are covered.
                    if (slideIndex > slidesCount && startIndex == 1)
                    {
                        activePres.CoverRemain = 0;
                        activePres.ThumbRemain = 0;
                        if (activePres.ErrCount > 0)
                        {
                            continue;  // 有错误重试
                        }
                        break;  // 条件合适结束循环
                    }
                    startIndex = 1;
                }

                // Raised once after the loop ends, on this worker thread with a null sender,
                // whether or not anything new was uploaded.
                if (UploadCompleted != null)
                {
                    UploadCompleted(null, new EventArgs());
                }
            }
            catch (ThreadAbortException)
            {
                // Aborts are rethrown so the thread ends as aborted; any other failure ends the
                // worker silently.
                throw;
            }
            catch
            {
                // 未知错误
            }
        }
    }
}
