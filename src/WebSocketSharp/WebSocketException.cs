using System;

namespace WebSocketSharp
{
  /// <summary>
  /// The exception that is thrown when a <see cref="WebSocket"/> gets a fatal error .
  /// </summary>
  public class WebSocketException : System.Exception
  {
    #region Private Fields

    private CloseStatusCode _code;

    #endregion

    #region Internal Constructors

    /// <summary>
    /// Constructors that take no code use Abnormal, so Code is always set to some close status.
    /// </summary>
    internal WebSocketException ()
      : this (CloseStatusCode.Abnormal, null, null)
    {
    }

    internal WebSocketException (System.Exception innerException) : this (CloseStatusCode.Abnormal, null, innerException)
    {
    }

    internal WebSocketException (string message) : this (CloseStatusCode.Abnormal, message, null)
    {
    }

    internal WebSocketException (CloseStatusCode code) : this (code, null, null)
    {
    }

    internal WebSocketException (string message, System.Exception innerException) : this (CloseStatusCode.Abnormal, message, innerException)
    {
    }

    internal WebSocketException (CloseStatusCode code, System.Exception innerException) : this (code, null, innerException)
    {
    }

    internal WebSocketException (CloseStatusCode code, string message) : this (code, message, null)
    {
    }

    /// <summary>
    /// Every other constructor ends up here. A null message falls back to code.GetMessage(), so the
    /// text always comes from the close code when none is given.
    /// </summary>
    internal WebSocketException (CloseStatusCode code, string message, System.Exception innerException) : base (message ?? code.GetMessage(), innerException)
    {
      _code = code;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the status code indicating the cause of the exception.
    /// </summary>
    /// <value>
    /// One of the <see cref="CloseStatusCode"/> enum values.
    /// </value>
    public CloseStatusCode Code {
      get {
        return _code;
      }
    }
    #endregion
  }
}
