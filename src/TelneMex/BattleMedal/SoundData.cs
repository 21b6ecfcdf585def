/*
 * A sound clip with a minimum and a maximum distance, held as settable properties.
 */
using UnityEngine;

namespace TelneMex.BattleMedal {
    public class SoundData {
        public AudioClip audioClip { get; set; }
        public float minDistance { get; set; }
        public float maxDistance { get; set; }
    }
}
