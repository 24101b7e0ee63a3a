/*
 * Fires a pair of mirrored guns that follow a held touch. On each move event, when the fire timers
 * allow, gun1 shoots at the touch point, and half an auto-fire cooldown later gun2 shoots along
 * its own facing. Shots draw down one shared ammo count. When it runs out, ReloadGun refills it,
 * blocks firing for the reload time and plays a staggered clip ejection from both guns. Each shot
 * also starts a recoil of both guns in the same order, a muzzle effect and a popped shell. The
 * manager is shifted with the camera each frame so the guns keep their place on screen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// Specialized for Gun weapon
public class MirroredGunWeaponManager : WeaponManager 
{
	// Mandatory
	public GameObject gun1;
	public GameObject gun2;
	public GameObject gun1Clip;
	public GameObject gun2Clip;
	public Transform gun1Muzzle;
	public Transform gun2Muzzle;
	public AudioClip reloadSound;
	protected float ammoReloadTimer;
	
	/// <summary>
	/// Indexed by weapon level, like the other two-element arrays here; ammoCount is the number of
	/// shots per clip, and each shot fires one bullet from each gun.
	/// </summary>
	public int[] ammoCount = new int[]{0, 0};
	public float[] reloadTime = new float[]{0f, 0f};
	/// <summary>
	/// Stays -1 until InitWeaponManager runs, so any action before that reloads first.
	/// </summary>
	protected int ammoRemain = -1;
	public float clipEjectForce = 100.0f;
	public float clipDestroyTime = 10.0f;
	public GameObject[] shotPSOnBulletCreationPrefab = new GameObject[]{null, null};
	public float[] accuracyAngle = new float[]{0f, 0f};
	public GameObject bulletShellPrefab;
	public Transform bulletPop1;
	public Transform bulletPop2;
	public float bulletShellPopForce = 200f;
	public bool popBulletShellsInfrontOfGun; // so the bullets settle on boss
	/// <summary>
	/// Set by ReloadGun and cleared at the start of every action.
	/// </summary>
	private bool justReloaded;

	public override void InitWeaponManager(WeaponID iWeaponID)
	{
		base.InitWeaponManager(iWeaponID);
		ammoRemain = ammoCount[GetWeaponLevel()];
	}
	
	/// <summary>
	/// Camera position seen in the previous frame. It starts at zero, so the first Update shifts
	/// the manager by the camera's whole position.
	/// </summary>
	Vector3 lastCameraPos = Vector3.zero;
	
	protected override void Update()
	{
		base.Update();
		Vector3 diffPos = (PlayScene.instance.mainCamera.transform.position - lastCameraPos);
		lastCameraPos = PlayScene.instance.mainCamera.transform.position;
		transform.position += diffPos;
	}

	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		float coolDownClickTime = coolDownClick[GetWeaponLevel()];
		float coolDownAutoFireTime = coolDownAutoFire[GetWeaponLevel()];
		
		bool shoot = false;
		
		justReloaded = false;
		
		if(iTouchType == TouchType.OnBegan){
			// On touch start the guns are placed at the camera position offset by -BACKGROUND_Z
			// along z; a touch end parks them off screen.
			transform.position = Vector3.zero + Vector3.forward * -GHConst.BACKGROUND_Z + PlayScene.instance.mainCamera.transform.position;
		}else if(iTouchType == TouchType.OnEnded){
			transform.position = GHConst.POS_OFF_SCREEN;
		}else{
			Vector3 temp = transform.position;
			// The guns sit at minus half the touch y, so touching higher moves them lower.
			temp.y = -iEndedPos.y/2;
			transform.position = temp;
			rotateGuns(iEndedPos);
			// Only move or hold events fire, and only after initialAutoFireTimer runs out;
			// coolDownAutoFire then sets the gap to the next shot.
			if(initialAutoFireTimer <= 0 && coolDownTimer <= 0){
				shoot = true;
				coolDownTimer = coolDownAutoFireTime;
			}
		}
		
		// Checked on every touch type. An empty clip reloads and cancels this shot, and the reload
		// time then holds coolDownTimer. For example, with 6 rounds, six shots bring the count to
		// 0 and the next action reloads.
		if(ammoRemain <= 0){
			ReloadGun();
			shoot = false;
		}
		
		if(shoot){
			ammoRemain--;

			StartCoroutine(CreateWeapon(iTouchedGO, Vector3.zero, iEndedPos, launchForce, iTouchType));
			RecoilGuns();
		}
	}
	
	protected void RecoilGuns(){
		// MIN_SWIPE_SPEED serves here as the recoil duration.
		StartCoroutine(RecoilGunsHelper(MIN_SWIPE_SPEED));
	}
	
	protected IEnumerator RecoilGunsHelper(float time){
		float recoilAmount = 0.2f;
		// Each gun is pushed 0.2 units along its rotated down and then back, spending half the
		// time each way.
		GHTool.MoveBy(gun1, gun1.transform.rotation * (recoilAmount * Vector3.down), time/2);
		
		yield return new WaitForSeconds(time/2);
		
		GHTool.MoveBy(gun1, -(gun1.transform.rotation * (recoilAmount * Vector3.down)), time/2);

		yield return new WaitForSeconds(time/2);

		// The extra half auto-fire cooldown matches the delay between the two bullets in
		// CreateWeapon, so gun2 kicks after gun1 has finished.
		yield return new WaitForSeconds(coolDownAutoFire[GetWeaponLevel()]/2);

		GHTool.MoveBy(gun2, gun2.transform.rotation * (recoilAmount * Vector3.down), time/2);

		yield return new WaitForSeconds(time/2);
		
		GHTool.MoveBy(gun2, -(gun2.transform.rotation * (recoilAmount * Vector3.down)), time/2);
		
		yield return new WaitForSeconds(time/2);

	}
	
	public GameObject PopBulletShell(Transform launchTrans)
	{
		if(bulletShellPrefab == null)
          	return null;
		
		// The launch direction comes from the pop point's z angle. Multiplying by lossyScale.x
		// reverses it for a flipped pop point, and each axis gets up to 0.2 of random jitter.
		float angle = launchTrans.rotation.eulerAngles.z;
		float angleToRads = (angle * Mathf.PI) / 180;
		float x = Mathf.Cos(angleToRads) * launchTrans.lossyScale.x + UnityEngine.Random.Range(-0.2f, 0.2f);
		float y = Mathf.Sin(angleToRads) * launchTrans.lossyScale.x + UnityEngine.Random.Range(-0.2f, 0.2f);
		
		Vector3 aimv3 = new Vector3(x, y, 0);
		Vector3 pos = launchTrans.position;
		
		// change z based on bullet arc
		if(popBulletShellsInfrontOfGun){
			// Shells are placed 0.1 in front of or behind the background depth.
			pos.z = -GHConst.BACKGROUND_Z - 0.10f;
		}else{
			pos.z = -GHConst.BACKGROUND_Z + 0.10f;
		}
		GameObject newShellGO = WeaponManagerHandler.InstantiateWeapon(bulletShellPrefab, false);
		newShellGO.transform.position = pos;
		newShellGO.transform.Rotate(0, 0, angle);
		// Scaling by mass makes the pop speed the same for any shell weight.
		newShellGO.rigidbody.AddForce(aimv3 * bulletShellPopForce * newShellGO.rigidbody.mass);
		newShellGO.transform.parent = theTransform;
		// move the shell down to make it fall (along with the gun, as it's childed)
		newShellGO.rigidbody.AddRelativeForce(new Vector3(0, -2, 0) * Mathf.Abs(bulletShellPopForce));
		// Detached again so the shell moves freely afterwards.
		newShellGO.transform.parent = null;
		return newShellGO;
	}
	
	protected virtual void ReloadGun()
	{
		justReloaded = true;
		ammoRemain = ammoCount[GetWeaponLevel()];
		// Firing is held for the full reload time, while the clip animation is given half of it.
		coolDownTimer = reloadTime[GetWeaponLevel()];
		StartCoroutine(WaitAndPlayReloadSound(reloadTime[GetWeaponLevel()]/2));
	}
	
	// shell ejection	
	protected IEnumerator WaitAndPlayReloadSound(float waitSeconds){
		#region Gun1

		// The clip is cloned so the copy can fall away while the real clip hides off screen; the
		// real clip returns to its old local position at the end.
		GameObject oldClip1 = Instantiate(gun1Clip) as GameObject;
		Transform clipT1 = gun1Clip.transform;
		Transform oldClipT1 = oldClip1.transform;
		Vector3 originalPos1 = clipT1.localPosition;
		clipT1.position = GHConst.POS_OFF_SCREEN;

		oldClipT1.parent = gun1.transform;
		oldClipT1.localScale = clipT1.localScale; 
		oldClipT1.localPosition = originalPos1;
		oldClipT1.rotation = clipT1.rotation;

		yield return new WaitForSeconds(waitSeconds*0.2f);

		// After 20% of waitSeconds the copy gets physics limited to the 2D plane and a timed
		// destroy. For example, reloadTime 2 gives waitSeconds 1, so the copy drops at 0.2 s.
		oldClip1.AddComponent<Rigidbody>();
		oldClip1.AddComponent<BoxCollider>();
		oldClip1.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		destroyThisTimed script = oldClip1.AddComponent<destroyThisTimed>();
		script.destroyTime = clipDestroyTime;
		
		oldClipT1.parent = null;
		
		float angle1 = gun1.transform.rotation.eulerAngles.z * Mathf.PI / 180.0f;
		float x1 = Mathf.Cos(angle1) * gun1.transform.localScale.x + UnityEngine.Random.Range(-0.2f, 0.2f);
		float y1 = Mathf.Sin(angle1) * gun1.transform.localScale.x + UnityEngine.Random.Range(-0.2f, 0.2f);
		
		Vector3 aimVector1 = new Vector3(x1, y1, 0);

       	// Pushed opposite to the gun's facing, with random spread.
       	oldClip1.rigidbody.AddForce(aimVector1 * -clipEjectForce);        
		
		#endregion
		
		// Gun2's clip follows half an auto-fire cooldown later, matching the stagger of the shots
		// and the recoil.
		yield return new WaitForSeconds(coolDownAutoFire[GetWeaponLevel()]/2);
		
		#region Gun2
		
		GameObject oldClip2 = Instantiate(gun2Clip) as GameObject;
		Transform clipT2 = gun2Clip.transform;
		Transform oldClipT2 = oldClip2.transform;
		Vector3 originalPos2 = clipT2.localPosition;
		clipT2.position = GHConst.POS_OFF_SCREEN;
		
		oldClipT2.parent = gun2.transform;
		oldClipT2.localScale = clipT2.localScale; 
		oldClipT2.localPosition = originalPos2;
		oldClipT2.rotation = clipT2.rotation;
		// The first reload sound plays here, at gun1's position.
		GHTool.PlaySound(reloadSound, gun1.transform.position);
		
		yield return new WaitForSeconds(waitSeconds*0.2f);
		
		oldClip2.AddComponent<Rigidbody>();
		oldClip2.AddComponent<BoxCollider>();
		oldClip2.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		destroyThisTimed script2 = oldClip2.AddComponent<destroyThisTimed>();
		script2.destroyTime = clipDestroyTime;
		
		oldClipT2.parent = null;

		float angle2 = gun2.transform.rotation.eulerAngles.z * Mathf.PI / 180.0f;
		float x2 = Mathf.Cos(angle2) * gun2.transform.localScale.x + UnityEngine.Random.Range(-0.2f, 0.2f);
		float y2 = Mathf.Sin(angle2) * gun2.transform.localScale.x + UnityEngine.Random.Range(-0.2f, 0.2f);
		
		Vector3 aimVector2 = new Vector3(x2, y2, 0);
		
       	oldClip2.rigidbody.AddForce(aimVector2 * -clipEjectForce);        
    
		#endregion
		
		yield return new WaitForSeconds(waitSeconds*0.5f);
		
		// Both clips return after a further half of waitSeconds, so the sequence lasts 0.9 of
		// waitSeconds plus half a cooldown.
		clipT1.localPosition = originalPos1;
		clipT2.localPosition = originalPos2;
		GHTool.PlaySound(reloadSound, gun2.transform.position);
	}
	
	protected IEnumerator CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{
		WeaponScript weapon = null;
		
		int weaponLevelInInt = GetWeaponLevel();
		
		GameObject weaponGO = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
		if(weaponGO != null){
			weapon = weaponGO.GetComponent<WeaponScript>();
			weapon.InitWeaponScript(iTouchedGO, gun1Muzzle.position, (WeaponLevel)GetWeaponLevel());
			
			// Gun1 aims from its muzzle at the touch point, flattened to the xy plane.
			Vector3 launchVector = iEndedPos - gun1Muzzle.position;
			launchVector.z = 0f;
			if(accuracyAngle[weaponLevelInInt] == 0f){
				LaunchWeapon(weapon, launchVector,iLaunchForce, tapToAutoAim);				
			}else{
				// The spread is a random turn about z of up to half accuracyAngle each way; for
				// example, 10 gives ±5 degrees.
				float randomRotation = UnityEngine.Random.Range(-accuracyAngle[weaponLevelInInt] * 0.5f, accuracyAngle[weaponLevelInInt] * 0.5f);
				launchVector = (Quaternion.Euler(0f, 0f, randomRotation)) * launchVector;
				LaunchWeapon(weapon, launchVector,iLaunchForce, tapToAutoAim);
			}

			// CREATE SHOTPS
			GameObject shotPSPrefab = null;
			shotPSPrefab = shotPSOnBulletCreationPrefab[weaponLevelInInt];
			if(shotPSPrefab != null){
				Vector3 animationPos = gun1Muzzle.position;
				// The muzzle effect sits at a fixed depth of -0.7 and keeps only the z parts of
				// the muzzle rotation.
				animationPos.z = -0.7f;
				Quaternion rotation = gun1Muzzle.rotation;
				rotation.x = 0f;
				rotation.y = 0f;
				PlayScene.instance.InstantiateManagedGO(shotPSPrefab, animationPos, rotation);
			}
			
			if(bulletShellPrefab != null && bulletPop1 != null){
				PopBulletShell(bulletPop1);
			}
		}

		// Gun2 fires half an auto-fire cooldown after gun1.
		yield return new WaitForSeconds(coolDownAutoFire[weaponLevelInInt] / 2f);
		
		weaponGO = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
		
		if(weaponGO != null){
			weapon = weaponGO.GetComponent<WeaponScript>();
			weapon.InitWeaponScript(iTouchedGO, gun2Muzzle.position, (WeaponLevel)GetWeaponLevel());
			
			// Adding and then subtracting the muzzle position leaves only gun2's rotated up, so
			// gun2 fires along its own facing, not at the touch point.
			Vector3 launchVector = (gun2Muzzle.position + (gun2.transform.rotation * Vector3.up)) - gun2Muzzle.position;
			launchVector.z = 0f;
			
			if(accuracyAngle[weaponLevelInInt] == 0f){
				LaunchWeapon(weapon, launchVector, iLaunchForce, tapToAutoAim);				
			}else{
				float randomRotation = UnityEngine.Random.Range(-accuracyAngle[weaponLevelInInt] * 0.5f, accuracyAngle[weaponLevelInInt] * 0.5f);

				launchVector = (Quaternion.Euler(0f, 0f, randomRotation)) * launchVector;
				LaunchWeapon(weapon, launchVector, iLaunchForce, tapToAutoAim);
			}
			
			// CREATE SHOTPS
			GameObject shotPSPrefab = null;
			shotPSPrefab = shotPSOnBulletCreationPrefab[weaponLevelInInt];
			if(shotPSPrefab != null){
				Vector3 animationPos = gun2Muzzle.position;
				animationPos.z = -0.7f;
				Quaternion rotation = gun2Muzzle.rotation;
				rotation.x = 0f;
				rotation.y = 0f;
				PlayScene.instance.InstantiateManagedGO(shotPSPrefab, animationPos, rotation);
			}

			if(bulletShellPrefab != null && bulletPop2 != null){
				PopBulletShell(bulletPop2);
			}
		}
	}
	
	protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim)
	{
		Vector3 finalLaunchVector = Vector3.zero;
			finalLaunchVector = iLaunchVector;
		// Acceleration mode ignores mass, so every bullet gets the same speed change in the
		// normalized launch direction.
		iWeaponScript.rigidbody.AddForce(finalLaunchVector.normalized * iLaunchForce, ForceMode.Acceleration);
		// Points the bullet along the launch direction and keeps only the z parts of the rotation.
		Quaternion quat = Quaternion.LookRotation(finalLaunchVector, new Vector3(0f, 0f, -1f));
		quat.x = 0f;
		quat.y = 0f;
		iWeaponScript.transform.rotation = quat;
	}

	protected virtual void rotateGuns(Vector3 lookAt){
		// gun1 looks along the direction from the touch point to itself and turns only about z.
		Vector3 diff = gun1.transform.position - lookAt;
		Quaternion quat = Quaternion.LookRotation(diff, new Vector3(0f, 0f, 1f));
			quat.x = 0f;
			quat.y = 0f;
			gun1.transform.rotation = quat;
			// Negating z gives gun2 the mirrored turn.
			quat.z = -quat.z;
			gun2.transform.rotation = quat;
	}
}
