/*
 * Asks the server to unlink the account's iOS ID. Start subscribes Emit to the login scene
 * manager's EmitUnlinkIosId event. Emit sends "unlink_iosId" with no body, and Result returns true
 * and pushes the success event only for a Success code.
 */
using UnityEngine;

using Newtonsoft.Json;
using System;

using ManagerActorFramework;


namespace TelneMex.BattleMedal.SocketIO
{
    public class EmitUnlinkIosId : Actor<SocketManager>, ISocketEmit
    {
        public EmitUnlinkIosId() { }
        void Start()
        {
            MonoBehaviorHelper<LoginSceneManager>.Instance.Subscribe(ManagerEvents.EmitUnlinkIosId, Emit);
        }

        public void Emit(object[] args)
        {
            MonoBehaviorHelper<SocketManager>.Instance.Emit("unlink_iosId", this);
        }

        public bool Result(string data)
        {
            SimpleResultObject result = JsonConvert.DeserializeObject<SimpleResultObject>(data);
            ResponseCode responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            if (responseCode == ResponseCode.Success)
            {
                Push(ManagerEvents.UnlinkIosIdSuccess);
                return true;
            }
            else
            {
                // Any other code, including one that falls back to WrongResponseCode, goes to the
                // error event.
                Push(ManagerEvents.UnlinkIosIdError, responseCode);
                return false;
            }
        }
    }
}
