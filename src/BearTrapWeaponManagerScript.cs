/*
 * Turns touch gestures into bear-trap drops. A stationary touch resets the auto-fire delay, clears
 * isAutoFiring and sets swipeTimer to 1. Once the cooldown is over, a moved touch drops a trap
 * when auto-fire is allowed and its initial delay has passed. An ended touch drops one while
 * swipeTimer is still positive. Each drop sets the cooldown from the per-level arrays, and the
 * trap is created at the touch end point.
 */
using WeaponManagerJSON;
using UnityEngine;

public class BearTrapWeaponManagerScript : WeaponManager {
	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType) {
		float swipeDistanceSquared = (iEndedPos - iBeganPos).sqrMagnitude;
		
		if (iTouchType == TouchType.OnStationary) {
			// Stationary is like an onBegan, but much less often / precise:
			initialAutoFireTimer = coolDownInitialAutoFire;
			isAutoFiring = false;
			
			// swipeTimer starts at 1 because the swipe-speed formula below divides by (1 -
			// swipeTimer) squared.
			swipeTimer = 1.0f;
			return;
		} else if (coolDownTimer <= 0.0f ) {
			bool weaponCreated = false;
			
			if (iTouchType == TouchType.OnMoved) {
				if (initialAutoFireTimer < 0.0f && canAutoFire) {
					weaponCreated = true;

					isAutoFiring = true;

					coolDownTimer = coolDownAutoFire[GetWeaponLevel()];
				}
			} else if (iTouchType == TouchType.OnEnded) {
				if (swipeTimer > 0.0f) {
					if (swipeDistanceSquared > MIN_DISTANCE_TO_AIM_SQUARED) {
						weaponCreated = true;
						coolDownTimer = coolDownClick[GetWeaponLevel()];
					} else if (coolDownTimer <= 0.0f && !isAutoFiring) {
						weaponCreated = true;
						coolDownTimer = coolDownClick[GetWeaponLevel()];
					}
				}
			}
			
			if (weaponCreated) {
				var swipeSpeed = swipeDistanceSquared;
				// For example, a squared distance of 0.6 with swipeTimer 0.8 gives 0.6 / 0.04 =
				// 15, and then 15 / 30 = 0.5.
				swipeSpeed = swipeSpeed / Mathf.Pow((1.0f-swipeTimer), 2);

				swipeSpeed /= 30.0f;
				
				float theLaunchForce = launchForce;
				
				// Force scales with swipe speed between MIN_SWIPE_SPEED and 1. Slower swipes are
				// raised to MIN_SWIPE_SPEED, and speeds of 1 or more keep full force. With
				// tapToAutoAim the force is always full.
				if (tapToAutoAim) {
					theLaunchForce = launchForce;
				} else if (swipeSpeed < MIN_SWIPE_SPEED) {
					theLaunchForce = launchForce * MIN_SWIPE_SPEED;
				} else if (swipeSpeed < 1f) {
					theLaunchForce = launchForce * swipeSpeed;
				}
				CreateWeapon(iTouchedGO, iEndedPos, iEndedPos, theLaunchForce, iTouchType);
			}
		}
	}
}
