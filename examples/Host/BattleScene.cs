// Does the Unity engine's host part: builds the battle scene NewScene.
using TelneMex.BattleMedal;
using TelneMex.BattleMedal.SocketIO;
using TelneMex.BattleMedal.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class GameScenes
    {
        #region NewScene

        /// <summary>
        /// The battle: its managers (the persistent ones come from Login), the level, the control
        /// panels, the battle UI and the socket actors.
        /// </summary>
        private static void BuildBattle()
        {
            // The battle's own managers are created first, before the camera, the UI and the
            // socket actors below, which follows Login's rule of managers before the actors that
            // look them up.
            Build.Object("GameSceneManager").AddComponent<GameSceneManager>();
            Build.Object("BattleManager").AddComponent<BattleManager>();
            Build.Object("PlayerManager").AddComponent<PlayerManager>();
            Build.Object("OpponentsManager").AddComponent<OpponentsManager>();
            Build.Object("BattlePrefabsManager").AddComponent<BattlePrefabsManager>();
            Build.Object("EffectsManager").AddComponent<EffectsManager>();

            // Unity's Camera.main finds the camera by the MainCamera tag. At z = -10 with an
            // orthographic projection, the camera sits in front of the level, whose objects are
            // placed from Vector2 values and so stay at z = 0. It starts one unit above the ground
            // top.
            GameObject camera = Build.Object("Main Camera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0f, 1f, -10f);
            camera.AddComponent<Camera>().orthographic = true;
            CamManager cam = camera.AddComponent<CamManager>();
            // These are the two corners handed to CamManager: x from -11 to 11 and y from 1 to 6.
            // Both lie inside the level built below, whose walls' inner faces stand at x = -20 and
            // x = 20.
            cam.MinXAndY = new Vector2(-11f, 1f);
            cam.MaxXAndY = new Vector2(11f, 6f);

            // A bare root object. The control panels and the battle UI are parented under it,
            // while the level and the socket objects stay at the top of the hierarchy.
            GameObject canvas = Build.Object("BattleUi");
            BuildControls(canvas);
            BuildLevel();
            BuildBattleUi(canvas);
            BuildBattleSockets();
        }

        /// <summary>
        /// The ground (layer Ground, tag ground) has its top at y = 0 from x = -20 to 20, under the
        /// server's spawn points; a wall stands at each end. Both are thick and the walls tall, so a
        /// body thrown by a blast stays in.
        /// </summary>
        private static void BuildLevel()
        {
            // A box centred at y = -10 with height 20 spans y = -20 to 0, and with width 40 it
            // spans x = -20 to 20. Layer index 8 is the one GameScenes.Register names "Ground", so
            // the layer is set here by index.
            Static("Ground", "ground", new Vector2(0f, -10f), new Vector2(40f, 20f)).layer = 8;
            // Each wall is centred 25 from the middle and is 10 wide, so it spans x = -30 to -20
            // (or 20 to 30) and meets the ground's end. Centred at y = 190 with height 420, it
            // spans y = -20 to 400, so its bottom is flush with the ground's bottom. The wall tag
            // is "Wall", while the ground tag is lowercase "ground".
            Static("Wall_Left", "Wall", new Vector2(-25f, 190f), new Vector2(10f, 420f));
            Static("Wall_Right", "Wall", new Vector2(25f, 190f), new Vector2(10f, 420f));
        }

        /// <summary>
        /// Creates a named, tagged object at a position with a BoxCollider2D of the given full
        /// size, centred on that position. No Rigidbody2D is added, so the object stays where it is
        /// put. The object is returned so a caller can set more on it, as the ground's layer is
        /// set.
        /// </summary>
        private static GameObject Static(string name, string tag, Vector2 position, Vector2 size)
        {
            GameObject obj = Build.Object(name);
            obj.tag = tag;
            obj.transform.position = position;
            obj.AddComponent<BoxCollider2D>().size = size;
            return obj;
        }

        /// <summary>
        /// PlayerControllerManager with the PC panel and the mobile panel (joystick and buttons).
        /// </summary>
        private static void BuildControls(GameObject canvas)
        {
            // Both panels are children of the battle canvas, and each gets its own Animator that
            // the manager keeps beside the panel object.
            PlayerControllerManager controls = Build.Object("PlayerControllerManager").AddComponent<PlayerControllerManager>();
            controls.PcUi_Obj = Build.Object("PcUi", canvas.transform);
            controls.PcUi_Anim = controls.PcUi_Obj.AddComponent<Animator>();
            controls.MobileUi_Obj = Build.Object("MobileUi", canvas.transform);
            controls.MobileUi_Anim = controls.MobileUi_Obj.AddComponent<Animator>();

            controls.JoystickPanel = Build.Object("JoystickPanel", controls.MobileUi_Obj.transform);
            controls.Joystick = Build.Child<UiJoystick>(controls.JoystickPanel.transform, "Joystick");
            // The "press" command uses the pressed object's transform.position as the pointer
            // position, so a scripted press on the joystick lands at (200, 200).
            controls.Joystick.transform.position = new Vector3(200f, 200f, 0f);

            controls.ButtonsPanel = Build.Object("ButtonsPanel", controls.MobileUi_Obj.transform);
            // These buttons get neither a CursorActor nor a UiSoundActor, because the Button
            // helper adds those only when a cursor or a sound is passed.
            controls.JumpBtn = Button(controls.ButtonsPanel, "JumpBtn");
            controls.FireBtn = Button(controls.ButtonsPanel, "FireBtn");
            controls.ReloadBtn = Button(controls.ButtonsPanel, "ReloadBtn");
            controls.GrenadeBtn = Button(controls.ButtonsPanel, "GrenadeBtn");
            controls.WeaponChangeBtn = Button(controls.ButtonsPanel, "WeaponChangeBtn");
            controls.AbilityBtn = Button(controls.ButtonsPanel, "AbilityBtn");
            // Only three of the six buttons (fire, jump and grenade) get a ButtonHelper. Reload,
            // weapon change and ability stay plain buttons.
            foreach (Button held in new[] { controls.FireBtn, controls.JumpBtn, controls.GrenadeBtn })
            {
                held.gameObject.AddComponent<ButtonHelper>();
            }
        }

        /// <summary>
        /// The dead panel with its respawn button, the leaderboard, the banners, the blood overlay.
        /// </summary>
        private static void BuildBattleUi(GameObject canvas)
        {
            GameUiActor gameUi = Build.Object("GameUi", canvas.transform).AddComponent<GameUiActor>();
            gameUi.TodoSelectPanel = Build.Object("TodoSelectPanel", gameUi.transform, false);
            // The inspector's OnClick entry of the respawn button, with the character id.
            Button(gameUi.TodoSelectPanel, "Respawn_Btn", Cursors.Clickable).onClick.AddListener(() => gameUi.Respawn_BtnClicked((int)Character.JEFF));
            Build.Fill(gameUi);

            LeaderboardUiActor leaderboard = Build.Object("Leaderboard", canvas.transform).AddComponent<LeaderboardUiActor>();
            leaderboard.LeaderboardPanel_Obj = Build.Object("LeaderboardPanel", leaderboard.transform);
            leaderboard.LeaderboardPanel_Anim = leaderboard.LeaderboardPanel_Obj.AddComponent<Animator>();
            // Leaderboard rows are spawned under this empty "Rows" child of the panel.
            leaderboard.LeaderboardPlayerItem_SpawnPoint = Build.Object("Rows", leaderboard.LeaderboardPanel_Obj.transform).transform;
            // Both row templates are the GameData fields loaded once in Register, so every battle
            // build hands out the same two objects rather than new ones.
            leaderboard.LeaderboardPlayerItem_Obj = _data.LeaderboardItem;
            leaderboard.LeaderboardPlayerSpecialItem_Obj = _data.LeaderboardSpecialItem;
            leaderboard.OpponentColor = Color.white;
            // These are the same component values as Unity's Color.yellow.
            leaderboard.OurPlayerColor = new Color(1f, 0.92f, 0.016f, 1f);

            // Each banner and overlay gets its own object under the canvas. Filled adds the actor
            // and then fills every still-empty slot with a placeholder named after that slot.
            Build.Filled<InfoMessageActor>(Build.Object("InfoMessage", canvas.transform));
            Build.Filled<BonusMessageActor>(Build.Object("BonusMessage", canvas.transform));
            Build.Filled<KillFeedActor>(Build.Object("KillFeed", canvas.transform));
            Build.Filled<DamageEffectActor>(Build.Object("DamageEffect", canvas.transform));
            Build.Filled<CrosshairActor>(Build.Object("Crosshair", canvas.transform));
        }

        private static void BuildBattleSockets()
        {
            // All thirteen emit components share one top-level object, and the eighteen listeners
            // below share another. Only the component types differ between them.
            GameObject emits = Build.Object("BattleEmits");
            emits.AddComponent<EmitGetGameStatus>();
            emits.AddComponent<EmitBattleJoin>();
            emits.AddComponent<EmitBattleLeave>();
            emits.AddComponent<EmitPlayerController>();
            emits.AddComponent<EmitPlayerJump>();
            emits.AddComponent<EmitPlayerShoot>();
            emits.AddComponent<EmitPlayerGrenade>();
            emits.AddComponent<EmitPlayerWeaponChange>();
            emits.AddComponent<EmitPlayerWeaponReload>();
            emits.AddComponent<EmitPlayerRespawn>();
            emits.AddComponent<EmitDamageBullet>();
            emits.AddComponent<EmitDamageGrenade>();
            emits.AddComponent<EmitBattleChat>();

            GameObject ons = Build.Object("BattleOns");
            ons.AddComponent<OnOpponentJoined>();
            ons.AddComponent<OnOpponentLeaved>();
            ons.AddComponent<OnOpponentController>();
            ons.AddComponent<OnOpponentJump>();
            ons.AddComponent<OnOpponentShoot>();
            ons.AddComponent<OnOpponentGrenade>();
            ons.AddComponent<OnOpponentWeaponChanged>();
            ons.AddComponent<OnOpponentWeaponReload>();
            ons.AddComponent<OnOpponentRespawn>();
            ons.AddComponent<OnBulletDamage>();
            ons.AddComponent<OnBulletDead>();
            ons.AddComponent<OnGrenadeDamage>();
            ons.AddComponent<OnGrenadeDead>();
            ons.AddComponent<OnUpdateDailyLeaderboard>();
            ons.AddComponent<OnKillFeed>();
            ons.AddComponent<OnInfoMessage>();
            ons.AddComponent<OnBonusMessage>();
            ons.AddComponent<OnBattleChat>();
        }

        #endregion
    }
}
