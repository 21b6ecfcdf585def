using UnityEngine;
using ManagerActorFramework;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// Manages the item collection of the player.
    /// </summary>
    public class InventoryManager : Manager<InventoryManager>
    {
        public override bool OnPull(ManagerEvents managerEvent, object[] arguments)
        {
            // Matches the click event, but nothing is done with it yet.
            if (managerEvent == ManagerEvents.Inventory_WeaponItem_Clicked)
            {
            }
            return true;
        }
    }

}
