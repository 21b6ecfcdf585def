/*
 * Registers for the socket event "opponent_weapon_reload". Each message is parsed as a
 * ResultObject<string>, and its data string is pushed as OnOpponentWeaponReload. The response code
 * is decoded, falling back to WrongResponseCode.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnOpponentWeaponReload : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        // Subscribe
        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("opponent_weapon_reload", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("opponent_weapon_reload", this);
        }

        public void On(string data)
        {
            ResultObject<string> result = JsonConvert.DeserializeObject<ResultObject<string>>(data);
            ResponseCode status = result.code.ToEnum(ResponseCode.WrongResponseCode);

            Push(ManagerEvents.OnOpponentWeaponReload, result.data);
        }
    }
}
