/*
 * Signals a jump by the local player. Start links Emit to the player manager's EmitPlayerJump
 * event. Emit ignores its arguments and sends "player_jump" with no body, and Result turns the
 * reply code into a jump success or error event.
 */
using UnityEngine;

using Newtonsoft.Json;
using System;

using ManagerActorFramework;


namespace TelneMex.BattleMedal.SocketIO
{
    public class EmitPlayerJump : Actor<SocketManager>, ISocketEmit
    {
        public EmitPlayerJump() { }
        public void Start()
        {
            MonoBehaviorHelper<PlayerManager>.Instance.Subscribe(ManagerEvents.EmitPlayerJump, Emit);
        }

        public void Emit(object[] args)
        {
            // This overload takes no payload, so nothing in args reaches the server.
            MonoBehaviorHelper<SocketManager>.Instance.Emit("player_jump", this);
        }

        public bool Result(string data)
        {
            SimpleResultObject result = JsonConvert.DeserializeObject<SimpleResultObject>(data);
            ResponseCode responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            if (responseCode == ResponseCode.Success)
            {
                Push(ManagerEvents.PlayerJumpSuccess);
                return true;
            }
            else
            {
                Push(ManagerEvents.PlayerJumpError, responseCode);
                return false;
            }
        }
    }
}
