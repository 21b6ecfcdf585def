using System;
using System.IO.Compression;
using WebSocketSharp;
using WebSocketSharp.Server;
using WebSocketSharp.Net;

namespace WebSocketSharp.Net
{
    // Summary:
    //     Note: Enumeration Type for AuthenticationSchemes.
    public enum AuthenticationSchemes
    {
        //
        // Summary:
        //     Note: For contract see AuthenticationSchemes.None.
        None = 0,
        //
        // Summary:
        //     Note: For contract see AuthenticationSchemes.Digest.
        Digest = 1,
        //
        // Summary:
        //     Note: For contract see AuthenticationSchemes.Basic.
        Basic = 8,
        //
        // Summary:
        //     Note: For contract see AuthenticationSchemes.Anonymous.
        Anonymous = 0x8000
    }
}

namespace WebSocketSharp
{
    // Summary:
    //     The Deflate algorithm is currently supported as compression method.
    public enum CompressionMethod : byte
    {
        //
        // Summary:
        //     Not compressed.
        None = 0,
        //
        // Summary:
        //     DEFLATE.
        Deflate = 1
    }

    //
    // Summary:
    //     Indicates the byte order.
    public enum ByteOrder
    {
        //
        // Summary:
        //     Little endian.
        Little = 0,
        //
        // Summary:
        //     Big endian.
        Big = 1
    }

    /// <summary>
    /// Fin, Mask and Rsv each map one frame header bit, so only 0 (More or Off) and 1 (Final or On)
    /// are meaningful values.
    /// </summary>
    internal enum Fin : byte
    {
        More,
        Final
    }

    internal enum Mask : byte
    {
        Off,
        On
    }

    /// <summary>
    /// These numbers are the WebSocket frame opcodes and must not change. Close, Ping and Pong, at
    /// 8 and above, are control frames, and 3 to 7 have no member.
    /// </summary>
    internal enum Opcode : byte
    {
        Cont = 0,
        Text = 1,
        Binary = 2,
        Close = 8,
        Ping = 9,
        Pong = 10
    }

    internal enum Rsv : byte
    {
        Off,
        On
    }

    //
    // Summary:
    //     Indicates the state of a WebSocket connection.
    //
    // Remarks:
    //     The values of this enumeration are defined in Section 4.1 of
    //     The Web Socket protocol.
    public enum WebSocketState : ushort
    {
        //
        // Summary:
        //     Equivalent to numeric value 0. Indicates that the WebSocket connection has
        //     not yet been established.
        Connecting = 0,
        //
        // Summary:
        //     Equivalent to numeric value 1. Indicates that the WebSocket connection has
        //     been established, and the communication is possible.
        Open = 1,
        //
        // Summary:
        //     Equivalent to numeric value 2. Indicates that the WebSocket connection is
        //     going through the closing handshake, or the WebSocketSharp.WebSocket.Close
        //     or System.IDisposable.Dispose method was called.
        Closing = 2,
        //
        // Summary:
        //     Equivalent to numeric value 3. Indicates that the WebSocket connection has
        //     been closed or could not be opened.
        Closed = 3
    }
}

namespace WebSocketSharp.Net
{
    /// <summary>
    /// Values are implicit from 0 in the order listed, so None is the default of an unset field and
    /// reordering members changes their numbers.
    /// </summary>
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

namespace WebSocketSharp.Server
{
    /// <summary>
    /// Ready is 0, the value an unset field holds. The values follow the order Ready, Start,
    /// ShuttingDown, Stop.
    /// </summary>
    internal enum ServerState
    {
        Ready,
        Start,
        ShuttingDown,
        Stop
    }
}
