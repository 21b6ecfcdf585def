namespace ManagerActorFramework {
  /// <summary>
  /// Values are implicit and count from 0. Adding, removing or reordering a member shifts every
  /// later value, so anything that stores or sends these as numbers would change. Server calls come
  /// as Emit, Success and Error triples.
  /// </summary>
  public enum ManagerEvents {
    // Server
    OnConnected,
    OnDisconnected,

    // Loading Scene
    LoadingScene_LoadingStatus,
    LoadingScene_TapToScreenStatus,

    // Login Scene
    Login_ShowNicknamePanel,
    Login_ShowHomePanel,

    // Popup
    Popup_ExitGame,
    Popup_ConnectionTimedOut,
    Popup_ConnectionFailed,

    // UI Manager
    ShowLoading,
    CloseLoadingIfDone,
    ShowMenuProfile,

    // Battle Prefabs Manager
    InitPlayerUi,

    // Battle Ui Manager
    SpawnOpponentsInBattle,
    SpawnOurPlayer,
    PlayerUiStatus,

    // Battle Ui Manager
    UpdateUi_AmmoInfo,
    UpdateUi_Kill,

    // Audio Manager
    UiSoundFx,
    EffectSoundFx,
    ChangeMusic,
    ShootSoundFx,
    ReloadSoundFx,
    ShellSoundFx,

    // Bullet Destroy Process
    BulletDestroyProcess,
    BulletDestroyEffect,
    /// <summary>
    /// GrenadeDestroyEffect is pushed with a position and a rotation, in that order.
    /// </summary>
    GrenadeDestroyEffect,

    // Cursor
    EnterCursor,
    ExitCursor,
    ChangeCursor,

    // Inventory
    Inventory_WeaponItem_Clicked,

    // Controller
    _Fire,
    _Jump,
    _WeaponChange,
    _Reload,
    _Grenade,
    _Ability,

    // Weapon Camera Ui Controller
    CamLockTarget,
    CamChangeDirection,
    CamShake,

    // Physic Projectiles
    PlayerKnockback,

    // Game Over Manager
    ShowDeadPanel,
    RespawnButtonClicked,

    UpdateLeaderboard,

    // Loot Manager
    IncreaseDamageEffect,
    DecreaseDamageEffect,

    // Music Manager
    ChangeSceneMusic,

    // Popup Manager
    StandartPopup,
    OptionalPopup,
    PopupStatus,
    ClosePopup,

    // Login Manager
    // Signin With Facebook
    EmitSigninWithFacebook,
    SigninWithFacebookSuccess,
    SigninWithFacebookError,

    // Signin With Email
    EmitSigninWithEmail,
    SigninWithEmailSuccess,
    SigninWithEmailError,

    // Signup With Email
    EmitSignupWithEmail,
    SignupWithEmailSuccess,
    SignupWithEmailError,

    // Signin With AndroidId
    EmitSigninWithAndroidId,
    SigninWithAndroidIdSuccess,
    SigninWithAndroidIdError,

    // Signin With IosId
    EmitSigninWithIosId,
    SigninWithIosIdSuccess,
    SigninWithIosIdError,


    // Signin With CustomId
    EmitSigninWithCustomId,
    SigninWithCustomIdSuccess,
    SigninWithCustomIdError,

    // Link AndroidId
    EmitLinkAndroidId,
    LinkAndroidIdSuccess,
    LinkAndroidIdError,

    // UnLink AndroidId
    EmitUnlinkAndroidId,
    UnlinkAndroidIdSuccess,
    UnlinkAndroidIdError,

    // Link IosId
    EmitLinkIosId,
    LinkIosIdSuccess,
    LinkIosIdError,

    // UnLink IosId
    EmitUnlinkIosId,
    UnlinkIosIdSuccess,
    UnlinkIosIdError,

    // Link CustomId
    EmitLinkCustomId,
    LinkCustomIdSuccess,
    LinkCustomIdError,

    // UnLink CustomId
    EmitUnlinkCustomId,
    UnlinkCustomIdSuccess,
    UnlinkCustomIdError,

    // Create Nickname
    EmitCreateNickname,
    CreateNicknameSuccess,
    CreateNicknameError,

    // INIT STEPS
    // GetGameData
    EmitGetGameData,
    GetGameDataSuccess,
    GetGameDataError,

    // GetGameStatus
    EmitGetGameStatus,
    GetGameStatusSuccess,
    GetGameStatusError,

    // GetUserData
    EmitGetUserData,
    GetUserDataSuccess,
    GetUserDataError,

    // IN GAME PROCESSES

    // Join Battle
    EmitBattleJoin,
    BattleJoinSuccess,
    BattleJoinError,

    // Leave Battle
    EmitBattleLeave,
    BattleLeaveSuccess,
    BattleLeaveError,

    // This is Emit Method 
    EmitPlayerController,
    PlayerControllerSuccess,
    PlayerControllerError,

    // This is Emit Method 
    EmitPlayerJump,
    PlayerJumpSuccess,
    PlayerJumpError,

    // This is Emit Method 
    EmitPlayerShoot,
    PlayerShootSuccess,
    PlayerShootError,

    /// <summary>
    /// The damage triples follow the same Emit, Success and Error pattern as the methods marked as
    /// emit.
    /// </summary>
    EmitDamageBullet,
    DamageBulletSuccess,
    DamageBulletError,

    EmitPlayerGrenade,
    PlayerGrenadeSuccess,
    PlayerGrenadeError,

    /// <summary>
    /// ExplosiveActor pushes this with one GrenadeDamageData whose wearoff is already multiplied by
    /// 100.
    /// </summary>
    EmitDamageGrenade,
    DamageGrenadeSuccess,
    DamageGrenadeError,

    // This is Emit Method 
    EmitPlayerWeaponChange,
    PlayerWeaponChangeSuccess,
    PlayerWeaponChangeError,

    // This is Emit Method 
    EmitPlayerWeaponReload,
    PlayerWeaponReloadSuccess,
    PlayerWeaponReloadError,

    // This is Emit Method 
    EmitPlayerRespawn,
    PlayerRespawnSuccess,
    PlayerRespawnError,

    // This is Emit Method 
    EmitBattleChat,
    BattleChatSuccess,
    BattleChatError,

    // This is Received Method
    OnOpponentController,
    OnOpponentJump,
    OnOpponentShoot,
    OnOpponentGrenade,
    OnOpponentJoined,
    OnOpponentLeaved,
    OnBulletDamage,
    OnBulletDead,
    OnGrenadeDamage,
    OnGrenadeDead,
    OnOpponentRespawn,
    OnOpponentWeaponReload,
    OnOpponentWeaponChanged,

    /// <summary>
    /// Like the entries above it, this is received rather than emitted.
    /// </summary>
    OnUpdateDailyLeaderboard,

    OnInfoMessage,
    OnBonusMessage,
    OnKillFeed,
    OnBattleChat
  }
}
