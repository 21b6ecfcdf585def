/*
 * Prepares the current weapon and spawns its visuals and projectiles. InitCurrentWeapon sets the
 * sprite, chooses which left arm shows and loads the category's bullet, muzzle and shell prefabs.
 * The spawn methods depend on those prefabs, so InitCurrentWeapon must run before any spawn call.
 * Every spawned object is mirrored through its x scale to match facing. Bullets and grenades
 * additionally get an actor init and, for grenades, a throw force.
 */
using ManagerActorFramework;
using System.Collections.Generic;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class CharacterWeaponActor : Actor<CharacterManager>
    {
        [Header("# Weapon Img #")]
        public SpriteRenderer Weapon_Img;

        [Header("# Arms #")]
        public GameObject ArmL;
        public GameObject SecondArmL;

        /// <summary>
        /// These fields are filled by InitPrefabs and change whenever the weapon category changes.
        /// </summary>
        private GameObject _bulletPrefab;
        private GameObject _muzzlePrefab;
        private GameObject _shellPrefab;
        private GameObject _grenadePrefab;

        public void InitCurrentWeapon(WeaponType weaponType, string weaponId)
        {
            InitPrefabs(weaponType);
            Weapon_Img.sprite = MonoBehaviorHelper<AssetManager>.Instance.Get_Weapon(weaponId).Main_img;

            // A pistol shows ArmL; every other type shows SecondArmL instead.
            ArmL.SetActive(weaponType == WeaponType.Pistol);
            SecondArmL.SetActive(weaponType != WeaponType.Pistol);
        }

        private void InitPrefabs(WeaponType weaponType)
        {
            // The grenade prefab is loaded once and kept across weapon changes.
            if (_grenadePrefab == null)
            {
                _grenadePrefab = MonoBehaviorHelper<AssetManager>.Instance.ItemList.GrenadeAsset.Grenade_Obj;
            }

            // A weaponType matching none of these cases leaves the previous prefabs in place,
            // which are null on the first call.
            switch (weaponType)
            {
                case WeaponType.Pistol:
                    _bulletPrefab = MonoBehaviorHelper<AssetManager>.Instance.ItemList.Pistol_Category.Bullet_Obj;
                    _muzzlePrefab = MonoBehaviorHelper<AssetManager>.Instance.ItemList.Pistol_Category.Muzzle_Obj;
                    _shellPrefab = MonoBehaviorHelper<AssetManager>.Instance.ItemList.Pistol_Category.Shell_Obj;
                    break;
                case WeaponType.Shotgun:
                    _bulletPrefab = MonoBehaviorHelper<AssetManager>.Instance.ItemList.Shotgun_Category.Bullet_Obj;
                    _muzzlePrefab = MonoBehaviorHelper<AssetManager>.Instance.ItemList.Shotgun_Category.Muzzle_Obj;
                    _shellPrefab = MonoBehaviorHelper<AssetManager>.Instance.ItemList.Shotgun_Category.Shell_Obj;
                    break;
                case WeaponType.Smg:
                    _bulletPrefab = MonoBehaviorHelper<AssetManager>.Instance.ItemList.Smg_Category.Bullet_Obj;
                    _muzzlePrefab = MonoBehaviorHelper<AssetManager>.Instance.ItemList.Smg_Category.Muzzle_Obj;
                    _shellPrefab = MonoBehaviorHelper<AssetManager>.Instance.ItemList.Smg_Category.Shell_Obj;
                    break;
                case WeaponType.Lmg:
                    _bulletPrefab = MonoBehaviorHelper<AssetManager>.Instance.ItemList.Lmg_Category.Bullet_Obj;
                    _muzzlePrefab = MonoBehaviorHelper<AssetManager>.Instance.ItemList.Lmg_Category.Muzzle_Obj;
                    _shellPrefab = MonoBehaviorHelper<AssetManager>.Instance.ItemList.Lmg_Category.Shell_Obj;
                    break;
                case WeaponType.Sniper:
                    _bulletPrefab = MonoBehaviorHelper<AssetManager>.Instance.ItemList.Sniper_Category.Bullet_Obj;
                    _muzzlePrefab = MonoBehaviorHelper<AssetManager>.Instance.ItemList.Sniper_Category.Muzzle_Obj;
                    _shellPrefab = MonoBehaviorHelper<AssetManager>.Instance.ItemList.Sniper_Category.Shell_Obj;
                    break;
            }
        }

        public void SpawnBullets(List<Bullet> bullets, string ownerId, BulletData bulletData, bool isFacingRight, Transform bulletSpawnPoint)
        {
            foreach (Bullet b in bullets)
            {
                Vector2 pos =
                    GetPos(b.spawnPos.posX, b.spawnPos.posY);

                // Each bullet's angle becomes its z rotation, which BulletActor.Setup later turns
                // into its velocity direction.
                Quaternion zRot =
                    GetZRot(b.angle);

                GameObject obj =
                    Instantiate(_bulletPrefab, pos, zRot);
                obj.name = "_bullet";

                // Flipping the scale only mirrors the sprite; the bullet's velocity is mirrored
                // separately inside InitBullet.
                SetDirection(obj, isFacingRight);

                BulletActor a =
                    obj.GetComponent<BulletActor>();
                a.InitBullet(bulletData, ownerId, isFacingRight);
            }

            // One muzzle is spawned per call, however many bullets there are. It is parented to
            // the spawn point so it follows the gun, and it uses the bullet type as its weapon
            // type.
            SpawnMuzzle(bulletSpawnPoint.position, Quaternion.identity, bulletSpawnPoint, bulletData.BulletType, isFacingRight);
        }

        private void SpawnMuzzle(Vector2 spawnPos, Quaternion rot, Transform spawnPoint, WeaponType weaponType, bool isFacingRight)
        {
            // If the category has no muzzle prefab, no muzzle is spawned.
            if (_muzzlePrefab == null)
            {
                return;
            }

            GameObject obj =
                Instantiate(_muzzlePrefab, spawnPos, rot);
            obj.name = "_muzzle";
            obj.transform.SetParent(spawnPoint);

            SetDirection(obj, isFacingRight);

            MuzzleActor a =
                        obj.GetComponent<MuzzleActor>();
            a.Init(weaponType);
        }

        public void SpawnShell(Vector2 spawnPos, Quaternion rot, WeaponType weaponType, float angle, float force, float torque, bool isFacingRight)
        {
            if (_shellPrefab == null)
            {
                return;
            }

            GameObject obj =
                Instantiate(_shellPrefab, spawnPos, rot);
            obj.name = "_shell";

            SetDirection(obj, isFacingRight);

            ShellActor a =
                        obj.GetComponent<ShellActor>();
            a.InitShell(weaponType);

            Rigidbody2D r =
                obj.GetComponent<Rigidbody2D>();

            // The push direction is GetDirection(angle), which isFacingRight does not change;
            // isFacingRight only flips the scale. For example, angle 90 with force 100 gives a
            // push of (0, 100).
            r.AddForce(GetDirection(angle) * force);
            r.AddTorque(torque);
        }

        /// <summary>
        /// Returns a unit vector: 30 degrees gives (0.87, 0.5), and 180 gives (-1, 0).
        /// </summary>
        private Vector2 GetDirection(float angle)
        {
            float radAngle =
                angle * Mathf.Deg2Rad;

            float x =
                Mathf.Cos(radAngle);

            float y =
                Mathf.Sin(radAngle);

            Vector2 dir =
                new Vector2(x, y);

            return dir;
        }

        public void SpawnGrenade(Vector2 spawnPos, GrenadeSpawnData grenadeSpawnData, string ownerId)
        {
            GameObject obj =
                Instantiate(_grenadePrefab, spawnPos, GetZRot(grenadeSpawnData.angle));
            obj.name = "_grenade";

            SetDirection(obj, grenadeSpawnData.isFacingRight);

            GrenadeActor a =
                        obj.GetComponent<GrenadeActor>();
            a.InitGrenade(grenadeSpawnData, ownerId);

            Vector2 dir =
                GetDirection(grenadeSpawnData.angle);

            // Throw direction mirrors on x only for left-facing throws, matching BulletActor.
            dir.x *= grenadeSpawnData.isFacingRight ? 1 : -1;

            Rigidbody2D r =
                obj.GetComponent<Rigidbody2D>();

            // A single ForceMode2D.Force call adds force × physics step of momentum, so a
            // throwForce of 1000 at a 0.02 step gives 20.
            r.AddForce(dir * grenadeSpawnData.throwForce, ForceMode2D.Force);
        }

        private Vector2 GetPos(float posX, float posY)
        {
            return new Vector2(posX, posY);
        }

        private Quaternion GetZRot(float angle)
        {
            return Quaternion.Euler(0, 0, angle);
        }

        private void SetDirection(GameObject obj, bool isFacingRight)
        {
            Vector3 scale =
                obj.transform.localScale;
            // x scale is set to exactly 1 or -1, so a prefab with x scale 2 loses its size.
            scale.x = isFacingRight ? 1 : -1;
            obj.transform.localScale = scale;
        }
    }
}
