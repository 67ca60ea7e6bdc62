/*
 * Builds usage records and writes them out from a background worker. BehaviorLog supplies the
 * action codes and the environment details, such as the host version label and the user identity,
 * that each BehaviorItem captures when it is constructed, along with config values such as
 * SERVER_INDEX. BehaviorLogManager keeps items in a list guarded by one lock. Its worker thread
 * walks that list with _uploadSeek, appends each finished item (one whose End is set) to a log
 * file in the temp folder, and nulls out entries it has passed. SendLog, which ImportLog uses,
 * instead puts a single item to Config.LOG_URL as JSON.
 */
using System;
using System.Net.NetworkInformation;
using System.Text;

using System.Collections.Generic;
using System.Linq;

using System.Windows.Threading;



using Rain.Conf;
using System.IO;
using System.Threading;

namespace Rain.Logs
{
    static class BehaviorLog
    {
        #region 成员变量
        internal const int INDEX_NEWCREATE = -1;

        /// <summary>
        /// Action codes are grouped by hundreds: 1xx sign-in, 2xx lessons, 3xx problems, 4xx
        /// papers, previews, videos and links, and 5xx settings.
        /// </summary>
        internal const int ACTION_LOGIN = 101;
        internal const int ACTION_SWITCHLOGIN = 102;

        internal const int ACTION_NEWLESSON = 201;

        internal const int ACTION_ADDPROBLEM_MULTIPLECHOICESA = 301;
        internal const int ACTION_ADDPROBLEM_MULTIPLECHOICEMA = 302;
        internal const int ACTION_ADDPROBLEM_POLLING = 303;
        internal const int ACTION_ADDPROBLEM_SHORTANSWER = 304;
        internal const int ACTION_IMPORTPROBLEMS_FILE = 310;
        internal const int ACTION_IMPORTPROBLEMS_TEXT = 311;

        internal const int ACTION_NEWPAPER = 401;
        internal const int ACTION_NEWPREVIEW = 402;
        internal const int ACTION_ADDMOOCVIDEO = 403;
        internal const int ACTION_ADDWEBVIDEO = 404;

        internal const int ACTION_SHARELINK = 407;

        internal const int ACTION_CHANGESETTINGS = 501;
        
        #endregion

        /// <summary>
        /// Returns an OS version line followed by a bitness line. If an exception occurs, whatever
        /// was appended so far is returned, which may be an empty string.
        /// </summary>
        public static string GetSystemInformation()
        {
            StringBuilder sb = new StringBuilder(string.Empty);
            try
            {
                sb.AppendFormat("Operation System:  {0}\n", Environment.OSVersion);
                if (Environment.Is64BitOperatingSystem)
                {
                    sb.AppendFormat("\t\t  64 Bit Operating System\n");
                }
                else
                {
                    sb.AppendFormat("\t\t  32 Bit Operating System\n");
                }
            }
            catch { }
            return sb.ToString();
        }

        /// <summary>
        /// Maps the host's version to the short label stored in BehaviorItem.OfficeVersion; any
        /// version not listed gives "UNKNOWN". Requires Globals.ThisAddIn to be set.
        /// </summary>
        public static string GetOfficeInformation()
        {
            string version = string.Empty;
            switch (Globals.ThisAddIn.AppVersion)
            {
                case ThisAddIn.ApplicationVersion.PPT2007:
                    version = "MSO2007";
                    break;
                case ThisAddIn.ApplicationVersion.PPT2010:
                    version = "MSO2010";
                    break;
                case ThisAddIn.ApplicationVersion.PPT2013:
                    version = "MSO2013";
                    break;
                case ThisAddIn.ApplicationVersion.PPT2016:
                    version = "MSO2016";
                    break;
                case ThisAddIn.ApplicationVersion.WPP:
                    version = "WPS";
                    break;
                default:
                    version = "UNKNOWN";
                    break;
            }

            return version;
        }

        /// <summary>
        /// Identifies the user by the signed-in user's numeric ID. Otherwise, when RainMessager
        /// reports the network as up, it uses the hardware address of a running network adapter;
        /// failing that, it returns S_UNKNOWN.
        /// </summary>
        internal static string GetUser()
        {
            string user = null;

            if (Globals.ThisAddIn.IsLogin)
            {
                user = Globals.ThisAddIn.ActiveUser.UserID.ToString();
            }
            else
            {
                if (Globals.ThisAddIn.RainMessager.IsNetworkOK)
                {
                    try
                    {
                        // Takes the first up adapter whose address is non-empty and does not start
                        // with "00". If no adapter qualifies, user keeps the address of the last
                        // up adapter seen, even if that address starts with "00".
                        foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                        {
                            if (adapter.OperationalStatus == OperationalStatus.Up)
                            {
                                user = adapter.GetPhysicalAddress().ToString();

                                if (!string.IsNullOrEmpty(user) && user.Substring(0, 2) != "00")
                                {                                    
                                    break;
                                }
                            }
                        }
                    }
                    catch
                    { }

                    // Only a null user falls back to S_UNKNOWN, which happens when no adapter was
                    // up or the enumeration failed before any address was read.
                    if (user == null)
                    {
                        user = Properties.Resources.S_UNKNOWN;
                    }
                }
                else
                {
                    user = Properties.Resources.S_UNKNOWN;
                }
            }

            return user;
        }
    }

    /// <summary>
    /// Usage record that is serialized field by field. The initializers capture the product
    /// version, SERVER_INDEX, VERSION, and the OS version and bitness at construction, so later
    /// changes to Config do not alter an existing item. Officex64 holds the bitness of the current
    /// process.
    /// </summary>
    public class BehaviorItem
    {
        public int ProductID;
        public string ProductVersion = Config.PRODUCT_VERSION;
        public int ServerProtocol = Config.SERVER_INDEX;
        public string ProtocolVersion = Config.VERSION;
        public string User;
        public string OSVersion = Environment.OSVersion.VersionString;
        public bool OSx64 = Environment.Is64BitOperatingSystem;
        public string OfficeVersion;
        public bool Officex64 = Environment.Is64BitProcess;
        public int Action;
        public string Start;
        public string End;
        public bool? Success;

        /// <summary>
        /// Also computes User and OfficeVersion, which may enumerate network adapters. Start and
        /// End stay null when not given, and StartPutLog does not save an item until its End is
        /// set, for example through SetEnd.
        /// </summary>
        public BehaviorItem(int action, DateTime? start, DateTime? end, bool? success)
        {
            User = BehaviorLog.GetUser();
            OfficeVersion = BehaviorLog.GetOfficeInformation();

            Action = action;
            if (start.HasValue) SetStart(start.Value);
            else start = null;
            if (end.HasValue) SetEnd(end.Value);
            else end = null;
            Success = success;
        }

        public void SetStart(DateTime dt)
        {
            Start = GetUTCTimeString(dt);
        }

        public void SetEnd(DateTime dt)
        {
            End = GetUTCTimeString(dt);
        }

        /// <summary>
        /// Local times are converted to UTC, while Utc and Unspecified values are formatted as they
        /// are, so an Unspecified time is treated as already UTC. For example, a Local 14:30 in a
        /// UTC+8 zone is written as 06:30 followed by a literal "Z".
        /// </summary>
        private string GetUTCTimeString(DateTime dt)
        {
            if (dt.Kind == DateTimeKind.Local)
            {
                dt = dt.ToUniversalTime();
            }

            return dt.ToString("yyyy-MM-ddTHH:mm:ssZ");
        }

        /// <summary>
        /// Produces only the action code and a line break; this is the line that SaveLog appends to
        /// the file for each item.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}\r\n",Action);
        }
    }

    static class BehaviorLogManager
    {
        /// <summary>
        /// Guards _logList, _uploadSeek and _releaseSeek; the worker waits on this object, and
        /// pulses are sent on it.
        /// </summary>
        private static readonly object _uploadLocker = new object();

        private static readonly string SUBDIR = string.Format("RainClassroom{0}log", Path.PathSeparator);

        private static bool IsNetworkOK = true;

        /// <summary>
        /// Entries before _releaseSeek are set to null rather than removed, so the positions that
        /// _uploadSeek counts stay valid.
        /// </summary>
        private static List<BehaviorItem> _logList = new List<BehaviorItem>();

        /// <summary>
        /// _uploadSeek is the next entry to save, and _releaseSeek is the next entry to null;
        /// _releaseSeek never passes _uploadSeek.
        /// </summary>
        private static int _uploadSeek = 0;
        private static int _releaseSeek = 0;

        private static Thread _putThread = null;

        private static string _curLogFile = null;

        /// <summary>
        /// Stores the new availability; a pulse on the upload lock is attempted only when the
        /// network is back and entries remain past _uploadSeek.
        /// </summary>
        private static void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            IsNetworkOK = e.IsAvailable;
            if (IsNetworkOK && _uploadSeek < _logList.Count)
            {
                Monitor.PulseAll(_uploadLocker);
            }
        }

        public static int Log(int index, int action , DateTime? start , DateTime? end = null, bool? success = null)
        {
            return index;
        }

        private static void Initialize()
        {
            // The worker is a foreground thread running at below-normal priority; Quit aborts it
            // if it is still running.
            _putThread = new Thread(StartPutLog);
            _putThread.Priority = ThreadPriority.BelowNormal;
            _putThread.Start();
        }

        private static void Quit()
        {
            if (_putThread != null && _putThread.IsAlive) 
            {
                _putThread.Abort();
            }
        }

        /// <summary>
        /// Worker loop. Under the lock, it saves the entry at _uploadSeek once that entry has an
        /// End value, moving on only after a successful save and sleeping one second after a
        /// failure. An entry without End holds back every later entry. When nothing can be saved,
        /// it nulls every entry already passed and waits for a pulse.
        /// </summary>
        private static void StartPutLog()
        {
            while (true)
            {
                try
                {
                    // TryEnter without a timeout does not block, so if the lock is busy the loop
                    // goes round again at once.
                    if (Monitor.TryEnter(_uploadLocker))
                    {
                        try
                        {
                            if (IsNetworkOK && _uploadSeek < _logList.Count)
                            {
                                if (!string.IsNullOrEmpty(_logList[_uploadSeek].End))
                                {
                                    if (SaveLog(_logList[_uploadSeek]))
                                    {
                                        _uploadSeek++;
                                    }
                                    else
                                    {
                                        Thread.Sleep(1000);
                                    }

                                    // Leaves the try block, so the finally releases the lock
                                    // before the next pass.
                                    continue;
                                }
                            }

                            while (_releaseSeek < _uploadSeek)
                            {
                                _logList[_releaseSeek] = null;
                                _releaseSeek++;
                            }

                            Monitor.Wait(_uploadLocker);
                        }
                        finally
                        { 
                            Monitor.Exit(_uploadLocker); 
                        }
                    }
                }
                catch (ThreadAbortException taex)
                {
                    // A thread abort is passed on so the thread can end; every other exception is
                    // swallowed and the loop continues.
                    throw taex;
                }
                catch 
                { }
            }
        }

        /// <summary>
        /// On first use, builds the file path once per process: a RainClassroom\log directory in
        /// the temp folder, created if absent, holding a file named rain_ plus the UTC time as
        /// yyyy_MM_dd_HH_mm_ss. Later calls append to that same file. Any failure returns false,
        /// which makes the worker retry after one second.
        /// </summary>
        internal static bool SaveLog(BehaviorItem log)
        {
            try
            {
                if (string.IsNullOrEmpty(_curLogFile))
                {
                    _curLogFile = Path.Combine(System.IO.Path.GetTempPath(), "RainClassroom" + System.IO.Path.DirectorySeparatorChar + "log");
                    if (!Directory.Exists(_curLogFile))
                    {
                        Directory.CreateDirectory(_curLogFile);
                    }
                    _curLogFile = Path.Combine(_curLogFile,string.Format("rain_{0}.log",DateTime.UtcNow.ToString("yyyy_MM_dd_HH_mm_ss")));
                }

                File.AppendAllText(_curLogFile, log.ToString());
                return true;
            }
            catch
            {}

            return false;
        }

        /// <summary>
        /// Puts the item to Config.LOG_URL as JSON and returns whether the call reported OK;
        /// ImportLog.StartLogging stores this result in Logged.
        /// </summary>
        internal static bool SendLog(BehaviorItem log)
        {
            var result = Utils.PutJSON(Config.LOG_URL, log, 100000, 0, 0);
            if (result.OK)
            {
                try
                {
                    return true;
                }
                catch (ThreadAbortException taex)
                {
                    throw taex;
                }
                catch 
                { }
            }
            return false;
        }
    }
}
