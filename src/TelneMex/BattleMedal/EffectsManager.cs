/*
 * Spawns hit and explosion effects in battle. Start subscribes to two events published by
 * BattlePrefabsManager. A bullet-destroy event carries an effect kind, a weapon type, a position
 * and a rotation. The kind and weapon choose an Effect_Asset from the matching weapon category in
 * AssetManager.ItemList. A grenade event carries only a position and rotation and uses the
 * grenade's explosion asset. ShowEffect then instantiates the asset's prefab, hands its destroy
 * time to the Effect component and publishes the asset's audio for playback.
 */
using UnityEngine;
using ManagerActorFramework;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// Savaşlardaki efektleri yöneten manager.
    /// </summary>    
    public class EffectsManager : Manager<EffectsManager>
    {        
        #region Init & Listen
        /// <summary>
        /// Events published before Start runs are not received by this manager.
        /// </summary>
        private void Start()
        {
            Listen();
        }

        /// <summary>
        /// Event modüllerine abone ol.
        /// </summary>
        private void Listen()
        {
            MonoBehaviorHelper<BattlePrefabsManager>.Instance.Subscribe(ManagerEvents.BulletDestroyEffect, BulletDestroyEffect);
            MonoBehaviorHelper<BattlePrefabsManager>.Instance.Subscribe(ManagerEvents.GrenadeDestroyEffect, GrenadeDestroyEffect);
        }

        #endregion

        #region Mermi, Hasar & Duvar Patlaması
        /// <summary>
        /// Mermi yok edilince ne efekti oluşturulacağını belirler.
        /// </summary>
        private void BulletDestroyEffect(object[] args)
        {
            // Indices 0 to 3 must hold a BulletDestroyEffects, a WeaponType, a Vector3 and a
            // Quaternion, matching the order BattlePrefabsManager publishes; any other type throws
            // on the cast.
            BulletDestroyEffects bulletDestroyEffect = (BulletDestroyEffects)args[0];
            WeaponType bulletType = (WeaponType)args[1];
            Vector3 pos = (Vector3)args[2];
            Quaternion rot = (Quaternion)args[3];
          
            // Each known kind picks one of the four lookups by weapon type, and all of them go
            // through ShowEffect with the original position and rotation.
            switch (bulletDestroyEffect)
            {
                case BulletDestroyEffects.BulletDestroy_Damage:
                    ShowEffect(GetEffect_Damage(bulletType), pos, rot);
                    break;
                case BulletDestroyEffects.BulletDestroy_HitPlatform:
                    ShowEffect(GetEffect_HitPlatform(bulletType), pos, rot);
                    break;
                case BulletDestroyEffects.BulletDestroy_HitWall:
                    ShowEffect(GetEffect_HitWall(bulletType), pos, rot);
                    break;
                case BulletDestroyEffects.BulletDestroy_HitGround:
                    ShowEffect(GetEffect_HitGround(bulletType), pos, rot);
                    break;
                // A tag with no case of its own maps to BulletDestroy_Unkown, so no effect or
                // sound is produced for it.
                case BulletDestroyEffects.BulletDestroy_Unkown:                                    
                    break;
                default:                                 
                    break;
            }
        }

        private Effect_Asset GetEffect_Damage(WeaponType bulletType)
        {
            // Each of these four lookups picks one field from the weapon's category. A WeaponType
            // outside the five listed returns null, which ShowEffect logs as an error and skips.
            // For example, Shotgun with HitWall reads
            // ItemList.Shotgun_Category.BulletDestroy_HitWall.
            switch (bulletType)
            {
                case WeaponType.Pistol:
                    return MonoBehaviorHelper<AssetManager>.Instance.ItemList.Pistol_Category.BulletDestroy_Damage;
                case WeaponType.Shotgun:
                    return MonoBehaviorHelper<AssetManager>.Instance.ItemList.Shotgun_Category.BulletDestroy_Damage;
                case WeaponType.Smg:
                    return MonoBehaviorHelper<AssetManager>.Instance.ItemList.Smg_Category.BulletDestroy_Damage;
                case WeaponType.Lmg:
                    return MonoBehaviorHelper<AssetManager>.Instance.ItemList.Lmg_Category.BulletDestroy_Damage;
                case WeaponType.Sniper:
                    return MonoBehaviorHelper<AssetManager>.Instance.ItemList.Sniper_Category.BulletDestroy_Damage;
                default:
                    return null;
            }
        }

        private Effect_Asset GetEffect_HitPlatform(WeaponType bulletType)
        {
            switch (bulletType)
            {
                case WeaponType.Pistol:
                    return MonoBehaviorHelper<AssetManager>.Instance.ItemList.Pistol_Category.BulletDestroy_HitPlatform;
                case WeaponType.Shotgun:
                    return MonoBehaviorHelper<AssetManager>.Instance.ItemList.Shotgun_Category.BulletDestroy_HitPlatform;
                case WeaponType.Smg:
                    return MonoBehaviorHelper<AssetManager>.Instance.ItemList.Smg_Category.BulletDestroy_HitPlatform;
                case WeaponType.Lmg:
                    return MonoBehaviorHelper<AssetManager>.Instance.ItemList.Lmg_Category.BulletDestroy_HitPlatform;
                case WeaponType.Sniper:
                    return MonoBehaviorHelper<AssetManager>.Instance.ItemList.Sniper_Category.BulletDestroy_HitPlatform;
                default:
                    return null;
            }
        }

        private Effect_Asset GetEffect_HitWall(WeaponType bulletType)
        {
            switch (bulletType)
            {
                case WeaponType.Pistol:
                    return MonoBehaviorHelper<AssetManager>.Instance.ItemList.Pistol_Category.BulletDestroy_HitWall;
                case WeaponType.Shotgun:
                    return MonoBehaviorHelper<AssetManager>.Instance.ItemList.Shotgun_Category.BulletDestroy_HitWall;
                case WeaponType.Smg:
                    return MonoBehaviorHelper<AssetManager>.Instance.ItemList.Smg_Category.BulletDestroy_HitWall;
                case WeaponType.Lmg:
                    return MonoBehaviorHelper<AssetManager>.Instance.ItemList.Lmg_Category.BulletDestroy_HitWall;
                case WeaponType.Sniper:
                    return MonoBehaviorHelper<AssetManager>.Instance.ItemList.Sniper_Category.BulletDestroy_HitWall;
                default:
                    return null;
            }
        }

        private Effect_Asset GetEffect_HitGround(WeaponType bulletType)
        {
            switch (bulletType)
            {
                case WeaponType.Pistol:
                    return MonoBehaviorHelper<AssetManager>.Instance.ItemList.Pistol_Category.BulletDestroy_HitGround;
                case WeaponType.Shotgun:
                    return MonoBehaviorHelper<AssetManager>.Instance.ItemList.Shotgun_Category.BulletDestroy_HitGround;
                case WeaponType.Smg:
                    return MonoBehaviorHelper<AssetManager>.Instance.ItemList.Smg_Category.BulletDestroy_HitGround;
                case WeaponType.Lmg:
                    return MonoBehaviorHelper<AssetManager>.Instance.ItemList.Lmg_Category.BulletDestroy_HitGround;
                case WeaponType.Sniper:
                    return MonoBehaviorHelper<AssetManager>.Instance.ItemList.Sniper_Category.BulletDestroy_HitGround;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Efekti oluşturur.
        /// </summary>
        private void ShowEffect(Effect_Asset effectAsset, Vector3 pos, Quaternion rot)
        {
            // A missing asset or prefab ends here with a logged error, so neither an object nor a
            // sound is produced.
            if (effectAsset == null || effectAsset.EffectObj == null)
            {
                Debug.LogError("EffectAsset is null!");
                return;
            }

            GameObject effect = Instantiate(effectAsset.EffectObj, pos, rot);
            // The prefab must carry an Effect component; without it the Setup call fails after the
            // object has already been instantiated.
            Effect effectCmp = effect.GetComponent<Effect>();
            // DestroyTime is handed to the spawned Effect; this manager keeps no reference to the
            // spawned object.
            effectCmp.Setup(effectAsset.DestroyTime);
            // The sound request gets the same position and rotation as the spawned effect.
            Publish(ManagerEvents.EffectSoundFx, effectAsset.EffectAudio, pos, rot);                    
        }       
        #endregion

        #region Grenade Destroy
        /// <summary>
        /// Bomba yok edilince efektlerini oluşturur.
        /// </summary>
        private void GrenadeDestroyEffect(object[] args)
        {
            // Grenade events carry the position at index 0 and the rotation at index 1, and no
            // weapon type is involved.
            Vector3 pos = (Vector3)args[0];
            Quaternion rot = (Quaternion)args[1];
            // Every grenade uses the single explosion asset from ItemList.GrenadeAsset, which goes
            // through the same null checks in ShowEffect.
            Effect_Asset explosionEffectAsset = MonoBehaviorHelper<AssetManager>.Instance.ItemList.GrenadeAsset.Explosion_effect;
            ShowEffect(explosionEffectAsset, pos, rot);
        }
        #endregion
    }

}
