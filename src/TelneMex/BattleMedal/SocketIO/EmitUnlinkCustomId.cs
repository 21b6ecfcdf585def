/*
 * Asks the server to unlink the account's custom ID. The login scene manager's EmitUnlinkCustomId
 * event triggers Emit, which sends "unlink_customId" with no payload. Result pushes a success
 * event, or an error event that carries the response code.
 */
using UnityEngine;

using Newtonsoft.Json;
using System;

using ManagerActorFramework;


namespace TelneMex.BattleMedal.SocketIO
{
    public class EmitUnlinkCustomId : Actor<SocketManager>, ISocketEmit
    {
        public EmitUnlinkCustomId() { }
        void Start()
        {
            MonoBehaviorHelper<LoginSceneManager>.Instance.Subscribe(ManagerEvents.EmitUnlinkCustomId, Emit);
        }

        public void Emit(object[] args)
        {
            // Socket.IO event names are case-sensitive, so the mixed-case spelling must stay
            // exactly as it is.
            MonoBehaviorHelper<SocketManager>.Instance.Emit("unlink_customId", this);
        }

        public bool Result(string data)
        {
            SimpleResultObject result = JsonConvert.DeserializeObject<SimpleResultObject>(data);
            ResponseCode responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            if (responseCode == ResponseCode.Success)
            {
                Push(ManagerEvents.UnlinkCustomIdSuccess);
                return true;
            }
            else
            {
                Push(ManagerEvents.UnlinkCustomIdError, responseCode);
                return false;
            }
        }
    }
}
