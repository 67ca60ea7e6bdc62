/*
 * Writes one formatted log line to the debug buffer and, when needed, to a log file that is
 * restarted every 48 hours.
 */
using Rain.Conf;
using Rain.Debug;
using System;
using System.Windows.Forms;
using System.Windows.Threading;

namespace Rain
{
    public partial class ThisAddIn
    {
        /// <summary>
        /// Lines below Config.LOG_LEVEL are dropped. A line reads: time with milliseconds, a colon,
        /// the level name, a space, then the text; null text is replaced by a marker.
        /// </summary>
        internal void log(string logText, Config.LogLevel logLevel = Config.LogLevel.D)
        {
            if (logLevel >= Config.LOG_LEVEL)
            {
                if (logText == null)
                {
                    logText = "#### null string ####";
                }
                logText = String.Format("{0}:{2} {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), logText, logLevel.ToString());
                if (Conf.Config.IS_DEBUG)
                {
                    lock (logs)
                    {
                        logs.AppendLine(logText);
                        // The flush timer is armed only while LogsTimer_Ticks is not draining; the
                        // drain loop picks up later lines itself.
                        if ((_logsTimer != null) && !_logging)
                        {
                            _logsTimer.Change(0, 1000);
                        }
                    }
                }
                // The file is written when file logging is on or no usable log form exists.
                if (Conf.Config.SAVEFILEFORDEBUGLOG || (logForm == null) || logForm.IsDisposed)
                {
                    string logDir = RainUtils.Utils.GetLogDirectory();
                    if (System.IO.Directory.Exists(logDir))
                    {
                        string logPath = System.IO.Path.Combine(logDir, logFileName);
                        try
                        {
                            if (System.IO.File.Exists(logPath))
                            {
                                // if created before 48 hours ago, delete directly
                                if ((DateTime.UtcNow - System.IO.File.GetCreationTimeUtc(logPath)).TotalHours > 48)
                                {
                                    System.IO.File.Delete(logPath);
                                }
                            }
                        }
                        catch
                        { }
                        try
                        {
                            // A new file gets its creation time set explicitly, since Windows may
                            // give a recreated file the creation time of a just-deleted file of
                            // the same name, which would make the age check delete it again.
                            if (!System.IO.File.Exists(logPath))
                            {
                                System.IO.File.AppendAllText(logPath, logText + Environment.NewLine);
                                System.IO.File.SetCreationTimeUtc(logPath, DateTime.UtcNow);
                            }
                            else
                            {
                                System.IO.File.AppendAllText(logPath, logText + Environment.NewLine);
                            }
                        }
                        catch
                        { }
                    }
                }
            }
        }
    }
}
