/*
 * Signs in with Android device info. The guest path of the login screen pushes
 * EmitSigninWithAndroidId, and Emit sends the info as signin_with_androidId. Result reads a
 * UserData reply and pushes SigninWithAndroidIdSuccess or SigninWithAndroidIdError.
 */
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO {

    public class EmitSigninWithAndroidId : ManagerActorFramework.Actor<SocketManager>, ISocketEmit {

        string data;
        void Start() {
            MonoBehaviorHelper<LoginSceneManager>.Instance.Subscribe(ManagerActorFramework.ManagerEvents.EmitSigninWithAndroidId, (args) => { Emit(args); });
        }

        public void Emit(params object[] args) {

            // The local data, holding the device-info object, shadows the field. this.data holds
            // its JSON string, which is what gets sent.
            UserAndroidDeviceInfo data = new UserAndroidDeviceInfo();
            data = (UserAndroidDeviceInfo)args[0];

            this.data = JsonConvert.SerializeObject(data);
            MonoBehaviorHelper<SocketManager>.Instance.Emit("signin_with_androidId", this, this.data);
        }

        public bool Result(string data) {

            // Unlike the link classes, the reply payload is a UserData. Success passes it alone,
            // while an error passes the response code before it.
            var returnData = JsonConvert.DeserializeObject<ResultObject<UserData>>(data);
            var responseCode = returnData.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            if (responseCode == ResponseCode.Success) {

                Push(ManagerActorFramework.ManagerEvents.SigninWithAndroidIdSuccess, returnData.data);
                return true;

            } else {

                Push(ManagerActorFramework.ManagerEvents.SigninWithAndroidIdError, responseCode, returnData.data);
                return false;

            }
        }
    }
}
