/*
 * Joins a battle. When the battle manager raises EmitBattleJoin, Emit serializes a JoinBattleData
 * and sends it as "battle_join", naming itself as the reply handler. Result reads the reply as
 * PlayerData and pushes it with either the success or the error event.
 */
using UnityEngine;

using Newtonsoft.Json;
using System;

using ManagerActorFramework;

namespace TelneMex.BattleMedal.SocketIO
{
    /// <summary>
    /// Join request payload; the character stays Character.Unkown unless the caller sets it before
    /// emitting.
    /// </summary>
    public class JoinBattleData
    {
        public Character character = Character.Unkown;
    }
    public class EmitBattleJoin : Actor<SocketManager>, ISocketEmit
    {
        private string data;
        public EmitBattleJoin() { }
        public void Start()
        {
            MonoBehaviorHelper<BattleManager>.Instance.Subscribe(ManagerEvents.EmitBattleJoin, Emit);
        }

        public void Emit(object[] args)
        {
            var messageData = (JoinBattleData)args[0];
            data = JsonConvert.SerializeObject(messageData);
            MonoBehaviorHelper<SocketManager>.Instance.Emit("battle_join", this, data);
        }

        public bool Result(string data)
        {
            ResultObject<PlayerData> result = JsonConvert.DeserializeObject<ResultObject<PlayerData>>(data);
            ResponseCode responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            if (responseCode == ResponseCode.Success)
            {
                Push(ManagerEvents.BattleJoinSuccess, result.data);
                return true;
            }
            else
            {
                // The error event carries the response code first, then whatever player data came
                // back.
                Push(ManagerEvents.BattleJoinError, responseCode, result.data);
                return false;
            }
        }
    }
}
