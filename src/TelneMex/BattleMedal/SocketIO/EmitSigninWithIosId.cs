/*
 * Signs in with iOS device info. The guest path pushes a UserIosDeviceInfo, which is sent as
 * signin_with_iosId. Result reads a UserData reply into SigninWithIosIdSuccess or
 * SigninWithIosIdError.
 */
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO {

    public class EmitSigninWithIosId : ManagerActorFramework.Actor<SocketManager>, ISocketEmit {

        string data;
        void Start() {
            MonoBehaviorHelper<LoginSceneManager>.Instance.Subscribe(ManagerActorFramework.ManagerEvents.EmitSigninWithIosId, (args) => { Emit(args); });
        }

        public void Emit(params object[] args) {

            UserIosDeviceInfo iosData = new UserIosDeviceInfo();
            // The new UserIosDeviceInfo is replaced by args[0], which must be that type or the
            // cast throws.
            iosData = (UserIosDeviceInfo)args[0];

            data = JsonConvert.SerializeObject(iosData);
            MonoBehaviorHelper<SocketManager>.Instance.Emit("signin_with_iosId", this, data);
        }

        public bool Result(string data) {

            // Success pushes only the UserData; an error pushes the response code, then the data.
            var returnData = JsonConvert.DeserializeObject<ResultObject<UserData>>(data);
            var responseCode = returnData.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            if (responseCode == ResponseCode.Success) {

                Push(ManagerActorFramework.ManagerEvents.SigninWithIosIdSuccess, returnData.data);
                return true;

            } else {

                Push(ManagerActorFramework.ManagerEvents.SigninWithIosIdError, responseCode, returnData.data);
                return false;

            }
        }
    }
}
