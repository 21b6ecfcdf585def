/*
 * Links a custom id to the account, for platforms with neither an Android nor an iOS device id.
 * Emit sends a JSON UserCustomIdInfo as link_customId. Result maps the reply's code and pushes
 * LinkCustomIdSuccess or LinkCustomIdError.
 */
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO {

    public class EmitLinkCustomId : ManagerActorFramework.Actor<SocketManager>, ISocketEmit {

        string data;
        void Start() {
            MonoBehaviorHelper<LoginSceneManager>.Instance.Subscribe(ManagerActorFramework.ManagerEvents.EmitLinkCustomId, (args) => { Emit(args); });
        }

        public void Emit(params object[] args) {

            UserCustomIdInfo customIdData = new UserCustomIdInfo();
            // The cast of args[0] to UserCustomIdInfo throws InvalidCastException for any other
            // type; an empty args array throws IndexOutOfRangeException.
            customIdData = (UserCustomIdInfo)args[0];

            data = JsonConvert.SerializeObject(customIdData);
            MonoBehaviorHelper<SocketManager>.Instance.Emit("link_customId", this, data);
        }

        public bool Result(string data) {

            // The reply's data is read back as a UserCustomIdInfo. UserDeviceLinkProvider.CustomId
            // is appended on both branches.
            var returnData = JsonConvert.DeserializeObject<ResultObject<UserCustomIdInfo>>(data);
            var responseCode = returnData.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            if (responseCode == ResponseCode.Success) {

                Push(ManagerActorFramework.ManagerEvents.LinkCustomIdSuccess, returnData.data, UserDeviceLinkProvider.CustomId);
                return true;

            } else {

                Push(ManagerActorFramework.ManagerEvents.LinkCustomIdError, responseCode, returnData.data, UserDeviceLinkProvider.CustomId);
                return false;

            }
        }
    }
}
