/*
 * Keeps one WebSocket session to the server open for the add-in and turns server messages into
 * add-in actions. A background connection thread (StartConnect) connects and sends the hello or
 * login handshake. It then drains an outgoing queue filled by WSSend and waits on a shared
 * monitor. The heartbeat thread, socket error and close events, network-availability changes and
 * WSSend all wake that wait by pulsing the same lock. When the attempts run out, the thread parks
 * on a second monitor until Reconnect pulses it. Incoming text goes to processRainmote, which
 * dispatches on the "op" field, checks the lesson or presentation the message names against the
 * active one, and calls into the add-in, often through its Dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using MicrosoftOffice = Microsoft.Office.Core;
using WindowsForms = System.Windows.Forms;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

using System.IO;
namespace Rain
{
    /// <summary>
    /// Owns the socket, the connection and heartbeat threads, and the outgoing queue. Both lock
    /// objects and the message-id counter are static, so every instance shares them, while the
    /// queue and socket belong to the instance.
    /// </summary>
    public class RainProtocol
    {
        /// <summary>
        /// The number of attempts against one server before the round moves on. The network-loss
        /// handler also assigns it to retryCount, so the retry loop ends without trying at all.
        /// </summary>
        public const int MAX_RETRY = 3;

        /// <summary>
        /// Guards the outgoing queue, _wsNoError and the xintiao flag, and is the monitor the
        /// connected send loop waits on. Any code that needs the loop to act sets its state under
        /// this lock and pulses it.
        /// </summary>
        private static readonly object _locker = new object();
        /// <summary>
        /// The connection thread holds this through each retry round and releases it only inside
        /// its Monitor.Wait on it. Reconnect can therefore take it only while the thread is parked
        /// after an exhausted round, or when no thread holds it.
        /// </summary>
        private static readonly object _retryLocker = new object();

        /// <summary>
        /// The current socket. InitWS replaces it on every connection attempt, so code on other
        /// threads can see a different instance from one attempt to the next.
        /// </summary>
        private Remote.WebSocket ws;
        /// <summary>
        /// Runs StartConnect. ConnectionThreadIsAlive checks it, and CloseConnection aborts it.
        /// </summary>
        Thread conThread;
        /// <summary>
        /// Runs StartHeartBeat. initHeartBeat creates it once and stopHeartBeat aborts and clears
        /// it.
        /// </summary>
        Thread heartBeatThread;

        /// <summary>
        /// Close, error and network-loss events set this to false so the send loop leaves its wait.
        /// Only a successful connect or Reconnect sets it back to true. CloseConnection also reads
        /// it to skip Close on a socket that already failed.
        /// </summary>
        bool _wsNoError;
        /// <summary>
        /// Attempts made against the current server in this round. It is counted before each
        /// attempt and reset to 0 after a successful connect, on a server switch, and by
        /// initConnection, CloseConnection and Reconnect.
        /// </summary>
        int retryCount;
        /// <summary>
        /// The heartbeat thread raises this, and the send loop clears it after sending one xintiao
        /// message, so at most one such message goes out per wake-up however often the flag was
        /// raised.
        /// </summary>
        bool xintiaoNeeded = false;
        /// <summary>
        /// Sent as the id of each xintiao message. It starts at 0, grows by one per message, and
        /// goes back to 0 in stopHeartBeat and ClearData.
        /// </summary>
        int heartbeatCount = 0;

        /// <summary>
        /// Backs NewMsgID. It is shared across instances and only ever incremented.
        /// </summary>
        private static int _msgID = 0;

        /// <summary>
        /// Every command accepted by WSSend, in order. Sent entries stay in the list; only
        /// ClearData empties it. The heartbeat reads the newest entry's TimeStamp, and
        /// acknowledgements index into the list.
        /// </summary>
        List<MessageOut> messageOutList;
        /// <summary>
        /// Position of the next entry to send. Every entry before it has been sent, so its value is
        /// also the 1-based position of the most recently sent entry.
        /// </summary>
        int messageSendIndex;

        /// <summary>
        /// The last known network state, read once in the constructor and then updated on each
        /// availability change.
        /// </summary>
        public bool IsNetworkOK = true;

        public RainProtocol()
        {
            messageOutList = new List<MessageOut>(); //初始化队列
            _wsNoError = true;

            //在线状态初始化
            try
            {
                // If the query throws, the field keeps its initial value of true.
                IsNetworkOK = NetworkInterface.GetIsNetworkAvailable();
            }
            catch { }

            // NetworkAvailabilityChanged is a static event. While subscribed, it keeps this
            // instance reachable and calls the handler on whichever thread raises it.
            NetworkChange.NetworkAvailabilityChanged += NetworkChange_NetworkAvailabilityChanged;
        }

        /// <summary>
        /// Acts only while the user is logged in or the login dialog is open. When the network
        /// returns, the handler hides the message form and asks for a reconnect. When the network
        /// is lost, it marks the socket as failed and sets retryCount to MAX_RETRY under _locker;
        /// the woken send loop exits, the retry condition is already false, and the thread goes
        /// straight to the reconnect prompt and its wait.
        /// </summary>
        private void NetworkChange_NetworkAvailabilityChanged(object sender, System.Net.NetworkInformation.NetworkAvailabilityEventArgs e)
        {
            IsNetworkOK = e.IsAvailable;
            if (Globals.ThisAddIn.IsLogin || Globals.ThisAddIn.LoginDialog != null)
            {
                if (e.IsAvailable)
                {
                    Globals.ThisAddIn.HideMsgForm();
                    // Reconnect takes effect only if the connection thread is parked at its
                    // round-end wait. If the thread is still in a round, the request resets
                    // nothing.
                    Reconnect();
                }
                else
                {
                    lock (_locker)
                    {
                        _wsNoError = false;
                        retryCount = MAX_RETRY;
                        Monitor.PulseAll(_locker);
                    }
                }
            }
        }

        /// <summary>
        /// Starts the heartbeat thread once. Later calls do nothing while heartBeatThread is set.
        /// </summary>
        void initHeartBeat()
        {
            if (heartBeatThread == null)
            {
                heartBeatThread = new Thread(new ThreadStart(StartHeartBeat));
                heartBeatThread.Start();
            }
        }

        /// <summary>
        /// Wakes every 30 seconds. If the queue is not empty and the socket is connected, it
        /// compares now with the newest entry's TimeStamp and, past 30 seconds, raises the flag and
        /// wakes the send loop. xintiao messages are never queued, so once traffic stops the flag
        /// goes up on every wake: with the last entry at t=0 and wakes at t=20, 50 and 80, it fires
        /// at 50 and 80. The loop never ends by itself; only stopHeartBeat's Abort ends it.
        /// </summary>
        void StartHeartBeat()
        {
            while (true)
            {
                Thread.Sleep(30000);
                if (messageOutList.Count>0)
                {
                    if (ws != null)
                    {
                        if (ws.IsConnected)
                        {
                            lock (_locker)
                            {
                                // Reading the newest entry under _locker keeps the read from
                                // interleaving with an add in WSSend.
                                TimeSpan interval = DateTime.Now.Subtract(messageOutList[messageOutList.Count - 1].TimeStamp);
                                if (interval.TotalMilliseconds>30000)
                                {
                                    xintiaoNeeded = true;
                                    Monitor.PulseAll(_locker);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Aborts the thread and clears the heartbeat state, so a later initHeartBeat starts again
        /// from id 0 with no pending flag.
        /// </summary>
        void stopHeartBeat()
        {
            if (heartBeatThread != null)
            {
                heartBeatThread.Abort();
                heartBeatThread = null;
            }
            heartbeatCount = 0;
            xintiaoNeeded = false;
        }

        /// <summary>
        /// Starts a connection thread only when none is running, resetting the count first so the
        /// new thread gets a full round. It also makes sure the heartbeat thread exists, including
        /// when a connection thread was already running.
        /// </summary>
        public void initConnection()
        {
            if (!ConnectionThreadIsAlive)
            {
                retryCount = 0;
                conThread = new Thread(new ThreadStart(StartConnect));
                conThread.Start();
            }
            initHeartBeat();
        }

          /// <summary>
          /// True only when the connection thread is running and the socket reports itself alive. A
          /// thread parked after an exhausted round still counts as running.
          /// </summary>
          public bool CheckConnection
        {
            get {
                return ConnectionThreadIsAlive && WebSocketIsAlive;
            }
        }

        public bool ConnectionThreadIsAlive
        {
            get
            {
                return (conThread != null && conThread.IsAlive);
            }
        }

        public bool WebSocketIsAlive
        {
            get
            {
                return (ws != null && ws.IsAlive);
            }
        }

        /// <summary>
        /// 关闭websocket client
        /// </summary>
        public void CloseConnection()
        {
            // The heartbeat thread goes first, then the connection thread, the two import-log
            // threads and finally the socket. Each import-log stop has its own try, so a failure
            // in one doesn't keep the other or the socket from being closed.
            stopHeartBeat();
            if (ConnectionThreadIsAlive)
            {
                // The abort raises ThreadAbortException inside StartConnect, whose catch passes it
                // on, so an abort during an attempt is not counted as a failed attempt.
                conThread.Abort();
            }
            retryCount = 0;
            try
            {
                ProblemImport.ImportLog.StopDataThread();
            }
            catch
            { }
            try
            {
                ProblemImport.ImportLog.StopLogThread();
            }
            catch
            { }
            if (ws != null)
            {
                // The handlers are detached before Close, so this close doesn't reach ws_OnClose
                // or change _wsNoError. Close is skipped when a failure was already flagged or the
                // socket is not connected.
                ClearWS();
                if (_wsNoError && ws.IsConnected)
                {
                    ws.Close();
                }
            }
        }

        /// <summary>
        /// Builds a new socket for each attempt, using Config.WS_HOST as it is at the time of the
        /// call. The old socket's handlers are removed first, so late events from it can't flag a
        /// failure on the new connection.
        /// </summary>
        private void InitWS()
        {
            ClearWS();
            ws = new Remote.WebSocket(Rain.Conf.Config.WS_HOST);
            if (!Rain.Conf.Config.USEIEPROXY)
            {
                // Only when Config.USEIEPROXY is false is SetProxy called with three nulls;
                // otherwise the socket is left as constructed.
                ws.SetProxy(null, null, null);//固定连接
            }
            // All three handlers belong to the socket created on the line above, and ClearWS
            // removes exactly these three.
            ws.OnMessage += new EventHandler<Remote.MessageEventArgs>(ws_OnMessage);
            ws.OnError += new EventHandler<Remote.ErrorEventArgs>(ws_OnError);
            ws.OnClose += new EventHandler<Remote.CloseEventArgs>(ws_OnClose);
            // With EmitOnPing set, pings also arrive in ws_OnMessage.
            ws.EmitOnPing = true;
        }

        /// <summary>
        /// Close and error are handled the same way: the socket is marked as failed and the send
        /// loop is woken, so it leaves its wait and the retry loop tries again if attempts remain
        /// in this round.
        /// </summary>
        private void ws_OnClose(object sender, Remote.CloseEventArgs e)
        {
            lock (_locker)
            {
                _wsNoError = false;
                Monitor.PulseAll(_locker);
            }
        }

        private void ws_OnError(object sender, Remote.ErrorEventArgs e)
        {
            lock (_locker)
            {
                _wsNoError = false;
                Monitor.PulseAll(_locker);
            }
        }

        private void ws_OnMessage(object sender, Remote.MessageEventArgs e)
        {
            // A ping is replaced by a fixed netping message. processRainmote has no case for that
            // op, so it ends at default.
            processRainmote(e.IsPing ? "{\"op\":\"netping\"}" : e.Data);
        }

        /// <summary>
        /// Removes the handlers InitWS attached to the current socket, so no more events from it
        /// reach this class.
        /// </summary>
        private void ClearWS()
        {
            if (ws != null)
            {
                ws.OnMessage -= ws_OnMessage;
                ws.OnError -= ws_OnError;
                ws.OnClose -= ws_OnClose;
            }
        }

        /// <summary>
        /// 开始连接服务器
        /// </summary>
        public void StartConnect()
        {
            // Runs forever on conThread. Each pass of the outer loop is one retry round under
            // _retryLocker: up to MAX_RETRY connect attempts, then the send loop after any success
            // until the socket fails, then more attempts while the count allows. An exhausted
            // round shows the reconnect prompt and waits for Reconnect. Starting on SERVER_INDEX
            // 0, three failures switch to index 1 with the count reset, three more failures put
            // the index back to 0 and end the round: six attempts in all.
            while (true)
            {
                lock (_retryLocker)
                {
                    while (retryCount < MAX_RETRY)
                    {
                        // The attempt is counted before it is tried, so an attempt that throws
                        // still uses up one of the MAX_RETRY.
                        retryCount++;
                        try
                        {
                            InitWS();
                            ws.Connect();
                            // A Connect that returns without connecting is handled by the else
                            // branch below, with no exception involved.
                            if (ws.IsConnected)
                            {
                                //重连发送登录
                                if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID > 0)
                                {
                                    if (Globals.ThisAddIn.ActivePres != null && Globals.ThisAddIn.ActivePres.PresentationID != null && Globals.ThisAddIn.ActivePres.PresentationID > 0)
                                    {
                                        int sid = 0;
                                        try
                                        {
                                            // CurrentSlideIndex is 1-based, hence the -1. If the
                                            // lookup throws, curslideid goes out as 0.
                                            sid = Globals.ThisAddIn.ActivePres.Slides[Globals.ThisAddIn.CurrentSlideIndex - 1].SlideID.Value;
                                        }
                                        catch { }
                                        ws.Send(JsonConvert.SerializeObject(new
                                        {
                                            op = "hello",
                                            cmd = "addin",
                                            uid = Globals.ThisAddIn.ActiveUser.UserID,
                                            auth = Globals.ThisAddIn.ActiveUser.Auth,
                                            version = "1.2",

                                            lessonid = Globals.ThisAddIn.ActiveLesson.ID,
                                            statuscode = Globals.ThisAddIn.GetStatusCode("call"),
                                            presentation = Globals.ThisAddIn.ActivePres.PresentationID,
                                            curslideindex = Globals.ThisAddIn.CurrentSlideIndex,
                                            curslideid = sid
                                        }));
                                    }
                                    else
                                    {
                                        ws.Send(JsonConvert.SerializeObject(new
                                        {
                                            op = "hello",
                                            cmd = "addin",
                                            uid = Globals.ThisAddIn.ActiveUser.UserID,
                                            auth = Globals.ThisAddIn.ActiveUser.Auth,
                                            version = "1.2",
                                            lessonid = Globals.ThisAddIn.ActiveLesson.ID,
                                            statuscode = Globals.ThisAddIn.GetStatusCode("call")
                                        }));
                                    }
                                    //更新学生列表
                                    Globals.ThisAddIn.Participations.StartUpdateList();
                                    // Restarts the participation-list refresh and asks for the
                                    // called list under a new message id, as the callwakeup case
                                    // below also does.
                                    SignInList.CalledList(Globals.ThisAddIn.ActiveLesson.ID, NewMsgID(), 0, SignInList.CalledListPageSize);
                                }
                                else if (Globals.ThisAddIn.IsLogin)
                                {
                                    ws.Send(JsonConvert.SerializeObject(new
                                    {
                                        op = "hello",
                                        cmd = "addin",
                                        uid = Globals.ThisAddIn.ActiveUser.UserID,
                                        auth = Globals.ThisAddIn.ActiveUser.Auth,
                                        version = "1.2"
                                    }));
                                }
                                //重连发送登陆
                                if (Globals.ThisAddIn.LoginDialog != null)
                                {
                                    //登陆界面的重连按钮
                                    string clientversion = "ppt";
                                    // The client field is wpp only for the WPP application
                                    // version, and ppt otherwise.
                                    if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP)
                                    {
                                        clientversion = "wpp";
                                    }
                                    // A RememberedUserID above -1 adds a userid field; at -1 or
                                    // below the request goes without it. This login request can go
                                    // out in the same pass as a hello when the dialog is open and
                                    // a user is also logged in.
                                    if (Globals.ThisAddIn.LoginDialog.RememberedUserID > -1)
                                    {
                                        ws.Send(JsonConvert.SerializeObject(new
                                        {
                                            op = "requestlogin",
                                            cmd = "addin",
                                            version = "1.2",
                                            platform = "qrcode",
                                            userid = Globals.ThisAddIn.LoginDialog.RememberedUserID,
                                            loginappversion = "2.2.1.396",
                                            client = clientversion,
                                            language = ResourcesManager.CurrentUsedCultureName
                                        }));
                                    }
                                    else
                                    {
                                        ws.Send(JsonConvert.SerializeObject(new
                                        {
                                            op = "requestlogin",
                                            cmd = "addin",
                                            version = "1.2",
                                            platform = "qrcode",
                                            loginappversion = "2.2.1.396",
                                            client = clientversion,
                                            language = ResourcesManager.CurrentUsedCultureName
                                        }));
                                    }
                                }
                                // Success resets the count, so a later socket failure gets a full
                                // MAX_RETRY attempts before the prompt, and it re-arms _wsNoError
                                // for the send loop just below.
                                retryCount = 0;
                                _wsNoError = true;

                                // Ribbon and message-form changes run through the add-in's
                                // Dispatcher, not on this connection thread.
                                Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                {
                                    if (Globals.Ribbons.RainRibbon.Reconnectbutton.Visible)
                                    {
                                        Globals.Ribbons.RainRibbon.Reconnectbutton.Visible = false;
                                    }
                                    //关闭网络错误信息
                                    Globals.ThisAddIn.HideMsgForm();
                                }));
                            }
                            else
                            {
                                //连接失败
                                if (retryCount >= MAX_RETRY)
                                {
                                    // A round that failed without an exception on a server other
                                    // than 1 switches to 1 with a new count; continue skips the
                                    // send loop for this attempt. On server 1 the index goes back
                                    // to 0, and the while condition then ends the round without
                                    // any message box.
                                    if (Rain.Conf.Config.SERVER_INDEX != 1)
                                    {
                                        //本次重连失败，切换服务器选项
                                        retryCount = 0;
                                        Rain.Conf.Config.SERVER_INDEX = 1;
                                        continue;
                                    }
                                    else
                                    {
                                        Rain.Conf.Config.SERVER_INDEX = 0;
                                    }
                                }
                            }
                        }
                        catch (ThreadAbortException tae)
                        {
                            // Lets CloseConnection's abort leave the thread instead of falling
                            // into the general catch below, where it would be counted as a failed
                            // attempt and could switch servers.
                            throw tae;
                        }
                        catch
                        {
                            // The same server switch as in the branch that did not connect. Only
                            // this path, when server 1 also fails with an exception, shows an
                            // error box, and only if the add-in has no form open.
                            if (retryCount >= MAX_RETRY)
                            {
                                if (Rain.Conf.Config.SERVER_INDEX != 1)
                                {
                                    //本次重连失败，切换服务器选项
                                    retryCount = 0;
                                    Rain.Conf.Config.SERVER_INDEX = 1;
                                    continue;
                                }
                                else
                                {
                                    Rain.Conf.Config.SERVER_INDEX = 0;
                                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                    {
                                        if (!Globals.ThisAddIn.HasForm)
                                        {
                                            WindowsForms.MessageBoxManager.Show(
                                                Properties.Resources.String_MESSAGEBOX_MESSAGE_FONCTIONUNSUPPORTED,
                                                Properties.Resources.String_MESSAGEBOX_TITLE_PRODUCTNAME,
                                                WindowsForms.MessageBoxButtons.OK, WindowsForms.MessageBoxIcon.Error, WindowsForms.MessageBoxDefaultButton.Button1);
                                        }
                                    }));
                                }
                            }
                        }
                        // Reached after every attempt. The loop body runs only while the socket is
                        // connected and no failure is flagged; otherwise control goes back to the
                        // retry condition.
                        lock (_locker)
                        {
                            while (_wsNoError && ws.IsConnected)
                            {
                                // Messages go out strictly in queue order, and the index advances
                                // only when Send reports success. A failed send ends this pass,
                                // and the same message is tried again when the loop next wakes.
                                // messageSendIndex is kept across reconnects, so
                                // anything unsent is sent on the next connection.
                                for (; messageSendIndex < messageOutList.Count; )
                                {
                                    bool sendDone = ws.Send(JsonConvert.SerializeObject(messageOutList[messageSendIndex].Msg, Newtonsoft.Json.Formatting.None));
                                    if (sendDone)
                                    {
                                        messageSendIndex++;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }

                                //发送心跳
                                if (xintiaoNeeded)
                                {
                                    // The lesson id is added only when a lesson with a positive id
                                    // is active. These sends bypass the queue, and their result is
                                    // not checked, so a failed send still uses up the flag and the
                                    // id.
                                    if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID > 0)
                                    {
                                        ws.Send(JsonConvert.SerializeObject(new
                                        {
                                            op = "xintiao",
                                            lessonid = Globals.ThisAddIn.ActiveLesson.ID,
                                            id = heartbeatCount
                                        }, Newtonsoft.Json.Formatting.None));
                                    }
                                    else
                                    {
                                        ws.Send(JsonConvert.SerializeObject(new
                                        {
                                            op = "xintiao",
                                            id = heartbeatCount
                                        }, Newtonsoft.Json.Formatting.None));
                                    }
                                    heartbeatCount++;
                                    xintiaoNeeded = false;
                                }

                                // Releases _locker until a pulse from WSSend, the heartbeat
                                // thread, a socket event or the network handler. _retryLocker
                                // stays held, so Reconnect's TryEnter fails while the thread is
                                // connected.
                                Monitor.Wait(_locker);
                            }
                        }
                    }

                    // The round is exhausted. The ribbon button and message form are shown only
                    // for a logged-in user, and the login dialog's reconnect button is re-enabled
                    // if the dialog exists.
                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                    {
                        if (Globals.ThisAddIn.IsLogin)
                        {
                            Globals.Ribbons.RainRibbon.Reconnectbutton.Visible = true;
                            Globals.Ribbons.RainRibbon.Reconnectbutton.Enabled = true;
                            Globals.ThisAddIn.ShowMsgForm(Properties.Resources.String_MESSAGEWINDOW_RECONNECTMSG_TEXT, Properties.Resources.String_MESSAGEWINDOW_RECONNECTBTN_TEXT, Properties.Resources.String_MESSAGEWINDOW_CLOSEBTN_TEXT);
                        }
                        if (Globals.ThisAddIn.LoginDialog != null)
                        {
                            Globals.ThisAddIn.LoginDialog.SetReconnectBtnEnabled(true);
                        }
                    }));
                    // Releases _retryLocker and parks until Reconnect pulses. When it wakes, the
                    // lock block ends and the outer loop takes the lock again for a new round,
                    // with the count Reconnect reset.
                    Monitor.Wait(_retryLocker);
                }
            }
        }

        /// <summary>
        /// Disables both reconnect buttons first. Then, only if _retryLocker is free (the
        /// connection thread parked at its wait, or no thread holding it), it clears the count and
        /// the failure flag and wakes the thread. If the thread is mid-round, TryEnter fails at
        /// once and nothing is reset; the buttons stay disabled until a round ends and the thread
        /// re-enables them.
        /// </summary>
        public void Reconnect()
        {
            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
            {
                if (Globals.Ribbons.RainRibbon.Reconnectbutton.Enabled)
                {
                    Globals.Ribbons.RainRibbon.Reconnectbutton.Enabled = false;
                }
                if (Globals.ThisAddIn.LoginDialog != null)
                {
                    Globals.ThisAddIn.LoginDialog.SetReconnectBtnEnabled(false);
                }
            }));
            if (Monitor.TryEnter(_retryLocker))
            {
                try
                {
                    retryCount = 0;
                    _wsNoError = true;
                    Monitor.PulseAll(_retryLocker);
                }
                finally
                {
                    Monitor.Exit(_retryLocker);
                }
            }

        }

        /// <summary>
        /// Drops every queued message and restarts sending from the first entry added afterwards;
        /// xintiao ids restart at 0.
        /// </summary>
        public void ClearData()
        {
            heartbeatCount = 0;
            messageSendIndex = 0;
            messageOutList.Clear();
        }

        /// <summary>
        /// Queues the command only while a socket exists and is connected; otherwise it is dropped
        /// without notice. The pulse is sent in either case and wakes the send loop if it is
        /// waiting.
        /// </summary>
        public void WSSend(object cmd)
        {
            lock (_locker)
            {
                if (ws != null && ws.IsConnected)
                {
                    // The second argument is the entry's 1-based position in the list, which the
                    // return case compares with messageSendIndex.
                    messageOutList.Add(MessageStatus.CreateMessage(cmd, messageOutList.Count + 1));
                }
                Monitor.PulseAll(_locker);
            }
        }

        /// <summary>
        /// Sends a login request straight to the socket, bypassing the queue, and only when the
        /// socket is connected with no failure flagged; otherwise nothing is sent. As on the
        /// reconnect path, a userID of -1 or below leaves out the userid field.
        /// </summary>
        public void WSSendRequestLogin(int userID = -1)
        {
            if (ws != null && _wsNoError && ws.IsConnected)
            {
                string clientversion = "ppt";
                if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP)
                {
                    clientversion = "wpp";
                }
                if (userID > -1)
                {
                    ws.Send(JsonConvert.SerializeObject(new
                    {
                        op = "requestlogin",
                        cmd = "addin",
                        version = "1.2",
                        platform = "qrcode",
                        userid = userID,
                        loginappversion = "2.2.1.396",
                        client = clientversion,
                        language = ResourcesManager.CurrentUsedCultureName
                    }));
                }
                else
                {
                    ws.Send(JsonConvert.SerializeObject(new
                    {
                        op = "requestlogin",
                        cmd = "addin",
                        version = "1.2",
                        platform = "qrcode",
                        loginappversion = "2.2.1.396",
                        client = clientversion,
                        language = ResourcesManager.CurrentUsedCultureName
                    }));
                }
            }
        }

        /// <summary>
        /// 发送设置页面回到主界面
        /// </summary>
        /// <param name="msgId">对应签到消息ID</param>
        public static void WSSend_ClosedMask(int lessonId, int? msgId, string type)
        {
            // When msgId is null, the msgid field is left out of the message entirely. The message
            // goes through the add-in's RainMessager instance, so it joins that instance's queue.
            if (msgId != null)
            {
                Globals.ThisAddIn.RainMessager.WSSend(new
                {
                    op = "closedmask",
                    lessonid = lessonId,
                    msgid = msgId.Value,
                    type = type
                });
            }
            else
            {
                Globals.ThisAddIn.RainMessager.WSSend(new
                {
                    op = "closedmask",
                    lessonid = lessonId,
                    type = type
                });
            }
        }

        /// <summary>
        /// Pre-increment, so the first id returned is 1 and each later call returns one more. There
        /// is no lock or atomic operation.
        /// </summary>
        public static int NewMsgID()
        {
            return ++_msgID;
        }

        /// <summary>
        /// Brings the application and then its slide show window to the front on the Dispatcher;
        /// any exception from either call is ignored.
        /// </summary>
        void HideContextMenu()
        {
            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    Globals.ThisAddIn.ActivePres.OPres.Application.Activate();
                    Globals.ThisAddIn.ActivePres.OPres.SlideShowWindow.Activate();
                }
                catch
                { }
            }));
        }

        /// <summary>
        /// Parses one incoming message and dispatches on its op. The whole body sits in one try, so
        /// bad JSON, a missing field cast to a value type, or a failing add-in call drops the
        /// message silently. Most cases first require the lesson or presentation id in the message
        /// to match the active one and otherwise ignore it. DoRainUSBDeviceChanged(false) comes
        /// before several of the display calls.
        /// </summary>
        void processRainmote(string cmd)
        {
            try
            {
                JObject jo = JObject.Parse(cmd);
                switch ((string)jo["op"])
                {
                    // The presentation launch and the QR-code zoom both act only during a slide
                    // show.
                    case "tryshowpresentation":
                        if (Globals.ThisAddIn.IsSlideShow)
                        {
                            Globals.ThisAddIn.LaunchPresentation();
                        }
                        break;
                    case "tryzoomqrcode":
                        if (Globals.ThisAddIn.IsSlideShow)
                        {
                            Globals.ThisAddIn.DoRainUSBDeviceChanged(false);
                            Globals.ThisAddIn.ShowQRCode((int)jo["qrcode"]);
                        }
                        break;
                    case "next":
                        // Navigation acts only for the presentation named in the message.
                        // HideAll(false) runs before the move, and any COM error is swallowed
                        // inside the Dispatcher call.
                        if (Globals.ThisAddIn.ActivePres != null && Globals.ThisAddIn.ActivePres.PresentationID == (int)jo["presentation"])
                        {
                            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                            {
                                try
                                {
                                    Globals.ThisAddIn.HideAll(false);
                                    Globals.ThisAddIn.ActivePres.OPres.SlideShowWindow.View.Next();
                                }
                                catch
                                {

                                }
                            }));
                        }
                        break;
                    case "prev":
                        if (Globals.ThisAddIn.ActivePres != null && Globals.ThisAddIn.ActivePres.PresentationID == (int)jo["presentation"])
                        {
                            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                            {
                                try
                                {
                                    Globals.ThisAddIn.HideAll(false);
                                    Globals.ThisAddIn.ActivePres.OPres.SlideShowWindow.View.Previous();
                                }
                                catch
                                {

                                }
                            }));
                        }
                        break;
                    case "navtoslide":
                        if (Globals.ThisAddIn.ActivePres != null && Globals.ThisAddIn.ActivePres.PresentationID == (int)jo["presentation"])
                        {
                            // The target comes first from a positive slideid, matched against the
                            // presentation's slides; the last match wins and supplies its
                            // SlideIndex. If that yields nothing, the to field is used.
                            int index = 0;
                            try
                            {
                                int sid = (int)jo["slideid"];
                                if (sid > 0)
                                {
                                    for (int i = 0; i < Globals.ThisAddIn.ActivePres.Slides.Count; i++)
                                    {
                                        if (sid == Globals.ThisAddIn.ActivePres.Slides[i].SlideID)
                                        {
                                            index = Globals.ThisAddIn.ActivePres.Slides[i].SlideIndex;
                                        }
                                    }
                                }
                            }
                            catch
                            {

                            }
                            if (index <= 0)
                            {
                                try
                                {
                                    index = (int)jo["to"];
                                }
                                catch
                                {

                                }
                            }
                            // Count and current slide are read on the Dispatcher, and the jump
                            // happens only when the target is within the count and not already
                            // showing. Example: slideid not found, to 4, count 10, current 2 gives
                            // GotoSlide(4). If the reads fail, count stays 0 and no jump is made.
                            if (index > 0)
                            {
                                int count = 0;
                                int current = 0;
                                Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                {
                                    try
                                    {
                                        count = Globals.ThisAddIn.ActivePres.OPres.Slides.Count;
                                        current = Globals.ThisAddIn.ActivePres.OPres.SlideShowWindow.View.Slide.SlideIndex;
                                    }
                                    catch
                                    {

                                    }
                                }));
                                if (index <= count && index != current)
                                {
                                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                    {
                                        try
                                        {
                                            Globals.ThisAddIn.HideAll(false);
                                            Globals.ThisAddIn.ActivePres.OPres.SlideShowWindow.View.GotoSlide(index, MicrosoftOffice.MsoTriState.msoTrue);
                                        }
                                        catch
                                        {

                                        }
                                    }));
                                }
                            }
                        }
                        break;
                    case "endshow":
                        if (Globals.ThisAddIn.ActivePres != null && Globals.ThisAddIn.ActivePres.PresentationID == (int)jo["presentation"])
                        {
                            // Activation and exit are separate Dispatcher calls with their own
                            // try, so a failure to activate doesn't stop the exit.
                            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                            {
                                try
                                {
                                    Globals.ThisAddIn.ActivePres.OPres.Application.Activate();
                                }
                                catch
                                {

                                }
                            }));
                            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                            {
                                try
                                {
                                    Globals.ThisAddIn.ActivePres.OPres.SlideShowWindow.View.Exit();
                                }
                                catch
                                {

                                }
                            }));
                        }
                        break;
                    case "uploadslide":
                        if (Globals.ThisAddIn.ActivePres != null && Globals.ThisAddIn.ActivePres.PresentationID == (int)jo["presentation"])
                        {
                            // Uses the same slideid lookup as navtoslide, with slideindex as the
                            // fallback. A positive result is passed with DoUploadCompleted to
                            // UploadHelper.InitExCoverOne; there is no slide-show or range check
                            // here.
                            int index = 0;
                            try
                            {
                                int sid = (int)jo["slideid"];
                                if (sid > 0)
                                {
                                    for (int i = 0; i < Globals.ThisAddIn.ActivePres.Slides.Count; i++)
                                    {
                                        if (sid == Globals.ThisAddIn.ActivePres.Slides[i].SlideID)
                                        {
                                            index = Globals.ThisAddIn.ActivePres.Slides[i].SlideIndex;
                                        }
                                    }
                                }
                            }
                            catch
                            {

                            }
                            if (index <= 0)
                            {
                                try
                                {
                                    index = (int)jo["slideindex"];
                                }
                                catch
                                {

                                }
                            }
                            if (index > 0)
                            {
                                UploadHelper.InitExCoverOne(new EventHandler(Globals.ThisAddIn.DoUploadCompleted), index);
                            }
                        }
                        break;
                    case "postproblemresult":
                        {
                            // The chart is shown only when CheckProblemID accepts the problem for
                            // the current slide, which includes its exception case.
                            int problemid = (int)jo["problemid"];
                            if (CheckProblemID(problemid))
                            {
                                Globals.ThisAddIn.DoRainUSBDeviceChanged(false);
                                Globals.ThisAddIn.ShowColumnChart(problemid);
                            }
                        }
                        break;
                    case "postquizresult":
                        {
                            Globals.ThisAddIn.DoRainUSBDeviceChanged(false);
                            // Unlike problem results, quiz results are shown without any lesson or
                            // slide check.
                            Globals.ThisAddIn.ShowQuizResult((int)jo["quizid"]);
                        }
                        break;
                    case "turnondanmu":
                        // Turning on acts only when the lesson's flag is off, and turning off only
                        // when it is on. Turning off also clears the curtain whenever it is the
                        // current page, even if the flag was already off.
                        if (Globals.ThisAddIn.ActiveLesson.DanmuOn == false)
                        {
                            Globals.ThisAddIn.SetDanmuMenu(true);
                            Globals.ThisAddIn.TurnOnDanmu(true);
                        }
                        break;
                    case "turnoffdanmu":
                        if (Globals.ThisAddIn.ActiveLesson.DanmuOn == true)
                        {
                            Globals.ThisAddIn.SetDanmuMenu(false);
                            Globals.ThisAddIn.TurnOnDanmu(false);
                        }
                        if (Globals.ThisAddIn.GetNWinPage() == NTWin.DanmakuCurtain_Ctrl)
                        {
                            Globals.ThisAddIn.ClearDanmaku();
                        }
                        break;
                    case "newdanmu":
                        // newdanmu is shown only with danmu on and the curtain page active.
                        // systemdanmu opens the curtain when danmu is off and is shown either way.
                        if (Globals.ThisAddIn.ActiveLesson.DanmuOn == true)
                        {
                            if (Globals.ThisAddIn.GetNWinPage() == NTWin.DanmakuCurtain_Ctrl)
                            {
                                Globals.ThisAddIn.NewDanmaku((string)jo["danmu"], -1);
                            }
                        }
                        break;
                    case "systemdanmu":
                        if (!Globals.ThisAddIn.ActiveLesson.DanmuOn)
                        {
                            Globals.ThisAddIn.ShowDanmakuCurtain();
                        }
                        Globals.ThisAddIn.NewDanmaku((string)jo["danmu"], -1);
                        break;
                    case "hello":
                        try
                        {
                            // An incoming hello syncs the lesson's danmu flag from the server when
                            // the lesson matches, updating the menu only when the value changes. A
                            // missing or malformed field is swallowed here rather than by the
                            // outer catch.
                            if (jo["lessonid"] != null)
                            {
                                int lessonid = (int)jo["lessonid"];
                                if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID == lessonid)
                                {
                                    try
                                    {
                                        if (jo["danmu"] != null)
                                        {
                                            bool danmuOn = (bool)jo["danmu"];
                                            if (Globals.ThisAddIn.ActiveLesson.DanmuOn != danmuOn)
                                            {
                                                Globals.ThisAddIn.ActiveLesson.DanmuOn = danmuOn;
                                                Globals.ThisAddIn.SetDanmuMenu(danmuOn);
                                            }

                                        }
                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                        }
                        catch
                        {

                        }
                        break;
                    case "unlockproblem":
                    case "extendtime":
                        {
                            // Lesson id and problem id are read before any check, so a message
                            // missing either one is dropped even if it names another lesson.
                            int lessonid = (int)jo["lessonid"];
                            int problemid = (int)jo["problem"]["prob"];
                            if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID == lessonid && CheckProblemID(problemid))
                            {
                                DateTime startTime;
                                try
                                {
                                    // dt is milliseconds since the Unix epoch, shifted by
                                    // DateTime.Now minus the server time. Example: dt for 10:00:00
                                    // and a difference of +2 s gives 10:00:02, and a limit of 60
                                    // then gives an end of 10:01:02. If anything fails, the start
                                    // falls back to UtcNow.
                                    DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                                    startTime = dt.AddMilliseconds((long)jo["problem"]["dt"]);
                                    startTime = startTime.AddMilliseconds((DateTime.Now - Utils.GetServerDateTime()).TotalMilliseconds);
                                }
                                catch
                                {
                                    startTime = DateTime.UtcNow;
                                }
                                DateTime? endTime = null;
                                try
                                {
                                    // A limit below 0 leaves endTime null, and so does a missing
                                    // or unreadable limit.
                                    int l = (int)jo["problem"]["limit"];
                                    if (l > -1)
                                    {
                                        endTime = startTime.AddSeconds(l);
                                    }
                                }
                                catch
                                {
                                }
                                Globals.ThisAddIn.SetProblemTime(true, endTime, startTime);
                            }
                            break;
                        }
                    case "problemfinished":
                        {
                            int lessonid = (int)jo["lessonid"];
                            int problemid = (int)jo["prob"];
                            if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID == lessonid && CheckProblemID(problemid))
                            {
                                // Finishing sets the end to now and passes no start.
                                Globals.ThisAddIn.SetProblemTime(true, DateTime.UtcNow, null);
                            }
                            break;
                        }
                    case "closeproblemresult":
                        {
                            if (CheckProblemID((int)jo["problemid"]))
                            {
                                Globals.ThisAddIn.HideColumnChart();
                            }
                        }
                        break;
                    case "closequizresult":
                        // Hides the quiz result without any lesson check.
                        Globals.ThisAddIn.HideQuizResult();
                        break;
                    case "requestlogin":
                        // The login replies (requestlogin, loginsuccess, sendcode, verifycode)
                        // have no lesson check; loginsuccess also receives the raw message text.
                        Globals.ThisAddIn.ShowQRCode((string)jo["qrcode"], (string)jo["loginid"], (int)jo["expire_seconds"]);
                        break;
                    case "loginsuccess":
                        Globals.ThisAddIn.LoginSuccess(cmd, (string)jo["loginid"]);
                        break;
                    case "return":
                        {
                            // Only the acknowledgement for the most recently sent entry counts.
                            // With three entries sent, messageSendIndex is 3, so messageid 3 marks
                            // entry 2 with status 1, while messageid 2 changes nothing.
                            int messageid = (int)jo["messageid"];
                            if (messageid == messageSendIndex)
                            {
                                MessageStatus.ChangeStatus(messageOutList[messageSendIndex - 1], 1);
                            }
                        }
                        break;
                    case "simplemessage":
                        Globals.ThisAddIn.ShowMessage((string)jo["content"]);
                        break;
                    case "speedtest":
                        //网络质量测试
                        Globals.ThisAddIn.SpeedTest((string)jo["msgid"], (string)jo["recieved"]);
                        break;
                    case "closemask":
                        {
                            int lessonId = (int)jo["lessonid"];
                            if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID == lessonId)
                            {
                                // Hides the overlay named by type; an unknown type hides nothing.
                                // A closedmask with the same lesson, msgid and type is then
                                // queued, unknown types included.
                                string type = (string)jo["type"];
                                switch (type)
                                {
                                    case "all":
                                        Globals.ThisAddIn.HideAll(false);
                                        break;
                                    case "call":
                                        Globals.ThisAddIn.HideRollCall(false);
                                        break;
                                    case "post":
                                        Globals.ThisAddIn.HidePost(false);
                                        break;
                                    case "danmu":
                                        Globals.ThisAddIn.HideDanmu(false);
                                        break;
                                    case "subjective":
                                        Globals.ThisAddIn.HideSubjReply(false);
                                        break;
                                    default:
                                        break;
                                }

                                if (jo["msgid"] != null)
                                {
                                    WSSend_ClosedMask(lessonId, (int)jo["msgid"], type);
                                }
                                else
                                {
                                    WSSend_ClosedMask(lessonId, null, type);
                                }
                            }
                            break;
                        }
                    case "signin":
                        {
                            int lessonId = (int)jo["lessonid"];
                            if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID == lessonId)
                            {
                                // The StudentInfo fields are read from the message in constructor
                                // order; lessonid is read from the message a second time for it.
                                StudentInfo s = new StudentInfo((int)jo["uid"], (string)jo["sid"], (string)jo["name"],
                                    (string)jo["nickname"], (string)jo["avatar"], (int)jo["lessonid"], (int)jo["order"],(long)jo["dt"]);
                                Globals.ThisAddIn.Participations.Add(s);
                            }
                            break;
                        }
                    case "callwakeup":
                        {
                            int lessonId = (int)jo["lessonid"];
                            if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID == lessonId)
                            {
                                // Restarts the list refresh, asks for the called list under a new
                                // message id, shows the ready screen, and then reports the wake-up
                                // with Participations.Count as it stands at that moment.
                                Globals.ThisAddIn.DoRainUSBDeviceChanged(false);
                                //启动刷新签到列表线程
                                Globals.ThisAddIn.Participations.StartUpdateList();
                                SignInList.CalledList(lessonId, NewMsgID(), 0, SignInList.CalledListPageSize);
                                Globals.ThisAddIn.ShowRollCallReady();
                                if (jo["msgid"] != null)
                                {
                                    SignInList.CallWokeUp(lessonId, (int)jo["msgid"], Globals.ThisAddIn.Participations.Count);
                                }
                                else
                                {
                                    SignInList.CallWokeUp(lessonId, null, Globals.ThisAddIn.Participations.Count);
                                }
                            }
                            break;
                        }
                    case "callstart":
                        {
                            int lessonId = (int)jo["lessonid"];
                            if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID == lessonId)
                            {
                                // A missing msgid is passed on as null, not rejected.
                                if (jo["msgid"] == null)
                                {
                                    Globals.ThisAddIn.ShowRollCallStart(lessonId, null);
                                }
                                else
                                {
                                    Globals.ThisAddIn.ShowRollCallStart(lessonId, (int)jo["msgid"]);
                                }
                            }
                            break;
                        }
                    case "callpause":
                        {
                            int lessonId = (int)jo["lessonid"];
                            if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID == lessonId)
                            {
                                int uid = (int)jo["uid"];
                                long dt = (long)jo["dt"];
                                // The student is added only if not already signed in, so a pause
                                // for a student already on the list doesn't add them twice.
                                // RollStop then gets the uid and dt either way.
                                if (!Globals.ThisAddIn.Participations.SignedIn(uid))
                                {
                                    StudentInfo s = new StudentInfo(uid, (string)jo["sid"], (string)jo["name"],
                                        (string)jo["nickname"], (string)jo["avatar"], lessonId, (int)jo["order"], dt);
                                    Globals.ThisAddIn.Participations.Add(s);
                                }
                                if (jo["msgid"] != null)
                                {
                                    Globals.ThisAddIn.RollStop(lessonId, (int)jo["msgid"], uid, dt);
                                }
                                else
                                {
                                    Globals.ThisAddIn.RollStop(lessonId, null, uid, dt);
                                }
                            }
                            break;
                        }
                    case "calledlist":
                        {
                            int lessonId = (int)jo["lessonid"];
                            if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID == lessonId)
                            {
                                // Collects the uid of each entry that has one; an empty array
                                // gives an empty list. count, page and size are passed through
                                // unchanged.
                                List<int> uid = new List<int>();
                                JArray ja = (JArray)jo["calledlist"];
                                if (ja.Count > 0)
                                {
                                    foreach (JToken jt in ja)
                                    {
                                        JObject clu = (JObject)jt;
                                        if (clu != null)
                                        {
                                            if (clu["uid"] != null)
                                            {
                                                uid.Add((int)clu["uid"]);
                                            }
                                        }
                                    }
                                }
                                Globals.ThisAddIn.Participations.UpdateCalledList(
                                    (int)jo["count"],
                                    (int)jo["page"],
                                    (int)jo["size"],
                                    uid);
                            }
                            break;
                        }
                    case "showdanmu":
                        {
                            int lessonId = (int)jo["lessonid"];
                            if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID == lessonId)
                            {
                                Globals.ThisAddIn.DoRainUSBDeviceChanged(false);
                                int pid = (int)jo["danmuid"];
                                string danmu = (string)jo["danmu"];
                                // Here msgid is required; without it the message is dropped.
                                int msgid = (int)jo["msgid"];
                                Globals.ThisAddIn.ShowDanmuStill(lessonId, pid, danmu, msgid);
                            }
                            break;
                        }
                    case "showpost":
                        {
                            int lessonId = (int)jo["lessonid"];
                            if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID == lessonId)
                            {
                                Globals.ThisAddIn.DoRainUSBDeviceChanged(false);
                                int pid = (int)jo["postid"];
                                Globals.ThisAddIn.ShowPost(lessonId, pid);
                            }
                            break;
                        }
                    case "postshown":
                        {
                            int lessonId = (int)jo["lessonid"];
                            if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID == lessonId)
                            {
                                int pid = (int)jo["postid"];
                                bool sent = (bool)jo["sent"];
                                Globals.ThisAddIn.PostSend(lessonId, pid, sent);
                            }
                            break;
                        }
                    //后台发送新投稿，显示给addin
                    case "sendpost":
                        {
                            int lessonId = (int)jo["lessonid"];
                            if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID == lessonId)
                            {
                                // A post pushed from the server is handled like postshown with
                                // sent set to true, and its id comes from the nested post object.
                                int pid = (int)((JObject)jo["post"])["postid"];
                                Globals.ThisAddIn.PostSend(lessonId, pid, true);
                            }
                            break;
                        }
                    case "showsproblem":
                        {
                            int lessonId = (int)jo["lessonid"];
                            // msgid is read before the lesson check, so it must be present even
                            // when the message names another lesson.
                            int msgid = (int)jo["msgid"];
                            if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID == lessonId)
                            {
                                Globals.ThisAddIn.DoRainUSBDeviceChanged(false);
                                int pid = (int)jo["spid"];
                                Globals.ThisAddIn.ShowSubjQuesReply(lessonId, pid, msgid);
                            }
                            break;
                        }
                    case "sproblemshown":
                        {
                            int lessonId = (int)jo["lessonid"];
                            int msgid = (int)jo["msgid"];
                            if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID == lessonId)
                            {
                                int pid = (int)jo["spid"];
                                bool sent = (bool)jo["sent"];
                                Globals.ThisAddIn.SubjQuesReplySend(lessonId, pid, sent);
                            }
                            break;
                        }
                    //后台新投放问题，显示给addin
                    case "sendsproblem":
                        {
                            int lessonId = (int)jo["lessonid"];
                            if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID == lessonId)
                            {
                                // A problem pushed from the server is handled like sproblemshown
                                // with sent set to true, and its id comes from the nested problem
                                // object.
                                int pid = (int)((JObject)jo["problem"])["spid"];
                                Globals.ThisAddIn.SubjQuesReplySend(lessonId, pid, true);
                            }
                            break;
                        }
                    case "lessonfinished":
                        {
                            int lessonId = (int)jo["lessonid"];
                            if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID == lessonId)
                            {
                                // ActiveLesson is checked again on the Dispatcher before the
                                // lesson data is cleared, since it can change between the two
                                // checks. The ribbon lesson button is switched either way.
                                Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                {
                                    if (Globals.ThisAddIn.ActiveLesson != null)
                                    {
                                        Globals.ThisAddIn.ClearLessonData();
                                    }
                                    Globals.Ribbons.RainRibbon.SwitchLessonBtn();
                                }));
                            }
                            break;
                        }
                    case "sendcode":
                        Globals.ThisAddIn.LoginSendCode((string)jo["loginid"]);
                        break;
                    case "verifycode":
                        Globals.ThisAddIn.LoginVerifyCode((string)jo["loginid"], (bool)jo["error"]);
                        break;
                    case "forcequit":
                        // Runs only for a logged-in user: it logs out through the ribbon, then
                        // shows the forced-logout dialog modally inside the Dispatcher call.
                        Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                        {
                            if (Globals.ThisAddIn.IsLogin)
                            {
                                Globals.Ribbons.RainRibbon.LogoutOps();
                                (new Login.ForceLogoutForm()).ShowDialog();
                            }
                        }));
                        break;
                    case "newquiz":
                        {
                            int lessonId = (int)jo["lessonid"];
                            if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID == lessonId)
                            {
                                JObject quiz = (JObject)jo["quiz"];
                                // Every quiz field is required, and any missing one drops the
                                // message. The publish time is derived from Dt the same way as a
                                // problem's start time, falling back to UtcNow.
                                QuizNew q = new QuizNew()
                                    {
                                        Type = (string)quiz["type"],
                                        Paperid = (int)quiz["paperid"],
                                        Quiz = (int)quiz["quiz"],
                                        Title = (string)quiz["title"],
                                        Total = (int)quiz["total"],
                                        Dt = (long)quiz["dt"]
                                    };
                                try
                                {
                                    DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                                    q.PublishTime = dt.AddMilliseconds(q.Dt);
                                    q.PublishTime = q.PublishTime.AddMilliseconds((DateTime.Now - Utils.GetServerDateTime()).TotalMilliseconds);
                                }
                                catch
                                {
                                    q.PublishTime = DateTime.UtcNow;
                                }
                                Globals.ThisAddIn.QuizSended(q);
                            }
                            break;
                        }
                    case "quizfinished":
                        {
                            int lessonId = (int)jo["lessonid"];
                            if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID == lessonId)
                            {
                                //投票id
                                int quizId = (int)jo["quizid"];
                                Globals.ThisAddIn.QuizFinished(quizId);
                            }
                            break;
                        }
                    case "videocontrol":
                        //播放器控制
                        int presentationID = (int)jo["pres"];
                        // All identifiers and the status are read before any check. The case acts
                        // only during a slide show of the named presentation and lesson, and only
                        // for the change status; other statuses do nothing.
                        int lessonID = (int)jo["lessonid"];
                        int slideID = (int)jo["sid"];
                        int shapeId = (int)jo["pptshapeid"];
                        string status = jo["status"].ToString();
                        if (Globals.ThisAddIn.ActivePres != null && Globals.ThisAddIn.ActivePres.PresentationID == presentationID && Globals.ThisAddIn.ActivePres.LessonID == lessonID
                           && Globals.ThisAddIn.IsSlideShow)
                        {
                            if (status == "change")
                            {
                                bool setPlayerResult = false;
                                string changeStatus = string.Empty;
                                // Finds the lesson slide with the given id and, on the Dispatcher,
                                // confirms it is the slide being shown before calling
                                // Utils.SetPlayer with PlayerOperation.Auto. On success, it queues
                                // videostatuschanged with the status SetPlayer returned and stops
                                // scanning; otherwise it keeps looking.
                                foreach (Lesson.Slide slide in Globals.ThisAddIn.ActivePres.Slides)
                                {
                                    if (slide.SlideID == slideID)
                                    {
                                        try
                                        {
                                            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                            {
                                                if (Globals.ThisAddIn.ActivePres.OPres.SlideShowWindow.View.Slide.SlideID == slide.PPTSlide.SlideID)
                                                {
                                                    setPlayerResult = Utils.SetPlayer(shapeId, ref changeStatus, PlayerOperation.Auto);
                                                }
                                            }));

                                            if (setPlayerResult)
                                            {
                                                WSSend(new
                                                {
                                                    op = "videostatuschanged",
                                                    lessonid = lessonID,
                                                    pres = presentationID,
                                                    sid = slideID,
                                                    pptshapeid = shapeId,
                                                    status = changeStatus
                                                });
                                                break;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// True when the current slide, at the 1-based CurrentSlideIndex, has a problem whose id
        /// equals problemID. False with no presentation, an index out of range, or no problem.
        /// Example: index 3 with 5 slides checks Slides[2]. Any exception returns true, so the
        /// caller goes ahead.
        /// </summary>
        private bool CheckProblemID(int problemID)
        {
            try
            {
                if (Globals.ThisAddIn.ActivePres != null)
                {
                    int index = Globals.ThisAddIn.CurrentSlideIndex;
                    if (Globals.ThisAddIn.ActivePres.Slides.Count >= index && index > 0)
                    {
                        Lesson.Slide slide = Globals.ThisAddIn.ActivePres.Slides[index - 1];
                        return (slide.Problem != null && slide.Problem.ProblemID != null && slide.Problem.ProblemID.Value == problemID);
                    }
                }
                return false;
            }
            catch
            {
                return true;//除非排除异常原因，否则需要返回true
            }
        }
    }
}
