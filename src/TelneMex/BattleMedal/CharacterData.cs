/*
 * Serializable character setup edited in the inspector. It holds fixed info (character, name,
 * description, health, speed), the primary and secondary weapons by string id, the costume parts
 * by string id, and level and experience. CostumeData keeps one id per slot, with a haveMouth flag
 * beside the mouth id.
 */
using System;
using UnityEngine;

namespace TelneMex.BattleMedal {
    [Serializable]
    public class CharacterData {
        [Header("Info")]
        public CharacterInfo CharacterInfo;



        [Header("Weapon")]
        public string PrimaryWeaponId;

        public string SecondaryWeaponId;



        [Header("Costume")]
        public CostumeData CostumeData;



        [Header("Exp/Progress")]
        public int CharacterLevel;

        public float CharacterExp;
    }

    [Serializable]
    public class CharacterInfo {
        public Character Character;

        public string CharacterName;

        public string CharacterDesc;

        [Space(10)]
        public float Health;

        public float Speed;
    }

    [Serializable]
    public class CostumeData {
        public string HeadId;

        public string BodyId;

        public string LegId;

        public string BackpackId;

        public bool haveMouth;
        public string MouthId;
    }
}
