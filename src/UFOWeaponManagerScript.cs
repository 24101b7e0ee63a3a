/*
 * Overrides the launch step of WeaponManager with an empty body, so calling LaunchWeapon on this
 * manager has no effect.
 */
using UnityEngine;

public class UFOWeaponManagerScript : WeaponManager
{
	protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim)
	{
	}
}
