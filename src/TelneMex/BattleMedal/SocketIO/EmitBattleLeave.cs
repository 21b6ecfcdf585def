/*
 * Tells the server that the player is leaving the battle. Start hooks Emit to the battle manager's
 * EmitBattleLeave event. Emit sends "battle_leave" with no payload, and Result turns the reply's
 * code into a leave success or error event.
 */
using UnityEngine;

using Newtonsoft.Json;
using System;

using ManagerActorFramework;


namespace TelneMex.BattleMedal.SocketIO
{
    public class EmitBattleLeave : Actor<SocketManager>, ISocketEmit
    {
        public EmitBattleLeave() { }
        public void Start()
        {
            MonoBehaviorHelper<BattleManager>.Instance.Subscribe(ManagerEvents.EmitBattleLeave, Emit);
        }

        public void Emit(object[] args)
        {
            MonoBehaviorHelper<SocketManager>.Instance.Emit("battle_leave", this);
        }

        public bool Result(string data)
        {
            SimpleResultObject result = JsonConvert.DeserializeObject<SimpleResultObject>(data);
            // A code that does not convert falls back to WrongResponseCode, so it takes the error
            // branch and returns false.
            ResponseCode responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            if (responseCode == ResponseCode.Success)
            {
                Push(ManagerEvents.BattleLeaveSuccess);
                return true;
            }
            else
            {
                Push(ManagerEvents.BattleLeaveError, responseCode);
                return false;
            }
        }
    }
}
