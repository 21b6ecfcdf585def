using System;

using UnityEngine;

namespace WebSocketSharp.Server
{
    /// <summary>
    /// Only getters are declared, so this contract lets callers read the handshake context, ID, sub
    /// protocol, start time and state but not change them. State uses WebSocketState, whose values
    /// run 0 to 3.
    /// </summary>
    public interface IWebSocketSession
    {
        // Summary:
        //     Gets the information in the handshake request.
        //
        // Value:
        //     A WebSocketSharp.Net.WebSockets.WebSocketContext instance that provides
        //     the access to the information in the handshake request.
        WebSocketSharp.Net.WebSockets.WebSocketContext Context { get; }
        //
        // Summary:
        //     Gets the unique ID of the session.
        //
        // Value:
        //     A string that represents the unique ID of the session.
        string ID { get; }
        //
        // Summary:
        //     Gets the name of the sub protocol used in the session.
        //
        // Value:
        //     A string that represents the name of the sub protocol if present.
        string Protocol { get; }
        //
        // Summary:
        //     Gets the time that the session has started.
        //
        // Value:
        //     A System.DateTime that represents the time that the session has started.
        DateTime StartTime { get; }
        //
        // Summary:
        //     Gets the state of the session.
        //
        // Value:
        //     One of the WebSocketSharp.WebSocketState enum values,
        //     indicates the state of the session.
        WebSocketState State { get; }
    }
}
