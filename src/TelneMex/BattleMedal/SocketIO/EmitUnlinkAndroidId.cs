/*
 * Removes the Android id link from the account. Emit sends unlink_androidId with no payload.
 * Result pushes UnlinkAndroidIdSuccess, or UnlinkAndroidIdError carrying the response code.
 */
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO {

    public class EmitUnlinkAndroidId : ManagerActorFramework.Actor<SocketManager>, ISocketEmit {

        void Start() {
            MonoBehaviorHelper<LoginSceneManager>.Instance.Subscribe(ManagerActorFramework.ManagerEvents.EmitUnlinkAndroidId, (args) => { Emit(args); });
        }

        public void Emit(params object[] args) {

            // The event arguments are ignored; only the event name and this are handed to
            // SocketManager.Emit.
            MonoBehaviorHelper<SocketManager>.Instance.Emit("unlink_androidId", this);
        }

        public bool Result(string data) {

            // The reply is read as a SimpleResultObject and only its code is used. The success
            // event carries no arguments.
            var returnData = JsonConvert.DeserializeObject<SimpleResultObject>(data);
            var responseCode = returnData.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            if (responseCode == ResponseCode.Success) {

                Push(ManagerActorFramework.ManagerEvents.UnlinkAndroidIdSuccess);
                return true;

            } else {

                Push(ManagerActorFramework.ManagerEvents.UnlinkAndroidIdError, responseCode);
                return false;
            }
        }
    }
}
