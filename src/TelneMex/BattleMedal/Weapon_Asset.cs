/*
 * Weapon asset holding an active flag, a WeaponData, main and inventory images, and a set of audio
 * assets.
 */
using System;
using UnityEngine;

namespace TelneMex.BattleMedal {
    public class Weapon_Asset : ScriptableObject {
        [Header("Status ?")]
        public bool isActive;



        [Header("Data")]
        public WeaponData WeaponData;


        [Header("Images")]
        public Sprite Main_img;

        public Sprite Inventory_img;


        [Header("Audio")]
        public WeaponAudio WeaponAudio;

        /// <summary>
        /// Assigns the id, creating WeaponData first when it is null, so the call works on a new
        /// asset.
        /// </summary>
        public void Setup(string Id) {
            if (WeaponData == null) {
                WeaponData = new WeaponData();
            }

            WeaponData.Id = Id;
        }

        public void Awake() {

        }
    }

    /// <summary>
    /// Bullet, reload and shell audio assets for one weapon.
    /// </summary>
    [Serializable]
    public class WeaponAudio {
        public Audio_Asset Bullet_audio;
        public Audio_Asset Reload_audio;
        public Audio_Asset Shell_audio;
    }
}
