/*
 * Spawns giant Buddha weapons above the touch point. Each one passes through everything while it
 * falls and only collides normally after a short time.
 */
using UnityEngine;
using System.Collections;

public class GiantBuddhaWeaponManager : WeaponManager {
	
	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType) {
		WeaponScript weapon = null;
		var weaponLevelInInt = GetWeaponLevel();
		var creatable = false;
		// A new weapon is allowed when the count is under the level's cap, or always when the cap
		// does not block creation; in that second case, at the cap, the handler first removes a
		// weapon of this ID.
		if(currentWeaponCount < maximumCount[weaponLevelInInt] || !maxCountPreventsCreation) {
			creatable = true;
			
		}
		if(creatable && currentWeaponCount >= maximumCount[weaponLevelInInt] && !maxCountPreventsCreation && weaponPrefab.GetComponent<WeaponScript>() != null) {
			WeaponManagerHandler.RemoveWeaponGO(weaponID, weaponPrefab.GetComponent<WeaponScript>().destroyTime);
			currentWeaponCount--;
		}
		if(creatable) {
			GameObject obj = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
			if(obj != null) {
				weapon = obj.GetComponent<WeaponScript>();
				weapon.destroyWeaponDelegate += DestroyWeaponHandler;
				currentWeaponCount ++;
				Vector3 fallenPos=iEndedPos;
				// Only x and z come from the touch; y is fixed at 2, so the weapon drops in from
				// above.
				fallenPos.y = 2f;
				
				weapon.InitWeaponScript(iTouchedGO, fallenPos, (WeaponLevel)GetWeaponLevel());
				StartCoroutine(dropIn(obj));
			}
		}
		
		return weapon;
	}
	
	IEnumerator dropIn(GameObject GO)
	{
		// Trigger mode for 0.6 s lets the falling weapon pass through colliders; on the Spaceship
		// stage it also starts with a downward speed of 4.
		GO.GetComponent<Collider>().isTrigger=true;
		if(PlayScene.instance.GetCurrentStageID() == StageID.Spaceship && GO.rigidbody != null)
		{
			GO.rigidbody.velocity = new Vector3(0,-4,0);
		}
		yield return new WaitForSeconds(0.6f);
		GO.GetComponent<Collider>().isTrigger=false;
	}

}
