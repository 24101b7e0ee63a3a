/*
 * Spawns a chalk brush weapon at the muzzle when a touch is allowed to fire, then launches it by
 * tweening it toward the touch end point with a random spin. Each shot also drops the manager
 * itself 0.5 below its starting spot and tweens it back over shotCoolDown seconds. Start works out
 * that lowered spot once, and LaunchWeapon reuses it on every shot.
 */
using UnityEngine;

public class ChalkBrushWeaponManager : FPSWeaponManager
{
	/// <summary>
	/// Set in Start to the initial position lowered by 0.5 on y; LaunchWeapon jumps the manager
	/// here before tweening it home.
	/// </summary>
	protected Vector3 offScreenPos;
	
	public float forceMulti = 10;
	public float torqueMulti = 10;
	public float shotCoolDown = 0.5f;
	
	protected override void Start()
	{
		offScreenPos = GetInitialPosition();
		offScreenPos.y -= 0.5f;
		base.Start();
	}
		
	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{
		WeaponScript tWeaponScript = null;
		
		int tWeaponLevel = GetWeaponLevel();
		
		bool tCreateWeapon = false;
		// Creation is allowed while under the cap for the current level, or at any count when the
		// cap is not enforced.
		if (currentWeaponCount < maximumCount[tWeaponLevel] || maxCountPreventsCreation == false)
		{
			tCreateWeapon = true;
		}
		
		// A touch that is moving across an object does not fire.
		if (tCreateWeapon == true && iTouchedGO != null && iTouchType == TouchType.OnMoved)
		{
			tCreateWeapon = false;
		}
			
		// Cap reached but not enforced: the handler is asked to remove a weapon of this ID, using
		// the prefab's destroyTime.
		if (tCreateWeapon == true && currentWeaponCount >= maximumCount[tWeaponLevel] && maxCountPreventsCreation == false && weaponPrefab.GetComponent<WeaponScript>() != null)
		{
			WeaponManagerHandler.RemoveWeaponGO(weaponID, weaponPrefab.GetComponent<WeaponScript>().destroyTime);
		}
		
		if (tCreateWeapon == true)
		{	
			GameObject tWeapon = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
			
			if (tWeapon != null)
			{
				tWeaponScript = tWeapon.GetComponent<WeaponScript>();
				tWeaponScript.destroyWeaponDelegate += DestroyWeaponHandler;
				// Paired with the destroyWeaponDelegate subscription above, so the count is
				// handled by DestroyWeaponHandler.
				currentWeaponCount++;
				
				Vector3 tTempPos = muzzleTransform.position;
					
				tWeaponScript.InitWeaponScript(iTouchedGO, tTempPos, (WeaponLevel)GetWeaponLevel());
				// The touch end point is passed as the launch vector, and LaunchWeapon treats it
				// as a target position, not a direction.
				LaunchWeapon(tWeaponScript, iEndedPos, iLaunchForce, tapToAutoAim);
			}
		}
			
		return tWeaponScript;
	}
	
	protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim)
	{
		Vector3 pos = iLaunchVector;
		pos.z = -0.54f;
		
		GHTool.MoveTo(iWeaponScript.gameObject, pos, 0.5f);
		
		// Each axis is in [-1, 1] before scaling, so with torqueMulti 10 each torque component is
		// between -10 and 10.
		Vector3 tRandomTorque = new Vector3((Random.value * 2 - 1), (Random.value * 2 - 1), (Random.value * 2 - 1));
		iWeaponScript.rigidbody.AddTorque(tRandomTorque * torqueMulti);
		
		// Snap down first, then tween back to the start over shotCoolDown (0.5 s by default).
		transform.position = offScreenPos;
		GHTool.MoveTo(gameObject, GetInitialPosition(), shotCoolDown);
		
	}
		
	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		base.WeaponManagerAction(iTouchedGO, iBeganPos, iEndedPos, iTouchType);
	}
}
