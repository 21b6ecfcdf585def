/*
 * Defines the game client's shared constants and contracts. Enums cover popups, menus, scenes,
 * platforms, server response codes, auth and device-link providers, UI button errors, weapons,
 * music, cursors and UI sounds. The SocketIO namespace holds event-name strings and three small
 * interfaces for emitting, handling and subscribing to socket events. SoundDistances holds minimum
 * and maximum sound distances for each weapon and effect kind. Nothing here holds state or runs
 * logic, so no call order is implied.
 */
using UnityEngine;
using TelneMex.BattleMedal;

namespace TelneMex.BattleMedal 
{
    /// <summary>
    /// Standart and Optional are pinned to 0 and 1, so a zero-initialized PopupType field reads as
    /// Standart.
    /// </summary>
    public enum PopupType 
    {
        Standart = 0,
        Optional = 1,
    }

    public enum MenuType
    {
        Menu = 0,
        SubMenu = 1,
        Child = 2
    }

    /// <summary>
    /// Null is 0, so a Scenes field that was never assigned reads as Null rather than as a real
    /// scene; Loading through NewScene run 1 to 4 without gaps.
    /// </summary>
    public enum Scenes 
    {
        Null = 0,
        Loading = 1,
        Login = 2,
        Menu = 3,
        NewScene = 4,
    }

    /// <summary>
    /// UnexpectedPlatform, the last member at 5, gives a named value outside the first five
    /// platforms; the default value is Android, 0.
    /// </summary>
    public enum DevicePlatforms
    {
        Android = 0,
        IOS = 1,
        WebGL = 2,
        PC = 3,
        Editor = 4,
        UnexpectedPlatform = 5
    }

    /// <summary>
    /// The values run without gaps from 399 to 413, one per member. Casting any other integer to
    /// ResponseCode still succeeds in C# but matches no member, so a switch over it falls to its
    /// default branch.
    /// </summary>
    public enum ResponseCode 
    {
        /// <summary>
        /// WrongResponseCode is the only member below 400, one under Success.
        /// </summary>
        WrongResponseCode = 399,
        Success = 400,
        BadParameter = 401,
        Error = 402,
        User_NotSet = 403,
        User_NotFound = 404,
        Already_ExistUser = 405,
        Invalid_Password = 406,
        Already_LoggedIn = 407,
        Battle_Disconnected = 408,
        AlreadyExist_Nickname = 409,
        NotAllowed_Nickname = 410,
        Prefab_NotFound = 411,
        Amount_NoMoreLeft = 412,
        Character_Unkown = 413,
    }

    /// <summary>
    /// The members take implicit values 0, 1 and 2 in declaration order, so inserting a member
    /// before Female would shift Female's number.
    /// </summary>
    public enum UserGender
    {
        None, Male, Female,
    }

    public enum UserAuthProvider
    {
        Facebook = 0,
        Email = 1,
        Guest = 2,
    }

    /// <summary>
    /// Each member other than None pairs by name with a signin, link and unlink event in
    /// SocketEvents; for example, AndroidId matches SigninWithAndroidId, LinkAndroidId and
    /// UnlinkAndroidId. None is the implicit 0.
    /// </summary>
    public enum UserDeviceLinkProvider
    {
        None, AndroidId, IosId, CustomId
    }

    /// <summary>
    /// The explicit values 0 to 10 mostly come in pairs of opposite actions, such as Connect and
    /// Disconnect or QueueUp and ExitQueueUp.
    /// </summary>
    public enum UiHandle
    {
        Connect_BtnError = 0,
        Disconnect_BtnError = 1,
        Signin_BtnError = 2,
        Signup_BtnError = 3,
        CreateLobby_BtnError = 4,
        DestroyLobby_BtnError = 5,
        LeaveLobby_BtnError = 6,
        Ready_BtnError = 7,
        Unready_BtnError = 8,
        QueueUp_BtnError = 9,
        ExitQueueUp_BtnError = 10
    }

    /// <summary>
    /// Unkown is 100 while the weapons are 1 to 5, so no member has the value 0 and a field left at
    /// its default holds a number outside the named set. The five weapon names match the prefixes
    /// used in SoundDistances.
    /// </summary>
    public enum WeaponType
    {
        Unkown = 100,
        Pistol = 1,
        Shotgun = 2,
        Smg = 3,
        Lmg = 4,
        Sniper = 5,
    }

    public enum Musics
    {
        Home,
        Battle,
    }

    public enum Cursors 
    {
        Normal,
        Clickable,
        Nonclickable,
        Crosshair,
    }

    /// <summary>
    /// The implicit values 0 to 5 follow declaration order, and DefaultBtn_Clicked is the zero
    /// value.
    /// </summary>
    public enum UiSoundFxs
    {
        DefaultBtn_Clicked,
        OkBtn_Clicked,
        YesBtn_Clicked,
        NoBtn_Clicked,
        BattleBtn_Clicked,
        ShopBtn_Clicked,
    }
}

namespace TelneMex.BattleMedal.SocketIO
{
    /// <summary>
    /// None, the zero value, is distinct from Disconnected, so an unassigned status can be told
    /// apart from a connection that ended.
    /// </summary>
    public enum SocketConnectionStatus
    {
        None, Connected, Disconnected
    }

    /// <summary>
    /// Being const, these strings are copied into each caller at compile time, so a changed value
    /// only takes effect in assemblies rebuilt against it. Most values are snake_case, but
    /// UpdateDailyLeaderboard's value is camelCase, so values cannot be derived from member names
    /// by one rule.
    /// </summary>
    public static class SocketEvents
    {
        public const string Connect = "connect";
        public const string Disconnect = "disconnect";

        // Auth Events
        public const string SigninWithFacebook = "signin_with_facebook";
        public const string SigninWithEmail = "signin_with_email";
        public const string SignupWithEmail = "signup_with_email";
        public const string SigninWithAndroidId = "signin_with_androidId";
        public const string SigninWithIosId = "signin_with_iosId";
        public const string SigninWithCustomId = "signin_with_customId";
        public const string LinkAndroidId = "link_androidId";
        public const string UnlinkAndroidId = "unlink_androidId";
        public const string LinkIosId = "link_iosId";
        public const string UnlinkIosId = "unlink_iosId";
        public const string LinkCustomId = "link_customId";
        public const string UnlinkCustomId = "unlink_customId";
        public const string CreateNickname = "create_nickname";

        // Game
        public const string GetGameStatus = "game_status";

        // Battle
        public const string BattleJoin = "battle_join";
        public const string BattleLeave = "battle_leave";
        public const string OpponentJoined = "opponent_joined";
        public const string OpponentLeaved = "opponent_leaved";

        // Battle Character
        public const string PlayerController = "player_controller";
        public const string OpponentController = "opponent_controller";
        public const string PlayerJump = "player_jump";
        public const string OpponentJump = "opponent_jump";
        public const string PlayerShoot = "player_shoot";
        public const string OpponentShoot = "opponent_shoot";
        public const string PlayerGrenade = "player_grenade";
        public const string OpponentGrenade = "opponent_grenade";
        public const string PlayerWeaponChange = "player_weapon_change";
        public const string OpponentWeaponChanged = "opponent_weapon_changed";
        public const string PlayerWeaponReload = "player_weapon_reload";
        public const string OpponentWeaponReload = "opponent_weapon_reload";

        // Battle Bullet
        public const string DamageBullet = "damage_bullet";
        /// <summary>
        /// DamageBullet and BulletDamage are separate members with different strings, damage_bullet
        /// and bullet_damage; the same split holds for DamageGrenade and GrenadeDamage.
        /// </summary>
        public const string BulletDamage = "bullet_damage";
        public const string BulletDead = "bullet_dead";

        // Battle Grenade
        public const string DamageGrenade = "damage_grenade";
        public const string GrenadeDamage = "grenade_damage";
        public const string GrenadeDead = "grenade_dead";

        // Battle Player
        public const string PlayerRespawn = "player_respawn";
        public const string OpponentRespawn = "opponent_respawn";
        public const string UpdateDailyLeaderboard = "updateDailyLeaderboard";

        // Messages
        public const string BonusMessage = "bonus_message";
        public const string InfoMessage = "info_message";

        // Battle UI
        public const string BattleChat = "battle_chat";
        public const string KillFeed = "kill_feed";
    }

    /// <summary>
    /// Emit receives its payload as an untyped object array, and Result takes a string and returns
    /// a bool. The interface declares both but does not fix when Result is called relative to Emit.
    /// </summary>
    public interface ISocketEmit
    {
        void Emit(object[] args);

        bool Result(string data);
    }

    /// <summary>
    /// A single handler that receives the event data as a string.
    /// </summary>
    public interface ISocketOn
    {
        void On(string data);
    }

    /// <summary>
    /// Declares matching subscribe and unsubscribe calls with no arguments, so any record of what
    /// was registered stays inside the implementer.
    /// </summary>
    public interface ISocketSubscribe
    {
        void SocketSubscribe();
        void SocketUnsubscribe();
    }
}

namespace TelneMex.BattleMedal 
{
    /// <summary>
    /// Every MinDistance is 1f. Each MaxDistance depends only on the weapon, not the effect kind:
    /// Pistol 25, Shotgun, Smg and Lmg 35, and Sniper 50, across fire, reload, shell, bullet
    /// destroy and bullet damage. Changing one weapon's range consistently means editing all five
    /// of its Max entries.
    /// </summary>
    public static class SoundDistances
    {
        public const float Pistol_FireFx_MinDistance = 1f;
        public const float Pistol_FireFx_MaxDistance = 25f;

        public const float Shotgun_FireFx_MinDistance = 1f;
        public const float Shotgun_FireFx_MaxDistance = 35f;

        public const float Smg_FireFx_MinDistance = 1f;
        public const float Smg_FireFx_MaxDistance = 35f;

        public const float Lmg_FireFx_MinDistance = 1f;
        public const float Lmg_FireFx_MaxDistance = 35f;

        public const float Sniper_FireFx_MinDistance = 1f;
        public const float Sniper_FireFx_MaxDistance = 50f;

        public const float Pistol_ReloadFx_MinDistance = 1f;
        public const float Pistol_ReloadFx_MaxDistance = 25f;

        public const float Shotgun_ReloadFx_MinDistance = 1f;
        public const float Shotgun_ReloadFx_MaxDistance = 35f;

        public const float Smg_ReloadFx_MinDistance = 1f;
        public const float Smg_ReloadFx_MaxDistance = 35f;

        public const float Lmg_ReloadFx_MinDistance = 1f;
        public const float Lmg_ReloadFx_MaxDistance = 35f;

        public const float Sniper_ReloadFx_MinDistance = 1f;
        public const float Sniper_ReloadFx_MaxDistance = 50f;

        public const float Pistol_ShellFx_MinDistance = 1f;
        public const float Pistol_ShellFx_MaxDistance = 25f;

        public const float Shotgun_ShellFx_MinDistance = 1f;
        public const float Shotgun_ShellFx_MaxDistance = 35f;

        public const float Smg_ShellFx_MinDistance = 1f;
        public const float Smg_ShellFx_MaxDistance = 35f;

        public const float Lmg_ShellFx_MinDistance = 1f;
        public const float Lmg_ShellFx_MaxDistance = 35f;

        public const float Sniper_ShellFx_MinDistance = 1f;
        public const float Sniper_ShellFx_MaxDistance = 50f;

        public const float Pistol_BulletDestroyFx_MinDistance = 1f;
        public const float Pistol_BulletDestroyFx_MaxDistance = 25f;

        public const float Shotgun_BulletDestroyFx_MinDistance = 1f;
        public const float Shotgun_BulletDestroyFx_MaxDistance = 35f;

        public const float Smg_BulletDestroyFx_MinDistance = 1f;
        public const float Smg_BulletDestroyFx_MaxDistance = 35f;

        public const float Lmg_BulletDestroyFx_MinDistance = 1f;
        public const float Lmg_BulletDestroyFx_MaxDistance = 35f;

        public const float Sniper_BulletDestroyFx_MinDistance = 1f;
        public const float Sniper_BulletDestroyFx_MaxDistance = 50f;

        public const float Pistol_BulletDamageFx_MinDistance = 1f;
        public const float Pistol_BulletDamageFx_MaxDistance = 25f;

        public const float Shotgun_BulletDamageFx_MinDistance = 1f;
        public const float Shotgun_BulletDamageFx_MaxDistance = 35f;

        public const float Smg_BulletDamageFx_MinDistance = 1f;
        public const float Smg_BulletDamageFx_MaxDistance = 35f;

        public const float Lmg_BulletDamageFx_MinDistance = 1f;
        public const float Lmg_BulletDamageFx_MaxDistance = 35f;

        public const float Sniper_BulletDamageFx_MinDistance = 1f;
        /// <summary>
        /// At 50, Sniper's maximum is the largest distance in the table, double the Pistol's 25.
        /// </summary>
        public const float Sniper_BulletDamageFx_MaxDistance = 50f;
    }
}
