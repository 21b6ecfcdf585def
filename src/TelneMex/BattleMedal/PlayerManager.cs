/*
 * Spawns the local player's actor and drives it from server events. BattleManager's spawn event
 * supplies the PlayerData that Spawn instantiates. Bullet and grenade events are filtered to the
 * local user's id and update health, damage effects or death. Death removes control and runs a
 * kill camera that turns to the killer and then asks for the dead panel. The respawn button sends
 * a request, and a successful respawn reuses the same actor, so most handlers assume the spawn
 * event has already set playerData and playerActor.
 */
using System.Collections;
using ManagerActorFramework;
using TelneMex.BattleMedal.SocketIO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TelneMex.BattleMedal
{
    public class PlayerManager : Manager<PlayerManager>
    {
        /// <summary>
        /// Defaults to false and is set once the local player has been spawned.
        /// RespawnButtonClicked reads it.
        /// </summary>
        private bool _isPlayerInitialized;

        /// <summary>
        /// Replaced wholesale by the spawn event and by each successful respawn. Damage handlers
        /// keep its health in step with the server.
        /// </summary>
        public PlayerData playerData { get; private set; }
        public PlayerActor playerActor { get; private set; }

        #region Initializer

        private void Start()
        {
            Listen(true);
        }

        private void Listen(bool status)
        {
            if (status)
            {
                BattleManager.Instance.Subscribe(ManagerEvents.SpawnOurPlayer, SpawnOurPlayer);
                SocketManager.Instance.Subscribe(ManagerEvents.OnBulletDamage, OnBulletDamage);
                SocketManager.Instance.Subscribe(ManagerEvents.OnBulletDead, OnBulletDead);
                SocketManager.Instance.Subscribe(ManagerEvents.OnGrenadeDamage, OnGrenadeDamage);
                SocketManager.Instance.Subscribe(ManagerEvents.OnGrenadeDead, OnGrenadeDead);

                GameSceneManager.Instance.Subscribe(ManagerEvents.RespawnButtonClicked, RespawnButtonClicked);

                SocketManager.Instance.Subscribe(ManagerEvents.PlayerRespawnSuccess, PlayerRespawnSuccess);
                SocketManager.Instance.Subscribe(ManagerEvents.PlayerRespawnError, PlayerRespawnError);

                SceneManager.activeSceneChanged += ChangedActiveScene;
            }
            else
            {
                BattleManager.Instance.Unsubscribe(ManagerEvents.SpawnOurPlayer, SpawnOurPlayer);
                SocketManager.Instance.Unsubscribe(ManagerEvents.OnBulletDamage, OnBulletDamage);
                SocketManager.Instance.Unsubscribe(ManagerEvents.OnBulletDead, OnBulletDead);
                SocketManager.Instance.Unsubscribe(ManagerEvents.OnGrenadeDamage, OnGrenadeDamage);
                SocketManager.Instance.Unsubscribe(ManagerEvents.OnGrenadeDead, OnGrenadeDead);

                GameSceneManager.Instance.Unsubscribe(ManagerEvents.RespawnButtonClicked, RespawnButtonClicked);

                SocketManager.Instance.Unsubscribe(ManagerEvents.PlayerRespawnSuccess, PlayerRespawnSuccess);
                SocketManager.Instance.Unsubscribe(ManagerEvents.PlayerRespawnError, PlayerRespawnError);

                SceneManager.activeSceneChanged -= ChangedActiveScene;
            }
        }

        private void ChangedActiveScene(Scene current, Scene next)
        {
            // Runs on every active-scene change and detaches all handlers before the manager is
            // destroyed.
            Listen(false);
            DestroyManager();
        }

        #endregion

        #region BattleSystem.Events

        private void SpawnOurPlayer(object[] args)
        {
            playerData = (PlayerData) args[0];
            Spawn();

            // Set only after Spawn, so RespawnButtonClicked keeps allowing requests until the
            // actor exists.
            _isPlayerInitialized = true;
        }

        private void Spawn()
        {

            Vector2 playerPosition = new Vector2(playerData.controllerData.posX, playerData.controllerData.posY);

            GameObject player = Instantiate(AssetManager.Instance.PrefabList.PlayerObj, playerPosition,
                Quaternion.identity);
            player.name = "OurPlayer";

            playerActor = player.GetComponent<PlayerActor>();
            playerActor.Setup(playerData);
            // Turns on local control. Dead turns it off, and a successful respawn turns it back
            // on.
            playerActor.AuthorizeStatus(true);

            // PlayerRespawnSuccess publishes the same three events: the camera locks on the
            // player, the player UI is shown, and DecreaseDamageEffect is sent with true.
            Publish(ManagerEvents.CamLockTarget, player.transform, false);
            Publish(ManagerEvents.PlayerUiStatus, true);
            Publish(ManagerEvents.DecreaseDamageEffect, true);
        }

        private void OnBulletDamage(object[] args)
        {
            var t = new ExportBulletDamageData();
            t = (ExportBulletDamageData) args[0];

            // opponentId is the player who was hit, so only hits on the local user get past this
            // check.
            if (t.opponentId != UserManager.Instance.userId)
                return;

            playerActor.CharacterManager.CharacterHealthActor.UpdateHealth(t.opponentHealth);

            // Effect strength is the gap between the stored health and the new value, e.g. stored
            // 100 and new 70 gives 30; the new value is then stored for the next hit.
            var damageTaken = playerData.health - t.opponentHealth;
            playerData.health = t.opponentHealth;

            Publish(ManagerEvents.IncreaseDamageEffect, damageTaken);
        }

        private void OnBulletDead(object[] args)
        {
            var t = new ExportBulletDeadData();
            t = (ExportBulletDeadData) args[0];

            if (t.opponentId != UserManager.Instance.userId)
                return;

            // ownerId is the shooter and is handed to the kill camera. The effect is sent at 100,
            // the same as for a grenade death.
            Dead(t.ownerId);
            Publish(ManagerEvents.IncreaseDamageEffect, 100f);
        }

        #region Grenade Damage Ve Dead

        private void OnGrenadeDamage(object[] args)
        {
            var t = new ExportGrenadeDamageData();
            t = (ExportGrenadeDamageData) args[0];

            if (t.affectedPlayerId != UserManager.Instance.userId)
                return;

            playerActor.CharacterManager.CharacterHealthActor.UpdateHealth(t.opponentHealth);
            // Stored so that a later bullet hit measures its gap from this value. Example: stored
            // 100, a grenade drops it to 60, then a bullet to 40, giving a bullet effect of 20.
            // The grenade effect itself uses the server's takenDamage.
            playerData.health = t.opponentHealth;
            Publish(ManagerEvents.IncreaseDamageEffect, t.takenDamage);
        }

        private void OnGrenadeDead(object[] args)
        {
            var t = new ExportGrenadeDeadData();
            t = (ExportGrenadeDeadData) args[0];

            if (t.affectedPlayerId != UserManager.Instance.userId)
                return;

            Dead(t.ownerId);
            Publish(ManagerEvents.IncreaseDamageEffect, 100f);
        }

        #endregion

        /// <summary>
        /// Marks the local data dead, removes control, zeroes the health display and plays the
        /// death animation. It then hides the player UI and starts the kill camera with the
        /// killer's id.
        /// </summary>
        private void Dead(string killerId)
        {
            playerData.isDead = true;
            playerActor.AuthorizeStatus(false);

            playerActor.CharacterManager.CharacterHealthActor.UpdateHealth(0);
            playerActor.CharacterManager.CharacterAnimActor.SetTrigger(AnimatorEvents.AnimDead);

            Publish(ManagerEvents.PlayerUiStatus, false);

            StartCoroutine(KillCam(killerId));
        }

        /// <summary>
        /// Takes five seconds in all. After 2 s the camera locks on the killer if
        /// GetOpponentTransform finds one. After 3 s more the dead panel is requested, whether or
        /// not the killer was found.
        /// </summary>
        private IEnumerator KillCam(string killerId)
        {
            yield return new WaitForSeconds(2f);

            var killerTransform = OpponentsManager.Instance.GetOpponentTransform(killerId);

            if (killerTransform != null)
            {
                Publish(ManagerEvents.CamLockTarget, killerTransform, false);
            }

            yield return new WaitForSeconds(3f);
            Publish(ManagerEvents.ShowDeadPanel);
        }

        private void RespawnButtonClicked(object[] args)
        {
            // A request gets through before the first spawn or while the player is dead. The &&
            // stops playerData from being read before the spawn event has set it. Example: alive
            // after spawning returns early, while dead after spawning sends a request.
            if (_isPlayerInitialized && !playerData.isDead)
            {
                return;
            }

            // args[0] is the character chosen for the respawn, and it is wrapped in JoinBattleData
            // for the emit.
            var selectedCharacter = (Character) args[0];
            var t = new JoinBattleData();
            t.character = selectedCharacter;

            Publish(ManagerEvents.EmitPlayerRespawn, t);
        }

        /// <summary>
        /// Moves and sets up the existing playerActor again instead of creating a new one, so Spawn
        /// must have run first.
        /// </summary>
        private void PlayerRespawnSuccess(object[] args)
        {
            // The server's data replaces playerData, which also resets the base that
            // OnBulletDamage subtracts from.
            playerData = (PlayerData) args[0];

            Vector2 playerPosition = new Vector2(playerData.controllerData.posX, playerData.controllerData.posY);
            playerActor.gameObject.transform.position = playerPosition;

            playerActor.Setup(playerData);
            playerActor.AuthorizeStatus(true);
            playerActor.CharacterManager.CharacterAnimActor.SetTrigger(AnimatorEvents.AnimRespawn);

            Publish(ManagerEvents.CamLockTarget, playerActor.gameObject.transform, false);
            Publish(ManagerEvents.PlayerUiStatus, true);
            Publish(ManagerEvents.DecreaseDamageEffect, true);
        }

        private void PlayerRespawnError(object[] args)
        {
            Debug.LogError("HATA: Respawn Error!!!");
            // args[0] is a ResponseCode, and its name is logged.
            Debug.LogError(((ResponseCode) args[0]).ToString());
        }

        #endregion
    }
}
