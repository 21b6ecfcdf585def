/*
 * Manages the local player's two weapons. Setup stores the weapon ids, loads both weapons from
 * AssetManager, makes one current and subscribes to input events from PlayerControllerManager and
 * reply events from SocketManager. Firing spends ammo from the current weapon, spawns bullets and
 * a shell through the character's weapon actor, and pushes shoot data, sound, knockback, camera
 * shake and ammo UI events. Reloads and weapon changes take two steps: input pushes a request and
 * sets a pending flag, a success reply performs the action, and either reply clears the flag.
 * Grenades draw on a count kept in PlayerManager's player data.
 */
using System.Collections;
using System.Collections.Generic;
using TelneMex.BattleMedal.SocketIO;
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class PlayerWeaponActor : Actor<PlayerManager>
    {
        // Inspector Fields //

        [Header("# Arms #")]
        public GameObject ArmL;
        /// <summary>
        /// Placed from weapon data for every weapon type except Pistol.
        /// </summary>
        public GameObject SecondArmL;

        [Header("# Spawn Points #")]
        public Transform BulletSpawnPoint;
        /// <summary>
        /// InitCurrentWeapon sets the local positions of both spawn points from the current
        /// weapon's data.
        /// </summary>
        public Transform ShellSpawnPoint;

        // Private Fields //

        private float _nextFire;

        /// <summary>
        /// True while the Reload coroutine waits; it refuses both firing and further reloads.
        /// </summary>
        private bool _isReloading;
        /// <summary>
        /// A reload request has been pushed and neither a success nor an error reply has come yet.
        /// </summary>
        private bool _reloadRequest;
        /// <summary>
        /// A weapon change request has been pushed and is still waiting for its reply.
        /// </summary>
        private bool _changeRequest;

        private CharacterManager _characterManager;

        // Weapon Data
        [HideInInspector] public string primaryWeaponId;
        [HideInInspector] public string secondaryWeaponId;
        /// <summary>
        /// Picks which of the two weapons InitCurrentWeapon makes current; the change success reply
        /// updates it.
        /// </summary>
        [HideInInspector] public bool isPrimaryWeapon;

        private WeaponType currentWeaponType;

        // Weapon Info
        public WeaponData primaryWeaponData = new WeaponData();
        public WeaponData secondaryWeaponData = new WeaponData();
        /// <summary>
        /// Set to primaryWeaponData or secondaryWeaponData by InitCurrentWeapon.
        /// </summary>
        public WeaponData currentWeaponData = new WeaponData();

        // Bullet and Shell Info
        private BulletData currentBulletData;

        private WeaponInfo primaryWeaponInfo = new WeaponInfo();
        private WeaponInfo secondaryWeaponInfo = new WeaponInfo();
        /// <summary>
        /// Ammo for the weapon in hand; PlayerWeaponChangeSuccess stores it back into the matching
        /// slot before a switch.
        /// </summary>
        private WeaponInfo currentWeaponInfo = new WeaponInfo();

        // Property //

        public bool canFire { get; private set; }

        // FUNC //

        public void Setup(CharacterManager characterManager, string primaryWeaponId, string secondaryWeaponId, bool isPrimaryWeapon)
        {
            _characterManager = new CharacterManager();
            _characterManager = characterManager;

            this.primaryWeaponId = primaryWeaponId;
            this.secondaryWeaponId = secondaryWeaponId;
            this.isPrimaryWeapon = isPrimaryWeapon;

            // Zero lets the first shot after Setup fire at once.
            _nextFire = 0;

            // Pending flags from before a repeated Setup are cleared, so a request left without a
            // reply does not block the next one.
            _isReloading = false;
            _reloadRequest = false;
            _changeRequest = false;

            // Needs _characterManager and the weapon ids stored above.
            InitCurrentWeapon();

            // A respawn runs Setup again: the earlier handlers are removed first.
            Listen(false);
            Listen(true);
        }

        // Help FUNC - Init
        private void Listen(bool status)
        {
            if (status)
            {
                PlayerControllerManager.Instance.Subscribe(ManagerEvents._Fire, _Fire);
                PlayerControllerManager.Instance.Subscribe(ManagerEvents._WeaponChange, _WeaponChange);
                PlayerControllerManager.Instance.Subscribe(ManagerEvents._Reload, _Reload);
                PlayerControllerManager.Instance.Subscribe(ManagerEvents._Grenade, _Grenade);

                SocketManager.Instance.Subscribe(ManagerEvents.PlayerWeaponReloadSuccess, PlayerWeaponReloadSuccess);
                SocketManager.Instance.Subscribe(ManagerEvents.PlayerWeaponReloadError, PlayerWeaponReloadError);
                SocketManager.Instance.Subscribe(ManagerEvents.PlayerWeaponChangeSuccess, PlayerWeaponChangeSuccess);
                SocketManager.Instance.Subscribe(ManagerEvents.PlayerWeaponChangeError, PlayerWeaponChangeError);
            }
            else
            {
                PlayerControllerManager.Instance.Unsubscribe(ManagerEvents._Fire, _Fire);
                PlayerControllerManager.Instance.Unsubscribe(ManagerEvents._WeaponChange, _WeaponChange);
                PlayerControllerManager.Instance.Unsubscribe(ManagerEvents._Reload, _Reload);
                PlayerControllerManager.Instance.Unsubscribe(ManagerEvents._Grenade, _Grenade);

                SocketManager.Instance.Unsubscribe(ManagerEvents.PlayerWeaponReloadSuccess, PlayerWeaponReloadSuccess);
                SocketManager.Instance.Unsubscribe(ManagerEvents.PlayerWeaponReloadError, PlayerWeaponReloadError);
                SocketManager.Instance.Unsubscribe(ManagerEvents.PlayerWeaponChangeSuccess, PlayerWeaponChangeSuccess);
                SocketManager.Instance.Unsubscribe(ManagerEvents.PlayerWeaponChangeError, PlayerWeaponChangeError);
            }
        }

        // FUNC - Can Fire
        public void CanFire(bool status) { canFire = status; }

        // FUNC - Weapon
        // Init Current Weapon
        public void InitCurrentWeapon(bool keepAmmo = false)
        {
            // Both weapons are reloaded from asset data; their ammo is reset to full unless
            // keepAmmo is set, as a weapon change does.
            primaryWeaponData = AssetManager.Instance.Get_Weapon(primaryWeaponId).WeaponData;
            if (!keepAmmo)
            {
                primaryWeaponInfo = new WeaponInfo();
                // Full ammo is one loaded clip plus NumberOfClips more, and each reload uses one
                // of those.
                primaryWeaponInfo.BulletsLeft = primaryWeaponData.WeaponStatistic.BulletsPerClip;
                primaryWeaponInfo.ClipsLeft = primaryWeaponData.WeaponStatistic.NumberOfClips;
            }

            secondaryWeaponData = AssetManager.Instance.Get_Weapon(secondaryWeaponId).WeaponData;
            if (!keepAmmo)
            {
                secondaryWeaponInfo = new WeaponInfo();
                secondaryWeaponInfo.BulletsLeft = secondaryWeaponData.WeaponStatistic.BulletsPerClip;
                secondaryWeaponInfo.ClipsLeft = secondaryWeaponData.WeaponStatistic.NumberOfClips;
            }

            // Both picks use isPrimaryWeapon, so data and ammo come from the same slot.
            currentWeaponData = isPrimaryWeapon ? primaryWeaponData : secondaryWeaponData;
            currentWeaponInfo = isPrimaryWeapon ? primaryWeaponInfo : secondaryWeaponInfo;

            currentWeaponType = currentWeaponData.WeaponType;

            // Change Weapon
            _characterManager.CharacterWeaponActor.InitCurrentWeapon(currentWeaponType, currentWeaponData.Id);

            // Positions
            Vector2 bulletPos = new Vector2(currentWeaponData.Positions.Bullet_SpawnPos.posX, currentWeaponData.Positions.Bullet_SpawnPos.posY);
            // Set as local positions, relative to each point's parent.
            BulletSpawnPoint.transform.localPosition = bulletPos;

            Vector2 shellPos = new Vector2(currentWeaponData.Positions.Shell_SpawnPos.posX, currentWeaponData.Positions.Shell_SpawnPos.posY);
            ShellSpawnPoint.transform.localPosition = shellPos;


            // WeaponAngleLimiter
            _characterManager.WeaponAngleActor.Setup(currentWeaponData.WeaponType);

            ////Second hand
            if (currentWeaponType != WeaponType.Pistol)
            {
                // Pistols skip this step, leaving SecondArmL where the previous weapon put it.
                Vector2 armLpos = new Vector2(currentWeaponData.Positions.ArmL_SpawnPos.posX, currentWeaponData.Positions.ArmL_SpawnPos.posY);
                SecondArmL.transform.localPosition = armLpos;
            }

            // Bullet stats are copied once per weapon init and shared by every shot and by the
            // shoot data sent.
            InitBulletData();

            // Shows the ammo of the weapon that is now current.
            Push(ManagerEvents.UpdateUi_AmmoInfo, currentWeaponInfo.BulletsLeft, currentWeaponInfo.ClipsLeft);
        }

        // Help Method - Init Bullet Data
        private void InitBulletData()
        {
            currentBulletData = new BulletData();
            currentBulletData.BulletType = currentWeaponType;
            currentBulletData.BulletStatistic.Damage = currentWeaponData.WeaponStatistic.Damage;
            currentBulletData.BulletStatistic.Speed = currentWeaponData.WeaponStatistic.Speed;
            currentBulletData.BulletStatistic.BulletDistance = currentWeaponData.WeaponStatistic.BulletDistance;
            currentBulletData.BulletStatistic.BulletImpactForce = currentWeaponData.WeaponStatistic.BulletImpactForce;
        }

        #region Actions

        // Help Method - Get One Bullet
        private Bullet GetOneBullet()
        {
            Bullet newBullet = new Bullet();

            // Random Angle
            float angle = currentWeaponData.WeaponStatistic.Accuracy;
            // Starts from the spawn point's world z rotation, so the spread is centered on the
            // current aim.
            float randomAngle = BulletSpawnPoint.eulerAngles.z;
            // Spread is ±Accuracy degrees around the spawn point's rotation. The extra 0.1 keeps
            // the range non-empty when Accuracy is 0, for example 30 gives 30 to 30.1 with
            // Accuracy 0.
            randomAngle = Random.Range(randomAngle - angle, randomAngle + angle + 0.1f); // 0.1 for Min value equal Max value
            newBullet.angle = randomAngle;

            // Spawn position
            PosData pos = new PosData();
            pos.posX = BulletSpawnPoint.position.x;
            pos.posY = BulletSpawnPoint.position.y;
            // The world position is stored so it can travel with the shot.
            newBullet.spawnPos = pos;
            return newBullet;
        }

        // Help Method - Get Bullet List
        private List<Bullet> GetBulletList()
        {
            // Create
            List<Bullet> bulletList = new List<Bullet>();

            // Shotgun Part
            bulletList.Add(GetOneBullet());
            if (currentWeaponType == WeaponType.Shotgun)
            {
                // A shotgun fires 7 bullets in all, one plus six, each with its own random spread.
                for (int i = 0; i < 6; i++) { bulletList.Add(GetOneBullet()); }
            }
            return bulletList;
        }

        // Help Method - Spawn Bullet
        private void SpawnBullet()
        {
            // Bullet
            currentWeaponInfo.BulletsLeft--;
            // One round is spent per trigger, even for a shotgun's seven bullets; _Fire has
            // already checked that at least one is loaded.
            List<Bullet> bullets = GetBulletList();
            _characterManager.CharacterWeaponActor.SpawnBullets(bullets,
                UserManager.Instance.userId, currentBulletData, _characterManager.isFacingRight,
                BulletSpawnPoint
            );

            // Shell
            float shellAngle = GetRandomShellAngle();
            // add force of shell out
            _characterManager.CharacterWeaponActor.SpawnShell(ShellSpawnPoint.position, ShellSpawnPoint.rotation,
                currentWeaponType, shellAngle, currentWeaponData.WeaponStatistic.ShellAddForce,
                currentWeaponData.WeaponStatistic.ShellTorque, _characterManager.isFacingRight
            );
            // The shell's world position is sent along with the same angle and forces used for the
            // local shell.
            PosData pos = new PosData();
            pos.posX = ShellSpawnPoint.position.x;
            pos.posY = ShellSpawnPoint.position.y;

            SendShootData(bullets, pos, shellAngle, currentWeaponData.WeaponStatistic.ShellAddForce,
                currentWeaponData.WeaponStatistic.ShellTorque, _characterManager.isFacingRight);

            // Audio
            Push(ManagerEvents.ShootSoundFx, currentWeaponData.WeaponType, BulletSpawnPoint.position);
            // Knockback Player
            Push(ManagerEvents.PlayerKnockback, currentWeaponData.WeaponStatistic.KnockbackForce, currentWeaponData.WeaponStatistic.RateOfFire);
            //Screen Shake
            Push(ManagerEvents.CamShake, currentWeaponData.WeaponStatistic.ScreenShakePower);

            // Ui
            Push(ManagerEvents.UpdateUi_AmmoInfo, currentWeaponInfo.BulletsLeft, currentWeaponInfo.ClipsLeft);

        }

        // Help Method - Get Random Shell Angle
        private float GetRandomShellAngle()
        {
            // Returns a fixed 135 when facing right and 45 when facing left.
            return _characterManager.isFacingRight ? 135 : 45;
        }

        #endregion

        #region Socket

        // Send Shoot Data
        public void SendShootData(List<Bullet> bullets, PosData shellSpawnPos, float shellAngle, float shellAddForce, float shellTorque, bool facingRight)
        {
            ShootData shootData = new ShootData();
            shootData.bullets = bullets;
            shootData.shellSpawnPos = shellSpawnPos;
            shootData.shellAngle = shellAngle;
            shootData.shellAddForce = shellAddForce;
            shootData.shellTorque = shellTorque;
            shootData.facingRight = facingRight;
            // Bullet stats come from InitBulletData rather than from a parameter.
            shootData.bulletData = currentBulletData;

            Push(ManagerEvents.EmitPlayerShoot, shootData);
        }


        #endregion
        #region Inputs 

        // Fire
        private void _Fire(object[] args)
        {
            if (!canFire)
                return;

            if (_isReloading)
                return;

            // Reload Condition
            if (currentWeaponInfo.BulletsLeft <= 0 && currentWeaponInfo.ClipsLeft > 0)
            {
                // An empty clip with spare clips left turns the trigger into a reload request, and
                // no shot is fired.
                _Reload(null);
                return;
            }
            // Cant Shoot Condition
            else if (currentWeaponInfo.BulletsLeft <= 0 && currentWeaponInfo.ClipsLeft <= 0)
                return;

            // After a shot, _nextFire lies RateOfFire seconds ahead, so with a positive rate the
            // loop fires at most once per call; with RateOfFire 0.1, the next shot needs a call at
            // least 0.1 s later.
            while (Time.time > _nextFire)
            {
                SpawnBullet();
                _nextFire = Time.time + currentWeaponData.WeaponStatistic.RateOfFire;
            }
        }

        // Weapon Change
        private void _WeaponChange(object[] args)
        {
            if (_changeRequest)
                return;

            // Stays set until a success or error reply, so repeated presses push only one request.
            _changeRequest = true;

            Push(ManagerEvents.EmitPlayerWeaponChange);
        }

        // Help Method - Player Weapon Change Success
        private void PlayerWeaponChangeSuccess(object[] args)
        {
            _changeRequest = false;

            // The reply says which weapon becomes current, true meaning primary.
            bool primaryWeapon = (bool)args[0];

            // The outgoing weapon's ammo is stored back before reinitialising, and InitCurrentWeapon
            // keeps both infos.
            if (isPrimaryWeapon)
                primaryWeaponInfo = currentWeaponInfo;
            else
                secondaryWeaponInfo = currentWeaponInfo;

            isPrimaryWeapon = primaryWeapon;
            // keepAmmo keeps both stored ammo counts instead of refilling them.
            InitCurrentWeapon(true);
        }

        // Help Method - Player Weapon Change Error
        private void PlayerWeaponChangeError(object[] args)
        {
            _changeRequest = false;
            Debug.LogError("HATA: PlayerWeaponChangeError!");
        }

        // Reload
        private void _Reload(object[] args)
        {
            // _Fire also calls this with null args, which are never read.
            if (_reloadRequest || _isReloading)
                return;

            // Socket Request
            _reloadRequest = true;
            Push(ManagerEvents.EmitPlayerWeaponReload);
        }

        // Hlep Method - Player Weapon Reload Success
        private void PlayerWeaponReloadSuccess(object[] args)
        {
            _reloadRequest = false;
            // The refill happens inside the coroutine, after the weapon's ReloadTime.
            StartCoroutine(Reload());
        }

        // Hlep Method - Player Weapon Reload Error
        private void PlayerWeaponReloadError(object[] args)
        {
            _reloadRequest = false;
            Debug.LogError("HATA: PlayerWeaponReloadError!");
        }

        // Help Method - Reload
        private IEnumerator Reload()
        {
            // Stops a second success reply from starting an overlapping refill.
            if (_isReloading)
                yield break;

            _isReloading = true;
            Push(ManagerEvents.ReloadSoundFx, currentWeaponData.WeaponType, transform.position);
            // The weapon in hand now is the one refilled, even if a weapon change ends during the
            // wait.
            WeaponData reloadedData = currentWeaponData;
            WeaponInfo reloadedInfo = currentWeaponInfo;
            yield return new WaitForSeconds(reloadedData.WeaponStatistic.ReloadTime);
            // Leftover rounds are replaced, not added: with BulletsPerClip 30 and ClipsLeft 3, the
            // wait ends with 30 bullets and 2 clips.
            reloadedInfo.BulletsLeft = reloadedData.WeaponStatistic.BulletsPerClip;
            reloadedInfo.ClipsLeft -= 1;
            _isReloading = false;

            // Shows the weapon that is current at this point.
            Push(ManagerEvents.UpdateUi_AmmoInfo, currentWeaponInfo.BulletsLeft, currentWeaponInfo.ClipsLeft);
        }

        // Grenade
        private void _Grenade(object[] args)
        {
            // args[0] is the charge time in seconds.
            float chargeTime = (float)args[0];
            if (PlayerManager.Instance.playerData.grenadeAmount < 1)
                return;

            float fixedChargeTime = chargeTime * 1000;
            // Converted to milliseconds with a floor of 500: 0.3 s gives 500, 1.2 s gives 1200.
            chargeTime = fixedChargeTime < 500 ? 500 : fixedChargeTime;

            bool isMoving = PlayerManager.Instance.playerActor.PlayerControllerActor.isMoving;
            // A moving player throws 1.5 times harder, so 1200 becomes 1800; this value is sent as
            // throwForce.
            chargeTime = isMoving ? chargeTime * 1.5f : chargeTime;

            PosData spawnPos = new PosData();
            spawnPos.posX = BulletSpawnPoint.position.x;
            spawnPos.posY = BulletSpawnPoint.position.y;

            GrenadeSpawnData grenadeSpawnData = new GrenadeSpawnData();
            grenadeSpawnData.spawnPos = spawnPos;
            grenadeSpawnData.angle = BulletSpawnPoint.eulerAngles.z;
            grenadeSpawnData.throwForce = chargeTime;
            grenadeSpawnData.isFacingRight = _characterManager.isFacingRight;

            // The grenade is spawned locally, the same data is pushed for sending, and then one
            // grenade is spent.
            _characterManager.CharacterWeaponActor.SpawnGrenade(BulletSpawnPoint.position, grenadeSpawnData, UserManager.Instance.userId);

            Push(ManagerEvents.EmitPlayerGrenade, grenadeSpawnData);

            PlayerManager.Instance.playerData.grenadeAmount -= 1;
        }
        #endregion
    }
}
