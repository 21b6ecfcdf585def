/*
 * Signs in through Facebook. A UserFacebookInfo taken from the EmitSigninWithFacebook event is
 * serialized and sent as signin_with_facebook. The UserData reply is pushed as
 * SigninWithFacebookSuccess or SigninWithFacebookError.
 */
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO {

    public class EmitSigninWithFacebook : ManagerActorFramework.Actor<SocketManager>, ISocketEmit {

        string data;
        void Start() {
            MonoBehaviorHelper<LoginSceneManager>.Instance.Subscribe(ManagerActorFramework.ManagerEvents.EmitSigninWithFacebook, (args) => { Emit(args); });
        }

        public void Emit(params object[] args) {

            // args[0] must be a UserFacebookInfo or the cast throws; this.data keeps the
            // serialized string that is emitted.
            var data = (UserFacebookInfo)args[0];
            this.data = JsonConvert.SerializeObject(data);
            MonoBehaviorHelper<SocketManager>.Instance.Emit("signin_with_facebook", this, this.data);
        }

        public bool Result(string data) {

            // WrongResponseCode is the default handed to ToEnum; every code except Success leads
            // to the error push and false.
            var returnData = JsonConvert.DeserializeObject<ResultObject<UserData>>(data);
            var responseCode = returnData.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            if (responseCode == ResponseCode.Success) {

                Push(ManagerActorFramework.ManagerEvents.SigninWithFacebookSuccess, returnData.data);
                return true;

            } else {

                Push(ManagerActorFramework.ManagerEvents.SigninWithFacebookError, responseCode, returnData.data);
                return false;

            }
        }
    }
}
