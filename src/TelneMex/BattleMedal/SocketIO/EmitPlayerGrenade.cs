/*
 * Announces a grenade thrown by the local player. Emit runs on the player manager's
 * EmitPlayerGrenade event, serializes the GrenadeSpawnData argument and sends "player_grenade". It
 * passes itself so the reply comes back to Result.
 */
using UnityEngine;

using Newtonsoft.Json;
using System;

using ManagerActorFramework;


namespace TelneMex.BattleMedal.SocketIO
{
    public class EmitPlayerGrenade : Actor<SocketManager>, ISocketEmit
    {
        private string data;

        public EmitPlayerGrenade() { }
        public void Start()
        {
            MonoBehaviorHelper<PlayerManager>.Instance.Subscribe(ManagerEvents.EmitPlayerGrenade, Emit);
        }

        /// <summary>
        /// Each call overwrites the stored payload, so data holds only the latest throw.
        /// </summary>
        public void Emit(object[] args)
        {
            var messageData = (GrenadeSpawnData)args[0];
            data = JsonConvert.SerializeObject(messageData);
            MonoBehaviorHelper<SocketManager>.Instance.Emit("player_grenade", this, data);
        }

        public bool Result(string data)
        {
            SimpleResultObject result = JsonConvert.DeserializeObject<SimpleResultObject>(data);
            ResponseCode responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            // The acknowledgement carries no data, so both events hold at most the response code.
            if (responseCode == ResponseCode.Success)
            {
                Push(ManagerEvents.PlayerGrenadeSuccess);
                return true;
            }
            else
            {
                Push(ManagerEvents.PlayerGrenadeError, responseCode);
                return false;
            }
        }
    }
}
