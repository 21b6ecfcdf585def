/*
 * Turns player input into published events and manages the on-screen control panels for the
 * battle. Start hides every panel and subscribes to three events. GameSceneManager's InitPlayerUi
 * picks the mobile or PC layout by platform and wires the mobile buttons. PlayerManager's
 * PlayerUiStatus shows or hides the chosen layout, and a change of active scene unsubscribes and
 * destroys this manager. While the UI is active, Update polls the fire button or the keyboard and
 * mouse, then publishes _Fire, _Jump, _Reload, _WeaponChange, _Grenade and _Ability. On mobile,
 * InitPlayerUi has to run before PlayerUiStatus(true), because Update then reads the fire button
 * helper that InitPlayerUi assigns.
 */
using ManagerActorFramework;
using TelneMex.BattleMedal.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// PlayerControllerManager manager service class
    /// This class extending to Manager - Singleton/Static
    /// </summary>
    public class PlayerControllerManager : Manager<PlayerControllerManager>
    {
        #region Variables

        [Header("PC Ui")]
        public GameObject PcUi_Obj;
        public Animator PcUi_Anim;

        [Header("# Mobile Ui #")]
        public GameObject MobileUi_Obj;
        public Animator MobileUi_Anim;

        [Header("Mobile | Joystick")]
        public GameObject JoystickPanel;
        public UiJoystick Joystick;

        [Header("Mobile | Player Buttons")]
        public GameObject ButtonsPanel;
        [Space(10)]
        public Button JumpBtn;
        public Button FireBtn;
        public Button ReloadBtn;
        public Button GrenadeBtn;

        [Header("Mobile | Special Buttons")]
        public Button WeaponChangeBtn;
        public Button AbilityBtn;

        // Privates / hiddens
        public bool IsRequiredJoystick { get; private set; }
        /// <summary>
        /// Set only by PlayerUiStatus. While it is false, Update returns before reading any input.
        /// </summary>
        bool _isUiActive;

        /// <summary>
        /// Looked up in InitPlayerUi on mobile only. On PC they stay unassigned and Update never
        /// reads them.
        /// </summary>
        ButtonHelper _fireBtnHelper;
        ButtonHelper _jumpBtnHelper;
        ButtonHelper _grenadeBtnHelper;

        [HideInInspector]
        public float grenadePressTime;
        /// <summary>
        /// True from a grenade press until Grenade throws. It stops a release or the hold timeout
        /// from throwing a second time.
        /// </summary>
        bool isHaveGrenade;
        /// <summary>
        /// Cap on the hold time in seconds. On keyboard, holding F this long throws with exactly
        /// this value.
        /// </summary>
        float maxGrenadePressTime = 1f;

        #endregion

        #region Unity Methods

        /// <summary>
        /// This method called on start.
        /// </summary>
        void Start()
        {
            // inits
            PcUi_Obj.SetActive(false);
            // All panels stay hidden until InitPlayerUi picks one.
            MobileUi_Obj.SetActive(false);
            JoystickPanel.SetActive(false);

            // Subscribe actor events
            Listen(true);
        }

        #endregion

        #region Custom Methods

        /// <summary>
        /// Listens the specified status.
        /// </summary>
        /// <param name="status">if set to <c>true</c> [status].</param>
        void Listen(bool status)
        {
            // The true and false branches subscribe and unsubscribe the same three handlers plus
            // the scene callback, so the two calls mirror each other.
            if (status == true)
            {
                // Start Actor - Commands => Get actor commands
                MonoBehaviorHelper<GameSceneManager>.Instance.Subscribe(ManagerEvents.InitPlayerUi, InitPlayerUi);
                MonoBehaviorHelper<PlayerManager>.Instance.Subscribe(ManagerEvents.PlayerUiStatus, PlayerUiStatus);
                // from players, all Publish events
                MonoBehaviorHelper<PlayerManager>.Instance.Subscribe(ManagerEvents.UpdateUi_AmmoInfo, UpdateUi_AmmoInfo);

                // Scene events
                UnityEngine.SceneManagement.SceneManager.activeSceneChanged += ChangedActiveScene;
            }
            else
            {
                // Stop Actor - Commands => Stop actor commands
                MonoBehaviorHelper<GameSceneManager>.Instance.Unsubscribe(ManagerEvents.InitPlayerUi, InitPlayerUi);
                MonoBehaviorHelper<PlayerManager>.Instance.Unsubscribe(ManagerEvents.PlayerUiStatus, PlayerUiStatus);
                // from players, all Publish events
                MonoBehaviorHelper<PlayerManager>.Instance.Unsubscribe(ManagerEvents.UpdateUi_AmmoInfo, UpdateUi_AmmoInfo);

                // Scene events
                UnityEngine.SceneManagement.SceneManager.activeSceneChanged -= ChangedActiveScene;
            }
        }

        /// <summary>
        /// Called when the active scene changes.
        /// </summary>
        /// <param name="current">The current.</param>
        /// <param name="next">The next.</param>
        void ChangedActiveScene(UnityEngine.SceneManagement.Scene current, UnityEngine.SceneManagement.Scene next)
        {
            // Stop listening
            Listen(false);
            // Destroy self manager
            DestroyManager();
        }

        /// <summary>
        /// Inits the player ui.
        /// </summary>
        /// <param name="args">The arguments.</param>
        public void InitPlayerUi(object[] args)
        {
            // Is required joystick?
            IsRequiredJoystick = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ? true : false;

            // Open right ui control panel
            PcUi_Obj.SetActive(IsRequiredJoystick ? false : true);
            // Only Android and iPhone players count as mobile. Any other platform, including the
            // editor, gets the PC panel.
            MobileUi_Obj.SetActive(IsRequiredJoystick ? true : false);

            // If required joystick, add listeners
            if (IsRequiredJoystick)
            {
                // FireBtn gets no callback. Update polls its helper's Pressed flag each frame, so
                // holding the button fires continuously.
                _fireBtnHelper = FireBtn.GetComponent<ButtonHelper>();
                _jumpBtnHelper = JumpBtn.GetComponent<ButtonHelper>();
                _grenadeBtnHelper = GrenadeBtn.GetComponent<ButtonHelper>();

                // Assigning OnDown or OnUp replaces any earlier handler on that helper.
                _jumpBtnHelper.OnDown = Jump;

                // Both press and release are wired, because the time between them becomes the
                // value published with _Grenade.
                _grenadeBtnHelper.OnDown = Grenade_OnDown;
                _grenadeBtnHelper.OnUp = Grenade_OnUp;

                // Reload, weapon change and ability act on a normal click, once per click.
                ReloadBtn.onClick.AddListener(Reload);
                WeaponChangeBtn.onClick.AddListener(Change);
                AbilityBtn.onClick.AddListener(Ability);
            }
        }

        /// <summary>
        /// Players the ui status.
        /// </summary>
        /// <param name="args">The arguments.</param>
        public void PlayerUiStatus(object[] args)
        {
            // args[0] must be a boxed bool.
            bool showHide = (bool)args[0];

            // Example: showHide true on Android triggers AnimHide on the PC animator and AnimShow
            // on the mobile one. showHide false triggers AnimHide on both.
            PcUi_Anim.SetTrigger((showHide) && (!IsRequiredJoystick)
                                ? AnimatorEvents.AnimShow : AnimatorEvents.AnimHide);
            MobileUi_Anim.SetTrigger((showHide) && (IsRequiredJoystick)
                                ? AnimatorEvents.AnimShow : AnimatorEvents.AnimHide);

            // The joystick panel is active only while the mobile UI is shown.
            JoystickPanel.SetActive((showHide) && (IsRequiredJoystick));
            _isUiActive = showHide;

        }

        private void UpdateUi_AmmoInfo(object[] args)
        {
            int currentBullet = (int)args[0];
            int totalBullet = (int)args[1];
        }

        /// <summary>
        /// Runs every frame but ignores input unless the last PlayerUiStatus call passed true.
        /// </summary>
        void Update()
        {
            if (_isUiActive == false)
            {
                return;
            }

            if (IsRequiredJoystick)
            { 
                if (_fireBtnHelper.Pressed)
                {
                    Fire();
                }
            }
            else
            {
                // KeyBoard mode
                if (Input.GetMouseButton(0))
                {
                    // GetMouseButton is true on every frame the button is held, so firing repeats.
                    // The keys below use GetKeyDown or GetKeyUp and act once per press.
                    Fire();
                }

                if (Input.GetKeyDown(KeyCode.Space))
                {
                    Jump();
                }

                if (Input.GetKeyDown(KeyCode.R))
                {
                    Reload();
                }

                if (Input.GetKeyDown(KeyCode.Q))
                {
                    Change();
                }

                if (Input.GetKeyDown(KeyCode.F))
                {
                    Grenade_OnDown();
                }

                if (Input.GetKeyUp(KeyCode.F))
                {
                    Grenade_OnUp();
                }

                if (Input.GetKeyDown(KeyCode.E))
                {
                    Ability();
                }

                // The hold timeout runs only in keyboard mode. Example: press F at 5.0 and keep
                // holding it. At 6.0 the difference reaches 1, so Grenade(1) clears isHaveGrenade
                // and the later key-up returns early.
                if (isHaveGrenade)
                {
                    if (Time.time - grenadePressTime >= maxGrenadePressTime)
                    {
                        Grenade(maxGrenadePressTime);
                    }
                }
            }
        }

        // ------------------------------------------

        /// <summary>
        /// Fires shoot from player gun
        /// </summary>
        void Fire()
        {
            Publish(ManagerEvents._Fire);
        }

        /// <summary>
        /// Jumps this instance.
        /// </summary>
        void Jump()
        {
            Publish(ManagerEvents._Jump);
        }

        /// <summary>
        /// Reloads this instance.
        /// </summary>
        void Reload()
        {
            Publish(ManagerEvents._Reload);
        }

        /// <summary>
        /// Changes this instance.
        /// </summary>
        void Change()
        {
            Publish(ManagerEvents._WeaponChange);
        }

        void Grenade_OnDown()
        {
            // A second press before release just restarts the timer.
            grenadePressTime = Time.time;
            isHaveGrenade = true;
        }

        void Grenade_OnUp()
        {
            if (isHaveGrenade == false)
            {
                return;
            }
            // Example: pressed at 3.2 s and released at 3.7 s, this publishes 0.5.
            grenadePressTime = Time.time - grenadePressTime;
            Grenade(grenadePressTime);
        }

        /// <summary>
        /// Grenades the specified time pressed.
        /// </summary>
        /// <param name="timePressed">The time pressed.</param>
        void Grenade(float timePressed)
        {
            // Cleared before publishing, so neither the timeout in Update nor a later release can
            // throw again.
            isHaveGrenade = false;
            Publish(ManagerEvents._Grenade, timePressed);
        }

        /// <summary>
        /// Abilities this instance.
        /// </summary>
        void Ability()
        {
            Publish(ManagerEvents._Ability);
        }

        #endregion
    }
}
