/*
 * Drives Remote.WebSocket against a WebSocketSharp server on a free loopback port: connect, send
 * and receive an echo, then a close that the server starts. Events arrive on another thread, so
 * each one sets a ManualResetEventSlim that the test waits on with a five-second limit.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading;
using WebSocketSharp.Server;
using Xunit;

namespace Rain.Tests
{
    public class RemoteTests
    {
        /// <summary>
        /// Echoes every message back, except "bye", on which the server closes the session with
        /// code 4000.
        /// </summary>
        private class EchoUntilBye : WebSocketBehavior
        {
            protected override void OnMessage(WebSocketSharp.MessageEventArgs e)
            {
                if (e.Data == "bye")
                    Sessions.CloseSession(ID, 4000, "bye");
                else
                    Send(e.Data);
            }
        }

        [Fact]
        public void SocketSendsReceivesAndReportsTheServersClose()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Port 0 yields a free port, released again so the WebSocket server can bind it.
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var server = new WebSocketServer(IPAddress.Loopback, port);
            server.AddWebSocketService<EchoUntilBye>("/wsapp/");
            server.Start();
            try
            {
                var ws = new Remote.WebSocket("ws://127.0.0.1:" + port + "/wsapp/");
                string received = null;
                Remote.CloseEventArgs closed = null;
                var gotMessage = new ManualResetEventSlim();
                var gotClose = new ManualResetEventSlim();
                ws.OnMessage += (s, e) => { received = e.Data; gotMessage.Set(); };
                ws.OnClose += (s, e) => { closed = e; gotClose.Set(); };
                ws.Connect();

                Assert.True(ws.IsConnected);
                Assert.True(ws.Send("{\"op\":\"hello\"}"));
                Assert.True(gotMessage.Wait(5000));
                Assert.Equal("{\"op\":\"hello\"}", received);

                ws.Send("bye");
                Assert.True(gotClose.Wait(5000));
                // The client reports the server's close code and reason unchanged.
                Assert.Equal(4000, closed.Code);
                Assert.Equal("bye", closed.Reason);
                Assert.False(ws.IsConnected);
                // Once closed, IsConnected is false and Send returns false instead of throwing.
                Assert.False(ws.Send("late"));
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
