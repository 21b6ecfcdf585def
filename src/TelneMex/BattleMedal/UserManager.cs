using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// UserManager manager service class
    /// This class extending to Manager - Singleton/Static
    /// </summary>
    public class UserManager : Manager<UserManager>
    {
        #region Custom Methods

        public string userId { get; private set; }
        public UserCombinedInfo userCombinedInfo { get; private set; }

        /// <summary>
        /// Returns true when the profile has no nickname, either null or empty. userData.userInfo
        /// and its Profile must be non-null.
        /// </summary>
        public bool InitUserData(UserData userData)
        {
            userId = userData.userId;
            userCombinedInfo = userData.userInfo;

            return string.IsNullOrEmpty(userCombinedInfo.Profile.Nickname);
        }

        /// <summary>
        /// Sets user nickName.
        /// </summary>
        /// <param name="nickname">User's new nickname.</param>
        public void SetUserNickname(string nickname)
        {
            // These setters change only the object held here. They need InitUserData to have run
            // first, or userCombinedInfo is null.
            userCombinedInfo.Profile.Nickname = nickname;
        }

        /// <summary>
        /// Updates device information about user's android device.
        /// </summary>
        /// <param name="androidDeviceInfo">User's new android device informations.</param>
        public void SetAndroidDeviceInfo(UserAndroidDeviceInfo androidDeviceInfo)
        {
            userCombinedInfo.AccountInfo.AndroidDeviceInfo = androidDeviceInfo;
        }

        /// <summary>
        /// Updates device information about user's ios device.
        /// </summary>
        /// <param name="iosDeviceInfo">User's new ios device informations.</param>
        public void SetIosDeviceInfo(UserIosDeviceInfo iosDeviceInfo)
        {
            userCombinedInfo.AccountInfo.IosDeviceInfo = iosDeviceInfo;
        }

        /// <summary>
        /// Updates custom-id informations for device-id of user.
        /// </summary>
        /// <param name="customIdInfo">User's new device(custom) informations.</param>
        public void SetCustomIdInfo(UserCustomIdInfo customIdInfo)
        {
            userCombinedInfo.AccountInfo.CustomDeviceInfo = customIdInfo;
        }

        #endregion
    }
}
