namespace WebSocketSharp
{
  /// <summary>
  /// The message for each close status code; WebSocketException uses it when no message is given.
  /// </summary>
  internal static class CloseStatusCodeExtensions
  {
    internal static string GetMessage (this CloseStatusCode code)
    {
      switch (code) {
        case CloseStatusCode.Normal:
          return "The connection closed normally.";
        case CloseStatusCode.Away:
          return "The endpoint is going away.";
        case CloseStatusCode.ProtocolError:
          return "A WebSocket protocol error has occurred.";
        case CloseStatusCode.UnsupportedData:
          return "Unsupported data has been received.";
        case CloseStatusCode.Undefined:
          return "An undefined close status code was used.";
        case CloseStatusCode.NoStatus:
          return "No status code was actually present.";
        case CloseStatusCode.Abnormal:
          return "An exception has occurred.";
        case CloseStatusCode.InvalidData:
          return "Invalid data has been received.";
        case CloseStatusCode.PolicyViolation:
          return "A policy violation has occurred.";
        case CloseStatusCode.TooBig:
          return "A too big message has been received.";
        case CloseStatusCode.MandatoryExtension:
          return "The client did not receive the extension it expected from the server.";
        case CloseStatusCode.ServerError:
          return "The server got an internal error.";
        case CloseStatusCode.TlsHandshakeFailure:
          return "An error has occurred during a TLS handshake.";
        default:
          return string.Empty;
      }
    }
  }
}
