/*
 * Links Android device info to the account. Emit serializes a UserAndroidDeviceInfo to JSON and
 * sends it as link_androidId, and Result reads the reply into LinkAndroidIdSuccess or
 * LinkAndroidIdError. The subscription to EmitLinkAndroidId is made in Start.
 */
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO {

    public class EmitLinkAndroidId : ManagerActorFramework.Actor<SocketManager>, ISocketEmit {

        string data;
        void Start() {
            MonoBehaviorHelper<LoginSceneManager>.Instance.Subscribe(ManagerActorFramework.ManagerEvents.EmitLinkAndroidId, (args) => { Emit(args); });
        }

        public void Emit(params object[] args) {

            UserAndroidDeviceInfo androidData = new UserAndroidDeviceInfo();
            // args[0] must be a UserAndroidDeviceInfo or the cast throws InvalidCastException. A
            // null passes the cast and serializes as JSON null.
            androidData = (UserAndroidDeviceInfo)args[0];

            data = JsonConvert.SerializeObject(androidData);
            MonoBehaviorHelper<SocketManager>.Instance.Emit("link_androidId", this, data);
        }

        public bool Result(string data) {

            // Both outcomes add UserDeviceLinkProvider.AndroidId as their last argument. The
            // method returns true only when the code maps to Success.
            var returnData = JsonConvert.DeserializeObject<ResultObject<UserAndroidDeviceInfo>>(data);
            var responseCode = returnData.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            if (responseCode == ResponseCode.Success) {

                Push(ManagerActorFramework.ManagerEvents.LinkAndroidIdSuccess, returnData.data, UserDeviceLinkProvider.AndroidId);
                return true;

            } else {

                Push(ManagerActorFramework.ManagerEvents.LinkAndroidIdError, responseCode, returnData.data, UserDeviceLinkProvider.AndroidId);
                return false;

            }
        }
    }
}
