/*
 * Plays background music on this manager's own looping AudioSource with a gradual fade-in, and
 * spawns a short-lived SoundActor object for each sound effect. Start begins the home track.
 * Listen_BattleScene(true) routes effect, music-change, shoot, reload and shell events from other
 * managers into handlers. These handlers cast the object[] arguments and look up the matching clip
 * in AssetManager. Listen_BattleScene(false) detaches the same pairs. UI click sounds arrive
 * through OnPull instead.
 */
using System.Collections;
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// SoundManager manager service class
    /// This class extending to Manager - Singleton/Static
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class SoundManager : Manager<SoundManager>
    {
        #region Variables

        /// <summary>
        /// Used only for music. Every sound effect gets its own spawned object.
        /// </summary>
        AudioSource audioSource;

        void Start()
        {
            audioSource = GetComponent<AudioSource>();
            // Loop keeps the track repeating, and 0.75 is the level the fade in Play climbs to.
            // PlayMusic then drops it to 0.1 at once, because a coroutine runs up to its first
            // yield synchronously.
            audioSource.loop = true;
            audioSource.volume = 0.75f;

            // Bg music
            PlayMusic(Musics.Home);
        }

        /// <summary>
        /// Player and opponent shoot and reload events share the same handlers, so both sides sound
        /// identical for a given weapon type.
        /// </summary>
        public void Listen_BattleScene(bool status)
        {
            if(status == true)
            {
                // Widget events
                MonoBehaviorHelper<EffectsManager>.Instance.Subscribe(ManagerEvents.EffectSoundFx, EffectSoundFx);
                // The music-change event reaches ChangeMusic, which passes it to PlayMusic.
                MonoBehaviorHelper<GameSceneManager>.Instance.Subscribe(ManagerEvents.ChangeMusic, ChangeMusic);

                // Fire sounds
                MonoBehaviorHelper<PlayerManager>.Instance.Subscribe(ManagerEvents.ShootSoundFx, ShootSoundFx);
                MonoBehaviorHelper<PlayerManager>.Instance.Subscribe(ManagerEvents.ReloadSoundFx, ReloadSoundFx);

                // Opponent sounds
                MonoBehaviorHelper<OpponentsManager>.Instance.Subscribe(ManagerEvents.ShootSoundFx, ShootSoundFx);
                MonoBehaviorHelper<OpponentsManager>.Instance.Subscribe(ManagerEvents.ReloadSoundFx, ReloadSoundFx);

                // Shell impacts come from ShellActor pushes through BattlePrefabsManager.
                MonoBehaviorHelper<BattlePrefabsManager>.Instance.Subscribe(ManagerEvents.ShellSoundFx, ShellSoundFx);
            }
            else
            {
                // Widget events
                MonoBehaviorHelper<EffectsManager>.Instance.Unsubscribe(ManagerEvents.EffectSoundFx, EffectSoundFx);
                MonoBehaviorHelper<GameSceneManager>.Instance.Unsubscribe(ManagerEvents.ChangeMusic, ChangeMusic);

                // Fire sounds
                MonoBehaviorHelper<PlayerManager>.Instance.Unsubscribe(ManagerEvents.ShootSoundFx, ShootSoundFx);
                MonoBehaviorHelper<PlayerManager>.Instance.Unsubscribe(ManagerEvents.ReloadSoundFx, ReloadSoundFx);

                // Opponent sounds
                MonoBehaviorHelper<OpponentsManager>.Instance.Unsubscribe(ManagerEvents.ShootSoundFx, ShootSoundFx);
                MonoBehaviorHelper<OpponentsManager>.Instance.Unsubscribe(ManagerEvents.ReloadSoundFx, ReloadSoundFx);

                MonoBehaviorHelper<BattlePrefabsManager>.Instance.Unsubscribe(ManagerEvents.ShellSoundFx, ShellSoundFx);
            }
        }

        private void EffectSoundFx(object[] args)
        {
            // Expects args as Audio_Asset, Vector3, Quaternion in that order. Any other types fail
            // at the casts.
            Audio_Asset audioAsset = (Audio_Asset)args[0];
            Vector3 pos = (Vector3)args[1];
            Quaternion rot = (Quaternion)args[2];
            SpawnSoundFx(audioAsset, pos, rot);
        }

        private void ChangeMusic(object[] args)
        {
            // args[0] must be a boxed Musics value.
            Musics musicType = (Musics)args[0];
            PlayMusic(musicType);
        }

        #endregion

        #region Custom Methods

        /// <summary>
        /// args are a WeaponType and the sound's position. Each of the five listed weapon types
        /// maps to its category's Shoot_Audio. Any other WeaponType plays nothing.
        /// </summary>
        private void ShootSoundFx(object[] args)
        {
            WeaponType weaponType = (WeaponType)args[0];
            Vector3 _pos = (Vector3)args[1];

            switch (weaponType)
            {
                case WeaponType.Pistol:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Pistol_Category.Shoot_Audio, _pos, Quaternion.identity);
                    break;
                case WeaponType.Shotgun:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Shotgun_Category.Shoot_Audio, _pos, Quaternion.identity);
                    break;
                case WeaponType.Smg:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Smg_Category.Shoot_Audio, _pos, Quaternion.identity);
                    break;
                case WeaponType.Lmg:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Lmg_Category.Shoot_Audio, _pos, Quaternion.identity);
                    break;
                case WeaponType.Sniper:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Sniper_Category.Shoot_Audio, _pos, Quaternion.identity);
                    break;
            }
        }

        private void ReloadSoundFx(object[] args)
        {
            // Same lookup as ShootSoundFx, but picks Reload_Audio.
            WeaponType weaponType = (WeaponType)args[0];
            Vector3 _pos = (Vector3)args[1];

            switch (weaponType)
            {
                case WeaponType.Pistol:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Pistol_Category.Reload_Audio, _pos, Quaternion.identity);
                    break;
                case WeaponType.Shotgun:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Shotgun_Category.Reload_Audio, _pos, Quaternion.identity);
                    break;
                case WeaponType.Smg:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Smg_Category.Reload_Audio, _pos, Quaternion.identity);
                    break;
                case WeaponType.Lmg:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Lmg_Category.Reload_Audio, _pos, Quaternion.identity);
                    break;
                case WeaponType.Sniper:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Sniper_Category.Reload_Audio, _pos, Quaternion.identity);
                    break;
            }
        }

        private void ShellSoundFx(object[] args)
        {
            // Same lookup again, with Shell_Audio, placed where the shell hit.
            WeaponType weaponType = (WeaponType)args[0];
            Vector3 _pos = (Vector3)args[1];

            switch (weaponType)
            {
                case WeaponType.Pistol:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Pistol_Category.Shell_Audio, _pos, Quaternion.identity);
                    break;
                case WeaponType.Shotgun:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Shotgun_Category.Shell_Audio, _pos, Quaternion.identity);
                    break;
                case WeaponType.Smg:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Smg_Category.Shell_Audio, _pos, Quaternion.identity);
                    break;
                case WeaponType.Lmg:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Lmg_Category.Shell_Audio, _pos, Quaternion.identity);
                    break;
                case WeaponType.Sniper:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Sniper_Category.Shell_Audio, _pos, Quaternion.identity);
                    break;
            }
        }

        /// <summary>
        /// Musics player and settings
        /// </summary>
        /// <param name="sceneMusic"></param>
        public void PlayMusic(Musics sceneMusic)
        {
            // The fade-in of the track before stops, so one fade raises the volume. A Musics value
            // not listed leaves the current track playing.
            StopAllCoroutines();
            // Each handled track restarts from its beginning even if it is already playing,
            // because Play reassigns the clip and calls Play.
            switch (sceneMusic)
            {
                case Musics.Home:
                    StartCoroutine(Play(AssetManager.Instance.SoundList.Home_Music));
                    break;
                case Musics.Battle:
                    StartCoroutine(Play(AssetManager.Instance.SoundList.Battle_Music));
                    break;
            }
        }

        // music player
        private IEnumerator Play(AudioClip music)
        {
            audioSource.clip = music;
            // The volume drops straight to 0.1 before the new clip starts, with no fade-out of the
            // old one.
            audioSource.volume = 0.1f;
            audioSource.Play();
            // The fade starts at 0.1 and adds 0.05 every 0.75 s until the volume reaches 0.75.
            // That takes about 13 steps, so roughly ten seconds.
            while (audioSource.volume < 0.75)
            {
                audioSource.volume += 0.05f;
                yield return new WaitForSeconds(0.75f);
            }
        }

        /// <summary>
        /// All actors, pull our event, implement here
        /// </summary>
        /// <param name="managerEvent">The manager event.</param>
        /// <param name="arguments">The arguments.</param>
        /// <returns></returns>
        public override bool OnPull(ManagerEvents managerEvent, object[] arguments)
        {
            // Ui SFX events
            if(managerEvent == ManagerEvents.UiSoundFx)
            {
                // arguments[0] must be a boxed UiSoundFxs value. Every other event is ignored, yet
                // OnPull still returns true.
                UiSoundFxs sfx = (UiSoundFxs)arguments[0];
                ProcessUiSfx(sfx);
            }

            return true;
        }

        private void ProcessUiSfx(UiSoundFxs sfx)
        {
            // Values not listed play nothing. Unassigned clips are skipped inside SpawnSoundFx.
            switch (sfx)
            {
                case UiSoundFxs.DefaultBtn_Clicked:
                    SpawnSoundFx(AssetManager.Instance.SoundList.DefaultBtn_Clicked);
                    break;
                case UiSoundFxs.OkBtn_Clicked:
                    SpawnSoundFx(AssetManager.Instance.SoundList.OkBtn_Clicked);
                    break;
                case UiSoundFxs.YesBtn_Clicked:
                    SpawnSoundFx(AssetManager.Instance.SoundList.YesBtn_Clicked);
                    break;
                case UiSoundFxs.NoBtn_Clicked:
                    SpawnSoundFx(AssetManager.Instance.SoundList.NoBtn_Clicked);
                    break;
                case UiSoundFxs.BattleBtn_Clicked:
                    SpawnSoundFx(AssetManager.Instance.SoundList.BattleBtn_Clicked);
                    break;
                case UiSoundFxs.ShopBtn_Clicked:
                    SpawnSoundFx(AssetManager.Instance.SoundList.ShopBtn_Clicked);
                    break;
            }
        }

        /// <summary>
        /// Instiate the Sound obj and get Sound Actor component and start to play, after play will be destroy
        /// </summary>
        /// <param name="clip"></param>
        private void SpawnSoundFx(AudioClip clip)
        {
            // A missing clip returns before any object is created.
            if (clip == null)
            {
                return;
            }

            // UI sounds spawn at this manager's position. InitSoundClip leaves the prefab's
            // distance settings unchanged.
            var soundObj = Instantiate(AssetManager.Instance.PrefabList.SoundObj, transform.position, Quaternion.identity);
            SoundActor soundActor = soundObj.GetComponent<SoundActor>();
            soundActor.InitSoundClip(clip);
        }

        private void SpawnSoundFx(Audio_Asset asset, Vector3 pos, Quaternion rot)
        {
            // A missing asset returns before any object is created.
            if (asset == null)
            {
                return;
            }

            // Positioned effects spawn at the given point and rotation, and InitSoundAsset applies
            // the asset's falloff distances.
            var soundObj = Instantiate(AssetManager.Instance.PrefabList.SoundObj, pos, rot);
            SoundActor soundActor = soundObj.GetComponent<SoundActor>();
            soundActor.InitSoundAsset(asset);
        }

        #endregion
    }
}
