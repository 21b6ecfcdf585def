using System;
using UnityEngine;

namespace TelneMex.BattleMedal {
    /// <summary>
    /// Full stat sheet for a weapon. BulletStatistic carries only four of these values.
    /// </summary>
    [Serializable]
    public class WeaponStatistic {
        public float Damage;  //What is the weapon damage?
        public float Speed;  //How fast is the bullet?
        public float RateOfFire;  //How fast does the weapon fire?
        public float Recoil;    //Aiming Return speed
        public float Accuracy;    //(1.0f) Perfect Projection
        public float Weight;  //Weapon Weight

        public float ReloadTime;    //Weapon Reload Time
        public float BulletDistance;    //The distance the bullet travels | Destroy Time ( 0.16?)
        public float BulletImpactForce; //Bullet hit impact force

        public float KnockbackForce;  //Player knockback force
        public float ScreenShakePower;    //Camera Shake Power on hit

        public float ShellAddForce;   //Shell impact force
        public float ShellTorque;   //Shell Rotation Speed

        public int BulletsPerClip;    //Amm per clip
        public int NumberOfClips;    //First Clip
    }
}
