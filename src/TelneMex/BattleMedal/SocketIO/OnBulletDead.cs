/*
 * Handles "bullet_dead" notices from the server. Once the handler is registered with the socket
 * manager through SocketSubscribe, each notice is deserialized into an ExportBulletDeadData and
 * pushed as OnBulletDead. SocketUnsubscribe stops delivery.
 */
using UnityEngine;

using Newtonsoft.Json;

using ManagerActorFramework;




namespace TelneMex.BattleMedal.SocketIO
{
    public class OnBulletDead : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnBulletDead() { }
        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("bullet_dead", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("bullet_dead", this);
        }

        public void On(string data)
        {
            // Malformed JSON makes the deserializer throw, so nothing is pushed.
            ResultObject<ExportBulletDeadData> result = JsonConvert.DeserializeObject<ResultObject<ExportBulletDeadData>>(data);
            ResponseCode responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            Push(ManagerEvents.OnBulletDead, result.data);
        }
    }
}
