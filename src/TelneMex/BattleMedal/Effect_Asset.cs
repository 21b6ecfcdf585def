/*
 * Effect asset holding a prefab object, its audio and a destroy time.
 */
using UnityEngine;

namespace TelneMex.BattleMedal {
    public class Effect_Asset : ScriptableObject {
        public GameObject EffectObj;

        public Audio_Asset EffectAudio;

        public float DestroyTime;
    }
}
