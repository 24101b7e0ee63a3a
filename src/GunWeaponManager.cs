/*
 * Drives a touch-controlled gun from start of touch to its end. On touch begin the gun is placed
 * 0.3 units from the touch toward the boss's head, aimed, and mirrored according to its side of
 * the head. Drag shots fire automatically once the initial delay and cooldown have run out, while
 * release shots fire only when manual firing is allowed. Each shot spends ammo, spawns a
 * projectile with random spread, and starts pump and kick animations that Update then advances
 * frame by frame. Running out of ammo triggers a reload. flipScale, set on touch begin, steers
 * trigger rotation, shell ejection and clip ejection. kickStart and pumpStart hold -1 while their
 * animations are idle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GunWeaponManager : WeaponManager
{
	public AudioClip reloadSound;
	public AudioClip reloadSound2;
	
	protected float ammoReloadTimer;
	
	public float[] accuracyAngle = new float[2];
	/// <summary>
	/// Stays at -1 until InitWeaponManager fills it, so any action before that goes straight to a
	/// reload.
	/// </summary>
	protected int ammoRemain = -1;
	public int[] ammoCount = new int[2];
	public float[] reloadTime = new float[2];
	public float clipEjectForce = 100.0f;
	public float clipDestroyTime = 10.0f;
	
	public GameObject clip;
	
	public GameObject bulletShellPrefab;
	public Transform muzzleTransform;
	public GameObject[] shotPSOnBulletCreationPrefab = new GameObject[2];
	public float bulletShellPopForce = 200.0f;
	public Transform bulletShellPopTransform;
	/// <summary>
	/// Set to -1 when the gun sits right of the boss's head; it mirrors the scale and flips
	/// trigger, shell and clip directions.
	/// </summary>
	protected float flipScale = 1.0f;
	public bool allowManualFiring;
	//fixes orientation of pop effects
	public bool popBulletShellsInfrontOfGun;
	
	protected bool justReloaded = false;
	
	public GameObject WeaponTrigger;
	public float TriggerRotation = 0.0f;
	protected bool TriggerRotated = false;
	
	public GameObject pump;
	public bool isGunInFrontOfBoss = true;
	public float pumpDist = 0.002f;
	public float[] pumpTime = new float[2];
	public float[] pumpDelay = new float[2];
	protected Transform pumpT;
	protected Vector3 pumpPos;
	
	/// <summary>
	/// A shell held without gravity beside the gun until PopBulletShell releases it; at most one
	/// exists at a time.
	/// </summary>
	protected GameObject stationaryShell = null;
	protected Transform stationaryShellsParent = null;
	
	public float[] kickDist = new float[2];
	public float[] kickTime = new float[2];
	
	protected BossScript boss;
	protected bool weaponActive;
	
	protected float kickStart = -1;
	protected Vector3 kickDir;
	protected Vector3 kickOrigin;
	
	protected float pumpStart = -1;
	protected Vector3 pumpDir;
	protected Vector3 pumpOrigin;
	protected float thisPumpDelay;
	
	public bool followCamera = false;
	protected Vector3 lastCameraPos = Vector3.zero;
	
	protected override void Awake()
	{
		base.Awake();
		if(pump != null)
		{
			pumpT = pump.transform;
			pumpPos = pump.transform.localPosition;
		}
		
		weaponActive = false;
	}
	
	protected override void Update()
	{
		// The animations run before base.Update, so their position changes are in place when it
		// runs.
		WaitAndPump();
		ExecuteKick();
		base.Update();
		
		// Adds the camera's movement since the last frame to the gun, so the gun moves by the same
		// amount the camera did.
		if(followCamera)
		{
			Vector3 positionDelta = PlayScene.instance.mainCamera.transform.position - lastCameraPos;
			lastCameraPos = PlayScene.instance.mainCamera.transform.position;
			transform.position += positionDelta;
		}
	}
	
	//override
	public override void InitWeaponManager(WeaponID iWeaponID)
	{
		base.InitWeaponManager(iWeaponID);
		ammoRemain = (int)ammoCount[GetWeaponLevel()];
	}
	
	protected virtual void RotateLauncher(Vector3 aimPosition)
    {
        // A zero vector gives LookRotation no direction, so the current rotation is kept.
        if( aimPosition != Vector3.zero )
        {
			Quaternion lookDirection = Quaternion.LookRotation(aimPosition, new Vector3(0,0,1));
            // Clearing x and y leaves only the z and w parts, limiting the turn to the screen
            // plane.
            lookDirection.x = 0;
            lookDirection.y = 0;
            gameObject.transform.rotation = lookDirection;
            if(stationaryShell)
            {
            	Transform shellRot = stationaryShell.transform;
				shellRot.rotation = lookDirection;
				shellRot.position = bulletShellPopTransform.position;
            }
        }
    }
    
	//in the case that WeaponTrigger is a child GO of the weapon GO, we dont need to manually rotate WeaponTrigger
	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		float shootInterval = coolDownClick[GetWeaponLevel()];
		float autoShootInterval = coolDownAutoFire[GetWeaponLevel()];
		bool shouldFireNewWeapon = false;
		
		justReloaded = false;
		
		if(!boss)
			boss = PlayScene.instance.GetBoss();
		
		if(iTouchType == TouchType.OnBegan)
		{
			weaponActive = true;
			kickStart = -1;
			
			Vector3 aimDir = Vector3.zero;
			if(boss != null)
			{
				aimDir = (boss.head.transform.position - iBeganPos).normalized;
			}
			
			// Example: touch at (0,0), head at (1,0) gives a gun position of (0.3,0) before the
			// depth is set.
			Vector3 wepPos = iBeganPos + aimDir * 0.3f;
			
			if(isGunInFrontOfBoss)
			{
				wepPos.z = -0.54f; 
			}
			else
			{
				wepPos.z = -0.48f; 
			}
			theTransform.position = wepPos;
			
			if(boss != null)
			{
				// The vector passed is the gun's local position minus the head's world position.
				RotateLauncher(theTransform.localPosition - boss.head.transform.position );
				//flip gun on left side of boss
				flipScale = 1.0f;
				if(boss.head.transform.position.x < theTransform.position.x)
					flipScale = -1.0f;
				Vector3 s = theTransform.localScale;
				theTransform.localScale = new Vector3( flipScale * Mathf.Abs(s.x), s.y, s.z ); 
			}
				
			// Resetting this on every touch begin imposes the initial delay before drag auto-fire
			// can start.
			initialAutoFireTimer = coolDownInitialAutoFire;
		}
		else if(iTouchType == TouchType.OnMoved)
		{
			Vector3 aimDir = iEndedPos - theTransform.position;
			RotateLauncher( aimDir );
			
			
			if(initialAutoFireTimer <= 0.0 && coolDownTimer <= 0.0)
			{
				shouldFireNewWeapon = true;
				coolDownTimer = autoShootInterval;
			}	
		}
		else if(iTouchType == TouchType.OnEnded && allowManualFiring)
		{
			if(coolDownTimer <= 0.0)
			{
				shouldFireNewWeapon = true;
				coolDownTimer = shootInterval;
			}
		}
		
		// Checked after the fire decision, so on an empty gun the shot is cancelled and the
		// reload's cooldown blocks shots. Example: ammoCount 3 allows three shots; the next action
		// reloads instead of firing.
		if(ammoRemain <= 0)
		{
			ReloadGun();
			shouldFireNewWeapon = false;
			
			if(WeaponTrigger != null && TriggerRotated)
			{
				WeaponTrigger.transform.Rotate(0 , 0, flipScale*Mathf.Abs(TriggerRotation));
				TriggerRotated = false;
			}
		}

		if(shouldFireNewWeapon)
		{
			// Ammo is spent before the projectile is created.
			ammoRemain--;
			
			//trigger animation
			if(WeaponTrigger != null && !TriggerRotated)
			{
				WeaponTrigger.transform.Rotate(0 , 0, -flipScale*Mathf.Abs(TriggerRotation));
				TriggerRotated = true;
			}	
			
			WeaponScript newWeapon = CreateWeapon(iTouchedGO, theTransform.position, iEndedPos, launchForce, iTouchType);
			if(newWeapon == null)
				return;
			
			//animate kickback
			if(pumpDelay.Length > 0)
			{
				DoPump(pumpDelay[GetWeaponLevel()]);
			}
			
			// we check the array length in case no kick data was set up for a weapon
			if(kickDist.Length > 0 && kickTime.Length > 0)
			{
				// Kick direction is from the gun toward the touch end.
				DoKick(iEndedPos - theTransform.position);
			}
			
			//bullet shells firing
			if(bulletShellPrefab != null && bulletShellPopTransform != null)
			{
				PopBulletShell(bulletShellPopTransform.position);
			}	
		}
		
		// Parks the gun off screen and releases the trigger; if a kick is still running,
		// ExecuteKick keeps the gun off screen because weaponActive is false.
		if(iTouchType == TouchType.OnEnded)
		{
			theTransform.position = GHConst.POS_OFF_SCREEN;
			
			if(WeaponTrigger != null && TriggerRotated)
			{
				WeaponTrigger.transform.Rotate(0 , 0, flipScale*Mathf.Abs(TriggerRotation));
				TriggerRotated = false;
			}
			weaponActive = false;
		}
		
	}
	
	/// <summary>
	/// With a clip object the reload plays the eject animation; otherwise only the reload sound
	/// plays, halfway through reloadTime (e.g. 0.5 s of 1 s).
	/// </summary>
	protected virtual void ReloadGun()
	{
		justReloaded = true;
		ammoRemain = ammoCount[GetWeaponLevel()];
		coolDownTimer = reloadTime[GetWeaponLevel()];
		if(clip)
		{
			StartCoroutine(executeReloadAnimation(reloadTime[GetWeaponLevel()]));
		}
		else
		{
			StartCoroutine(WaitAndPlayReloadSound(reloadTime[GetWeaponLevel()] / 2.0f));
		}
	}
	
	protected virtual void DoKick( Vector3 direction)
	{
		// we don't animate anything if not enough kick data was set up for the weapon
		if( kickDist[GetWeaponLevel()] <= 0 || kickTime[GetWeaponLevel()] <= 0)
			return;
		// A kick still running is snapped back to its origin first, so repeated shots do not let
		// the rest position drift.
		if(kickStart > 0)
		{
			theTransform.localPosition = kickOrigin;
		}
		kickStart = Time.time;
		kickDir = direction.normalized;
		kickDir *= kickDist[GetWeaponLevel()];
		// Normalised and scaled by kickDist before z is cleared, so the kick stays in the screen
		// plane.
		kickDir.z = 0;
		kickOrigin = theTransform.localPosition;
	}
	
	/// <summary>
	/// Linear interpolation with no clamp: a currentTime past endTime overshoots endPos.
	/// </summary>
	protected Vector3 Animate(Vector3 startPos, Vector3 endPos, float currentTime, float endTime)
	{
		Vector3 newPos = startPos + (endPos - startPos) * (currentTime / endTime);
		return newPos;
	}
	
	/// <summary>
	/// The gun moves back over the first 40% of kickTime and returns over the remaining 60%.
	/// Example: kickTime 0.5 gives 0.2 s back and 0.3 s forward, then the kick ends.
	/// </summary>
	protected virtual void ExecuteKick()
	{
		if(kickStart < 0)
			return;
		
		float	T = Time.time;
		int 	ID = GetWeaponLevel();
		// execute kickback
		if(T <= kickStart + kickTime[ID] * 0.4f)
		{
			//move back ...
			theTransform.localPosition = Animate(kickOrigin, kickOrigin + kickDir, (T - (kickStart)),  kickTime[ID]*0.4f);
		}	
		else if(T <= kickStart + kickTime[ID] )
		{
			//move forward ...
			theTransform.localPosition = Animate(kickOrigin + kickDir, kickOrigin, (T - (kickStart + kickTime[ID]*0.4f)) , kickTime[ID]*0.6f);
		}	
		//time up, resting pos ... 
		else if(T > kickStart + kickTime[ID] )
		{
			// If the touch ended mid-kick, the gun goes off screen instead of back to its origin.
			if(!weaponActive)
				theTransform.position = GHConst.POS_OFF_SCREEN;
			else
				theTransform.localPosition = kickOrigin; 
			kickStart = -1;
		}	
	}
	
		
	protected virtual void DoPump(float ipumpDelay)
	{
		// Unity's object comparison, so this is true when no pump object is assigned.
		if(pump == false)
			return;
		
		if(pumpStart > 0)
		{
			pumpT.localPosition = pumpOrigin;
		}
		pumpStart = Time.time;
		// The pump slides pumpDist along negative local y.
		pumpDir = new Vector3(0, 1, 0) * pumpDist * -1;
		pumpOrigin = pumpT.localPosition;
		thisPumpDelay = ipumpDelay;
	}
	
	/// <summary>
	/// Waits thisPumpDelay, then moves back over half of pumpTime and forward over the other half.
	/// Example: delay 0.1, pumpTime 0.4 gives 0.1 s still, 0.2 s back, 0.2 s forward, then rest.
	/// </summary>
	protected virtual void WaitAndPump()
	{
		if(pumpStart < 0)
			return;
		
		float	T = pumpStart + thisPumpDelay;
		int 	ID = GetWeaponLevel();
		// execute pump
		if(Time.time <= T )
		{
			return;
		}
		else if(Time.time <= T + pumpTime[ID] * 0.5f)
		{
			//move back ...
			pumpT.localPosition = Animate(pumpOrigin, pumpOrigin + pumpDir, (Time.time - T),  pumpTime[ID]*0.5f);
		}	
		else if(Time.time <= T + pumpTime[ID] )
		{
			//move forward ...
			pumpT.localPosition = Animate(pumpOrigin + pumpDir, pumpOrigin, (Time.time - (T + pumpTime[ID]*0.5f)) , pumpTime[ID]*0.5f);
		}	
		//time up, resting pos ... 
		else if(Time.time > T + pumpTime[ID] )
		{
			pumpT.localPosition = pumpOrigin; 
			pumpStart = -1;
		}	
	}
	
	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
    {
		WeaponScript theWeaponScript = null;
		int id = GetWeaponLevel();
		GameObject theWeapon = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
        if(theWeapon != null)
        {
        	theWeaponScript = theWeapon.GetComponent<WeaponScript>();
			// The projectile starts at the muzzle, while the launch direction comes from the
			// positions passed in.
			theWeaponScript.InitWeaponScript(iTouchedGO, muzzleTransform.position, (WeaponLevel)GetWeaponLevel());
            // With the arguments WeaponManagerAction passes, this points from the touch end toward
            // the gun.
            Vector3 launchVector = iBeganPos - iEndedPos;
            launchVector.z = 0.0f;
            if(accuracyAngle[id] == 0.0f)
            	LaunchWeapon(theWeaponScript, launchVector, iLaunchForce, tapToAutoAim);
			else
			{
				// The spread is symmetric: accuracyAngle 10 turns the launch vector by a random
				// angle between -5 and 5 degrees about z.
				float theAngle = UnityEngine.Random.Range(-accuracyAngle[id] * 0.5f, accuracyAngle[id] * 0.5f);
				launchVector = Quaternion.Euler(0,0,theAngle) * launchVector;
            	LaunchWeapon(theWeaponScript, launchVector, iLaunchForce, tapToAutoAim);
			}
			
			GameObject newPrefab = null;
			newPrefab = shotPSOnBulletCreationPrefab[id];
          	// shot PS creation kick ....
			if(newPrefab != null)
			{
				Vector3 adjustedMuzzleTransformPos = muzzleTransform.position;
				adjustedMuzzleTransformPos.z = -0.7f;
				// The muzzle effect faces the final launch direction, including any spread.
				Quaternion shotPsDirection = Quaternion.LookRotation(launchVector, new Vector3(0,0,1));
	            shotPsDirection.x = 0;
	            shotPsDirection.y = 0;
				PlayScene.instance.InstantiateManagedGO(
		            newPrefab,
					adjustedMuzzleTransformPos,
		            shotPsDirection);
			}
        }
		return theWeaponScript;
    }
	
	/// <summary>
	/// iTapToAutoAim is not used here. ForceMode.Acceleration makes the result independent of the
	/// projectile's mass.
	/// </summary>
	protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim)
	{	
        Vector3 aimVector = Vector3.zero;
        aimVector = iLaunchVector;
		iWeaponScript.rigidbody.AddForce(aimVector.normalized * iLaunchForce, ForceMode.Acceleration);
		Quaternion lookDirection = Quaternion.LookRotation(aimVector, new Vector3(0,0,-1));
        lookDirection.x = 0;
        lookDirection.y = 0;
		iWeaponScript.transform.rotation = lookDirection;
	}
	
	public GameObject PopStationaryBulletShell(Vector3 launcherPosition)
	{
		if(bulletShellPrefab == null)
			return null;
		
		// A shell already held is released first, so only one stationary shell exists at a time.
		if(stationaryShell != null)
		{
			PopBulletShell(launcherPosition);
		}
		
		Vector3 shellPopper = launcherPosition;
		// bullet shells fixes ps rendering order
		if(popBulletShellsInfrontOfGun)
			shellPopper.z = -0.5f - 0.14f - 0.0000001f;
		else
			shellPopper.z = -0.5f + 0.06f - 0.0000001f;
		
		GameObject tempShell = WeaponManagerHandler.InstantiateWeapon(bulletShellPrefab, false);
		Transform tempT = tempShell.transform;
		tempT.position = shellPopper;
		tempT.Rotate(0, 0, theTransform.eulerAngles.z);
		// Gravity stays off until PopBulletShell releases the shell; RotateLauncher keeps it
		// aligned with the gun meanwhile.
		tempShell.rigidbody.useGravity = false;
		stationaryShell = tempShell;
		
		return tempShell;
	}
	
	public GameObject PopBulletShell(Vector3 launcherPosition)
	{
		if(bulletShellPrefab == null)
			return null;
		
		float angle = theTransform.rotation.eulerAngles.z;
		float radians = angle * (float)Math.PI / 180.0f;
		
		// The shell is thrown opposite the gun's facing, mirrored by flipScale, with ±0.2 jitter
		// per axis. Example: angle 0, flipScale 1 gives x = -1 and y between -0.2 and 0.2.
		float xDir = Mathf.Cos(radians) * -1.0f * flipScale + UnityEngine.Random.Range(-0.2f, 0.2f);
		float yDir = Mathf.Sin(radians) * -1.0f * flipScale + UnityEngine.Random.Range(-0.2f, 0.2f);
		Vector3 popDirection = new Vector3(xDir, yDir, 0.0f);
		
		Vector3 actualBulletShellPopPos = launcherPosition;
		
		// bullet shells fixes ps rendering order
		if(popBulletShellsInfrontOfGun)
			actualBulletShellPopPos.z = -0.5f - 0.041f;
		else
			actualBulletShellPopPos.z = -0.5f - 0.039f;
		
		GameObject shellToPop;
		if(stationaryShell)
		{	
			shellToPop = stationaryShell;
			
			Transform shellT = shellToPop.transform;
			shellT.position = actualBulletShellPopPos;
			shellToPop.rigidbody.useGravity = true;
			stationaryShell = null;
		}
		else
		{
			shellToPop = WeaponManagerHandler.InstantiateWeapon(bulletShellPrefab, false);	
			shellToPop.transform.position = actualBulletShellPopPos;
			shellToPop.transform.Rotate(0, 0, angle);
		}
		// Multiplying by mass makes the speed change the same for light and heavy shells.
		shellToPop.rigidbody.AddForce(popDirection * bulletShellPopForce * shellToPop.rigidbody.mass);
		shellToPop.transform.parent = theTransform;
		// Adds a second push of 2×|bulletShellPopForce| along the shell's own negative y axis.
		shellToPop.rigidbody.AddRelativeForce(new Vector3(0,-2,0) * Mathf.Abs(bulletShellPopForce));
		shellToPop.transform.parent = null;
		
		return shellToPop;
	}
	
	protected IEnumerator WaitAndPlayReloadSound(float waitSeconds) 
	{
        yield return new WaitForSeconds(waitSeconds);
		GHTool.PlaySound(reloadSound, transform.position);
	}
	
	/// <summary>
	/// A copy stands in for the clip while the real clip is moved off screen. At 20% of the wait
	/// the copy gains physics and is ejected, and at 70% the real clip returns. Example: a 1 s
	/// reload ejects at 0.2 s and restores the clip at 0.7 s.
	/// </summary>
	protected IEnumerator executeReloadAnimation(float waitSeconds)
	{	
		//hide original clip
		GameObject oldClip = Instantiate(clip) as GameObject;
		Transform clipT = clip.transform;
		Transform oldClipT = oldClip.transform;
		
		Vector3 originalPos = clipT.localPosition;
		clipT.position = GHConst.POS_OFF_SCREEN;
		oldClipT.parent = theTransform;
		oldClipT.localScale = clipT.localScale;
		oldClipT.localPosition = originalPos;
		oldClipT.rotation = clipT.rotation;
		
		yield return new WaitForSeconds(waitSeconds * 2.0f/10.0f);
		if(reloadSound != null)
		{
			GHTool.PlaySound(reloadSound, theTransform.position);
		}
		
		oldClip.AddComponent<Rigidbody>();
		oldClip.AddComponent<CapsuleCollider>();
		
		// Freezing z movement and x/y rotation keeps the falling clip in the screen plane.
		oldClip.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		oldClip.collider.material.bounciness = 1.0f;
		oldClip.rigidbody.mass = 2.0f;

		destroyThisTimed script = oldClip.AddComponent<destroyThisTimed>();
		// The ejected copy's destroyThisTimed component gets clipDestroyTime as its destroyTime.
		script.destroyTime = clipDestroyTime;
		
		oldClipT.parent = null;
		//eject clip
		float angle = theTransform.rotation.eulerAngles.z * (float)Math.PI / 180.0f;
		
		float xDir = Mathf.Cos(angle) * -1.0f * flipScale + UnityEngine.Random.Range(-0.2f, 0.2f);
		float yDir = Mathf.Sin(angle) * -1.0f * flipScale + UnityEngine.Random.Range(-0.2f, 0.2f);
		Vector3 aimVector = new Vector3(xDir,yDir,0.0f);
        // The negative factor sends the clip opposite the shell direction. Example: angle 0,
        // flipScale 1, clipEjectForce 100 pushes it about +100 along x.
        oldClip.rigidbody.AddForce(aimVector * -clipEjectForce);
		
		yield return new WaitForSeconds(waitSeconds * 5.0f/10.0f);
		//show new clip
		clipT.localPosition = originalPos; 
		
		if(reloadSound2 != null)
		{
			GHTool.PlaySound(reloadSound2, theTransform.position);
		}
	}
	
}
