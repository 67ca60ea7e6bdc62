using System;

namespace Rain.Remote
{
  /// <summary>
  /// Represents the event data for the <see cref="WebSocket.OnClose"/> event.
  /// </summary>
  public class CloseEventArgs : EventArgs
  {
    #region Private Fields

    /// <summary>
    /// Stays false unless set by the internal setter of WasClean.
    /// </summary>
    private bool _clean;
    private PayloadData _payloadData;

    #endregion

    #region Internal Constructors

    /// <summary>
    /// Uses PayloadData.Empty, so Code and Reason come from an empty payload.
    /// </summary>
    internal CloseEventArgs ()
    {
      _payloadData = PayloadData.Empty;
    }

    internal CloseEventArgs (ushort code)
      : this (code, null)
    {
    }

    internal CloseEventArgs (CloseStatusCode code)
      : this ((ushort) code, null)
    {
    }

    /// <summary>
    /// Keeps the given payload as is, so a null argument makes Code throw on access.
    /// </summary>
    internal CloseEventArgs (PayloadData payloadData)
    {
      _payloadData = payloadData;
    }

    internal CloseEventArgs (ushort code, string reason)
    {
      _payloadData = new PayloadData (code, reason);
    }

    internal CloseEventArgs (CloseStatusCode code, string reason)
      : this ((ushort) code, reason)
    {
    }

    #endregion

    #region Internal Properties

    internal PayloadData PayloadData {
      get {
        return _payloadData;
      }
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the status code for the close.
    /// </summary>
    /// <value>
    /// A <see cref="UInt16"/> that represents the status code for the close.
    /// </value>
    public ushort Code {
      get {
        return _payloadData.Code;
      }
    }

    /// <summary>
    /// Gets the reason for the close.
    /// </summary>
    /// <value>
    /// A <see cref="string"/> that represents the reason for the close.
    /// </value>
    public string Reason {
      get {
        // A payload without a reason is reported as an empty string, never null.
        return _payloadData.Reason ?? String.Empty;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the <see cref="WebSocket"/> closed cleanly.
    /// </summary>
    /// <value>
    /// <c>true</c> if the <see cref="WebSocket"/> closed cleanly; otherwise, <c>false</c>.
    /// </value>
    public bool WasClean {
      get {
        return _clean;
      }

      internal set {
        _clean = value;
      }
    }

    #endregion
  }
}
