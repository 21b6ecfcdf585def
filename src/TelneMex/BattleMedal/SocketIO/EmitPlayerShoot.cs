/*
 * Reports a shot fired by the local player. The player manager's EmitPlayerShoot event hands Emit
 * a ShootData, which is serialized and sent as "player_shoot" with this object as the reply
 * handler. Result reduces the answer to a shoot success or error event.
 */
using UnityEngine;

using Newtonsoft.Json;
using System;

using ManagerActorFramework;


namespace TelneMex.BattleMedal.SocketIO
{
    public class EmitPlayerShoot : Actor<SocketManager>, ISocketEmit
    {
        private string data;

        public EmitPlayerShoot() { }
        public void Start()
        {
            MonoBehaviorHelper<PlayerManager>.Instance.Subscribe(ManagerEvents.EmitPlayerShoot, Emit);
        }

        public void Emit(object[] args)
        {
            // The cast expects a ShootData at args[0]. An empty array or a different type throws,
            // and nothing is emitted.
            var messageData = (ShootData)args[0];
            data = JsonConvert.SerializeObject(messageData);
            MonoBehaviorHelper<SocketManager>.Instance.Emit("player_shoot", this, data);
        }

        public bool Result(string data)
        {
            SimpleResultObject result = JsonConvert.DeserializeObject<SimpleResultObject>(data);
            ResponseCode responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            if (responseCode == ResponseCode.Success)
            {
                Push(ManagerEvents.PlayerShootSuccess);
                return true;
            }
            else
            {
                Push(ManagerEvents.PlayerShootError, responseCode);
                return false;
            }
        }
    }
}
