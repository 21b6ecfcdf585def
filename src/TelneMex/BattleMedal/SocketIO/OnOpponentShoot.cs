/*
 * Receives shots fired by other players from the server's "opponent_shoot" event. On parses each
 * shot into a ShootExportData and pushes it as OnOpponentShoot. The subscribe pair controls
 * whether the socket manager delivers the event here.
 */
using UnityEngine;

using Newtonsoft.Json;

using ManagerActorFramework;




namespace TelneMex.BattleMedal.SocketIO
{
    public class OnOpponentShoot : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnOpponentShoot() { }
        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("opponent_shoot", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("opponent_shoot", this);
        }

        public void On(string data)
        {
            ResultObject<ShootExportData> result = JsonConvert.DeserializeObject<ResultObject<ShootExportData>>(data);
            ResponseCode responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            // Only the shot data is forwarded, not the code.
            Push(ManagerEvents.OnOpponentShoot, result.data);
        }
    }
}
