/*
 * Receives another player's respawn on "opponent_respawn". On deserializes an ExportPlayerRespawn
 * and pushes it as OnOpponentRespawn. SocketSubscribe and SocketUnsubscribe register and remove
 * this handler with the socket manager.
 */
using UnityEngine;

using Newtonsoft.Json;

using ManagerActorFramework;




namespace TelneMex.BattleMedal.SocketIO
{
    public class OnOpponentRespawn : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnOpponentRespawn() { }
        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("opponent_respawn", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("opponent_respawn", this);
        }

        public void On(string data)
        {
            ResultObject<ExportPlayerRespawn> result = JsonConvert.DeserializeObject<ResultObject<ExportPlayerRespawn>>(data);
            ResponseCode responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            // The code does not gate the push; every message is forwarded.
            Push(ManagerEvents.OnOpponentRespawn, result.data);
        }
    }
}
