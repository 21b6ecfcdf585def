/*
 * Costume piece asset with sprites for the body, both arms and a second left arm.
 */
using System;
using UnityEngine;

namespace TelneMex.BattleMedal {
    [Serializable]
    public class CostumeBody_Asset : CostumePiece {
        [Header("Images")]
        public Sprite Body;
        public Sprite ArmR;
        public Sprite ArmL;
        public Sprite Second_ArmL;
    }
}
