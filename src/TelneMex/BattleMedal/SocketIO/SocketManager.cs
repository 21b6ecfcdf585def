/*
 * Wraps one SocketIOController so that other code can subscribe to server events and emit requests
 * by name. Each subscribed event name maps to one ISocketOn, and every such event passes through
 * SocketSubscribeCallbacks, which finds the handler by the event's name. Emits register a listener
 * on eventName + "_result", whose events reach an ISocketEmit in the same way. Start wires the
 * connect and disconnect events, then clears both maps and asks every ISocketSubscribe it finds to
 * register its events.
 */
using System.Collections.Generic;
using ManagerActorFramework;
using UnitySocketIO;
using UnitySocketIO.Events;
using UnityEngine;

namespace TelneMex.BattleMedal.SocketIO
{
    public class SocketManager : Manager<SocketManager>
    {
        [Header("Socket IO")] public SocketIOController socket;

        #region Private Area

        private bool _controlledDisconnect;

        /// <summary>
        /// Holds one handler per event name; a second subscribe to the same name is ignored.
        /// </summary>
        public Dictionary<string, ISocketOn> OnEvents = new Dictionary<string, ISocketOn>();
        /// <summary>
        /// Keyed by the result name, eventName + "_result", not by the emitted name.
        /// </summary>
        public Dictionary<string, ISocketEmit> EmitEvents = new Dictionary<string, ISocketEmit>();

        /// <summary>
        /// Set by SpecialCallbacks on connect and disconnect, and keeps its default value until the
        /// first such event.
        /// </summary>
        public SocketConnectionStatus CurrentConnectionStatus { get; private set; }

        #endregion

        #region Initializer

        private void Start()
        {
            Listen(true);
            RegisterSpecialEvents();
            RegisterSocketSubscribes();
        }

        private void Listen(bool status)
        {
        }

        /// <summary>
        /// Detaches the shared callbacks for every stored name and empties both maps. The connect
        /// and disconnect listeners are not held in these maps, so they stay attached.
        /// </summary>
        private void Clear()
        {
            if (OnEvents.Count > 0)
            {
                foreach (KeyValuePair<string, ISocketOn> callback in OnEvents)
                {
                    socket.Off(callback.Key, SocketSubscribeCallbacks);
                }

                OnEvents.Clear();
            }

            if (EmitEvents.Count > 0)
            {
                foreach (KeyValuePair<string, ISocketEmit> callback in EmitEvents)
                {
                    socket.Off(callback.Key, EmitResultCallbacks);
                }

                EmitEvents.Clear();
            }
        }

        #endregion

        public void RequestConnect()
        {
            _controlledDisconnect = false;
            socket.Connect();
        }

        public void RequestDisconnect()
        {
            _controlledDisconnect = true;
            socket.Close();
        }

        private void RegisterSpecialEvents()
        {
            socket.On("connect", SpecialCallbacks);
            socket.On("disconnect", SpecialCallbacks);
        }

        public void RegisterSocketSubscribes()
        {
            // Clearing first means this can be called again to rebuild every subscription from the
            // objects found now, without duplicates.
            Clear();
            IList<ISocketSubscribe> subs = InterfaceHelper.FindObjects<ISocketSubscribe>(false);

            if (subs.Count > 0)
            {
                foreach (ISocketSubscribe subscribe in subs)
                {
                    subscribe.SocketSubscribe();
                }
            }
            else
            {
                Debug.Log("* ISocketSubsribe not found!");
            }
        }

        public void SocketSubscribe(string eventName, ISocketOn callback)
        {
            // A repeated name is logged and the new callback is dropped, so the first handler
            // keeps receiving the event.
            if (OnEvents.ContainsKey(eventName))
            {
                Debug.Log(eventName + " already subscribed!");
                return;
            }

            OnEvents.Add(eventName, callback);
            socket.On(eventName, SocketSubscribeCallbacks);
        }

        public void SocketUnsubscribe(string eventName, ISocketOn callback)
        {
            // The callback argument is not compared, so whatever handler holds this name is
            // removed.
            if (OnEvents.ContainsKey(eventName))
            {
                OnEvents.Remove(eventName);
                socket.Off(eventName, SocketSubscribeCallbacks);
            }
            else
            {
                Debug.Log("Request unsubscribe: " + eventName + " - but not subscribed!");
            }
        }

        public void Emit(string eventName, ISocketEmit callback)
        {
            string resultName = eventName + "_result";

            // The result listener is added once per name. On later emits the callback passed in is
            // not stored, so results keep going to the first one.
            if (!EmitEvents.ContainsKey(resultName))
            {
                EmitEvents.Add(resultName, callback);
                socket.On(resultName, EmitResultCallbacks);
            }

            socket.Emit(eventName);
        }

        /// <summary>
        /// Works like the overload above, but sends data as the event payload.
        /// </summary>
        public void Emit(string eventName, ISocketEmit callback, string data)
        {
            string resultName = eventName + "_result";

            if (!EmitEvents.ContainsKey(resultName))
            {
                EmitEvents.Add(resultName, callback);
                socket.On(resultName, EmitResultCallbacks);
            }

            socket.Emit(eventName, data);
        }

        #region Socket Events

        private void SpecialCallbacks(SocketIOEvent e)
        {
            if (e.name == "connect")
            {
                // The status is updated before publishing, so subscribers that read
                // CurrentConnectionStatus see the new value.
                CurrentConnectionStatus = SocketConnectionStatus.Connected;
                Publish(ManagerEvents.OnConnected);
            }
            else if (e.name == "disconnect")
            {
                CurrentConnectionStatus = SocketConnectionStatus.Disconnected;
                Publish(ManagerEvents.OnDisconnected);
            }
            else
            {
                Debug.Log("Received data: " + e.name + " - but not subscribed!");
            }
        }

        private void SocketSubscribeCallbacks(SocketIOEvent e)
        {
            if (OnEvents.ContainsKey(e.name))
            {
                // e.name is the server event name, the same key that SocketSubscribe stored.
                OnEvents[e.name].On(e.data);
            }
            else
            {
                Debug.Log("Received data: " + e.name + " - but not subscribed!");
            }
        }

        private void EmitResultCallbacks(SocketIOEvent e)
        {
            if (EmitEvents.ContainsKey(e.name))
            {
                // The handler's bool result is only logged.
                bool r = EmitEvents[e.name].Result(e.data);
                Debug.Log("# " + e.name + " : " + r + " #");
            }
            else
            {
                Debug.Log("Received data: " + e.name + " - but not subscribed!");
            }
        }

        #endregion
    }
}
