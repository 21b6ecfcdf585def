using ManagerActorFramework;
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// MedalsManager manager service class
    /// This class extending to Manager - Singleton/Static
    /// </summary>
    public class MedalsManager : Manager<MedalsManager>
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
