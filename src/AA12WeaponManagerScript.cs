using UnityEngine;

public class AA12WeaponManagerScript : GunWeaponManager
{
	public int[] bulletsPerShot = new int[2];
	
	protected override void Awake()
	{
		base.Awake();
	}
	
	// Use this for initialization
	protected override void Start ()
	{
		base.Start();
	}
	
	// Update is called once per frame
	protected override void Update ()
	{
		base.Update();
	}
	
	///
	///		Handles the main weapon logic when user interacts with the main weapon
	///
	///		@params - iTouchedGO - the GameObject that has initiated the action
	///		@params - iBeganPos - the position where the touch action began
	///		@params - iEndedPos - the position where the touch action ended (or will end, if OnMoved)
	///		@params - iTouchType - the type of action user is making on the game object
	///
	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		// Both cooldown arrays are indexed by the weapon level, so they need an entry for every
		// level.
		float delay = coolDownClick[GetWeaponLevel()];					// delay even if firing manually.
		float autoDelay = coolDownAutoFire[GetWeaponLevel()];
		
		bool doFire = false;
		justReloaded = false;
		
		if(!boss)
			boss = PlayScene.instance.GetBoss();
		
		if (iTouchType == TouchType.OnBegan)
		{
			weaponActive = true;
			kickStart = -1;

			Vector3 dir = Vector3.zero;
			if (boss != null)
			{
				// Places the gun 0.3 units from the touch, toward the boss's head.
				dir = (boss.head.transform.position - iBeganPos).normalized;
			}
			
			Vector3 pos = iBeganPos + (dir * 0.3f);
			
			if (isGunInFrontOfBoss)
			{
				pos.z = -0.54f;
			}
			else 
			{
				pos.z = -0.48f;
			}
			
			theTransform.position = pos;
			
			if (boss != null) 
			{
				RotateLauncher(theTransform.localPosition - boss.head.transform.position);
				
				flipScale = 1;
				// Mirrors the gun when the boss is to its left so that it faces the boss.
				if (boss.head.transform.position.x < theTransform.position.x)
					flipScale = -1;
				
				Vector3 theScale = theTransform.localScale;
				theTransform.localScale = new Vector3(flipScale*Mathf.Abs(theScale.x), theScale.y, theScale.z);
			}
			
			// A held touch must wait this long before auto fire starts; the timer is counted down
			// outside this method.
			initialAutoFireTimer = coolDownInitialAutoFire;
		}
		else if (iTouchType == TouchType.OnMoved)
		{
			Vector3 dir = iEndedPos - theTransform.position;
			
			RotateLauncher(dir);
			
			// auto fire can overwrite the cool down if it's short enough
			if (initialAutoFireTimer <= 0.0f &&
				coolDownTimer <= 0.0f)
			{
				// Auto fire uses its own shorter delay, so holding the touch can fire faster than
				// tapping.
				doFire = true;
				coolDownTimer = autoDelay;
			}	
		}
		// released - "click" and release
		else if (iTouchType == TouchType.OnEnded &&
				 allowManualFiring &&
				 coolDownTimer <= 0.0f)
		{
			doFire = true;
			coolDownTimer = delay;
		}
		
		// out of ammo - reload
		if (ammoRemain <= 0)
		{
			// An empty gun reloads and cancels the shot in the same frame, even if a shot was due.
			ReloadGun();
			doFire = false;
			
			// reset trigger position
			if (WeaponTrigger != null &&
				TriggerRotated)
			{
				WeaponTrigger.transform.Rotate(0, 0, ((float)flipScale * Mathf.Abs(TriggerRotation)));
				TriggerRotated = false;
			}
		}
		
		// fire bullet
		if (doFire)
		{	
			// ammo decrease
			ammoRemain--;
				
			// fire trigger rotation
			if (WeaponTrigger != null &&
				!TriggerRotated)
			{
				WeaponTrigger.transform.Rotate(0, 0, -((float)flipScale * Mathf.Abs(TriggerRotation)));
				TriggerRotated = true;
			}
			
			// Create weapon
			int numShots = this.bulletsPerShot[GetWeaponLevel()];
			for(int i = 0; i < numShots;i++)
			{
				WeaponScript newWeapon = CreateWeapon(iTouchedGO, theTransform.position, iEndedPos, launchForce, iTouchType);
			
				// Stops at the first failed creation and skips the pump, kick and shell effects
				// too.
				if(newWeapon == null)
					return; // No weapon was created
			}
			
			// gun pumping
			if (pumpDelay.Length > 0)
			{
				DoPump(pumpDelay[GetWeaponLevel()]);
			}
				
			// kick the gun backward upon firing
			if (kickDist.Length > 0 &&
				kickTime.Length > 0)
			{
				DoKick(iEndedPos - theTransform.position);
			}
			
		// Bullet Shell effect
			if (bulletShellPrefab != null &&
				bulletShellPopTransform != null)
			{
		PopBulletShell(bulletShellPopTransform.position);
			}
		}
		
		if (iTouchType == TouchType.OnEnded)
		{
			// Releasing the touch parks the gun off screen rather than disabling it.
			theTransform.position = GHConst.POS_OFF_SCREEN;
			
			// reset trigger position
			if (WeaponTrigger != null &&
				TriggerRotated)
			{
				WeaponTrigger.transform.Rotate(0, 0, ((float)flipScale * Mathf.Abs(TriggerRotation)));
				TriggerRotated = false;
			}
			
			weaponActive = false;
		}
	}
}
