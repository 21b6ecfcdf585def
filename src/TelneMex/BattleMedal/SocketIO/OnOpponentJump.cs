/*
 * Passes on the server's "opponent_jump" notices. The payload is read as a plain string inside the
 * result wrapper and pushed as OnOpponentJump. The subscribe and unsubscribe methods add and
 * remove this handler on the socket manager.
 */
using UnityEngine;

using Newtonsoft.Json;

using ManagerActorFramework;




namespace TelneMex.BattleMedal.SocketIO
{
    public class OnOpponentJump : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnOpponentJump() { }
        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("opponent_jump", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("opponent_jump", this);
        }

        public void On(string data)
        {
            ResultObject<string> result = JsonConvert.DeserializeObject<ResultObject<string>>(data);
            ResponseCode responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            // Subscribers get the string data alone, without the code.
            Push(ManagerEvents.OnOpponentJump, result.data);
        }
    }
}
