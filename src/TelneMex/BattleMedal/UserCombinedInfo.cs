using System;
using System.Collections.Generic;
using Newtonsoft.Json.Converters;
using UnityEngine;

namespace TelneMex.BattleMedal {
    //
    // Class UserCombinedInfo.
    // 
    // As you can see, it takes everything that a user may have and combines it in one place.
    // This is similar to Protobuf, but written especially for our project and is purely optional.
    public class UserCombinedInfo {
        /// <summary>
        /// Each section is created up front, so a freshly built instance has no null parts.
        /// </summary>
        public UserAccountInfo AccountInfo = new UserAccountInfo();
        public UserProfile Profile = new UserProfile();
        public UserInventory Inventory = new UserInventory();
        public UserPreferences Preferences = new UserPreferences();
    }



    //
    // Class UserAccountInfo.
    //
    // Here we store more technical information about the account itself, securely.
    // Unlike the user profile, the client code generally doesn't have access to it.
    //
    public class UserAccountInfo {
        /// <summary>
        /// DateTime is a value type, so unset times read as DateTime.MinValue, not null.
        /// </summary>
        public DateTime CreatedTime { get; set; }
        public DateTime LastLoginTime { get; set; }
        /// <summary>
        /// Non-nullable enums, so an account with no provider set reads as the enum's default
        /// value.
        /// </summary>
        public UserAuthProvider AuthProvider;
        public UserDeviceLinkProvider DeviceLinkProvider;



        /// <summary>
        /// One sub-object per sign-in route, all created eagerly so each is present even when that
        /// route is unused.
        /// </summary>
        public UserEmailInfo EmailInfo = new UserEmailInfo();
        public UserFacebookInfo FacebookInfo = new UserFacebookInfo();
        public UserAndroidDeviceInfo AndroidDeviceInfo = new UserAndroidDeviceInfo();
        public UserIosDeviceInfo IosDeviceInfo = new UserIosDeviceInfo();
        public UserCustomIdInfo CustomDeviceInfo = new UserCustomIdInfo();
    }

    /// <summary>
    /// Represents the outher information that is attached to a user's account in some way, shape or form.
    /// </summary>
    public class UserEmailInfo {
        public string email { get; set; }
        public string password { get; set; }
        public UserGender gender { get; set; }
    }

    public class UserFacebookInfo {
        public string FacebookId { get; set; }
        public string FacebookName { get; set; }
    }

    public class UserAndroidDeviceInfo {
        public string AndroidDeviceId { get; set; }
        public string PushToken { get; set; }
    }

    public class UserIosDeviceInfo {
        public string IosDeviceId { get; set; }
        public string PushToken { get; set; }
    }

    public class UserCustomIdInfo {
        public string CustomId { get; set; }
    }



    //
    // Class UserPreferences.
    //
    // These are the preferences that the users can freely change on the client side.
    // At some point we might want to extract this info from the UserCombinedInfo class
    // and extend it from a PersistedPreferences class, which should not be managed by users.
    //
    public class UserPreferences {
        /// <summary>
        /// Both default to false for a new instance.
        /// </summary>
        public bool PushEnabled { get; set; }
        public bool VibrationEnabled { get; set; }
    }



    //
    // Class UserProfile.
    //
    // This is the main gameplay related data, such as the level, achievements, progress, etc.
    // Ideally this info should never be outside the gameplay read-mostly space,
    // though passing it around in a common object is just more convenient.

    public partial class UserProfile {
        /// <summary>
        /// All lists start empty rather than null, so a profile with no data can be iterated
        /// directly.
        /// </summary>
        public List<string> Titles = new List<string>();
        public List<StatisticsModel> Statistics = new List<StatisticsModel>();
        public List<UnlockedAchievement> UnlockedAchievements = new List<UnlockedAchievement>();
        public List<CharacterResult> CharacterList = new List<CharacterResult>();
        public List<string> AllTags = new List<string>();
        public List<string> AllRegistrations = new List<string>();
    }
    
    public partial class UserProfile {
        /// <summary>
        /// The second of two partial declarations. The compiler merges both into one UserProfile.
        /// </summary>
        public bool IsBanned { get; set; }
        /// <summary>
        /// Unset reads as DateTime.MinValue.
        /// </summary>
        public DateTime BannedUntil { get; set; }
        public string Nickname { get; set; }
        public string Language { get; set; }
        public string CurrentTitle { get; set; }
    }

    //
    // StatisticsModel class
    //
    // This is the class that represents a player statistic value.
    // StatisticName corresponds to the unique name of the statistic that was defined on the backend.
    // StatisticValue is the value that this statistic is equal to.
    //
    public class StatisticsModel {
        public string StatisticName { get; set; }
        public int StatisticValue { get; set; }
    }


    //
    // UnlockedAchievement class
    //
    // This is a simple class that represents an unlocked achievement.
    //
    public class UnlockedAchievement
    {
        public string AchievementId { get; set; }
        public DateTime UnlockedTime { get; set; }
        public bool IsShowed { get; set; }
    }

    //
    // CharacterCostume_Id class
    //
    // This is a simple class that represents costume ids that character is wearing.
    //
    public class CharacterCostume_Id {
        /// <summary>
        /// Stores arms and legs per side, matching the separate sprites in CostumeBody_Asset and
        /// CostumeLeg_Asset, whereas CostumeData keeps one id per part.
        /// </summary>
        public string Head_CostumeId { get; set; }
        public string Body_CostumeId { get; set; }
        public string ArmR_CostumeId { get; set; }
        public string ArmL_CostumeId { get; set; }
        public string Second_ArmL_CostumeId { get; set; }
        public string LegR_CostumeId { get; set; }
        public string LegL_CostumeId { get; set; }
        public string Backpack_CostumeId { get; set; }
    }

    //
    // CharacterResult class
    //
    // This is a simple class that represents a player's character data.
    //
    public class CharacterResult {
        /// <summary>
        /// Mixes properties and public fields. Newtonsoft.Json handles both, while Unity's
        /// JsonUtility reads only the fields.
        /// </summary>
        public Character CharacterId { get; set; }
        /// <summary>
        /// Two costume shapes are kept: CostumeData by part and Costume by side.
        /// </summary>
        public CostumeData CostumeData = new CostumeData();
        public string PrimaryWeaponId { get; set; }
        public string SecondaryWeaponId { get; set; }
        public int CharacterLevel { get; set; }
        public float CharacterExp { get; set; }
        public CharacterStatistics CharacterStatistics = new CharacterStatistics();

        public List<ItemInstance> Inventory = new List<ItemInstance>(); //Inventory Class
        public CharacterCostume_Id Costume = new CharacterCostume_Id(); //Costume Class
    }

    /// <summary>
    /// Represents a per-character statistics object.
    /// </summary>
    public class CharacterStatistics {
        /// <summary>
        /// Plain counters that start at zero for a new instance.
        /// </summary>
        public int Kill { get; set; }
        public int Assists { get; set; }
        public int Death { get; set; }
        public int Headshots { get; set; }
        public int TotalDamage { get; set; }
        public int TotalDefence { get; set; }
        public DateTime LongestLife { get; set; }
    }



    //
    // Class UserInventory.
    //
    // Here is all the user inventory: item instances and currency counts.
    //
    public class UserInventory {
        /// <summary>
        /// Indexing a currency that is absent throws KeyNotFoundException. Use TryGetValue when a
        /// currency may be missing.
        /// </summary>
        public Dictionary<string, int> Currencies = new Dictionary<string, int>();
        public List<ItemInstance> Items = new List<ItemInstance>();
        /// <summary>
        /// Weapons are kept apart from other items in their own list.
        /// </summary>
        public List<WeaponInstance> Weapons = new List<WeaponInstance>();
    }

    /// <summary>
    /// Represents an Item that is currently owned by a user account.
    /// </summary>
    public class ItemInstance : Item
    {
        public string Annotation { get; set; }
        public bool isConsumableItem { get; set; }
        public int RemainingUses { get; set; }
        public DateTime PurchaseDate { get; set; }
        public bool IsPermanent { get; set; }
        public DateTime Expiration { get; set; }
        /// <summary>
        /// Free-form string pairs, created empty so readers can query them without a null check.
        /// </summary>
        public Dictionary<string, string> CustomData = new Dictionary<string, string>();
    }

    /// <summary>
    /// Represents a Weapon that is currently owned by a user account.
    /// </summary>
    public class WeaponInstance : Item {
        public DateTime PurchaseDate { get; set; }
        /// <summary>
        /// Spelled isPermanent here and IsPermanent in ItemInstance. The JSON name follows the
        /// member name.
        /// </summary>
        public bool isPermanent { get; set; }
        public DateTime Expiration { get; set; }
        public Dictionary<string, string> CustomData = new Dictionary<string, string>();
    }
}
