/*
 * Actor bound to SquadManager whose only method, Start, has an empty body.
 */
using ManagerActorFramework;
using TelneMex.BattleMedal;
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    public class SquadUiActor : Actor<SquadManager>
    {
        private void Start()
        {
            
        }
    }
}
