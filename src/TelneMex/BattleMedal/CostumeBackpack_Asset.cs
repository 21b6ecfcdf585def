/*
 * Costume piece asset that adds a single backpack sprite.
 */
using System;
using UnityEngine;

namespace TelneMex.BattleMedal {
    [Serializable]
    public class CostumeBackpack_Asset : CostumePiece {
        [Header("Images")]
        public Sprite Backpack;
    }
}
