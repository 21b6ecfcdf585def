/*
 * Camera follow driven by three PlayerManager events. CamLockTarget chooses the transform to
 * follow, CamChangeDirection flips the sign of the horizontal offset for facing, and CamShake
 * starts a random jitter that decays. Each FixedUpdate aims at the target plus the offset and
 * jitter, clamps that point to the boundary box, and SmoothDamps toward it. Start fixes the frame
 * rate and physics step and subscribes to the events. A change of active scene unsubscribes
 * everything and destroys the manager.
 */
using ManagerActorFramework;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TelneMex.BattleMedal
{
    public class CamManager : Manager<CamManager>
    {
        [Header("# Boundary #")]
        public Vector2 MaxXAndY;
        public Vector2 MinXAndY;

        [Header("# Shot Distance #")]
        public float ShotDistance = 3f;

        [Header("# Smooth Time #")]
        public float SmoothTime = 0.1f;

        private Vector3 _velocity = Vector3.zero;
        /// <summary>
        /// Slide speed of the offset, in units per second.
        /// </summary>
        private float _currentSpeed = 30f;

        /// <summary>
        /// True while _currentDistance is still sliding toward ShotDistance.
        /// </summary>
        private bool _newDistance;
        private float _currentDistance;

        private Transform _target;

        private bool _isTracking;

        [Header("# Shake #")]
        public float ShakePower = 0.25f;
        public float ShakeDecay = 0.025f;

        private float _shakeDecay;
        private float _shakePower;

        private void Start()
        {
            Application.targetFrameRate = 30;
            // With a 0.02 step, FixedUpdate runs 50 times a second and Time.deltaTime inside it is
            // 0.02, so the offset moves 30 × 0.02 = 0.6 per tick.
            Time.fixedDeltaTime = 0.02f;
            Listen(true);
        }

        private void Listen(bool status)
        {
            if (status)
            {
                MonoBehaviorHelper<PlayerManager>.Instance.Subscribe(ManagerEvents.CamLockTarget, CamLockTarget);
                MonoBehaviorHelper<PlayerManager>.Instance.Subscribe(ManagerEvents.CamChangeDirection, CamChangeDirection);
                MonoBehaviorHelper<PlayerManager>.Instance.Subscribe(ManagerEvents.CamShake, CamShake);

                // The static sceneChanged event must be detached along with the PlayerManager
                // subscriptions, or it would keep calling a destroyed manager.
                SceneManager.activeSceneChanged += ChangedActiveScene;
            }
            else
            {
                MonoBehaviorHelper<PlayerManager>.Instance.Unsubscribe(ManagerEvents.CamLockTarget, CamLockTarget);
                MonoBehaviorHelper<PlayerManager>.Instance.Unsubscribe(ManagerEvents.CamChangeDirection, CamChangeDirection);
                MonoBehaviorHelper<PlayerManager>.Instance.Unsubscribe(ManagerEvents.CamShake, CamShake);

                SceneManager.activeSceneChanged -= ChangedActiveScene;
            }
        }

        private void ChangedActiveScene(Scene current, Scene next)
        {
            Listen(false);
            DestroyManager();
        }

        public void CamLockTarget(object[] args)
        {
            Transform target = (Transform)args[0];
            // true slides the offset over several ticks; false snaps _currentDistance straight to
            // ShotDistance.
            bool newDistance = (bool)args[1];

            if (target == null)
            {
                Debug.LogError("Target null!");
                return;
            }

            _target = target;

            // Tracking stays on until StopTracking is called.
            _isTracking = true;

            if (newDistance)
            {
                _newDistance = true;
            }
            else
            {
                _currentDistance = ShotDistance;
            }
        }

        public void StopTracking()
        {
            _isTracking = false;
        }

        public void CamChangeDirection(object[] args)
        {
            bool isFacingRight = (bool)args[0];

            // Only the sign changes: with ShotDistance 3, facing left gives -3 and facing right
            // gives 3 again.
            if (isFacingRight)
            {
                if (ShotDistance < 0f)
                {
                    ShotDistance *= -1;
                }
            }
            else
            {
                if (ShotDistance > 0f)
                {
                    ShotDistance *= -1;
                }
            }

            // Set even if the sign did not change; FixedUpdate then clears it on the first tick
            // because the offset is already there.
            _newDistance = true;
        }

        private void FixedUpdate()
        {
            if (_isTracking)
            {
                TrackTarget();
            }

            // Moves the offset by 30 units per second toward ShotDistance, stopping on it, so a 3
            // to -3 swing takes about 0.2 seconds.
            if (_newDistance)
            {
                if (ShotDistance > 0f)
                {
                    if (_currentDistance >= ShotDistance)
                    {
                        _newDistance = false;
                    }
                    else
                    {
                        _currentDistance = Mathf.Min(_currentDistance + Time.deltaTime * _currentSpeed, ShotDistance);
                    }
                }
                else
                {
                    if (_currentDistance <= ShotDistance)
                    {
                        _newDistance = false;
                    }
                    else
                    {
                        _currentDistance = Mathf.Max(_currentDistance - Time.deltaTime * _currentSpeed, ShotDistance);
                    }
                }
            }

            // Shake falls by a fixed step per tick down to 0: 25 power gives 0.25, gone after ten
            // ticks of 0.025.
            if (_shakePower > 0f)
            {
                _shakePower = Mathf.Max(_shakePower - _shakeDecay, 0f);
            }
        }

        private void TrackTarget()
        {
            // insideUnitCircle is sampled separately for x and y, so the two jitter values come
            // from different points.
            float x =
                _target.position.x + _currentDistance + (Random.insideUnitCircle.x * _shakePower);

            float y =
                _target.position.y + (Random.insideUnitCircle.y * _shakePower);

            float z =
                transform.position.z;

            // The aim point is clamped before smoothing, so the camera moves toward the box edge
            // and stops there.
            x = Mathf.Clamp(x, MinXAndY.x, MaxXAndY.x);
            y = Mathf.Clamp(y, MinXAndY.y, MaxXAndY.y);

            Vector3 targetPos = new Vector3(x, y, z);

            // _velocity is kept between ticks because SmoothDamp carries its state in it.
            transform.position =
                Vector3.SmoothDamp(
                    transform.position,
                    targetPos,
                    ref _velocity,
                    SmoothTime);
        }

        public void CamShake(object[] args)
        {
            float power = (float)args[0];

            _shakePower = power / 100;
            // Each shake replaces any running one and resets the step to the inspector's
            // ShakeDecay.
            _shakeDecay = ShakeDecay;
        }
    }
}
