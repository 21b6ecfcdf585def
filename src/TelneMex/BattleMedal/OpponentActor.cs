/*
 * Root component for a remote opponent, tying together its CharacterManager, movement controller
 * and weapon actor. Setup caches the three sibling components, stores the opponent's id and data,
 * and configures each part. CharacterManager is set up first because the controller and the weapon
 * actor both receive it.
 */
using ManagerActorFramework;
using TelneMex.BattleMedal;
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// These attributes make sure the GameObject carries the three components, so the GetComponent
    /// calls in InitComponents find them.
    /// </summary>
    [RequireComponent(typeof(OpponentControllerActor))]
    [RequireComponent(typeof(OpponentWeaponActor))]
    [RequireComponent(typeof(CharacterManager))]
    public class OpponentActor : Actor<OpponentsManager>
    {
        [HideInInspector]
        public OpponentControllerActor OpponentControllerActor;
        [HideInInspector]
        public OpponentWeaponActor OpponentWeaponActor;
        [HideInInspector]
        public CharacterManager CharacterManager;

        /// <summary>
        /// Set only through Setup; the opponent's collision actor is given this same id.
        /// </summary>
        public string OpponentId { get; private set; }
        public PlayerData OpponentData { get; private set; }

        private void InitComponents()
        {
            OpponentControllerActor = GetComponent<OpponentControllerActor>();
            OpponentWeaponActor = GetComponent<OpponentWeaponActor>();
            CharacterManager = GetComponent<CharacterManager>();
        }

        public void Setup(string opponentId, PlayerData opponentData)
        {
            InitComponents();

            OpponentId = opponentId;
            OpponentData = opponentData;
            
            CharacterManager.Setup(opponentData);
            // The collision actor receives the opponent's id, not the local user's id that
            // PlayerActor uses.
            CharacterManager.CharacterCollisionActor.Setup(opponentId);
            OpponentControllerActor.Setup(CharacterManager);
            OpponentWeaponActor.Setup(CharacterManager, opponentData.character.PrimaryWeaponId, opponentData.character.SecondaryWeaponId, opponentData.isPrimaryWeapon);
        }

        /// <summary>
        /// Keeps the same id and collision setup and re-creates controller and weapon state from the
        /// new data.
        /// </summary>
        public void Respawn(PlayerData opponentData)
        {
            // Relies on the components cached by an earlier Setup call; calling Respawn first
            // would dereference null fields.
            OpponentData = opponentData;
            CharacterManager.Respawn(opponentData);
            OpponentControllerActor.Setup(CharacterManager);
            OpponentWeaponActor.Setup(CharacterManager, opponentData.character.PrimaryWeaponId, opponentData.character.SecondaryWeaponId, opponentData.isPrimaryWeapon);
        }

        public void DestroyAllComponents()
        {
            SeparateFullBody();
        }

        void SeparateFullBody()
        {
            
        }
    }
}
