/*
 * Turns player input into a head tilt. Each method converts joystick or mouse input to a Z angle,
 * clamps it to the shared WeaponAndHeadAngles range, writes it to HeadObj's local rotation and
 * returns the clamped angle. The mouse variant also checks, while the character stands still,
 * which side the mouse is on and calls the supplied flip callback when that side differs from the
 * current facing.
 */
using ManagerActorFramework;
using TelneMex.BattleMedal;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class HeadAngleActor : Actor<CharacterManager>
    {
        [Header("# Head Obj #")]
        public Transform HeadObj;


        // # Actor Funcs #

        public float JoystickHeadAngle(float joystickVertical)
        {
            // Full joystick deflection of 1 gives 25 degrees before clamping, and -0.5 gives
            // -12.5.
            float headAngle = joystickVertical * 25f;
            headAngle = Mathf.Clamp(headAngle, WeaponAndHeadAngles.MinHeadAngle, WeaponAndHeadAngles.MaxHeadAngle);

            Quaternion headRotation = Quaternion.Euler(0f, 0f, headAngle);
            HeadObj.localRotation = headRotation;

            return headAngle;
        }

        public float WasdHeadAngle(bool isMoving, bool facingRight, System.Action flip)
        {
            Vector2 mousePosition = Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));

            float deltaY = mousePosition.y - HeadObj.position.y;
            // Mathf.Atan returns radians, so a mouse one unit above the head gives about 0.785,
            // which the next line scales to about 19.6 degrees.
            float headAngle = Mathf.Atan(deltaY);
            headAngle *= 25f;
            headAngle = Mathf.Clamp(headAngle, WeaponAndHeadAngles.MinHeadAngle, WeaponAndHeadAngles.MaxHeadAngle);

            Quaternion headRotation = Quaternion.Euler(0f, 0f, headAngle);
            HeadObj.localRotation = headRotation;

            if (!isMoving)
            {
                float deltaX = mousePosition.x - HeadObj.position.x;
                float targetAngle = Mathf.Atan2(deltaY, deltaX);
                targetAngle *= Mathf.Rad2Deg;

                // An absolute angle above 90 means the mouse is left of the head and below 90
                // means right; exactly 90 changes nothing. The writes to facingRight stay local,
                // so the caller learns of a change only through flip.
                if (Mathf.Abs(targetAngle) > 90 && facingRight)
                {
                    facingRight = false;
                    flip();
                }
                else if (Mathf.Abs(targetAngle) < 90 && !facingRight)
                {
                    facingRight = true;
                    flip();
                }
            }

            return headAngle;
        }
    }
}
