/*
 * Receives other players' controller updates from the server's "opponent_controller" event. On
 * deserializes each update into a ControllerExportData and pushes it as OnOpponentController. The
 * subscribe pair attaches and detaches this handler on the socket manager.
 */
using UnityEngine;

using Newtonsoft.Json;

using ManagerActorFramework;




namespace TelneMex.BattleMedal.SocketIO
{
    public class OnOpponentController : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public OnOpponentController() { }
        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("opponent_controller", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("opponent_controller", this);
        }

        public void On(string data)
        {
            ResultObject<ControllerExportData> result = JsonConvert.DeserializeObject<ResultObject<ControllerExportData>>(data);
            ResponseCode responseCode = result.code.ToEnum(ResponseCode.WrongResponseCode);
            // The payload is pushed for every message, without checking the code.
            Push(ManagerEvents.OnOpponentController, result.data);
        }
    }
}
