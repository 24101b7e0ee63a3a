/*
 * Manages one persistent tank instead of launching a weapon per touch. InitWeaponManager spawns
 * and initializes the tank, WeaponManagerAction forwards each touch to its TankWeaponScript, and
 * deselection drives the tank off screen. CreateWeapon and LaunchWeapon do nothing, and Start and
 * Update are empty so the base versions never run.
 */
using UnityEngine;
using System.Collections;

public class TankWeaponManager : WeaponManager
{

	protected GameObject tank;



	protected override void Awake ()
	{
		base.Awake();

	}

	protected override WeaponScript
		CreateWeapon (GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{ 
		// Returns null because projectiles are fired by the tank itself.
		return null;

	}

	public override void DeselectWeaponManager ()
	{
		if (tank != null) {
			TankWeaponScript theWeaponScript = tank.GetComponent<TankWeaponScript>();
			if(theWeaponScript != null) {
				theWeaponScript.moveOutOfPosition();
			}

		}



	}

	protected override void DestroyWeaponHandler (WeaponScript iWeaponScript)
	{
		 
		 
		// Only unsubscribes; no weapon count is kept for the tank.
		iWeaponScript.destroyWeaponDelegate -= this.DestroyWeaponHandler;
		 


	}
	
	protected override IEnumerator DestroyManagerSoon ()
	{
		return base.DestroyManagerSoon ();
	}
	

	public override void InitWeaponManager (WeaponID iWeaponID)
	{
		base.InitWeaponManager (iWeaponID);
		// The tank is created here and reused until it is gone.
		tank = WeaponManagerHandler.InstantiateWeapon (weaponPrefab);
		tank.GetComponent<WeaponScript>().InitWeaponScript(Vector3.zero, GetWeaponLevel());
	}

	protected override void LaunchWeapon (WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim)
	{

	}


	public override void ReselectWeaponManager ()
	{
		// Re-creates the tank if it was destroyed while another weapon was selected.
		if (tank == null) {
			InitWeaponManager(weaponID);
		}
	}



	protected override void Start ()
	{


	}

	protected override void Update ()
	{
	}


	public override void WeaponManagerAction (GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		if (tank != null) {
			TankWeaponScript theScript = tank.GetComponent<TankWeaponScript>();
			if(theScript != null) {
				theScript.WeaponAction(iTouchedGO, iBeganPos, iEndedPos, iTouchType);
			}
		} else {
			// With no tank, the touch only re-creates it and is not forwarded.
			InitWeaponManager(weaponID);
		}
		
	}
}
