/*
 * Requests a reload of the local player's weapon. Start subscribes Emit to the player manager's
 * EmitPlayerWeaponReload event. Emit sends "player_weapon_reload" with no body, and Result turns
 * the reply's code into a reload success or error event.
 */
using UnityEngine;

using Newtonsoft.Json;
using System;

using ManagerActorFramework;


namespace TelneMex.BattleMedal.SocketIO
{
    public class EmitPlayerWeaponReload : Actor<SocketManager>, ISocketEmit
    {
        public EmitPlayerWeaponReload() { }
        public void Start()
        {
            MonoBehaviorHelper<PlayerManager>.Instance.Subscribe(ManagerEvents.EmitPlayerWeaponReload, Emit);
        }

        public void Emit(object[] args)
        {
            MonoBehaviorHelper<SocketManager>.Instance.Emit("player_weapon_reload", this);
        }

        public bool Result(string data)
        {
            SimpleResultObject result = JsonConvert.DeserializeObject<SimpleResultObject>(data);
            ResponseCode responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            // Only Success returns true. An unrecognised code becomes WrongResponseCode and is
            // reported through the error event.
            if (responseCode == ResponseCode.Success)
            {
                Push(ManagerEvents.PlayerWeaponReloadSuccess);
                return true;
            }
            else
            {
                Push(ManagerEvents.PlayerWeaponReloadError, responseCode);
                return false;
            }
        }
    }
}
