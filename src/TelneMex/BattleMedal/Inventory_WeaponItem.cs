/*
 * Shows one inventory weapon: InitWeaponItem stores the data, fills the time, image and name
 * widgets, and hooks Clicked to the required Button.
 */
using ManagerActorFramework;

using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal {
  [RequireComponent(typeof(Button))]
  public class Inventory_WeaponItem : Actor<InventoryManager> {
    private Inventory_WeaponData _data = new();
    private Button Item_Btn;

    [Space(10)]
    public Text Time_Txt;
    public Image Main_Img;
    public Text Name_Txt;

    public void InitWeaponItem(Inventory_WeaponData data) {
      _data = data;
      Item_Btn = GetComponent<Button>();
      // Each call to InitWeaponItem adds another Clicked listener to the button.
      Item_Btn.onClick.AddListener(Clicked);
      Time_Txt.text = _data.Time;
      Main_Img.sprite = _data.MainImg;
      Name_Txt.text = _data.Name;
    }

    public void Clicked() {

    }
  }
}
