/*
 * Holds the inspector-assigned asset tables for items, prefabs, sounds, cursors and characters,
 * and looks items up by string id. Each Get_ method scans one list from ItemList in order,
 * compares ids with ordinal string equality, and returns the matching asset. When nothing matches,
 * it returns a fresh instance created before the scan. Other managers read these fields directly
 * through MonoBehaviorHelper<AssetManager>.Instance, such as the cursor assets and the per-weapon
 * and grenade effect entries.
 */
using System.Collections.Generic;
using UnityEngine;
using ManagerActorFramework;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// The manager handles Assets.
    /// </summary>
    public class AssetManager : Manager<AssetManager>
    {
        /// <summary>
        /// ItemList backs every Get_ lookup below and also supplies the per-weapon and grenade
        /// effect assets read by EffectsManager.
        /// </summary>
        [Header("#Item List#")]
        public AssetHandler_Asset ItemList;

        [Header("#Prefab List#")]
        public PrefabList_Asset PrefabList;

        [Header("#Sound List#")]
        public SoundList_Asset SoundList;

        /// <summary>
        /// CursorManager copies these four assets once, on its first cursor change, so replacing
        /// them here after that does not change the cursors it sets.
        /// </summary>
        [Header("Cursors")]
        public Cursor_Asset Cursor_normal;
        public Cursor_Asset Cursor_clickable;
        public Cursor_Asset Cursor_nonclickable;
        public Cursor_Asset Cursor_crosshair;

        [Header("Characters")]
        public List<Character_Asset> Characters = new List<Character_Asset>();
        

        public Weapon_Asset Get_Weapon(string Id)
        {
            // Returned as is when no entry in AllWeapons has an AssetId equal to Id.
            Weapon_Asset weaponAsset = new Weapon_Asset();
            foreach (var WeaponData in ItemList.AllWeapons)
            {
                // The loop does not stop at a match, so if two entries share an Id the later one
                // wins. Weapons match on AssetId and return the wrapped AssetObj, whereas the
                // costume lookups match on Data.Id and return the entry itself.
                if (WeaponData.AssetId == Id)
                {
                    weaponAsset = WeaponData.AssetObj;
                }
            }
            return weaponAsset;
        }

        public CostumeHead_Asset Get_CostumeHead(string Id)
        {
            CostumeHead_Asset costumeHeadAsset = new CostumeHead_Asset();
            foreach (var CostumeHeadData in ItemList.Head_Costumes)
            {
                if (CostumeHeadData.Data.Id == Id)
                {
                    costumeHeadAsset = CostumeHeadData;
                }
            }
            return costumeHeadAsset;
        }

        public CostumeBody_Asset Get_CostumeBody(string Id)
        {
            CostumeBody_Asset costumeBodyAsset = new CostumeBody_Asset();
            foreach (var CostumeBodyData in ItemList.Body_Costumes)
            {
                if (CostumeBodyData.Data.Id == Id)
                {
                    costumeBodyAsset = CostumeBodyData;
                }
            }
            return costumeBodyAsset;
        }

        public CostumeLeg_Asset Get_CostumeLeg(string Id)
        {
            CostumeLeg_Asset costumeLegAsset = new CostumeLeg_Asset();
            foreach (var CostumeLegData in ItemList.Leg_Costumes)
            {
                if (CostumeLegData.Data.Id == Id)
                {
                    costumeLegAsset = CostumeLegData;
                }
            }
            return costumeLegAsset;
        }

        public CostumeBackpack_Asset Get_CostumeBackpack(string Id)
        {
            CostumeBackpack_Asset costumeBackpackAsset = new CostumeBackpack_Asset();
            foreach (var CostumeBackpackData in ItemList.Backpack_Costumes)
            {
                if (CostumeBackpackData.Data.Id == Id)
                {
                    costumeBackpackAsset = CostumeBackpackData;
                }
            }
            return costumeBackpackAsset;
        }

        public CostumeMouth_Asset Get_CostumeMouth(string Id)
        {
            CostumeMouth_Asset costumeMouthAsset = new CostumeMouth_Asset();
            foreach (var CostumeMouthData in ItemList.Mouth_Costumes)
            {
                if (CostumeMouthData.Data.Id == Id)
                {
                    costumeMouthAsset = CostumeMouthData;
                }
            }
            return costumeMouthAsset;
        }
    }
}
