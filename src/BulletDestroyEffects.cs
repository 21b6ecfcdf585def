/// <summary>
/// Tags why a bullet was removed: damage, platform, wall, ground or unknown.
/// </summary>
public enum BulletDestroyEffects {
  BulletDestroy_Unkown = 0,
  BulletDestroy_Damage,
  BulletDestroy_HitPlatform,
  BulletDestroy_HitWall,
  BulletDestroy_HitGround
}
