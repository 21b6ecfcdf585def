/*
 * ScriptableObject holding a sound clip with a minimum and a maximum distance.
 */
using UnityEngine;

namespace TelneMex.BattleMedal {
    public class Audio_Asset : ScriptableObject {

        public AudioClip SoundFx;

        public float minDistance;
        public float maxDistance;
    }
}
