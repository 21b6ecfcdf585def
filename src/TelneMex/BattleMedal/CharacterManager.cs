/*
 * Coordinates one character's actor components and its visual state. Setup caches the required
 * actors and faces the body right. It then starts animation, sets health to 100, applies costume
 * data and writes the nickname and title. Respawn reuses the cached actors to reset facing, health
 * and costume, so Setup must run first. Facing is stored in isFacingRight and mirrored through the
 * x scale of CharacterBody. Only a facing change made with isOurPlayer set is published to the
 * camera.
 */
using UnityEngine;
using ManagerActorFramework;
using TMPro;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// RequireComponent makes the editor add these actors along with this component, which
    /// InitComponents relies on when it fetches them with GetComponent.
    /// </summary>
    [RequireComponent(typeof(CharacterAnimActor))]
    [RequireComponent(typeof(CharacterHealthActor))]
    [RequireComponent(typeof(CharacterWeaponActor))]
    [RequireComponent(typeof(WeaponAngleActor))]
    [RequireComponent(typeof(HeadAngleActor))]
    [RequireComponent(typeof(CharacterCostumeActor))]
    [RequireComponent(typeof(CharacterSoundActor))]
    [RequireComponent(typeof(CharacterAbilityActor))]
    [RequireComponent(typeof(CharacterCollisionActor))]
    /// <summary>
    /// The manager that controls the character.
    /// </summary>
    public class CharacterManager : Manager<CharacterManager>
    {
        [HideInInspector] public CharacterAnimActor CharacterAnimActor;
        [HideInInspector] public CharacterHealthActor CharacterHealthActor;
        [HideInInspector] public CharacterWeaponActor CharacterWeaponActor;
        [HideInInspector] public WeaponAngleActor WeaponAngleActor;
        [HideInInspector] public HeadAngleActor HeadAngleActor;
        [HideInInspector] public CharacterCostumeActor CharacterCostumeActor;
        [HideInInspector] public CharacterSoundActor CharacterSoundActor;
        [HideInInspector] public CharacterAbilityActor CharacterAbilityActor;
        [HideInInspector] public CharacterCollisionActor CharacterCollisionActor;

        [Header("# Name/Title #")]
        public TextMeshPro Name_Tmp;
        public TextMeshPro Title_Tmp;

        [Header("# Character Body #")]
        public Transform CharacterBody;
        public bool isFacingRight { get; private set; }



        #region Init
        /// <summary>
        /// Called only from Setup, so this class fills the actor fields on the first Setup.
        /// </summary>
        private void InitComponents()
        {
            CharacterAnimActor = GetComponent<CharacterAnimActor>();
            CharacterHealthActor = GetComponent<CharacterHealthActor>();
            CharacterWeaponActor = GetComponent<CharacterWeaponActor>();
            WeaponAngleActor = GetComponent<WeaponAngleActor>();
            HeadAngleActor = GetComponent<HeadAngleActor>();
            CharacterCostumeActor = GetComponent<CharacterCostumeActor>();
            CharacterSoundActor = GetComponent<CharacterSoundActor>();
            CharacterAbilityActor = GetComponent<CharacterAbilityActor>();
            CharacterCollisionActor = GetComponent<CharacterCollisionActor>();
        }
        #endregion

        #region Battle - Setup & Respawn
        /// <summary>
        /// Setups the character.
        /// </summary>
        public void Setup(PlayerData playerData)
        {
            InitComponents();

            UpdateFacingRight(true);
            CharacterAnimActor.Setup();
            // Setup and Respawn both start the character at 100 health, through Setup here and
            // UpdateHealth in Respawn.
            CharacterHealthActor.Setup(100);
            CharacterCostumeActor.InitCostume(playerData.character.CostumeData);            
            InitNicknameAndTitle(playerData.nickname, playerData.currentTitle);
        }

        /// <summary>
        /// Respawns the character.
        /// </summary>
        public void Respawn(PlayerData playerData)
        {
            UpdateFacingRight(true);
            CharacterHealthActor.UpdateHealth(100);
            CharacterCostumeActor.InitCostume(playerData.character.CostumeData);
        }
        #endregion

        #region Furniture
        /// <summary>
        /// Updates the facing right of the character.
        /// </summary>
        public void UpdateFacingRight(bool _isFacingRight, bool isOurPlayer = false)
        {
            isFacingRight = _isFacingRight;

            Vector3 _localScale = CharacterBody.localScale;
            // Sets the x scale to exactly 1 or -1, dropping any other magnitude. For example, 1.5
            // becomes -1 when facing left, whereas Flip keeps the magnitude and turns 1.5 into
            // -1.5.
            _localScale.x = isFacingRight ? 1 : -1;
            CharacterBody.localScale = _localScale;

            // Camera direction is published only when isOurPlayer is true; Flip never publishes
            // it.
            if (isOurPlayer == true)
            {
                Publish(ManagerEvents.CamChangeDirection, isFacingRight);
            }
            
        }

        /// <summary>
        /// Flips the character.
        /// </summary>
        public void Flip()
        {
            // The flag and the scale sign are toggled separately, so they agree after the call
            // only if they agreed before it, as UpdateFacingRight leaves them.
            isFacingRight = !isFacingRight;
            Vector3 _localScale = CharacterBody.localScale;
            _localScale.x *= -1;
            CharacterBody.localScale = _localScale;
        }

        /// <summary>
        /// Geçerli olan nickname ve titleı yazılara yerleştirir.
        /// </summary>
        private void InitNicknameAndTitle(string nickname, string title)
        {
            // A null or empty nickname shows as ???, while the title is written as given, null
            // included.
            if (string.IsNullOrEmpty(nickname))
            {
                nickname = "???";
            }
            Name_Tmp.text = nickname;
            Title_Tmp.text = title;
        }
        #endregion
    }

}
