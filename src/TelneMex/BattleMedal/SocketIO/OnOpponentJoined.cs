/*
 * Learns from the server's "opponent_joined" event that another player has joined. On parses an
 * ExportPlayerJoined and pushes it as OnOpponentJoined. SocketSubscribe and SocketUnsubscribe
 * decide whether the socket manager delivers the event here.
 */
using UnityEngine;

using Newtonsoft.Json;

using ManagerActorFramework;




namespace TelneMex.BattleMedal.SocketIO
{
    public class OnOpponentJoined : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnOpponentJoined() { }
        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("opponent_joined", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("opponent_joined", this);
        }

        public void On(string data)
        {
            ResultObject<ExportPlayerJoined> result = JsonConvert.DeserializeObject<ResultObject<ExportPlayerJoined>>(data);
            ResponseCode responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            // The push happens for every message, whatever its code.
            Push(ManagerEvents.OnOpponentJoined, result.data);
        }
    }
}
