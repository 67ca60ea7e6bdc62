#region

using System;
using System.Net;
using System.Net.Security;
using System.Runtime.CompilerServices;
using System.Security.Principal;

using Rain.Remote.Net;
using Rain.Remote.Net.WebSockets;

#endregion

#region Net
namespace Rain.Remote.Net
{
  /// <summary>
  /// Specifies the schemes for the authentication.
  /// </summary>
  public enum AuthenticationSchemes
  {
    /// <summary>
    /// Values are bit flags, so schemes can be combined with bitwise or.
    /// </summary>
    None = 0x0,
    Digest = 0x1,
    Basic = 0x8,
    Anonymous = 0x8000
  }
  internal enum InputChunkState
  {
    None,
    Data,
    DataEnded,
    Trailer,
    End
  }

  internal enum InputState
  {
    RequestLine,
    Headers
  }

  internal enum LineState
  {
    None,
    Cr,
    Lf
  }
}

#endregion

#region WebSocketsNet
namespace Rain.Remote
{
  /// <summary>
  /// Fin and Mask hold single-bit frame header flags, so only 0 and 1 occur.
  /// </summary>
  internal enum Fin : byte
  {
    More = 0x0,
    Final = 0x1
  }
  internal enum Mask : byte
  {
    Off = 0x0,
    On = 0x1
  }
  /// <summary>
  /// Indicates compression method.
  /// </summary>
  public enum CompressionMethod : byte
  {
    None = 0x00,
    Deflate = 0x01
  }
  /// <summary>
  /// Opcode values are the WebSocket frame opcodes; 0x8 and above are control frames.
  /// </summary>
  internal enum Opcode : byte
  {
    Cont = 0x0,
    Text = 0x1,
    Binary = 0x2,
    Close = 0x8,
    Ping = 0x9,
    Pong = 0xa
  }
  /// <summary>
  /// Indicates the byte order.
  /// </summary>
  public enum ByteOrder{
    /// <summary>
    /// Indicates the least significant byte (the low-order byte) is
    /// placed at the starting address.
    /// </summary>
    Little = 0,
    /// <summary>
    /// Indicates the most significant byte (the high-order byte) is
    /// placed at the starting address.
    /// </summary>
    Big = 1
  }
  /// <summary>
  /// One reserved bit of the frame header, set on or off.
  /// </summary>
  internal enum Rsv : byte
  {
    Off = 0x0,
    On = 0x1
  }
}
#endregion

namespace Rain.Remote.Server
{
  /// <summary>
  /// Declared order runs from Ready through Start and ShuttingDown to Stop.
  /// </summary>
  internal enum ServerState
  {
    Ready,
    Start,
    ShuttingDown,
    Stop
  }
}

#region WebSockets
namespace Rain.Remote
{
  /// <summary>
  /// Indicates the state of a WebSocket connection.
  /// </summary>
  public enum WebSocketState : ushort
  {
    /// <summary>
    /// Indicates that the connection has not yet been established.
    /// </summary>
    Connecting = 0,
    /// <summary>
    /// Indicates that the connection has been established, and the communication is possible.
    /// </summary>
    Open = 1,
    /// <summary>
    /// Indicates that the close handshake is proceeding.
    /// </summary>
    Closing = 2,
    /// <summary>
    /// Indicates that the connection has been closed, or could not be estabilished.
    /// </summary>
    Closed = 3
  }
}
#endregion

namespace Rain.Remote.Server
{
  /// <summary>
  /// State uses the WebSocket connection states declared above.
  /// </summary>
  public interface IWebSocketSession
  {
    WebSocketContext Context { get; }
    string ID { get; }
    string Protocol { get; }
    DateTime StartTime { get; }
    WebSocketState State { get; }
  }
}
