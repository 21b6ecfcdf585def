/*
 * Costume slots numbered from zero: unknown first, then Head through Mouth as 1–5.
 */
namespace TelneMex.BattleMedal {
  public enum CostumePart {
    Unkown = 0,
    Head,
    Body,
    Leg,
    Backpack,
    Mouth
  }
}
