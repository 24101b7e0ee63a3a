/*
 * Turns touch input into fireball clusters. A touch start creates one cluster and sets it
 * charging, and the touch end stops charging so the cluster fires. holding keeps a second OnBegan
 * from creating another cluster before the touch ends. currentObj remembers the latest cluster so
 * its charge can be switched off later. CreateWeapon applies the count limit: below maximumCount
 * it creates a weapon. At the cap it refuses, unless maxCountPreventsCreation is false; then it
 * asks WeaponManagerHandler to remove one and creates anyway.
 */
using UnityEngine;

public class FireballWeaponManager : WeaponManager {

	//------------------------------------------------------------
	// inspector variables;
	//------------------------------------------------------------
	public GameObject clusterObj;//fireball cluster;
	
	
	//------------------------------------------------------------
	// protected variables
	//------------------------------------------------------------
	protected GameObject currentObj;
	protected bool holding = false;
	
	
	//------------------------------------------------------------
	// overridden functions;
	//------------------------------------------------------------
	public override void WeaponManagerAction (GameObject iTouchedGO,
											Vector3 iBeganPos,
											Vector3 iEndedPos,
											TouchType iTouchType) {
		
		if(iTouchType == TouchType.OnBegan && !holding) {
			holding = true;
			CreateWeapon(iTouchedGO, iBeganPos, iEndedPos, 0, iTouchType);
			if (currentObj != null && currentObj.GetComponent<FireballCluster>() != null) {
				currentObj.GetComponent<FireballCluster>().setCharge(true);
			}
		}else if(iTouchType == TouchType.OnEnded) {
			holding = false;
			if (currentObj != null && currentObj.GetComponent<FireballCluster>() != null) {
				currentObj.GetComponent<FireballCluster>().setCharge(false);
			}
			// At the cap the reference is dropped, so a later OnEnded cannot change this cluster's
			// charge.
			if(currentWeaponCount == maximumCount[this.GetWeaponLevel()]) {
				currentObj = null;
			}
		}
	}
	
	protected override WeaponScript CreateWeapon (GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType) {
		
		WeaponScript returnWeaponScript = null;
		int weaponLevelInInt = GetWeaponLevel();
		
		// check current count;
		bool canCreateWeapon = false;
		// With count 2, maximum 2 and maxCountPreventsCreation false, creation is still allowed,
		// and the block below first removes one weapon and lowers the count to 1.
		if((currentWeaponCount < maximumCount[weaponLevelInInt]) || (maxCountPreventsCreation == false))
			canCreateWeapon = true;
		
		if(canCreateWeapon == true && 
			currentWeaponCount >= maximumCount[weaponLevelInInt] && 
			maxCountPreventsCreation == false && 
			weaponPrefab.GetComponent<WeaponScript>() != null) {
			
			WeaponManagerHandler.RemoveWeaponGO(weaponID, weaponPrefab.GetComponent<WeaponScript>().destroyTime);
			currentWeaponCount--;
		}
		
		if(canCreateWeapon) {
		
			GameObject currentWeapon = null;
			// weaponPrefab is used only on the registered path through WeaponManagerHandler; the
			// other path instantiates clusterObj directly.
			if(registerWeapon == true) {
				currentWeapon = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
			
			}
			else {//instantiate a quick cluster for nonregistered weaponpool;
				currentWeapon = Instantiate(clusterObj) as GameObject;
			}
			
			if(currentWeapon != null) {
				currentObj = currentWeapon;//this is the cluster obj;
				returnWeaponScript = currentWeapon.GetComponent<WeaponScript>();
				// Subscribing DestroyWeaponHandler lets this manager hear when the cluster
				// destroys itself.
				returnWeaponScript.destroyWeaponDelegate += new WeaponScript.DestroyWeaponDelegate(DestroyWeaponHandler);
				currentWeaponCount++;
				
				Vector3 newEndPos = iEndedPos;
				
				returnWeaponScript.InitWeaponScript(iTouchedGO, newEndPos, (WeaponLevel) GetWeaponLevel());
			}
		}
		
		return returnWeaponScript;
	}
}
