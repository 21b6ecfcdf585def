using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class BodyPartActor : Actor<CharacterManager>
    {
        /// <summary>
        /// Bullets read OwnerId to ignore hits on their own shooter.
        /// </summary>
        public string OwnerId { get; private set; }

        [Header("# Body Part ? #")]
        public BodyPart Part = BodyPart.Unkown;

        /// <summary>
        /// Each call adds another trigger collider, so call it once per body part.
        /// </summary>
        public void InitCollider(string ownerId)
        {
            OwnerId = ownerId;

            PolygonCollider2D collider = gameObject.AddComponent<PolygonCollider2D>();
            collider.isTrigger = true;
        }
    }
}
