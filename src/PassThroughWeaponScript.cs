/*
 * A weapon that passes through boss parts through trigger colliders. On entering a body part, or
 * while staying in one when activateTriggerStay is set, it damages the part, plays the boss
 * explosion effect and plays a sound. hasCollidedBoss blocks repeat hits until RunHitCoolDownTimer
 * clears it after hitCoolDownTime.
 */
using UnityEngine;
using System.Collections;

public class PassThroughWeaponScript : WeaponScript {

	public float hitCoolDownTime = .5f;
	protected bool hasCollidedBoss = false;
	public bool activateTriggerStay = false;
	
	public virtual void OnTriggerEnter(Collider iCollider)
	{
		//boss hit for the first time
		if ( (iCollider.gameObject.tag == GHConst.TAG_BODY_PART) && !hasCollidedBoss)
		{
			SendBossDamage(iCollider);
			StopCoroutine("RunHitCoolDownTimer");
			StartCoroutine(RunHitCoolDownTimer());
			
			DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque,
						explosionRadius,	explosionUpwardMult,	iCollider.gameObject.transform.position);
			
			GHTool.PlaySound(collideBossSounds, transform.position);
		}
	}
	
	public virtual void OnTriggerStay(Collider iCollider)
	{
		if(activateTriggerStay)
		{
			if ( (iCollider.gameObject.tag == GHConst.TAG_BODY_PART) && !hasCollidedBoss)
			{
				// Only the stay path sets the flag, so stay hits come at most once per
				// hitCoolDownTime.
				hasCollidedBoss = true;
				SendBossDamage(iCollider);
				StopCoroutine("RunHitCoolDownTimer");
				StartCoroutine(RunHitCoolDownTimer());
				
				DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque,
							explosionRadius,	explosionUpwardMult,	iCollider.gameObject.transform.position);
				
				GHTool.PlaySound(collideBossSounds, transform.position);
			}
		}
	}
	
	protected IEnumerator RunHitCoolDownTimer()
    {
        yield return new WaitForSeconds(hitCoolDownTime);
        // Clearing the flag re-enables hits on whatever body part the weapon overlaps.
        hasCollidedBoss = false;

    }	
}
