/*
 * Tracks problem-import attempts, uploads the files each attempt names, and reports each attempt
 * once. An item is queued in s_logs, keyed by the lower-cased path of its Word document, when that
 * path is set for a signed-in user and the file exists. A data worker uploads the Word, input and
 * output files and records their URLs. A logging worker sends each item through
 * BehaviorLogManager.SendLog once the item has a message or success value and no upload pending.
 * Property setters on ImportLogItem start or pulse these workers, the data worker pulses the
 * logging worker when it gets new URLs, and sent items move to s_loggedRecord so the same document
 * is not queued again.
 */
using System;
using System.Linq;
using System.Threading;
using System.Collections.Generic;

using System.IO;

using Qiniu.IO;
using Rain.Conf;
using Rain.Logs;

using Newtonsoft.Json;

namespace Rain.ProblemImport
{
    /// <summary>
    /// Message and the URL fields go into the JSON sent for this item, while the local paths and
    /// Logged are kept out of it.
    /// </summary>
    public class ImportLogItem : BehaviorItem
    {
        private string _localWord;
        private string _localInput;
        private string _localOutput;

        public string WordUrl;
        public string InputUrl;
        public string OutputUrl;

        private string _message;

        /// <summary>
        /// Set by the logging worker when SendLog succeeds, or by the data worker when the Word
        /// document has disappeared; either way, both workers skip the item from then on.
        /// </summary>
        [JsonIgnore]
        internal bool Logged ;

        public ImportLogItem(int action, DateTime? start, DateTime? end = null, bool? success = null)
            : base(action, start, end, success)
        { }

        [JsonIgnore]
        internal string LocalWord
        {
            get { return _localWord; }
            set 
            {
                // Paths are compared ignoring case, so a change of letter case alone does nothing.
                // A real change clears WordUrl so the new file gets uploaded, and calls
                // InitDataThread, which can queue the item now that a Word path exists.
                if (!string.Equals(_localWord, value, StringComparison.OrdinalIgnoreCase))
                {
                    WordUrl = null;
                    _localWord = value;
                    ImportLog.InitDataThread(this);
                }
            }
        }

        [JsonIgnore]
        internal string LocalInput 
        {
            get { return _localInput; }
            set
            {
                // If this is set before LocalWord, it queues nothing, because InitDataThread needs
                // a Word path. The data worker itself clears a missing input path through this
                // setter; InitDataThread then finds the item already queued and only pulses the
                // worker, which at that point already holds the lock.
                if (!string.Equals(_localInput, value, StringComparison.OrdinalIgnoreCase))
                {
                    InputUrl = null;
                    _localInput = value;
                    ImportLog.InitDataThread(this);
                }
            }
        }

        [JsonIgnore]
        internal string LocalOutput
        {
            get { return _localOutput; }
            set
            {
                if (!string.Equals(_localOutput, value, StringComparison.OrdinalIgnoreCase))
                {
                    OutputUrl = null;
                    _localOutput = value;

                    ImportLog.InitDataThread(this);
                }
            }
        }

        /// <summary>
        /// True while a local file is set whose upload has not given its URL yet.
        /// </summary>
        internal bool UrlPending
        {
            get
            {
                return (!string.IsNullOrEmpty(_localWord) && string.IsNullOrEmpty(WordUrl))
                    || (!string.IsNullOrEmpty(_localInput) && string.IsNullOrEmpty(InputUrl))
                    || (!string.IsNullOrEmpty(_localOutput) && string.IsNullOrEmpty(OutputUrl));
            }
        }

        /// <summary>
        /// A new message marks the item as ready to report, once its files are uploaded, and wakes
        /// the logging worker.
        /// </summary>
        public string Message 
        {
            get { return _message; }
            set 
            {
                // Compared ignoring case, so a message that differs only in letter case is neither
                // stored nor used to trigger the logging worker.
                if (!string.Equals(_message, value, StringComparison.OrdinalIgnoreCase))
                {
                    _message = value;
                    ImportLog.InitLogThread();
                }
            }
        }
    }

    public static class ImportLog
    {
        /// <summary>
        /// Each worker has its own lock, and StartLogging takes s_logLocker first and then
        /// s_dataLocker.
        /// </summary>
        static Thread s_dataThread = null;
        static object s_dataLocker = new object();

        static Thread s_logThread = null;
        static object s_logLocker = new object();

        /// <summary>
        /// Queue of items not yet moved to s_loggedRecord, keyed by lower-cased Word path and
        /// guarded by s_dataLocker.
        /// </summary>
        static Dictionary<string,ImportLogItem> s_logs = new Dictionary<string, ImportLogItem>();

        /// <summary>
        /// Items already handled; InitDataThread never queues a path found here again.
        /// </summary>
        static Dictionary<string, ImportLogItem> s_loggedRecord = new Dictionary<string, ImportLogItem>();

        /// <summary>
        /// Time of the last token fetch. The data worker fetches a new token when its own copy is
        /// empty or this timestamp is more than 30 minutes old, so a token fetched at minute 0 is
        /// refreshed on the first pass after minute 30.
        /// </summary>
        static DateTime s_tokenTimeStamp = DateTime.MinValue;

        /// <summary>
        /// Does nothing unless a user is signed in and the item has a Word path. An item is added
        /// only if its path is in neither dictionary, so a second item for the same document is
        /// ignored while the first is known. The worker is then started if it is not running, or
        /// pulsed otherwise.
        /// </summary>
        public static void InitDataThread(ImportLogItem log)
        {
            if (!Globals.ThisAddIn.IsLogin || string.IsNullOrEmpty(log.LocalWord)) return;

            if (!s_logs.ContainsKey(log.LocalWord.ToLower()) && !s_loggedRecord.ContainsKey(log.LocalWord.ToLower()))
            {
                // Queued only if the document exists; if the worker holds the lock, this call
                // waits for it.
                if (File.Exists(log.LocalWord) && Monitor.TryEnter(s_dataLocker, Timeout.Infinite))
                {
                    try
                    {
                        s_logs[log.LocalWord.ToLower()] = log;
                        Monitor.PulseAll(s_dataLocker);
                    }
                    finally
                    {
                        Monitor.Exit(s_dataLocker);
                    }
                }
            }

            try
            {
                if (!IsDataThreadAlive())
                {
                    s_dataThread = new Thread(StartDataPreparing);
                    s_dataThread.IsBackground = true;
                    s_dataThread.Start();
                }
                else
                {
                    // This attempt does not block: when the worker holds the lock, no pulse is
                    // sent.
                    if (Monitor.TryEnter(s_dataLocker))
                    {
                        try
                        {
                            Monitor.PulseAll(s_dataLocker);
                        }
                        finally
                        { Monitor.Exit(s_dataLocker); }
                    }
                }
            }
            catch { }
        }

        public static bool IsDataThreadAlive()
        {
            return s_dataThread != null && s_dataThread.IsAlive;
        }

        public static void StopDataThread()
        {
            try
            {
                if(IsDataThreadAlive()) s_dataThread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Data worker. Each pass holds s_dataLocker, ends the worker when the queue is empty,
        /// renews the upload token when needed, and creates the upload client once per run. It then
        /// tries to upload every missing file of every item not yet logged.
        /// </summary>
        public static void StartDataPreparing()
        {
            string token = null;
            IOClient iOClient = null;
            PutExtra putExtra = null;

            while (true)
            {
                lock (s_dataLocker)
                {
                    try
                    {
                        if (s_logs.Count == 0) break;

                        // A failed token fetch ends this worker; a later InitDataThread call
                        // starts a new worker, which begins with an empty token and fetches again.
                        if (string.IsNullOrEmpty(token) || (DateTime.UtcNow - s_tokenTimeStamp).TotalMinutes > 30)
                        {
                            try
                            {
                                token = Utils.GetRainToken(true);
                                s_tokenTimeStamp = DateTime.UtcNow;
                            }
                            catch (ThreadAbortException)
                            {
                                token = null;
                                throw ;
                            }
                            catch
                            {
                                token = null;
                                break;
                            }
                        }

                        if (iOClient == null)
                        {
                            iOClient = new IOClient();

                            try
                            {
                                // With USEIEPROXY false, the client gets a WebProxy with no
                                // address, so requests go out directly; with true, it takes the
                                // default proxy from WebRequest.
                                if (!Config.USEIEPROXY)
                                {
                                    iOClient.Proxy = new System.Net.WebProxy();
                                }
                                else
                                {
                                    iOClient.Proxy = System.Net.WebRequest.DefaultWebProxy;
                                }
                            }
                            catch
                            { }

                            putExtra = new PutExtra();
                        }

                        int unlogNum = 0;
                        int newUrlNum = 0;
                        int unresolvedLogNum = 0;

                        for (int index = 0 ; index < s_logs.Count ; index++)
                        {
                            try
                            {
                                string key = s_logs.Keys.ElementAt(index);

                                ImportLogItem value = s_logs[key];
                                if (value.Logged) continue;

                                if (string.IsNullOrEmpty(value.WordUrl) && !string.IsNullOrEmpty(value.LocalWord))
                                {
                                    // A vanished Word document can be neither uploaded nor
                                    // reported. Its path is cleared and the item is marked Logged,
                                    // so both workers skip it and StartLogging later moves it to
                                    // s_loggedRecord.
                                    if (!File.Exists(value.LocalWord))
                                    {
                                        value.LocalWord = null;
                                        value.Logged = true;
                                        continue;
                                    }

                                    // An empty result leaves the URL unset, so the file is tried
                                    // again on a later pass.
                                    string url = Utils.PutFileWithoutKey(iOClient, token, value.LocalWord, putExtra, true, 1);
                                    if (!string.IsNullOrEmpty(url))
                                    {
                                        value.WordUrl = url;
                                        newUrlNum++;
                                    }
                                }

                                if (string.IsNullOrEmpty(value.InputUrl) && !string.IsNullOrEmpty(value.LocalInput))
                                {
                                    // A vanished input or output file only clears that path, and
                                    // the item stays open.
                                    if (!File.Exists(value.LocalInput))
                                    {
                                        value.LocalInput = null;
                                    }
                                    else
                                    {
                                        string url = Utils.PutFileWithoutKey(iOClient, token, value.LocalInput, putExtra, true, 1);
                                        if (!string.IsNullOrEmpty(url))
                                        {
                                            value.InputUrl = url;
                                            newUrlNum++;
                                        }
                                    }
                                }

                                if (string.IsNullOrEmpty(value.OutputUrl) && !string.IsNullOrEmpty(value.LocalOutput))
                                {
                                    if (!File.Exists(value.LocalOutput))
                                    {
                                        value.LocalOutput = null;
                                    }
                                    else
                                    {
                                        string url = Utils.PutFileWithoutKey(iOClient, token, value.LocalOutput, putExtra, true, 1);
                                        if (!string.IsNullOrEmpty(url))
                                        {
                                            value.OutputUrl = url;
                                            newUrlNum++;
                                        }
                                    }
                                }

                                // Counts items whose result is not known yet: missing local files
                                // mean the worker must wait for more data; missing URLs mean
                                // another upload pass, as they do for a finished item whose files
                                // are not all uploaded.
                                if (string.IsNullOrEmpty(value.Message) && !value.Success.HasValue)
                                {
                                    if (string.IsNullOrEmpty(value.LocalWord) || string.IsNullOrEmpty(value.LocalInput) || string.IsNullOrEmpty(value.LocalOutput))
                                    {
                                        unlogNum++;
                                    }

                                    if (string.IsNullOrEmpty(value.WordUrl) || string.IsNullOrEmpty(value.InputUrl) || string.IsNullOrEmpty(value.OutputUrl))
                                    {
                                        unresolvedLogNum++;
                                    }
                                }
                                else if (value.UrlPending)
                                {
                                    unresolvedLogNum++;
                                }
                            }
                            catch(ThreadAbortException taex)
                            {
                                throw taex;
                            }
                            catch 
                            { }
                        }

                        // Decision after a full pass. New URLs wake the logging worker and start
                        // another pass at once. Items still missing a local path make the worker
                        // wait for a pulse from InitDataThread. If only failed uploads remain,
                        // they are retried immediately with no wait; otherwise the worker ends.
                        // For example, an item with all three paths whose Word upload succeeded
                        // and input upload failed gives newUrlNum 1, so the next pass retries the
                        // input at once.
                        if (newUrlNum > 0)
                        {
                            InitLogThread();
                            continue;
                        }

                        if (unlogNum > 0)
                        {
                            Monitor.Wait(s_dataLocker);
                            continue;
                        }

                        if (unresolvedLogNum > 0)
                        {
                            continue;
                        }
                        
                        break;
                    }
                    catch(ThreadAbortException taex)
                    {
                        throw taex;
                    }
                    catch
                    {
                        // Any other failure in a pass ends the worker.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs only for a signed-in user with a non-empty queue. An existing logging worker is
        /// pulsed through a non-blocking TryEnter. The data worker calls this method while holding
        /// s_dataLocker, so a blocking entry here could wait on StartLogging, which holds
        /// s_logLocker while it waits for s_dataLocker.
        /// </summary>
        public static void InitLogThread()
        {
            if (!Globals.ThisAddIn.IsLogin) return;

            if (s_logs.Count > 0)
            {
                try
                {
                    if (!IsLogThreadAlive())
                    {
                        s_logThread = new Thread(StartLogging);
                        s_logThread.IsBackground = true;
                        s_logThread.Start();
                    }
                    else
                    {
                        if (Monitor.TryEnter(s_logLocker))
                        {
                            try
                            {
                                Monitor.PulseAll(s_logLocker);
                            }
                            finally
                            { Monitor.Exit(s_logLocker); }
                        }
                    }
                }
                catch { }
            }
        }

        public static bool IsLogThreadAlive()
        {
            return s_logThread != null && s_logThread.IsAlive;
        }

        /// <summary>
        /// Aborts the logging worker. Then, only if s_dataLocker is free at that moment, it moves
        /// Logged items to s_loggedRecord and empties the queue. Items not yet logged are dropped
        /// without a record, so their documents can be queued again later.
        /// </summary>
        public static void StopLogThread()
        {
            try
            {
                if (IsLogThreadAlive()) s_logThread.Abort();
            }
            catch { }

            if (s_logs.Count > 0 && Monitor.TryEnter(s_dataLocker))
            {
                try
                {
                    foreach (var kp in s_logs)
                    {
                        if (kp.Value.Logged)
                        {
                            s_loggedRecord[kp.Key] = kp.Value;
                        }
                    }
                    s_logs.Clear();
                }
                finally
                {
                    Monitor.Exit(s_dataLocker);
                }
            }
        }

        /// <summary>
        /// Logging worker: sends every item that has a message or success value and all its files
        /// uploaded, and waits when items are still incomplete.
        /// </summary>
        public static void StartLogging()
        {
            while (true)
            {
                lock (s_logLocker)
                {
                    try
                    {
                        int dataNonExistNum = 0;
                        int urlReadyNum = 0;
                        int unloggedNum = 0;

                        List<ImportLogItem> items;
                        // Copies the items under the data lock, so the sends below run without
                        // holding that lock and the data worker can keep uploading.
                        lock (s_dataLocker)
                        {
                            items = s_logs.Values.ToList();
                        }

                        for (int index = 0; index < items.Count; index++)
                        {
                            try
                            {
                                ImportLogItem value = items[index];
                                if (value.Logged) continue;

                                // Items with neither message nor success, or with a file still
                                // uploading, are not ready; they are counted so the loop waits
                                // instead of exiting.
                                if ((string.IsNullOrEmpty(value.Message) && !value.Success.HasValue) || value.UrlPending)
                                {
                                    dataNonExistNum++;
                                    continue;
                                }

                                urlReadyNum++;

                                // A failed send leaves Logged false, so the item is tried again on
                                // a later pass.
                                value.Logged = BehaviorLogManager.SendLog(value);
                                if (!value.Logged)
                                {
                                    unloggedNum++;
                                }
                            }
                            catch(ThreadAbortException taex)
                            {
                                throw taex;
                            }
                            catch 
                            { }
                        }

                        // When every ready item failed to send, the worker waits for a pulse
                        // before retrying; if at least one was sent, it loops at once. For
                        // example, three ready items with one failure loop again. On the next pass
                        // the two sent items are skipped, and if the third fails again,
                        // urlReadyNum 1 equals unloggedNum 1, so the worker waits.
                        if (urlReadyNum > 0)
                        {
                            if (urlReadyNum <= unloggedNum) Monitor.Wait(s_logLocker);
                            continue;
                        }

                        // Items still waiting for a message or an upload keep the worker alive,
                        // waiting for a pulse from InitLogThread.
                        if (dataNonExistNum > 0) 
                        {
                            Monitor.Wait(s_logLocker);
                            continue;
                        }

                        break;
                    }
                    catch (ThreadAbortException taex)
                    {
                        throw taex;
                    }
                    catch
                    {
                        break;
                    }
                }
            }

            // After the loop ends, items that were sent and items the data worker marked Logged
            // move from s_logs to s_loggedRecord, iterating over a copy of the keys because
            // entries are removed along the way. The non-blocking TryEnter skips this step when
            // the data worker holds the lock, and those items then stay in the queue, where both
            // workers skip them.
            if (s_logs.Count > 0 && Monitor.TryEnter(s_dataLocker))
            {
                try
                {
                    foreach (string key in s_logs.Keys.ToList())
                    {
                        if (s_logs.ContainsKey(key) && s_logs[key].Logged)
                        {
                            s_loggedRecord[key] = s_logs[key];
                            s_logs.Remove(key);
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(s_dataLocker);
                }
            }
        }
    }
}
