/*
 * Empty actor bound to CharacterManager, with no behavior of its own.
 */
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class CharacterAbilityActor : Actor<CharacterManager>
    {
    }
}
