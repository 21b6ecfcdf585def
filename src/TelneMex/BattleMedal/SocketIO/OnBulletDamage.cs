/*
 * Listens for "bullet_damage" from the server and republishes it. On parses each message into an
 * ExportBulletDamageData and pushes it as OnBulletDamage. SocketSubscribe and SocketUnsubscribe
 * control whether the socket manager delivers the event here.
 */
using UnityEngine;

using Newtonsoft.Json;

using ManagerActorFramework;




namespace TelneMex.BattleMedal.SocketIO
{
    public class OnBulletDamage : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnBulletDamage() { }
        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("bullet_damage", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("bullet_damage", this);
        }

        public void On(string data)
        {
            ResultObject<ExportBulletDamageData> result = JsonConvert.DeserializeObject<ResultObject<ExportBulletDamageData>>(data);
            ResponseCode responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            // The response code plays no part here; the payload is pushed for every message.
            Push(ManagerEvents.OnBulletDamage, result.data);
        }
    }
}
