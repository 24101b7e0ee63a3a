/*
 * Drives a single tank instead of launching projectiles. InitWeaponManager spawns the tank, and
 * each touch is forwarded to its CannonWeaponScript.WeaponAction. Deselecting drives the tank off
 * screen, and if the tank object is gone, a later touch or reselect recreates it. Update times how
 * long since a touch last began and, after resetTouchTime, ends the touch and drives the tank
 * away.
 */
using UnityEngine;
using System.Collections;

public class CannonWeaponManager : WeaponManager 
{

	protected GameObject tank;
	protected float resetTouchTimer;
	protected float resetTouchTime = 300;
	protected bool touchExpired;
	protected override void Awake ()
	{
		base.Awake ();
	}
	
	protected override WeaponScript CreateWeapon (GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{
		return null;
	}

	public override void DeselectWeaponManager ()
	{
		if (tank != null) {
			CannonWeaponScript theScript = tank.GetComponent<CannonWeaponScript>();
			if (theScript != null)
			theScript.moveOutOfPosition();
		}
	}

	protected override void DestroyWeaponHandler (WeaponScript iWeaponScript)
	{
		iWeaponScript.destroyWeaponDelegate -= DestroyWeaponHandler;
	}

	protected override IEnumerator DestroyManagerSoon()
	{
		return base.DestroyManagerSoon();
	}

	public override void InitWeaponManager (WeaponID iWeaponID)
	{
		base.InitWeaponManager(iWeaponID);
		tank = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
		// CannonWeaponScript.InitWeaponScript ignores this position and places the tank relative
		// to the camera.
		tank.GetComponent<WeaponScript>().InitWeaponScript(Vector3.zero,GetWeaponLevel());
	}
	
	protected override void LaunchWeapon (WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim)
	{
	}

	public override void ReselectWeaponManager ()
	{
		if (tank == null)
		InitWeaponManager(weaponID);
	}

	protected override void Update ()
	{
		resetTouchTimer += Time.deltaTime;
		if (resetTouchTimer > resetTouchTime) {
			// Sends OnEnded before touchExpired is set, so it still reaches the tank. After that
			// nothing is forwarded until a new OnBegan. With resetTouchTime 300, this happens 300
			// seconds after a touch last began.
			WeaponManagerAction (null, Vector3.zero, Vector3.zero, TouchType.OnEnded);
			touchExpired = true;
			resetTouchTimer = 0;
			DeselectWeaponManager ();
		}
	}

	public override void WeaponManagerAction (GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		if (iTouchType == TouchType.OnBegan) {
			resetTouchTimer = 0;
			touchExpired = false;
		}

		if (tank != null) {
			CannonWeaponScript theScript = tank.GetComponent<CannonWeaponScript>();
			if (theScript != null) {
				if (touchExpired == false)
				{
					theScript.WeaponAction (iTouchedGO, iBeganPos, iEndedPos, iTouchType);
				}
			}
		} else {
			// A touch that finds the tank missing only recreates it; the touch itself is not
			// forwarded.
			InitWeaponManager (weaponID);
		}
	}
}
