/*
 * Creates and launches football weapons with added spin. A weapon is created when the count is
 * below the level's maximum, when that maximum is negative, or when the maximum does not block
 * creation. In that last case, reaching the limit first asks WeaponManagerHandler to remove an
 * existing weapon of this ID. The ball launches from iEndedPos with half the launch force.
 */
using UnityEngine;

public class FootBallWeaponManager : WeaponManager
{
	#region POOLED GAMEOBJECT

	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{
		WeaponScript resultingWeaponScript = null;
		int weaponLevel = GetWeaponLevel();

		bool canCreateMoreWeapons = false;
		
		if (currentWeaponCount < maximumCount[weaponLevel] || maximumCount[weaponLevel] < 0 || !maxCountPreventsCreation)
		{
			canCreateMoreWeapons = true;
		}

		if (canCreateMoreWeapons && maximumCount[weaponLevel] > 0 && currentWeaponCount >= maximumCount[weaponLevel] && !maxCountPreventsCreation
			&& weaponPrefab.GetComponent<WeaponScript>() != null)
		{
			WeaponManagerHandler.RemoveWeaponGO(weaponID, weaponPrefab.GetComponent<WeaponScript>().destroyTime);
		}

		if (canCreateMoreWeapons)
		{
			
			GameObject weaponGO = null;
			
			GameObject prefab = weaponPrefab;
			
			if (registerWeapon) {
				weaponGO = WeaponManagerHandler.InstantiateWeapon(prefab);
			}
			else {
				weaponGO = Instantiate(prefab) as GameObject;
			}
			
			if (weaponGO != null)
			{
				resultingWeaponScript = weaponGO.GetComponent<WeaponScript>();
				resultingWeaponScript.destroyWeaponDelegate += DestroyWeaponHandler;
				
				currentWeaponCount++;		
				
				//NOTE: iBeganPos always (0,0,0), so iEndedPos is set to weapon position as origin of launch so that weapon rotation will have good origin of rotation, same as AngryBird
				Vector3 pos = iEndedPos;
				
				resultingWeaponScript.InitWeaponScript(iTouchedGO, pos, (WeaponLevel)weaponLevel);
				// The launch direction is the drag vector from iBeganPos to iEndedPos.
				LaunchWeapon(resultingWeaponScript,iEndedPos - iBeganPos,iLaunchForce/2,tapToAutoAim);

				Vector3 torque = (iEndedPos - iBeganPos)*10;
				// Torque is the drag times 10. Example: a drag of (0.01,0,0) gives squared torque
				// 0.01, which is kept. Below 0.001, a random spin of up to 3 per axis replaces it.
				if(torque.sqrMagnitude < 0.001f) {
					Vector3 randomTorque = new Vector3(Random.Range(-3f, 3f), Random.Range(-3f, 3f), Random.Range(-3f, 3f));
					torque = randomTorque;
				}

				weaponGO.rigidbody.AddTorque(torque);
			}
		}
		return resultingWeaponScript;
	}
	
	#endregion
}
