using UnityEngine;

namespace TelneMex.BattleMedal {
    //
    // Class UserData.
    //
    //This handles every user by its own ID.
    public class UserData {
        /// <summary>
        /// Keys a user's combined info by id. The info object is created up front.
        /// </summary>
        public string userId { get; set; }
        public UserCombinedInfo userInfo = new UserCombinedInfo();
    }
}
