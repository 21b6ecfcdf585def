/*
 * Root component for the local player, configured like an opponent but tagged with the logged-in
 * user's id. Setup caches the controller, weapon actor and CharacterManager, sets up
 * CharacterManager first and then hands it to the other two. AuthorizeStatus switches movement and
 * firing on or off together.
 */
using ManagerActorFramework;
using TelneMex.BattleMedal;
using UnityEngine;


namespace TelneMex.BattleMedal
{
    [RequireComponent(typeof(PlayerControllerActor))]
    [RequireComponent(typeof(PlayerWeaponActor))]
    [RequireComponent(typeof(CharacterManager))]
    public class PlayerActor : Actor<PlayerManager>
    {
        [HideInInspector]
        public PlayerControllerActor PlayerControllerActor;
        [HideInInspector]
        public PlayerWeaponActor PlayerWeaponActor;
        [HideInInspector]
        public CharacterManager CharacterManager;

        private void InitComponents()
        {
            PlayerControllerActor = GetComponent<PlayerControllerActor>();
            PlayerWeaponActor = GetComponent<PlayerWeaponActor>();
            CharacterManager = GetComponent<CharacterManager>();
        }

        public void Setup(PlayerData playerData)
        {
            InitComponents();

            CharacterManager.Setup(playerData);
            // Collisions carry UserManager's userId, the same id the leaderboard uses to mark the
            // local player.
            CharacterManager.CharacterCollisionActor.Setup(MonoBehaviorHelper<UserManager>.Instance.userId);
            PlayerControllerActor.Setup(CharacterManager, 10f);
            PlayerWeaponActor.Setup(CharacterManager, playerData.character.PrimaryWeaponId, playerData.character.SecondaryWeaponId, playerData.isPrimaryWeapon);
        }

        /// <summary>
        /// Must follow Setup, since it uses the components cached there.
        /// </summary>
        public void AuthorizeStatus(bool status)
        {
            PlayerControllerActor.CanMove(status);
            PlayerWeaponActor.CanFire(status);
        }


        public void DestroyAllComponents()
        {
            SeparateFullBody();
        }

        void SeparateFullBody()
        {
            /// There're no special 
            /// body components that needs to be destroyed!
        }
    }
}
