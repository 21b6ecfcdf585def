/*
 * Holds small, medium and large crosshair textures for the battle scene, with no logic of its own.
 */
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class CrosshairActor : Actor<BattleManager>
    {
        public Texture2D Crosshair_small;
        public Texture2D Crosshair_medium;
        public Texture2D Crosshair_large;
    }
}
