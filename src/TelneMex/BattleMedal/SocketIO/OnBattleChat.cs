/*
 * Relays chat messages that the server sends on "battle_chat" to the rest of the game.
 * SocketSubscribe and SocketUnsubscribe add and remove this handler on the shared socket manager.
 * On unwraps the string payload and pushes it as OnBattleChat.
 */
using UnityEngine;

using Newtonsoft.Json;

using ManagerActorFramework;




namespace TelneMex.BattleMedal.SocketIO
{
    public class OnBattleChat : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnBattleChat() { }
        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("battle_chat", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("battle_chat", this);
        }

        public void On(string data)
        {
            var result = JsonConvert.DeserializeObject<ResultObject<string>>(data);
            var responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            // The push does not depend on the code, so every message received is forwarded.
            Push(ManagerEvents.OnBattleChat, result.data);
        }
    }
}
