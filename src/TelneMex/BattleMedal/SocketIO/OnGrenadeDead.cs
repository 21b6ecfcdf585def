/*
 * Handles "grenade_dead" notices from the server. While the handler is subscribed, On deserializes
 * each message into an ExportGrenadeDeadData and pushes it as OnGrenadeDead. SocketUnsubscribe
 * removes the handler from the socket manager.
 */
using UnityEngine;

using Newtonsoft.Json;

using ManagerActorFramework;




namespace TelneMex.BattleMedal.SocketIO
{
    public class OnGrenadeDead : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnGrenadeDead() { }
        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("grenade_dead", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("grenade_dead", this);
        }

        public void On(string data)
        {
            // Subscribers receive only the inner data, not the code.
            ResultObject<ExportGrenadeDeadData> result = JsonConvert.DeserializeObject<ResultObject<ExportGrenadeDeadData>>(data);
            ResponseCode responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            Push(ManagerEvents.OnGrenadeDead, result.data);
        }
    }
}
