/*
 * Actor bound to MedalsManager whose only method, Start, has an empty body.
 */
using ManagerActorFramework;
using TelneMex.BattleMedal;
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    public class MedalsUiActor : Actor<MedalsManager>
    {
        private void Start()
        {
            
        }
    }
}
