/*
 * Runs a grenade's fuse, starting from the ExplosionTime in the item list. It explodes when the
 * fuse runs out or on touching a Player or Opponent collider. The explosion pushes each rigidbody
 * within 7.5 units once, reports damage for the local Player body, pushes the explosion effect
 * event and destroys the actor.
 */
using ManagerActorFramework;
using System.Collections.Generic;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    [RequireComponent(typeof(Rigidbody2D))]

    public class GrenadeActor : Actor<BattlePrefabsManager>
    {
        private float _countdown;
        private bool _countdownStatus;
        /// <summary>
        /// This flag stops Update from counting down again after an explosion.
        /// </summary>
        private bool _hasExploded;

        private string _ownerId;

        private GrenadeSpawnData _grenadeSpawnData = new GrenadeSpawnData();

        public void InitGrenade(GrenadeSpawnData grenadeSpawnData, string ownerId)
        {
            _grenadeSpawnData = grenadeSpawnData;
            _ownerId = ownerId;
            _countdown = MonoBehaviorHelper<AssetManager>.Instance.ItemList.GrenadeAsset.GrenadeData.ExplosionTime;
            _countdownStatus = true;
            _hasExploded = false;
        }

        private void Update()
        {
            if (_countdownStatus == false || _hasExploded == true)
            {
                return;
            }

            _countdown -= Time.deltaTime;

            if (_countdown <= 0f)
            {
                Explode();
            }
        }

        private void Explode()
        {
            GrenadeDestroyProcess();
            _countdownStatus = false;
            _hasExploded = true;
        }

        private void OnCollisionEnter2D(Collision2D obj)
        {
            if (obj.gameObject.tag == "Player" ||
                obj.gameObject.tag == "Opponent")
            {
                GrenadeDestroyProcess();
            }
        }

        private void GrenadeDestroyProcess()
        {
            Collider2D[] colliders =
                Physics2D.OverlapCircleAll(transform.position, 7.5f);

            Dictionary<Rigidbody2D, float> explosionValues =
                new Dictionary<Rigidbody2D, float>();

            foreach (Collider2D c in colliders)
            {
                Rigidbody2D rb =
                    c.GetComponent<Rigidbody2D>();

                if (rb != null)
                {
                    if (explosionValues.ContainsKey(rb) == true)
                    {
                        continue;
                    }

                    // The value returned by AddExplosionForce is kept as this body's wearoff.
                    float value =
                        rb.AddExplosionForce(75f, transform.position, 7.5f);

                    explosionValues.Add(rb, value);
                }
            }

            foreach (Rigidbody2D rb in explosionValues.Keys)
            {
                // Only Player-tagged bodies are reported, and affectedPlayerId is always the local
                // user's id.
                if (rb.tag == "Player")
                {
                    SendDamageData(GetGrenadeDamageData(MonoBehaviorHelper<UserManager>.Instance.userId, explosionValues[rb]));
                }
            }

            Push(
                ManagerEvents.GrenadeDestroyEffect,
                transform.position, Quaternion.identity);

            DestroyActor();

            return;
        }

        private void SendDamageData(GrenadeDamageData data)
        {
            data.wearoff = 100 * data.wearoff; // 0.45 => 45 (percentile)
            Push(ManagerEvents.EmitDamageGrenade, data);
        }

        private GrenadeDamageData GetGrenadeDamageData(string affectedPlayerId, float wearoff)
        {
            PosData posData = new PosData();
            posData.posX = transform.position.x;
            posData.posY = transform.position.y;

            // ownerId is the thrower, and damagePos is the grenade's position when it exploded.
            return new GrenadeDamageData { ownerId = _ownerId, affectedPlayerId = affectedPlayerId, damagePos = posData, wearoff = wearoff };
        }
    }
}
