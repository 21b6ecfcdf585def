/*
 * Grenade asset: an icon, the spawned object, an explosion effect, and a GrenadeData that its
 * initializer creates along with the asset.
 */
using UnityEngine;

namespace TelneMex.BattleMedal {
    public class Grenade_Asset : ScriptableObject {
        [Header("Images")]
        public Sprite Icon_img;



        [Header("Obj")]
        public GameObject Grenade_Obj;



        [Header("Effect")]
        public Effect_Asset Explosion_effect;



        [Header("Data")]
        public GrenadeData GrenadeData = new GrenadeData();
    }
}
