/*
 * Turns a bullet-destroyed notification into an effect choice. OnPull receives the hit object's
 * tag, the weapon type, a position and a rotation. It maps the tag to a BulletDestroyEffects value
 * and republishes all four, in the same order, as BulletDestroyEffect, which EffectsManager
 * subscribes to.
 */
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// Savaş prefablarını yöneten manager.
    /// </summary>  
    public class BattlePrefabsManager : Manager<BattlePrefabsManager>
    {       
        public override bool OnPull(ManagerEvents managerEvent, object[] arguments)
        {
            // Other events are ignored, but true is returned for every event. The arguments must
            // be a string, a WeaponType, a Vector3 and a Quaternion at indices 0 to 3, or the
            // casts throw.
            if (managerEvent == ManagerEvents.BulletDestroyProcess)
            {
                string objTag = (string)arguments[0];
                WeaponType bulletType = (WeaponType)arguments[1];
                Vector3 pos = (Vector3)arguments[2];
                Quaternion rot = (Quaternion)arguments[3];
                BulletDestroyEffects bulletDestroyEffect = BulletDestroyEffect(objTag);
                Publish(ManagerEvents.BulletDestroyEffect, bulletDestroyEffect, bulletType, pos, rot);
            }
            return true;
        }

        /// <summary>
        /// Mermi patladığında oynatılacak efekti belirler.
        /// </summary>
        private BulletDestroyEffects BulletDestroyEffect(string objTag)
        {
            // Tags compare case-sensitively, so only lowercase ground is recognised and Ground
            // falls to BulletDestroy_Unkown; Obstacle shares the platform effect.
            switch (objTag)
            {
                case "Opponent":
                    return BulletDestroyEffects.BulletDestroy_Damage;
                case "Platform":
                    return BulletDestroyEffects.BulletDestroy_HitPlatform;
                case "Obstacle":
                    return BulletDestroyEffects.BulletDestroy_HitPlatform;
                case "Wall":
                    return BulletDestroyEffects.BulletDestroy_HitWall;
                case "ground":
                    return BulletDestroyEffects.BulletDestroy_HitGround;
                default:
                    return BulletDestroyEffects.BulletDestroy_Unkown;
            }
        }
    }
}
