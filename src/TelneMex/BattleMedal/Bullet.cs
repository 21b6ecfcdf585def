/*
 * Plain shot data. Each Bullet has a spawn position and an angle. BulletData pairs a weapon type
 * with damage, speed, distance and impact-force values.
 */
using UnityEngine;

namespace TelneMex.BattleMedal {
    public class Bullet {
        public PosData spawnPos { get; set; }
        public float angle { get; set; }
    }

    public class BulletData {
        public WeaponType BulletType { get; set; }
        public BulletStatistic BulletStatistic = new BulletStatistic();
    }

    public class BulletStatistic {
        public float Damage { get; set; }
        public float Speed { get; set; }
        public float BulletDistance { get; set; }
        public float BulletImpactForce { get; set; }
    }
}
