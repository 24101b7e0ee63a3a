/*
 * Creates a weapon aimed at the bottom of the camera view, directly under the touch's x position.
 * It uses the same cap rule as the other managers, with a negative cap meaning unlimited, and
 * creates the weapon either through the handler or with a plain Instantiate. LaunchWeapon is
 * overridden as empty, so after InitWeaponScript the manager applies no launch of its own.
 */
using UnityEngine;

public class ChristmasTreeWeaponManagerScript : WeaponManager
{	
	public float torqueMultiplier = 0.1f;
	public float santaSlowdown = 1.5f;
		
	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{
		WeaponScript tWeaponScript = null;
		
		int tWeaponLevel = GetWeaponLevel();
		
		bool tCreateWeapon = false;
		if (currentWeaponCount < maximumCount[tWeaponLevel] || maximumCount[tWeaponLevel] < 0 || maxCountPreventsCreation == false)
		{
			tCreateWeapon = true;
		}
			
		// Removal is requested only when a positive cap is reached but not enforced.
		if (tCreateWeapon == true && maximumCount[tWeaponLevel] > 0 && currentWeaponCount >= maximumCount[tWeaponLevel] && maxCountPreventsCreation == false && weaponPrefab.GetComponent<WeaponScript>() != null)
		{
			WeaponManagerHandler.RemoveWeaponGO(weaponID, weaponPrefab.GetComponent<WeaponScript>().destroyTime);
		}
		
		if (tCreateWeapon == true)
		{	
			GameObject tWeapon = null;
			
			// Only registered weapons go through WeaponManagerHandler.
			if (registerWeapon == true)
			{
				tWeapon = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
			}
			else
			{
				tWeapon = Instantiate(weaponPrefab) as GameObject;
			}
			
			if (tWeapon != null)
			{
				tWeaponScript = tWeapon.GetComponent<WeaponScript>();
				tWeaponScript.destroyWeaponDelegate += DestroyWeaponHandler;
				currentWeaponCount++;
				
				Vector3 tTempPos = Vector3.zero;
				Vector3 tTargetPos = Vector3.zero;
					
				// orthographicSize is half the view height; its negative is used as y. For
				// example, a size of 5 and a touch x of 2 give a target of (2, -5, 0).
				float tv3Height = PlayScene.instance.mainCamera.orthographicSize;
				Vector3 tv3Direction = new Vector3(iEndedPos.x, -tv3Height, 0);
				
				tTempPos = Vector3.zero;
				tTargetPos = tv3Direction;

				tWeaponScript.InitWeaponScript(tTargetPos, GetWeaponLevel());
				// The launchForce field is passed instead of iLaunchForce, and the empty
				// LaunchWeapon override uses neither.
				LaunchWeapon(tWeaponScript, tTempPos, launchForce, tapToAutoAim);
			}
		}
			
		return tWeaponScript;
	}
	
	/// <summary>
	/// Left empty with no base call, so the base launch never runs for this manager.
	/// </summary>
	protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim)
	{
		
	}
}
