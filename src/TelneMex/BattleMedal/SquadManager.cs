using ManagerActorFramework;
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// SquadManager manager service class
    /// This class extending to Manager - Singleton/Static
    /// </summary>
    public class SquadManager : Manager<SquadManager>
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
