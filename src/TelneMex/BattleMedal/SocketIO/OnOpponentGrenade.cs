/*
 * Receives grenades thrown by other players, which the server reports on "opponent_grenade". On
 * unwraps the ExportGrenadeSpawnData and pushes it as OnOpponentGrenade. SocketSubscribe and
 * SocketUnsubscribe register and remove the handler.
 */
using UnityEngine;

using Newtonsoft.Json;

using ManagerActorFramework;




namespace TelneMex.BattleMedal.SocketIO
{
    public class OnOpponentGrenade : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnOpponentGrenade() { }
        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("opponent_grenade", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("opponent_grenade", this);
        }

        public void On(string data)
        {
            ResultObject<ExportGrenadeSpawnData> result = JsonConvert.DeserializeObject<ResultObject<ExportGrenadeSpawnData>>(data);
            ResponseCode responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            // Only the spawn data is forwarded; the response code is not passed on.
            Push(ManagerEvents.OnOpponentGrenade, result.data);
        }
    }
}
