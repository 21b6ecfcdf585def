/*
 * Sends a chat string on the "battle_chat" socket event and turns the server's reply into a
 * success or error event. Emit passes itself to the shared socket manager as the reply handler, so
 * the answer comes back through Result.
 */
using UnityEngine;

using Newtonsoft.Json;

using ManagerActorFramework;


namespace TelneMex.BattleMedal
{
    public class EmitBattleChat : Actor<SocketIO.SocketManager>, SocketIO.ISocketEmit
    {
        private string data;
        public EmitBattleChat() { }
        void Start()
        {
        }

        public void Emit(object[] args)
        {
            var message = (string)args[0];
            // A string serializes as a quoted JSON literal, so "hi" goes out as "\"hi\"" and a
            // null message as null.
            data = JsonConvert.SerializeObject(message);
            MonoBehaviorHelper<SocketIO.SocketManager>.Instance.Emit("battle_chat", this, data);
        }

        public bool Result(string data)
        {
            SocketIO.SimpleResultObject result = JsonConvert.DeserializeObject<SocketIO.SimpleResultObject>(data);
            ResponseCode responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            if (responseCode == ResponseCode.Success)
            {
                Push(ManagerEvents.BattleChatSuccess);
                return true;
            }
            else
            {
                Push(ManagerEvents.BattleChatError, responseCode);
                return false;
            }
        }
    }
}
