using Microsoft.Office.Tools.Ribbon;
using System;
using System.IO;
using System.Net;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Threading;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Diagnostics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RainData;
using RainUtils;
using Rain.Conf;
using Rain.Data;
using Rain.Login;
using Rain.Lesson;
using Rain.Problem;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System.Windows;
using System.Windows.Controls;
using Rain.Data.Conf;
using Rain.Remote.Net;
using Rain.Data.Paint;
using Rain.Data.Paint.ConcreteClass;
using System.Windows.Media;
using System.Windows.Threading;
using System.Net.NetworkInformation;
namespace Rain
{
    /// <summary>
    /// Instances are disposable: Dispose first parks ReconnectCountDown and drops its reference,
    /// then CloseConnection stops the connection, heartbeat and receive threads and closes the
    /// socket.
    /// </summary>
    class AddinClient : IDisposable
    {
        /// <summary>
        /// The same name serves three purposes: the GetProcessesByName lookups, the
        /// ProcUtils.KillProc call, and the subfolder under the registry install path (and under
        /// the temp fallback) that holds the executable.
        /// </summary>
        private const string RAINCLASSROOMPROCESSNAME = "RainClassroom";

        /// <summary>
        /// UTF-8 is used for every outgoing socket write, for the size test in PostJSON and for
        /// decoding the user name inside GetFileData.
        /// </summary>
        private static Encoding ENCODING = Encoding.UTF8;
        /// <summary>
        /// Guards messageOutList and messageSendIndex. The connection thread holds it while
        /// draining the queue and releases it only inside Monitor.Wait; AddHeartbeat and WSSendQ
        /// take it to change the queue and then PulseAll to wake that thread.
        /// </summary>
        private static readonly object _locker = new object();
        /// <summary>
        /// Held by the connection thread for a whole retry round, including all the time it spends
        /// connected, because Monitor.Wait(_locker) releases only _locker. Reconnect can therefore
        /// enter it only while that thread is parked in Monitor.Wait(_retryLocker) or is not
        /// running.
        /// </summary>
        private static readonly object _retryLocker = new object();
        /// <summary>
        /// Attempts per round in StartConnect; after this many failed Connect calls in a row the
        /// thread arms ReconnectCountDown and parks on _retryLocker.
        /// </summary>
        public const int MAX_RETRY = 3;

        /// <summary>
        /// Set only by TryConnect(IPAddress, ...) after a successful connect and cleared only by
        /// CloseSocket, while Send, IsConnected, AddHeartbeat, WSSendQ and ReceiveMessage read it
        /// from their own threads.
        /// </summary>
        private Socket _clientSocket;
        /// <summary>
        /// Runs StartConnect; initConnection starts a new one only when ConnectionThreadIsAlive is
        /// false, and CloseConnection aborts it.
        /// </summary>
        private Thread _connectThread;
        /// <summary>
        /// Attempts used in the current round; Reconnect, initConnection, CloseConnection and each
        /// completed handshake in StartConnect set it back to 0.
        /// </summary>
        private int retryCount = 0;
        /// <summary>
        /// Created disabled in the constructor. Each tick disables it again before calling
        /// Reconnect, so the period passed when arming it does not lead to repeated ticks once the
        /// first one has run.
        /// </summary>
        Timer ReconnectCountDown;
        /// <summary>
        /// Runs ReceiveMessage; TryConnect starts a new one for every socket it connects.
        /// </summary>
        private Thread _receiveThread;
        /// <summary>
        /// Milliseconds used both as due time and as period whenever ReconnectCountDown is armed
        /// after a failure.
        /// </summary>
        private int _reconnectInterval = 5000;
        private byte[] _buffer = new byte[Rain.Data.Utils.BUFFERLENGTH];
        /// <summary>
        /// Set to the current UTC time each time ReceiveMessage gets a non-empty message.
        /// </summary>
        private DateTime _lastReceiveTime = DateTime.MinValue;
        #region Heartbeat & Thread
        /// <summary>
        /// When set, the drain loop in StartConnect sends an xintiao message directly, outside the
        /// queue, and adds lessonid while a lesson is active; the flag is cleared once that send
        /// succeeds, and stopHeartBeat also clears it.
        /// </summary>
        private bool xintiaoNeeded;
        /// <summary>
        /// Stamped as messageid on each xintiao and incremented after each one is queued or sent,
        /// so the latest outstanding id is heartbeatCount - 1; the xintiao reply case compares
        /// against that value, and stopHeartBeat resets it to 0.
        /// </summary>
        private int heartbeatCount = 0;
        Thread heartbeatThread = null;
        /// <summary>
        /// Reply timer armed by AddHeartbeat after it queues an xintiao. A fresh xintiao reply in
        /// ProcessRemote disarms it; otherwise CountdownTick_HeartbeatResponse runs when it
        /// expires.
        /// </summary>
        Timer Countdown_HeartbeatReply;
        /// <summary>
        /// Reply window in milliseconds that AddHeartbeat chooses: 2000 when the heartbeat is
        /// inserted at messageSendIndex, 1000 when it is appended.
        /// </summary>
        int heartbeatReplyTime = 1000;
        /// <summary>
        /// Reply-timer expiries in a row. A fresh reply resets it and a stale reply lowers it by
        /// one; reaching 1000 makes CountdownTick_HeartbeatResponse tear down and restart the
        /// connection.
        /// </summary>
        private int heartbeatCount_NoReply;
        /// <summary>
        /// Counts stale xintiao replies since the last fresh one and is reset together with
        /// heartbeatCount_NoReply.
        /// </summary>
        private int heartbeatCount_Timeout;
        #endregion
        /// <summary>
        /// Outgoing queue shared under _locker. Sent entries stay in the list: messageSendIndex
        /// marks the first unsent one, so earlier entries remain for the "return" case to mark, and
        /// ClearData empties both.
        /// </summary>
        private List<MessageOut> messageOutList = new List<MessageOut>();
        /// <summary>
        /// Index of the next entry to send. The drain loop advances it only after Send reports
        /// success, so a failed entry is tried again on the next wake-up.
        /// </summary>
        private int messageSendIndex = 0;

       /// <summary>
       /// Win32 call from wininet.dll that reports whether the system considers itself connected;
       /// the flags it writes to lpdwFlags are combinations of ConnectionState values.
       /// </summary>
       [DllImport("wininet.dll", CharSet = CharSet.Auto)]
        private extern static bool InternetGetConnectedState(
        ref ConnectionState lpdwFlags, int dwReserved);
        /// <summary>
        /// Bit values for the lpdwFlags output, marked Flags because the call can report several at
        /// once; for example, LAN and PROXY together read as 0x6.
        /// </summary>
        [Flags]
        private enum ConnectionState : int
        {
            INTERNET_CONNECTION_MODEM = 0x1,
            INTERNET_CONNECTION_LAN = 0x2,
            INTERNET_CONNECTION_PROXY = 0x4,
            INTERNET_RAS_INSTALLED = 0x10,
            INTERNET_CONNECTION_OFFLINE = 0x20,
            INTERNET_CONNECTION_CONFIGURED = 0x40
        }
        private bool _isNetworkOK = true;
        /// <summary>
        /// The stored flag follows system network-availability events, but the getter also reports
        /// true whenever Globals.ThisAddIn.BluetoothLogin is set, so Bluetooth mode never reads as
        /// offline here.
        /// </summary>
        public bool IsNetworkOK{
            get { 
                return _isNetworkOK || Globals.ThisAddIn.BluetoothLogin; 
            }
            set { 
                _isNetworkOK = value; 
            }
        }

        /// <summary>
        /// Returns only the boolean result of InternetGetConnectedState and discards the flags it
        /// fills in.
        /// </summary>
        public static bool IsConnectedToInternet()
        {
            ConnectionState description = 0;
            return InternetGetConnectedState(ref description, 0);
        }

        #region ctor

        /// <summary>
        /// Both timers are created with Timeout.Infinite as due time and period, so neither fires
        /// until a later Change call arms it; no connection is opened here, because initConnection
        /// does that.
        /// </summary>
        public AddinClient()
        {
            ReconnectCountDown = new Timer(Reconnect_Tick, null, Timeout.Infinite, Timeout.Infinite);
            try
            {
                // If the availability probe throws, _isNetworkOK keeps its initial value of true.
                IsNetworkOK = NetworkInterface.GetIsNetworkAvailable();
            }
            catch { }
            // NetworkChange raises this event on a system thread, and the handler only stores the
            // new availability.
            NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(NetworkChange_NetworkAvailabilityChanged);
            Countdown_HeartbeatReply = new Timer(CountdownTick_HeartbeatResponse, null, Timeout.Infinite, Timeout.Infinite);
        }
        #endregion

        private void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            IsNetworkOK = e.IsAvailable;
        }

        /// <summary>
        /// Runs on a thread-pool thread. Reconnect only resets retryCount and pulses _retryLocker
        /// without opening a socket, so the actual attempt happens on the connection thread.
        /// </summary>
        private void Reconnect_Tick(object sender)
        {
            ReconnectCountDown.Change(Timeout.Infinite, Timeout.Infinite);
            Reconnect();
        }

        /// <summary>
        /// Makes at most two attempts. The first calls TryConnect as is; if it returns false or
        /// throws, Connect(true) kills the helper process and TryConnect then starts a new one and
        /// tries again. Only the second attempt's outcome counts: its exception is rethrown,
        /// otherwise its boolean is returned. For example, a first attempt that throws followed by
        /// a second that returns false yields false with no exception.
        /// </summary>
        public bool Connect(bool killserver = false)
        {
            bool ret = false;
            if (killserver)
            {
                Globals.ThisAddIn.log("Kill current RainClassroom before connect", Config.LogLevel.INFO);
                // Killing the process first means that TryConnect, finding no process, starts a
                // fresh one.
                KillRainClassroomProc();
            }
            Exception ex = null;
            try {
                ret = TryConnect();
            } catch (Exception e) {
                ex = e;
            }
            if (!ret && !killserver) {
                Globals.ThisAddIn.log("Restart and Reconnect to RainClassroom", Config.LogLevel.INFO);
                return Connect(true);
            }
            if (!ret && ex != null) {
                throw ex;
            }
            return ret;
        }

        #region Connect
        /// <summary>
        /// Starts a helper process when GetRainClassroomProcID finds none. It then tries the
        /// loopback address and, if that fails, each address from TcpUtils.GetLocalIPAddresses in
        /// turn, stopping at the first that connects. If nothing connects and any attempt threw,
        /// the last exception is rethrown; otherwise false is returned.
        /// </summary>
        private bool TryConnect(int retryTimes = 5)
        {
            bool ret = false;

            int rainClassroomProcID = 0;
            if((rainClassroomProcID = GetRainClassroomProcID()) <= 0) {
                Globals.ThisAddIn.log("No RainClassroom Proc got. Try to start one.", Config.LogLevel.INFO);
                // StartRainClassroom returns 0 when it could not start anything; the value is only
                // logged, and the port scan below runs anyway.
                rainClassroomProcID = StartRainClassroom();
                Globals.ThisAddIn.log(string.Format("Start RainClassroom Proc {0}", rainClassroomProcID), Config.LogLevel.INFO);
            }
            
            // Port 0 tells TryConnect(IPAddress, ...) to walk TcpUtils.AppServerPorts from its
            // first entry.
            int portIndex = 0;
            
            IPAddress localhost = IPAddress.Loopback;
            Exception exp = null;
            try {
                ret = TryConnect(localhost, portIndex, retryTimes);
            } catch (Exception e) {
                exp = e;
                Globals.ThisAddIn.log("Connect Failed for " + localhost.ToString() + ". " + e.ToString(), Config.LogLevel.ERROR);
            }
            if (!ret) {
                // The fallback runs only when loopback did not connect. A throwing address is
                // logged and skipped, and a false result moves on to the next address.
                List<IPAddress> ips = TcpUtils.GetLocalIPAddresses();
                if (ips != null && ips.Count > 0) {
                    foreach (var ipAddress in ips) {
                        try {
                            ret = TryConnect(ipAddress, portIndex, retryTimes);
                        } catch (Exception e) {
                            exp = e;
                            Globals.ThisAddIn.log("Connect Failed for " + ipAddress.ToString() + ". " + e.ToString(), Config.LogLevel.ERROR);
                            continue;
                        }
                        if (ret) {
                            break;
                        }
                    }
                }
            }
            // exp keeps the most recent exception from any address, so a loopback failure surfaces
            // as an exception even when every later address merely returned false.
            if (!ret && exp != null) {
                throw exp;
            }
            return ret;
            
        }

        /// <summary>
        /// Scans candidate ports on one address. With port 0 the scan starts at AppServerPorts[0];
        /// any other port is tried first, followed by the whole table. A port is skipped when
        /// TcpUtils.FindProcId gives an ID with no live process. If some port threw and none
        /// connected, the method sleeps 500 ms and rescans from port 0 with retryTimes - 1,
        /// rethrowing at 0, so the default of 5 allows six scans.
        /// </summary>
        private bool TryConnect(IPAddress ipAddr, int port, int retryTimes = 5)
        {
            bool ret = false;
            Socket Client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);//创建Socket
            // Index of the port being tried, or -1 while an explicit non-zero port is tried before
            // the table.
            int portIndex = -1;
            if (port == 0)
            {
                portIndex++;
                port = TcpUtils.AppServerPorts[portIndex];
            }
            try
            {
                Exception exp = null;
                while (true)
                {
                    try
                    {
                        int nPID = TcpUtils.FindProcId(port);
                        Globals.ThisAddIn.log(string.Format("Find Proc ID {0} by port {1}", nPID, port), Config.LogLevel.INFO);
                        // A port whose looked-up process ID names no live process is passed over
                        // without any socket attempt and without setting exp.
                        if (ExistProc(nPID))
                        {
                            Globals.ThisAddIn.log(string.Format("Socket Connect {0}:{1}", ipAddr.ToString(), port), Config.LogLevel.INFO);
                            // One Socket object serves every port of this scan; a refused connect
                            // throws, is recorded in exp, and the loop moves on.
                            Client.Connect(new IPEndPoint(ipAddr, port));
                        }
                        else
                        {
                            Globals.ThisAddIn.log(string.Format("Connect Failed, Proc Not Exist. {0}:{1}", ipAddr.ToString(), port), Config.LogLevel.ERROR);
                        }
                    }
                    catch (Exception e)
                    {
                        exp = e;
                        Globals.ThisAddIn.log(string.Format("Connect Failed. {0}:{1}", ipAddr.ToString(), port), Config.LogLevel.ERROR);
                        Globals.ThisAddIn.log(e.ToString(), Config.LogLevel.ERROR);
                    }
                    // Advanced before the checks so that it already names the next candidate when
                    // the current one has failed.
                    portIndex++;
                    if (Client.Connected)
                    {
                        Globals.ThisAddIn.log("Remote EndPoint: " + Client.RemoteEndPoint, Config.LogLevel.INFO);
                        Globals.ThisAddIn.log("Local EndPoint: " + Client.LocalEndPoint, Config.LogLevel.INFO);
                        break;
                    }
                    else if (portIndex >= TcpUtils.AppServerPorts.Length)
                    {
                        break;
                    }
                    else
                    {
                        port = TcpUtils.AppServerPorts[portIndex];
                    }
                }
                // Rethrowing hands control to the outer catch and so to the delayed rescan; when
                // no port threw and none connected, the method returns false below without
                // rescanning.
                if (exp != null && !Client.Connected)
                    throw exp;
                if (!Client.Connected)
                    return false;
                // The socket is published before the receive thread starts, because ReceiveMessage
                // reads _clientSocket rather than a parameter.
                _clientSocket = Client;

                _receiveThread = new Thread(ReceiveMessage);
                // Rain.Data.Utils.StartReceiveData is given the same socket that ReceiveMessage
                // reads through Rain.Data.Utils.ReceiveData.
                _receiveThread.Start();
                Rain.Data.Utils.StartReceiveData(_clientSocket);
                ret = true;
                // The counters restart for the new connection, so misses counted against the
                // previous one do not carry over toward the limit of 1000.
                heartbeatCount_NoReply = 0;
                heartbeatCount_Timeout = 0;
            }
            catch (Exception e)
            {
                Globals.ThisAddIn.log("Connect Failed for either port. " + e.ToString(), Config.LogLevel.ERROR);
                if (retryTimes > 0)
                {
                    System.Threading.Thread.Sleep(500);
                    Globals.ThisAddIn.log("Reconnect to RainClassroom. " + retryTimes, Config.LogLevel.INFO);
                    // Rescans start from port 0, whatever port was originally passed in.
                    return TryConnect(ipAddr, 0, retryTimes - 1);
                }
                else
                {
                    throw e;
                }
            }
            return ret;
        }
        #endregion

        /// <summary>
        /// True only while a connection thread exists and has not ended, whether it is connecting,
        /// sending or parked on _retryLocker.
        /// </summary>
        public bool ConnectionThreadIsAlive
        {
            get
            { 
                return _connectThread != null && _connectThread.IsAlive;
            }
        }
        #region Heartbeat
        /// <summary>
        /// Resets the reply counters on every call but starts the heartbeat thread only when none
        /// is recorded; stopHeartBeat aborts and clears it, so a later call starts a fresh one.
        /// </summary>
        private void initHeartBeat()
        {
            heartbeatCount_NoReply = 0;
            heartbeatCount_Timeout = 0;
            if (heartbeatThread == null)
            {
                heartbeatThread = new Thread(StartHeartBeat);
                heartbeatThread.Start();
            }
        }

        /// <summary>
        /// Loops until aborted: it sleeps for TcpUtils.HeartbeatInterval and then calls
        /// AddHeartbeat. Any other exception is swallowed, so one failed heartbeat does not end the
        /// thread.
        /// </summary>
        private void StartHeartBeat()
        {
            while(true){
                try
                {
                    Thread.Sleep(TcpUtils.HeartbeatInterval);
                    AddHeartbeat();
                }
                catch (System.Threading.ThreadAbortException)
                {
                    break;
                }
                catch { }
            }
        }
        /// <summary>
        /// Queues one xintiao message and wakes the connection thread. While connected, the message
        /// is inserted at messageSendIndex so it goes out before any still-unsent entries. After
        /// leaving the lock it bumps heartbeatCount and arms the reply timer. While disconnected it
        /// arms ReconnectCountDown instead. For example, with 5 entries and messageSendIndex 3, the
        /// heartbeat lands at index 3, old entries 3 and 4 move to 4 and 5, and Count + 1 = 6 goes
        /// to CreateMessage.
        /// </summary>
        private void AddHeartbeat()
        {
            bool add = false;
            lock (_locker)
            {
                if (_clientSocket != null && _clientSocket.Connected)
                {
                    if (messageSendIndex <= messageOutList.Count)
                    {
                        messageOutList.Insert(messageSendIndex, MessageStatus.CreateMessage(
                            new
                            {
                                op = "xintiao",
                                messageid = heartbeatCount,
                            },
                            messageOutList.Count+1));
                        heartbeatReplyTime = 2000;
                    }
                    else 
                    {
                        messageOutList.Add(MessageStatus.CreateMessage(new
                            {
                                op = "xintiao",
                                messageid = heartbeatCount,
                            },
                            messageOutList.Count + 1));
                        heartbeatReplyTime = 1000;
                    }
                    add = true;
                }
                // The pulse is sent even when nothing was queued, which also wakes the drain loop
                // so it can see that IsConnected has turned false and leave.
                Monitor.PulseAll(_locker);
            }
            if (add)
            {
                heartbeatCount++;
                // The window is passed as both due time and period;
                // CountdownTick_HeartbeatResponse disables the timer as its first step.
                Countdown_HeartbeatReply.Change(heartbeatReplyTime, heartbeatReplyTime);
            }
            if (_clientSocket == null || !_clientSocket.Connected)
            {
                // A due time of 0 makes Reconnect_Tick run at once, so while the socket is down
                // every heartbeat also triggers a reconnect.
                ReconnectCountDown.Change(0, _reconnectInterval);
            }
        }
        /// <summary>
        /// Runs when no fresh xintiao reply arrived within the window. Below 1000 misses it queues
        /// another heartbeat, which re-arms the timer, so a silent peer produces a chain of
        /// heartbeats one window apart; if only this chain ran with the 2000 ms window, the limit
        /// would come after about 2000 seconds. At the limit it closes everything, waits for the
        /// old connection thread to end, starts a new one and fires the reconnect timer at once.
        /// </summary>
        private void CountdownTick_HeartbeatResponse(object sender)
        {
            Countdown_HeartbeatReply.Change(Timeout.Infinite, Timeout.Infinite);
            heartbeatCount_NoReply++;
            if (heartbeatCount_NoReply < 1000)
            {
                try
                {
                    AddHeartbeat();
                }
                catch { }

            }
            else
            {
                // The counters are cleared before teardown so the new connection starts from zero.
                heartbeatCount_NoReply = 0;
                heartbeatCount_Timeout = 0;
                CloseConnection();
                if (_connectThread != null)
                {
                    // Join waits for the aborted connection thread to finish, so
                    // ConnectionThreadIsAlive reads false and initConnection below starts a new
                    // thread instead of keeping the dying one.
                    _connectThread.Join();
                }
                initConnection();
                // initConnection also calls initHeartBeat, which restarts the heartbeat thread
                // that stopHeartBeat inside CloseConnection aborted.
                ReconnectCountDown.Change(0, _reconnectInterval);
            }
        }

        /// <summary>
        /// Abort ends StartHeartBeat through its ThreadAbortException handler. Clearing the field
        /// lets initHeartBeat start a new thread, and heartbeatCount restarts at 0, so heartbeat
        /// ids begin again from 0.
        /// </summary>
        private void stopHeartBeat()
        {
            if (heartbeatThread != null)
            {
                heartbeatThread.Abort();
                heartbeatThread = null;
            }
            heartbeatCount = 0;
            xintiaoNeeded = false;
        }
        #endregion
        /// <summary>
        /// Can be called repeatedly: a live connection thread is kept, and the heartbeat thread
        /// starts only if none is recorded, although the reply counters are reset each time.
        /// </summary>
        internal void initConnection()
        {
            Globals.ThisAddIn.log("Start connection thread", Config.LogLevel.DEBUG);
            if (!ConnectionThreadIsAlive)
            {
                retryCount = 0;
                _connectThread = new Thread(StartConnect);
                _connectThread.Start();
            }
            initHeartBeat();
        }
        /// <summary>
        /// Sends op connectserver; with async set to true the send runs on a background thread and
        /// the caller cannot see whether it succeeded. Incoming messages with op connectserver are
        /// handled in ProcessRemote.
        /// </summary>
        public void initConnection_Remote(bool async)
        {
            WSSend(new
            {
                op = "connectserver",
                addin = "addin",
            },async);
        }
        /// <summary>
        /// The two import threads are stopped in separate try blocks, so a failure in stopping one
        /// still lets the other stop. Passing sending as false skips the disconnectserver message.
        /// </summary>
        public void CloseConnection_Remote(bool sending = true)
        {
            try
            {
                Rain.ProblemImport.ImportLog.StopDataThread();
            }
            catch { }
            try
            {
                Rain.ProblemImport.ImportLog.StopLogThread();
            }
            catch { }
            if(sending)
                WSSend(new
                {
                    op = "disconnectserver",
                    addin = "addin",
                }, true);
        }
        /// <summary>
        /// Tears down in a fixed order: notify the peer and abort the connection thread, reset
        /// retryCount, stop the heartbeat thread, close the socket, then abort the receive thread.
        /// The closeconnection message is attempted only while the connection thread is alive, and
        /// it goes out on a background thread.
        /// </summary>
        public void CloseConnection()
        {
            if (ConnectionThreadIsAlive)
            {
                WSSend(new
                {
                    op = "closeconnection",
                    addin = "addin",
                },true);
                // Abort raises ThreadAbortException wherever StartConnect currently is, including
                // inside either Monitor.Wait, and ends that thread.
                _connectThread.Abort();
            }
            retryCount = 0;
            stopHeartBeat();
            CloseSocket();
            if (_receiveThread != null && _receiveThread.IsAlive) {
                _receiveThread.Abort();
                _receiveThread = null;
            }
        }

        /// <summary>
        /// Reentrancy guard: a CloseSocket call made while another is in progress returns at once
        /// rather than closing the same socket again.
        /// </summary>
        private bool _closingSocket = false;
        /// <summary>
        /// Hands the socket to Rain.Data.Utils.AbortThread first, then shuts it down and closes it.
        /// Shutdown runs only while Connected, because Socket.Shutdown throws on a socket that is
        /// not connected. The finally clears the guard even when Close throws, though _clientSocket
        /// then stays set.
        /// </summary>
        private void CloseSocket() {
            if (_closingSocket) {
                return;
            }
            _closingSocket = true;
            try {
                //Close Socket
                if (_clientSocket != null) {
                    Rain.Data.Utils.AbortThread(_clientSocket);
                    if (_clientSocket.Connected) {
                        _clientSocket.Shutdown(SocketShutdown.Both);
                    }
                    _clientSocket.Close();
                    _clientSocket = null;
                }
            }
            finally {
                _closingSocket = false;
            }
        }

        /// <summary>
        /// The reconnect timer is disarmed and its reference dropped before CloseConnection runs;
        /// an exception from Change is swallowed so that teardown still proceeds.
        /// </summary>
        public void Dispose()
        {
            try{
                if (ReconnectCountDown != null)
                {
                    ReconnectCountDown.Change(Timeout.Infinite, Timeout.Infinite);
                    ReconnectCountDown = null;
                }
            }
            catch { }
            CloseConnection();
        }

		#region Start connection Thread
		/// <summary>
		/// connection thread将会反复尝试连接，直到retryCount >= MAX_RETRY
		/// if retryCount >= MAX_RETRY，这个线程等待_retryLocker
		/// </summary>
		/// 
		public void StartConnect()
        {
            // There is no exit path of its own; CloseConnection ends the thread with Thread.Abort.
            while (true)
            {
                lock (_retryLocker)
                {
                    // One round allows up to MAX_RETRY attempts. A completed handshake resets
                    // retryCount to 0, so when that connection later drops the round continues
                    // with a full budget; for example, a connection lost after one success starts
                    // again at attempt 1 of 3.
                    while (retryCount < MAX_RETRY)
                    {
                        retryCount++;
                        try
                        {
                            Globals.ThisAddIn.log("Try connect to RainClassroom", Config.LogLevel.DEBUG);
                            // Connect may kill and restart the helper process, and its exceptions
                            // land in the catch below, where they count as one used attempt.
                            // IsConnected is also checked, so the handshake is sent only while
                            // _clientSocket is set and connected.
                            if(Connect()&&IsConnected){
                                Globals.ThisAddIn.log("Connect RainClassroom succeeded", Config.LogLevel.INFO);
                                Globals.ThisAddIn.CustomLogo();

                                Globals.ThisAddIn.log("Send hello to RainClassroom", Config.LogLevel.DEBUG);
                                // Four handshake shapes, chosen from current state. An active
                                // lesson with a presentation adds presentation, slideidx and
                                // slideid. An active lesson without one drops those three fields.
                                // A logged-in user without a lesson sends user and avatar but no
                                // lesson. Otherwise only mode, baseline and lang go out. User and
                                // lesson are serialized to JSON strings and embedded as string
                                // fields, the form that the helloexe handler in ProcessRemote
                                // reads back.
                                if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID > 0)
                                {
                                    if (Globals.ThisAddIn.ActivePres != null && Globals.ThisAddIn.ActivePres.PresentationID != null && Globals.ThisAddIn.ActivePres.PresentationID > 0)
                                    {
                                        int currentSlideID = 0;
                                        try
                                        {
                                            // CurrentSlideIndex is 1-based while Slides is indexed
                                            // from 0, hence the - 1; if the lookup fails, slideid
                                            // is sent as 0.
                                            currentSlideID = (int)Globals.ThisAddIn.ActivePres.Slides[Globals.ThisAddIn.CurrentSlideIndex-1].SlideID;
                                        }
                                        catch { }
                                        //send hello with presentation
                                        Send(JsonConvert.SerializeObject(
                                            new
                                            {
                                                op = "helloexe",
                                                addin = "addin",
                                                mode = Globals.ThisAddIn.BluetoothLogin ? "Bluetooth" : "WS",
                                                user = JsonConvert.SerializeObject(Globals.ThisAddIn.ActiveUser),
                                                avatarfile = RainRibbon.GetAvaterPath(),
                                                baseline = "1.3",
                                                lesson = JsonConvert.SerializeObject(Globals.ThisAddIn.ActiveLesson as RainLesson),
                                                presentation = Globals.ThisAddIn.ActivePres.PresentationID,
                                                slideidx = Globals.ThisAddIn.CurrentSlideIndex,
                                                slideid = currentSlideID,
                                                lang = ResourcesManager.CurrentUsedCultureName
                                            }
                                            ), true);
                                    }
                                    else
                                    {
                                        //send hello without presentation
                                        Send(JsonConvert.SerializeObject(
                                            new
                                            {
                                                op = "helloexe",
                                                addin = "addin",
                                                mode = Globals.ThisAddIn.BluetoothLogin ? "Bluetooth" : "WS",
                                                user = JsonConvert.SerializeObject(Globals.ThisAddIn.ActiveUser),
                                                avatarfile = RainRibbon.GetAvaterPath(),
                                                baseline = "1.3",
                                                lesson = JsonConvert.SerializeObject(Globals.ThisAddIn.ActiveLesson as RainLesson),
                                                lang = ResourcesManager.CurrentUsedCultureName
                                            }
                                            ), true);
                                    }
                                }
                                else if (Globals.ThisAddIn.IsLogin)
                                {
                                    //send hello with user
                                    Send(JsonConvert.SerializeObject(
                                        new
                                        {
                                            op="helloexe",
                                            addin = "addin",
                                            mode = Globals.ThisAddIn.BluetoothLogin ? "Bluetooth" : "WS",
                                            user = JsonConvert.SerializeObject(Globals.ThisAddIn.ActiveUser),
                                            avatarfile = RainRibbon.GetAvaterPath(),
                                            baseline = "1.3",
                                            lang = ResourcesManager.CurrentUsedCultureName
                                        }
                                        ), true);
                                }
                                else
                                {
                                    //send hello without user
                                    Send(JsonConvert.SerializeObject(
                                        new
                                        {
                                            op = "helloexe",
                                            addin = "addin",
                                            mode = Globals.ThisAddIn.BluetoothLogin ? "Bluetooth" : "WS",
                                            baseline = "1.3",
                                            lang = ResourcesManager.CurrentUsedCultureName
                                        }
                                        ), true);
                                    // Only the anonymous handshake can be followed by
                                    // connectserver, and only while the login dialog is visible;
                                    // it is sent synchronously on this thread.
                                    if (Globals.ThisAddIn.LoginDialog != null && Globals.ThisAddIn.LoginDialog.IsShow)
                                    {
                                        initConnection_Remote(false);
                                    }
                                }
                                // This sits inside the success branch, so only a completed
                                // handshake resets the round.
                                retryCount = 0;
                            }
                        }
                        catch (ThreadAbortException abort)
                        {
                            // Abort is let through so that CloseConnection can end the thread; any
                            // other failure is logged and costs one attempt.
                            throw abort;
                        }
                        catch (Exception e)
                        {
                            Globals.ThisAddIn.log("Connect or send hello to RainClassroom failed: " + e.ToString(), Config.LogLevel.INFO);
                        }
                        // The send phase runs only while connected. After a failed attempt
                        // IsConnected is false, the loop body is skipped, and the next attempt
                        // begins without any added wait here.
                        lock (_locker)
                        {//locker for send data
                            while (IsConnected)
                            { //while connected
                                // An exception from the sends below skips the Wait and goes
                                // straight back to the IsConnected check.
                                try
                                {
                                    // Sends queued entries in order, starting at messageSendIndex.
                                    // A false result from Send leaves the index on the failed
                                    // entry until the next wake-up.
                                    while (messageSendIndex < messageOutList.Count)
                                    {
                                        if (Send(JsonConvert.SerializeObject(messageOutList[messageSendIndex].Msg, Formatting.None), false))
                                        {
                                            messageSendIndex++;
                                        }
                                        else
                                            break;
                                    }
                                    // If the socket dropped while the queue was draining, the loop
                                    // leaves at once instead of trying a direct heartbeat.
                                    if (!IsConnected)
                                        break;
                                    if (xintiaoNeeded)
                                    {
                                        // While a lesson is active, the direct heartbeat also
                                        // carries lessonid.
                                        if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID>0)
                                        {
                                            if(Send(JsonConvert.SerializeObject(new{
                                                op = "xintiao",
                                                lessonid = Globals.ThisAddIn.ActiveLesson.ID,
                                                messageid = heartbeatCount,
                                            }, Formatting.None),true)){
                                                heartbeatCount++;
                                                xintiaoNeeded = false;
                                            }
                                            else
                                                break;
                                        }
                                        else
                                        {
                                            if (Send(JsonConvert.SerializeObject(new
                                            {
                                                op = "xintiao",
                                                messageid = heartbeatCount,
                                            }, Formatting.None),true))
                                            {
                                                heartbeatCount++;
                                                xintiaoNeeded = false;
                                            }
                                            else
                                                break;
                                        }
                                    }
                                }
                                catch { continue; }
                                // The Wait has no timeout, so queued messages go out only after a
                                // PulseAll from AddHeartbeat or WSSendQ; the periodic heartbeat
                                // pulse is also what lets this loop notice a dropped socket.
                                Monitor.Wait(_locker); //no data send, then release _locker and wait until notify
                            }
                        }
                    }
                    // Reached after MAX_RETRY attempts without a lasting connection.
                    Globals.ThisAddIn.log("Connect RainClassroom failed", Config.LogLevel.INFO);
                    // The timer is armed before parking. Monitor.Wait releases _retryLocker, which
                    // is what lets Reconnect's TryEnter succeed, reset retryCount and pulse this
                    // thread into a new round.
                    ReconnectCountDown.Change(_reconnectInterval, _reconnectInterval);
                    Monitor.Wait(_retryLocker); //wait until notify()
                }
            }
        }
        #endregion

        #region Connect & Disconnect RainClassroom

        /// <summary>
        /// Socket.Connected reflects the state after the most recent send or receive, so it can
        /// stay true for a while after the peer has gone, until an I/O call fails.
        /// </summary>
        internal bool IsConnected
        {
            get
            { return _clientSocket != null && _clientSocket.Connected; }
        }

        /// <summary>
        /// Does not block: while the connection thread holds _retryLocker, which it does during
        /// connecting and the whole connected phase, the call does nothing. It takes effect only
        /// while that thread is parked in Monitor.Wait(_retryLocker).
        /// </summary>
        public void Reconnect()
        {
            if (Monitor.TryEnter(_retryLocker))
            {
                try
                {
                    retryCount = 0;
                    Monitor.PulseAll(_retryLocker); //notify connection thread
                }
                finally
                {
                    Monitor.Exit(_retryLocker);
                }
            }
        }

        /// <summary>
        /// Goes through Globals.ThisAddIn.RainMessager rather than this instance, asynchronously
        /// and with show set to false.
        /// </summary>
        internal void ReconnectRemote()
        {
            Globals.ThisAddIn.RainMessager.WSSend(new {op = "reconnect", addin="addin", show = false, }, true);
        }
        #endregion
        //send the indentify of sent data
        private Dictionary<String, string> _SendStringHash = new Dictionary<string, string>();
        /// <summary>
        /// Byte answers keyed by msgid. ReceiveMessage stores write2file payloads here when no
        /// token is registered for the id, and SendQsync polls for them and removes them.
        /// </summary>
        private Dictionary<String, byte[]> _SendDataHash = new Dictionary<string, byte[]>();
        /// <summary>
        /// Raw incoming messages keyed by their integer addinmsgid. ProcessRemote stores them and
        /// WSSendWait reads them, and an entry is not removed once it has been read.
        /// </summary>
        private Dictionary<Int32, string> _localSendWaitResponses = new Dictionary<int, string>();

        /// <summary>
        /// Sends data and, if that succeeded, polls every 100 ms until ProcessRemote has stored a
        /// message whose addinmsgid equals localMsgID. It returns null when the send fails, an
        /// empty string on timeout, and the whole raw reply otherwise; the default 15000 ms allows
        /// 150 polls. Matching uses only addinmsgid, so the peer must echo localMsgID there.
        /// Because entries are never removed, reusing an id returns the earlier reply at once.
        /// </summary>
        public string WSSendWait(int localMsgID,object data, int timeout = 15000)
        {
            var success = Send(JsonConvert.SerializeObject(data), true);
            string result = null;
            if (success)
            {
                while (timeout > 0 && !_localSendWaitResponses.ContainsKey(localMsgID))
                {
                    Thread.Sleep(100);
                    timeout -= 100;
                }
                if (_localSendWaitResponses.ContainsKey(localMsgID))
                {
                    result = _localSendWaitResponses[localMsgID];
                }
                else
                {
                    result = "";
                }
            }
            return result;
        }

        /// <summary>
        /// With async set to true, the send runs on a new background thread, failures are only
        /// logged, and true is returned at once whatever happens. Otherwise the result of Send is
        /// returned and its exceptions reach the caller.
        /// </summary>
        public bool WSSend(object data, bool async = false)
        {
            if (async)
            {
                new Thread(() =>
                {
                    try
                    {
                        WSSend(data);
                    }
                    catch (Exception e)
                    {
                        Globals.ThisAddIn.log("addin WSSend Failed. " + e.ToString(), Config.LogLevel.FATAL);
                    }
                })
                { IsBackground = true }.Start();
                return true;
            }
            return Send(JsonConvert.SerializeObject(data));
        }

        #region Send & Receive to & from RainClassroom
        
        private object _sendLocker = new object();
        /// <summary>
        /// Writes one message synchronously. The text is split into pieces of at most 512
        /// characters, and each piece is encoded and passed to Socket.Send in order under
        /// _sendLocker, so two Send calls cannot interleave. For a 1200-character message the
        /// pieces are 512, 512 and 176. No length prefix or delimiter is added. It returns false
        /// without sending while disconnected, and exceptions from Socket.Send are not caught here.
        /// </summary>
        private bool Send(string data, bool setHeartBeatForError = true)
        {
            bool ret = false;
            string dataDisplay = null;
            // Log lines show only the first 32 characters plus "..." for messages longer than 40
            // characters; shorter messages are logged whole.
            if (data != null && data.Length > 40)
            {
                dataDisplay = data.Substring(0, 32) + "...";
            }
            else
            {
                dataDisplay = data;
            }
            if (_clientSocket != null && _clientSocket.Connected)
            {
                Globals.ThisAddIn.log("Try send data to RainClassroom: " + dataDisplay, Config.LogLevel.INFO);
                lock (_sendLocker)
                {
                    
                    // The connection is checked again inside the lock because another thread may
                    // have closed the socket while this one waited for _sendLocker.
                    if (_clientSocket != null && _clientSocket.Connected)
                    {
                        Globals.ThisAddIn.log("Sending data to RainClassroom: " + dataDisplay, Config.LogLevel.INFO);
                        List<char> chars = new List<char>(data);
                        var len = chars.Count;
                        int indexStart = 0;
                        while (indexStart != len)
                        {
                            // Chunking counts UTF-16 characters, not bytes, so a 512-character
                            // piece of non-ASCII text encodes to more than 512 bytes.
                            int countToProcess = (chars.Count >= 512 ) ? 512 : chars.Count;
                            var subList = chars.Take(countToProcess).ToList();
                            indexStart += countToProcess;
                            //remaining
                            chars = chars.Skip(countToProcess).ToList();
                            _clientSocket.Send(ENCODING.GetBytes(new string(subList.ToArray())));
                        }
                        ret = true;
                    }
                }
                if (ret)
                {
                    Globals.ThisAddIn.log("Sent to RainClassroom: " + dataDisplay, Config.LogLevel.INFO);
                }
            }
            else
            { //disconnect
                Globals.ThisAddIn.log("Send data to RainClassroom failed for disconnected. " + dataDisplay, Config.LogLevel.ERROR);
            }
            return ret;
        }

        /// <summary>
        /// Resets the outgoing queue and its index together, which keeps messageSendIndex within
        /// the list.
        /// </summary>
        public void ClearData()
        {
            messageSendIndex = 0;
            messageOutList.Clear();
        }

        /// <summary>
        /// Returns immediately. A new thread takes _locker and either inserts cmd at
        /// messageSendIndex when front is true, so it goes out before older unsent entries, or
        /// appends it. While disconnected the command is dropped, but the pulse still wakes the
        /// connection thread.
        /// </summary>
        public void WSSendQ(object cmd, bool front = false)
        {
            new Thread(() =>{
                lock (_locker){//locker for send data
                    if (_clientSocket != null && _clientSocket.Connected)
                    {
                        if (front && messageSendIndex <= messageOutList.Count)
                        {
                            messageOutList.Insert(messageSendIndex, MessageStatus.CreateMessage(cmd, messageOutList.Count+1));
                        }
                        else
                        {
                            messageOutList.Add(MessageStatus.CreateMessage(cmd, messageOutList.Count + 1));
                        }
                    }
                    Monitor.PulseAll(_locker); //no data send, then release _locker and wait until notify
                }
            }).Start();
        }

        /// <summary>
        /// Sends a request carrying a msgid and waits for its string answer. Serialization runs
        /// through invokeControl.Invoke when a control is given, otherwise on the calling thread.
        /// The method polls _SendStringHash every 100 ms, then removes and returns the entry it
        /// finds. Failures come back as a serialized CallRet rather than an exception:
        /// RequestTimeout after timeout ms, NotAcceptable when a Bluetooth link drops or nothing
        /// came back, and ExpectationFailed for exceptions. For example, a failed Send skips
        /// polling and yields NoContent.
        /// </summary>
        private string SendQSync(object data, int timeout, System.Windows.Forms.Control invokeControl = null)
        {   
            string ret = string.Empty;
            try
            {
                string json = string.Empty;
                JObject jcmd = null;

                if (invokeControl != null)
                {
                    invokeControl.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                    {
                        json = JsonConvert.SerializeObject(data);
                        jcmd = JObject.Parse(json);
                    }));
                }
                else
                {
                    json = JsonConvert.SerializeObject(data);
                    jcmd = JObject.Parse(json);
                }
                
                // The key is the msgid string inside the serialized request, so data must carry a
                // msgid field; requests built in this class use NewMsgID and produce keys such as
                // "-1" or "-2".
                string key = (string)jcmd["msgid"];

                bool send = Send(json);
                int time = 0;
                while (send && !_SendStringHash.ContainsKey(key))
                {
                    // Stops waiting early when logged in over Bluetooth but disconnected; the
                    // bluetoothdisconnect case in ProcessRemote clears that flag.
                    if (Globals.ThisAddIn.BluetoothLogin && !Globals.ThisAddIn.BluetoothConnected)
                    {
                        return JsonConvert.SerializeObject(new CallRet(HttpStatusCode.NotAcceptable, "Bluetooth Disconnect"));
                    }
                    Thread.Sleep(100);
                    time += 100;
                    // The timeout counts only the 100 ms sleeps, so 15000 allows 150 checks, and
                    // time spent elsewhere in the loop is not counted.
                    if (time >= timeout)
                    {
                        return JsonConvert.SerializeObject(new CallRet(HttpStatusCode.RequestTimeout, "Timeout"));
                    }
                }
                if (_SendStringHash.ContainsKey(key))
                {
                    ret = _SendStringHash[key];
                    _SendStringHash.Remove(key);
                }
            }
            catch (Exception e)
            {
                return JsonConvert.SerializeObject(new CallRet(HttpStatusCode.ExpectationFailed, "Exeption:" + e.ToString()));
            }
            if (string.IsNullOrEmpty(ret))
            {
                return JsonConvert.SerializeObject(new CallRet(HttpStatusCode.NotAcceptable, "NoContent"));
            }
            return ret;
        }

        /// <summary>
        /// Byte counterpart of SendQSync. It sends, then polls _SendDataHash every 100 ms for up to
        /// 100000 ms, taking and removing the entry. It returns null on a failed send, on timeout
        /// or on any exception.
        /// </summary>
        private byte[] SendQsync(object data)
        {
            byte[] ret = null;
            try
            {
                string json = JsonConvert.SerializeObject(data);

                bool send = Send(json);
                JObject jcmd = JObject.Parse(json);
                string key = (string)jcmd["msgid"];

                int time = 0;
                while (send && !_SendDataHash.ContainsKey(key) && time < 100000)
                {
                    Thread.Sleep(100);
                    time += 100;
                }
                if (_SendDataHash.ContainsKey(key))
                {
                    ret = _SendDataHash[key];
                    _SendDataHash.Remove(key);
                }
            }
            catch { }
            return ret;
        }

        /// <summary>
        /// Posts jsonObj through the peer under url_sub. Bodies over 10 * 1024 bytes of UTF-8 JSON
        /// are written to a temp file, and only its path goes in the request's file field, with
        /// data set to null; smaller bodies travel inline. For example, a 12000-byte body goes by
        /// file and a 3000-byte one goes inline. The reply is copied into a CallRet, and in
        /// Bluetooth mode it is rebuilt from the reply's statuscode, exception and data fields
        /// unless the wait timed out.
        /// </summary>
        public CallRet PostJSON(string url_sub, object jsonObj, int timeout = 100000, int retryTimes = 0, int sleepBeforeRetry = 0, System.Windows.Forms.Control invokeControl = null)
        {
            string tempFileName = string.Empty;

            byte[] array = null;
            if (invokeControl != null)
            {
                invokeControl.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    try
                    {
                        array = ENCODING.GetBytes(JsonConvert.SerializeObject(jsonObj));
                    }
                    catch { }
                }));
            }
            else
            {
                array = ENCODING.GetBytes(JsonConvert.SerializeObject(jsonObj));
            }

            if (array.Length > 10 * 1024)
            {
                tempFileName = Path.GetTempFileName();
                using (FileStream stream = new FileStream(tempFileName, System.IO.FileMode.OpenOrCreate))
                {
                    stream.Write(array, 0, array.Length);
                }
            }
            // timeout goes into the request and also bounds the local wait in SendQSync.
            var cmd = new
            {
                op = "postjson",
                msgid = NewMsgID().ToString(),
                data = string.IsNullOrEmpty(tempFileName) ? jsonObj : null,
                file = tempFileName,
                url = url_sub,
                timeout = timeout
            };
            string result = SendQSync(cmd, timeout, invokeControl);
            CallRet cr = new CallRet();

            // The fields of the reply text are copied onto a fresh CallRet; when SendQSync itself
            // failed, that text is its own serialized CallRet.
            JsonConvert.PopulateObject(result, cr);

            // A timed-out call keeps the CallRet built above. Other Bluetooth replies are reread
            // from statuscode, exception and data, and a non-empty exception takes precedence over
            // data.
            if (Globals.ThisAddIn.BluetoothLogin && cr.StatusCode != HttpStatusCode.RequestTimeout)
            {
                JObject jresult = JObject.Parse(result);
                var statuscode = System.Convert.ToInt32(jresult["statuscode"]);
                var exception = (string)jresult["exception"];
                var response = jresult["data"]; var strRes = response == null ? null : response.ToString();
                if (!string.IsNullOrEmpty(exception))
                {
                    cr = new CallRet((HttpStatusCode)statuscode, new Exception(exception));
                }
                else
                {
                    cr = new CallRet((HttpStatusCode)statuscode, strRes);
                }
            }
            // In Bluetooth mode, a failed call whose url_sub contains end_presentation has its raw
            // reply logged.
            if (Globals.ThisAddIn.BluetoothLogin && !cr.OK && url_sub.Contains("end_presentation")) {
                Globals.ThisAddIn.log(string.Format("EndPresentation return:{0}", result), Config.LogLevel.INFO);
            }
            return cr;
        }

        /// <summary>
        /// The bytes arrive later as a write2file message whose header carries result code 1 and
        /// this request's msgid as a number, and SendQsync picks them up from _SendDataHash.
        /// </summary>
        public byte[] DownloadData(string url)
        {
            var cmd = new
            {
                op = "downloaddata",
                msgid = NewMsgID().ToString(),
                url = url
            };
            return SendQsync(cmd);
        }

        /// <summary>
        /// Starts a download without waiting: the request is written straight to the socket, and
        /// token is recorded under the msgid in _SendStringHash. When ReceiveMessage later gets
        /// write2file data for that id, it calls Utils.DownloadCompletedNotify with the payload and
        /// token and removes the entry. Any exception, including one from a null socket, is
        /// swallowed.
        /// </summary>
        public void DownloadData(string url, string token)
        {
            try
            {
                string json = JsonConvert.SerializeObject(new
                {
                    op = "downloaddata",
                    msgid = NewMsgID().ToString(),
                    url = url
                });

                byte[] data = ENCODING.GetBytes(json);
                int size = data.Length;
                // Written directly rather than through Send, so this write does not take
                // _sendLocker and is not split into 512-character pieces.
                _clientSocket.Send(data);

                JObject jcmd = JObject.Parse(json);
                string jsonObj = (string)jcmd["msgid"];

                _SendStringHash[jsonObj] = token;
            }
            catch { }
        }

        /// <summary>
        /// String counterpart with a fixed 100000 ms wait; the result is the peer's data text, or a
        /// serialized CallRet on failure.
        /// </summary>
        public string DownloadString(string url)
        {
            var cmd = new
            {
                op = "downloadstring",
                msgid = NewMsgID().ToString(),
                url = url
            };
            return SendQSync(cmd, 100000);
        }

        /// <summary>
        /// Uses the same request shape and reply handling as PostJSON, without the temp-file path
        /// and with a 15-second default wait.
        /// </summary>
        public CallRet GetJSON(string url_sub, int timeout = 15 * 1000, int retryTimes = 0, int sleepBeforeRetry = 0)
        {
            CallRet cr = new CallRet();
            var cmd = new
            {
                op = "getjson",
                msgid = NewMsgID().ToString(),
                url = url_sub,
                timeout = timeout
            };
            string result = SendQSync(cmd, timeout);

            JsonConvert.PopulateObject(result, cr);

            if (Globals.ThisAddIn.BluetoothLogin && cr.StatusCode != HttpStatusCode.RequestTimeout)
            {
                JObject jresult = JObject.Parse(result);
                var statuscode = System.Convert.ToInt32(jresult["statuscode"]);
                var exception = (string)jresult["exception"];
                var response = jresult["data"]; var strRes = response == null ? null : response.ToString();
                if (!string.IsNullOrEmpty(exception))
                {
                    cr = new CallRet((HttpStatusCode)statuscode, new Exception(exception));
                }
                else
                {
                    cr = new CallRet((HttpStatusCode)statuscode, strRes);
                }
                return cr;
            }
            return cr;
        }

        /// <summary>
        /// Cached upload token shared by all instances; GetRainToken fills and refreshes it.
        /// </summary>
        static string _token = null;
        /// <summary>
        /// Time at which the cached token was fetched. Its initial value lies far in the past, so
        /// the first age check exceeds the limit.
        /// </summary>
        static DateTime _startTime = new DateTime(2016, 1, 1);
        /// <summary>
        /// Uploads localFile by sending op putqiniu with upToken and waiting up to 100000 ms. A
        /// non-empty reply is appended to Config.QINIU_BUCKET_URL; in Bluetooth mode only the
        /// reply's data field is appended, and empty data retries with the same token. An empty
        /// reply renews the token with GetRainToken(true) before retrying. Each retry lowers
        /// retryTimes, so the default of 1 allows two attempts. Exceptions, including the one
        /// rethrown after showing its message, end in the outer catch, which returns null.
        /// </summary>
        public string PutFileWithoutKey(string upToken, string localFile, bool showMessage = false, int retryTimes = 1)
        {
            try
            {
                var cmd = new
                {
                    op = "putqiniu",
                    msgid = NewMsgID().ToString(),
                    token = upToken,
                    file = localFile
                };
                string result = SendQSync(cmd, 100000);
                if (!string.IsNullOrEmpty(result))
                {
                    if (Globals.ThisAddIn.BluetoothLogin)
                    {
                        JObject jresult = JObject.Parse(result);
                        string strRes = jresult["data"].ToString();
                        if (!string.IsNullOrEmpty(strRes))
                        {
                            return Config.QINIU_BUCKET_URL + strRes;
                        }
                        if (retryTimes > 0)
                        {
                            return PutFileWithoutKey(upToken, localFile, showMessage, retryTimes - 1);
                        }
                        return null;
                    }
                    // Outside Bluetooth mode, the whole reply text is appended to the bucket URL.
                    return Config.QINIU_BUCKET_URL + result;
                }
                if (retryTimes > 0)
                {
                    try
                    {
                        upToken = GetRainToken(true);
                    }
                    catch (Exception e)
                    {
                        if (showMessage)
                        {
                            Globals.ThisAddIn.ShowMessage(e.Message);
                        }
                        throw e;
                    }
                    return PutFileWithoutKey(upToken, localFile, showMessage, retryTimes - 1);
                }
                return null;
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Returns the cached token unless it is empty, forceRenew is set, or it is older than 3300
        /// seconds. The request asks for a 3600-second expiry, so a cached token is handed out only
        /// up to 300 seconds before that would pass. For example, a token fetched 3000 seconds ago
        /// is reused, and one fetched 3400 seconds ago is renewed. On success the token and its
        /// fetch time are stored; when the reply lacks Token or the call failed, the cache is
        /// cleared and an Exception with a message is thrown.
        /// </summary>
        public string GetRainToken(bool forceRenew = false)
        {
            DateTime now = DateTime.Now;
            TimeSpan span = now.Subtract(_startTime);
            // | is the non-short-circuit OR, so both operands are evaluated; the result is the
            // same as with ||.
            if (string.IsNullOrWhiteSpace(_token) | forceRenew || span.TotalSeconds > 3300)
            {
                var callRetObj = new
                {
                    bucket = Conf.Config.BUCKET,
                    expire = 3600, // seconds
                    userid = Globals.ThisAddIn.ActiveUser.UserID,
                    userauth = Globals.ThisAddIn.ActiveUser.Auth,
                    version = "1.3",
                    language = ResourcesManager.CurrentUsedCultureName,
                    withdubbed = "true"
                };
                CallRet callRet = null;
                // The request goes through PostJSON, so it travels via the helper process and
                // waits up to PostJSON's default of 100000 ms.
                callRet = PostJSON("/api/get_qiniu_token", callRetObj);
                if (callRet.OK)
                {
                    try
                    {
                        var ret = JObject.Parse(callRet.Response);
                        JToken msg;
                        if (ret.TryGetValue("Token", out msg))
                        {
                            _token = msg.ToString();
                            _startTime = System.DateTime.Now;
                            return _token;
                        }//get Token
                        _token = null;
                        // Without a Token field, the reply is read as a RainRet and its Msg
                        // becomes the exception text, which the catch below wraps once more.
                        RainRet rainRet = new RainRet();
                        JsonConvert.PopulateObject(callRet.Response, rainRet);
                        throw new Exception(rainRet.Msg);
                    }//check get Token
                    catch (ThreadAbortException)
                    {
                        throw;
                    }
                    catch (Exception e)//fail to get Token
                    {
                        _token = null;
                        throw new Exception(e.Message);
                    }
                }//token success
                else
                {
                    _token = null;
                    throw new Exception(RainData.Properties.Resources.String_UPLOAD_ERRORMSG_UPLOADFAILED);
                }
            }
            else
            {
                return _token;
            }
        }
        #endregion


        /// <summary>
        /// Runs until a read fails, an empty message arrives on a dropped socket, or the thread is
        /// aborted. Each non-empty message is parsed: write2file messages are resolved against the
        /// file they name, and everything else goes to ProcessRemote on its own thread. A failed
        /// read closes the socket and arms ReconnectCountDown for _reconnectInterval.
        /// </summary>
        private void ReceiveMessage()
        {
            while (true)
            {
                if (_clientSocket != null)
                {
                    if (_clientSocket.Connected)
                    {
                        string message = null;
                        try
                        {
                            // An exception from the read is taken as a broken connection; a null
                            // or empty result is handled further down.
                            message = Rain.Data.Utils.ReceiveData(_clientSocket);
                        }
                        catch (ThreadAbortException)
                        {
                            break;
                        }
                        catch (Exception e)
                        {
                            Globals.ThisAddIn.log("Receive data from RainClassroom failed. " + e.ToString(), Config.LogLevel.INFO);

                            // The socket is closed before the timer is armed, so IsConnected turns
                            // false for the connection thread and for AddHeartbeat.
                            CloseSocket();
                            ReconnectCountDown.Change(_reconnectInterval, _reconnectInterval);
                            break;
                        }

                        if (message != null && message.Length > 40)
                        {
                            Globals.ThisAddIn.log("Receive data from RainClassroom: " + message.Substring(0, 32) + "...", Config.LogLevel.INFO);
                        }
                        else
                        {
                            Globals.ThisAddIn.log("Receive data from RainClassroom: " + message, Config.LogLevel.INFO);
                        }
                        // An empty result is ignored while the socket still reports Connected.
                        // Otherwise the thread arms ReconnectCountDown and ends, and the next
                        // successful connection starts a new receive thread.
                        if (string.IsNullOrEmpty(message))
                        {
                            if (_clientSocket != null)
                            {
                                if (_clientSocket.Connected)
                                {
                                    continue;
                                }
                            }
                            ReconnectCountDown.Change(_reconnectInterval, _reconnectInterval);
                            break;
                        }
                        _lastReceiveTime = DateTime.UtcNow;
                        int messageID = -1;
                        int resultCode = -1;
                        // Every message must parse as a JSON object, and op decides the routing;
                        // ProcessRemote receives the original text, not the parsed object.
                        JObject cmd = JObject.Parse(message);
                        
                        List<byte> dataByte = null;
                        // For write2file the JSON only names a file, and the real content is that
                        // file's bytes, which must begin with the fixed 8-byte marker headFlag.
                        // The layout read here is the marker at 0-7, an Int32 result code at 8-11,
                        // an id at 12-15 and the payload from 16 onward. A missing file, a short
                        // file or a wrong marker leaves resultCode at -1, and the message then
                        // goes to ProcessRemote.
                        if (((string)cmd["op"]).ToString() == "write2file")
                        {
                            try
                            {
                                using (var stream = new FileStream(((string)cmd["path"]).ToString(), System.IO.FileMode.Open))
                                {
                                    byte[] bytes = new byte[stream.Length];
                                    stream.Read(bytes, 0, bytes.Length);
                                    dataByte = new List<byte>(bytes);
                                }
                                byte[] headFlag = new byte[] { 0xff, 0xcf, 0xfa, 0xbf, 0xf6, 0xaf, 0xfe, 0xff };
                                byte[] nowFlag = dataByte.GetRange(0, 8).ToArray();
                                bool isDataFlag = true;
                                for (int i = 0; i < nowFlag.Length; i++)
                                {
                                    if (nowFlag[i] != headFlag[i])
                                    {
                                        isDataFlag = false;
                                        break;
                                    }
                                }
                                if (isDataFlag)
                                {
                                    // BitConverter reads the field in the machine's byte order.
                                    resultCode = BitConverter.ToInt32(dataByte.GetRange(8, 4).ToArray(), 0);
                                    if (resultCode == 1)
                                    {
                                        // For result code 1, the id field is the numeric msgid of
                                        // the request, compared as text against the keys built
                                        // from NewMsgID, so an id of -4 matches the key "-4".
                                        messageID = BitConverter.ToInt32(dataByte.GetRange(12, 4).ToArray(), 0);
                                    }
                                }
                            }
                            catch { }
                        }
                        // Code 1 carries downloaded bytes: everything after the 16-byte header is
                        // the payload, so a 1040-byte file yields 1024 bytes. A registered token
                        // means DownloadData(url, token) started the download and is notified;
                        // otherwise the bytes are parked for SendQsync.
                        if (resultCode == 1)
                        {
                            try
                            {
                                string Identy = messageID.ToString();
                                byte[] really_data = dataByte.GetRange(16, dataByte.Count - 16).ToArray();
                                if (_SendStringHash.ContainsKey(Identy))
                                {
                                    Utils.DownloadCompletedNotify(really_data, _SendStringHash[Identy]);
                                    _SendStringHash.Remove(Identy);
                                }
                                else
                                {
                                    _SendDataHash[Identy] = really_data;
                                }
                            }
                            catch { }
                        }
                        else if (resultCode == 2)
                        {
                            // Code 2 passes the whole file, header included, because GetFileData
                            // reads its fields at absolute offsets.
                            List<byte> list = new List<byte>(dataByte);
                            GetFileData(list);
                        }
                        else
                        {
                            string str = message;
                            // One thread per message means handlers can overlap and finish in any
                            // order.
                            Thread thread = new Thread(ProcessRemote);
                            thread.Start(str);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Parses a Bluetooth login record that follows the 12-byte marker and code: user ID at
        /// 12-15, name length N at 16-19, N bytes of URL-encoded UTF-8 name from 20, image length M
        /// at 20+N, then M image bytes. If Bluetooth login is active for the same user and no
        /// Bluetooth dialog is showing, it only sends loginconfirm. During a slide show nothing is
        /// shown. Otherwise the user goes to the visible Bluetooth dialog, or a new dialog is
        /// created and shown on the UI thread.
        /// </summary>
        private void GetFileData(List<byte> byteList)
        {
            bool isForm = true;
            if (byteList == null || byteList.Count < 16)
            {
                return;
            }
            byte[] dataByte = byteList.GetRange(12, 4).ToArray();
            int userID = BitConverter.ToInt32(dataByte, 0);
            if (Globals.ThisAddIn.BluetoothLogin && Globals.ThisAddIn.ActiveUser != null && userID == Globals.ThisAddIn.ActiveUser.UserID && (Globals.ThisAddIn.BluetoothLoginDialog == null || !Globals.ThisAddIn.BluetoothLoginDialog.IsShow))
            {
                Globals.ThisAddIn.RainMessager.WSSend(new
                {
                    op = "loginconfirm",
                    userid = userID,
                }, true);
                isForm = false;
            }
            if (Globals.ThisAddIn.IsSlideShow || (!isForm))
            {
                return;
            }
            // The record must hold both length fields after the user ID, 16 + 4 + 4 = 24 bytes,
            // before either length can be read.
            if (byteList.Count < 24)
            {
                return;
            }
            dataByte = byteList.GetRange(16, 4).ToArray();
            int nameLen = BitConverter.ToInt32(dataByte, 0);
            // The name may use at most what remains after the fixed 24 bytes, so a 130-byte record
            // accepts a name length of up to 106.
            if (nameLen < 0 || nameLen > byteList.Count - 24)
            {
                return;
            }
            dataByte = byteList.GetRange(20, nameLen).ToArray();
            string byteStr = ENCODING.GetString(dataByte);
            dataByte = byteList.GetRange(20 + nameLen, 4).ToArray();
            int imageLen = BitConverter.ToInt32(dataByte, 0);
            // The image length is limited the same way. With 130 bytes and a name length of 6, the
            // image length field sits at 26-29, the limit is 100, and an image of that size ends
            // exactly at the end of the record.
            if (imageLen < 0 || imageLen > byteList.Count - 24 - nameLen)
            {
                return;
            }
            dataByte = byteList.GetRange(20 + nameLen + 4, imageLen).ToArray();
            BluetoothUser user = new BluetoothUser
            {
                UserID = userID,
                UserName = HttpUtility.UrlDecode(byteStr),
                UserHead = dataByte,
            };
            // A hidden dialog is created if none exists yet, so the IsShow check below has an
            // object to read.
            if (Globals.ThisAddIn.BluetoothLoginDialog == null)
            {
                Globals.ThisAddIn.BluetoothLoginDialog = new BluetoothLoginForm(false);
            }
            if (Globals.ThisAddIn.BluetoothLoginDialog.IsShow)
            {
                Globals.ThisAddIn.BluetoothLoginDialog.SetConnectUser(user);
            }
            else
            {
                // When the dialog is not visible, it is replaced by a new one built with the
                // current BluetoothLogin flag, on the UI thread through Dispatcher.Invoke, with
                // HasForm set while it is created and shown.
                Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                {
                    Globals.ThisAddIn.HasForm = true;
                    Globals.ThisAddIn.BluetoothLoginDialog = new BluetoothLoginForm(Globals.ThisAddIn.BluetoothLogin);
                    Globals.ThisAddIn.BluetoothLoginDialog.TopMost = true;
                    Globals.ThisAddIn.BluetoothLoginDialog.Show();
                    Globals.ThisAddIn.BluetoothLoginDialog.SetConnectUser(user);
                    Globals.ThisAddIn.HasForm = false;
                }));
            }
        }
        /// <summary>
        /// Dispatches one incoming message by its op field. Unknown ops are ignored, and the outer
        /// catch drops any message that fails to parse or lacks a field that a handler casts.
        /// Handlers that touch PowerPoint, ribbon or dialog objects mostly marshal onto the UI
        /// thread with Dispatcher.Invoke, which blocks this worker thread until they finish.
        /// </summary>
        public void ProcessRemote(object cmd)
        {
            try
            {
                JObject jcmd = JObject.Parse(cmd as string);
                // A message with an integer addinmsgid is treated as a reply for WSSendWait. The
                // first message for an id is stored and not dispatched, while a repeat of an id
                // already stored falls through to the op switch.
                if ((jcmd["addinmsgid"] != null) && (jcmd["addinmsgid"].Type == JTokenType.Integer))
                {
                    try
                    {
                        var msgID = (int)jcmd["addinmsgid"];
                        if (!_localSendWaitResponses.ContainsKey(msgID))
                        {
                            _localSendWaitResponses[msgID] = cmd as string;
                            return;
                        }
                    }
                    catch { }
                }
                string op = (string)jcmd["op"];
                switch (op)
                {
                    // Handshake from the peer: it may switch the language, sync the user and login
                    // mode, update the avatar and switch the active lesson.
                    case "helloexe":
                        Globals.ThisAddIn.log("Receive hello from RainClassroom", Config.LogLevel.DEBUG);
                        try{
                            Rain.Lesson.RainLesson newLesson = null;
                            if (jcmd["lang"] != null)
                            {
                                try
                                {
                                    string langu = (string)jcmd["lang"];
                                    if (!string.Equals(langu, ResourcesManager.CurrentUsedCultureName))
                                    {
                                        ResourcesManager.ChangeCulture(langu);
                                    }
                                }catch{}
                            }
                            var user = new RainUser();
                            if (jcmd["user"] != null)
                            {
                                // user is a JSON string nested inside the message, matching how
                                // StartConnect serializes ActiveUser into its own helloexe.
                                JsonConvert.PopulateObject((string)jcmd["user"], user,
                                    new JsonSerializerSettings { DateFormatString = "s" });
                            }
                            if (user.IsLogined)
                            {
                                // The local user is updated only when the ID or the auth differs,
                                // so repeated handshakes for the same user leave the UI untouched.
                                if (Globals.ThisAddIn.ActiveUser.UserID != user.UserID || Globals.ThisAddIn.ActiveUser.Auth != user.Auth)
                                {
                                    Globals.ThisAddIn.ActiveUser.update((string)jcmd["user"]);
                                    var bluetooth = false;
                                    // The mode field sets both BluetoothLogin and
                                    // BluetoothConnected; a missing field means non-Bluetooth.
                                    if (jcmd["mode"]!=null && (string)jcmd["mode"] == "Bluetooth")
                                    {
                                        bluetooth = true;
                                    }
                                    Globals.ThisAddIn.BluetoothLogin = bluetooth;
                                    Globals.ThisAddIn.BluetoothConnected = bluetooth;
                                    if ((jcmd["avaterfile"] != null) && (jcmd["avaterfile"].Type == JTokenType.String))
                                    {
                                        UpdateAvater((string)jcmd["avaterfile"]);
                                    }
                                    // On the UI thread, the login dialog is created if none exists
                                    // and the ribbon's login button is refreshed; each step has
                                    // its own try, so a failure in one does not skip the other.
                                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                    {
                                        try
                                        {
                                            if (Globals.ThisAddIn.LoginDialog == null)
                                            {
                                                Globals.ThisAddIn.LoginDialog = new QRLoginForm(Globals.ThisAddIn.BluetoothLogin);
                                            }
                                        }
                                        catch { }
                                        try
                                        {
                                            Globals.Ribbons.RainRibbon.updateLoginBtn(Globals.ThisAddIn.ActiveUser);
                                        }
                                        catch { }
                                    }));
                                }
                            }
                            else
                            {
                                // A handshake whose user is not logged in logs the add-in out if
                                // it still considers itself logged in.
                                if (Globals.ThisAddIn.IsLogin)
                                {
                                    Globals.Ribbons.RainRibbon.LogoutOps();
                                }
                            }

                            if ((jcmd["lesson"] != null))
                            {
                                // A placeholder lesson with ID 0 is filled from the nested JSON
                                // string; if parsing fails it keeps ID 0, which the code below
                                // treats as no lesson.
                                newLesson = new Rain.Lesson.RainLesson("", 0, 0, "", "", "", 0, null);
                                try{
                                    JsonConvert.PopulateObject((string)jcmd["lesson"], newLesson, 
                                    new JsonSerializerSettings { DateFormatString = "s" });
                                }catch { }
                            }

                            //start new lesson
                            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                            {
                                // Decides whether the ribbon's lesson button must switch. When not
                                // logged in, the lesson data is cleared. When there is no valid
                                // new lesson while one is active, it is cleared. When the new
                                // lesson ID differs from the active one, the data is cleared and
                                // ActiveLesson is replaced by a copy built from the new lesson's
                                // fields. The ribbon switches once if any branch fired; an active
                                // lesson 12 receiving lesson 12 changes nothing.
                                try{
                                    bool switchLesson = false;
                                    if (!Globals.ThisAddIn.IsLogin)
                                    {
                                        Globals.ThisAddIn.ClearLessonData();
                                        switchLesson = true;
                                    }
                                    if ((newLesson == null) || (newLesson.ID <= 0))
                                    {
                                        if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID > 0)
                                        {
                                            Globals.ThisAddIn.ClearLessonData();
                                            switchLesson = true;
                                        }
                                    }
                                    else
                                    {
                                        if (Globals.ThisAddIn.ActiveLesson == null || Globals.ThisAddIn.ActiveLesson.ID != newLesson.ID)
                                        {
                                            Globals.ThisAddIn.ClearLessonData();
                                            Globals.ThisAddIn.ActiveLesson = new Rain.Lesson.RainLesson(newLesson.Title, newLesson.ID, newLesson.ClassroomID, newLesson.QRCodeURL, newLesson.InviteCode, newLesson.QRCodeText, newLesson.Clone, newLesson.CloneClassrooms);
                                            switchLesson = true;
                                        }
                                    }
                                    if (switchLesson)
                                    {
                                        Globals.Ribbons.RainRibbon.SwitchLessonBtn();
                                    }
                                }catch{}
                            }));
                        }catch{}
                        break;
                    // Language-only update: the culture changes only when it differs, and failures
                    // are ignored.
                    case "updatelang":
                        {
                            if (jcmd["lang"] != null)
                            {
                                try
                                {
                                    string langu = (string)jcmd["lang"];
                                    if (!string.Equals(langu, ResourcesManager.CurrentUsedCultureName))
                                    {
                                        ResourcesManager.ChangeCulture(langu);
                                    }
                                }
                                catch { }
                            }
                            break;
                        }
                    // Performs the same user sync as the handshake, but leaves the Bluetooth flags
                    // and the login dialog untouched.
                    case "updateuser":
                        {
                            var user = new RainUser();
                            if (jcmd["user"] != null)
                            {
                                JsonConvert.PopulateObject((string)jcmd["user"], user,
                                    new JsonSerializerSettings { DateFormatString = "s" });
                            }
                            if (user.IsLogined)
                            {
                                if (Globals.ThisAddIn.ActiveUser.UserID != user.UserID || Globals.ThisAddIn.ActiveUser.Auth != user.Auth)
                                {
                                    Globals.ThisAddIn.ActiveUser.update((string)jcmd["user"]);
                                    if ((jcmd["avaterfile"] != null) && (jcmd["avaterfile"].Type == JTokenType.String))
                                    {
                                        UpdateAvater((string)jcmd["avaterfile"]);
                                    }
                                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                    {

                                        try
                                        {
                                            Globals.Ribbons.RainRibbon.updateLoginBtn(Globals.ThisAddIn.ActiveUser);
                                        }
                                        catch { }
                                    }));
                                }
                            }
                            else
                            {
                                if (Globals.ThisAddIn.IsLogin)
                                {
                                    Globals.Ribbons.RainRibbon.LogoutOps();
                                }
                            }
                            break;
                        }
                    // Applies only to a logged-in user who has no avatar image yet, and only when
                    // uid matches the active user, so an avatar that is already loaded is not
                    // replaced here.
                    case "updateavatar":
                        {
                            if (Globals.ThisAddIn.IsLogin && Globals.ThisAddIn.ActiveUser.avatarImage == null)
                            {
                                int userID = (int)jcmd["uid"];
                                if (Globals.ThisAddIn.ActiveUser.UserID == userID)
                                {
                                    UpdateAvater((string)jcmd["file"]);
                                }
                            }
                            break;
                        }
                    // A missing conf applies a default RainUserConfig; the settings go to the
                    // active user's PPT_Config_Data.
                    case "updateuserconf":
                        {
                            var userConf = new RainUserConfig();
                            if (jcmd["conf"] != null)
                            {
                                JsonConvert.PopulateObject((string)jcmd["conf"], userConf,
                                    new JsonSerializerSettings { DateFormatString = "s" });
                            }
                            if (Globals.ThisAddIn.ActiveUser != null)
                            {
                                Globals.ThisAddIn.ActiveUser.PPT_Config_Data.SetProperties(userConf);
                            }
                            break;
                        }
                    // Performs the same lesson switch as the handshake, except that login state is
                    // not checked and the ribbon switches inside each branch.
                    case "updatelesson":
                        {
                            Rain.Lesson.RainLesson newLesson = null;
                            if (jcmd["lesson"] != null)
                            {
                                newLesson = new Rain.Lesson.RainLesson("", 0, 0, "", "", "", 0, null);
                                try {
                                    JsonConvert.PopulateObject((string)jcmd["lesson"], newLesson,
                                   new JsonSerializerSettings { DateFormatString = "s" });
                                }catch{}
                            }

                            //start new lesson
                            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                            {
                                try
                                {
                                    if ((newLesson == null) || (newLesson.ID <= 0))
                                    {
                                        if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID > 0)
                                        {
                                            Globals.ThisAddIn.ClearLessonData();
                                            Globals.Ribbons.RainRibbon.SwitchLessonBtn();

                                        }
                                    }
                                    else
                                    {
                                        if (Globals.ThisAddIn.ActiveLesson == null || Globals.ThisAddIn.ActiveLesson.ID != newLesson.ID)
                                        {
                                            Globals.ThisAddIn.ClearLessonData();
                                            Globals.ThisAddIn.ActiveLesson = new Rain.Lesson.RainLesson(newLesson.Title, newLesson.ID, newLesson.ClassroomID, newLesson.QRCodeURL, newLesson.InviteCode, newLesson.QRCodeText, newLesson.Clone, newLesson.CloneClassrooms);
                                            Globals.Ribbons.RainRibbon.SwitchLessonBtn();
                                        }
                                    }
                                }
                                catch { }
                            }));
                            break;
                        }
                    case "lessonresume":
                        {
                            int lessonID = (int)jcmd["lessonid"];
                            if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID == lessonID)
                            {
                                // The lesson resumes only when a positive window width and height
                                // are known.
                                if (Globals.ThisAddIn.wWidth > 0 && Globals.ThisAddIn.wHeight > 0)
                                {
                                    Globals.ThisAddIn.LessonResume();
                                }
                            }
                            break;
                        }
                    // show set to true enables the reconnect controls and false disables them; the
                    // ribbon button is made visible only when a user is logged in.
                    case "reconnect":
                        {
                            bool show = (bool)jcmd["show"];
                            if (show)
                            {
                                Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                {
                                    if (Globals.ThisAddIn.IsLogin)
                                    {
                                        Globals.Ribbons.RainRibbon.Reconnectbutton.Visible = true;
                                        Globals.Ribbons.RainRibbon.Reconnectbutton.Enabled = true;
                                    }
                                    if (Globals.ThisAddIn.LoginDialog != null && Globals.ThisAddIn.LoginDialog.IsShow)
                                    {
                                        Globals.ThisAddIn.LoginDialog.SetReconnectBtnEnabled(true);
                                    }
                                }));
                            }
                            else
                            {
                                Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                {
                                    if (Globals.Ribbons.RainRibbon.Reconnectbutton.Enabled)
                                    {
                                        Globals.Ribbons.RainRibbon.Reconnectbutton.Enabled = false;
                                    }
                                    if (Globals.ThisAddIn.LoginDialog != null && Globals.ThisAddIn.LoginDialog.IsShow)
                                    {
                                        Globals.ThisAddIn.LoginDialog.SetReconnectBtnEnabled(false);
                                    }
                                }));
                            }
                            break;
                        }
                    // On a successful server connection, the reconnect button is hidden and the
                    // message form closed; if the login dialog is open, a QR-code login is
                    // requested again for the remembered user.
                    case "connectserver":
                        {
                            bool connect = (bool)jcmd["connect"];
                            if (connect)
                            {
                                Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                {
                                    if (Globals.Ribbons.RainRibbon.Reconnectbutton.Visible)
                                    {
                                        Globals.Ribbons.RainRibbon.Reconnectbutton.Visible = false;
                                    }
                                    Globals.ThisAddIn.HideMsgForm();
                                    
                                }));
                                if (Globals.ThisAddIn.LoginDialog != null && Globals.ThisAddIn.LoginDialog.IsShow)
                                {
                                    WSSendRequestLogin(Globals.ThisAddIn.LoginDialog.RememberedUserID);
                                }
                            }
                            break;
                        }
                    // Restarts uploading: the retry counter is cleared, and UploadTimer fires at
                    // once and then every updateInterval.
                    case "startupload":
                        {
                            Globals.ThisAddIn.NewPresTimesRetried = 0;
                            Globals.ThisAddIn.UploadTimer.Change(0, Globals.ThisAddIn.updateInterval);
                            break;
                        }
                    // Stops the upload timer and then the cover exports run by UploadHelper and
                    // SlideFingerprint.
                    case "stopupload":
                        {
                            Globals.ThisAddIn.UploadTimer.Change(Timeout.Infinite, Timeout.Infinite);
                            UploadHelper.StopExCover();
                            UploadHelper.StopExCoverOne();
                            SlideFingerprint.StopExCoverOne();
                            break;
                        }
                    case "resetwndpos":
                        {
                            Globals.ThisAddIn.ResetAllWndPos();
                            break;
                        }
                    // exemsgid is optional; -1 is passed when it is missing or not an integer.
                    case "resetwndarea":
                        {
                            int exeMsgID = -1;
                            if ((jcmd["exemsgid"] != null) && (jcmd["exemsgid"].Type == JTokenType.Integer))
                            {
                                exeMsgID = (int)jcmd["exemsgid"];
                            }
                            Globals.ThisAddIn.CalSizePosition(null, exeMsgID);
                            break;
                        }


                    case "lessonloaded":
                        {
                            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                            {
                                Globals.ThisAddIn.HideLoading();
                            }));
                            break;
                        }
                    // Acts only during a slide show: the window named by hwnd (0 if missing) is
                    // activated or deactivated on the UI thread, and an activated message echoing
                    // hwnd and status is queued.
                    case "activate":
                        {
                            if (Globals.ThisAddIn.IsSlideShow)
                            {
                                int hwnd = 0;
                                if ((jcmd["hwnd"] != null) && (jcmd["hwnd"].Type == JTokenType.Integer))
                                {
                                    hwnd = (int)jcmd["hwnd"];
                                }
                                Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                {
                                    try
                                    {
                                        Globals.ThisAddIn.ActiveSlideShowWnd(hwnd, (bool)jcmd["active"]);
                                    }
                                    catch { }
                                }));
                                WSSendQ(new
                                {
                                    op = "activated",
                                    hwnd = hwnd,
                                    status = (bool)jcmd["active"]
                                });
                            }
                            break;
                        }
                    case "rainpadactive":
                        {
                            Globals.ThisAddIn.SetRainPadActive((bool)jcmd["active"]);
                            break;
                        }
                    case "showpresasync":
                        {
                            // IsSlideShow is set before StartRainLesson runs, so handlers that
                            // check it already see a running show during start-up.
                            Globals.ThisAddIn.IsSlideShow = true;
                            int nHwnd = 0;
                            try
                            {
                                if ((jcmd["ntwin"] != null) && (jcmd["ntwin"].Type == JTokenType.Integer))
                                {
                                    nHwnd = (int)jcmd["ntwin"];
                                }
                            }
                            catch { }
                            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                            {
                                try
                                {
                                    Globals.ThisAddIn.StartRainLesson(nHwnd);
                                }
                                catch { }
                            }));
                            break;
                        }

                    case "tryshowpresentation":
                        {
                            if (Globals.ThisAddIn.IsSlideShow)
                            {
                                Globals.ThisAddIn.LaunchPresentation();
                            }
                            break;
                        }
                    case "tryzoomqrcode":
                        {
                            if (Globals.ThisAddIn.IsSlideShow)
                            {
                                Globals.ThisAddIn.ShowQRCode((int)jcmd["qrcode"]);
                            }
                            break;
                        }
                    // An integer presentation field restricts the command to that presentation;
                    // without the field, the command applies to whatever ActivePres currently is.
                    case "next":
                        {
                            if (Globals.ThisAddIn.ActivePres != null)
                            {
                                if (jcmd["presentation"] != null && jcmd["presentation"].Type == JTokenType.Integer)
                                {
                                    if (Globals.ThisAddIn.ActivePres.PresentationID != (int)jcmd["presentation"])
                                    {
                                        break;
                                    }
                                }
                                Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                {
                                    try
                                    {
                                        Globals.ThisAddIn.ActivePres.OPres.SlideShowWindow.View.Next();
                                        Globals.ThisAddIn.log("addin ViewNext", Config.LogLevel.DEBUG);
                                    }
                                    catch (Exception e)
                                    {

                                        Globals.ThisAddIn.log("addin ViewNext failed. " + e.ToString(), Config.LogLevel.FATAL);
                                    }

                                }));
                            }
                            break;
                        }
                    // Uses the same presentation filter as next, moving the show back one step.
                    case "prev":
                        {
                            if (Globals.ThisAddIn.ActivePres != null)
                            {
                                if (jcmd["presentation"] != null && jcmd["presentation"].Type == JTokenType.Integer)
                                {
                                    if (Globals.ThisAddIn.ActivePres.PresentationID != (int)jcmd["presentation"])
                                    {
                                        break;
                                    }
                                }
                                Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                {
                                    try
                                    {
                                        Globals.ThisAddIn.ActivePres.OPres.SlideShowWindow.View.Previous();
                                        Globals.ThisAddIn.log("addin ViewPrevious", Config.LogLevel.DEBUG);
                                    }
                                    catch (Exception e)
                                    {
                                        Globals.ThisAddIn.log("addin ViewPrevious failed. " + e.ToString(), Config.LogLevel.FATAL);
                                    }
                                }));
                            }
                            break;
                        }
                    // The target is found by slideid first and mapped to its SlideIndex in
                    // ActivePres.Slides; only when that yields nothing is the plain index in the
                    // to field used. The show moves only when the target lies within the deck and
                    // differs from the current slide. For example, a slideid found at SlideIndex 4
                    // in a 10-slide deck showing slide 2 leads to GotoSlide(4); if reading the
                    // deck fails, count stays 0 and nothing moves.
                    case "navtoslide":
                        {
                            if (Globals.ThisAddIn.ActivePres != null)
                            {
                                if (jcmd["presentation"] != null && jcmd["presentation"].Type == JTokenType.Integer)
                                {
                                    if (Globals.ThisAddIn.ActivePres.PresentationID != (int)jcmd["presentation"])
                                    {
                                        break;
                                    }
                                }
                                int index = 0;
                                try
                                {
                                    int slideid = (int)jcmd["slideid"];
                                    if (slideid > 0)
                                    {
                                        for (int i = 0; i < Globals.ThisAddIn.ActivePres.Slides.Count; i++)
                                        {
                                            if (slideid == Globals.ThisAddIn.ActivePres.Slides[i].SlideID)
                                            {
                                                index = Globals.ThisAddIn.ActivePres.Slides[i].SlideIndex;
                                            }
                                        }
                                    }
                                }
                                catch { }
                                if (index <= 0)
                                {
                                    try
                                    {
                                        index = (int)jcmd["to"];
                                    }
                                    catch {}
                                }
                                if (index > 0)
                                {
                                    // count and current are read on the UI thread and then used on
                                    // this worker thread, which is possible because Invoke blocks
                                    // until the read has finished.
                                    int count = 0;
                                    int current = 0;
                                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                    {
                                        try
                                        {
                                            count = Globals.ThisAddIn.ActivePres.OPres.Slides.Count;
                                            current = Globals.ThisAddIn.ActivePres.OPres.SlideShowWindow.View.Slide.SlideIndex;
                                        }
                                        catch { }
                                    }));
                                    if (index <= count && index != current)
                                    {
                                        Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                        {
                                            try
                                            {
                                                Globals.ThisAddIn.ActivePres.OPres.SlideShowWindow.View.GotoSlide(index, MsoTriState.msoTrue);
                                            }
                                            catch { }
                                        }));
                                    }
                                }
                            }
                            break;
                        }
                    // When a presentation id is given, a missing or different ActivePres causes
                    // the command to be ignored. Otherwise the owning application is activated and
                    // the show is exited, using ActivePres when present or else the application's
                    // active presentation.
                    case "endshow":
                        {
                            if (jcmd["presentation"] != null && jcmd["presentation"].Type == JTokenType.Integer)
                            {
                                if (Globals.ThisAddIn.ActivePres == null)
                                {
                                    break;
                                }
                                if (Globals.ThisAddIn.ActivePres.PresentationID != (int)jcmd["presentation"])
                                {
                                    break;
                                }
                            }
                            
                            if (Globals.ThisAddIn.ActivePres != null)
                            {
                                Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                {
                                    try
                                    {
                                        Globals.ThisAddIn.ActivePres.OPres.Application.Activate();
                                    }
                                    catch { }
                                }));
                                Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                {
                                    try
                                    {
                                        Globals.ThisAddIn.ActivePres.OPres.SlideShowWindow.View.Exit();
                                    }
                                    catch { }
                                }));
                            }
                            else
                            {
                                Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                {
                                    try
                                    {
                                        Globals.ThisAddIn.Application.Activate();
                                    }
                                    catch { }
                                }));
                                Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                {
                                    try
                                    {
                                        Globals.ThisAddIn.Application.ActivePresentation.SlideShowWindow.View.Exit();
                                    }
                                    catch { }
                                }));
                            }
                            break;
                        }
                    // Resolves the slide the same way as navtoslide, falling back to slideindex; a
                    // positive index starts a single-slide cover export with DoUploadCompleted as
                    // its completion handler.
                    case "uploadslide":
                        {
                            if (Globals.ThisAddIn.ActivePres == null)
                            {
                                break;
                            }
                            if (jcmd["presentation"] != null && jcmd["presentation"].Type == JTokenType.Integer)
                            {
                                if (Globals.ThisAddIn.ActivePres.PresentationID != (int)jcmd["presentation"])
                                {
                                    break;
                                }
                            }
                            int slideIndex = 0;
                            try
                            {
                                int slideid = (int)jcmd["slideid"];
                                if (slideid > 0)
                                {
                                    for (int i = 0; i < Globals.ThisAddIn.ActivePres.Slides.Count; i++)
                                    {
                                        if (slideid == Globals.ThisAddIn.ActivePres.Slides[i].SlideID)
                                        {
                                            slideIndex = Globals.ThisAddIn.ActivePres.Slides[i].SlideIndex;
                                        }
                                    }
                                }
                            }
                            catch { }
                            if (slideIndex <= 0)
                            {
                                try
                                {
                                    slideIndex = (int)jcmd["slideindex"];
                                }
                                catch { }
                            }
                            if (slideIndex > 0)
                            {
                                UploadHelper.InitExCoverOne(new EventHandler(Globals.ThisAddIn.DoUploadCompleted), slideIndex);
                            }
                            break;
                        }
                    // Both ops set timing only on the problem of the current slide, and only for
                    // the active lesson. dt is milliseconds since the Unix epoch in UTC, shifted
                    // by the gap between DateTime.Now and Utils.GetServerDateTime(). A limit above
                    // -1 sets EndTime to StartTime plus that many seconds; otherwise EndTime is
                    // null. For example, dt = 1000 with a local clock 3 s ahead of server time
                    // gives the epoch plus 4 s, and a limit of 60 ends one minute later. A missing
                    // dt falls back to UTC now.
                    case "unlockproblem":
                    case "extendtime":
                        {
                            int pbLessonId = (int)jcmd["lessonid"];
                            if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID == pbLessonId)
                            {
                                var result = CheckProblemID((int)jcmd["problem"]["prob"]);
                                if ((result != null))
                                {//slide problem
                                    DateTime startTime;
                                    try
                                    {
                                        var dt = (long)jcmd["problem"]["dt"];//UTC
                                        startTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(dt);
                                        startTime = startTime.AddMilliseconds((DateTime.Now - Utils.GetServerDateTime()).TotalMilliseconds);
                                    }
                                    catch
                                    {
                                        startTime = DateTime.UtcNow;
                                    }
                                    DateTime? endTime = null;
                                    try
                                    {
                                        var limit = (int)jcmd["problem"]["limit"];
                                        if (limit > -1)
                                        {
                                            endTime = startTime.AddSeconds(limit);
                                        }
                                    }
                                    catch { }
                                    result.IsSend = true;
                                    result.EndTime = endTime;
                                    result.StartTime = startTime;
                                }
                            }
                            break;
                        }
                    // Marks the current slide's problem as ended at the current UTC time with no
                    // start time, again only for the active lesson.
                    case "problemfinished":
                        {
                            int pbLessonId = (int)jcmd["lessonid"];
                            if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID == pbLessonId)
                            {
                                var result = CheckProblemID((int)jcmd["prob"]);
                                if ((result != null))
                                {//slide problem
                                    result.IsSend = true;
                                    result.EndTime = DateTime.UtcNow;
                                    result.StartTime = null;
                                }
                            }
                            break;
                        }
                    case "showlogin":
                        {
                            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                            {
                                try
                                {
                                    Globals.ThisAddIn.ShowLogin(Globals.ThisAddIn.IsLogin,false);
                                }
                                catch { }
                            }));
                            break;
                        }
                    case "requestlogin":
                        {
                            // The QR payload, login id and expiry seconds are passed through
                            // unchanged; a missing field makes the cast throw, and the message is
                            // dropped.
                            Globals.ThisAddIn.ShowQRCode((string)jcmd["qrcode"], (string)jcmd["loginid"], (int)jcmd["expire_seconds"]);
                            break;
                        }
                    // The Bluetooth flags follow whichever login dialog is in Bluetooth mode, and
                    // the login result is passed on only if a QR login dialog exists. Unless
                    // LoginByShowLogin is set, a hello carrying the user ID, the auth and the
                    // active lesson ID, if any, is queued through RainMessager.
                    case "loginsuccess":
                        {
                            var userID = System.Convert.ToInt32(jcmd["UserID"]);
                            if ((Globals.ThisAddIn.BluetoothLoginDialog != null && Globals.ThisAddIn.BluetoothLoginDialog.BluetoothLogin) ||
                                (Globals.ThisAddIn.LoginDialog != null && Globals.ThisAddIn.LoginDialog.BluetoothLogin)
                                )
                            {
                                if (Globals.ThisAddIn.BluetoothLoginDialog != null)
                                {
                                    Globals.ThisAddIn.BluetoothLoginDialog.SetLoginSuccess(userID);
                                }
                                Globals.ThisAddIn.BluetoothLogin = true;
                                Globals.ThisAddIn.BluetoothConnected = true;
                            }
                            else
                            {
                                Globals.ThisAddIn.BluetoothLogin = false;
                                Globals.ThisAddIn.BluetoothConnected = false;
                            }
                            if (Globals.ThisAddIn.LoginDialog != null)
                            {
                                Globals.ThisAddIn.LoginSuccess(cmd as string, (string)jcmd["loginid"]);
                            }
                            if (!Globals.ThisAddIn.LoginByShowLogin)
                            {
                                if (Globals.ThisAddIn.ActiveLesson != null && Globals.ThisAddIn.ActiveLesson.ID > 0)
                                {
                                    Globals.ThisAddIn.RainMessager.WSSendQ(new
                                    {
                                        op = "hello",
                                        addin = "addin",
                                        mode = "Bluetooth",
                                        user = Globals.ThisAddIn.ActiveUser.UserID,
                                        pwd = Globals.ThisAddIn.ActiveUser.Auth,
                                        baseline = "1.3",
                                        lesson = Globals.ThisAddIn.ActiveLesson.ID,
                                    });
                                }
                                else
                                {
                                    Globals.ThisAddIn.RainMessager.WSSendQ(new
                                    {
                                        op = "hello",
                                        addin = "addin",
                                        mode = "Bluetooth",
                                        user = Globals.ThisAddIn.ActiveUser.UserID,
                                        pwd = Globals.ThisAddIn.ActiveUser.Auth,
                                        baseline = "1.3",
                                    });
                                }
                            }
                            break;
                        }
                    // Acknowledges only the most recently sent entry: a messageid equal to
                    // messageSendIndex marks entry messageSendIndex - 1 with status 1. For
                    // example, after four sends the index is 4, so a return for 4 marks entry 3,
                    // and returns for older ids are ignored.
                    case "return":
                        {
                            if ((int)jcmd["messageid"] == messageSendIndex)
                            { //if current message
                                MessageStatus.ChangeStatus(messageOutList[messageSendIndex - 1], 1, null);
                            }
                            break;
                        }
                    case "simplemessage":
                        {
                            Globals.ThisAddIn.ShowMessage((string)jcmd["content"]);
                            break;
                        }
                    case "speedtest":
                        {
                            Globals.ThisAddIn.SpeedTest((string)jcmd["msgid"], (string)jcmd["recieved"]);
                            break;
                        }
                    // The lesson is cleared on the UI thread only if the finished lesson is the
                    // active one; the ribbon switches even if ActiveLesson became null in the
                    // meantime.
                    case "lessonfinished":
                        {
                            int lessonID = (int)jcmd["lessonid"];
                            if ((Globals.ThisAddIn.ActiveLesson != null) && (Globals.ThisAddIn.ActiveLesson.ID == lessonID))
                            {
                                //close current lesson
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
                        {
                            Globals.ThisAddIn.LoginSendCode((string)jcmd["loginid"]);
                            break;
                        }
                    case "verifycode":
                        {
                            Globals.ThisAddIn.LoginVerifyCode((string)jcmd["loginid"], (bool)jcmd["error"]);
                            break;
                        }
                    // showwarn defaults to true. A logged-in user is logged out and, when warned,
                    // a modal ForceLogoutForm keeps this worker thread's Invoke blocked until the
                    // form closes.
                    case "forcequit":
                        {
                            bool showWarn = true;
                            try
                            {
                                if ((jcmd["showwarn"] != null) && (jcmd["showwarn"].Type == JTokenType.Boolean))
                                {
                                    showWarn = (bool)jcmd["showwarn"];
                                }
                            }
                            catch { }
                            Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                            {
                                try
                                {
                                    if (Globals.ThisAddIn.IsLogin)
                                    {
                                        Globals.Ribbons.RainRibbon.LogoutOps();
                                        if (showWarn)
                                        {
                                            new ForceLogoutForm().ShowDialog();
                                        }
                                    }
                                }
                                catch { }
                            }));
                            break;
                        }
                    // All five fields are cast up front, so a message missing any of them is
                    // dropped before any check runs. The video toggles only during a slide show,
                    // for status change, when presentation and lesson match and the slide with ID
                    // sid is the one on screen. A successful toggle queues videostatuschanged and
                    // ends the slide loop.
                    case "videocontrol":
                        {
                            int pres = (int)jcmd["pres"];
                            int lessonid = (int)jcmd["lessonid"];
                            int sid = (int)jcmd["sid"];
                            int shapeId = (int)jcmd["pptshapeid"];
                            string status = ((string)jcmd["status"]).ToString();
                            if ((Globals.ThisAddIn.ActivePres != null) && (Globals.ThisAddIn.ActivePres.PresentationID == pres))
                            {
                                if (Globals.ThisAddIn.ActivePres.LessonID == lessonid)
                                {
                                    if (Globals.ThisAddIn.IsSlideShow && status == "change")
                                    {
                                        bool setPlayerResult = false;
                                        string changeStatus = string.Empty;
                                        foreach (Rain.Lesson.Slide slide in Globals.ThisAddIn.ActivePres.Slides)
                                        {
                                            if (slide.SlideID == sid)
                                            {
                                                try
                                                {
                                                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                                                    {
                                                        if (Globals.ThisAddIn.ActivePres.OPres.SlideShowWindow.View.Slide.SlideID == slide.PPTSlide.SlideID)
                                                        {
                                                            setPlayerResult = Utils.SetPlayer(shapeId, ref changeStatus, default(PlayerOperation));
                                                        }
                                                    }));
                                                    if (setPlayerResult)
                                                    {
                                                        WSSendQ(new
                                                        {
                                                            op = "videostatuschanged",
                                                            lessonid = lessonid,
                                                            pres = pres,
                                                            sid = sid,
                                                            shapeid = shapeId,
                                                            status = changeStatus
                                                        });
                                                        break;
                                                    }
                                                }
                                                catch { }
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    // Reply side of SendQSync: the data text is stored under msgid, where the
                    // waiting request picks it up.
                    case "postjson":
                    case "getjson":
                    case "downloadstring":
                    case "putqiniu":
                        {
                            try
                            {
                                string identify = (string)jcmd["msgid"];
                                _SendStringHash[identify] = (string)jcmd["data"];
                            }
                            catch { }
                            break;
                        }
                    // The warning is shown only to the logged-in user whose ID matches userid.
                    case "networkunavailable":
                        {
                            int recieverID = (int)jcmd["userid"];
                            if (Globals.ThisAddIn.IsLogin && Globals.ThisAddIn.ActiveUser != null && recieverID == Globals.ThisAddIn.ActiveUser.UserID)
                            {
                                Globals.ThisAddIn.ShowMsgForm(RainData.Properties.Resources.STRING_NETWORK_UNAVAILABLE, null, RainData.Properties.Resources.String_MESSAGEWINDOW_CLOSEBTN_TEXT, 0);
                            }
                            break;
                        }
                    // Clearing the flag makes any SendQSync waiting in Bluetooth mode return
                    // NotAcceptable at its next poll.
                    case "bluetoothdisconnect":
                        {
                            Globals.ThisAddIn.BluetoothConnected = false;
                            break;
                        }
                    // A reply older than the latest heartbeat, with an id below heartbeatCount -
                    // 1, leaves the timer running, counts one stale reply and forgives one miss. A
                    // reply for the latest id disarms the timer and clears both counters. For
                    // example, with heartbeatCount at 7 the latest id is 6, so a reply for 6 is
                    // fresh and a reply for 5 is stale.
                    case "xintiao":
                        {
                            if ((int)jcmd["messageid"] < heartbeatCount - 1)
                            {
                                if (heartbeatCount_NoReply > 0)
                                {
                                    heartbeatCount_NoReply--;
                                }
                                heartbeatCount_Timeout++;
                            }
                            else
                            {
                                Countdown_HeartbeatReply.Change(Timeout.Infinite, Timeout.Infinite);
                                heartbeatCount_NoReply = 0;
                                heartbeatCount_Timeout = 0;
                            }
                            break;
                        }
                }
            }
            catch { }
        }
        /// <summary>
        /// Loads the image at filepath into a Bitmap, stores it and the path on the active user,
        /// and refreshes the ribbon on the UI thread; a missing file or an image that fails to load
        /// changes nothing.
        /// </summary>
        private static void UpdateAvater(string filepath)
        {
            if (File.Exists(filepath))
            {
                try
                {
                    System.Drawing.Image img = new Bitmap(filepath);
                    Globals.ThisAddIn.ActiveUser.avatarImage = img;
                    Globals.ThisAddIn.ActiveUser.avatarLocalPath = filepath;
                    Globals.ThisAddIn.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            Globals.Ribbons.RainRibbon.RefreshUserInfo(Globals.ThisAddIn.ActiveUser.avatarImage);
                        }
                        catch { }
                    }));
                }
                catch { }
            }
        }

        #region sequence object id and message id
        /// <summary>
        /// Counter for local ids, counting up from 1.
        /// </summary>
        static int _msgID = 0;
        /// <summary>
        /// Counter for request ids, counting down from -1, so this series and the local one do not
        /// overlap.
        /// </summary>
        static int _msgIDM = 0;

        /// <summary>
        /// NewMsgID() returns -1, -2, -3 on successive calls and NewMsgID(true) returns 1, 2, 3;
        /// every msgid built in this class comes from the negative series.
        /// </summary>
        public static int NewMsgID(bool local = false)
        {
            if (local)
            {
                return ++_msgID;
            }
            else
            {
                return --_msgIDM;
            }
        }
        #endregion

        /// <summary>
        /// Returns the problem only if it sits on the slide at the 1-based CurrentSlideIndex and
        /// its ProblemID equals problemID; a problem on any other slide yields null.
        /// </summary>
        Rain.Problem.RainProblem CheckProblemID(int problemID)
        {
            Rain.Problem.RainProblem theProblem = null;
            try{
                if (Globals.ThisAddIn.ActivePres != null)
                {
                    int slideindex = Globals.ThisAddIn.CurrentSlideIndex;
                    if (Globals.ThisAddIn.ActivePres.Slides.Count >= slideindex && slideindex > 0)
                    {
                        Rain.Lesson.Slide slide = Globals.ThisAddIn.ActivePres.Slides[slideindex - 1];
                        if (slide.Problem != null)
                        {
                            if (slide.Problem.ProblemID != null)
                            {
                                if (slide.Problem.ProblemID.Value == problemID)
                                {
                                    theProblem = slide.Problem;
                                }
                            }
                        }
                    }
                }
            }catch{}
            return theProblem;
        }

        /// <summary>
        /// Does nothing unless connected. The app field is wpp when the host reports
        /// ApplicationVersion.WPP and ppt otherwise, userid is included only for values above -1,
        /// and the request is sent asynchronously.
        /// </summary>
        public void WSSendRequestLogin(int userID = -1)
        {
            if (IsConnected)
            {
                string app = "ppt";
                if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP)
                {
                    app = "wpp";
                }
                if (userID > -1)
                {
                    WSSend(new
                    {
                        op = "requestlogin",
                        addin = "addin",
                        baseline = "1.3",
                        loginmode = "qrcode",
                        userid = userID,
                        addinversion = "3.0.3.625",
                        iapp = app,
                        lang = ResourcesManager.CurrentUsedCultureName
                    }, true);

                }
                else
                {
                    WSSend(new
                    {
                        op = "requestlogin",
                        addin = "addin",
                        baseline = "1.3",
                        loginmode = "qrcode",
                        addinversion = "3.0.3.625",
                        iapp = app,
                        lang = ResourcesManager.CurrentUsedCultureName
                    }, true);
                }
            }
        }


        #region extend process
        /// <summary>
        /// True when any process with the helper's name is running; a failed lookup is logged and
        /// reads as false.
        /// </summary>
        internal static bool IsRainClassroomStarted
        {
            get {
                try {
                    var procs = System.Diagnostics.Process.GetProcessesByName(RAINCLASSROOMPROCESSNAME);
                    return procs != null && procs.Length > 0;
                }
                catch (Exception e) {
                    Globals.ThisAddIn.log("Check RainClassroom Proc started Failed. " + e.ToString(), Conf.Config.LogLevel.FATAL);
                }
                return false;
            }
        }

        /// <summary>
        /// Returns the first matching process ID, or 0 when none is found or the lookup fails;
        /// TryConnect treats any value at or below 0 as a reason to start the process.
        /// </summary>
        private static int GetRainClassroomProcID()
        {
            int nPID = 0;
            try
            {
                var procs = System.Diagnostics.Process.GetProcessesByName(RAINCLASSROOMPROCESSNAME);
                if (procs != null && procs.Length > 0)
                {
                    nPID = procs[0].Id;
                }
            }
            catch (Exception e)
            {
                Globals.ThisAddIn.log("Get RainClassroom Proc Failed. " + e.ToString(), Conf.Config.LogLevel.FATAL);
            }
            return nPID;
        }

        /// <summary>
        /// The one-second pause after the kill lets the process exit before the caller looks for it
        /// again, and failures are ignored.
        /// </summary>
        private static void KillRainClassroomProc()
        {
            try
            {
                ProcUtils.KillProc(RAINCLASSROOMPROCESSNAME, -1);
                System.Threading.Thread.Sleep(1000);
            }
            catch { }
        }
        /// <summary>
        /// Process.GetProcessById throws ArgumentException for an ID with no running process, so
        /// any exception reads as the process not existing.
        /// </summary>
        private static bool ExistProc(int procId)
        {
            try
            {
                var proc = Process.GetProcessById(procId);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Set while StartRainClassroom runs and cleared in its finally block.
        /// </summary>
        static bool s_starting = false;
        /// <summary>
        /// Launches the helper from the folder named by RAINCLASSROOMPROCESSNAME under the registry
        /// install path. It runs hidden, takes the current culture name as its argument and has its
        /// standard streams redirected, and the method then waits for input idle plus 2 s. If that
        /// launch throws, the folder is copied into Name\Name under the temp path and launched from
        /// there. The new process ID is returned, or 0 when nothing started; only unexpected
        /// exceptions are rethrown.
        /// </summary>
        internal static int StartRainClassroom()
        {
            // A second caller arriving during a launch does not start another copy; it waits one
            // second and returns whatever process ID is found at that point.
            if (s_starting) {
                Globals.ThisAddIn.log("Start RainClassroom Proc more than once. Wait.", Conf.Config.LogLevel.FATAL);
                System.Threading.Thread.Sleep(1000);
                return GetRainClassroomProcID();
            }
            s_starting = true;
            int processID = 0;
            try {
                string installPath = RegistryHelpers.GetInstallPath();
                if (!string.IsNullOrEmpty(installPath))
                {
                    string rainClassroomfolderPath = System.IO.Path.Combine(installPath, RAINCLASSROOMPROCESSNAME);
                    if (System.IO.Directory.Exists(rainClassroomfolderPath))
                    {
                        string rainClassroomPath = System.IO.Path.Combine(rainClassroomfolderPath, "RainClassroom.exe");
                        if (System.IO.File.Exists(rainClassroomPath))
                        {
                            try
                            {
                                Process p = Process.Start(new ProcessStartInfo(rainClassroomPath, ResourcesManager.CurrentUsedCultureName)
                                {
                                    WorkingDirectory = Path.GetDirectoryName(rainClassroomPath),
                                    UseShellExecute = false,
                                    RedirectStandardInput = true,
                                    RedirectStandardOutput = true,
                                    RedirectStandardError = true,
                                    CreateNoWindow = true,
                                    WindowStyle = ProcessWindowStyle.Hidden,//use hide mode!!!
                                });
                                // WaitForInputIdle waits until the new process's message loop is
                                // idle, and the extra 2000 ms pass before control returns to
                                // TryConnect's port scan.
                                p.WaitForInputIdle();
                                System.Threading.Thread.Sleep(2000);
                                processID = p.Id;
                            }catch(Exception e){
                                Globals.ThisAddIn.log("Start RainClassroom Proc Failed in install directory. " + e.ToString(), Conf.Config.LogLevel.FATAL);
                                string rainClassroomfolderPathTemp = System.IO.Path.Combine(System.IO.Path.GetTempPath(), RAINCLASSROOMPROCESSNAME);
                                rainClassroomfolderPathTemp = System.IO.Path.Combine(rainClassroomfolderPathTemp, RAINCLASSROOMPROCESSNAME);
                                try
                                {
                                    if (!System.IO.Directory.Exists(rainClassroomfolderPathTemp))
                                    {
                                        System.IO.Directory.CreateDirectory(rainClassroomfolderPathTemp);
                                    }
                                }
                                catch { }
                                if (System.IO.Directory.Exists(rainClassroomfolderPathTemp))
                                {
                                    // The install folder is copied into the temp folder before the
                                    // executable is launched from there.
                                    RainUtils.Utils.Copy(rainClassroomfolderPath, rainClassroomfolderPathTemp, true);
                                }
                                rainClassroomPath = System.IO.Path.Combine(rainClassroomfolderPathTemp, "RainClassroom.exe");
                                if (System.IO.File.Exists(rainClassroomPath))
                                {
                                    try
                                    {
                                        
                                        Process p = Process.Start(new ProcessStartInfo(rainClassroomPath, ResourcesManager.CurrentUsedCultureName)
                                        {
                                            WorkingDirectory = Path.GetDirectoryName(rainClassroomPath),
                                            UseShellExecute = false,
                                            RedirectStandardInput = true,
                                            RedirectStandardOutput = true,
                                            RedirectStandardError = true,
                                            CreateNoWindow = true,
                                            WindowStyle = ProcessWindowStyle.Hidden,//use hide mode!!!
                                        });
                                        p.WaitForInputIdle();
                                        System.Threading.Thread.Sleep(2000);
                                        processID = p.Id;
                                    }catch(Exception ex){
                                        Globals.ThisAddIn.log("Start RainClassroom Proc Failed in temp directory. " + ex.ToString(), Conf.Config.LogLevel.FATAL);
                                    }
                                }
                            }
                        }
                        else
                        {
                            Globals.ThisAddIn.log("Start RainClassroom Proc Failed for no EXE file found.", Conf.Config.LogLevel.FATAL);
                        }
                    }
                    else
                    {
                        Globals.ThisAddIn.log("Start RainClassroom Proc Failed for no install directory found.", Conf.Config.LogLevel.FATAL);
                    }
                }
                else
                {
                    Globals.ThisAddIn.log("Start RainClassroom Proc Failed for no install path found in Registry.", Conf.Config.LogLevel.FATAL);
                }
            }
            catch (Exception e)
            {
                Globals.ThisAddIn.log("Start RainClassroom Proc Failed. " + e.ToString(), Conf.Config.LogLevel.FATAL);
                // The rethrown exception reaches Connect through TryConnect, after the finally
                // block has cleared s_starting.
                throw e;
            }
            finally {
                s_starting = false;
            }
            return processID;
        }
        #endregion
    }
}
