/// <summary>
/// Angle limits: the head turns between -40 and 40 and the weapon between 30 and 130, plus a
/// default angle for each weapon type.
/// </summary>
public static class WeaponAndHeadAngles {
  public const int MinHeadAngle = -40;
  public const int MaxHeadAngle = 40;

  public const int MinWeaponAngle = 30;
  public const int MaxWeaponAngle = 130;


  public const int DefaultAnglePistol = -80;
  public const int DefaultAngleShotgun = -40;
  public const int DefaultAngleSmg = -40;
  public const int DefaultAngleLmg = -40;
  public const int DefaultAngleSniper = -40;
}
