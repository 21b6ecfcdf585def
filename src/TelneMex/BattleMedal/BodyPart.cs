/*
 * Body parts that can be hit; Head is 50, so Body, Backpack and Leg become 51–53.
 */
namespace TelneMex.BattleMedal {
  public enum BodyPart {
    Unkown = 100,
    Head = 50,
    Body,
    Backpack,
    Leg
  }
}
