/*
 * Plays one clip on this object's AudioSource and then destroys the object. SoundManager
 * instantiates the prefab and calls InitSoundAsset for positioned effects or InitSoundClip for UI
 * clicks.
 */
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// SoundActor actor class
    /// This class extending to Actor
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class SoundActor : Actor<SoundManager>
    {
        #region Variables

        AudioSource audioSource;

        #endregion

        #region Unity Methods

        /// <summary>
        /// If sound struct with position
        /// </summary>
        /// <param name="audioAsset"></param>
        public void InitSoundAsset(Audio_Asset audioAsset)
        {
            // Fetched in each Init method, because SoundManager calls Init right after
            // Instantiate, before this object's Start would run.
            audioSource = GetComponent<AudioSource>();
            // These distances set the 3D falloff for this one sound.
            audioSource.minDistance = audioAsset.minDistance;
            audioSource.maxDistance = audioAsset.maxDistance;
            PlaySound(audioAsset.SoundFx);
        }

        public void InitSoundClip(AudioClip audioClip)
        {
            audioSource = GetComponent<AudioSource>();
            PlaySound(audioClip);
        }

        void PlaySound(AudioClip sfx)
        {
            // Stops any clip already assigned on the source. PlayOneShot below does not assign
            // clip.
            if (audioSource != null && audioSource.clip != null)
            {
                audioSource.Stop();
            }

            audioSource.PlayOneShot(sfx);
            // Lifetime is the clip length plus one second. Example: a 0.4 s clip is destroyed
            // after 1.4 s.
            Destroy(gameObject, sfx.length + 1f);
        }
        #endregion
    }
}
