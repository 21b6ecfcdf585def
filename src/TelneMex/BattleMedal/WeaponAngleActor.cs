/*
 * Sets a weapon's resting angle from its type and turns the right hand to aim, using either a
 * joystick's vertical axis or the mouse height. Both aim methods scale the input by 25, subtract
 * the resting angle, clamp the result to the min and max weapon angles, apply it as the hand's
 * local Z rotation and return it.
 */
using UnityEngine;
using ManagerActorFramework;

namespace TelneMex.BattleMedal
{
	public class WeaponAngleActor : Actor<CharacterManager>
	{
		[Header("# Required Components #")]
		public Transform RightHandObj;
		public Transform WeaponObj;
		public Transform BulletSpawnObj;


		// required variables
		private float _selectedWeaponAngle = 40f;

		/// <summary>
		/// Just when Player is Setup
		/// </summary>
		/// <param name="weaponType">Weapon type.</param>
		public void Setup(WeaponType weaponType)
		{
			Change_DefaultWeaponAngle(weaponType);
		}

		/// <summary>
		/// Changes the default weapon angle.
		/// </summary>
		public void Change_DefaultWeaponAngle(WeaponType weaponType)
		{
			switch (weaponType)
			{
				case WeaponType.Pistol:
					_selectedWeaponAngle = WeaponAndHeadAngles.DefaultAnglePistol;
					break;
				case WeaponType.Shotgun:
					_selectedWeaponAngle = WeaponAndHeadAngles.DefaultAngleShotgun;
					break;
				case WeaponType.Smg:
					_selectedWeaponAngle = WeaponAndHeadAngles.DefaultAngleSmg;
					break;
				case WeaponType.Lmg:
					_selectedWeaponAngle = WeaponAndHeadAngles.DefaultAngleLmg;
					break;
				case WeaponType.Sniper:
					_selectedWeaponAngle = WeaponAndHeadAngles.DefaultAngleSniper;
					break;
			}

			Change_WeaponAngle();
		}

		/// <summary>
		/// Changes the weapon angle.
		/// </summary>
		void Change_WeaponAngle()
		{
			// Only the weapon's own Z rotation is set here; the aim methods rotate RightHandObj
			// instead.
			Quaternion localEulerAngle = Quaternion.Euler(WeaponObj.localRotation.x, WeaponObj.localRotation.y, _selectedWeaponAngle);
			WeaponObj.localRotation = localEulerAngle;
		}

		/// <summary>
		/// Joystic Composition.
		/// </summary>
		/// <returns>The weapon angle.</returns>
		public float JoystickWeaponAngle(float joystickVertical)
		{
			// Example: a vertical input of 1 with a resting angle of 40 gives 25 - 40 = -15 before
			// clamping.
			float finalAngle = (joystickVertical * 25) + (_selectedWeaponAngle * -1);
			finalAngle = Mathf.Clamp(finalAngle, WeaponAndHeadAngles.MinWeaponAngle, WeaponAndHeadAngles.MaxWeaponAngle);

			Quaternion localEulerAngle = Quaternion.Euler(0, 0, finalAngle);
			RightHandObj.localRotation = localEulerAngle;

			return finalAngle;
		}

		/// <summary>
		/// WASD Composition (mouse aims).
		/// </summary>
		/// <returns>The weapon angle.</returns>
		public float WasdWeaponAngle()
		{
			Vector2 mousePosition = Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
			// Atan of the height difference between the mouse's world point and the bullet spawn
			// stays between -pi/2 and pi/2 radians, so the aim term stays within about ±39.
			var radian = Mathf.Atan(mousePosition.y - BulletSpawnObj.position.y);

			float finalAngle = (radian * 25) + (_selectedWeaponAngle * -1);
			finalAngle = Mathf.Clamp(finalAngle, WeaponAndHeadAngles.MinWeaponAngle, WeaponAndHeadAngles.MaxWeaponAngle);

			Quaternion localEulerAngle = Quaternion.Euler(0, 0, finalAngle);
			RightHandObj.localRotation = localEulerAngle;

			return finalAngle;
		}
	}
}
