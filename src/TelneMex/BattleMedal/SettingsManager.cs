using ManagerActorFramework;
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// SettingsManager manager service class
    /// This class extending to Manager - Singleton/Static
    /// </summary>
    public class SettingsManager : Manager<SettingsManager>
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
