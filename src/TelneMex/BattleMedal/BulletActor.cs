/*
 * Moves a spawned bullet along its spawn angle and removes it when its timer runs out or it hits a
 * tagged wall, the ground, a player or an opponent. InitBullet must be called after instantiation,
 * because Setup reads the spawn rotation to set the velocity. Every removal pushes
 * BulletDestroyProcess with the reason, bullet type, position and rotation, then destroys the
 * actor. An opponent hit also builds BulletDamageData, but it is pushed as EmitDamageBullet only
 * on the client whose user owns the bullet.
 */
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    [RequireComponent(typeof(Rigidbody2D))]

    public class BulletActor : Actor<BattlePrefabsManager>
    {
        /// <summary>
        /// If InitBullet gets null it logs and returns before Setup, so the bullet gets no velocity
        /// and no timer.
        /// </summary>
        private BulletData _bulletData = new BulletData();

        private string _ownerId;
        private bool _facingRight;

        private Rigidbody2D Rb;
        private bool _destructionStatus;
        private float _destructionTime;
        private float _timer;

        public void InitBullet(BulletData bulletData, string ownerId, bool facingRight)
        {
            if (bulletData == null)
            {
                Debug.LogError("BulletData is null!");
                return;
            }

            _bulletData = bulletData;
            _ownerId = ownerId;
            _facingRight = facingRight;

            Setup();
        }

        /// <summary>
        /// Direction comes from the spawn rotation's z angle; facing left mirrors it on x only, so 30
        /// degrees becomes (-0.87, 0.5) times Speed. The bullet dies BulletDistance seconds later.
        /// </summary>
        private void Setup()
        {
            float angle =
                transform.rotation.eulerAngles.z * Mathf.Deg2Rad;

            float x =
                Mathf.Cos(angle);

            float y =
                Mathf.Sin(angle);

            Vector2 dir =
                new Vector2(x, y);

            dir.x *= _facingRight ? 1 : -1;

            Rb = GetComponent<Rigidbody2D>();
            Rb.velocity = dir * _bulletData.BulletStatistic.Speed;

            _destructionTime = _bulletData.BulletStatistic.BulletDistance;
            _destructionStatus = true;
        }

        private void Update()
        {
            if (_destructionStatus)
            {
                _timer += Time.deltaTime;

                if (_timer >= _destructionTime)
                {
                    BulletDestroyProcess("Destruction");

                    // Clearing the flag stops Update from pushing a second destroy event on later
                    // frames.
                    _destructionStatus = false;
                    _timer = 0f;
                }
            }
        }

        private void OnCollisionEnter2D(Collision2D obj)
        {
            // Solid collisions with these four tags end the bullet, with the tag as the reason;
            // any other tag leaves it flying.
            if (obj.gameObject.tag == "Wall" ||
                obj.gameObject.tag == "Platform" ||
                obj.gameObject.tag == "Obstacle" ||
                obj.gameObject.tag == "ground")
            {
                BulletDestroyProcess(obj.gameObject.tag);
            }
        }

        private void OnTriggerEnter2D(Collider2D obj)
        {
            if (obj.gameObject.tag == "Player")
            {
                // A Player trigger is the local player: bullets the local user fired pass through,
                // and any other bullet is removed without sending damage.
                if (MonoBehaviorHelper<UserManager>.Instance.userId == _ownerId)
                {

                    return;
                }


                BulletDestroyProcess(obj.gameObject.tag);
            }

            if (obj.gameObject.tag == "Opponent")
            {
                // Opponent colliders must carry a BodyPartActor, whose OwnerId is set by
                // InitCollider; it names the hit character and filters out hits on the shooter's
                // own body.
                string opponentId =
                    obj.gameObject.GetComponent<BodyPartActor>().OwnerId;

                if (opponentId == _ownerId)
                {
                    return;
                }

                BodyPart part =
                    obj.gameObject.GetComponent<BodyPartActor>().Part;

                SendDamageData(GetBulletDamageData(opponentId, part));

                BulletDestroyProcess(obj.gameObject.tag);
            }
        }

        private void BulletDestroyProcess(string reason)
        {
            Push(ManagerEvents.BulletDestroyProcess, reason, _bulletData.BulletType, transform.position, transform.rotation);
            DestroyActor();
        }

        private void SendDamageData(BulletDamageData data)
        {
            // Every client simulates the same bullets; this check keeps non-owners' copies from
            // emitting the damage.
            if (_ownerId != MonoBehaviorHelper<UserManager>.Instance.userId)
            {
                return;
            }

            Push(ManagerEvents.EmitDamageBullet, data);
        }

        private BulletDamageData GetBulletDamageData(string opponentId, BodyPart part)
        {
            // damagePos is the bullet's position at the moment of the hit.
            PosData posData = new PosData();
            posData.posX = transform.position.x;
            posData.posY = transform.position.y;

            return new BulletDamageData { ownerId = _ownerId, opponentId = opponentId, damagePos = posData, bodyPart = part, bulletData = _bulletData };
        }
    }
}
