/*
 * Requests the current game status. The game scene manager's EmitGetGameStatus event triggers
 * Emit, which sends "game_status" with no payload. Result parses a GameStatus from the reply and
 * pushes it with the success event, or with the code on the error event.
 */
using UnityEngine;

using Newtonsoft.Json;
using System;

using ManagerActorFramework;


namespace TelneMex.BattleMedal.SocketIO
{
    public class EmitGetGameStatus : Actor<SocketManager>, ISocketEmit
    {
        public EmitGetGameStatus() { }
        public void Start()
        {
            MonoBehaviorHelper<GameSceneManager>.Instance.Subscribe(ManagerEvents.EmitGetGameStatus, Emit);
        }

        public void Emit(object[] args)
        {
            MonoBehaviorHelper<SocketManager>.Instance.Emit("game_status", this);
        }

        public bool Result(string data)
        {
            ResultObject<GameStatus> result = JsonConvert.DeserializeObject<ResultObject<GameStatus>>(data);
            ResponseCode responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            if (responseCode == ResponseCode.Success)
            {
                // Receivers get the GameStatus object itself, not the result wrapper.
                Push(ManagerEvents.GetGameStatusSuccess, result.data);
                return true;
            }
            else
            {
                Push(ManagerEvents.GetGameStatusError, responseCode, result.data);
                return false;
            }
        }   
    }
}
