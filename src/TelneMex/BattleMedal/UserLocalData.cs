/*
 * Local authentication data. The device and custom id objects are created along with it, next to
 * the auth provider and device-link provider fields.
 */
using UnityEngine;

namespace TelneMex.BattleMedal {
    public class LocalUserDb {
        public LocalAuthenticationData localAuthenticationData = new LocalAuthenticationData();
    }
    public class LocalAuthenticationData {
        public UserAndroidDeviceInfo userAndroidDeviceInfo = new UserAndroidDeviceInfo();
        public UserIosDeviceInfo userIosDeviceInfo = new UserIosDeviceInfo();
        public UserCustomIdInfo userCustomIdInfo = new UserCustomIdInfo();
        /// <summary>
        /// Nullable, so "not set" can be told apart from every enum value.
        /// </summary>
        public UserAuthProvider? authProvider { get; set; }
        public UserDeviceLinkProvider? deviceLinkProvider { get; set; }
    }
}
