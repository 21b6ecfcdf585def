/*
 * Forwards informational text from the server's "info_message" event. On deserializes a result
 * wrapper with string data and pushes that string as OnInfoMessage. SocketSubscribe and
 * SocketUnsubscribe must use the same event name to attach and detach this handler.
 */
using UnityEngine;

using Newtonsoft.Json;

using ManagerActorFramework;




namespace TelneMex.BattleMedal.SocketIO
{
    public class OnInfoMessage : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnInfoMessage() { }

        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("info_message", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("info_message", this);
        }

        public void On(string data)
        {
            var result = JsonConvert.DeserializeObject<ResultObject<string>>(data);
            var responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            Push(ManagerEvents.OnInfoMessage, result.data);
        }
    }
}
