/*
 * Moves and aims a stake launcher next to the touch point. It fires stakes on a held drag once the
 * auto-fire timers allow, or on release when manual firing is allowed. Fired stakes go into a ring
 * buffer of maxNumberOfStakes slots, and a new stake evicts and destroys the oldest one, capping
 * how many stay in the scene. A loaded-stake sprite is hidden on each shot and shown again after
 * half the new cooldown. Start must run before firing, because it captures the sprite colours and
 * allocates the buffer.
 */
using UnityEngine;
using System.Collections;

public class VampireStakeWeaponManagerScript : GunWeaponManager {
    /// <summary>
    /// The buffer is sized from this in Start, and the index is wrapped by it, so it must be
    /// positive.
    /// </summary>
    public int maxNumberOfStakes = 15;
	public GameObject loadedStake;
	
	tk2dSprite sprite;
	/// <summary>
	/// The unload colour is the authored loaded colour with alpha set to 0, so hiding and showing
	/// only changes transparency.
	/// </summary>
	Color unload;
	Color loaded;
	/// <summary>
	/// The next slot to overwrite, always between 0 and maxNumberOfStakes - 1.
	/// </summary>
	int curStakeIndex;
	GameObject[] allStakes;
	
	protected override void Start () {
		base.Start();
		
		sprite = loadedStake.GetComponent<tk2dSprite>();
		loaded = sprite.color;
		unload = loaded;
		unload.a = 0;
		
        allStakes = new GameObject[maxNumberOfStakes];
	}
	
	public override void WeaponManagerAction (GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		// Both cooldown arrays are indexed by weapon level and need an entry for every level.
		float coolDownTime = coolDownClick[GetWeaponLevel()];
		float autoFireTime = coolDownAutoFire[GetWeaponLevel()];
		bool isFiring = false;
		
		justReloaded = false;
		
		if (boss == null) {
			boss = PlayScene.instance.GetBoss();
		}
		
		// The launcher sits 0.3 units from the touch, toward the boss head. Example: touch at
		// (0,0) and head at (3,4) give direction (0.6,0.8), so the launcher goes to (0.18,0.24),
		// with z picked for draw order.
		if (iTouchType == TouchType.OnBegan) {
			weaponActive = true;
			kickStart = -1;
			
			Vector3 direction = Vector3.zero;
			if (boss != null) {
				direction = boss.head.transform.position - iBeganPos;
				direction.Normalize();
			}
			Vector3 position = iBeganPos + direction * 0.3f;
			
			if (isGunInFrontOfBoss) {
				position.z = -0.54f;
			}
			else {
				position.z = -0.48f;
			}
			
			theTransform.position = position;
			
			if (boss != null) {
				RotateLauncher(theTransform.localPosition - boss.head.transform.position);
				
				flipScale = 1;
				// The sprite is mirrored when the head is to the left, so the launcher faces the
				// boss.
				if (boss.head.transform.position.x < theTransform.position.x) {
					flipScale = -1;
				}
				
				Vector3 localScale = theTransform.localScale;
				theTransform.localScale = 
					new Vector3(flipScale*Mathf.Abs(localScale.x), localScale.y, localScale.z);
			}
			
			// Auto-fire during a drag waits for this timer as well as the normal cooldown.
			initialAutoFireTimer = coolDownInitialAutoFire;
		}
		else if (iTouchType == TouchType.OnMoved) {
			Vector3 turnTowards = iEndedPos - theTransform.position;
						
			RotateLauncher(turnTowards);
			
			if (initialAutoFireTimer <= 0 && coolDownTimer <= 0) {
				isFiring = true;

				coolDownTimer = autoFireTime;
			}
		}
		else if (iTouchType == TouchType.OnEnded) {
			if (allowManualFiring) {
				if (coolDownTimer <= 0) {
					isFiring = true;

					coolDownTimer = coolDownTime;
				}
			}
		}
		
		if (isFiring)
		{

			if (WeaponTrigger != null && !TriggerRotated)
			{
				WeaponTrigger.transform.Rotate(0, 0, -flipScale*Mathf.Abs(TriggerRotation));
				TriggerRotated = true;
			}
			
			WeaponScript ws = CreateWeapon(iTouchedGO, theTransform.position, iEndedPos, launchForce, iTouchType);
			
			// When no weapon is created, nothing below runs for this call.
			if (ws == null)
				return;
			
			// remove current stake at index
			if (allStakes[curStakeIndex] != null) {
				// A stake that has a WeaponScript is removed through DestroyWeapon, so its own
				// teardown runs. A plain object is simply destroyed.
				WeaponScript attachedWS = allStakes[curStakeIndex].GetComponent<WeaponScript>();
				
				// if script, call attached destroy method, else destroy gameObject
				if (attachedWS != null) {
					attachedWS.DestroyWeapon();
				}
				else {
					Destroy(allStakes[curStakeIndex]);
				}
			}
			
			// update allStakes at current index
			allStakes[curStakeIndex] = ws.gameObject;
			
			// update index
			curStakeIndex++;
			// Example: with 15 slots, the 16th shot wraps to slot 0 and evicts the first stake.
			curStakeIndex %= maxNumberOfStakes;
			
			if (pumpDelay.Length > 0)
				DoPump(pumpDelay[GetWeaponLevel()]);
			
			if (kickDist.Length > 0 && kickTime.Length > 0)
				DoKick(iEndedPos - theTransform.position);

			if (bulletShellPrefab != null && bulletShellPopTransform != null)
				PopBulletShell(bulletShellPopTransform.position);
			
			sprite.color = unload;
			// coolDownTimer was just set above. With a 0.4 s cooldown, the loaded stake reappears
			// after 0.2 s.
			StartCoroutine(loadStake(coolDownTimer/2));
		}
		
		if (iTouchType == TouchType.OnEnded)
		{
			// On release the launcher is parked off screen and the trigger is rotated back,
			// whether or not it fired.
			theTransform.position = GHConst.POS_OFF_SCREEN;
			
			if (WeaponTrigger != null && TriggerRotated)
			{
				WeaponTrigger.transform.Rotate(0, 0, flipScale*Mathf.Abs(TriggerRotation));
				TriggerRotated = false;
			}
			
			weaponActive = false;
		}
	}

	private IEnumerator loadStake(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		
		sprite.color = loaded;
	}
}
