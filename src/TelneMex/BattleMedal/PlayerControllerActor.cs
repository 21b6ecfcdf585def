/*
 * Drives the local player's 2D body from either an on-screen joystick or the keyboard Horizontal
 * axis, chosen by a flag read once in Setup. FixedUpdate adds extra gravity and, while canMove is
 * set, writes horizontal velocity, animation speed and facing. Update tracks falling and landing,
 * refreshes the ground check and aim angles, runs out any knockback slowdown and pushes a position
 * and aim snapshot at a fixed interval. Jump and knockback arrive as events subscribed in Setup,
 * which must run first because the other methods use the Rigidbody2D and character manager it
 * stores.
 */
using ManagerActorFramework;
using UnityEngine;


namespace TelneMex.BattleMedal
{
    /// <summary>
    /// Unity adds a Rigidbody2D along with this component, so the GetComponent calls in Setup and
    /// PlayerKnockback find one.
    /// </summary>
    [RequireComponent(typeof(Rigidbody2D))]
    public class PlayerControllerActor : Actor<PlayerManager>
    {
        // Inspector //

        public Transform GroundCheck;
        public GameObject GroundContact_Effect;

        // Private Field //

        // Player Current State // Player Value
        // Private
        private bool _isDeadZone = true;
        /// <summary>
        /// Set once vertical speed drops below 1 while off the ground, and cleared on landing, when
        /// the contact effect spawns.
        /// </summary>
        private bool _isFalling;

        // Private Cache
        private Rigidbody2D Rb;
        private UiJoystick _joystick;
        /// <summary>
        /// Read from PlayerControllerManager in Setup; it picks the joystick or keyboard path for
        /// both movement and aiming.
        /// </summary>
        private bool _isRequiredJoystick;

        private bool _grounded;
        /// <summary>
        /// Blocks a second jump until Update sees the player grounded again.
        /// </summary>
        private bool _isJumped;

        // Player Movement Value
        private float _currentSpeed;

        // Weapon-Head Angle
        private float _currentHeadAngle;
        private float _currentWeaponAngle;

        // Decrease Player Speed // Knockback Player
        private float _decreasePlayerSpeed;
        private float _decreasePlayerSpeedTime;
        private float _decreasePlayerSpeedTimer;

        // General
        private float _timer;
        private float _nextSendControllerData;
        private float _animMove;

        private CharacterManager _characterManager;
        // Public Field //

        // Player Speed
        public float finalPlayerSpeed = 10f;
        /// <summary>
        /// Base speed given to Setup; finalPlayerSpeed is this minus any active knockback slowdown,
        /// and movement uses that value.
        /// </summary>
        public float playerSpeed = 10f;

        // Property //

        // Player Current State // Player Value
        public bool canMove { get; private set; }
        public bool isMoving { get; private set; }

        // Player Jump Value
        public float jumpForce = 20f;
        public float jumpMultiplier = 3f;
        public float fallMultiplier = 2.5f;
        
        // FUNC //

        public void Setup(CharacterManager characterManager, float playerSpeed)
        {
            _characterManager = characterManager;

            // Init
            Rb = GetComponent<Rigidbody2D>();

            // Init joystick
            _isRequiredJoystick = PlayerControllerManager.Instance.IsRequiredJoystick;
            if (_isRequiredJoystick) { _joystick = PlayerControllerManager.Instance.Joystick; }

            // Player Speed
            this.playerSpeed = playerSpeed;
            // Subtracting the current slowdown keeps a running knockback in effect across a
            // repeated Setup.
            finalPlayerSpeed = playerSpeed - _decreasePlayerSpeed;

            // Handlers from an earlier Setup (a respawn runs it again) are removed first, so each
            // input reaches one handler.
            Listen(false);
            Listen(true);
        }
        // FUNC - Init //

        // FUNC - Listener Condition
        private void Listen(bool status)
        {
            if (status)
            {
                PlayerControllerManager.Instance.Subscribe(ManagerEvents._Jump, Jump);
                PlayerManager.Instance.Subscribe(ManagerEvents.PlayerKnockback, PlayerKnockback);
            }
            else
            {
                PlayerControllerManager.Instance.Unsubscribe(ManagerEvents._Jump, Jump);
                PlayerManager.Instance.Unsubscribe(ManagerEvents.PlayerKnockback, PlayerKnockback);
            }
        }

        // FUNC - Player Current State // Player Value
        // Can Move 
        public void CanMove(bool status) { canMove = status; }

        private void FixedUpdate()
        {
            // Falling gets fallMultiplier extra gravity and rising gets jumpMultiplier, per physics
            // step. With gravity -9.81 and fallMultiplier 2.5, about -24.5 units per second squared
            // is added while falling.
            if (Rb.velocity.y < 0)
            {
                Rb.velocity += Vector2.up * Physics2D.gravity.y * fallMultiplier * Time.deltaTime;
            }
            else if (Rb.velocity.y > 0)
            {
                Rb.velocity += Vector2.up * Physics2D.gravity.y * jumpMultiplier * Time.deltaTime;
            }
            
            // The gravity changes above still apply while movement is locked; only horizontal
            // control stops.
            if (!canMove) { return; }
            Update_Movement();
        }
        // FUNC - Movement
        private void Update_Movement()
        {            
            // Joystick
            if (_isRequiredJoystick)
            {
                // Movement starts only on a firm push past 0.8 either way, then stays on while the
                // stick is held, whatever its later horizontal value; releasing the stick ends it.
                if (!isMoving && _joystick.isClicked) { isMoving = Mathf.Abs(_joystick.Horizontal) > 0.8f; }

                if (!_joystick.isClicked && isMoving) { isMoving = false; }

                _currentSpeed = isMoving ? finalPlayerSpeed : 0;
                // Only the sign of Horizontal counts, so a held stick always moves at full
                // finalPlayerSpeed: with speed 10 and Horizontal -0.9, velocity x is -10. A value
                // of exactly 0 counts as left.
                _currentSpeed *= _joystick.Horizontal > 0 ? 1 : -1;
                
                // Movement
                Rb.velocity = new Vector2(_currentSpeed, Rb.velocity.y);

                _animMove = isMoving ? Mathf.Abs(_currentSpeed) : 0;
                _characterManager.CharacterAnimActor.Anim.SetFloat(AnimatorEvents.AnimSpeed, _animMove);

                // Direction
                if ((_joystick.Horizontal > (isMoving ? 0f : 0.2f) && !_characterManager.isFacingRight) || (_joystick.Horizontal < (isMoving ? 0f : -0.2f) && _characterManager.isFacingRight))
                {
                    // While moving, any horizontal value flips the character to match; while idle,
                    // the stick must pass ±0.2, so a light touch near the center does not turn it.
                    Flip();
                }
            }

            // WASD
            else
            {
                // Movement And Direction
                float x = 0;
                // GetAxis gives a smoothed value from -1 to 1, so speed ramps up and down: x 0.5
                // with finalPlayerSpeed 10 sets velocity x to 5.
                x = Input.GetAxis("Horizontal");

                isMoving = x > 0 || x < 0 ? true : false;

                _animMove = x;
                _currentSpeed = x * finalPlayerSpeed;
                Rb.velocity = new Vector2(_currentSpeed, Rb.velocity.y);

                // The animator gets the absolute axis value, from 0 to 1, where the joystick path
                // passes the speed itself.
                _characterManager.CharacterAnimActor.Anim.SetFloat(AnimatorEvents.AnimSpeed, Mathf.Abs(x));

                if (x > 0 && !_characterManager.isFacingRight) { Flip(); }
                else if (x < 0 && _characterManager.isFacingRight) { Flip(); }
            }
        }
        #region Update Methods

        // Help Method - Update Is Moving
        private void UpdateIsMoving() { }

        // Update
        private void Update()
        {
            if (!_isFalling)
            {
                // Any vertical speed under 1 while not grounded counts as falling, including the
                // top of a jump.
                if (Rb.velocity.y < 1 && !_grounded)
                {
                    _isFalling = true;
                }
            }

            if (_isFalling && _grounded)
            {
                // Runs once per landing, since _isFalling is cleared right after.
                GroundContacted();
                _isFalling = false;
            }

            if (_isJumped && _grounded)
            {
                _isJumped = false;
            }

            // The checks above use _grounded as it was last refreshed, because the ground check
            // below only runs while movement is allowed.
            if (!canMove)
                return;

            Update_IsGrounded();
            Update_WeaponAndHeadAngle();

            // Player Speed
            if (_decreasePlayerSpeed > 0) { Update_DecreasePlayerSpeed(); }

            // Socket
            if (Time.time > _nextSendControllerData)
            {
                SendControllerData();
                // Sends are spaced by GlobalStrings.timePerUpdateController seconds; a value of
                // 0.05 would give about 20 per second.
                _nextSendControllerData = Time.time + GlobalStrings.timePerUpdateController;
            }
        }

        // Help Method - Is Grounded
        private void Update_IsGrounded()
        {
            // Tests the line from the body's position to GroundCheck against the Ground layer
            // only; the shift turns the layer index into a one-bit mask.
            _grounded = Physics2D.Linecast(transform.position, GroundCheck.position, 1 << LayerMask.NameToLayer("Ground"));
            _characterManager.CharacterAnimActor.SetBool(AnimatorEvents.AnimGround, _grounded);
        }

        // Help Method - Ground Contacted
        private void GroundContacted()
        {
            GameObject _ground;
            _ground = Instantiate(GroundContact_Effect, GroundCheck.position, Quaternion.identity);
            _ground.name = "_ground";
            // Parenting to GroundCheck makes the effect move with the player.
            _ground.transform.SetParent(GroundCheck);
        }

        // Help Method - Update Weapon And Head Angle
        private void Update_WeaponAndHeadAngle()
        {
            // Joystick
            if (_isRequiredJoystick)
            {
                // With the stick released, the last angles are kept and go on being sent.
                if (!_joystick.isClicked)
                    return;

                _currentWeaponAngle = _characterManager.WeaponAngleActor.JoystickWeaponAngle(_joystick.Vertical);
                _currentHeadAngle = _characterManager.HeadAngleActor.JoystickHeadAngle(_joystick.Vertical);
            }

            // Wasd
            else
            {
                _currentWeaponAngle = _characterManager.WeaponAngleActor.WasdWeaponAngle();
                // Keyboard aiming can request a flip through this callback, which also tells the
                // camera.
                _currentHeadAngle = _characterManager.HeadAngleActor.WasdHeadAngle(isMoving, _characterManager.isFacingRight, () =>
                {
                    Flip();
                });
            }
        }

        // FUNC - Player Speed
        // Player Knockback
        private void PlayerKnockback(object[] args)
        {
            // args holds the force and then the duration as floats; the weapon actor pushes its
            // KnockbackForce and RateOfFire here after each shot.
            float _knockbackForce = (float)args[0];
            float _time = (float)args[1];

            // A moving player is slowed instead of pushed: playerSpeed 10, force 3 and time 0.2
            // give finalPlayerSpeed 7 for 0.2 s, and a new knockback replaces the old one and
            // restarts its timer. A standing player is pushed away from the facing direction with
            // force times 100.
            if (isMoving)
            {
                // Decrease player speed
                _decreasePlayerSpeed = _knockbackForce;
                finalPlayerSpeed = playerSpeed - _decreasePlayerSpeed; // change player pure speed
                _decreasePlayerSpeedTime = _time;
                _decreasePlayerSpeedTimer = 0;
            }
            else
            {
                // knockback player pos
                GetComponent<Rigidbody2D>().AddForce(
                    (_characterManager.isFacingRight ? Vector2.left : Vector2.right) * _knockbackForce * 100
                );
            }
        }

        // Help Method - Decrease Player Speed
        private void Update_DecreasePlayerSpeed()
        {
            _decreasePlayerSpeedTimer += Time.deltaTime;
            // Adds frame time until the duration is reached, then restores full speed and resets
            // both timers.
            if (_decreasePlayerSpeedTimer >= _decreasePlayerSpeedTime)
            {
                _decreasePlayerSpeed = 0;
                finalPlayerSpeed = playerSpeed - _decreasePlayerSpeed;
                _decreasePlayerSpeedTimer = 0;
                _decreasePlayerSpeedTime = 0;
            }
        }
        #endregion
        #region Inputs 

        // Jump
        public void Jump(object[] args)
        {
            // Ignored while movement is locked, while in the air, or before landing from the last
            // jump.
            if (!canMove || _isJumped || !_grounded) { return; }

            // Replaces the whole velocity, so horizontal speed is zero until the next FixedUpdate
            // writes it again.
            Rb.velocity = Vector2.up * jumpForce;
            _characterManager.CharacterAnimActor.Anim.SetTrigger(AnimatorEvents.AnimJump);
            _isJumped = true;
            Push(ManagerEvents.EmitPlayerJump);
        }

        // Help Method - Flip
        private void Flip()
        {
            _characterManager.Flip();
            // The facing is read after the flip, so the camera gets the new direction.
            Push(ManagerEvents.CamChangeDirection, _characterManager.isFacingRight);
        }
        #endregion
        #region Socket 

        // Send Controller Data
        private void SendControllerData()
        {
            ControllerData CData = new ControllerData();

            CData.posX = transform.position.x;
            CData.posY = transform.position.y;
            CData.isMoving = isMoving;
            CData.facingRight = _characterManager.isFacingRight;
            CData.headAngle = _currentHeadAngle;
            CData.weaponAngle = _currentWeaponAngle;

            Push(ManagerEvents.EmitPlayerController, CData);
        }
        #endregion
    }
}
