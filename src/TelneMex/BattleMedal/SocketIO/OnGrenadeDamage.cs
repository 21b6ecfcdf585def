/*
 * Receives grenade damage from the server on "grenade_damage" and passes it on. On unwraps the
 * ExportGrenadeDamageData and pushes it as OnGrenadeDamage. The subscribe and unsubscribe methods
 * register and remove this handler under that event name on the socket manager.
 */
using UnityEngine;

using Newtonsoft.Json;

using ManagerActorFramework;




namespace TelneMex.BattleMedal.SocketIO
{
    public class OnGrenadeDamage : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnGrenadeDamage() { }
        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("grenade_damage", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("grenade_damage", this);
        }

        public void On(string data)
        {
            ResultObject<ExportGrenadeDamageData> result = JsonConvert.DeserializeObject<ResultObject<ExportGrenadeDamageData>>(data);
            ResponseCode responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            Push(ManagerEvents.OnGrenadeDamage, result.data);
        }
    }
}
