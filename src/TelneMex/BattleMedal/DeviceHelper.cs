/*
 * Identifies the running platform and gathers identifiers for device-info objects: an Android ID
 * read through the Java bridge, an empty iOS ID and a freshly generated GUID; each Get method
 * wraps one of them with no push token.
 */
using System;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public static class DeviceHelper
    {
        /// <summary>
        /// Any platform not listed maps to UnexpectedPlatform; editors on all three desktop systems
        /// map to Editor rather than PC.
        /// </summary>
        public static DevicePlatforms CurrentDevice
        {
            get
            {
                if (Application.platform == RuntimePlatform.Android) { return DevicePlatforms.Android; }
                if (Application.platform == RuntimePlatform.IPhonePlayer) { return DevicePlatforms.IOS; }
                if (Application.platform == RuntimePlatform.WebGLPlayer) { return DevicePlatforms.WebGL; }
                if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.LinuxPlayer)
                {
                    return DevicePlatforms.PC;
                }
                if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.LinuxEditor)
                {
                    return DevicePlatforms.Editor;
                }

                return DevicePlatforms.UnexpectedPlatform;
            }
        }
        #region Device ID's
        /// <summary>
        /// Works only in an Android player, since it calls the Java UnityPlayer class for the
        /// current activity, then Settings.Secure.getString with its content resolver and the
        /// "android_id" key.
        /// </summary>
        public static string Android_ID
        {
            get
            {
                AndroidJavaClass u_player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var currentActivity = u_player.GetStatic<AndroidJavaObject>("currentActivity");

                var contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
                var secure = new AndroidJavaClass("android.provider.Settings$Secure");
                return secure.CallStatic<string>("getString", contentResolver, "android_id");
            }
        }
        public static string IOS_ID
        {
            get
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Each read creates a new GUID, so two reads differ; format "N" gives 32 hex digits
        /// without hyphens.
        /// </summary>
        public static string Custom_ID
        {
            get
            {
                Guid myuuid = Guid.NewGuid();
                return myuuid.ToString("N");
            }
        }
        #endregion

        #region Get Device Info
        public static UserAndroidDeviceInfo GetUserAndroidDeviceInfo()
        {
            // Android_ID is evaluated here, so this also needs an Android player.
            UserAndroidDeviceInfo device = new UserAndroidDeviceInfo()
            {
                AndroidDeviceId = Android_ID,
                PushToken = null
            };
            return device;
        }
        public static UserIosDeviceInfo GetUserIosDeviceInfo()
        {
            UserIosDeviceInfo device = new UserIosDeviceInfo()
            {
                IosDeviceId = IOS_ID,
                PushToken = null
            };
            return device;
        }
        /// <summary>
        /// Each call yields a different CustomId, since the property makes a new GUID on every
        /// read.
        /// </summary>
        public static UserCustomIdInfo GetUserCustomIdInfo()
        {
            UserCustomIdInfo device = new UserCustomIdInfo()
            {
                CustomId = Custom_ID
            };

            return device;
        }
        #endregion

    }
}
