// Does the Unity engine's host part: builds the scenes Login, Menu and NewScene, as the editor's scene files would.
using TelneMex.BattleMedal;
using TelneMex.BattleMedal.SocketIO;
using UnityEngine;
using UnityEngine.UI;
using UnitySocketIO;

namespace Host
{
    /// <summary>
    /// The scene builders. Login holds the managers that live on through every later scene.
    /// </summary>
    public static partial class GameScenes
    {
        /// <summary>
        /// Set by Register and read by BuildLogin when it configures the SocketIOController.
        /// </summary>
        private static string _url;
        /// <summary>
        /// Loaded once in Register and read by every scene builder, so all scenes share the same
        /// asset and template objects.
        /// </summary>
        private static GameData _data;

        /// <summary>
        /// Builds the assets and registers the three scenes; the server is at url.
        /// </summary>
        public static void Register(string url)
        {
            // The url and the data are stored before any builder is registered, because the
            // builders read both fields. Layer 8 is named here so that BuildLevel can put the
            // ground on it by index.
            _url = url;
            _data = GameData.Load();
            Engine.Layers[8] = "Ground";
            // Each builder is passed as a delegate under its Scenes enum name. None of them runs
            // inside Register.
            Engine.RegisterScene(Scenes.Login.ToString(), BuildLogin);
            Engine.RegisterScene(Scenes.Menu.ToString(), BuildMenu);
            Engine.RegisterScene(Scenes.NewScene.ToString(), BuildBattle);
        }

        #region Login

        private static void BuildLogin()
        {
            // Managers first: actors look them up in Awake and OnEnable.
            Build.Object("GameManager").AddComponent<GameManager>();

            // The socket controller gets the stored url, and SocketManager is pointed at that same
            // controller.
            GameObject socketObj = Build.Object("SocketManager");
            SocketIOController controller = socketObj.AddComponent<SocketIOController>();
            controller.url = _url;
            socketObj.AddComponent<SocketManager>().socket = controller;

            Build.Object("UserManager").AddComponent<UserManager>();

            // The loading panel is created inactive. The bar and the tap prompt are its children,
            // and the bar image and percent text are children of the bar.
            LoadingManager loading = Build.Object("LoadingManager").AddComponent<LoadingManager>();
            loading.Loading_Panel = Build.Object("Loading_Panel", loading.transform, false);
            loading.LoadingBar_Obj = Build.Object("LoadingBar_Obj", loading.Loading_Panel.transform);
            loading.TapToScreen_Obj = Build.Object("TapToScreen_Obj", loading.Loading_Panel.transform);
            loading.LoadingBar_Img = Build.Child<Image>(loading.LoadingBar_Obj.transform, "LoadingBar_Img");
            loading.ProgressPercent_Txt = Build.Child<Text>(loading.LoadingBar_Obj.transform, "ProgressPercent_Txt");

            Build.Object("PopupManager").AddComponent<PopupManager>();
            // ErrorMessageManager's remaining public slots get placeholder children named after
            // them.
            Build.Filled<ErrorMessageManager>(Build.Object("ErrorMessageManager"));

            // The fade clip's end calls SceneFadeCompleted, as its animation event would.
            GameObject sceneController = Build.Object("SceneController");
            Animator fadeAnimator = sceneController.AddComponent<Animator>();
            fadeAnimator.AddAnimationEvent("FadeOut", "SceneFadeCompleted", 0.5f);
            sceneController.AddComponent<SceneController>().FadeAnimator = fadeAnimator;

            // The AssetManager is filled right after it is added, before SoundManager and
            // CursorManager are created on the next lines.
            _data.FillAssetManager(Build.Object("AssetManager").AddComponent<AssetManager>());
            Build.Object("SoundManager").AddComponent<SoundManager>();
            Build.Object("CursorManager").AddComponent<CursorManager>();
            Build.Object("LoginSceneManager").AddComponent<LoginSceneManager>();

            // The login UI and the popup are built after all managers. The socket emitters follow.
            BuildLoginUi();
            BuildPopup();

            GameObject emits = Build.Object("LoginEmits");
            // Thirteen emit components share the one LoginEmits object.
            emits.AddComponent<EmitSigninWithEmail>();
            emits.AddComponent<EmitSignupWithEmail>();
            emits.AddComponent<EmitSigninWithFacebook>();
            emits.AddComponent<EmitSigninWithAndroidId>();
            emits.AddComponent<EmitSigninWithIosId>();
            emits.AddComponent<EmitSigninWithCustomId>();
            emits.AddComponent<EmitLinkAndroidId>();
            emits.AddComponent<EmitLinkIosId>();
            emits.AddComponent<EmitLinkCustomId>();
            emits.AddComponent<EmitUnlinkAndroidId>();
            emits.AddComponent<EmitUnlinkIosId>();
            emits.AddComponent<EmitUnlinkCustomId>();
            emits.AddComponent<EmitCreateNickname>();
        }

        /// <summary>
        /// The LoginUiActor sits on the canvas root. Every panel starts inactive, so none of its
        /// buttons can be found by the "click" command until the actor shows that panel.
        /// </summary>
        private static void BuildLoginUi()
        {
            GameObject canvas = Build.Object("LoginUi");
            LoginUiActor ui = canvas.AddComponent<LoginUiActor>();
            ui.ClickableBtn_Color = Color.white;
            // A mid grey (0.5 in each channel, fully opaque) for buttons that cannot be clicked,
            // against plain white for clickable ones.
            ui.NonClickableBtn_Color = new Color(0.5f, 0.5f, 0.5f, 1f);

            ui.Home_Panel = Build.Object("Home_Panel", canvas.transform, false);
            ui.SigninFacebook_Btn = Button(ui.Home_Panel, "SigninFacebook_Btn", Cursors.Clickable);
            // Only the Facebook button also gets an Image component.
            ui.SigninFacebook_Btn.gameObject.AddComponent<Image>();
            ui.SigninEmail_Btn = Button(ui.Home_Panel, "SigninEmail_Btn", Cursors.Clickable);
            ui.SigninGuest_Btn = Button(ui.Home_Panel, "SigninGuest_Btn", Cursors.Clickable);

            ui.SigninEmail_Panel = Build.Object("SigninEmail_Panel", canvas.transform, false);
            ui.SigninEmail_Input = Build.Child<InputField>(ui.SigninEmail_Panel.transform, "SigninEmail_Input");
            ui.SigninPassword_Input = Build.Child<InputField>(ui.SigninEmail_Panel.transform, "SigninPassword_Input");
            ui.Signin_Btn = Button(ui.SigninEmail_Panel, "Signin_Btn", Cursors.Clickable, UiSoundFxs.OkBtn_Clicked);
            // These three buttons get neither a hover cursor nor a click sound.
            ui.ForgotPassword_Btn = Button(ui.SigninEmail_Panel, "ForgotPassword_Btn");
            ui.SignupNow_Btn = Button(ui.SigninEmail_Panel, "SignupNow_Btn");
            ui.SigninClose_Btn = Button(ui.SigninEmail_Panel, "SigninClose_Btn");

            ui.SignupEmail_Panel = Build.Object("SignupEmail_Panel", canvas.transform, false);
            ui.SignupEmail_Input = Build.Child<InputField>(ui.SignupEmail_Panel.transform, "SignupEmail_Input");
            ui.SignupPassword_Input = Build.Child<InputField>(ui.SignupEmail_Panel.transform, "SignupPassword_Input");
            ui.SignupGender_Dropdown = Build.Child<Dropdown>(ui.SignupEmail_Panel.transform, "SignupGender_Dropdown");
            ui.Signup_Btn = Button(ui.SignupEmail_Panel, "Signup_Btn", Cursors.Clickable, UiSoundFxs.OkBtn_Clicked);
            ui.SignupClose_Btn = Button(ui.SignupEmail_Panel, "SignupClose_Btn");

            // This panel is created empty, with no inputs or buttons.
            ui.ForgotPassword_Panel = Build.Object("ForgotPassword_Panel", canvas.transform, false);

            ui.CreateNickname_Panel = Build.Object("CreateNickname_Panel", canvas.transform, false);
            ui.CreateNickname_Input = Build.Child<InputField>(ui.CreateNickname_Panel.transform, "CreateNickname_Input");
            ui.CreateNickname_Btn = Button(ui.CreateNickname_Panel, "CreateNickname_Btn", Cursors.Clickable, UiSoundFxs.OkBtn_Clicked);
            ui.NicknameSkipForNow_Btn = Button(ui.CreateNickname_Panel, "NicknameSkipForNow_Btn");
        }

        private static void BuildPopup()
        {
            // Popup_Panel starts inactive, while both button panels under it start active. Each
            // button's label text is a child of that button.
            PopupActor popup = Build.Object("Popup").AddComponent<PopupActor>();
            popup.Popup_Panel = Build.Object("Popup_Panel", popup.transform, false);
            popup.Title_Txt = Build.Child<Text>(popup.Popup_Panel.transform, "Title_Txt");
            popup.Message_Txt = Build.Child<Text>(popup.Popup_Panel.transform, "Message_Txt");

            popup.SingleButton_Panel = Build.Object("SingleButton_Panel", popup.Popup_Panel.transform);
            popup.Ok_Btn = Button(popup.SingleButton_Panel, "Ok_Btn", Cursors.Clickable, UiSoundFxs.OkBtn_Clicked);
            popup.OkBtn_Txt = Build.Child<Text>(popup.Ok_Btn.transform, "OkBtn_Txt");

            popup.DoubleButton_Panel = Build.Object("DoubleButton_Panel", popup.Popup_Panel.transform);
            popup.Yes_Btn = Button(popup.DoubleButton_Panel, "Yes_Btn", Cursors.Clickable, UiSoundFxs.YesBtn_Clicked);
            popup.YesBtn_Txt = Build.Child<Text>(popup.Yes_Btn.transform, "YesBtn_Txt");
            popup.No_Btn = Button(popup.DoubleButton_Panel, "No_Btn", Cursors.Clickable, UiSoundFxs.NoBtn_Clicked);
            popup.NoBtn_Txt = Build.Child<Text>(popup.No_Btn.transform, "NoBtn_Txt");
        }

        #endregion

        #region Menu

        private static void BuildMenu()
        {
            // Only the menu's own managers are built here. The managers made in Login are not
            // created again.
            Build.Object("HomeSceneManager").AddComponent<HomeSceneManager>();
            Build.Object("ProfileManager").AddComponent<ProfileManager>();
            Build.Object("InventoryManager").AddComponent<InventoryManager>();
            Build.Object("MedalsManager").AddComponent<MedalsManager>();
            Build.Object("SquadManager").AddComponent<SquadManager>();
            Build.Object("ShopManager").AddComponent<ShopManager>();
            Build.Object("SettingsManager").AddComponent<SettingsManager>();
            Build.Object("RewardsManager").AddComponent<RewardsManager>();

            GameObject canvas = Build.Object("MenuUi");
            HomeUiActor home = canvas.AddComponent<HomeUiActor>();
            GameObject header = Build.Object("Header", canvas.transform);
            // All header buttons show the clickable cursor. Only Battle_Btn plays
            // BattleBtn_Clicked; the rest play DefaultBtn_Clicked.
            home.Home_Btn = Button(header, "Home_Btn", Cursors.Clickable, UiSoundFxs.DefaultBtn_Clicked);
            home.Medals_Btn = Button(header, "Medals_Btn", Cursors.Clickable, UiSoundFxs.DefaultBtn_Clicked);
            home.Squad_Btn = Button(header, "Squad_Btn", Cursors.Clickable, UiSoundFxs.DefaultBtn_Clicked);
            home.Battle_Btn = Button(header, "Battle_Btn", Cursors.Clickable, UiSoundFxs.BattleBtn_Clicked);
            home.Profile_Btn = Button(header, "Profile_Btn", Cursors.Clickable, UiSoundFxs.DefaultBtn_Clicked);
            home.Settings_Btn = Button(header, "Settings_Btn", Cursors.Clickable, UiSoundFxs.DefaultBtn_Clicked);
            home.Info_Btn = Button(header, "Info_Btn", Cursors.Clickable, UiSoundFxs.DefaultBtn_Clicked);

            home.Home_Panel = Build.Object("Home_Panel", canvas.transform, false);
            home.Inventory_Btn = Button(home.Home_Panel, "Inventory_Btn", Cursors.Clickable, UiSoundFxs.DefaultBtn_Clicked);
            home.Shop_Btn = Button(home.Home_Panel, "Shop_Btn", Cursors.Clickable, UiSoundFxs.ShopBtn_Clicked);
            // These four link buttons get the clickable cursor but no click sound.
            home.DevNews_Btn = Button(home.Home_Panel, "DevNews_Btn", Cursors.Clickable);
            home.JoinDiscord_Btn = Button(home.Home_Panel, "JoinDiscord_Btn", Cursors.Clickable);
            home.GiveFeedback_Btn = Button(home.Home_Panel, "GiveFeedback_Btn", Cursors.Clickable);
            home.OfficialWebsite_Btn = Button(home.Home_Panel, "OfficialWebsite_Btn", Cursors.Clickable);
            // All five panels start inactive.
            home.Medals_Panel = Build.Object("Medals_Panel", canvas.transform, false);
            home.Squad_Panel = Build.Object("Squad_Panel", canvas.transform, false);
            home.SelectCharacter_Panel = Build.Object("SelectCharacter_Panel", canvas.transform, false);
            home.Inventory_Panel = Build.Object("Inventory_Panel", canvas.transform, false);
            home.Shop_Panel = Build.Object("Shop_Panel", canvas.transform, false);

            InventoryUiActor inventory = Build.Object("InventoryUi", canvas.transform).AddComponent<InventoryUiActor>();
            // This is the very object HomeUiActor holds as its Inventory_Panel, so both actors act
            // on one panel.
            inventory.Inventory_Panel = home.Inventory_Panel;
            inventory.Inventory_SpawnPoint = Build.Object("Inventory_SpawnPoint", home.Inventory_Panel.transform).transform;
            inventory.Back_Btn = Button(home.Inventory_Panel, "Back_Btn", Cursors.Clickable, UiSoundFxs.NoBtn_Clicked);
            // The character buttons live in SelectCharacter_Panel, although the inventory actor
            // owns them.
            inventory.Jeff_Btn = Button(home.SelectCharacter_Panel, "Jeff_Btn", Cursors.Clickable);
            inventory.Ozy_Btn = Button(home.SelectCharacter_Panel, "Ozy_Btn", Cursors.Clickable);
            inventory.Nero_Btn = Button(home.SelectCharacter_Panel, "Nero_Btn", Cursors.Clickable);
            inventory.Bob_Btn = Button(home.SelectCharacter_Panel, "Bob_Btn", Cursors.Clickable);
            // The inspector's OnClick entries of the character buttons.
            inventory.Jeff_Btn.onClick.AddListener(inventory.Jeff_Inventory);
            inventory.Ozy_Btn.onClick.AddListener(inventory.Ozy_Inventory);
            inventory.Nero_Btn.onClick.AddListener(inventory.Nero_Inventory);
            inventory.Bob_Btn.onClick.AddListener(inventory.Bob_Inventory);
            // Fill runs after the panel, the buttons and their listeners are set, so only the
            // inventory's still-empty slots get placeholders.
            Build.Fill(inventory);

            Build.Filled<ProfileUiActor>(Build.Object("ProfileUi", canvas.transform));
            // These five actors are added to the canvas root with no slots filled, unlike
            // ProfileUi just above.
            canvas.AddComponent<MedalsUiActor>();
            canvas.AddComponent<SquadUiActor>();
            canvas.AddComponent<ShopUiActor>();
            canvas.AddComponent<SettingsUiActor>();
            canvas.AddComponent<RewardsUiActor>();
        }

        #endregion

        #region UI helpers

        /// <summary>
        /// A button in the panel, with the cursor it shows on hover and the sound it plays on click
        /// when given.
        /// </summary>
        private static Button Button(GameObject panel, string name, Cursors? cursor = null, UiSoundFxs? sound = null)
        {
            // Child creates an active child object named after the button. CursorActor is added
            // only when a cursor is given, and UiSoundActor only when a sound is given.
            Button button = Build.Child<Button>(panel.transform, name);
            if (cursor.HasValue) { button.gameObject.AddComponent<CursorActor>().SelectedCursor = cursor.Value; }
            if (sound.HasValue) { button.gameObject.AddComponent<UiSoundActor>().SelectedSound = sound.Value; }
            return button;
        }

        #endregion
    }
}
