/*
 * Costume piece asset with three mouth sprites: normal, smile and action.
 */
using System;
using UnityEngine;

namespace TelneMex.BattleMedal {
    [Serializable]
    public class CostumeMouth_Asset : CostumePiece {
        [Header("Images")]
        public Sprite Mouth_normal;
        public Sprite Mouth_smile;
        public Sprite Mouth_action;
    }
}
