// Replacement for the UnitySocketIO package's SocketIOController: hands on to the NuGet package SocketIOClient.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text.Json;
using SocketIOClient;
using UnityEngine;
using UnitySocketIO.Events;

namespace UnitySocketIO
{
    /// <summary>
    /// Socket.IO client on a GameObject. Events arrive on SocketIOClient's threads, are queued, and
    /// reach their handlers in Update, on the frame thread. "connect" and "disconnect" are raised
    /// like server events; a failed connection attempt raises "disconnect".
    /// </summary>
    public class SocketIOController : MonoBehaviour
    {
        [Header("Server address, set by the host")]
        public string url = "http://127.0.0.1:3000";

        private SocketIO _client;
        private readonly Dictionary<string, List<Action<SocketIOEvent>>> _handlers = new Dictionary<string, List<Action<SocketIOEvent>>>();
        private readonly ConcurrentQueue<SocketIOEvent> _received = new ConcurrentQueue<SocketIOEvent>();

        #region Connection

        public void Connect()
        {
            Close();

            SocketIO client = new SocketIO(url, new SocketIOOptions { Reconnection = false, ConnectionTimeout = TimeSpan.FromSeconds(5) });
            // Events of a client that was closed or replaced are dropped.
            Action<string, string> receive = (name, data) => { if (_client == client) { _received.Enqueue(new SocketIOEvent(name, data)); } };
            client.OnConnected += (sender, e) => receive("connect", null);
            client.OnDisconnected += (sender, reason) => receive("disconnect", null);
            client.OnAny((name, response) => receive(name, response.Count > 0 ? response.GetValue(0).GetRawText() : null));
            _client = client;

            client.ConnectAsync().ContinueWith(task =>
            {
                // A refused or timed-out attempt ends the task with an error.
                if (task.IsFaulted || task.IsCanceled)
                {
                    receive("disconnect", null);
                }
            });
        }

        public void Close()
        {
            if (_client == null) { return; }

            SocketIO client = _client;
            _client = null;
            if (client.Connected)
            {
                client.DisconnectAsync().ContinueWith(task => client.Dispose());
            }
            else
            {
                client.Dispose();
            }
        }

        #endregion

        #region Events

        public void On(string e, Action<SocketIOEvent> callback)
        {
            List<Action<SocketIOEvent>> callbacks;
            if (!_handlers.TryGetValue(e, out callbacks))
            {
                callbacks = new List<Action<SocketIOEvent>>();
                _handlers.Add(e, callbacks);
            }

            callbacks.Add(callback);
        }

        public void Off(string e, Action<SocketIOEvent> callback)
        {
            List<Action<SocketIOEvent>> callbacks;
            if (_handlers.TryGetValue(e, out callbacks))
            {
                callbacks.Remove(callback);
            }
        }

        public void Emit(string e)
        {
            if (_client != null) { _client.EmitAsync(e); }
        }

        /// <summary>
        /// Sends the JSON text as a JSON value, not as a quoted string.
        /// </summary>
        public void Emit(string e, string data)
        {
            if (_client != null) { _client.EmitAsync(e, JsonDocument.Parse(data).RootElement.Clone()); }
        }

        #endregion

        #region Unity Methods

        private void Update()
        {
            SocketIOEvent received;
            while (_received.TryDequeue(out received))
            {
                List<Action<SocketIOEvent>> callbacks;
                if (_handlers.TryGetValue(received.name, out callbacks))
                {
                    foreach (Action<SocketIOEvent> callback in callbacks.ToArray())
                    {
                        callback(received);
                    }
                }
            }
        }

        private void OnDestroy()
        {
            Close();
        }

        #endregion
    }
}
