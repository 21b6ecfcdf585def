/*
 * ScriptableObject bundling a CharacterData with main and icon images, an ability asset and the
 * weapon types the character can use.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelneMex.BattleMedal {
    public class Character_Asset : ScriptableObject {

        [Header("Data")]
        public CharacterData CharacterData;



        [Header("Images")]
        public Sprite Main_img;
        public Sprite Icon_img;



        [Header("Ability")]
        public Ability_Asset Ability;


        [Header("Usable Weapons")]
        public List<WeaponType> UsableWeapons = new List<WeaponType>() { WeaponType.Pistol, WeaponType.Unkown };
    }
}
