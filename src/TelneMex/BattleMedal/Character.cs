/*
 * Playable character identifiers from 101 to 106, with unknown at 100.
 */
namespace TelneMex.BattleMedal {
  public enum Character {
    Unkown = 100,
    JEFF = 101,
    OZY = 102,
    NERO = 103,
    BOB = 104,
    HIROKI = 105,
    KEITH = 106,
  }
}
