/*
 * Costume piece asset that adds a single head sprite.
 */
using System;
using UnityEngine;

namespace TelneMex.BattleMedal {
    [Serializable]
    public class CostumeHead_Asset : CostumePiece {
        [Header("Images")]
        public Sprite Head;
    }
}
