/*
 * Plays a one-shot muzzle-flash animation and then removes itself. Init stores the weapon type and
 * runs Setup. Setup fires the matching animator trigger, takes that animation's length from
 * AnimatorEvents as the lifetime and schedules destruction of the GameObject.
 */
using TelneMex.BattleMedal;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    [RequireComponent(typeof(Animator))]
    [RequireComponent(typeof(SpriteRenderer))]

    public class MuzzleActor : MonoBehaviour
    {
        [Header("Required Components")]
        public Animator anim;

        WeaponType muzzleType;
        /// <summary>
        /// Lifetime in seconds; it stays at 1 when the weapon type matches no case.
        /// </summary>
        float destroyTime = 1f;

        public void Init(WeaponType muzzleType)
        {
            // RequireComponent makes sure an Animator is on this GameObject, so the fallback
            // lookup finds it when the field was left empty.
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
                    destroyTime = AnimatorEvents.AnimPistol_time;
                    break;

                case WeaponType.Shotgun:
                    anim.SetTrigger(AnimatorEvents.AnimShotgun);
                    destroyTime = AnimatorEvents.AnimShotgun_time;
                    break;

                case WeaponType.Smg:
                    anim.SetTrigger(AnimatorEvents.AnimSmg);
                    destroyTime = AnimatorEvents.AnimSmg_time;
                    break;

                case WeaponType.Lmg:
                    anim.SetTrigger(AnimatorEvents.AnimLmg);
                    destroyTime = AnimatorEvents.AnimLmg_time;
                    break;

                case WeaponType.Sniper:
                    anim.SetTrigger(AnimatorEvents.AnimSniper);
                    destroyTime = AnimatorEvents.AnimSniper_time;
                    break;

                default:
                    // An unknown type plays no animation, but the object is still destroyed after
                    // destroyTime.
                    Debug.LogError("muzzleType is unkown!");
                    break;
            }

            Destruction();
        }

        private void Destruction()
        {
            // Destroy with a delay returns at once, and Unity removes the object after destroyTime
            // seconds.
            Destroy(gameObject, destroyTime);
        }
    }
}
