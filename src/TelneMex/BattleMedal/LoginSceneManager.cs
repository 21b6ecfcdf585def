/*
 * Drives the login scene: Step1 shows a loading bar and makes sure the socket is connected, then
 * the steps advance the bar while a silent sign-in is tried from device-link data saved in
 * PlayerPrefs. Replies arrive as SocketManager events, and the handlers share private flags that
 * decide what happens when the bar completes: go on to the menu or nickname panel, or show the
 * home panel for manual sign-in. After a non-silent sign-in the device is linked and the link is
 * saved so the next launch can sign in silently. Leaving the scene removes the subscriptions and
 * destroys the manager.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using TelneMex.BattleMedal.SocketIO;
using ManagerActorFramework;
using Newtonsoft.Json;

namespace TelneMex.BattleMedal
{
	public class LoginSceneManager : Manager<LoginSceneManager>
	{
		/// <summary>
		/// Last link record built by InitLocalUserDb; the same data is saved as JSON under
		/// "LocalUserDb".
		/// </summary>
		private LocalUserDb localUserDb;

		/// <summary>
		/// Set by Step1 and cleared only on disconnect; gates SocketConnectionSuccess so connection
		/// events outside a login attempt do not restart the steps.
		/// </summary>
		private bool _isLoading = false;
		/// <summary>
		/// True while a silent sign-in request is waiting for its reply.
		/// </summary>
		private bool _silentLoginActive = false;
		/// <summary>
		/// Whether the silent sign-in succeeded; read when the loading bar completes and by
		/// SigninSuccess to skip device linking.
		/// </summary>
		private bool _silentLoginStatus = false;
		private bool _isDeviceIdLogin = false;
		/// <summary>
		/// Comes from UserManager.InitUserData; sends FinalStep to the nickname panel instead of
		/// the menu.
		/// </summary>
		private bool _isNewPlayer = false;

		/// <summary>
		/// Subscriptions must exist before Step1 runs, otherwise its connection and sign-in replies
		/// are not handled here.
		/// </summary>
		public void Start()
		{
			_silentLoginActive = false;
			_silentLoginStatus = false;
			_isNewPlayer = false;

			Listen(true);
		}

		/// <summary>
		/// Both branches list the same event-handler pairs; a pair added to one branch must be
		/// added to the other, or it stays registered after the scene is left.
		/// </summary>
		private void Listen(bool status)
		{
			if(status)
			{
				MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.OnConnected, OnConnected);
				MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.OnDisconnected, OnDisconnected);

				MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.SigninWithFacebookSuccess, SigninWithFacebookSuccess);
				MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.SigninWithFacebookError, SigninWithFacebookError);

				MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.SigninWithEmailSuccess, SigninWithEmailSuccess);
				MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.SigninWithEmailError, SigninWithEmailError);

				MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.SignupWithEmailSuccess, SignupWithEmailSuccess);
				MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.SignupWithEmailError, SignupWithEmailError);

				MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.SigninWithAndroidIdSuccess, SigninWithAndroidIdSuccess);
				MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.SigninWithAndroidIdError, SigninWithAndroidIdError);

				MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.SigninWithIosIdSuccess, SigninWithIosIdSuccess);
				MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.SigninWithIosIdError, SigninWithIosIdError);

				MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.SigninWithCustomIdSuccess, SigninWithCustomIdSuccess);
				MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.SigninWithCustomIdError, SigninWithCustomIdError);

				MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.CreateNicknameSuccess, CreateNicknameSuccess);
				MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.CreateNicknameError, CreateNicknameError);

				MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.LinkAndroidIdSuccess, LinkAndroidIdSuccess);
				MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.LinkAndroidIdError, LinkAndroidIdError);

				MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.LinkIosIdSuccess, LinkIosIdSuccess);
				MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.LinkIosIdError, LinkIosIdError);

				MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.LinkCustomIdSuccess, LinkCustomIdSuccess);
				MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.LinkCustomIdError, LinkCustomIdError);

				SceneManager.activeSceneChanged += ChangedActiveScene;
			}else{
				MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnConnected, OnConnected);
				MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnDisconnected, OnDisconnected);

				MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.SigninWithFacebookSuccess, SigninWithFacebookSuccess);
				MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.SigninWithFacebookError, SigninWithFacebookError);

				MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.SigninWithEmailSuccess, SigninWithEmailSuccess);
				MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.SigninWithEmailError, SigninWithEmailError);

				MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.SignupWithEmailSuccess, SignupWithEmailSuccess);
				MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.SignupWithEmailError, SignupWithEmailError);

				MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.SigninWithAndroidIdSuccess, SigninWithAndroidIdSuccess);
				MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.SigninWithAndroidIdError, SigninWithAndroidIdError);

				MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.SigninWithIosIdSuccess, SigninWithIosIdSuccess);
				MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.SigninWithIosIdError, SigninWithIosIdError);

				MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.SigninWithCustomIdSuccess, SigninWithCustomIdSuccess);
				MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.SigninWithCustomIdError, SigninWithCustomIdError);

				MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.CreateNicknameSuccess, CreateNicknameSuccess);
				MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.CreateNicknameError, CreateNicknameError);

				MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.LinkAndroidIdSuccess, LinkAndroidIdSuccess);
				MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.LinkAndroidIdError, LinkAndroidIdError);

				MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.LinkIosIdSuccess, LinkIosIdSuccess);
				MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.LinkIosIdError, LinkIosIdError);

				MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.LinkCustomIdSuccess, LinkCustomIdSuccess);
				MonoBehaviorHelper<SocketManager>.Instance.Unsubscribe(ManagerEvents.LinkCustomIdError, LinkCustomIdError);

				SceneManager.activeSceneChanged -= ChangedActiveScene;
			}
		}

		/// <summary>
		/// Runs on any active-scene change; unsubscribing first keeps handlers from reaching this
		/// manager after DestroyManager.
		/// </summary>
		private void ChangedActiveScene(Scene current, Scene next)
		{
			Listen(false);

			DestroyManager();
		}

		/// <summary>
		/// Starts the login sequence and is reentered by TryAgainToConnect. LoadingBarCompleted is
		/// the bar's completion callback; when not yet connected, the steps resume from
		/// OnConnected.
		/// </summary>
		public void Step1()
		{
			// Socket Connection
			_isLoading = true;
			MonoBehaviorHelper<LoadingManager>.Instance.ShowLoadingBar(() => LoadingBarCompleted(), 4, 1, false);

			if(MonoBehaviorHelper<SocketManager>.Instance.CurrentConnectionStatus == SocketConnectionStatus.Connected)
			{
				SocketConnectionSuccess();
			}else{
				MonoBehaviorHelper<SocketManager>.Instance.RequestConnect();
			}
		}

		private void SocketConnectionSuccess()
		{
			// Drops connection events that arrive after a failure has cleared _isLoading.
			if(!_isLoading){return;}

			Step2();
		}

		/// <summary>
		/// Reached from OnDisconnected whenever it fires while subscribed, not only during loading;
		/// the popup retries through Step1 or quits the application.
		/// </summary>
		private void SocketConnectionFailed()
		{
			_isLoading = false;

			MonoBehaviorHelper<PopupManager>.Instance.Show_OptionalPopup("Connection Failed", "We are sorry, connection failed! \n Try again to connect ?", () => TryAgainToConnect(), "TRY AGAIN", "CANCEL", () => CancelToConnect());
		}

		private void TryAgainToConnect()
		{
			Step1();
		}

		private void CancelToConnect()
		{
			Application.Quit();
		}

		private void Step2()
		{
			MonoBehaviorHelper<LoadingManager>.Instance.ChangeStep(2);
			Step3();
		}

		private void Step3()
		{
			MonoBehaviorHelper<LoadingManager>.Instance.ChangeStep(3);

			// Silent Login
			_silentLoginActive = TrySilentLogin();

			if(!_silentLoginActive)
			{
				SilentLoginEnd(false);
			}
		}

		/// <summary>
		/// The status saved here is what LoadingBarCompleted reads.
		/// </summary>
		private void SilentLoginEnd(bool status)
		{
			_silentLoginActive = false;
			_silentLoginStatus = status;

			MonoBehaviorHelper<LoadingManager>.Instance.ChangeStep(4);
		}

		/// <summary>
		/// Uses _silentLoginStatus as it stands when the bar finishes: true continues to FinalStep,
		/// otherwise the bar closes and the home panel is shown for manual sign-in.
		/// </summary>
		private void LoadingBarCompleted()
		{
			if(_silentLoginStatus)
			{
				FinalStep();
			}else{
				MonoBehaviorHelper<LoadingManager>.Instance.CloseLoadingIfDone();

				Publish(ManagerEvents.Login_ShowHomePanel);
			}
		}

		private void OnConnected(params object[] args)
		{
			SocketConnectionSuccess();
		}

		private void OnDisconnected(params object[] args)
		{
			SocketConnectionFailed();
		}

		private void SigninWithFacebookSuccess(params object[] args)
		{

		}

		private void SigninWithFacebookError(params object[] args)
		{
			
		}

		/// <summary>
		/// Email sign-in and sign-up pass deviceIdLogin false, so they never end a silent attempt
		/// and go on to device linking.
		/// </summary>
		private void SigninWithEmailSuccess(params object[] args)
		{
			SigninSuccess(args, false);
		}

		private void SigninWithEmailError(params object[] args)
		{
			SigninError(args);
		}

		private void SignupWithEmailSuccess(params object[] args)
		{
			SigninSuccess(args, false);
		}

		private void SignupWithEmailError(params object[] args)
		{
			SigninError(args);
		}

		private void SigninWithAndroidIdSuccess(params object[] args)
		{
			SigninSuccess(args, true);
		}

		/// <summary>
		/// A failed device-ID sign-in ends the silent attempt as failed, which leads to the home
		/// panel; no error message is shown.
		/// </summary>
		private void SigninWithAndroidIdError(params object[] args)
		{
			SilentLoginEnd(false);
		}

		private void SigninWithIosIdSuccess(params object[] args)
		{
			SigninSuccess(args, true);
		}

		private void SigninWithIosIdError(params object[] args)
		{
			SilentLoginEnd(false);
		}

		private void SigninWithCustomIdSuccess(params object[] args)
		{
			SigninSuccess(args, true);
		}

		private void SigninWithCustomIdError(params object[] args)
		{
			SilentLoginEnd(false);
		}

		/// <summary>
		/// args[0] must be the nickname string, or the cast throws. Goes to the menu directly
		/// rather than through FinalStep.
		/// </summary>
		private void CreateNicknameSuccess(params object[] args)
		{
			string nickname = (string) args[0];

			MonoBehaviorHelper<UserManager>.Instance.SetUserNickname(nickname);

			_isNewPlayer = false;

			MonoBehaviorHelper<SceneController>.Instance.ChangeScene(Scenes.Menu, 0);
		}

		private void CreateNicknameError(params object[] args)
		{
			ResponseCode response = (ResponseCode) args[0];
			MonoBehaviorHelper<ErrorMessageManager>.Instance.ShowErrorMessage(response.ToString());
		}

		/// <summary>
		/// Expects args[0] to be the device info and args[1] the link provider; the iOS and
		/// custom-ID handlers below follow the same shape.
		/// </summary>
		private void LinkAndroidIdSuccess(params object[] args)
		{
			UserAndroidDeviceInfo deviceInfo = new UserAndroidDeviceInfo();
			deviceInfo = (UserAndroidDeviceInfo) args[0];
			MonoBehaviorHelper<UserManager>.Instance.SetAndroidDeviceInfo(deviceInfo);

			UserDeviceLinkProvider deviceLinkProvider = (UserDeviceLinkProvider)args[1];

			InitLocalUserDb(deviceLinkProvider);
		}

		/// <summary>
		/// A failed link still finishes the login, but no new link record is saved.
		/// </summary>
		private void LinkAndroidIdError(params object[] args)
		{
			FinalStep();
		}

		private void LinkIosIdSuccess(params object[] args)
		{
			UserIosDeviceInfo deviceInfo = new UserIosDeviceInfo();
			deviceInfo = (UserIosDeviceInfo) args[0];
			MonoBehaviorHelper<UserManager>.Instance.SetIosDeviceInfo(deviceInfo);

			UserDeviceLinkProvider deviceLinkProvider = (UserDeviceLinkProvider)args[1];

			InitLocalUserDb(deviceLinkProvider);
		}

		private void LinkIosIdError(params object[] args)
		{
			FinalStep();
		}

		private void LinkCustomIdSuccess(params object[] args)
		{
			UserCustomIdInfo deviceInfo = new UserCustomIdInfo();
			deviceInfo = (UserCustomIdInfo) args[0];
			MonoBehaviorHelper<UserManager>.Instance.SetCustomIdInfo(deviceInfo);

			UserDeviceLinkProvider deviceLinkProvider = (UserDeviceLinkProvider)args[1];

			InitLocalUserDb(deviceLinkProvider);
		}

		private void LinkCustomIdError(params object[] args)
		{
			FinalStep();
		}

		/// <summary>
		/// Shared by every sign-in success; args[0] must be UserData. A device-ID reply during a
		/// silent attempt ends it as successful, and linking is then skipped because the login came
		/// from a saved link, with FinalStep following when the bar completes. Otherwise the device
		/// is linked, and the link reply leads to FinalStep.
		/// </summary>
		private void SigninSuccess(object[] args, bool deviceIdLogin)
		{
			// Userdata Schema
			UserData userData = new UserData();
			userData = (UserData) args[0];
			_isNewPlayer = MonoBehaviorHelper<UserManager>.Instance.InitUserData(userData);

			// SilentLogin
			_isDeviceIdLogin = deviceIdLogin;

			if(_silentLoginActive && _isDeviceIdLogin)
			{
				SilentLoginEnd(true);
			}

			if(!_silentLoginStatus)
			{
				DeviceLink();
			}
		}

		/// <summary>
		/// args[0] must be a ResponseCode; its enum name is shown as the message and the flow does
		/// not move on.
		/// </summary>
		private void SigninError(object[] args)
		{
			ResponseCode response = (ResponseCode) args[0];
			MonoBehaviorHelper<ErrorMessageManager>.Instance.ShowErrorMessage(response.ToString());
		}

		/// <summary>
		/// Android and iOS send their own device info; any other platform falls back to a custom
		/// ID. The matching link handler continues the flow.
		/// </summary>
		private void DeviceLink()
		{
			if(DeviceHelper.CurrentDevice == DevicePlatforms.Android)
			{
				Publish(ManagerEvents.EmitLinkAndroidId, DeviceHelper.GetUserAndroidDeviceInfo());
			}else if(DeviceHelper.CurrentDevice == DevicePlatforms.IOS){
				Publish(ManagerEvents.EmitLinkIosId, DeviceHelper.GetUserIosDeviceInfo());
			}else{
				Publish(ManagerEvents.EmitLinkCustomId, DeviceHelper.GetUserCustomIdInfo());
			}
		}

		/// <summary>
		/// Builds the record TrySilentLogin reads on the next launch: the account's auth provider,
		/// the link provider and only the device info that matches that provider, taken from
		/// UserManager.userCombinedInfo.
		/// </summary>
		private void InitLocalUserDb(UserDeviceLinkProvider deviceLinkProvider)
		{
			UserCombinedInfo userCombinedInfo = new UserCombinedInfo();
			userCombinedInfo = MonoBehaviorHelper<UserManager>.Instance.userCombinedInfo;

			localUserDb = new LocalUserDb();
			localUserDb.localAuthenticationData.authProvider = userCombinedInfo.AccountInfo.AuthProvider;
			localUserDb.localAuthenticationData.deviceLinkProvider = deviceLinkProvider;

			switch (deviceLinkProvider)
			{
				case UserDeviceLinkProvider.AndroidId:
					localUserDb.localAuthenticationData.userAndroidDeviceInfo = userCombinedInfo.AccountInfo.AndroidDeviceInfo;
					break;
				case UserDeviceLinkProvider.IosId:
					localUserDb.localAuthenticationData.userIosDeviceInfo = userCombinedInfo.AccountInfo.IosDeviceInfo;
					break;
				case UserDeviceLinkProvider.CustomId:
					localUserDb.localAuthenticationData.userCustomIdInfo = userCombinedInfo.AccountInfo.CustomDeviceInfo;
					break;
			}

			string JSON = JsonConvert.SerializeObject(localUserDb);
			// The key must match the one TrySilentLogin reads; each successful link overwrites the
			// previous record.
			PlayerPrefs.SetString("LocalUserDb", JSON);

			FinalStep();
		}

		/// <summary>
		/// A new player gets the bar closed and the nickname panel, and CreateNicknameSuccess later
		/// moves on to the menu; anyone else goes straight to the menu scene.
		/// </summary>
		private void FinalStep()
		{
			if(_isNewPlayer)
			{
				MonoBehaviorHelper<LoadingManager>.Instance.CloseLoadingIfDone();

				Publish(ManagerEvents.Login_ShowNicknamePanel);
			}else{
				// Scene Change
				MonoBehaviorHelper<SceneController>.Instance.ChangeScene(Scenes.Menu, 0);
			}
		}

		/// <summary>
		/// Returns true only when a sign-in request was published. A missing or empty entry, a null
		/// link provider, or a provider outside the three cases returns false. Example: a record
		/// saved after an iOS link publishes EmitSigninWithIosId with the stored iOS info, and the
		/// reply reaches SigninWithIosIdSuccess or SigninWithIosIdError.
		/// </summary>
		private bool TrySilentLogin()
		{
			string JSON = PlayerPrefs.GetString("LocalUserDb");

			LocalUserDb localUserDataInfo = new LocalUserDb();

			if(String.IsNullOrEmpty(JSON))
				return false;

			// Deserializing user data info from json string
			localUserDataInfo = JsonConvert.DeserializeObject<LocalUserDb>(JSON);

			if(localUserDataInfo.localAuthenticationData.deviceLinkProvider != null)
			{
				switch (localUserDataInfo.localAuthenticationData.deviceLinkProvider)
				{
					case UserDeviceLinkProvider.AndroidId:
						Publish(ManagerEvents.EmitSigninWithAndroidId, localUserDataInfo.localAuthenticationData.userAndroidDeviceInfo);
						return true;
					case UserDeviceLinkProvider.IosId:
						Publish(ManagerEvents.EmitSigninWithIosId, localUserDataInfo.localAuthenticationData.userIosDeviceInfo);
						return true;
					case UserDeviceLinkProvider.CustomId:
						Publish(ManagerEvents.EmitSigninWithCustomId, localUserDataInfo.localAuthenticationData.userCustomIdInfo);
						return true;
				}				
			}

			return false;
		}
	}
}
