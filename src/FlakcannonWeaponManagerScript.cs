/*
 * Shotgun-style gun manager that spawns bulletsPerShot bullets spread across the muzzle on each
 * allowed shot, while spending one ammo per shot, not per bullet. OnBegan places the gun 0.3 units
 * from the touch toward the boss's head, aims it at the head and mirrors it when the head is to
 * its left. OnMoved re-aims and auto-fires once the initial and repeat cooldowns have run out.
 * OnEnded fires a manual shot if that is allowed, then parks the gun off screen. An empty magazine
 * turns any shot into a reload.
 */
using UnityEngine;

public class FlakcannonWeaponManagerScript : GunWeaponManager {
	
	public int[] bulletsPerShot = new int[2];
	public float muzzleSpread = 0.05f;
	
	public override void WeaponManagerAction (GameObject iTouchedGO,
											Vector3 iBeganPos,
											Vector3 iEndedPos,
											TouchType iTouchType)
	{
		
		float cd = coolDownClick[GetWeaponLevel()];
		float aulFireCD = coolDownAutoFire[GetWeaponLevel()];
		bool fire = false;
		justReloaded = false;
		
		if(boss == null){
			boss = PlayScene.instance.GetBoss();
		}
		
		if(iTouchType == TouchType.OnBegan)
		{
			weaponActive = true;
			kickStart = -1;
			Vector3 rotationDirection = Vector3.zero;
			if(boss!=null){
				rotationDirection = (boss.head.transform.position - iBeganPos).normalized;
			}
			Vector3 newPos = iBeganPos+rotationDirection*0.3f;
			
			if(isGunInFrontOfBoss){
				newPos.z = -0.54f;
			} else {
				newPos.z = -0.48f;
			}

			theTransform.position = newPos;

				if(boss != null) {
					this.RotateLauncher(this.theTransform.localPosition - boss.head.transform.position);
					flipScale = 1f;
					// flipScale also sets the sign of the trigger's rotation, so the trigger
					// swings the same way on a mirrored gun.
					if(boss.head.transform.position.x < theTransform.position.x) {//if target is in the opposite side;
						flipScale = -1f;
					}
					Vector3 s = theTransform.localScale;
					theTransform.localScale = new Vector3(flipScale * Mathf.Abs(s.x), s.y, s.z);
				}

			initialAutoFireTimer = coolDownInitialAutoFire;
		}
		else if(iTouchType == TouchType.OnMoved)
		{
			Vector3 dir = iEndedPos - theTransform.position;
			RotateLauncher(dir);
			
			if(initialAutoFireTimer <= 0 && coolDownTimer <= 0){
				fire = true;
				coolDownTimer = aulFireCD;
			}
		}
		else if(iTouchType == TouchType.OnEnded)
		{
			if(allowManualFiring)
			{
				if(coolDownTimer <= 0){
					fire = true;
					coolDownTimer = cd;
				}
			}
		}
		
		// An empty magazine cancels the shot chosen above and returns the trigger to rest.
		if(ammoRemain <= 0){
			ReloadGun ();
			fire = false;
			if(WeaponTrigger != null){
				if(TriggerRotated == true){
					WeaponTrigger.transform.Rotate(0,0, flipScale * Mathf.Abs(TriggerRotation));
					TriggerRotated = false;
				}
			}
		}
		
		if(fire){
			ammoRemain--;
			if(WeaponTrigger != null){
				if(TriggerRotated == false){
					WeaponTrigger.transform.Rotate(0,0, - flipScale * Mathf.Abs(TriggerRotation));
					TriggerRotated = true;
				}
			}
			
			int bullets = bulletsPerShot[GetWeaponLevel()];
			// Offsets start at -muzzleSpread and step by muzzleSpread/bullets; with spread 0.05
			// and 5 bullets they are -0.05, -0.04, -0.03, -0.02 and -0.01.
			Vector3 spreadPos = new Vector3(-muzzleSpread, 0, 0);
			for(int i = 0; i < bullets; i++){
				WeaponScript ret = CreateWeapon(iTouchedGO, theTransform.position, iEndedPos, launchForce, iTouchType, spreadPos);
				spreadPos.x = spreadPos.x + muzzleSpread/bullets;
				// If the pool returns nothing, the rest of the shot is skipped, including pump,
				// kick and shell, but the ammo has already been spent.
				if(ret == null){
					return;
				}
			}
			
			if(pumpDelay.Length > 0){
				DoPump(pumpDelay[GetWeaponLevel()]);
			}
			
			if(kickDist.Length > 0 && kickTime.Length > 0){
				DoKick(iEndedPos - theTransform.position);
			}
			
			if(bulletShellPrefab != null && bulletShellPopTransform != null){
				PopBulletShell(bulletShellPopTransform.position);
			}
		}
		
		if(iTouchType == TouchType.OnEnded)
		{
			theTransform.position = GHConst.POS_OFF_SCREEN;
			if(WeaponTrigger != null){
				if(TriggerRotated == true){
					WeaponTrigger.transform.Rotate(0,0, flipScale * Mathf.Abs(TriggerRotation));
					TriggerRotated = false;
				}
			}
			weaponActive = false;
		}
	}
	
	//this function is different from original because we need to modify so that the gun has offset, but bullets travel in direction of the gun.
	protected WeaponScript CreateWeapon (GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType, Vector3 offset)
	{
				
		WeaponScript returnWeaponScript = null;
		int weaponLevelInInt = GetWeaponLevel();
		
		GameObject currentWeapon = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
		
		
		
		if(currentWeapon != null) {
			returnWeaponScript = currentWeapon.GetComponent<WeaponScript>();
			// Only the muzzle's z angle is kept, so the offset turns within the screen plane along
			// the muzzle's local x axis whatever the barrel's tilt.
			Quaternion currentRotation = Quaternion.Euler(0, 0, muzzleTransform.rotation.eulerAngles.z);
			Vector3 rotatedOffset = currentRotation * offset;
			returnWeaponScript.InitWeaponScript(iTouchedGO, muzzleTransform.position + rotatedOffset, (WeaponLevel) GetWeaponLevel());
			
			// The direction runs from the end point to the gun position passed in as iBeganPos,
			// with z flattened so bullets stay in the play plane.
			Vector3 launchDirection = (iBeganPos -iEndedPos);
			launchDirection.z = 0;
			
			if(accuracyAngle[weaponLevelInInt] == 0) {
				LaunchWeapon(returnWeaponScript, launchDirection, iLaunchForce, tapToAutoAim);
			}
			else {
				// An accuracy angle of 10 gives a random turn between -5 and 5 degrees about z.
				float randomValue = Random.Range(-accuracyAngle[weaponLevelInInt]*0.5f, accuracyAngle[weaponLevelInInt]*0.5f);
				
				launchDirection = Quaternion.Euler(0, 0, randomValue) * launchDirection;
				LaunchWeapon(returnWeaponScript, launchDirection, iLaunchForce, tapToAutoAim);
			}

			GameObject PSgo = null;
			PSgo = shotPSOnBulletCreationPrefab[weaponLevelInInt];
			
			if(PSgo != null){
				Vector3 dir = muzzleTransform.position;
				// The creation effect is placed at the muzzle at a fixed depth of -0.7 and faces
				// the launch direction.
				dir.z = -0.7f;
				Quaternion targetRot = Quaternion.LookRotation(launchDirection, new Vector3(0,0,1));
				targetRot.x = 0;
				targetRot.y = 0;
				
				PlayScene.instance.InstantiateManagedGO(PSgo, dir, targetRot);
			}
		}//currentWeapon != null;
		
		return returnWeaponScript;
	}
}
