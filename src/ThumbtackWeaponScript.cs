/*
 * Works like a stuck arrow, with an optional rated-R blood effect. The inherited arrow collision
 * runs first for every contact, then the tack attaches to the boss or wall under the same flags
 * the knife uses, becoming a child of the hit object. In rated-R mode a stab can spawn a blood
 * spurt parented to the tack.
 */
using System;
using UnityEngine;

public class ThumbtackWeaponScript : ArrowWeaponScript
{	
	public GameObject RatedRBloodSpurtPrefab;
	/// <summary>
	/// Compared with Random.value, which lies in [0, 1], so the default gives about a one-in-three
	/// chance on each collision.
	/// </summary>
	public float chanceToBloodSpurt = 0.33f;
	
	protected override void OnCollisionEnter(Collision iCollision)
	{			
		//check if we are colliding on a valid place
		Transform targetTransform = iCollision.transform; 		
		// Called before any attach flags change, so the base class sees the state from before this
		// contact.
		base.OnCollisionEnter(iCollision);
		if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
		{
			if (!hasAttached && willAttachToBoss )
			{
				hasAttached = true;	
				hasStabbedBoss = true;
			}
			
			if (PlayScene.instance.IsBackWall(targetTransform.position))
			{
				
			}
		}
		else if(iCollision.gameObject.tag == GHConst.TAG_WALL || doWallExplosionOnOthers)
		{
			if (!hasAttached && willAttachToWall && canCollideWall)
			{
				hasAttached = true;
			}			
		}
		else
		{
			if (!hasAttached && willAttachToWall && canCollideWall)
			{
				hasAttached = true;
			}			
		}
		
		
		if (hasAttached)
		{	
			Destroy(gameObject.rigidbody);
			theTransform.parent = iCollision.transform; 		
			Vector3 newPos = theTransform.localPosition;
			if (weaponInFrontOfBoss)
			{
				newPos.z = -0.03f;
			}
			else
			{
				newPos.z = +0.03f;	
			}
			theTransform.localPosition = newPos;
			theTransform.rotation = initialRotation;
			if (destroyColliderAfterStabbed)
			{
				gameObject.collider.enabled = false;
			}
		}
		
		// hasStabbedBoss stays set after a boss stab, so later collisions can also roll for blood.
		if (GameModel.IsRatedR() && 
			hasStabbedBoss && 
			UnityEngine.Random.value < chanceToBloodSpurt &&
			RatedRBloodSpurtPrefab != null) 
		{
			GameObject bloodSpurt = Instantiate(RatedRBloodSpurtPrefab, transform.position, transform.rotation) as GameObject;
			bloodSpurt.transform.parent = transform;
		}
		
		if (destroyAfterExplosion)
		{
			DestroyWeapon();
		}
	}
}
