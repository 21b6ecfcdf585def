using ManagerActorFramework;
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// ShopManager manager service class
    /// This class extending to Manager - Singleton/Static
    /// </summary>
    public class ShopManager : Manager<ShopManager>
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
