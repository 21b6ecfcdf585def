/*
 * Mirrors a remote opponent's weapons. Setup stores both weapon ids and which slot is active, then
 * calls InitCurrentWeapon. InitCurrentWeapon loads both weapons from AssetManager, picks the
 * active one and passes its type, bullet spawn offset, angle setup and arm position to the shared
 * CharacterManager actors. OnFire, OnGrenade and OnReload replay remote actions through
 * CharacterWeaponActor or as sound events, and OnWeaponChange switches slots and reinitialises.
 */
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class OpponentWeaponActor : Actor<OpponentsManager>
    {
        [Header("# Arms #")]
        public GameObject ArmL;
        public GameObject SecondArmL;

        [Header("# Spawn Points #")]
        public Transform BulletSpawnPoint;

        CharacterManager _characterManager;

        /// <summary>
        /// Hidden from the Inspector; written by Setup and by OnWeaponChange.
        /// </summary>
        [HideInInspector] public string primaryWeaponId;
        [HideInInspector] public string secondaryWeaponId;
        [HideInInspector] public bool isPrimaryWeapon;

        WeaponType currentWeaponType;
        BulletData currentBulletData;

        public WeaponData primaryWeaponData = new WeaponData();
        public WeaponData secondaryWeaponData = new WeaponData();
        public WeaponData currentWeaponData = new WeaponData();
        WeaponInfo primaryWeaponInfo = new WeaponInfo();
        WeaponInfo secondaryWeaponInfo = new WeaponInfo();
        WeaponInfo currentWeaponInfo = new WeaponInfo();

        public void Setup(CharacterManager characterManager, string primaryWeaponId, string secondaryWeaponId, bool isPrimaryWeapon)
        {
            _characterManager = new CharacterManager();
            _characterManager = characterManager;

            this.primaryWeaponId = primaryWeaponId;
            this.secondaryWeaponId = secondaryWeaponId;
            this.isPrimaryWeapon = isPrimaryWeapon;

            InitCurrentWeapon();
        }

        /// <summary>
        /// Every call builds new WeaponInfo for both slots, each with BulletsPerClip bullets and
        /// NumberOfClips clips, so ammo counts start over whenever this runs.
        /// </summary>
        public void InitCurrentWeapon()
        {
            /// Primary Weapon init
            primaryWeaponData = MonoBehaviorHelper<AssetManager>.Instance.Get_Weapon(primaryWeaponId).WeaponData;
            primaryWeaponInfo = new WeaponInfo();
            primaryWeaponInfo.BulletsLeft = primaryWeaponData.WeaponStatistic.BulletsPerClip;
            primaryWeaponInfo.ClipsLeft = primaryWeaponData.WeaponStatistic.NumberOfClips;

            /// Secondary Weapon init
            secondaryWeaponData = MonoBehaviorHelper<AssetManager>.Instance.Get_Weapon(secondaryWeaponId).WeaponData;
            secondaryWeaponInfo = new WeaponInfo();
            secondaryWeaponInfo.BulletsLeft = secondaryWeaponData.WeaponStatistic.BulletsPerClip;
            secondaryWeaponInfo.ClipsLeft = secondaryWeaponData.WeaponStatistic.NumberOfClips;

            /// Current Weapon init
            currentWeaponData = isPrimaryWeapon ? primaryWeaponData : secondaryWeaponData;
            currentWeaponInfo = isPrimaryWeapon ? primaryWeaponInfo : secondaryWeaponInfo;
            currentWeaponType = currentWeaponData.WeaponType;
            _characterManager.CharacterWeaponActor.InitCurrentWeapon(currentWeaponType, currentWeaponData.Id);

            /// Set Bullet Spawn Poin
            Vector2 bullet_spawnPos = new Vector2(currentWeaponData.Positions.Bullet_SpawnPos.posX, currentWeaponData.Positions.Bullet_SpawnPos.posY);
            // The spawn point moves to the weapon-specific offset in local space, so bullets and
            // grenades leave from the current weapon's muzzle position.
            BulletSpawnPoint.transform.localPosition = bullet_spawnPos;

            _characterManager.WeaponAngleActor.Setup(currentWeaponData.WeaponType);

            // Only non-pistol weapons reposition SecondArmL; a pistol leaves it wherever the
            // previous weapon put it.
            if (currentWeaponType != WeaponType.Pistol)
            {
                /// Set ArmL
                Vector2 armL_spawnPos = new Vector2(currentWeaponData.Positions.ArmL_SpawnPos.posX, currentWeaponData.Positions.ArmL_SpawnPos.posY);
                SecondArmL.transform.localPosition = armL_spawnPos;

            }
        }

        public void OnFire(ShootExportData shootExportData)
        {
            // Bullet count, owner id, bullet data and facing come from the remote shot, while the
            // spawn origin is this actor's BulletSpawnPoint.
            _characterManager.CharacterWeaponActor.SpawnBullets(shootExportData.bullets, shootExportData.playerId, shootExportData.bulletData, shootExportData.facingRight, BulletSpawnPoint);
            // The shell's position and angle come from the snapshot, and GetZRot turns the angle
            // in degrees into a Z-axis rotation.
            _characterManager.CharacterWeaponActor.SpawnShell(GetPos(shootExportData.shellSpawnPos.posX, shootExportData.shellSpawnPos.posY), GetZRot(shootExportData.shellAngle), shootExportData.bulletData.BulletType, shootExportData.shellAngle, shootExportData.shellAddForce, shootExportData.shellTorque, shootExportData.facingRight);
            // The sound is raised as a manager event carrying the bullet type and the muzzle's
            // world position.
            Push(ManagerEvents.ShootSoundFx, shootExportData.bulletData.BulletType, BulletSpawnPoint.position);
        }

        public void OnGrenade(ExportGrenadeSpawnData exportGrenadeSpawnData)
        {
            GrenadeSpawnData grenadeSpawnData = new GrenadeSpawnData();
            grenadeSpawnData.spawnPos = exportGrenadeSpawnData.spawnPos;
            grenadeSpawnData.angle = exportGrenadeSpawnData.angle;
            grenadeSpawnData.throwForce = exportGrenadeSpawnData.throwForce;
            grenadeSpawnData.isFacingRight = exportGrenadeSpawnData.isFacingRight;

            // The grenade is spawned at BulletSpawnPoint's world position; the copied spawnPos is
            // passed along inside the data.
            _characterManager.CharacterWeaponActor.SpawnGrenade(BulletSpawnPoint.position, grenadeSpawnData, exportGrenadeSpawnData.ownerId);
        }

        public void OnWeaponChange(bool _isPrimaryWeapon)
        {
            // This check reads the old flag, so the stored info belongs to the weapon being put
            // away; the new flag is applied only afterwards.
            if (isPrimaryWeapon)
            {
                primaryWeaponInfo = currentWeaponInfo;
            }
            else
            {
                secondaryWeaponInfo = currentWeaponInfo;
            }

            isPrimaryWeapon = _isPrimaryWeapon;
            InitCurrentWeapon();
        }

        public void OnReload()
        {
            // Only a sound event is raised; no ammo values are changed here.
            Push(ManagerEvents.ReloadSoundFx, currentWeaponType, transform.position);
        }

        private Vector2 GetPos(float posX, float posY)
        {
            return new Vector2(posX, posY);
        }

        private Quaternion GetZRot(float angle)
        {
            return Quaternion.Euler(0f, 0f, angle);
        }


    }
}
