/*
 * Signs in with email and password. LoginUiActor pushes a checked UserEmailInfo, Emit sends its
 * JSON as signin_with_email, and Result turns the UserData reply into SigninWithEmailSuccess or
 * SigninWithEmailError.
 */
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO {

    public class EmitSigninWithEmail : ManagerActorFramework.Actor<SocketManager>, ISocketEmit {

        string data;
        void Start() {
            MonoBehaviorHelper<LoginSceneManager>.Instance.Subscribe(ManagerActorFramework.ManagerEvents.EmitSigninWithEmail, (args) => { Emit(args); });
        }

        public void Emit(params object[] args) {

            // The local data shadows the field, which receives the JSON string actually sent.
            // args[0] must be a UserEmailInfo.
            var data = (UserEmailInfo)args[0];
            this.data = JsonConvert.SerializeObject(data);
            MonoBehaviorHelper<SocketManager>.Instance.Emit("signin_with_email", this, this.data);
        }

        public bool Result(string data) {

            // On failure the response code is pushed ahead of the returned data and false is
            // returned.
            var returnData = JsonConvert.DeserializeObject<ResultObject<UserData>>(data);
            var responseCode = returnData.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            if (responseCode == ResponseCode.Success) {

                Push(ManagerActorFramework.ManagerEvents.SigninWithEmailSuccess, returnData.data);
                return true;

            } else {

                Push(ManagerActorFramework.ManagerEvents.SigninWithEmailError, responseCode, returnData.data);
                return false;

            }
        }
    }
}
