/*
 * Asks the server to respawn the local player, reusing the join request shape. Emit serializes a
 * JoinBattleData, so the character can be chosen again, and sends "player_respawn". Result reads
 * PlayerData back just as a join does and pushes it with the respawn events.
 */
using UnityEngine;

using Newtonsoft.Json;
using System;

using ManagerActorFramework;


namespace TelneMex.BattleMedal.SocketIO
{
    public class EmitPlayerRespawn : Actor<SocketManager>, ISocketEmit
    {
        private string data;

        public EmitPlayerRespawn() { }
        public void Start()
        {
            MonoBehaviorHelper<PlayerManager>.Instance.Subscribe(ManagerEvents.EmitPlayerRespawn, Emit);
        }

        public void Emit(object[] args)
        {
            var messageData = (JoinBattleData)args[0];
            data = JsonConvert.SerializeObject(messageData);
            MonoBehaviorHelper<SocketManager>.Instance.Emit("player_respawn", this, data);
        }

        public bool Result(string data)
        {
            ResultObject<PlayerData> result = JsonConvert.DeserializeObject<ResultObject<PlayerData>>(data);
            ResponseCode responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            if (responseCode == ResponseCode.Success)
            {
                Push(ManagerEvents.PlayerRespawnSuccess, result.data);
                return true;
            }
            else
            {
                // On failure, handlers receive the code and then the returned player data, in that
                // order.
                Push(ManagerEvents.PlayerRespawnError, responseCode, result.data);
                return false;
            }
        }
    }
}
