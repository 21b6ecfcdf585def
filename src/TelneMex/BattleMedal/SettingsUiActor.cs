/*
 * Actor bound to SettingsManager whose only method, Start, has an empty body.
 */
using ManagerActorFramework;
using TelneMex.BattleMedal;
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    public class SettingsUiActor : Actor<SettingsManager>
    {
        private void Start()
        {
            
        }
    }
}
