/*
 * Actor attached to BattlePrefabsManager that stores the player id passed to InitAbility and
 * checks the tag of anything it collides with in 2D, Player or Opponent.
 */
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// AbilityActor actor class
    /// This class extending to Actor
    /// </summary>
    public class AbilityActor : Actor<BattlePrefabsManager>
    {
        #region Variables

        /// <summary>
        /// Written only through InitAbility, so it stays null until that call.
        /// </summary>
        string playerId;

        #endregion

        #region Unity Methods

        public void InitAbility(string playerId)
        {
            this.playerId = playerId;
        }

        private void OnCollisionEnter2D(Collision2D obj)
        {
            // Player
            if (obj.gameObject.tag == "Player")
            {

            }

            // Opponent
            if (obj.gameObject.tag == "Opponent")
            {

            }
        }

        #endregion
    }
}
