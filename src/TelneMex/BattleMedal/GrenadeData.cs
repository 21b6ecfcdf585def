/*
 * Grenade data at several stages: stats that can be tuned in the inspector, spawn data for a
 * throw, and damage records. Each Export subtype widens its base. Spawn data gains ownerId, damage
 * data gains takenDamage and opponentHealth, and the Dead variant gains takenDamage only.
 */
using System;
using UnityEngine;

namespace TelneMex.BattleMedal {
    [Serializable]
    public class GrenadeData {
        public float Damage;
        public float ImpactForce;
        public float ExplosionTime;
    }

    public class GrenadeSpawnData {
        public PosData spawnPos;
        public float angle;
        public float throwForce;
        public bool isFacingRight;
    }
    public class ExportGrenadeSpawnData : GrenadeSpawnData {
        public string ownerId { get; set; }
    }

    public class GrenadeDamageData {
        public string ownerId { get; set; }
        public string affectedPlayerId { get; set; }
        public PosData damagePos { get; set; }
        public float wearoff { get; set; }
    }
    public class ExportGrenadeDamageData : GrenadeDamageData {
        public float takenDamage { get; set; }
        public float opponentHealth { get; set; }
    }
    public class ExportGrenadeDeadData : GrenadeDamageData {
        public float takenDamage { get; set; }
    }
}
