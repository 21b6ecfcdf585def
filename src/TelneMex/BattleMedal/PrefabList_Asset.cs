/*
 * Prefab references: a sound object and separate objects for the player, opponent and bot.
 */
using UnityEngine;

namespace TelneMex.BattleMedal {
    public class PrefabList_Asset : ScriptableObject {
        [Header("Sound")]
        public GameObject SoundObj;

        [Header("Player | Opponent | Bot")]
        public GameObject PlayerObj;

        public GameObject OpponentObj;

        public GameObject BotObj;
    }
}
