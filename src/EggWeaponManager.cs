/*
 * Creates egg weapons on touch within the per-level count limit. In rated R it sometimes swaps in
 * a rotten or blood egg prefab before instantiating, initialising and launching the weapon.
 */
using UnityEngine;

public class EggWeaponManager : WeaponManager {
	public GameObject rottenEggPrefab;
	public GameObject bloodEggPrefab;
	public float[] chanceRottenEgg = new float[2] {0.05f, 0.1f};
	public float[] chanceBloodEgg = new float[2] {0.05f, 0.1f};

	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType) {
		WeaponScript aWeaponScript = null;
		int weaponLevel = GetWeaponLevel();
		bool isOkToInstantiate = false;
		// Creation is allowed under the limit, with a negative (unlimited) limit, or when the
		// limit does not block creation; in that last case an existing weapon is removed once a
		// positive limit is reached.
		if (currentWeaponCount < maximumCount[weaponLevel]
		    || maximumCount[weaponLevel] < 0
		    || !maxCountPreventsCreation) {
			isOkToInstantiate = true;
		}

		if (isOkToInstantiate 
		    && maximumCount[weaponLevel] > 0 
		    && currentWeaponCount >= maximumCount[weaponLevel] 
		    && !maxCountPreventsCreation 
		    && weaponPrefab.GetComponent<WeaponScript>() != null) {
			WeaponManagerHandler.RemoveWeaponGO(weaponID, weaponPrefab.GetComponent<WeaponScript>().destroyTime);
		}
		if (isOkToInstantiate) {
			GameObject weaponGO = null;
			GameObject theWeapon = weaponPrefab;

			// The blood egg is rolled only if the rotten roll fails, so at level 1 with both
			// chances 0.1 the blood egg's real odds are 0.9 * 0.1 = 0.09.
			if (GameModel.IsRatedR()) {
				if (rottenEggPrefab != null && Random.value < chanceRottenEgg[weaponLevel]) {
					theWeapon = rottenEggPrefab;
				} else if (bloodEggPrefab != null && Random.value < chanceBloodEgg[weaponLevel]) {
					theWeapon = bloodEggPrefab;
				}
			}
			if (registerWeapon) {
				weaponGO = WeaponManagerHandler.InstantiateWeapon(theWeapon);
			} else {
				weaponGO = Instantiate(theWeapon) as GameObject;
			}
			if (weaponGO != null) {
				aWeaponScript = weaponGO.GetComponent<WeaponScript>();
				aWeaponScript.destroyWeaponDelegate += DestroyWeaponHandler;
				currentWeaponCount += 1;
				Vector3 tempEndedPos = iEndedPos;
				aWeaponScript.InitWeaponScript(iTouchedGO, tempEndedPos, (WeaponLevel) weaponLevel);
				LaunchWeapon(aWeaponScript, iEndedPos - iBeganPos, iLaunchForce, tapToAutoAim);
			}
		}
		return aWeaponScript;
	}
}
