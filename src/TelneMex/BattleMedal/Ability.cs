/*
 * Ability identifiers: the four real ones are 200–203, unknown is 100.
 */
namespace TelneMex.BattleMedal {
  public enum Ability {
    Unkown = 100,
    EnergyDrink = 200,
    MedkitBox = 201,
    Mine = 202,
    AmmoBox = 203
  }
}
