/*
 * Costume piece asset with a right leg sprite and a left leg sprite.
 */
using System;
using UnityEngine;

namespace TelneMex.BattleMedal {
    [Serializable]
    public class CostumeLeg_Asset : CostumePiece {
        [Header("Images")]
        public Sprite LegR;
        public Sprite LegL;
    }
}
