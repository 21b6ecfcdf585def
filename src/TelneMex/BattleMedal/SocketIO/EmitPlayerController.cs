/*
 * Sends the local player's controller state to the server. The player manager's
 * EmitPlayerController event passes a ControllerData to Emit, which serializes it and sends
 * "player_controller". Result only reports whether the server accepted it.
 */
using UnityEngine;

using Newtonsoft.Json;
using System;

using ManagerActorFramework;

namespace TelneMex.BattleMedal.SocketIO
{
    public class EmitPlayerController : Actor<SocketManager>, ISocketEmit
    {
        private string data;

        public EmitPlayerController() { }
        public void Start()
        {
            MonoBehaviorHelper<PlayerManager>.Instance.Subscribe(ManagerEvents.EmitPlayerController, Emit);
        }

        public void Emit(object[] args)
        {
            var messageData = (ControllerData)args[0];
            data = JsonConvert.SerializeObject(messageData);
            MonoBehaviorHelper<SocketManager>.Instance.Emit("player_controller", this, data);
        }

        public bool Result(string data)
        {
            SimpleResultObject result = JsonConvert.DeserializeObject<SimpleResultObject>(data);
            ResponseCode responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            // Only a Success code pushes the success event and returns true. Every other code,
            // including an unrecognised one mapped to WrongResponseCode, is pushed as an error and
            // returns false.
            if (responseCode == ResponseCode.Success)
            {
                Push(ManagerEvents.PlayerControllerSuccess);
                return true;
            }
            else
            {
                Push(ManagerEvents.PlayerControllerError, responseCode);
                return false;
            }
        }
    }
}
