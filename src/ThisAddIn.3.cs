/*
 * Shows debug output: a log form receives the lines buffered by log() through a timer, and a debug
 * window hosts a preview page. LogsTimer_Ticks drains the shared StringBuilder under its monitor,
 * and log() re-arms it whenever it is idle.
 */
using Rain.Debug;
using Rain.Login;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;

namespace Rain
{
    using Ribbons;
    using Conf;

    public partial class ThisAddIn
    {
        /// <summary>
        /// Reuses the log form unless it was disposed, and creates the flush timer disarmed; log()
        /// arms it.
        /// </summary>
        private void initDebug()
        {
            if ((logForm == null) || logForm.IsDisposed)
            {
                logForm = new LogForm();
            }
            logForm.Show();
            _logsTimer = new System.Threading.Timer(new System.Threading.TimerCallback(LogsTimer_Ticks), null, -1, -1);
        }

        /// <summary>
        /// Drains the buffer until empty. TryEnter avoids blocking on a writer inside log(); when
        /// the buffer is busy the loop sleeps a second and tries again. Each batch is appended to
        /// the form on its own thread. _logging stays true meanwhile, so log() does not re-arm the
        /// timer during the drain.
        /// </summary>
        private void LogsTimer_Ticks(object status)
        {
            _logsTimer.Change(-1, -1);
            _logging = true;
            try
            {
                while (logs.Length > 0)
                {
                    string logText = null;
                    if (System.Threading.Monitor.TryEnter(logs))
                    {
                        logText = logs.ToString();
                        logs.Clear();
                        System.Threading.Monitor.Exit(logs); 
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(1000); 
                        continue;
                    }
                    if (logText != null)
                    {
                        try
                        {
                            if ((logForm != null) && !logForm.IsDisposed)
                            {
                                logForm.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                                {
                                    try
                                    {
                                        logForm.appendLogs(logText);
                                    }
                                    catch
                                    { }
                                }
                                ));
                            }
                        }
                        catch
                        { }
                    }
                }
            }
            catch
            { }
            _logging = false;
        }

        public void ShowDebugWin_DanmukuPreview(double left, double top, double width, double height) 
        {
            if (debugWin == null)
            {
                debugWin = new DebugWin();
                debugWin.SlideShowWnd = null;
            }
            // Page 3 is the page PreviewDanmuku checks before passing text on.
            debugWin.ShowWin(3, -1);
            debugWin.WindowState = System.Windows.WindowState.Maximized;
            debugWin.Show();
        }

        public void PreviewDanmuku(string value) 
        {
            if ((debugWin != null) && (debugWin.ActivePageIndex == 3))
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

        /// <summary>
        /// If the debug window is not visible it is shown, activated and, by default, closed again
        /// at once; a visible window is only activated.
        /// </summary>
        public void ShowDebugWin_ExchangeFocus(double left, double top, double width, double height, bool closeWhenUsed = true)
        {
            if ((debugWin == null) || (debugWin.Visibility != System.Windows.Visibility.Visible))
            {
                ShowDebugWin_DanmukuPreview(left, top, width, height);
                debugWin.Activate();
                if (closeWhenUsed)
                {
                    CloseDebugWindow();
                }
            }
            else
            {
                debugWin.Activate();
            }
        }
    }
}
