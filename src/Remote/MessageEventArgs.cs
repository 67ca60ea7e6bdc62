using System;

namespace Rain.Remote
{
    /// <summary>
    /// Represents the event data for the <see cref="WebSocket.OnMessage"/> event.
    /// </summary>
    public class MessageEventArgs : EventArgs
    {
        internal MessageEventArgs(bool isPing, string data)
        {
            IsPing = isPing;
            Data = data;
        }

        public bool IsPing { get; private set; }

        /// <summary>
        /// The text of the message; empty for a ping.
        /// </summary>
        public string Data { get; private set; }
    }
}
