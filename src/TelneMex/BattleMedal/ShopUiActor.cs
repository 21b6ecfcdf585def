/*
 * Actor bound to ShopManager whose only method, Start, has an empty body.
 */
using ManagerActorFramework;
using TelneMex.BattleMedal;
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    public class ShopUiActor : Actor<ShopManager>
    {
        private void Start()
        {

        }
    }
}
