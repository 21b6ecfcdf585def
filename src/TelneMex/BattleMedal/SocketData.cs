/*
 * Data models for battle events: bullet damage, controller state, player join and respawn, and
 * weapon change. Export subtypes add ids or results to their base, for example playerId on
 * controller state and opponentHealth on bullet damage. The bullet dead record adds nothing.
 */
using UnityEngine;

namespace TelneMex.BattleMedal {
    public class BulletDamageData {
        public string ownerId { get; set; }
        public string opponentId { get; set; }
        public BodyPart bodyPart { get; set; }
        public PosData damagePos = new PosData();
        public BulletData bulletData = new BulletData();
    }

    public class ControllerData {
        public float posX { get; set; }
        public float posY { get; set; }
        public bool isMoving { get; set; }
        public bool facingRight { get; set; }
        public float weaponAngle { get; set; }
        public float headAngle { get; set; }
    }
    public class ControllerExportData : ControllerData {
        public string playerId { get; set; }
    }

    public class ExportBulletDamageData : BulletDamageData {
        public float opponentHealth { get; set; }
        public string playerId { get; set; }
    }

    public class ExportBulletDeadData : BulletDamageData { }

    public class ExportPlayerJoined {
        public string playerId { get; set; }
        public PlayerData player { get; set; }
    }

    public class ExportPlayerRespawn {
        public string playerId { get; set; }
        public PlayerData playerData { get; set; }
    }
}

/// <summary>
/// Declared outside the TelneMex.BattleMedal namespace, so it lives in the global namespace.
/// </summary>
public class ExportWeaponChange {
    public string playerId { get; set; }
    public bool isPrimaryWeapon { get; set; }
}
