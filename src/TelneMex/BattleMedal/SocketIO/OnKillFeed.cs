/*
 * Relays kill feed entries sent on "kill_feed". Each message is read as a result object holding a
 * string, and only that string is pushed as OnKillFeed, whatever its code. The two socket methods
 * start and stop delivery.
 */
using UnityEngine;

using Newtonsoft.Json;

using ManagerActorFramework;




namespace TelneMex.BattleMedal.SocketIO
{
    public class OnKillFeed : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnKillFeed() { }
        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("kill_feed", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("kill_feed", this);
        }

        public void On(string data)
        {
            var result = JsonConvert.DeserializeObject<ResultObject<string>>(data);
            var responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            Push(ManagerEvents.OnKillFeed, result.data);
        }
    }
}
