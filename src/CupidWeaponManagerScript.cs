/*
 * Overrides weapon launching with an empty method, so nothing is launched.
 */
using UnityEngine;

public class CupidWeaponManagerScript : WeaponManager {
	protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim) {
	}
}
