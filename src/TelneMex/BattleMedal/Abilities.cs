/*
 * Serializable config types for an ability. AbilityData holds a name, a description and an Ability
 * value that starts as Unkown. Ability_Asset is a ScriptableObject that bundles that data with
 * sprites, a prefab and AbilityAudio.
 */
using System;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    [Serializable]
    public class AbilityData
    {
        public string Name;
        public string Desc;

        [Header("Info")]
        public Ability Ability = Ability.Unkown;
    }

    /// <summary>
    /// This class stores our config variables for abilities.
    /// </summary>
    public class Ability_Asset : ScriptableObject
    {
        [Header("Data")]
        public AbilityData AbilityData;

        [Header("Images")]
        public Sprite Main_img;
        public Sprite Icon_img;

        [Header("Obj")]
        public GameObject AbilityObj;

        [Header("Audio")]
        public AbilityAudio AbilityAudio;
    }

    /// <summary>
    /// Serializable, so its two Audio_Asset slots are stored and edited inline inside an
    /// Ability_Asset.
    /// </summary>
    [Serializable]
    public class AbilityAudio
    {
        // Drop
        public Audio_Asset Drop_audio;

        // Take
        public Audio_Asset Take_audio;
    }
}
