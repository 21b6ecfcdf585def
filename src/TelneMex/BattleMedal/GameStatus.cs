/*
 * Match state keyed by string id: the players in battle and the daily leaderboard entries.
 * PlayerData holds one player's live values. Its character and controller objects are created
 * along with it, so a new instance never has them null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelneMex.BattleMedal {
    public class GameStatus {
        public Dictionary<string, PlayerData> playersInBattle = new Dictionary<string, PlayerData>();
        public Dictionary<string, Leaderboard_PlayerData> dailyLeaderboard = new Dictionary<string, Leaderboard_PlayerData>();
    }

    public class JumpData {
        public string playerId { get; set; }
    }

    public class PlayerData {
        public string nickname;
        public string currentTitle;

        public bool isPrimaryWeapon;
        public float health;

        public bool isDead;

        public int grenadeAmount;
        public int abilityAmount;

        //Battle Data
        public int kill;

        public int gold;

        public int exp;

        public CharacterResult character = new CharacterResult();
        public ControllerData controllerData = new ControllerData();
    }
}
