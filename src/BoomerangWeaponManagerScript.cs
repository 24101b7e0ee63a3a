/*
 * Throws boomerangs along a three-second linear path from the touch start through the weapon's
 * nodes and the boss's head, cycling sprite variants on each throw. CreateWeapon checks the
 * level's maximum count. It either refuses a throw or, when the cap does not block creation, asks
 * WeaponManagerHandler to remove one of this weapon's objects first. Each created weapon reports
 * its destruction through destroyWeaponDelegate.
 */
using System;
using UnityEngine;

public class BoomerangWeaponManagerScript : WeaponManager 
{
	private int currentImageCount = 0;
	
	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, 
		float iLaunchForce, TouchType iTouchType) {
		WeaponScript weaponScript = null;
		
		int level = this.GetWeaponLevel();
		
		bool canWeLaunch = false;
		// A throw is allowed when under the cap, or always when the cap does not prevent creation.
		if ((currentWeaponCount < maximumCount[level]) || !maxCountPreventsCreation) {
			canWeLaunch = true;
		}
		
		if (canWeLaunch && (currentWeaponCount >= maximumCount[level]) && (!maxCountPreventsCreation) && 
			(this.weaponPrefab.GetComponent<WeaponScript>() != null)) {
			WeaponManagerHandler.RemoveWeaponGO(this.weaponID, this.weaponPrefab.GetComponent<WeaponScript>().destroyTime);
			currentWeaponCount--;
		}
		
		if (canWeLaunch) {
			GameObject weaponGO = null;
			
			if (registerWeapon) {
				weaponGO = WeaponManagerHandler.InstantiateWeapon(this.weaponPrefab);
			} else {
				weaponGO = Instantiate(this.weaponPrefab) as GameObject;
			}
			
			if (weaponGO != null) {
				weaponScript = weaponGO.GetComponent<WeaponScript>();
				weaponScript.destroyWeaponDelegate += this.DestroyWeaponHandler;
				
				currentWeaponCount++;
				
				
				Vector3 endedPosFake = iEndedPos;
				weaponScript.InitWeaponScript(iTouchedGO, endedPosFake, (WeaponLevel)GetWeaponLevel());
				
				weaponGO.transform.position = iBeganPos;
				
				Vector3 position = PlayScene.instance.GetCurrentBoss().head.transform.position - weaponGO.transform.position;

				Quaternion newRotation = Quaternion.LookRotation(position, new Vector3(0,0,-1));
				newRotation.x = 0;
				newRotation.y = 0;
				
				weaponGO.transform.rotation = newRotation;
				
				Vector3[] iPath = new Vector3[]{Vector3.zero, Vector3.zero};
				// Sprite names run from Boomerang1 up to level + 2, then wrap; at level 0 throws
				// alternate Boomerang1 and Boomerang2.
				string imageName = "Boomerang" + (currentImageCount + 1);
				currentImageCount++;
				if (currentImageCount > this.GetWeaponLevel () + 1) {
					currentImageCount = 0;
				}
				GHTool.ChangeSprite(weaponGO, imageName);
				
				// The path's length comes from the named path. Index 0 becomes the touch start,
				// indexes from 1 take node positions, and indexes 2 and 6 are then set to the boss
				// head.
				iPath = GetPaths("BoomerangPath_1");
				
				GameObject[] iNodes = weaponGO.GetComponent<BoomerangWeaponScript>().nodes;
				iPath[0] = iBeganPos;
				
				for (int i = 0; i<iNodes.Length; i++) {
					iPath[i+1] = iNodes[i].gameObject.transform.position;
				}
				
				iPath[2] = PlayScene.instance.GetCurrentBoss().head.transform.position;
				iPath[6] = PlayScene.instance.GetCurrentBoss().head.transform.position;
				
				weaponGO.GetComponent<AutoRotateScript>().RotateFlag = true;
				iTween.MoveTo(weaponGO.gameObject, iTween.Hash("path", iPath, "time", 3f,"easetype", iTween.EaseType.linear));
				
				
			}
		
		}
		return weaponScript;
	}
	
	/// <summary>
	/// Looks the name up in lowercase and returns null when no such path exists.
	/// </summary>
	public Vector3[] GetPaths(string pathName) {
		pathName = pathName.ToLower();
	 	
		if (iTweenPath.paths.ContainsKey(pathName)) {
			return iTweenPath.GetPath(pathName);
		}
		
		return null;
	}
	
}
