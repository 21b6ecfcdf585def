/*
 * Base ScriptableObject for costume parts: the part it fills, its item data, and the characters
 * allowed to wear it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TelneMex.BattleMedal {
    [Serializable]
    public class CostumePiece : ScriptableObject {
        [Header("Part?")]
        public CostumePart Part;



        [Header("Data")]
        public Item Data;



        [Header("Which Characters?")]
        public List<Character> Wearable = new List<Character> {
            Character.Unkown
        };



        /// <summary>
        /// Assigns the id. When Data is null, it first creates a WeaponData, which is an Item
        /// subtype.
        /// </summary>
        public void Setup(string Id) {
            if (Data == null) {
                Data = new WeaponData();
            }

            Data.Id = Id;
        }
    }
}
