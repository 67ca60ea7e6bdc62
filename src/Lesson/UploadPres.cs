/*
 * Turns the slides of a PowerPoint presentation into PNG files in a temporary directory and
 * uploads them, using two chained BackgroundWorkers. The export worker writes a 320-pixel
 * thumbnail and a 640-pixel cover for each slide. When the export finishes without error or
 * cancellation and with a result, its completion handler starts the upload worker with the same
 * presentation. The upload worker sends each thumbnail through a Qiniu IOClient using an upload
 * token, then reports progress steps 0 to 100.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Qiniu.IO;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace Rain.Lesson
{
    public class UploadPres
    {
        int exportIndex = 0;
        int uploadIndex = 0;
        BackgroundWorker exportWorker;
        BackgroundWorker uploadWorker;

        private Presentation _Pres;

        /// <summary>
        /// Both workers are created and wired here, and both accept cancellation and progress
        /// reports.
        /// </summary>
        public UploadPres(Presentation pres)
        {
            _Pres = pres;
            exportWorker = new BackgroundWorker();
            exportWorker.WorkerReportsProgress = true;
            exportWorker.WorkerSupportsCancellation = true;
            exportWorker.DoWork += new DoWorkEventHandler(DoExportWork);
            exportWorker.ProgressChanged += new ProgressChangedEventHandler(UpdateExportProgress);
            exportWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CompletedExportWork);
            uploadWorker = new BackgroundWorker();
            uploadWorker.WorkerReportsProgress = true;
            uploadWorker.WorkerSupportsCancellation = true;
            uploadWorker.DoWork += new DoWorkEventHandler(DoUploadWork);
            uploadWorker.ProgressChanged += new ProgressChangedEventHandler(UpdateUploadProgress);
            uploadWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CompletedUploadWork);
           
        }

        #region ExportWorker

        private void DoExportWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            try
            {
                // If the argument is not a PowerPoint.Presentation, ppt is null and the loop
                // throws. The catch below then leaves Result null, so no upload starts.
                PowerPoint.Presentation ppt = e.Argument as PowerPoint.Presentation;
                string dirPath = Utils.GetTemporaryDirectory();

                foreach (PowerPoint.Slide si in ppt.Slides)
                {
                    // The height keeps the layout's aspect ratio. A 720x540 layout gives a 320x240
                    // thumbnail and a 640x480 cover, named by slide index, for example
                    // thumbnail3.png and cover3.png.
                    si.Export(string.Format("{0}\\thumbnail{1}.png", dirPath, si.SlideIndex), "PNG", 320, (int)(si.CustomLayout.Height * 320f / si.CustomLayout.Width));
                    si.Export(string.Format("{0}\\cover{1}.png", dirPath, si.SlideIndex), "PNG", 640, (int)(si.CustomLayout.Height * 640f / si.CustomLayout.Width));
                    // update progress
                    exportWorker.ReportProgress(si.SlideID);
                    
                }
                // Result is set only after every slide has been exported, so any export failure
                // leaves it null.
                e.Result = ppt;
            }
            catch (Exception exp)
            {
                // Because the exception is swallowed here, RunWorkerCompleted sees no Error, only
                // a null Result.
                var m = exp.Message;
            }
        }

        private void UpdateExportProgress(object sender, ProgressChangedEventArgs e)
        {
            int i = e.ProgressPercentage;
        }

        private void CompletedExportWork(object sender, RunWorkerCompletedEventArgs e)
        {
            // An error or a cancellation ends the chain; only a non-null result starts the upload.
            if (e.Error != null)
            {
            }
            else if (e.Cancelled)
            {
                return;
            }
            else if (e.Result != null)
            {
                uploadWorker.RunWorkerAsync(e.Result);
            }
        }



        #endregion


        #region UploadWorker
        private void DoUploadWork(object sender, DoWorkEventArgs e)
        {

            BackgroundWorker worker = sender as BackgroundWorker;
            // The upload reads from this directory, so GetTemporaryDirectory must return the
            // directory the export worker wrote into.
            string dirPath = Utils.GetTemporaryDirectory();
            string token = Utils.GetRainToken();
            IOClient qnClient = new IOClient();

            PutExtra extra = new PutExtra();

            PowerPoint.Presentation ppt = e.Argument as PowerPoint.Presentation;
            foreach (PowerPoint.Slide si in ppt.Slides)
            {
                // The file name matches the export's thumbnail naming. Only thumbnails are sent;
                // the cover images stay local.
                PutRet ret = qnClient.PutFileWithoutKey(token, dirPath + "\\thumbnail" + si.SlideIndex + ".png", extra);


            }
            // Cancellation is checked only in this loop, after every thumbnail has been sent, so a
            // cancel request cannot stop the uploads themselves.
            for (int index = 0; index <= 100; ++index)
            {
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                // update progress
                worker.ReportProgress(index);
            }
        }

        private void UpdateUploadProgress(object sender, ProgressChangedEventArgs e)
        {
            int i = e.ProgressPercentage;
        }
        private void CompletedUploadWork(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
            }
            else if (e.Cancelled)
            {
                return;
            }
        }

        #endregion

    }
}
