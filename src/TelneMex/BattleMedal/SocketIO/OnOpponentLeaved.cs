/*
 * Relays the server's "opponent_leaved" event, which reports that another player has left. On
 * reads the wrapped string data and pushes it as OnOpponentLeaved, regardless of the code.
 * SocketSubscribe and SocketUnsubscribe toggle delivery.
 */
using UnityEngine;

using Newtonsoft.Json;

using ManagerActorFramework;




namespace TelneMex.BattleMedal.SocketIO
{
    public class OnOpponentLeaved : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnOpponentLeaved() { }
        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("opponent_leaved", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("opponent_leaved", this);
        }

        public void On(string data)
        {
            var result = JsonConvert.DeserializeObject<ResultObject<string>>(data);
            var responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            Push(ManagerEvents.OnOpponentLeaved, result.data);
        }
    }
}
