/*
 * Runs the whole program through the host. GameScenes.Register wires the scenes to a server URL,
 * and scenes load through Engine. Typed command lines such as click, type, select, mouse, hover
 * and axis go through one Commands instance. Each test reaches its starting state with helpers
 * like StartToHome, SignUp or GuestToMenu, then polls RunUntil on UI conditions, because server
 * replies arrive across frames. PlayerPrefs live in a temp file unique to each test instance and
 * deleted on Dispose. Restart either wipes that file or keeps it to model a second program start.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using Newtonsoft.Json;
using TelneMex.BattleMedal;
using TelneMex.BattleMedal.SocketIO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Jobs 1 to 9 through the host's Login and Menu scenes, its typed commands and the stand-in
    /// server: loading and connection, sign-in, sign-up, guest, silent sign-in, nickname, popups,
    /// scene change and the menu.
    /// </summary>
    public sealed class LoginMenuJobTests : EngineTest, IClassFixture<ServerFixture>
    {
        private readonly ServerFixture _server;
        private readonly Commands _commands = new Commands();
        /// <summary>
        /// A Guid in the name gives every test instance its own prefs file.
        /// </summary>
        private readonly string _prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");

        public LoginMenuJobTests(ServerFixture server)
        {
            _server = server;
        }

        public override void Dispose()
        {
            // The engine is disposed first; the prefs file is deleted afterwards.
            base.Dispose();
            File.Delete(_prefs);
        }

        #region Login

        [Fact]
        public void Start_TheLoadingBarRunsToOneHundred_ThenATapOpensTheHomePanel()
        {
            Start();
            string percent = null;
            // Text returns null once the percent text is hidden, so the ?? keeps the last value
            // that was shown.
            Assert.True(RunUntil(() => { percent = Text("ProgressPercent_Txt") ?? percent; return Shown("TapToScreen_Obj"); }));
            Assert.Equal("% 100", percent);

            Tap();

            Assert.True(RunUntil(() => Shown("Home_Panel")));
            Assert.False(Shown("Loading_Panel"));

            // Step1 again while connected, as a retry may do, runs the bar again.
            MonoBehaviorHelper<LoginSceneManager>.Instance.Step1();
            Assert.True(RunUntil(() => Shown("TapToScreen_Obj")));
            Tap();
            Assert.True(RunUntil(() => Shown("Home_Panel") && !Shown("Loading_Panel")));

            // A bar that closed itself on the tap takes the next tap too.
            int done = 0;
            for (int i = 0; i < 2; i++)
            {
                // Each bar has one step and closes on its own tap. Both callbacks must run, which
                // gives a count of 2.
                MonoBehaviorHelper<LoadingManager>.Instance.ShowLoadingBar(() => done++, 1, 1);
                Assert.True(RunUntil(() => Shown("TapToScreen_Obj")));
                Tap();
            }
            Assert.Equal(2, done);
        }

        [Fact]
        public void ServerDown_ShowsConnectionFailed_TryAgainRetries_CancelQuits()
        {
            // An unreachable port makes the connection fail, so the failure popup appears.
            Start("http://127.0.0.1:1");
            Assert.True(RunUntil(() => Text("Title_Txt") == "Connection Failed"));
            Assert.Equal("TRY AGAIN", Text("YesBtn_Txt"));

            Do("click Yes_Btn");
            // Yes hides the popup at once. The retry then fails and shows it again without asking
            // to quit.
            Assert.False(Shown("Popup_Panel"));
            Assert.True(RunUntil(() => Shown("Popup_Panel")), "TRY AGAIN connects again and fails again");
            Assert.False(Engine.QuitRequested);

            Do("click No_Btn");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void EmailSignIn_ShowsTheServersError_ThenLinksTheDeviceAndReachesTheMenu()
        {
            string email = NewEmail();
            StartToHome();
            SignUp(email, "secret");
            Assert.True(RunUntil(() => Shown("CreateNickname_Panel")));
            // The nickname is "N" plus the first 10 characters of the email. At 11 characters, it
            // sits between the short and long limits the nickname test checks.
            Do("type CreateNickname_Input N" + email.Substring(0, 10), "click CreateNickname_Btn");
            Assert.True(RunUntil(() => Scene() == "Menu"));

            // Restart deletes the prefs file, so the sign-ins below start without a stored link.
            Restart();
            SignIn("nobody" + email, "secret");
            Assert.True(RunUntil(() => Text("Message_Txt") == "User_NotFound"));
            SignIn(email, "wrong");
            Assert.True(RunUntil(() => Text("Message_Txt") == "Invalid_Password"));
            SignIn(email, "secret");

            Assert.True(RunUntil(() => Scene() == "Menu"), "a player with a nickname goes straight to the menu");
            Assert.Equal(UserDeviceLinkProvider.CustomId, StoredLink().deviceLinkProvider);
        }

        [Fact]
        public void SignUp_OpensTheNicknamePanel_AndAKnownEmailIsRefused()
        {
            string email = NewEmail();
            StartToHome();
            SignUp(email, "secret");
            Assert.True(RunUntil(() => Shown("CreateNickname_Panel")));

            Restart();
            // Opening sign-up and closing it lands on the sign-in panel, as the assertion
            // confirms.
            Do("click SigninEmail_Btn", "click SignupNow_Btn", "click SignupClose_Btn");
            Assert.True(Shown("SigninEmail_Panel"));
            SignUp(email, "secret");
            Assert.True(RunUntil(() => Text("Message_Txt") == "Already_ExistUser"));
        }

        [Fact]
        public void Guest_SignsInWithThePlatformsDeviceId()
        {
            StartToHome();
            Do("click SigninGuest_Btn");
            Assert.True(RunUntil(() => Shown("CreateNickname_Panel")));
            Assert.Equal(UserDeviceLinkProvider.CustomId, StoredLink().deviceLinkProvider);

            // The platform reports as Android with a given device id, so the guest link records
            // that id.
            Restart(RuntimePlatform.Android, "a1b2c3d4e5f60718");
            Do("click SigninGuest_Btn");
            Assert.True(RunUntil(() => Shown("CreateNickname_Panel")));
            LocalAuthenticationData link = StoredLink();
            Assert.Equal(UserDeviceLinkProvider.AndroidId, link.deviceLinkProvider);
            Assert.Equal("a1b2c3d4e5f60718", link.userAndroidDeviceInfo.AndroidDeviceId);
        }

        [Fact]
        public void SecondStart_SignsInSilentlyByTheStoredLink()
        {
            StartToHome();
            Do("click SigninGuest_Btn");
            Assert.True(RunUntil(() => Shown("CreateNickname_Panel")));
            Do("click NicknameSkipForNow_Btn");
            Assert.True(RunUntil(() => Scene() == "Menu"));
            string userId = MonoBehaviorHelper<UserManager>.Instance.userId;

            // Keeping the prefs file and skipping the tap helper leaves the stored link in place
            // for the start.
            Restart(tapToHome: false);
            Assert.True(RunUntil(() => Shown("TapToScreen_Obj")));
            Tap();

            // Waiting for either outcome ends the wait early when the silent sign-in fails. The
            // next line then reports the wrong scene instead of a timeout.
            Assert.True(RunUntil(() => Scene() == "Menu" || !Shown("Loading_Panel")));
            Assert.Equal("Menu", Scene());
            Assert.Equal(userId, MonoBehaviorHelper<UserManager>.Instance.userId);
        }

        [Fact]
        public void Nickname_IsCheckedLocally_RefusedWhenTaken_AndSkippingUsesTheUserId()
        {
            // A Guid keeps the taken nickname unique across runs, at 13 characters.
            string taken = "T" + Guid.NewGuid().ToString("N").Substring(0, 12);
            StartToHome();
            Do("click SigninGuest_Btn");
            Assert.True(RunUntil(() => Shown("CreateNickname_Panel")));
            Do("type CreateNickname_Input " + taken, "click CreateNickname_Btn");
            Assert.True(RunUntil(() => Scene() == "Menu"));

            Restart();
            Do("click SigninGuest_Btn");
            Assert.True(RunUntil(() => Shown("CreateNickname_Panel")));
            // "ab" has 2 characters and is too short; the alphabet run has 16 and is too long; the
            // taken name is refused by the server.
            foreach (string[] check in new[] { new[] { "", "NullNickname" }, new[] { "ab", "ShortNickname" }, new[] { "abcdefghijklmnop", "LongNickname" }, new[] { taken, "AlreadyExist_Nickname" } })
            {
                Do("type CreateNickname_Input " + check[0], "click CreateNickname_Btn");
                Assert.True(RunUntil(() => Text("Message_Txt") == check[1]), check[1]);
            }

            Do("click NicknameSkipForNow_Btn");
            Assert.True(RunUntil(() => !string.IsNullOrEmpty(Text("Nickname_Txt"))));
            // A skipped nickname is "user" plus the first 11 characters of the user id.
            Assert.Equal("user" + MonoBehaviorHelper<UserManager>.Instance.userId.Substring(0, 11), Text("Nickname_Txt"));
        }

        [Fact]
        public void Popups_ButtonsRunTheirCallbacks_AndClosePopupActsAsOkOrNo()
        {
            StartToHome();
            PopupManager popups = MonoBehaviorHelper<PopupManager>.Instance;
            string ran = null;

            popups.Show_StandartPopup("Title", "Message", "Fine", () => ran = "ok");
            Assert.Equal("Fine", Text("OkBtn_Txt"));
            Assert.False(Shown("DoubleButton_Panel"));
            // On a single-button popup, ClosePopup runs the OK callback and hides the panel.
            popups.ClosePopup();
            Assert.Equal("ok", ran);
            Assert.False(Shown("Popup_Panel"));

            popups.Show_OptionalPopup("Title", "Message", () => ran = "yes", "Sure", "Never", () => ran = "no");
            Assert.Equal("Never", Text("NoBtn_Txt"));
            // On a two-button popup, ClosePopup runs the No callback instead.
            popups.ClosePopup();
            Assert.Equal("no", ran);

            popups.Show_OptionalPopup("Title", "Message", () => ran = "yes", "Sure", "Never", () => ran = "no");
            Do("click Yes_Btn");
            Assert.Equal("yes", ran);
            Assert.False(Shown("Popup_Panel"));

            popups.Show_StandartPopup("First", "Message", "Next", () => popups.Show_StandartPopup("Second", "Message", "Fine", () => ran = "second"));
            // The OK callback opens a second popup, and that popup stays shown after the click.
            Do("click Ok_Btn");
            Assert.Equal("Second", Text("Title_Txt"));
        }

        #endregion

        #region Menu

        [Fact]
        public void SceneChange_FadesOutLoadsTheMenuAndFadesIn()
        {
            GuestToMenu();

            Assert.Equal(Scenes.Menu, SceneController.CurrentScene);
            Assert.Equal(Scenes.Login, SceneController.PreviousScene);
            Assert.Equal("FadeIn", MonoBehaviorHelper<SceneController>.Instance.FadeAnimator.LastTrigger);
            Assert.False(Shown("Loading_Panel"));
            // No socket emits are left queued after the scene change.
            Assert.Empty(MonoBehaviorHelper<SocketManager>.Instance.EmitEvents);
            Assert.Null(Active("LoginUi"));
        }

        [Fact]
        public void Menu_ShowsTheNickname_SwitchesPanels_HoversClicksAndLeavesForBattle()
        {
            GuestToMenu();
            Assert.True(RunUntil(() => !string.IsNullOrEmpty(Text("Nickname_Txt"))));

            Do("click Medals_Btn");
            Assert.True(Shown("Medals_Panel") && !Shown("Home_Panel"));
            Do("click Squad_Btn");
            Assert.True(Shown("Squad_Panel") && !Shown("Medals_Panel"));
            Do("click Home_Btn", "click Inventory_Btn");
            Assert.True(Shown("SelectCharacter_Panel") && !Shown("Home_Panel"));
            Do("click Jeff_Btn");
            Assert.True(Shown("Inventory_Panel"));
            Do("click Back_Btn");
            Assert.False(Shown("Inventory_Panel"));
            // The click sound is found on a spawned SoundObj clone through the last clip its
            // AudioSource played.
            Assert.Contains(Engine.Objects, o => o.name == "SoundObj(Clone)" && o.GetComponent<AudioSource>().LastPlayed.name == "DefaultBtn_Clicked");

            Do("hover Battle_Btn");
            Assert.Equal("Cursor_clickable", Cursor.Current.name);
            Do("leave Battle_Btn");
            Assert.Equal("Cursor_normal", Cursor.Current.name);

            Do("click Battle_Btn");
            // The Battle button leaves the menu for the scene named NewScene.
            Assert.True(RunUntil(() => Scene() == "NewScene"));
        }

        #endregion

        #region Driving the host

        private void Do(params string[] lines)
        {
            foreach (string line in lines) { _commands.Run(line, 0); }
        }

        private void Start(string url = null)
        {
            // The prefs path must be set before the scenes register and load, so the stored data
            // comes from this test's file.
            Engine.PrefsPath = _prefs;
            GameScenes.Register(url ?? _server.Url);
            Engine.LoadScene("Login");
        }

        private void Tap()
        {
            // Down and up fall in separate frames, like a real tap.
            Do("mouse 0 down");
            Frames(1);
            Do("mouse 0 up");
        }

        private void StartToHome()
        {
            Start();
            Assert.True(RunUntil(() => Shown("TapToScreen_Obj")));
            Tap();
            Assert.True(RunUntil(() => Shown("Home_Panel")));
        }

        /// <summary>
        /// A new start of the program on the same prefs file.
        /// </summary>
        private void Restart(RuntimePlatform? platform = null, string androidId = null, bool tapToHome = true)
        {
            // Only the engine is reset; the prefs file survives unless tapToHome deletes it.
            // AndroidId is always overwritten, so a null clears any earlier id.
            Engine.Reset();
            if (platform.HasValue) { Engine.Platform = platform.Value; }
            Engine.AndroidId = androidId;
            if (tapToHome) { File.Delete(_prefs); StartToHome(); } else { Start(); }
        }

        private void GuestToMenu()
        {
            StartToHome();
            Do("click SigninGuest_Btn");
            Assert.True(RunUntil(() => Shown("CreateNickname_Panel")));
            Do("click NicknameSkipForNow_Btn");
            Assert.True(RunUntil(() => Scene() == "Menu"));
        }

        private void SignUp(string email, string password)
        {
            Do("click SigninEmail_Btn", "click SignupNow_Btn", "type SignupEmail_Input " + email, "type SignupPassword_Input " + password, "select SignupGender_Dropdown 1", "click Signup_Btn");
        }

        private void SignIn(string email, string password)
        {
            Do("click SigninEmail_Btn", "type SigninEmail_Input " + email, "type SigninPassword_Input " + password, "click Signin_Btn");
        }

        private static string NewEmail()
        {
            // Twelve hex characters from a Guid give a new address on every call.
            return Guid.NewGuid().ToString("N").Substring(0, 12) + "@test.example";
        }

        private static LocalAuthenticationData StoredLink()
        {
            // The stored link is the localAuthenticationData inside the JSON saved under
            // "LocalUserDb".
            return JsonConvert.DeserializeObject<LocalUserDb>(PlayerPrefs.GetString("LocalUserDb")).localAuthenticationData;
        }

        private static string Scene()
        {
            return SceneManager.GetActiveScene().name;
        }

        private static GameObject Active(string name)
        {
            // Only objects active in the hierarchy count, so a hidden panel or one under a hidden
            // parent reads as not shown.
            return Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        }

        private static bool Shown(string name)
        {
            return Active(name) != null;
        }

        private static string Text(string name)
        {
            GameObject shown = Active(name);
            // A hidden object gives null instead of its text.
            return shown == null ? null : shown.GetComponent<Text>().text;
        }

        #endregion
    }
}
