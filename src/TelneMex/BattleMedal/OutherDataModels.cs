/*
 * Item data models. Item holds an id, a name and a description. WeaponData extends Item with a
 * weapon type, statistics and spawn positions for the arm, bullet and shell. WeaponInfo counts the
 * bullets and clips left. CharacterWeapons holds data and counts for a primary and a secondary
 * weapon, and its isPrimaryWeapon starts false.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;

namespace TelneMex.BattleMedal {
    [Serializable]
    public class Item {
        public string Id;
        public string Name;
        public string Desc;
    }

    [Serializable]
    public class WeaponData : Item {
        public WeaponType WeaponType;

        public WeaponStatistic WeaponStatistic = new WeaponStatistic();

        public ObjPositions Positions = new ObjPositions();
    }

    [Serializable]
    public class ObjPositions {
        public PosData ArmL_SpawnPos;

        public PosData Bullet_SpawnPos;

        public PosData Shell_SpawnPos;
    }

    public class WeaponInfo {
        public int BulletsLeft { get; set; }
        public int ClipsLeft { get; set; }
    }

    public class CharacterWeapons {
        public bool isPrimaryWeapon { get; set; } = false;
        public WeaponData primaryWeaponData = new WeaponData();
        public WeaponInfo primaryWeaponInfo = new WeaponInfo();

        public WeaponData secondaryWeaponData = new WeaponData();
        public WeaponInfo secondaryWeaponInfo = new WeaponInfo();
    }
}
