using TelneMex.BattleMedal;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// Muzzle flash effect that plays the animation for a weapon type and then destroys itself.
    /// </summary>
    [RequireComponent(typeof(Animator))]
    [RequireComponent(typeof(SpriteRenderer))]

    public class MuzzleActor : MonoBehaviour
    {
        [Header("Required Components")]
        public Animator anim;

        WeaponType muzzleType;
        float destroyTime = 1f;

        /// <summary>
        /// Falls back to the attached Animator when none is assigned in the inspector.
        /// </summary>
        public void Init(WeaponType muzzleType)
        {
            if (anim == null)
            {
                Debug.Log("Animator is not assigned!");
                anim = GetComponent<Animator>();
            }

            this.muzzleType = muzzleType;
            Setup();
        }

        private void Setup()
        {
            switch (muzzleType)
            {
                case WeaponType.Pistol:
                    anim.SetTrigger(AnimatorEvents.AnimPistol);
                    destroyTime = 0.085f;
                    break;

                case WeaponType.Shotgun:
                    anim.SetTrigger(AnimatorEvents.AnimShotgun);
                    destroyTime = 0.125f;
                    break;

                case WeaponType.Smg:
                    anim.SetTrigger(AnimatorEvents.AnimSmg);
                    destroyTime = 0.125f;
                    break;

                case WeaponType.Lmg:
                    anim.SetTrigger(AnimatorEvents.AnimLmg);
                    destroyTime = 0.125f;
                    break;

                case WeaponType.Sniper:
                    anim.SetTrigger(AnimatorEvents.AnimSniper);
                    destroyTime = 0.085f;
                    break;

                // An unknown type plays nothing and is destroyed after the default 1 second.
                default:
                    Debug.LogError("muzzleType is unkown!");
                    break;
            }

            Destruction();
        }

        private void Destruction()
        {
            Destroy(gameObject, destroyTime);
        }
    }
}
