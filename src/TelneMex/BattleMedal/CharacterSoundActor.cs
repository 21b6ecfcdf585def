using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// No behaviour; a slot for character sounds.
    /// </summary>
    public class CharacterSoundActor : Actor<CharacterManager>
    {
    }
}
