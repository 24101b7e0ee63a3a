/*
 * Pushes a boss body part away from the arm and damages it on trigger contact, limited by a
 * cooldown. Staying in contact repeats the same logic, so a body part held against the arm is hit
 * once every cooldownAfterHit seconds.
 */
using System;
using System.Collections;
using UnityEngine;

public class TubeManArmWeaponScript : WeaponScript
{	
	private bool hitCooldown;
	
	public float cooldownAfterHit = 0.5f;
	public float pushForce = 50;
	
	protected void OnTriggerEnter(Collider iCollision)
	{
		if (hitCooldown) return;
		if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
		{	
			
			// The force points from the arm to the body part, normalised and scaled to pushForce.
			Vector3 newForce = iCollision.gameObject.transform.position - transform.position;
			newForce.Normalize();
			newForce = newForce * pushForce;
			iCollision.gameObject.rigidbody.AddForce(newForce);	
			SendBossDamage(iCollision);
			// The coroutine sets hitCooldown before its first yield, so the flag is already on
			// when this call returns.
			StartCoroutine(HitCooldown());
		}	
		
	}
	
	protected void OnTriggerStay(Collider iCollision)
	{
		
		OnTriggerEnter(iCollision);
	}	
	
	private IEnumerator HitCooldown()
	{	
		hitCooldown = true;
		yield return new WaitForSeconds(cooldownAfterHit);	
		hitCooldown = false;
	}
}
