/*
 * Receives another player's weapon switch on "opponent_weapon_changed". On deserializes an
 * ExportWeaponChange and pushes it as OnOpponentWeaponChanged. SocketSubscribe and
 * SocketUnsubscribe must use this exact event name to attach and detach the handler.
 */
using UnityEngine;

using Newtonsoft.Json;

using ManagerActorFramework;




namespace TelneMex.BattleMedal.SocketIO
{
    public class OnOpponentWeaponChanged : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnOpponentWeaponChanged() { }
        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("opponent_weapon_changed", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("opponent_weapon_changed", this);
        }

        public void On(string data)
        {
            ResultObject<ExportWeaponChange> result = JsonConvert.DeserializeObject<ResultObject<ExportWeaponChange>>(data);
            ResponseCode responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            // The push happens for every message, whatever code it carries.
            Push(ManagerEvents.OnOpponentWeaponChanged, result.data);
        }
    }
}
