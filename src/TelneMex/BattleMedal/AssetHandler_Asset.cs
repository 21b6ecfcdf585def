/*
 * ScriptableObject registry for weapon, weapon-category, costume and grenade assets. Weapons and
 * costumes are kept in lists of WeaponAsset and CostumeAsset entries, each pairing a string id
 * with its asset. The five category fields are reached by WeaponType through Get_WeaponCategory.
 * The getters create a missing category or list on first access, so for the cases they cover they
 * return a non-null result. The Add_ methods write straight into the lists and do not create them
 * first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TelneMex.BattleMedal {
    public class AssetHandler_Asset : ScriptableObject {

        [Header("All Weapons")]
        public List<WeaponAsset> AllWeapons;


        [Header("Weapon Categories")]
        public WeaponCategory_Asset Pistol_Category;

        public WeaponCategory_Asset Shotgun_Category;

        public WeaponCategory_Asset Smg_Category;

        public WeaponCategory_Asset Lmg_Category;

        public WeaponCategory_Asset Sniper_Category;



        [Header("All Costumes")]
        public List<CostumeAsset> AllCostumes;



        [Header("Costume Parts")]
        public List<CostumeHead_Asset> Head_Costumes;
        public List<CostumeBody_Asset> Body_Costumes;
        public List<CostumeLeg_Asset> Leg_Costumes;
        public List<CostumeBackpack_Asset> Backpack_Costumes;
        public List<CostumeMouth_Asset> Mouth_Costumes;



        [Header("Grenades")]
        public Grenade_Asset GrenadeAsset;



        //Getter Functions
        public WeaponCategory_Asset Get_WeaponCategory(WeaponType category) {
            // Maps each of the five covered WeaponType values to its field and creates an empty
            // category if that field is unset. Any other value, such as Unkown, returns null.
            switch (category) {
                case WeaponType.Pistol:
                    if (Pistol_Category == null) {
                        Pistol_Category = new WeaponCategory_Asset();
                    }

                    return Pistol_Category;
                case WeaponType.Shotgun:
                    if (Shotgun_Category == null) {
                        Shotgun_Category = new WeaponCategory_Asset();
                    }

                    return Shotgun_Category;
                case WeaponType.Smg:
                    if (Smg_Category == null) {
                        Smg_Category = new WeaponCategory_Asset();
                    }

                    return Smg_Category;
                case WeaponType.Lmg:
                    if (Lmg_Category == null) {
                        Lmg_Category = new WeaponCategory_Asset();
                    }

                    return Lmg_Category;
                case WeaponType.Sniper:
                    if (Sniper_Category == null) {
                        Sniper_Category = new WeaponCategory_Asset();
                    }

                    return Sniper_Category;
                default: return null;
            }
        }

        public List<WeaponAsset> Get_WeaponList {
            get {
                // Creates the list on first access, so callers can add to it or iterate it without
                // a null check.
                if (AllWeapons == null) {
                    AllWeapons = new List<WeaponAsset>();
                }

                return AllWeapons;
            }
        }
        public List<CostumeAsset> Get_CostumeList {
            get {
                if (AllCostumes == null) {
                    AllCostumes = new List<CostumeAsset>();
                }

                return AllCostumes;
            }
        }













        //Edit Functions
        public void Add_Weapon(WeaponAsset weaponAsset) {
            // Appends without checking for a duplicate id and without creating the list, so
            // AllWeapons must already exist, for example after reading Get_WeaponList.
            AllWeapons.Add(weaponAsset);
        }




        public void Add_Costume(CostumeAsset costumeAsset) {
            // Same rule as Add_Weapon: AllCostumes must be non-null, and duplicates are kept.
            AllCostumes.Add(costumeAsset);
        }










        /// <summary>
        /// Single-letter strings that are hidden in the inspector but still serialized, because the
        /// fields are public.
        /// </summary>
        [HideInInspector]
        public string FirstChar_Weapon = "W";
        [HideInInspector]
        public string FirstChar_Costume = "C";
    }
    /// <summary>
    /// Pairs a string id with a weapon asset; these are the entries of AllWeapons.
    /// </summary>
    [Serializable]
    public class WeaponAsset {
        public string AssetId;
        public Weapon_Asset AssetObj;
    }

    [Serializable]
    public class CostumeAsset {
        public string AssetId;
        public CostumePiece AssetObj;
    }
}
