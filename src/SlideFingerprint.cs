/*
 * Fingerprints PowerPoint slides and uploads images of them. SignSlide stores a hash of a slide's
 * shape count and ID, plus its serialized problem when it has one, and registers the slide in the
 * add-in's slide table. SlideHash walks the saved Open XML package and logs a content hash for
 * each slide. InitExCoverOne adds slides to the shared slideList and starts a background worker,
 * StartExCoverOne, which exports 640-pixel covers and 320-pixel thumbnails as needed, uploads
 * them, and records the keys or error markers along with the presentation's counters.
 * StopExCoverOne aborts that worker and empties the queue.
 */
using DocumentFormat.OpenXml.Packaging;
using Qiniu.IO;
using System;
using System.IO;
using DF = DocumentFormat.OpenXml;
using System.Text;
using Rain.Lesson;
using Rain.Problem;
using Newtonsoft.Json;
using System.Threading;
using System.Collections.Generic;
using System.Net;

namespace Rain
{
    public static class SlideFingerprint
    {
        public static void Test()
        {
            var activePresentation = Globals.ThisAddIn.Application.ActivePresentation;

            activePresentation.PublishSlides("H:\\aaa\\ppt", false, false);
        }

        /// <summary>
        /// Runs on the add-in dispatcher, so the COM slide is read on that thread. Any exception in
        /// hashing, the table update or the window activation is swallowed, so the caller gets no
        /// sign of failure.
        /// </summary>
        public static void SignSlide(Slide slide)
        {
            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    //绑定 signature
                    string sign = "";

                    // A slide with a problem gets a hash that also covers the problem's JSON, so
                    // editing the problem changes the signature even when the slide's shapes stay
                    // the same.
                    if (slide.Problem != null)
                    {
                        sign = GetProblemHash(slide, slide.Problem);
                    }
                    else
                    {
                        sign = GetSignHash(slide);
                    }

                    slide.SlideSignature = sign;

                    // The table is keyed by the PowerPoint slide object, so signing the same slide
                    // again replaces its entry.
                    Globals.ThisAddIn.LessonSlideTable[slide.PPTSlide] = slide;

                    Globals.ThisAddIn.ActiveSlideShowWnd();
                }
                catch { }
            }));
        }

        /// <summary>
        /// Returns null when building the string or hashing throws, because the exception is
        /// swallowed inside the dispatcher call and hash keeps its initial value.
        /// </summary>
        public static string GetProblemHash(Slide slide, RainProblem problem)
        {
            string hash = null;
            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    hash = Utils.ComputeHash(Encoding.UTF8.GetBytes(GetSignString(slide) + GetProblemString(problem)));
                }
                catch { }
            }));
            return hash;
        }

        /// <summary>
        /// Works like GetProblemHash without the problem part, and also returns null on failure.
        /// </summary>
        public static string GetSignHash(Slide slide)
        {
            string hash = null;
            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    hash = Utils.ComputeHash(Encoding.UTF8.GetBytes(GetSignString(slide)));
                }
                catch { }
            }));
            return hash;
        }

        private static string GetProblemString(RainProblem problem)
        {
            return JsonConvert.SerializeObject(problem, Formatting.None);
        }

        /// <summary>
        /// Only the shape count and the slide ID feed the signature. A slide with 5 shapes and ID
        /// 256 gives "ShapesCount5SlideID256", so editing text or moving shapes without adding or
        /// removing any leaves the signature unchanged.
        /// </summary>
        private static string GetSignString(Slide slide)
        {
            return string.Format("ShapesCount{0}SlideID{1}",
                slide.PPTSlide.Shapes.Count,
                slide.PPTSlide.SlideID);
        }

        /// <summary>
        /// Holds the single upload worker. HasQueuedSlide clears it when that worker finds the
        /// queue empty.
        /// </summary>
        static Thread s_uploadSlideThread = null;
        /// <summary>
        /// FIFO of slides waiting for cover and thumbnail upload. Every access locks the list
        /// itself, and the worker reads the head without removing it until that slide is finished.
        /// </summary>
        static List<Slide> slideList = new List<Slide>();

        /// <summary>
        /// Hashes each slide from the saved file rather than the in-memory presentation. The inputs
        /// and hashes are only written to the add-in log; nothing is returned or stored.
        /// </summary>
        public static void SlideHash()
        {
            var pptPath = Globals.ThisAddIn.Application.ActivePresentation.FullName;


            var tempPath = "";
            //如果不是新的pptx 格式创建临时文件
            if (!Globals.ThisAddIn.Application.ActivePresentation.FullName.EndsWith(".pptx"))
            {
                // The copy is placed in its own temporary directory so that the whole directory
                // can be deleted at the end.
                tempPath = Utils.GetTemporaryDirectory();

                pptPath = Path.Combine(tempPath, "temp.pptx");

                Globals.ThisAddIn.Application.ActivePresentation.SaveCopyAs(pptPath);
            }

            var sb = new StringBuilder();


            // PowerPpoint是数据压缩文件(.zip)根据pptx文件解压找到slide1.xml文件，并计算出它的Hash值
            using (PresentationDocument presentationDoc = PresentationDocument.Open(pptPath, false))
            {
                PresentationPart presentationPart = presentationDoc.PresentationPart;

                if (presentationPart != null && presentationPart.Presentation != null)
                {
                    DF.Presentation.Presentation presentation = presentationPart.Presentation;
                    if (presentation.SlideIdList != null)
                    {
                        var Slides = presentation.SlideIdList.ChildElements;

                        //遍历每个slide
                        for (int i = 0; i < Slides.Count; i++)
                        {
                            // Slides are visited in presentation order through their relationship
                            // IDs, and each ID resolves to that slide's part in the package.
                            string rId = (Slides[i] as DF.Presentation.SlideId).RelationshipId;
                            SlidePart slidePart = (SlidePart)presentationPart.GetPartById(rId);

                            // The fingerprint string has the form
                            // "SlideLayoutHash:<h>,SlideMasterHash:<h>,ImageHash:<h1><h2>...,SlideXML:<xml>".
                            // Image hashes are joined without separators, in the order ImageParts
                            // yields them.
                            var sb1 = new StringBuilder();
                            var layoutStream = slidePart.SlideLayoutPart.GetStream();  //获得slideLayoutxml文件
                            sb1.Append("SlideLayoutHash:" + Utils.ComputeHash(Utils.StreamToBytes(layoutStream)));

                            var masterStream = slidePart.SlideLayoutPart.SlideMasterPart.GetStream();//获得母版文件
                            sb1.Append(",SlideMasterHash:" + Utils.ComputeHash(Utils.StreamToBytes(masterStream)));


                            sb1.Append(",ImageHash:");
                            foreach (var imgPart in slidePart.ImageParts)
                            {
                                sb1.Append(Utils.ComputeHash(Utils.StreamToBytes(imgPart.GetStream())));
                            }

                            var xml = slidePart.Slide.OuterXml;

                            sb1.Append(",SlideXML:" + xml);

                            Globals.ThisAddIn.log(sb1.ToString());

                            var strHash = Utils.ComputeHash(Encoding.UTF8.GetBytes(sb1.ToString()));

                            Globals.ThisAddIn.log(strHash);
                        }
                    }
                }
            }

            // tempPath is only set when a copy was made, so a .pptx opened in place is left
            // untouched here.
            if (Directory.Exists(tempPath))
            {
                Directory.Delete(tempPath, true);
            }
        }


        #region 封面图生成、上传

        /// <summary>
        /// 试图生成并上传PPT当前页封面图（EX）
        /// </summary>
        public static event EventHandler UploadCompleted;
        /// <summary>
        /// The handler is attached only when UploadCompleted has no subscribers yet, so the first
        /// non-null handler stays and later ones passed here are ignored. A new worker starts only
        /// when there is none or the previous one has ended; otherwise the running worker picks the
        /// slide up from the queue.
        /// </summary>
        public static void InitExCoverOne(EventHandler uploadCompleted, Slide slide)
        {
            lock (slideList)
            {
                slideList.Add(slide);
            }

            if (UploadCompleted == null && uploadCompleted != null)
            {
                UploadCompleted = (EventHandler)Delegate.Combine(UploadCompleted, uploadCompleted);
            }

            if (!IsExCoverOneAlive())
            {
                s_uploadSlideThread = new Thread(StartExCoverOne);
                s_uploadSlideThread.IsBackground = true;
                s_uploadSlideThread.Start();
            }
        }

        public static bool IsExCoverOneAlive()
        {
            return s_uploadSlideThread != null && s_uploadSlideThread.IsAlive;
        }

        /// <summary>
        /// On an empty queue the worker clears s_uploadSlideThread under the queue's lock, so a
        /// slide queued after that starts a new worker.
        /// </summary>
        private static bool HasQueuedSlide()
        {
            lock (slideList)
            {
                if (slideList.Count > 0) return true;
                // Only the worker that registered itself clears the field, so a worker started
                // later is not lost.
                if (s_uploadSlideThread == Thread.CurrentThread) s_uploadSlideThread = null;
                return false;
            }
        }

        /// <summary>
        /// Exceptions from Abort, for example when the thread ends between the check and the call,
        /// are swallowed. The queue is cleared either way, so the slide the aborted worker was
        /// handling is dropped too.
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
            lock (slideList)
            {
                slideList.Clear();
            }
        }

        /// <summary>
        /// Runs on the background thread and handles the head slide's cover and then its thumbnail
        /// before removing it. COM calls on the slide go through the dispatcher. An early return,
        /// when there is no token or no slideshow is running, leaves the remaining slides queued.
        /// The next InitExCoverOne call then starts a new worker, because this one is no longer
        /// alive.
        /// </summary>
        private static void StartExCoverOne()
        {
            string tdir = null;
            try
            {
                //获取Token
                string token = null;
                try
                {
                    // Nothing can be uploaded without a token, so any failure here ends the worker
                    // and leaves the queue as it is.
                    token = Utils.GetRainToken(true);
                }
                catch (ThreadAbortException)
                {
                    // Rethrown so that an Abort from StopExCoverOne ends the thread instead of
                    // being treated as a token failure.
                    throw;
                }
                catch { return; }

                var _client = new IOClient();
                try
                {
                    // With the IE proxy setting off, an empty WebProxy is used, which sends
                    // requests directly; otherwise the system default proxy applies. If this step
                    // fails, the client keeps its own default.
                    if (!Conf.Config.USEIEPROXY)
                    {
                        _client.Proxy = new WebProxy();
                    }
                    else
                    {
                        _client.Proxy = WebRequest.DefaultWebProxy;
                    }
                }
                catch { }

                //附件设置
                var putExtra = new PutExtra();
                string fdir = null;

                var pres = Globals.ThisAddIn.ActivePres;
                // The temporary directory is stored on the presentation and reused by later
                // workers. It is created again only when it is missing.
                if (string.IsNullOrEmpty(pres.TempDir)
                    || !Directory.Exists(pres.TempDir))
                {
                    pres.TempDir = Utils.GetTemporaryDirectory();
                }
                tdir = pres.TempDir;

                // Set by the first successful upload and never reset, so after that
                // UploadCompleted is raised for every later slide this worker handles.
                bool uploaded = false;

                // A pass does work only when it gets UploadHelper._locker_ProcessingOne, so one
                // upload runs at a time. If another holder has the lock, TryEnter fails and the
                // loop comes round again at once without waiting.
                while (HasQueuedSlide())
                {
                    //互斥执行
                    if (Monitor.TryEnter(UploadHelper._locker_ProcessingOne))
                    {
                        try
                        {
                            bool? errFlag = null;
                            //处理slide.Cover
                            Slide slide;
                            // The head slide is read but not removed, so StopExCoverOne can still
                            // clear it; the removal below checks that it is still the same object.
                            lock (slideList)
                            {
                                if (slideList.Count == 0)
                                {
                                    break;
                                }
                                slide = slideList[0];
                            }

                            errFlag = null;
                            if (!string.IsNullOrEmpty(slide.Cover))
                            {
                                errFlag = !slide.Cover.StartsWith("rain://error");
                            }
                            if (!errFlag.HasValue || !errFlag.Value)
                            {
                                // A file exported earlier is reused. Otherwise the slide is
                                // exported again, which needs the slideshow to be running.
                                if (string.IsNullOrEmpty(slide.CoverLocalPath)
                                    || !File.Exists(slide.CoverLocalPath))
                                {
                                    fdir = null;
                                    if (!Globals.ThisAddIn.IsSlideShow)
                                    {
                                        // Returning ends the worker. The finally block still
                                        // releases the upload lock, and the slide stays queued.
                                        return;
                                    }
                                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                    {
                                        try
                                        {
                                            fdir = string.Format("{0}\\cover{1}.png", tdir, slide.PPTSlide.SlideID);
                                            // The width is fixed at 640 pixels and the height
                                            // follows the layout's aspect ratio: a 960 by 540
                                            // layout gives 540 * 640 / 960 = 360.
                                            slide.PPTSlide.Export(fdir, "PNG", 640, (int)(slide.PPTSlide.CustomLayout.Height * 640 / slide.PPTSlide.CustomLayout.Width));
                                            Globals.ThisAddIn.ActiveSlideShowWnd();
                                        }
                                        catch (ThreadAbortException)
                                        {
                                            throw;
                                        }
                                        catch { }
                                    }));

                                    // Retries once when the first export left no file. The path is
                                    // rebuilt only if the first attempt failed before assigning
                                    // it.
                                    if (!File.Exists(fdir))
                                    {
                                        if (!Globals.ThisAddIn.IsSlideShow)
                                        {
                                            return;
                                        }
                                        Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                        {
                                            try
                                            {
                                                if (string.IsNullOrEmpty(fdir))
                                                {
                                                    fdir = string.Format("{0}\\cover{1}.png", tdir, slide.PPTSlide.SlideID);
                                                }
                                                slide.PPTSlide.Export(fdir, "PNG", 640, (int)(slide.PPTSlide.CustomLayout.Height * 640 / slide.PPTSlide.CustomLayout.Width));
                                                Globals.ThisAddIn.ActiveSlideShowWnd();
                                            }
                                            catch (ThreadAbortException)
                                            {
                                                throw;
                                            }
                                            catch { }
                                        }));
                                    }
                                }
                                else
                                {
                                    fdir = slide.CoverLocalPath;
                                }
                                if (File.Exists(fdir))
                                {
                                    slide.CoverLocalPath = fdir;
                                    // An empty key means the upload failed.
                                    var key = Utils.PutFileWithoutKey(_client, token, fdir, putExtra, true, 1);
                                    if (!string.IsNullOrEmpty(key))
                                    {
                                        slide.Cover = key;

                                        // errFlag has a value here only on a retry after an error,
                                        // so this cancels the ErrCount increment made when that
                                        // error was first recorded.
                                        if (errFlag.HasValue)
                                        {
                                            pres.ErrCount--;
                                        }

                                        uploaded = true;
                                    }
                                    else
                                    {
                                        slide.Cover = "rain://error/upload-error";
                                        // A retry that fails again leaves ErrCount unchanged,
                                        // because the error was already counted.
                                        if (!errFlag.HasValue)
                                        {
                                            pres.ErrCount++;
                                        }
                                    }
                                }
                                else
                                {
                                    slide.Cover = "rain://error/export-error";
                                    if (!errFlag.HasValue)
                                    {
                                        pres.ErrCount++;
                                    }
                                }

                                // CoverRemain drops once per slide, on its first attempt, whatever
                                // the outcome.
                                if (!errFlag.HasValue)
                                {
                                    pres.CoverRemain--;
                                }
                            }

                            // The thumbnail follows the same steps and counter rules as the cover,
                            // with ThumbRemain instead of CoverRemain. Its width is 320 pixels, so
                            // a 960 by 540 layout gives a height of 180.
                            errFlag = null;
                            if (!string.IsNullOrEmpty(slide.Thumbnail))
                            {
                                errFlag = !slide.Thumbnail.StartsWith("rain://error");
                            }
                            if (!errFlag.HasValue || !errFlag.Value)
                            {
                                if (string.IsNullOrEmpty(slide.ThumbnailLocalPath)
                                    || !File.Exists(slide.ThumbnailLocalPath))
                                {
                                    fdir = null;

                                    if (!Globals.ThisAddIn.IsSlideShow)
                                    {
                                        // Returning here can leave a slide whose cover is already
                                        // done. On the next run that cover holds a key and is
                                        // skipped.
                                        return;
                                    }
                                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                    {
                                        try
                                        {
                                            fdir = string.Format("{0}\\thumbnail{1}.png", tdir, slide.PPTSlide.SlideID);
                                            slide.PPTSlide.Export(fdir, "PNG", 320, (int)(slide.PPTSlide.CustomLayout.Height * 320 / slide.PPTSlide.CustomLayout.Width));
                                            Globals.ThisAddIn.ActiveSlideShowWnd();
                                        }
                                        catch (ThreadAbortException)
                                        {
                                            throw;
                                        }
                                        catch { }
                                    }));

                                    if (!File.Exists(fdir))
                                    {
                                        if (!Globals.ThisAddIn.IsSlideShow)
                                        {
                                            return;
                                        }
                                        Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                        {
                                            try
                                            {
                                                if (string.IsNullOrEmpty(fdir))
                                                {
                                                    fdir = string.Format("{0}\\thumbnail{1}.png", tdir, slide.PPTSlide.SlideID);
                                                }
                                                slide.PPTSlide.Export(fdir, "PNG", 320, (int)(slide.PPTSlide.CustomLayout.Height * 320 / slide.PPTSlide.CustomLayout.Width));
                                                Globals.ThisAddIn.ActiveSlideShowWnd();
                                            }
                                            catch (ThreadAbortException)
                                            {
                                                throw;
                                            }
                                            catch { }
                                        }));
                                    }
                                }
                                else
                                {
                                    fdir = slide.ThumbnailLocalPath;
                                }
                                if (File.Exists(fdir))
                                {
                                    slide.ThumbnailLocalPath = fdir;
                                    var key = Utils.PutFileWithoutKey(_client, token, fdir, putExtra, true, 1);
                                    if (!string.IsNullOrEmpty(key))
                                    {
                                        slide.Thumbnail = key;

                                        if (errFlag.HasValue)
                                        {
                                            pres.ErrCount--;
                                        }

                                        uploaded = true;
                                    }
                                    else
                                    {
                                        slide.Thumbnail = "rain://error/upload-error";
                                        if (!errFlag.HasValue)
                                        {
                                            pres.ErrCount++;
                                        }
                                    }
                                }
                                else
                                {
                                    slide.Thumbnail = "rain://error/export-error";
                                    if (!errFlag.HasValue)
                                    {
                                        pres.ErrCount++;
                                    }
                                }

                                if (!errFlag.HasValue)
                                {
                                    pres.ThumbRemain--;
                                }

                            }

                            lock (slideList)
                            {
                                // The slide is removed only if it is still at the head, because
                                // StopExCoverOne may have cleared the queue in the meantime.
                                if (slideList.Count > 0 && ReferenceEquals(slideList[0], slide))
                                {
                                    slideList.RemoveAt(0);
                                }
                            }

                            if (uploaded && UploadCompleted != null)
                            {
                                // Raised on the worker thread while the upload lock is still held,
                                // with the slide as the sender.
                                UploadCompleted(slide, EventArgs.Empty);
                            }
                        }
                        finally
                        {
                            // Runs on every path out of the try, including break, return and
                            // Abort.
                            Monitor.Exit(UploadHelper._locker_ProcessingOne);
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
                // Abort is passed on; any other exception ends the worker silently.
                throw;
            }
            catch { }
        }
        #endregion 封面图生成、上传       
    }
}
