/*
 * Signs in with a custom id on platforms that are neither Android nor iOS. A UserCustomIdInfo is
 * sent as signin_with_customId. The UserData reply becomes SigninWithCustomIdSuccess or
 * SigninWithCustomIdError.
 */
using Newtonsoft.Json;


namespace TelneMex.BattleMedal.SocketIO {

    public class EmitSigninWithCustomId : ManagerActorFramework.Actor<SocketManager>, ISocketEmit {

        string data;
        void Start() {
            MonoBehaviorHelper<LoginSceneManager>.Instance.Subscribe(ManagerActorFramework.ManagerEvents.EmitSigninWithCustomId, (args) => { Emit(args); });
        }

        public void Emit(params object[] args) {

            UserCustomIdInfo customData = new UserCustomIdInfo();
            // args[0] must hold a UserCustomIdInfo; a wrong type throws InvalidCastException, and
            // an empty array throws IndexOutOfRangeException.
            customData = (UserCustomIdInfo)args[0];

            data = JsonConvert.SerializeObject(customData);
            MonoBehaviorHelper<SocketManager>.Instance.Emit("signin_with_customId", this, data);
        }

        public bool Result(string data) {

            // The code is converted with WrongResponseCode as the default, so only a code mapping
            // to Success returns true.
            var returnData = JsonConvert.DeserializeObject<ResultObject<UserData>>(data);
            var responseCode = returnData.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            if (responseCode == ResponseCode.Success) {

                Push(ManagerActorFramework.ManagerEvents.SigninWithCustomIdSuccess, returnData.data);
                return true;

            } else {

                Push(ManagerActorFramework.ManagerEvents.SigninWithCustomIdError, responseCode, returnData.data);
                return false;

            }
        }
    }
}
