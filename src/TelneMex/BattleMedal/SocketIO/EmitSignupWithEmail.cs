/*
 * Registers a new account by email. LoginUiActor pushes a UserEmailInfo with email, password and
 * gender, and Emit sends its JSON as signup_with_email. The UserData reply becomes
 * SignupWithEmailSuccess or SignupWithEmailError.
 */
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO {

    public class EmitSignupWithEmail : ManagerActorFramework.Actor<SocketManager>, ISocketEmit {

        string data;
        public void Start() {

            MonoBehaviorHelper<LoginSceneManager>.Instance.Subscribe(ManagerActorFramework.ManagerEvents.EmitSignupWithEmail, (args) => { Emit(args); });
        }

        public void Emit(params object[] args) {

            // args[0] must be a UserEmailInfo. The gender set by LoginUiActor is serialized along
            // with email and password.
            var data = (UserEmailInfo)args[0];

            this.data = JsonConvert.SerializeObject(data);
            MonoBehaviorHelper<SocketManager>.Instance.Emit("signup_with_email", this, this.data);
        }

        public bool Result(string data) {

            // Returns true only when the code maps to Success; any other code, including the
            // WrongResponseCode default, takes the error branch.
            var returnData = JsonConvert.DeserializeObject<ResultObject<UserData>>(data);
            var responseCode = returnData.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            if (responseCode == ResponseCode.Success) {

                Push(ManagerActorFramework.ManagerEvents.SignupWithEmailSuccess, returnData.data);
                return true;

            } else {

                Push(ManagerActorFramework.ManagerEvents.SignupWithEmailError, responseCode, returnData.data);
                return false;

            }
        }
    }
}
