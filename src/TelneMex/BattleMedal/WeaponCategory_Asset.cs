/*
 * Shared assets for one weapon type. It holds category info, the weapons in the category, the
 * bullet object, four bullet destroy effects (damage, platform, wall, ground), muzzle and shell
 * objects, and shoot, reload and shell audio. AssetHandler_Asset holds one of these for each
 * covered WeaponType.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelneMex.BattleMedal {
    public class WeaponCategory_Asset : ScriptableObject {
        [Header("Info")]
        public WeaponType Category;

        public string CategoryName;

        public string CategoryDesc;


        [Header("Weapons in this category")]
        public List<Weapon_Asset> Weapons;


        [Header("Bullet | Destroy Effects")]
        public GameObject Bullet_Obj;

        [Space(10)]
        public Effect_Asset BulletDestroy_Damage;

        public Effect_Asset BulletDestroy_HitPlatform;

        public Effect_Asset BulletDestroy_HitWall;

        public Effect_Asset BulletDestroy_HitGround;



        [Header("Muzzle")]
        public GameObject Muzzle_Obj;


        [Header("Shell")]
        public GameObject Shell_Obj;


        [Header("Audio")]
        public Audio_Asset Shoot_Audio;

        public Audio_Asset Reload_Audio;

        public Audio_Asset Shell_Audio;
    }
}
