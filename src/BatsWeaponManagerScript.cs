/*
 * Summons a wave of bats from just outside the screen edges instead of launching one from the
 * touch. CreateWeapon acts only while currentWeaponCount is below 1. It spawns one bat above the
 * top centre and starts WaitAndLaunch, which spawns the rest at fixed intervals. Both use the
 * shared startPosition field, which each step mutates in place. LaunchWeapon is empty, so this
 * manager gives no bat a launch impulse.
 */
using WeaponManagerJSON;
using UnityEngine;
using System.Collections;

public class BatsWeaponManagerScript : WeaponManager {
	public AudioClip creationSound;
	
	protected float startingYPos;
	protected float startingXPos;
	protected Vector3 startPosition;
	
	/// <summary>
	/// This is empty on purpose in effect: bats are placed at spawn points and get no impulse from
	/// the manager.
	/// </summary>
	protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim) {
	}
	
	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType) {
		WeaponScript weaponScript = null;
		
		if (currentWeaponCount < 1) {

			// The coroutine runs only up to its first wait here. The spawn-position fields
			// assigned below are therefore set before it first reads them.
			StartCoroutine(WaitAndLaunch(iTouchedGO, iEndedPos, iEndedPos, iLaunchForce, iTouchType));

			// For example, orthographicSize 5 gives startingYPos 6, which is 20% beyond the top
			// edge. With aspect 1.5, startingXPos is 9, which is 1.2 times the half-width of 7.5.
			startingYPos = PlayScene.instance.mainCamera.orthographicSize * 1.2f;
			
			startingXPos = startingYPos * PlayScene.instance.mainCamera.aspect;

			startPosition = new Vector3(0, startingYPos, 0);

			weaponScript = base.CreateWeapon(iTouchedGO, startPosition, startPosition, iLaunchForce, iTouchType);
			
			if (weaponScript != null) {
				GHTool.PlaySound(creationSound);
			}
		}
		
		return weaponScript;
	}

	protected IEnumerator WaitAndLaunch(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{
		// Level 0 adds four bats 0.5 s apart: top-left, top-right, bottom-left, bottom-right.
		// Other levels add six, 0.4 s apart, including middle-left and middle-right.
		if(GetWeaponLevel() == 0)
		{
			yield return new WaitForSeconds(0.5f);
			
			startPosition.x = - startingXPos;

			// base.CreateWeapon is called directly, so these spawns skip this class's count check
			// and creation sound.
			base.CreateWeapon(iTouchedGO, startPosition, startPosition, iLaunchForce, iTouchType);

			yield return new WaitForSeconds(0.5f);

			startPosition.x = startingXPos;
			
			base.CreateWeapon(iTouchedGO, startPosition, startPosition, iLaunchForce, iTouchType);

			yield return new WaitForSeconds(0.5f);

			startPosition.x = -startingXPos;

			// From here on, y stays below the bottom edge until it is set again.
			startPosition.y = -startingYPos;
			
			base.CreateWeapon(iTouchedGO, startPosition, startPosition, iLaunchForce, iTouchType);

			yield return new WaitForSeconds(0.5f);

			startPosition.x = startingXPos;
			
			base.CreateWeapon(iTouchedGO, startPosition, startPosition, iLaunchForce, iTouchType);
		}
		else
		{
			yield return new WaitForSeconds(0.4f);
			
			startPosition.x = -startingXPos;

			base.CreateWeapon(iTouchedGO, startPosition, startPosition, iLaunchForce, iTouchType);

			yield return new WaitForSeconds(0.4f);
			
			startPosition.x = startingXPos;

			base.CreateWeapon(iTouchedGO, startPosition, startPosition, iLaunchForce, iTouchType);

			yield return new WaitForSeconds(0.4f);
			
			startPosition.x = -startingXPos;

			startPosition.y = -startingYPos;

			base.CreateWeapon(iTouchedGO, startPosition, startPosition, iLaunchForce, iTouchType);

			yield return new WaitForSeconds(0.4f);

			startPosition.x = startingXPos;
			
			base.CreateWeapon(iTouchedGO, startPosition, startPosition, iLaunchForce, iTouchType);

			yield return new WaitForSeconds(0.4f);
			
			startPosition.x = -startingXPos;

			// y is reset to 0 for the two side-centre spawns.
			startPosition.y = 0;

			base.CreateWeapon(iTouchedGO, startPosition, startPosition, iLaunchForce, iTouchType);

			yield return new WaitForSeconds(0.4f);

			startPosition.x = startingXPos;
			
			base.CreateWeapon(iTouchedGO, startPosition, startPosition, iLaunchForce, iTouchType);
		}
	}
}
