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
        /// The first call adds the trigger collider; a later one (a respawn) keeps it.
        /// </summary>
        public void InitCollider(string ownerId)
        {
            OwnerId = ownerId;

            PolygonCollider2D collider = GetComponent<PolygonCollider2D>();
            if (collider == null)
            {
                collider = gameObject.AddComponent<PolygonCollider2D>();
            }
            collider.isTrigger = true;
        }
    }
}
