/*
 * Passes the owner id to every listed body part, so each one gets a trigger collider and can
 * report whose character a bullet hit.
 */
using ManagerActorFramework;

namespace TelneMex.BattleMedal
{
    public class CharacterCollisionActor : Actor<CharacterManager>
    {
        public BodyPartActor[] BodyPartActors;

        public void Setup(string ownerId)
        {
            if (BodyPartActors.Length < 1)
            {
                return;
            }

            foreach (BodyPartActor b in BodyPartActors)
            {
                b.InitCollider(ownerId);
            }
        }
    }
}
