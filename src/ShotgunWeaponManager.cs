/*
 * Runs the shotgun. A touch begin places the gun near the touch and aims it at the boss head.
 * Moves rotate the gun and may auto-fire, and a touch end may fire manually before the gun goes
 * off screen. Each shot spends one shell and creates bulletsPerShot weapons, then starts the pump.
 * An empty gun reloads one shell at a time while reloading blocks firing. WaitAndPump animates the
 * pump by time phases.
 */
using System.Collections;
using UnityEngine;

public class ShotgunWeaponManager : GunWeaponManager
{
	private bool reloading;
	private bool didOneShell;
	public GameObject cover;

	public AudioClip reloadBulletSound;
	public AudioClip shotSound;

	public int bulletsPerShot = 4;
	public float[] bulletReloadTime = new float[2];
	public float afterReloadWaitTime = 0.1f;

	private bool doShell = true;

	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		float finalCoolDown = coolDownClick[GetWeaponLevel()];
		float finalAutoFireCoolDown = coolDownAutoFire[GetWeaponLevel()];
		bool didFire = false;
		if (!boss)
		{
			boss = PlayScene.instance.GetBoss();
		}
		
		if (iTouchType == TouchType.OnBegan)
		{
			weaponActive = true;
			kickStart = -1;

			// move weapon to new position and calculate launch direction
			Vector3 launchVector = Vector3.zero;
			if (boss != null)
			{
				launchVector = (boss.head.transform.position - iBeganPos).normalized;
			}

			// The gun sits 0.3 units from the touch, toward the boss head.
			Vector3 newGunPos = iBeganPos + launchVector * 0.3f;
			if (isGunInFrontOfBoss)
			{
				newGunPos.z = -0.54f;
			}
			else
			{
				newGunPos.z = -0.48f;
			}
			theTransform.position = newGunPos;
			
			if (boss != null)
			{
				RotateLauncher(theTransform.localPosition - boss.head.transform.position);
				
				flipScale = 1;
				if (boss.head.transform.position.x < theTransform.position.x)
				{
					flipScale = -1;
				}
				
				Vector3 shotgunScale = theTransform.localScale ;
				// Abs keeps the scale magnitude and flipScale sets its sign, so the gun faces the
				// boss from either side.
				theTransform.localScale = new Vector3((flipScale) * Mathf.Abs(shotgunScale.x), shotgunScale.y, shotgunScale.z);
			}
			initialAutoFireTimer = coolDownInitialAutoFire;
			
		} 
			
		else if (iTouchType == TouchType.OnMoved)
		{
			Vector3 rotationDirection = iEndedPos - theTransform.position;
			RotateLauncher(rotationDirection);
			
			if (initialAutoFireTimer <= 0 && coolDownTimer <= 0)
			{
				didFire = true;
				coolDownTimer = finalAutoFireCoolDown;
			}
		}
		else if (iTouchType == TouchType.OnEnded)
		{
			if (allowManualFiring && coolDownTimer <= 0)
			{
				didFire = true;
				coolDownTimer = finalCoolDown;
			}
		}

		// deal with ammo
		if(ammoRemain <=0 && !reloading)
		{
			ReloadGun();
			didFire = false;
			reloading = true;
		}
		if(reloading)
		{
			didFire = false;
		}

		// Create weapon and launch
		if (didFire)
		{
			ammoRemain --;
			// One shot spends a single shell but spawns bulletsPerShot weapons, 4 by default, and
			// a null result ends the method immediately.
			for(int i = 0; i < bulletsPerShot; i++)
			{
				WeaponScript weaponScript = CreateWeapon(iTouchedGO, theTransform.position, iEndedPos, launchForce, iTouchType);
				if (weaponScript == null)
				{
					return;
				}
			}

			// undo pump
			DoPump(pumpDelay[GetWeaponLevel()]);

			GHTool.PlaySound(shotSound, this.transform.position);
			DoKick(iEndedPos - theTransform.position);
		}

		if(iTouchType == TouchType.OnEnded)
		{
			theTransform.position = GHConst.POS_OFF_SCREEN;
			if (WeaponTrigger != null && TriggerRotated)
			{
				WeaponTrigger.transform.Rotate(0, 0, flipScale * Mathf.Abs(TriggerRotation));
				TriggerRotated = false;
			}
			weaponActive = false;
		}
	}

	protected override void ReloadGun()
	{
		StartCoroutine(waitAndReloadBullet(reloadTime[GetWeaponLevel()]));
	}

	protected IEnumerator waitAndReloadBullet(float waitSeconds)
	{
		// Only an empty gun first waits the full reloadTime. Each loop then adds one shell and
		// waits bulletReloadTime, and the cover returns after 40% of that wait, for example 0.2 s
		// of 0.5 s.
		while(ammoRemain < ammoCount[GetWeaponLevel()])
		{
			reloading = true;
			if(ammoRemain <= 0)
			{
				ammoRemain=0;
				yield return new WaitForSeconds(waitSeconds);
			}
			GHTool.PlaySound(reloadBulletSound, this.transform.position);
			
			ammoRemain++;
			reloading = true;
			SetCoverDraw(false);
			StartCoroutine(closeCover(bulletReloadTime[GetWeaponLevel()] * 0.4f));
			yield return new WaitForSeconds(bulletReloadTime[GetWeaponLevel()]);
		}
		
		// A zero-delay pump closes the reload, and WaitAndPump neither ejects a shell nor toggles
		// the cover for delay 0.
		DoPump(0);
		
		GHTool.PlaySound(reloadSound, this.transform.position);
		
		// reload done
		yield return new WaitForSeconds(afterReloadWaitTime);
		reloading = false;
	}

	protected IEnumerator closeCover(float waitSeconds)
	{
		yield return new WaitForSeconds(waitSeconds);
		
		SetCoverDraw(true);
	}

	void SetCoverDraw(bool idraw)
	{
		if(cover)
		{
			Transform coverT = cover.transform;
			if(idraw)
			{
				if (isGunInFrontOfBoss)
				{
					coverT.localPosition = new Vector3(coverT.localPosition.x, coverT.localPosition.y, -0.55f);
				}
				else
				{
					coverT.localPosition = new Vector3(coverT.localPosition.x, coverT.localPosition.y, -0.48999998f);
				}
			}
			else
			{
				// Hiding the cover pushes it to z 100.
				coverT.localPosition = new Vector3(coverT.localPosition.x, coverT.localPosition.y, 100);
			}

		}
	}

	protected override void WaitAndPump()
	{
		if (pumpStart < 0)
		{
			return;
		}
		// With pumpStart 10, a delay of 0.1 and pumpTime 0.4, the pump moves out from 10.1 to 10.3
		// and back until 10.5. After 10.5 it finishes, and pumpStart -1 stops further updates.
		float start = pumpStart + thisPumpDelay;
		int grade = GetWeaponLevel();
		
		if (Time.time <= start)
		{
			didOneShell = false;
		}
		else if (Time.time <= start + pumpTime[grade] * 0.5f)
		{
			if(cover && thisPumpDelay != 0) SetCoverDraw(false);
			pumpT.localPosition = Animate(pumpOrigin, pumpOrigin + pumpDir, Time.time - start, pumpTime[grade] * 0.5f);
		}
		else if (Time.time <= start + pumpTime[grade])
		{
			doShell = true;
			if(thisPumpDelay == 0)
			{
				doShell = false;
			}
			// didOneShell limits the stationary shell to one per pump, and it is reset while
			// waiting for the start.
			if(bulletShellPrefab != null && bulletShellPopTransform != null && doShell && !didOneShell)
			{
				PopStationaryBulletShell(bulletShellPopTransform.position);
				didOneShell = true;
			}
			pumpT.localPosition = Animate(pumpOrigin + pumpDir, pumpOrigin, Time.time - (start + pumpTime[grade] * 0.5f), pumpTime[grade] * 0.5f);
		}
		else if (Time.time > start + pumpTime[grade])
		{
			if(cover && thisPumpDelay != 0) SetCoverDraw(true);

			if(bulletShellPrefab != null && bulletShellPopTransform != null && doShell)
			{
				PopBulletShell(bulletShellPopTransform.position);
			}
			pumpT.localPosition = pumpOrigin;
			pumpStart = -1;
		}
	}
}
