/*
 * Builds a small Login scene by hand and drives its LoginUiActor by setting input texts and
 * invoking button clicks. The scene holds the scene, cursor and error-message managers plus the
 * actor, whose three panels start hidden. The checks read the text ErrorMessageManager shows and
 * whether EmitSigninWithEmail reached subscribers on LoginSceneManager.
 */
using ManagerActorFramework;
using TelneMex.BattleMedal;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// LoginUiActor on a built Login scene: the e-mail and password checks reaching
    /// ErrorMessageManager, the sign-in push, and SceneUi.OpenPanel switching panels.
    /// </summary>
    public class LoginChecksTests : EngineTest
    {
        private static LoginUiActor LoadLogin()
        {
            LoginUiActor ui = null;
            Engine.RegisterScene("Login", () =>
            {
                new GameObject("LoginSceneManager").AddComponent<LoginSceneManager>();
                new GameObject("CursorManager").AddComponent<CursorManager>();
                Host.Build.Filled<ErrorMessageManager>(new GameObject("ErrorMessageManager"));

                GameObject canvas = new GameObject("LoginUi");
                ui = canvas.AddComponent<LoginUiActor>();
                // The panels are created inactive. The panel test finds Home_Panel active after
                // loading, so the actor opens it itself.
                ui.Home_Panel = Host.Build.Object("Home_Panel", canvas.transform, false);
                ui.SigninEmail_Panel = Host.Build.Object("SigninEmail_Panel", canvas.transform, false);
                ui.SignupEmail_Panel = Host.Build.Object("SignupEmail_Panel", canvas.transform, false);
                // Fill supplies the actor's remaining fields, such as its inputs and buttons,
                // before the scene finishes loading.
                Host.Build.Fill(ui);
                ui.SigninFacebook_Btn.gameObject.AddComponent<Image>();
                ui.SigninFacebook_Btn.gameObject.AddComponent<CursorActor>();
            });
            Engine.LoadScene("Login");
            return ui;
        }

        [Theory]
        [InlineData("", "", "NullEmail")]
        [InlineData("player", "", "NullPassword")]
        [InlineData("player", "1234", "EmailSyntaxError")]
        [InlineData("player@mail.com", "1234", "ShortPassword")]
        public void Signin_BadInput_ShowsTheFirstFailingCheck(string email, string password, string message)
        {
            LoginUiActor ui = LoadLogin();
            bool pushed = false;
            MonoBehaviorHelper<LoginSceneManager>.Instance.Subscribe(ManagerEvents.EmitSigninWithEmail, args => pushed = true);

            ui.SigninEmail_Input.text = email;
            ui.SigninPassword_Input.text = password;
            ui.Signin_Btn.onClick.Invoke();

            Assert.Equal(message, MonoBehaviorHelper<ErrorMessageManager>.Instance.Message_Txt.text);
            // On every failing check, sign-in must stop before the push.
            Assert.False(pushed);
        }

        [Fact]
        public void Signin_GoodPair_PushesEmitSigninWithEmailWithTheTypedValues()
        {
            LoginUiActor ui = LoadLogin();
            UserEmailInfo sent = null;
            MonoBehaviorHelper<LoginSceneManager>.Instance.Subscribe(ManagerEvents.EmitSigninWithEmail, args => sent = (UserEmailInfo)args[0]);

            ui.SigninEmail_Input.text = "player.one@mail.com";
            ui.SigninPassword_Input.text = "secret";
            ui.Signin_Btn.onClick.Invoke();

            Assert.NotNull(sent);
            Assert.Equal("player.one@mail.com", sent.email);
            Assert.Equal("secret", sent.password);
            // A good pair leaves the error text empty.
            Assert.True(string.IsNullOrEmpty(MonoBehaviorHelper<ErrorMessageManager>.Instance.Message_Txt.text));
        }

        [Fact]
        public void OpenPanel_ShowsThePanelAndHidesTheOneOpenedBefore()
        {
            LoginUiActor ui = LoadLogin();
            Assert.True(ui.Home_Panel.activeSelf);

            ui.SigninEmail_Btn.onClick.Invoke();
            Assert.True(ui.SigninEmail_Panel.activeSelf);
            Assert.False(ui.Home_Panel.activeSelf);

            ui.SignupNow_Btn.onClick.Invoke();
            Assert.True(ui.SignupEmail_Panel.activeSelf);
            Assert.False(ui.SigninEmail_Panel.activeSelf);

            ui.SignupClose_Btn.onClick.Invoke();
            // Closing sign-up returns to the sign-in panel it came from, not to Home.
            Assert.True(ui.SigninEmail_Panel.activeSelf);
            Assert.False(ui.SignupEmail_Panel.activeSelf);
            Assert.False(ui.Home_Panel.activeSelf);
        }
    }
}
