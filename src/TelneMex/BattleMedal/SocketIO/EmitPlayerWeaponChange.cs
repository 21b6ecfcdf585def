/*
 * Asks the server to switch the local player's weapon. Emit, fired by the player manager's
 * EmitPlayerWeaponChange event, sends "player_weapon_change" with no payload. Result reads a
 * boolean from the reply and forwards it on both the success and the error event.
 */
using UnityEngine;

using Newtonsoft.Json;
using System;

using ManagerActorFramework;


namespace TelneMex.BattleMedal.SocketIO
{
    public class EmitPlayerWeaponChange : Actor<SocketManager>, ISocketEmit
    {
        public EmitPlayerWeaponChange() { }
        public void Start()
        {
            MonoBehaviorHelper<PlayerManager>.Instance.Subscribe(ManagerEvents.EmitPlayerWeaponChange, Emit);
        }

        public void Emit(object[] args)
        {
            MonoBehaviorHelper<SocketManager>.Instance.Emit("player_weapon_change", this);
        }

        public bool Result(string data)
        {
            ResultObject<bool> result = JsonConvert.DeserializeObject<ResultObject<bool>>(data);
            ResponseCode responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            if (responseCode == ResponseCode.Success)
            {
                Push(ManagerEvents.PlayerWeaponChangeSuccess, result.data);
                return true;
            }
            else
            {
                // The error event sends the code first and the boolean second.
                Push(ManagerEvents.PlayerWeaponChangeError, responseCode, result.data);
                return false;
            }
        }
    }
}
