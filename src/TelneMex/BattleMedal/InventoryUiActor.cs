/*
 * Drives the inventory screen for a chosen character. Start wires the back button to hide
 * Inventory_Panel and all four character buttons to show it. The public per-character methods
 * record the selected character through InitInventory, and Add_PistolCategory fills the list with
 * one row per pistol from the AssetManager catalogue, keeping each row in _spawnedItems.
 */
using System.Collections.Generic;
using ManagerActorFramework;
using TelneMex.BattleMedal;
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    public class InventoryUiActor : Actor<InventoryManager>
    {
        [Header("# Inventory Panel #")]
        public GameObject Inventory_Panel;
        public Transform Inventory_SpawnPoint;
        public GameObject Inventory_WeaponItem;
        public GameObject Inventory_EmptyItem;
        [Space(10f)]
        public Sprite Selected_sprite;
        public Sprite Unselected_sprite;

        [Header("Character Section")]
        public Button Back_Btn;
        public Text CharacterName_Txt;
        public Image CharacterIcon_Img;
        public Image CharacterAvatar_Img;

        [Header("Character Btns")]
        public Button Jeff_Btn;
        public Button Ozy_Btn;
        public Button Nero_Btn;
        public Button Bob_Btn;

        [Header("Primary Weapon")]
        public Button PrimaryWeapon_Btn;
        public Text PrimaryWeapon_TimeTxt;
        public Image PrimaryWeapon_MainImg;
        public Image PrimaryWeapon_NameTxt;

        [Header("Secondary Weapon")]
        public Button SecondaryWeapon_Btn;
        public Text SecondaryWeapon_TimeTxt;
        public Image SecondaryWeapon_MainImg;
        public Image SecondaryWeapon_NameTxt;


        [Header("Selected Weapon Section")]
        public Button SelectedWeapon_BuyBtn;
        public Button SelectedWeapon_EquipBtn;
        public Image SelectedWeapon_MainImg;
        public Image SelectedWeapon_NameTxt;

        [Header("Selected Weapon Features")]
        public Image Damage_img;
        public Image Speed_img;
        public Image Recoil_img;
        public Image Accuracy_img;
        public Image RateOfFire_img;
        public Image Distance_img;
        public Text Ammo_Txt;
        public Text Level_Txt;

        /// <summary>
        /// Holds the last character passed to InitInventory; before any call it is
        /// Character.Unkown.
        /// </summary>
        Character selectedCharacter = Character.Unkown;

        private List<GameObject> _spawnedItems = new List<GameObject>();

        private void Start()
        {
            Back_Btn.onClick.AddListener(Back_BtnClick);
            // All four buttons share one handler that only opens the panel, so the pressed
            // character is not passed through here.
            Jeff_Btn.onClick.AddListener(OpenInventory);
            Ozy_Btn.onClick.AddListener(OpenInventory);
            Nero_Btn.onClick.AddListener(OpenInventory);
            Bob_Btn.onClick.AddListener(OpenInventory);

        }

        private void Back_BtnClick()
        {
            Inventory_Panel.SetActive(false);
        }

        private void OpenInventory()
        {
            Inventory_Panel.SetActive(true);
        }

        

        /// <summary>
        /// Each of these four wrappers passes one fixed Character value to InitInventory.
        /// </summary>
        public void Jeff_Inventory()
        {
            InitInventory(Character.JEFF);
        }

        public void Ozy_Inventory()
        {
            InitInventory(Character.OZY);
        }

        public void Nero_Inventory()
        {
            InitInventory(Character.NERO);
        }

        public void Bob_Inventory()
        {
            InitInventory(Character.BOB);

        }

        public void InitInventory(Character character)
        {
            selectedCharacter = character;

            switch (selectedCharacter)
            {
                case Character.JEFF:
                    break;
                case Character.OZY:
                    break;
                case Character.NERO:
                    break;
                case Character.BOB:
                    break;
            }
        }

        public void Add_PistolCategory()
        {
            // One row is created per pistol, in catalogue order; an empty category spawns nothing.
            foreach (var item in MonoBehaviorHelper<AssetManager>.Instance.ItemList.Pistol_Category.Weapons)
            {
                var spawnedItem = Instantiate(Inventory_WeaponItem, Vector3.zero, Quaternion.identity);
                // Each row GameObject is named after the weapon's Name, so rows can be found by
                // name in the hierarchy.
                spawnedItem.name = item.WeaponData.Name;
                // Passing false keeps the prefab's local transform values under the spawn point
                // instead of preserving its world position.
                spawnedItem.transform.SetParent(Inventory_SpawnPoint.transform, false);

                // Rows are only ever appended in this file, so calling the method again adds a
                // second set alongside the first.
                _spawnedItems.Add(spawnedItem);
            }
        }

        public void Add_ShotgunCategory()
        {
            
        }

        public void Add_SmgCategory()
        {
            
        }

        public void Add_LmgCategory()
        {
            
        }

        public void Add_SniperCategory()
        {
            
        }

        public void Equip_BtnClick()
        {

        }

        public void Clicked(Inventory_WeaponData data)
        {

        }
    }
}
