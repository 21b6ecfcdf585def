/*
 * Turns each named CloseStatusCode into a fixed English sentence saying why a WebSocket connection
 * closed. Any code without a case here gets an empty string, including numeric values outside the
 * named members.
 */
namespace WebSocketSharp
{
  /// <summary>
  /// The message for each close status code; WebSocketException uses it when no message is given.
  /// </summary>
  internal static class CloseStatusCodeExtensions
  {
    /// <summary>
    /// This is a plain switch with one string literal per member, so no lookup table is involved. A
    /// new CloseStatusCode member needs its own case here; otherwise its message comes out empty.
    /// </summary>
    internal static string GetMessage (this CloseStatusCode code)
    {
      switch (code) {
        case CloseStatusCode.Normal:
          return "The connection ended as intended, its work done.";
        case CloseStatusCode.Away:
          return "The other side is leaving, as a server shutting down or a page closing does.";
        case CloseStatusCode.ProtocolError:
          return "The other side broke the rules of the WebSocket protocol.";
        case CloseStatusCode.UnsupportedData:
          return "A frame carried a kind of data this side does not take.";
        case CloseStatusCode.Undefined:
          return "Close code 1004 is reserved and means nothing yet.";
        case CloseStatusCode.NoStatus:
          return "The close frame held no status code.";
        case CloseStatusCode.Abnormal:
          return "The link was lost before any closing handshake took place.";
        case CloseStatusCode.InvalidData:
          return "A message's content did not match its type, such as text that is not UTF-8.";
        case CloseStatusCode.PolicyViolation:
          return "A message went against the receiving side's policy.";
        case CloseStatusCode.TooBig:
          return "A message was larger than the receiving side can handle.";
        case CloseStatusCode.MandatoryExtension:
          return "The server did not agree to an extension the client needs.";
        case CloseStatusCode.ServerError:
          return "The server met a fault of its own and gave up on the request.";
        case CloseStatusCode.TlsHandshakeFailure:
          return "The TLS handshake failed, so the connection could not be secured.";
        // Unmatched codes return an empty string, never null.
        default:
          return string.Empty;
      }
    }
  }
}
