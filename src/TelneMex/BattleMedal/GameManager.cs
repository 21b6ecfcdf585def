using UnityEngine;
using TelneMex.BattleMedal.SocketIO;
using ManagerActorFramework;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// The manager that handles all game management.
    /// </summary>
    public class GameManager : Manager<GameManager>
    {
        #region Init

        /// <summary>
        /// Before Running, this function will be called.
        /// </summary>
        private void Start()
        {
            // Runs after 0.1 s by method name, so renaming Authentication breaks this call
            // silently.
            Invoke("Authentication", 0.1f);
        }
        #endregion

        #region Authentication
        /// <summary>
        /// Digital security method that verifies the game is working legitimately.
        /// </summary>
        private void Authentication()
        {
            MonoBehaviorHelper<LoginSceneManager>.Instance.Step1();
        }
        #endregion
    }
}
