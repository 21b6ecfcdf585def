/*
 * Drives the battle start-up handshake over socket events and keeps the daily leaderboard in sync.
 * Start subscribes the handlers to SocketManager. A game-data success publishes a status request.
 * The status reply is stored and fans out leaderboard and opponent-spawn events, then a join
 * request is published. A join success publishes the spawn of the local player. Score updates are
 * merged into the stored status only once it exists. On an active-scene change every subscription
 * is removed and the manager destroys itself.
 */
using UnityEngine;
using ManagerActorFramework;
using TelneMex.BattleMedal.SocketIO;
using UnityEngine.SceneManagement;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// The manager handles the battle.
    /// </summary>
    public class BattleManager : Manager<BattleManager>
    {       
        /// <summary>
        /// Null until GetGameStatusSuccess stores the server status; OnUpdateDailyLeaderboard then
        /// edits its dailyLeaderboard in place.
        /// </summary>
        public GameStatus currentGameStatus { get; private set; }
        /// <summary>
        /// Set only after currentGameStatus has been stored, which lets OnUpdateDailyLeaderboard
        /// drop score updates that arrive before the status.
        /// </summary>
        private bool _isBattleInitialized;

        #region Init

        private void Start()
        {
            // Every handler in this class except JoinBattle is reached only through the
            // subscriptions made here.
            Listen(true);
        }

        /// <summary>
        /// Event modüllerine abone ol.
        /// </summary>
        private void Listen(bool status)
        {
            // Both branches must list the same event and handler pairs, because Unsubscribe is
            // given the same method groups to remove what Subscribe added.
            if (status == true)
            {
                MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.GetGameDataSuccess, GetGameDataSuccess); // Oyun dışı socket eventi
                MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.GetGameDataError, GetGameDataError); // Oyun dışı socket eventi
                MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.GetGameStatusSuccess, GetGameStatusSuccess); // Oyun dışı socket eventi
                MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.GetGameStatusError, GetGameStatusError); // Oyun dışı socket eventi
                MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.GetUserDataSuccess, GetUserDataSuccess); // Oyun dışı socket eventi
                MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.GetUserDataError, GetUserDataError); // Oyun dışı socket eventi
                MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.BattleJoinSuccess, BattleJoinSuccess);
                MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.BattleJoinError, BattleJoinError);
                MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.BattleLeaveSuccess, BattleLeaveSuccess);
                MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.BattleLeaveError, BattleLeaveError);
                MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.OnUpdateDailyLeaderboard, OnUpdateDailyLeaderboard);
                // activeSceneChanged is a static event, so this subscription outlives the scene
                // unless ChangedActiveScene removes it.
                SceneManager.activeSceneChanged += ChangedActiveScene;
            }
            else
            {
                MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.GetGameDataSuccess, GetGameDataSuccess); // Oyun dışı socket eventi
                MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.GetGameDataError, GetGameDataError); // Oyun dışı socket eventi
                MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.GetGameStatusSuccess, GetGameStatusSuccess); // Oyun dışı socket eventi
                MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.GetGameStatusError, GetGameStatusError); // Oyun dışı socket eventi
                MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.GetUserDataSuccess, GetUserDataSuccess); // Oyun dışı socket eventi
                MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.GetUserDataError, GetUserDataError); // Oyun dışı socket eventi
                MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.BattleJoinSuccess, BattleJoinSuccess);
                MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.BattleJoinError, BattleJoinError);
                MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.BattleLeaveSuccess, BattleLeaveSuccess);
                MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.BattleLeaveError, BattleLeaveError);
                MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnUpdateDailyLeaderboard, OnUpdateDailyLeaderboard);
                SceneManager.activeSceneChanged -= ChangedActiveScene;
            }
        }

        private void ChangedActiveScene(Scene current, Scene next)
        {
            // Unsubscribing first means SocketManager and the static scene event no longer call
            // back into a manager that DestroyManager is about to remove.
            Listen(false); // Event modüllerinden aboneliği kaldır.
            DestroyManager(); // Managerı yok et.
        }
        #endregion

        #region GetGameDataSuccess & GetGameDataError
        /// <summary>
        /// Getirilen tüm veriler eksiksiz merkezi sunucudan alındı.
        /// </summary>
        private void GetGameDataSuccess(object[] args)
        {
            // Game data is the first step; its success only publishes the status request to other
            // listeners.
            Publish(ManagerEvents.EmitGetGameStatus);
        }

        /// <summary>
        /// Getirilen tüm verilerde hata var. Düzeltilmesi lazım.
        /// </summary>
        private void GetGameDataError(object[] args)
        {
            Debug.LogError("HATA: GetGameData!");
        }
        #endregion

        #region GetGameStatusSuccess & GetGameStatusError
        /// <summary>
        /// Oyun verileri eksiksiz merkezi sunucudan alındı.
        /// </summary>
        private void GetGameStatusSuccess(object[] args)
        {
            currentGameStatus = new GameStatus();
            // args[0] must be a GameStatus, otherwise the cast throws InvalidCastException and
            // none of the following events are published.
            currentGameStatus = (GameStatus)args[0];

            // The trailing flag is true here, where the leaderboard comes straight from the
            // status, and false after a merge in OnUpdateDailyLeaderboard.
            Publish(ManagerEvents.UpdateLeaderboard, currentGameStatus.dailyLeaderboard, true);
            Publish(ManagerEvents.SpawnOpponentsInBattle, currentGameStatus.playersInBattle);
            // The flag is raised before JoinBattle so score updates arriving from here on are
            // merged instead of dropped.
            _isBattleInitialized = true;
            JoinBattle();
        }

        /// <summary>
        /// Oyun verilerinde hata var. Düzeltilmesi lazım.
        /// </summary>
        private void GetGameStatusError(object[] args)
        {
            Debug.LogError("HATA: GetGameStatus!");
        }
        #endregion

        #region GetUserDataSuccess & GetUserDataError

        /// <summary>
        /// Kullanıcı verileri eksiksiz merkezi sunucudan alındı.
        /// </summary>
        private void GetUserDataSuccess(object[] args)
        {
            // JoinBattle is also called from GetGameStatusSuccess, so when both events arrive
            // EmitBattleJoin is published twice.
            JoinBattle();
        }

        /// <summary>
        /// Kullanıcı verilerinde hata var. Düzeltilmesi lazım.
        /// </summary>
        private void GetUserDataError(object[] args)
        {
            Debug.LogError("HATA: GetPlayerData!");
        }
        #endregion


        #region BattleJoinSuccess & BattleJoinError & JoinBattle

        private void JoinBattle()
        {
            // The character is set to JEFF here; nothing from the received data selects it.
            Character myCharacter = Character.JEFF;
            JoinBattleData joinBattleData = new JoinBattleData { };
            joinBattleData.character = myCharacter;
            Publish(ManagerEvents.EmitBattleJoin, joinBattleData);
        }

        /// <summary>
        /// Başarılı bir şekilde oyuna giriş yapıldı.
        /// </summary>
        private void BattleJoinSuccess(object[] args)
        {
            // The whole reply array is forwarded unchanged as the SpawnOurPlayer payload.
            Publish(ManagerEvents.SpawnOurPlayer, args);
        }

        /// <summary>
        /// Oyuna giriş yapılırken bir hata oluştu.
        /// </summary>
        private void BattleJoinError(object[] args)
        {
            Debug.LogError("HATA: BattleJoinError!");
        }

        #endregion

        #region BattleLeaveSuccess & BattleLeaveError
        private void BattleLeaveSuccess(object[] args)
        {
            Debug.LogError("TODO: BattleLeaveSuccess!");
        }

        private void BattleLeaveError(object[] args)
        {
            Debug.LogError("HATA: BattleLeaveError!");
        }
        #endregion

        #region OnUpdateDailyLeaderboard
        private void OnUpdateDailyLeaderboard(object[] args)
        {
            // Before GetGameStatusSuccess, currentGameStatus is null, so updates received earlier
            // are dropped rather than queued.
            if (_isBattleInitialized == false)
            {
                return;
            }
            ExportScoreData exportScoreData = new ExportScoreData();
            exportScoreData = (ExportScoreData)args[0];

            // Dictionary.Add throws on an existing key, so a known userId is overwritten through
            // the indexer and only a new one is added. For example, a second score from the same
            // user replaces that user's first entry.
            if (currentGameStatus.dailyLeaderboard.ContainsKey(exportScoreData.userId))
            {
                currentGameStatus.dailyLeaderboard[exportScoreData.userId] = exportScoreData.leaderboardPlayerData;
            }
            else
            {
                currentGameStatus.dailyLeaderboard.Add(exportScoreData.userId, exportScoreData.leaderboardPlayerData);                
            }

            Publish(ManagerEvents.UpdateLeaderboard, currentGameStatus.dailyLeaderboard, false);
        }
        #endregion
    }

}
