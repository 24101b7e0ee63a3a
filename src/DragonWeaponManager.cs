/*
 * Keeps a single dragon per selection: InitWeaponManager spawns it and initialises it at the
 * current weapon level, and touch input is passed to its DragonScript. The generic create, launch
 * and update steps of WeaponManager are emptied out. If the dragon is gone when a touch or
 * reselection arrives, a new one is spawned; that touch is spent on spawning, not passed on.
 */
using UnityEngine;
using System.Collections;

public class DragonWeaponManager : WeaponManager {
	protected GameObject dragon;
	
	protected float resetTouchTimer;
	protected bool touchExpired;
	protected float resetTouchTime = 300f;
	
	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType) {
		// Nothing is created per touch; the dragon already exists from InitWeaponManager.
		return null;
	}
	
	public override void DeselectWeaponManager() {
		if (dragon != null) {
			DragonScript ds = dragon.GetComponent<DragonScript>();
			if (ds != null) {
			}
		}
	}
	
	protected override void DestroyWeaponHandler(WeaponScript iWeaponScript) {
		// Only unsubscribes the handler; nothing else is cleaned up here.
		iWeaponScript.destroyWeaponDelegate -= DestroyWeaponHandler;
	}
	
	protected override IEnumerator DestroyManagerSoon() {
		return base.DestroyManagerSoon();	
	}
	
	public override void InitWeaponManager(WeaponID iWeaponID) {
		base.InitWeaponManager(iWeaponID);
		dragon = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
		dragon.GetComponent<WeaponScript>().InitWeaponScript(Vector3.zero, GetWeaponLevel());
	}
	
	protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim) {}
	
	public override void ReselectWeaponManager() {
		if (dragon == null) {
			// Respawns once the previous dragon has been destroyed, since a destroyed Unity object
			// compares equal to null.
			InitWeaponManager(weaponID);
		}
	}
	
	protected override void Update() {}
	
	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType) {
		if (dragon != null) {
			DragonScript ds = dragon.GetComponent<DragonScript>();
			if (ds != null) {
				ds.WeaponAction(iTouchedGO, iBeganPos, iEndedPos, iTouchType);
			}
		} else {
			print("Dragon = NULL");
			dragon = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
			dragon.GetComponent<WeaponScript>().InitWeaponScript(Vector3.zero, GetWeaponLevel());
		}
	}
}
