/*
 * Data for one shot: the shell spawn position, angle, force and torque, the facing, the bullet
 * data, and a bullet list created along with the object. ShootExportData adds playerId.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelneMex.BattleMedal {
    public class ShootData {
        public PosData shellSpawnPos { get; set; }
        public float shellAngle { get; set; }
        public float shellAddForce { get; set; }
        public float shellTorque { get; set; }
        public bool facingRight { get; set; }
        public BulletData bulletData { get; set; }
        public List<Bullet> bullets = new List<Bullet>();
    }
    public class ShootExportData : ShootData {
        public string playerId { get; set; }
    }
}
