/*
 * Reports bullet damage to the server. The prefabs manager's EmitDamageBullet event drives Emit,
 * which serializes the BulletDamageData argument and sends it as "damage_bullet". Result maps the
 * acknowledgement to a success or an error event that carries only the code.
 */
using UnityEngine;

using Newtonsoft.Json;
using System;

using ManagerActorFramework;

namespace TelneMex.BattleMedal.SocketIO
{
    public class EmitDamageBullet : Actor<SocketManager>, ISocketEmit
    {
        private string data;

        public EmitDamageBullet() { }
        public void Start()
        {
            MonoBehaviorHelper<BattlePrefabsManager>.Instance.Subscribe(ManagerEvents.EmitDamageBullet, Emit);
        }

        public void Emit(object[] args)
        {
            // args must hold a BulletDamageData at index 0. An empty array or an object of another
            // type throws before anything is sent.
            var messageData = (BulletDamageData)args[0];
            data = JsonConvert.SerializeObject(messageData);
            MonoBehaviorHelper<SocketManager>.Instance.Emit("damage_bullet", this, data);
        }

        public bool Result(string data)
        {
            SimpleResultObject result = JsonConvert.DeserializeObject<SimpleResultObject>(data);
            ResponseCode responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            if (responseCode == ResponseCode.Success)
            {
                Push(ManagerEvents.DamageBulletSuccess);
                return true;
            }
            else
            {
                Push(ManagerEvents.DamageBulletError, responseCode);
                return false;
            }
        }
    }
}
