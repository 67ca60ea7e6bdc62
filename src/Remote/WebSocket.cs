using System;

namespace Rain.Remote
{
    /// <summary>
    /// The websocket client that RainProtocol drives. The protocol itself is handled by
    /// websocket-sharp; this class passes its events on with the Rain.Remote event args.
    /// </summary>
    public class WebSocket
    {
        private readonly WebSocketSharp.WebSocket _ws;

        public event EventHandler<MessageEventArgs> OnMessage;
        public event EventHandler<ErrorEventArgs> OnError;
        public event EventHandler<CloseEventArgs> OnClose;

        public WebSocket(string url)
        {
            _ws = new WebSocketSharp.WebSocket(url);
            _ws.OnMessage += (s, e) => OnMessage?.Invoke(this, new MessageEventArgs(e.IsPing, e.Data));
            _ws.OnError += (s, e) => OnError?.Invoke(this, new ErrorEventArgs(e.Message, e.Exception));
            _ws.OnClose += (s, e) => OnClose?.Invoke(this, new CloseEventArgs(e.Code, e.Reason) { WasClean = e.WasClean });
        }

        /// <summary>
        /// True while the connection is open.
        /// </summary>
        public bool IsConnected
        {
            get { return _ws.ReadyState == WebSocketSharp.WebSocketState.Open; }
        }

        /// <summary>
        /// Pings the server; true only if it answers.
        /// </summary>
        public bool IsAlive
        {
            get { return _ws.IsAlive; }
        }

        public bool EmitOnPing
        {
            get { return _ws.EmitOnPing; }
            set { _ws.EmitOnPing = value; }
        }

        public void SetProxy(string url, string username, string password)
        {
            _ws.SetProxy(url, username, password);
        }

        public void Connect()
        {
            _ws.Connect();
        }

        public void Close()
        {
            _ws.Close();
        }

        /// <summary>
        /// Returns false when the connection is not open or the send fails; a failed send closes
        /// the connection.
        /// </summary>
        public bool Send(string data)
        {
            if (!IsConnected)
                return false;
            try
            {
                _ws.Send(data);
            }
            catch
            {
                return false;
            }
            return IsConnected;
        }
    }
}
