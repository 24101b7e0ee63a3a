/*
 * A gun manager that fires nuts at the boss. The loaded nut is hidden while the trigger is rotated
 * and shown again once it is not. On touch begin it places the gun 0.3 units from the touch toward
 * the boss head, then faces and mirrors it toward the head and arms the initial auto-fire delay.
 * While the touch moves it re-aims and fires at the auto-fire rate once both timers are zero. On
 * touch end it can fire one manual shot, then moves the gun off screen and restores the trigger.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class NutcrackerWeaponManagerScript : GunWeaponManager
{
    public GameObject loadedNut;
    protected bool resetCalled;

    protected override void Start()
    {
        base.Start();
        resetCalled = false;
    }

    protected override void Update()
    {
        base.Update();

		// SetActive is called only when the nut's state disagrees with TriggerRotated, not every
		// frame.
		if(loadedNut != null && TriggerRotated && loadedNut.activeInHierarchy)
		{
            loadedNut.SetActive(false);
		}
		else if ((loadedNut != null && !TriggerRotated && !loadedNut.activeInHierarchy))
		{
            loadedNut.SetActive(true);
		}

    }

    public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
    {
        // Both cooldown arrays are indexed by weapon level, so each needs an entry for every
        // level.
        float weaponCD = coolDownClick[GetWeaponLevel()];
        float firingRate = coolDownAutoFire[GetWeaponLevel()];
        bool createBullet = false;
        justReloaded = false;

        // The boss is looked up once and cached; Unity's object check also treats a destroyed boss
        // as missing.
        if (!boss) {
            boss = PlayScene.instance.GetBoss();
        }

        if (iTouchType == TouchType.OnBegan)
        {
            weaponActive = true;
            kickStart = -1;
            Vector3 direction =  Vector3.zero;
            if(boss != null){
                direction = (boss.head.transform.position - iBeganPos).normalized;
            }
            // Example: a touch at (0, 0) with the head at (0, 3) puts the gun at (0, 0.3).
            Vector3 gunoffset = iBeganPos + direction *0.3f;
            if(isGunInFrontOfBoss)
            {
                gunoffset.z = -0.54f;
            }
            else
            {
                gunoffset.z =  -0.48f;
            }
            theTransform.position =gunoffset;
            if(boss != null)
            {
                RotateLauncher(theTransform.localPosition - boss.head.transform.position);

                flipScale = 1f;
                // flipScale is -1 when the head is left of the gun. It mirrors the x scale and
                // also sets the sign of the trigger rotation.
                if(boss.head.transform.position.x < theTransform.position.x)
                {
                    flipScale = -1f;
                }
                Vector3 ls = theTransform.localScale;
                theTransform.localScale = new Vector3(flipScale * Mathf.Abs(ls.x), ls.y, ls.z);
            }
            initialAutoFireTimer = coolDownInitialAutoFire;
        }
        else if (iTouchType == TouchType.OnMoved)
        {
            Vector3 direction = iEndedPos - theTransform.position;
            RotateLauncher(direction);

            // Auto-fire needs both the initial delay and the shot cooldown spent, then re-arms the
            // cooldown with firingRate.
            if (initialAutoFireTimer <= 0 && coolDownTimer <= 0)
            {
                createBullet = true;
                coolDownTimer = firingRate;
            }
        }
        else if (iTouchType == TouchType.OnEnded)
        {
							// A manual shot on release uses the longer click cooldown instead of
							// the auto-fire rate.
							if( allowManualFiring )
			{
            if (coolDownTimer <= 0)
            {
                createBullet = true;
                coolDownTimer = weaponCD;
						}
					}
        }

        if (createBullet)
        {
            // Ammo drops before CreateWeapon, even if no weapon object comes back.
            ammoRemain--;

			// The trigger is rotated only if it is not already rotated, so repeated shots never
			// stack rotations.
			if(WeaponTrigger != null && !TriggerRotated)
            {
                WeaponTrigger.transform.Rotate(0, 0, -flipScale*TriggerRotation);
                TriggerRotated = true;
                StartCoroutine("resetTrigger");
             }
            WeaponScript weaponScript = CreateWeapon(iTouchedGO, theTransform.position, iEndedPos, launchForce, iTouchType);
            // Pump, kick and shell effects run only when a weapon was created and their settings
            // exist.
            if (weaponScript != null && pumpDelay.Length > 0)
            {
                DoPump(pumpDelay[GetWeaponLevel()]);
            }
            if (weaponScript != null && kickDist.Length > 0 && kickTime.Length > 0)
            {
                DoKick(iEndedPos - theTransform.position);
            }
            if (weaponScript != null && bulletShellPrefab != null && bulletShellPopTransform != null)
            {
                PopBulletShell(bulletShellPopTransform.position);
            }

        }

        if (iTouchType == TouchType.OnEnded)
        {
            theTransform.position = GHConst.POS_OFF_SCREEN;
            
			// Undoes the shot rotation with the opposite sign, so the trigger returns to rest.
			if ((WeaponTrigger != null) && (TriggerRotated))
            {
                WeaponTrigger.transform.Rotate(0, 0, flipScale * TriggerRotation);
				TriggerRotated = false;
            }
            weaponActive = false;
        }
    }

    protected virtual IEnumerator resetTrigger()
    {
        // Waits half the auto-fire interval, e.g. 0.1 s for a rate of 0.2.
        yield return new WaitForSeconds(coolDownAutoFire[GetWeaponLevel()] / 2);
        
        // The trigger may already have been restored by touch end, so it is only rotated back if
        // still rotated.
        if(TriggerRotated && WeaponTrigger != null)
		{
			WeaponTrigger.transform.Rotate(0, 0, flipScale * TriggerRotation);
    	    TriggerRotated = false;
			resetCalled = false;
		}
    }
}
