/*
 * Forwards bonus messages that the server pushes on "bonus_message". While this handler is
 * subscribed through the socket manager, each incoming message is parsed as a result object. Its
 * string data is then pushed as OnBonusMessage, whatever code the message carries.
 */
using UnityEngine;

using Newtonsoft.Json;

using ManagerActorFramework;




namespace TelneMex.BattleMedal.SocketIO
{
    public class OnBonusMessage : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnBonusMessage() { }
        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("bonus_message", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("bonus_message", this);
        }

        public void On(string data)
        {
            ResultObject<string> result = JsonConvert.DeserializeObject<ResultObject<string>>(data);
            ResponseCode responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            Push(ManagerEvents.OnBonusMessage, result.data);
        }
    }
}
