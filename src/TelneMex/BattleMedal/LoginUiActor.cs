/*
 * Runs the login screen by swapping between the home, email sign-in, sign-up and nickname panels
 * and checking input locally. Valid requests go to the socket layer as pushed Emit… events
 * carrying a UserEmailInfo, a device-info object or a nickname string. LoginSceneManager switches
 * panels back through the two Login_Show… events subscribed in Listen. Awake binds everything,
 * opens Home_Panel and sets the Facebook button's look.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using System;

namespace TelneMex.BattleMedal {
    public class LoginUiActor : SceneUi<LoginSceneManager> {

        [Header("# Panels #")]
        public GameObject Home_Panel;
        public GameObject SigninEmail_Panel;
        public GameObject SignupEmail_Panel;
        public GameObject ForgotPassword_Panel;
        public GameObject CreateNickname_Panel;

        [Header("Home Panel")]
        public Button SigninFacebook_Btn;
        public Button SigninEmail_Btn;
        public Button SigninGuest_Btn;

        [Header("SigninEmail Panel")]
        public InputField SigninEmail_Input;
        public InputField SigninPassword_Input;
        public Button Signin_Btn;
        public Button ForgotPassword_Btn;
        public Button SignupNow_Btn;
        public Button SigninClose_Btn;

        [Header("SignupEmail Panel")]
        public InputField SignupEmail_Input;
        public InputField SignupPassword_Input;
        public Dropdown SignupGender_Dropdown;
        public Button Signup_Btn;
        public Button SignupClose_Btn;

        [Header("CreateNickname Panel")]
        public InputField CreateNickname_Input;
        public Button CreateNickname_Btn;
        public Button NicknameSkipForNow_Btn;

        [Header("Colors")]
        public Color ClickableBtn_Color;
        public Color NonClickableBtn_Color;

        /// <summary>
        /// Set only in Check_FacebookLoginStatus, where it selects the Facebook button's colour and
        /// cursor.
        /// </summary>
        bool facebookLoginEnable;
        string emailPattern = "^[0-9a-zA-Z]+([\\+\\-_\\.][0-9a-zA-Z]+)*"
            + "@(([0-9a-zA-Z][-\\w]*\\.)+[a-zA-Z0-9]{2,17})$";

        /// <summary>
        /// Listen runs first, so the LoginSceneManager instance must already be reachable through
        /// MonoBehaviorHelper in Awake.
        /// </summary>
        void Awake() {
            Listen();
            OpenPanel(Home_Panel, MenuType.Menu);
            Check_FacebookLoginStatus();
        }

        public void Check_FacebookLoginStatus() {
            facebookLoginEnable = false;
            // The button's GameObject needs both an Image and a CursorActor, or GetComponent
            // returns null and these assignments throw.
            SigninFacebook_Btn.gameObject.GetComponent<Image>().color = facebookLoginEnable ? ClickableBtn_Color : NonClickableBtn_Color;
            SigninFacebook_Btn.gameObject.GetComponent<CursorActor>().SelectedCursor = facebookLoginEnable ? Cursors.Clickable : Cursors.Nonclickable;
        }

        void Listen() {
            SigninFacebook_Btn.onClick.AddListener(SigninWithFacebook_BtnClick);
            SigninEmail_Btn.onClick.AddListener(SigninWithEmail_BtnClick);
            SigninGuest_Btn.onClick.AddListener(SigninWithGuest_BtnClick);

            Signin_Btn.onClick.AddListener(Signin_BtnClick);
            SigninClose_Btn.onClick.AddListener(SigninClose_BtnClick);
            ForgotPassword_Btn.onClick.AddListener(ForgotPassword_BtnClick);
            SignupNow_Btn.onClick.AddListener(SignupNow_BtnClick);

            Signup_Btn.onClick.AddListener(Signup_BtnClick);
            SignupClose_Btn.onClick.AddListener(SignupClose_BtnClick);

            CreateNickname_Btn.onClick.AddListener(CreateNickname_BtnClick);
            NicknameSkipForNow_Btn.onClick.AddListener(NicknameSkipForNow_BtnClick);

            MonoBehaviorHelper<LoginSceneManager>.Instance.Subscribe(ManagerActorFramework.ManagerEvents.Login_ShowHomePanel, (args) => { ShowHomePanel(args); });
            MonoBehaviorHelper<LoginSceneManager>.Instance.Subscribe(ManagerActorFramework.ManagerEvents.Login_ShowNicknamePanel, (args) => { ShowNicknamePanel(args); });

        }

        void SigninWithFacebook_BtnClick() {

            if (!facebookLoginEnable) return;
        }

        void SigninWithEmail_BtnClick() {
            OpenPanel(SigninEmail_Panel, MenuType.Menu);
        }

        void SigninWithGuest_BtnClick() {

            // Picks the guest identity by platform. Android and iOS push their own device info,
            // and any other platform falls back to the custom-id event.
            if (DeviceHelper.CurrentDevice == DevicePlatforms.Android)
                Push(ManagerActorFramework.ManagerEvents.EmitSigninWithAndroidId, DeviceHelper.GetUserAndroidDeviceInfo());
            else if (DeviceHelper.CurrentDevice == DevicePlatforms.IOS)
                Push(ManagerActorFramework.ManagerEvents.EmitSigninWithIosId, DeviceHelper.GetUserIosDeviceInfo());
            else
                Push(ManagerActorFramework.ManagerEvents.EmitSigninWithCustomId, DeviceHelper.GetUserCustomIdInfo());

        }

        void Signin_BtnClick() {

            // On failure CheckEmailAndPassword has already shown its error, so nothing is sent.
            // The input text goes out untrimmed.
            var check = CheckEmailAndPassword(SigninEmail_Input, SigninPassword_Input);
            if (!check) return;

            var data = new UserEmailInfo();
            data.email = SigninEmail_Input.text;
            data.password = SigninPassword_Input.text;
            Push(ManagerActorFramework.ManagerEvents.EmitSigninWithEmail, data);
        }

        void SigninClose_BtnClick() {
            OpenPanel(Home_Panel, MenuType.Menu);
        }

        void ForgotPassword_BtnClick() {

        }

        void SignupNow_BtnClick() {
            OpenPanel(SignupEmail_Panel, MenuType.Menu);
        }

        void Signup_BtnClick() {

            var check = CheckEmailAndPassword(SignupEmail_Input, SignupPassword_Input);
            if (!check) return;

            var data = new UserEmailInfo();
            data.email = SignupEmail_Input.text;
            data.password = SignupPassword_Input.text;

            // The dropdown's selected index is converted to a UserGender by EnumExtensions.ToEnum,
            // with UserGender.None passed as the default.
            var selectedGender = EnumExtensions.ToEnum<UserGender>(SignupGender_Dropdown.value, UserGender.None, false);
            data.gender = selectedGender;

            Push(ManagerActorFramework.ManagerEvents.EmitSignupWithEmail, data);
        }

        void SignupClose_BtnClick() {
            OpenPanel(SigninEmail_Panel, MenuType.Menu);
        }

        void CreateNickname_BtnClick() {

            var check = CheckNickname(CreateNickname_Input);
            if (!check) return;

            Push(ManagerActorFramework.ManagerEvents.EmitCreateNickname, CreateNickname_Input.text);
        }

        void NicknameSkipForNow_BtnClick() {

            // userId must be at least 11 characters, or Substring throws. Example:
            // "0123456789abcdef" gives "user0123456789a", and 4 + 11 = 15 is exactly
            // CheckNickname's upper limit. This path does not call CheckNickname.
            var userIdShort = MonoBehaviorHelper<UserManager>.Instance.userId.Substring(0, 11);
            var nickname = "user" + userIdShort;
            Push(ManagerActorFramework.ManagerEvents.EmitCreateNickname, nickname);
        }

        void ShowHomePanel(params object[] args) {
            OpenPanel(Home_Panel, MenuType.Menu);
        }

        void ShowNicknamePanel(params object[] args) {
            OpenPanel(CreateNickname_Panel, MenuType.Menu);
        }

        // Auto Validation

        bool ValidateEmail(string email) {
            return email.Contains("@") && Regex.IsMatch(email, emailPattern);
        }

        bool CheckEmailAndPassword(InputField email, InputField password) {

            if (string.IsNullOrEmpty(email.text)) {
                MonoBehaviorHelper<ErrorMessageManager>.Instance.ShowErrorMessage("NullEmail");
                return false;
            }

            if (string.IsNullOrEmpty(password.text)) {
                MonoBehaviorHelper<ErrorMessageManager>.Instance.ShowErrorMessage("NullPassword");
                return false;
            }


            if (!ValidateEmail(email.text)) {
                MonoBehaviorHelper<ErrorMessageManager>.Instance.ShowErrorMessage("EmailSyntaxError");
                return false;
            }

            if (password.text.Length < 5) {
                MonoBehaviorHelper<ErrorMessageManager>.Instance.ShowErrorMessage("ShortPassword");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Accepts 3 to 15 characters inclusive: "Al" gives ShortNickname, "Ace" passes, and 16
        /// characters give LongNickname. An empty field reports NullNickname before any length
        /// test.
        /// </summary>
        bool CheckNickname(InputField nickname) {

            if (string.IsNullOrEmpty(nickname.text)) {
                MonoBehaviorHelper<ErrorMessageManager>.Instance.ShowErrorMessage("NullNickname");
                return false;
            }

            if (nickname.text.Length < 3) {
                MonoBehaviorHelper<ErrorMessageManager>.Instance.ShowErrorMessage("ShortNickname");
                return false;
            }

            if (nickname.text.Length > 15) {
                MonoBehaviorHelper<ErrorMessageManager>.Instance.ShowErrorMessage("LongNickname");
                return false;
            }

            return true;
        }
    }
}
