/*
 * Keeps one actor per remote player in battle and applies server events to it. BattleManager's
 * spawn event delivers the roster, and every player in it except the local user is instantiated.
 * Socket events then move, fire, damage, kill, respawn or remove those actors by player id. Each
 * socket handler except the join handler goes through CanIGoOn first, so events that arrive before
 * the roster, or for ids not in the map, are dropped. All subscriptions are made in Start and
 * dropped, along with the manager itself, on the first active-scene change.
 */
using System.Collections.Generic;
using ManagerActorFramework;
using TelneMex.BattleMedal.SocketIO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TelneMex.BattleMedal
{
    public class OpponentsManager : Manager<OpponentsManager>
    {
        /// <summary>
        /// Maps each player id to its actor. Spawn adds an entry and OnOpponentLeaved removes it.
        /// PlayerManager reads it through GetOpponentTransform to find a killer.
        /// </summary>
        public Dictionary<string, OpponentActor> opponentsInBattle = new Dictionary<string, OpponentActor>();
        /// <summary>
        /// Stays false until the roster has been spawned. While it is false, CanIGoOn rejects every
        /// id, including ids already added by join events.
        /// </summary>
        private bool _isOpponentsInitialized;

        #region Initializer

        private void Start()
        {
            _isOpponentsInitialized = false;
            // Handlers are attached here, so events published before this manager's Start are not
            // seen.
            Listen(true);
        }

        /// <summary>
        /// True attaches and false detaches the same handler set. Both branches must list the same
        /// events and methods, or a handler stays attached to BattleManager or SocketManager after
        /// this manager is gone.
        /// </summary>
        private void Listen(bool status)
        {
            if (status)
            {
                BattleManager.Instance.Subscribe(ManagerEvents.SpawnOpponentsInBattle, SpawnOpponentsInBattle);

                SocketManager.Instance.Subscribe(ManagerEvents.OnOpponentController, OnOpponentController);
                SocketManager.Instance.Subscribe(ManagerEvents.OnOpponentJump, OnOpponentJump);
                SocketManager.Instance.Subscribe(ManagerEvents.OnOpponentShoot, OnOpponentShoot);
                SocketManager.Instance.Subscribe(ManagerEvents.OnOpponentGrenade, OnOpponentGrenade);
                SocketManager.Instance.Subscribe(ManagerEvents.OnOpponentJoined, OnOpponentJoined);
                SocketManager.Instance.Subscribe(ManagerEvents.OnOpponentLeaved, OnOpponentLeaved);
                SocketManager.Instance.Subscribe(ManagerEvents.OnBulletDamage, OnBulletDamage);
                SocketManager.Instance.Subscribe(ManagerEvents.OnBulletDead, OnBulletDead);
                SocketManager.Instance.Subscribe(ManagerEvents.OnGrenadeDamage, OnGrenadeDamage);
                SocketManager.Instance.Subscribe(ManagerEvents.OnGrenadeDead, OnGrenadeDead);
                SocketManager.Instance.Subscribe(ManagerEvents.OnOpponentRespawn, OnOpponentRespawn);
                SocketManager.Instance.Subscribe(ManagerEvents.OnOpponentWeaponChanged, OnOpponentWeaponChanged);
                SocketManager.Instance.Subscribe(ManagerEvents.OnOpponentWeaponReload, OnOpponentWeaponReload);

                SceneManager.activeSceneChanged += ChangedActiveScene;
            }
            else
            {
                BattleManager.Instance.Unsubscribe(ManagerEvents.SpawnOpponentsInBattle, SpawnOpponentsInBattle);

                SocketManager.Instance.Unsubscribe(ManagerEvents.OnOpponentController, OnOpponentController);
                SocketManager.Instance.Unsubscribe(ManagerEvents.OnOpponentJump, OnOpponentJump);
                SocketManager.Instance.Unsubscribe(ManagerEvents.OnOpponentShoot, OnOpponentShoot);
                SocketManager.Instance.Unsubscribe(ManagerEvents.OnOpponentGrenade, OnOpponentGrenade);
                SocketManager.Instance.Unsubscribe(ManagerEvents.OnOpponentJoined, OnOpponentJoined);
                SocketManager.Instance.Unsubscribe(ManagerEvents.OnOpponentLeaved, OnOpponentLeaved);
                SocketManager.Instance.Unsubscribe(ManagerEvents.OnBulletDamage, OnBulletDamage);
                SocketManager.Instance.Unsubscribe(ManagerEvents.OnBulletDead, OnBulletDead);
                SocketManager.Instance.Unsubscribe(ManagerEvents.OnGrenadeDamage, OnGrenadeDamage);
                SocketManager.Instance.Unsubscribe(ManagerEvents.OnGrenadeDead, OnGrenadeDead);
                SocketManager.Instance.Unsubscribe(ManagerEvents.OnOpponentRespawn, OnOpponentRespawn);
                SocketManager.Instance.Unsubscribe(ManagerEvents.OnOpponentWeaponChanged, OnOpponentWeaponChanged);
                SocketManager.Instance.Unsubscribe(ManagerEvents.OnOpponentWeaponReload, OnOpponentWeaponReload);

                SceneManager.activeSceneChanged -= ChangedActiveScene;
            }
        }

        private void ChangedActiveScene(Scene current, Scene next)
        {
            // Runs on every active-scene change, so the manager lasts for one scene. Handlers are
            // detached before destruction so that the other managers and SceneManager keep no
            // delegates into it.
            Listen(false);
            DestroyManager();
        }

        #endregion

        #region BattleSystem.Events

        public void SpawnOpponentsInBattle(object[] args)
        {
            var t = new Dictionary<string, PlayerData>();
            // args[0] is the roster keyed by player id, and it includes the local user.
            t = (Dictionary<string, PlayerData>) args[0];

            foreach (var opponent in t)
            {
                // The local user's id is skipped here because PlayerManager spawns that player.
                if (opponent.Key != UserManager.Instance.userId)
                {
                    Spawn(opponent.Key, opponent.Value);
                }
            }

            // Set only after the loop, so handlers gated by CanIGoOn start acting once every
            // roster opponent exists.
            _isOpponentsInitialized = true;
        }

        private void OnOpponentController(object[] args)
        {
            var t = (ControllerExportData) args[0];

            // CanIGoOn has confirmed the id is a key, so the indexer below finds it. The same
            // pattern guards every handler that follows.
            if (CanIGoOn(t.playerId))
            {
                opponentsInBattle[t.playerId].OpponentControllerActor.Controller(t);
            }
        }

        private void OnOpponentJump(object[] args)
        {
            string opponentId = (string) args[0];

            if (CanIGoOn(opponentId))
            {
                opponentsInBattle[opponentId].OpponentControllerActor.Jump();
            }
        }

        private void OnOpponentShoot(object[] args)
        {
            var t = (ShootExportData) args[0];

            if (CanIGoOn(t.playerId))
            {
                opponentsInBattle[t.playerId].OpponentWeaponActor.OnFire(t);
            }
        }

        private void OnOpponentGrenade(object[] args)
        {
            var t = (ExportGrenadeSpawnData) args[0];

            if (CanIGoOn(t.ownerId))
            {
                // Grenade spawns are routed by ownerId, the thrower, not by a player who is hit.
                opponentsInBattle[t.ownerId].OpponentWeaponActor.OnGrenade(t);
            }
        }

        /// <summary>
        /// Joins are not gated by CanIGoOn, so a join can spawn even before the roster arrives; if
        /// the roster later holds the same id, Spawn leaves the copy already there.
        /// </summary>
        private void OnOpponentJoined(object[] args)
        {
            var t = (ExportPlayerJoined) args[0];

            Spawn(t.playerId, t.player);
        }

        /// <summary>
        /// An id already in the map is not spawned again, so each id has one copy while it is in
        /// the map.
        /// </summary>
        public void Spawn(string opponentId, PlayerData opponentData)
        {
            if (opponentsInBattle.ContainsKey(opponentId)) { return; }

            // The spawn point comes from the server's controller data in opponentData.
            Vector2 opponentPosition = new Vector2(opponentData.controllerData.posX, opponentData.controllerData.posY);

            GameObject opponentObject = Instantiate(AssetManager.Instance.PrefabList.OpponentObj, opponentPosition,
                Quaternion.identity);
            opponentObject.name = "Opponent:" + opponentId;
            var opponentActor = opponentObject.GetComponent<OpponentActor>();

            opponentsInBattle.Add(opponentId, opponentActor);

            opponentActor.Setup(opponentId, opponentData);
        }

        private void OnOpponentLeaved(object[] args)
        {
            string t = (string) args[0];

            // The null check is skipped here. An entry whose actor was already destroyed, and so
            // compares equal to null under Unity's equality, is still removed from the map.
            if (!CanIGoOn(t, false))
                return;

            // DestroyActor is called only on a live actor, but the key is removed either way.
            if (opponentsInBattle[t] != null)
            {
                opponentsInBattle[t].DestroyActor();
            }

            opponentsInBattle.Remove(t);
        }

        private void OnBulletDamage(object[] args)
        {
            var t = new ExportBulletDamageData();
            t = (ExportBulletDamageData) args[0];

            if (CanIGoOn(t.opponentId))
            {
                // opponentId is the player who was hit. The health value comes straight from the
                // server and is not subtracted locally.
                opponentsInBattle[t.opponentId].CharacterManager.CharacterHealthActor.UpdateHealth(t.opponentHealth);
            }
        }

        private void OnBulletDead(object[] args)
        {
            var t = new ExportBulletDeadData();
            t = (ExportBulletDeadData) args[0];

            if (CanIGoOn(t.opponentId))
            {
                Dead(t.opponentId);
            }
        }

        #region Grenade DamageDead

        private void OnGrenadeDamage(object[] args)
        {
            var t = new ExportGrenadeDamageData();
            t = (ExportGrenadeDamageData) args[0];

            // affectedPlayerId is the player who was hit, and the thrower's id plays no part in
            // the damage.
            if (CanIGoOn(t.affectedPlayerId))
            {
                opponentsInBattle[t.affectedPlayerId].CharacterManager.CharacterHealthActor
                    .UpdateHealth(t.opponentHealth);
            }
        }

        private void OnGrenadeDead(object[] args)
        {
            var t = new ExportGrenadeDeadData();
            t = (ExportGrenadeDeadData) args[0];

            if (CanIGoOn(t.affectedPlayerId))
            {
                Dead(t.affectedPlayerId);
            }
        }

        #endregion

        /// <summary>
        /// Indexes the map directly, so the id must be present; the socket handlers call it only
        /// after CanIGoOn. It marks the stored PlayerData dead, zeroes the health display and plays
        /// the death animation. The actor stays in the map so a later respawn can reuse it.
        /// </summary>
        public void Dead(string opponentId)
        {
            OpponentActor t = opponentsInBattle[opponentId];
            PlayerData playerData = t.OpponentData;

            playerData.isDead = true;

            t.CharacterManager.CharacterHealthActor.UpdateHealth(0);
            t.CharacterManager.CharacterAnimActor.SetTrigger(AnimatorEvents.AnimDead);
        }

        /// <summary>
        /// Keeps the null check, so an entry whose actor compares equal to null is not respawned.
        /// </summary>
        private void OnOpponentRespawn(object[] args)
        {
            var t = new ExportPlayerRespawn();
            t = (ExportPlayerRespawn) args[0];

            if (CanIGoOn(t.playerId))
            {
                Respawn(t.playerId, t.playerData);
            }
        }

        /// <summary>
        /// Reuses the existing object instead of creating a new one. It is moved to the server's
        /// spawn point, the respawn animation is triggered, and the actor is then given the new
        /// PlayerData. Like Dead, it expects the id to be in the map.
        /// </summary>
        private void Respawn(string opponentId, PlayerData playerData)
        {
            OpponentActor t = opponentsInBattle[opponentId];

            Vector2 opponentPosition = new Vector2(playerData.controllerData.posX, playerData.controllerData.posY);
            t.gameObject.transform.position = opponentPosition;

            t.CharacterManager.CharacterAnimActor.SetTrigger(AnimatorEvents.AnimRespawn);
            t.Respawn(playerData);
        }

        private void OnOpponentWeaponChanged(object[] args)
        {
            var t = new ExportWeaponChange();
            t = (ExportWeaponChange) args[0];

            if (CanIGoOn(t.playerId))
            {
                // Only the primary-weapon flag is passed on to the actor.
                opponentsInBattle[t.playerId].OpponentWeaponActor.OnWeaponChange(t.isPrimaryWeapon);
            }
        }

        private void OnOpponentWeaponReload(object[] args)
        {
            var t = (string) args[0];

            if (CanIGoOn(t))
            {
                opponentsInBattle[t].OpponentWeaponActor.OnReload();
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Gate for the socket handlers. It returns false before the roster is spawned or when the
        /// id has no entry. By default it also returns false when the stored actor compares equal
        /// to null, as Unity reports for destroyed objects. Example: a jump for an id that has
        /// already left finds no key and is ignored.
        /// </summary>
        private bool CanIGoOn(string opponentId, bool checkDeadSituation = true)
        {
            if (!_isOpponentsInitialized)
            {
                return false;
            }

            if (!opponentsInBattle.ContainsKey(opponentId))
            {
                return false;
            }

            if (checkDeadSituation)
            {
                if (opponentsInBattle[opponentId] == null)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns null for an unknown id instead of throwing. KillCam in PlayerManager relies on
        /// this when the killer is not in the map.
        /// </summary>
        public Transform GetOpponentTransform(string opponentId)
        {
            if (opponentsInBattle.ContainsKey(opponentId))
            {
                return opponentsInBattle[opponentId].transform;
            }

            return null;
        }

        #endregion
    }
}
