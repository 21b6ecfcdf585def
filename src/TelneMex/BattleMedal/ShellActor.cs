/*
 * Actor attached to BattlePrefabsManager that marks a shell with its weapon type, destroys it
 * after ten seconds, and on its first qualifying 2D collision pushes ShellSoundFx. SoundManager
 * turns that event into the weapon's shell sound at the impact point.
 */
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// ShellActor actor class
    /// This class extending to Actor
    /// </summary>
    public class ShellActor : Actor<BattlePrefabsManager>
    {
        #region Variables

        public WeaponType shellType { get; set; }

        /// <summary>
        /// Ensures each shell pushes at most one sound, however many times it bounces.
        /// </summary>
        bool soundPlayed;

        #endregion

        #region Unity Methods

        public void InitShell(WeaponType shellType)
        {
            this.shellType = shellType;

            soundPlayed = false;
            // Self-destructs 10 s after InitShell, whether or not it ever landed.
            Destroy(gameObject, 10f);
        }

        private void OnCollisionEnter2D(Collision2D obj)
        {
            if(soundPlayed)
            {
                return;
            }

            if(obj.gameObject.tag == "Shell" || obj.gameObject.tag == "ground" || obj.gameObject.tag == "Platform" ||
                obj.gameObject.tag == "Wall")
            {
                // The argument order must match SoundManager.ShellSoundFx, which reads args[0] as
                // WeaponType and args[1] as Vector3.
                Push(ManagerEvents.ShellSoundFx, shellType, transform.position);
                soundPlayed = true;
            } 
        }

        #endregion
    }
}
