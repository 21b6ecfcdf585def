using ManagerActorFramework;
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// RewardsManager manager service class
    /// This class extending to Manager - Singleton/Static
    /// </summary>
    public class RewardsManager : Manager<RewardsManager>
    {
        #region Unity Methods

        /// <summary>
        /// This method called on start.
        /// </summary>
        void Start()
        {

        }

        #endregion
    }
}
