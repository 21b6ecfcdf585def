/*
 * Plain holder for one inventory weapon's category, id, time text, image and name.
 */
using UnityEngine;

namespace TelneMex.BattleMedal {
  public class Inventory_WeaponData {
    public WeaponType WeaponCategory;
    public string Id { get; set; }
    public string Time { get; set; }
    public Sprite MainImg { get; set; }
    public string Name { get; set; }
  }
}
