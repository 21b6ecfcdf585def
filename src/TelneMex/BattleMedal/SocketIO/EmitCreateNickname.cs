/*
 * Sends a nickname to the server as the create_nickname socket event and turns the reply into
 * CreateNicknameSuccess or CreateNicknameError. Emit runs whenever the EmitCreateNickname event
 * subscribed in Start is pushed.
 */
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO {

    public class EmitCreateNickname : ManagerActorFramework.Actor<SocketManager>, ISocketEmit {

        string data;
        void Start() {
            MonoBehaviorHelper<LoginSceneManager>.Instance.Subscribe(ManagerActorFramework.ManagerEvents.EmitCreateNickname, (args) => { Emit(args); });
        }

        public void Emit(params object[] args) {

            // args[0] must be a string. Its JSON is a quoted literal, so Ace is sent as "Ace" with
            // the quotes.
            var nickname = (string)args[0];

            data = JsonConvert.SerializeObject(nickname);
            MonoBehaviorHelper<SocketManager>.Instance.Emit("create_nickname", this, data);
        }

        public bool Result(string data) {

            var returnData = JsonConvert.DeserializeObject<ResultObject<string>>(data);
            // WrongResponseCode is passed to ToEnum as the default. Any code other than Success
            // pushes the code ahead of the data and returns false.
            var responseCode = returnData.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            if (responseCode == ResponseCode.Success) {

                Push(ManagerActorFramework.ManagerEvents.CreateNicknameSuccess, returnData.data);
                return true;

            } else {

                Push(ManagerActorFramework.ManagerEvents.CreateNicknameError, responseCode, returnData.data);
                return false;
            }
        }
    }
}
