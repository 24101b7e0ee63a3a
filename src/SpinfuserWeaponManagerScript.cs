/*
 * Runs a gun that spawns a bullet held spinning at its muzzle and releases it after a short spin.
 * A shot in WeaponManagerAction calls CreateWeapon, which makes the bullet, marks it held, starts
 * the spark emission and records spinStartTime. While the bullet is held, RotateLauncher keeps it
 * at the muzzle facing the aim, and a drag event 0.4 seconds later launches it. Lifting the touch
 * destroys a bullet that is still held, and the same method times each burst to complete an
 * objective after 10 seconds.
 */
using UnityEngine;
using System.Collections;

public class SpinfuserWeaponManagerScript : GunWeaponManager
{
	private WeaponScript spinningBullet;
	public AudioClip bulletCreationSound;
	public ParticleEmitter spinningPS;
	protected float minSparks;
	protected float maxSparks;
	
	protected float spinStartTime;
	
	protected float startShootingTime;
	/// <summary>
	/// Static, so the burst time is shared by every instance; it is reset on touch down and on
	/// touch up.
	/// </summary>
	public static float shootingTime;
	
	#region implement Monobehaviour.cs	
	protected override void Awake()
	{
		base.Awake();

		if (spinningPS != null)
		{
			// The editor-set rates are cached and emission zeroed, so sparks only show while
			// CreateWeapon has a bullet held.
			minSparks = spinningPS.minEmission;
			maxSparks = spinningPS.maxEmission;
			spinningPS.minEmission = 0;
			spinningPS.maxEmission = 0;
		}
	}
	#endregion

	// Called whenever the launcher gets rotated, so you can rotate parts of the launcher 
	// (such as its muzzle) that you want to remain rotatable towards the user's touch
	// throughout the process
	protected override void RotateLauncher(Vector3 aimPosition)
	{
		base.RotateLauncher(aimPosition);
		
		if(aimPosition!=Vector3.zero && spinningBullet!=null)
		{
			// Keeping only the z and w parts of the look rotation leaves a turn about the screen's
			// z axis; the held bullet is also snapped to the muzzle on every call.
			Quaternion newRotation = Quaternion.LookRotation(aimPosition, new Vector3(0,0,1));

			newRotation.x = 0;
			newRotation.y = 0;
			
			Transform wpnTransform = spinningBullet.transform;
			wpnTransform.rotation = newRotation;
			wpnTransform.position = muzzleTransform.position;
		}
	}

	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		float clickCoolDown = coolDownClick[GetWeaponLevel()];
		float autoFireCoolDown = coolDownAutoFire[GetWeaponLevel()];
		bool shouldFire = false;
		
		justReloaded = false;
		
		if(!(bool)boss)
		{
			boss = PlayScene.instance.GetBoss();
		}
		
		switch (iTouchType)
		{
			case TouchType.OnBegan:
				// Touch down start
				shootingTime = 0;
				startShootingTime = Time.time;
				
				weaponActive = true;
				kickStart = -1;
			
				Vector3 dirToBoss = Vector3.zero;
				if (boss != null)
				{
					dirToBoss = (boss.head.transform.position - iBeganPos).normalized;
				}
				
				Vector3 finPos = iBeganPos + (dirToBoss*0.3f);
				if(isGunInFrontOfBoss) { finPos.z = -0.54f; }
				else						{ finPos.z = -0.48f; }
				theTransform.position = finPos;
		
				// Rotate launcher if boss is active
				if(boss != null)
				{
					RotateLauncher(theTransform.localPosition-boss.head.transform.position);
				
					// Scale weapon temp for lowbandwidth
					flipScale = 1.0f;
					if(boss.head.transform.position.x < theTransform.position.x)
					{
						flipScale = -1.0f;
					}
					Vector3 scale = theTransform.localScale;
					theTransform.localScale = new Vector3(flipScale*Mathf.Abs(scale.x), scale.y, scale.z);
				}
		
				initialAutoFireTimer = coolDownInitialAutoFire;
				
				break;
			case TouchType.OnMoved:
				// Touching move-around
				// Rotate towards the touched position
				Vector3 aimPosition = iEndedPos-theTransform.position;
				RotateLauncher(aimPosition);
				
				// The auto-fire timers gate making a new bullet, not releasing the held one.
				if(initialAutoFireTimer <= 0 && coolDownTimer <= 0)
				{
					shouldFire = true;
					coolDownTimer = autoFireCoolDown;
				}
				
				// Once the held bullet has spun long enough, release it
				if(spinningBullet!=null && spinStartTime+0.4f<Time.time)
				{
					// The launch direction points from the touch to the weapon, the same way
					// CreateWeapon faced the bullet, and velocity is zeroed so the launch starts
					// from rest.
					Vector3 dir = theTransform.position - iEndedPos;
					dir.z = 0;
					spinningBullet.rigidbody.velocity = new Vector3(0,0,0);
					LaunchWeapon(spinningBullet, dir, launchForce, tapToAutoAim);
					((SpinfuserWeaponScript)spinningBullet).beingHeld = false;
					// Clearing the reference stops RotateLauncher from moving the released bullet.
					spinningBullet = null;
					if(spinningPS!=null)
					{
						spinningPS.minEmission = 0;
						spinningPS.maxEmission = 0;
					}
					else
					{
						print ("lajdlsa");
					}
					GHTool.PlaySound(bulletCreationSound, theTransform.position);
					
					// Also create the shot effect
					int iWeaponLevel = GetWeaponLevel();
					GameObject iShotPSPrefab = null;
					// The shot effect is looked up by level, and the kick only runs when that
					// level has an effect prefab.
					iShotPSPrefab = shotPSOnBulletCreationPrefab[iWeaponLevel];
						
					if(iShotPSPrefab!=null)
					{
						Vector3 firePSPos = muzzleTransform.position;
						firePSPos.z = -0.7f;	// force fire effect close to camera.
						Quaternion newRotation = Quaternion.LookRotation(dir, new Vector3(0,0,1));
	
						newRotation.x = 0;
						newRotation.y = 0;
						
						PlayScene.instance.InstantiateManagedGO(iShotPSPrefab, firePSPos, newRotation);
						
						if(kickDist.Length>0 && kickTime.Length>0)
						{
							DoKick(iEndedPos-theTransform.position);
						}
					}
				}
				
				break;
			case TouchType.OnEnded: 
				// on touch up, no more shooting starting
				shootingTime = 0;
				
				// A bullet still held when the touch lifts is destroyed instead of launched.
				if(spinningBullet!=null)
				{
					// destroy the held bullet
					spinningBullet.DestroyWeapon();
					spinningBullet = null;
					if(spinningPS!=null)
					{
						spinningPS.minEmission = 0;
						spinningPS.maxEmission = 0;
					}
				}
				
				// A tap fires when manual firing is allowed and the cooldown is clear, and it sets
				// the click cooldown instead of the auto-fire one.
				if(allowManualFiring && coolDownTimer <= 0)
				{
					shouldFire = true;
					coolDownTimer = clickCoolDown;
				}
				break;
		}
		
		// if need to reload
		if(ammoRemain <= 0)
		{
			ReloadGun();
			
			shouldFire = false;
			
			if(WeaponTrigger != null)
			{
				if(TriggerRotated)
				{
					WeaponTrigger.transform.Rotate(0,0, flipScale*Mathf.Abs(TriggerRotation));
					TriggerRotated = false;
				}
			}
		}

		// if should shoot bullet
		if(shouldFire)
		{
			// Adds the time since touch down or the previous shot, so shootingTime equals the time
			// from touch down to this shot; a touch at 100 s and a shot at 110 s reach 10 and
			// complete the objective if it is showing.
			shootingTime += Time.time - startShootingTime;
			startShootingTime = Time.time;
			if(shootingTime >= 10 && GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective60).objectiveState == ObjectiveState.Showing)
			{
				GameModel.instance.CompleteObjective(ObjectiveID.Objective60);
			}
			
			// Ammo is spent before CreateWeapon, so it is used even when no bullet is made and the
			// method returns early.
			ammoRemain --;
		
			if(WeaponTrigger != null)
			{
				if(!TriggerRotated)
				{
					WeaponTrigger.transform.Rotate(0,0, -flipScale*Mathf.Abs(TriggerRotation));
					TriggerRotated = true;
				}
			}
			
			// Create the bullet
			WeaponScript newWpnScript = CreateWeapon(iTouchedGO, theTransform.position, iEndedPos, launchForce, iTouchType);
			if(newWpnScript == null)
			{
				return;
			}
		
			// pump on shot
			if(pumpDelay.Length>0)
			{
				DoPump(pumpDelay[GetWeaponLevel()]);
			}
			
			if(bulletShellPrefab!=null && bulletShellPopTransform!=null)
			{
				PopBulletShell(bulletShellPopTransform.position);
			}
		}
		
		// If touch up or user drag away from the lock
		if(iTouchType == TouchType.OnEnded)
		{
			// Off screen position.
			theTransform.position = GHConst.POS_OFF_SCREEN;
			
			// Untwist trigger
			if(WeaponTrigger != null)
			{
				if(TriggerRotated)
				{
					WeaponTrigger.transform.Rotate(0,0, flipScale*Mathf.Abs(TriggerRotation));
					TriggerRotated = false;
				}
			}
		
			// Set inactive
			weaponActive = false;
		}
	}
	
	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{
		WeaponScript wpnScript = null;
		int iWeaponLevel = GetWeaponLevel();
		// The new bullet starts at the muzzle and faces from the touch point toward the weapon;
		// the prefab must carry a SpinfuserWeaponScript, since the bullet is cast to one and
		// marked held.
		GameObject newWeapon = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
		if(newWeapon != null) 
		{
			// Do init with touched object, etc..
			wpnScript = newWeapon.GetComponent<WeaponScript>();
			wpnScript.InitWeaponScript(iTouchedGO, muzzleTransform.position, (WeaponLevel)GetWeaponLevel());

			Vector3 dir = iBeganPos - iEndedPos;
			dir.z = 0;
			Quaternion newRotation = Quaternion.LookRotation(dir, new Vector3(0,0,1));

			newRotation.x = 0;
			newRotation.y = 0;
			
			Transform wpnTransform = wpnScript.transform;
			wpnTransform.rotation = newRotation;
			
			SpinfuserWeaponScript spinfuserWpnScript = (SpinfuserWeaponScript)wpnScript;
			spinfuserWpnScript.beingHeld = true;
			
			if(spinningPS!=null)
			{
				spinningPS.minEmission = minSparks;
				spinningPS.maxEmission = maxSparks;
			}
			
			spinningBullet = wpnScript;
			
			// Starts the 0.4 second hold that WeaponManagerAction waits out before launching.
			spinStartTime = Time.time;
		}
		
		return wpnScript;
	}
	
	protected IEnumerator CheckObjective()
	{
		yield return new WaitForSeconds(10f);
	}
}
