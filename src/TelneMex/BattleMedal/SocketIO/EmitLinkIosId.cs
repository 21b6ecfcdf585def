/*
 * Links iOS device info to the account. A UserIosDeviceInfo is serialized with Newtonsoft.Json and
 * sent as link_iosId. The reply is reported as LinkIosIdSuccess or LinkIosIdError, tagged with
 * UserDeviceLinkProvider.IosId.
 */
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO {

    public class EmitLinkIosId : ManagerActorFramework.Actor<SocketManager>, ISocketEmit {

        string data;
        void Start() {
            MonoBehaviorHelper<LoginSceneManager>.Instance.Subscribe(ManagerActorFramework.ManagerEvents.EmitLinkIosId, (args) => { Emit(args); });
        }

        public void Emit(params object[] args) {

            UserIosDeviceInfo iosData = new UserIosDeviceInfo();
            // Whatever object args[0] holds replaces the freshly built one. It must be a
            // UserIosDeviceInfo or the cast throws.
            iosData = (UserIosDeviceInfo)args[0];

            data = JsonConvert.SerializeObject(iosData);
            MonoBehaviorHelper<SocketManager>.Instance.Emit("link_iosId", this, data);
        }

        public bool Result(string data) {

            // The code is mapped with WrongResponseCode as the default. The error event carries
            // the response code first, then the data, then the provider tag.
            var returnData = JsonConvert.DeserializeObject<ResultObject<UserIosDeviceInfo>>(data);
            var responseCode = returnData.code.ToEnum<ResponseCode>(ResponseCode.WrongResponseCode);

            if (responseCode == ResponseCode.Success) {

                Push(ManagerActorFramework.ManagerEvents.LinkIosIdSuccess, returnData.data, UserDeviceLinkProvider.IosId);
                return true;

            } else {

                Push(ManagerActorFramework.ManagerEvents.LinkIosIdError, responseCode, returnData.data, UserDeviceLinkProvider.IosId);
                return false;

            }
        }
    }
}
