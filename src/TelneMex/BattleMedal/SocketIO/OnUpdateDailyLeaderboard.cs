/*
 * Registers for the socket event "updateDailyLeaderboard". Each message is parsed as a
 * ResultObject<ExportScoreData>, and its data is pushed as OnUpdateDailyLeaderboard. The response
 * code is decoded, falling back to WrongResponseCode.
 */
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal.SocketIO
{
    public class OnUpdateDailyLeaderboard : Actor<SocketManager>, ISocketOn, ISocketSubscribe
    {
        public void SocketSubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketSubscribe("updateDailyLeaderboard", this);
        }

        public void SocketUnsubscribe()
        {
            MonoBehaviorHelper<SocketManager>.Instance.SocketUnsubscribe("updateDailyLeaderboard", this);
        }

        public void On(string data)
        {
            ResultObject<ExportScoreData> result = JsonConvert.DeserializeObject<ResultObject<ExportScoreData>>(data);
            ResponseCode status = result.code.ToEnum(ResponseCode.WrongResponseCode);

            Push(ManagerEvents.OnUpdateDailyLeaderboard, result.data);
        }
    }
}
