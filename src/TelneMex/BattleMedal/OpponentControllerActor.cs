/*
 * Replays a remote character's movement from network snapshots. Controller takes the current
 * position and the head and hand rotations as the start pose and the snapshot as the destination,
 * then updates facing and the run animation. FixedUpdate interpolates from start to destination
 * over _timePerUpdate and refreshes the grounded state. Setup must run before the first
 * FixedUpdate, which uses _characterManager.
 */
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class OpponentControllerActor : Actor<OpponentsManager>
    {
        [Header("# GroundCheck #")]
        public Transform GroundCheck;
        bool _isMoving;
        bool _grounded;
        bool _lastFacingRight;

        Vector3 _startPos;
        Vector3 _destinationPos;
        /// <summary>
        /// Expected time between snapshots; the interpolation reaches the destination after this
        /// long.
        /// </summary>
        float _timePerUpdate = GlobalStrings.timePerUpdateController;
        float _lastUpdateTime;

        ControllerExportData _controllerExportData;

        Quaternion _startHeadRot;
        Quaternion _destinationHeadRot;

        Quaternion _startRightHandRot;
        Quaternion _destinationRightHandRot;

        public Transform RightHandObj;
        public Transform HeadObj;

        float lastSynchronizationTime;
        float syncDelay;
        float syncTime;

        Vector3 syncStartPosition = Vector3.zero;
        Vector3 syncEndPosition = Vector3.zero;

        CharacterManager _characterManager;

        public void Setup(CharacterManager characterManager)
        {
            _characterManager = characterManager;

            // Start and destination are the same point, so the character stays still until the
            // first snapshot arrives.
            _startPos = transform.position;
            _destinationPos = transform.position;
            _lastUpdateTime = Time.time;
            _controllerExportData = new ControllerExportData();

            _startHeadRot = HeadObj.localRotation;
            _destinationHeadRot = _startHeadRot;

            _startRightHandRot = RightHandObj.localRotation;
            _destinationRightHandRot = _startRightHandRot;

            _lastFacingRight = _characterManager.isFacingRight;
        }

        public void Controller(ControllerExportData controllerExportData)
        {
            _controllerExportData = controllerExportData;

            // Starting from the current pose rather than the previous destination lets a snapshot
            // that arrives mid-interpolation continue smoothly instead of snapping.
            _startPos = transform.position;
            _destinationPos = new Vector3(_controllerExportData.posX, _controllerExportData.posY, 0f);
            _lastUpdateTime = Time.time;

            _startHeadRot = HeadObj.localRotation;
            _startRightHandRot = RightHandObj.localRotation;

            _destinationHeadRot = Quaternion.Euler(0f, 0f, controllerExportData.headAngle);
            _destinationRightHandRot = Quaternion.Euler(0f, 0f, controllerExportData.weaponAngle);

            FlipControl();

            _isMoving = controllerExportData.isMoving;
            // Speed is binary: 1 while the snapshot reports movement, otherwise 0.
            _characterManager.CharacterAnimActor.Anim.SetFloat(AnimatorEvents.AnimSpeed, _isMoving ? 1 : 0);
        }

        public void Jump()
        {
            _characterManager.CharacterAnimActor.Anim.SetTrigger(AnimatorEvents.AnimJump);
        }

        private void FixedUpdate()
        {
            Update_IsGrounded();

            float timeSinceLastUpdate = Time.time - _lastUpdateTime;
            // Lerp clamps its parameter to 0..1, so once a full interval has passed the character
            // holds at the destination. Example: if _timePerUpdate is 0.1 s and 0.05 s have
            // passed, the parameter is 0.5 and the character sits halfway.
            float lerpParameter = timeSinceLastUpdate / _timePerUpdate;

            transform.position = Vector3.Lerp(_startPos, _destinationPos, lerpParameter);
            HeadObj.localRotation = Quaternion.Lerp(_startHeadRot, _destinationHeadRot, lerpParameter);
            RightHandObj.localRotation = Quaternion.Lerp(_startRightHandRot, _destinationRightHandRot, lerpParameter);
        }

        private void Update_IsGrounded()
        {
            // The layer index is turned into a bitmask, so only colliders on the Ground layer
            // between the body and GroundCheck count.
            bool isOnGround = Physics2D.Linecast(transform.position, GroundCheck.position, 1 << LayerMask.NameToLayer("Ground"));
            _grounded = isOnGround;

            _characterManager.CharacterAnimActor.SetBool(AnimatorEvents.AnimGround, isOnGround);
        }

        private void FlipControl()
        {
            // UpdateFacingRight runs only when the direction changes, while _lastFacingRight is
            // recorded on every snapshot.
            if (_controllerExportData.facingRight != _lastFacingRight)
            {
                _characterManager.UpdateFacingRight(_controllerExportData.facingRight, false);
            }

            _lastFacingRight = _controllerExportData.facingRight;
        }
    }
}
