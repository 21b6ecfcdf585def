/*
 * Reports grenade damage in the same way bullet damage is reported. Emit runs on the prefabs
 * manager's EmitDamageGrenade event, serializes the GrenadeDamageData it is given and emits
 * "damage_grenade". Result then reduces the server's answer to a success or error event.
 */
using UnityEngine;

using Newtonsoft.Json;
using System;

using ManagerActorFramework;

namespace TelneMex.BattleMedal.SocketIO
{
    public class EmitDamageGrenade : Actor<SocketManager>, ISocketEmit
    {
        /// <summary>
        /// Holds the last serialized payload. Result's own data parameter hides this field, so
        /// Result reads only the reply.
        /// </summary>
        private string data;
        public EmitDamageGrenade() { }

        public void Start()
        {
            MonoBehaviorHelper<BattlePrefabsManager>.Instance.Subscribe(ManagerEvents.EmitDamageGrenade, Emit);
        }

        public void Emit(object[] args)
        {
            var messageData = (GrenadeDamageData)args[0];
            data = JsonConvert.SerializeObject(messageData);
            MonoBehaviorHelper<SocketManager>.Instance.Emit("damage_grenade", this, data);
        }

        public bool Result(string data)
        {
            SimpleResultObject result = JsonConvert.DeserializeObject<SimpleResultObject>(data);
            ResponseCode responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            if (responseCode == ResponseCode.Success)
            {
                Push(ManagerEvents.DamageGrenadeSuccess);
                return true;
            }
            else
            {
                Push(ManagerEvents.DamageGrenadeError, responseCode);
                return false;
            }
        }
    }
}
