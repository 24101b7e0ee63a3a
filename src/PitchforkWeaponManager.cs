/*
 * Keeps up to three pitchforks alive, one per slot p1, p2 and p3, with each slot built from its
 * own prefab. CreateWeapon fills the first free slot that the level's maximumCount allows. When
 * the count is already at the cap, it first retires an old weapon, then initialises and launches
 * the new one.
 */
using UnityEngine;

public class PitchforkWeaponManager : WeaponManager
{
	public GameObject pitchfork2Prefab;
	public GameObject pitchfork3Prefab;

	private GameObject p1;
	private GameObject p2;
	private GameObject p3;

	// Create weapon game object
	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{
		WeaponScript newWeapon = null;
		int level = GetWeaponLevel();

		bool p1IsNULL = (p1 == null);
		// A slot only counts as free when every earlier slot is filled and the level allows that
		// many. With maximumCount[level] of 2 and p1 and p2 alive, p3 stays unavailable and the
		// method returns null.
		bool p2IsNULL = (!p1IsNULL && p2 == null && !(maximumCount[level] < 2));
		bool p3IsNULL = (!p1IsNULL && !p2IsNULL && p3 == null && !(maximumCount[level] < 3));
		bool hasBlank = false;
		if (p1IsNULL || p2IsNULL || p3IsNULL)
		{
			hasBlank = true;
		}

		// No more pitchfork is allowed for the current setting - remove the old pitchfork
		if (hasBlank && currentWeaponCount >= maximumCount[level] && !maxCountPreventsCreation && weaponPrefab.GetComponent<WeaponScript>() != null )
		{
			// Removal goes through the handler using the prefab's destroyTime, and the count drops
			// now so the increment below keeps it at the cap.
			WeaponManagerHandler.RemoveWeaponGO(weaponID, weaponPrefab.GetComponent<WeaponScript>().destroyTime);
			currentWeaponCount--;
		}

		if (hasBlank)
		{
			GameObject newGO = null;
			if (p1IsNULL)
			{
				newGO = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
				p1 = newGO;
			}
			else if (p2IsNULL)
			{
				newGO = WeaponManagerHandler.InstantiateWeapon(pitchfork2Prefab);
				p2 = newGO;
			}
			else if (p3IsNULL)
			{
				newGO = WeaponManagerHandler.InstantiateWeapon(pitchfork3Prefab);
				p3 = newGO;
			}
			if (newGO != null)
			{
				newWeapon = newGO.GetComponent<WeaponScript>();
                newWeapon.destroyWeaponDelegate += DestroyWeaponHandler;
				currentWeaponCount++;

				Vector3 endPos = iEndedPos;
				newWeapon.InitWeaponScript(iTouchedGO, endPos, (WeaponLevel) GetWeaponLevel());
				LaunchWeapon(newWeapon, iEndedPos - iBeganPos, iLaunchForce, tapToAutoAim);
			}
		}
        return newWeapon;
	}
}
