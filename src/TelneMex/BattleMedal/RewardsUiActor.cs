/*
 * Actor bound to RewardsManager whose only method, Start, has an empty body.
 */
using ManagerActorFramework;
using TelneMex.BattleMedal;
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    public class RewardsUiActor : Actor<RewardsManager>
    {
        private void Start()
        {
            
        }
    }
}
