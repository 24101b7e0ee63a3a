/*
 * Fires a burst of up to three homing missiles per press, limited by how many the level's cap
 * still allows. When the cap is reached and does not block creation, one existing missile is
 * removed and a single new one is fired. Each missile is pushed relative to a random point on the
 * line from the boss's body to its head and turned to face its launch direction within the screen
 * plane.
 */
#define USE_GC_BOUNDS

using System;
using UnityEngine;

public class HomingMissileWeaponManager : WeaponManager {
	
	protected override WeaponScript CreateWeapon (GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{		
		WeaponScript lastWeaponScript = null;
		
		int level = GetWeaponLevel();
		
		int numToFire = 0;
		bool allowToFire = false;
		
		if (this.currentWeaponCount < this.maximumCount[level] || !maxCountPreventsCreation)
		{
			allowToFire = true;
		}
		
		// For example a cap of 5 with 3 alive gives 2, and a cap of 5 with 0 alive gives 5, cut to
		// 3.
		numToFire = this.maximumCount[level] - this.currentWeaponCount;
		if (numToFire > 3) numToFire = 3; //max press limit is 3 for all missiles.
		
		// At the cap, when the cap does not block creation, an existing missile is removed to make
		// room for one new missile.
		if (allowToFire && currentWeaponCount >= maximumCount[level] && !maxCountPreventsCreation && weaponPrefab.GetComponent<WeaponScript>() != null)
		{
			WeaponManagerHandler.RemoveWeaponGO(weaponID, weaponPrefab.GetComponent<WeaponScript>().destroyTime);
			currentWeaponCount--;
			numToFire = 1;
		}
		
		if (allowToFire)
		{
			for (int i = 0 ; i < numToFire ; i++)
			{
				GameObject newObject = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
				
				if (newObject != null)
				{
					lastWeaponScript = newObject.GetComponent<WeaponScript>();
					
					lastWeaponScript.destroyWeaponDelegate += DestroyWeaponHandler;
					this.currentWeaponCount++;
					
					Vector3 offset = iEndedPos;
					
					// The i - 1 offset spreads a full burst at -0.2, 0 and +0.2 in x around the
					// touch end; a lone missile sits at -0.2.
					lastWeaponScript.InitWeaponScript(iTouchedGO, offset + Vector3.right*0.2f*(i-1), (WeaponLevel)GetWeaponLevel()); //Position it first, then call LaunchWeapon
					
					// The launch vector also gets a sideways shift of i - 1 units per missile,
					// which fans the burst out.
					LaunchWeapon(lastWeaponScript, iBeganPos-iEndedPos + Vector3.right*(i-1), iLaunchForce, tapToAutoAim);
				}
			}
		}
		
		return lastWeaponScript;
	}
	
	protected override void LaunchWeapon (WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim)
	{
		Vector3 launchVector = Vector3.zero;
		BossScript boss = PlayScene.instance.GetBoss();

		// Random.value from 0 to 1 picks a point between the body (0) and the head (1).
		Vector3 target = (boss.head.transform.position - boss.body.transform.position)*UnityEngine.Random.value + boss.body.transform.position;
		Vector3 position = iWeaponScript.transform.position;
		// The force is the unit vector of (missile - target + swipe vector) times iLaunchForce,
		// applied as an acceleration.
		launchVector = position - target + iLaunchVector;
		iWeaponScript.rigidbody.AddForce(launchVector.normalized * iLaunchForce, ForceMode.Acceleration);
		
		// Only the z and w parts of the look rotation are kept, so the missile turns only about
		// the screen's z axis.
		Quaternion rotationTo = Quaternion.LookRotation(launchVector, new Vector3(0.0f, 0.0f, -1.0f));
		rotationTo.x = 0;
		rotationTo.y = 0;
		iWeaponScript.transform.rotation = rotationTo;
	}
	
}
