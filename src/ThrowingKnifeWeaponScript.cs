/*
 * Makes a thrown knife stick where it hits. Body-part hits may attach it to the boss and mark a
 * stab before the inherited arrow collision runs, while other hits may attach it to the wall when
 * allowed. Once attached, it loses its rigidbody, becomes a child of the hit object at a fixed
 * depth offset and returns to its initial rotation.
 */
using UnityEngine;

public class ThrowingKnifeWeaponScript : ArrowWeaponScript
{	
	protected override void OnCollisionEnter(Collision iCollision)
	{			
		//check if we are colliding on a valid place
		Transform targetTransform = iCollision.transform; 	
		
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
			// Runs only for body-part hits, after hasAttached and hasStabbedBoss have been set.
			base.OnCollisionEnter(iCollision);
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
			// Removing the rigidbody stops physics, so the knife follows its new parent.
			Destroy(gameObject.rigidbody);
			theTransform.parent = iCollision.transform; 		
			Vector3 newPos = theTransform.localPosition;
			// Sets the local Z to ±0.03 so the knife draws in front of or behind the object it is
			// stuck to.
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
		if (destroyAfterExplosion)
		{
			DestroyWeapon();
		}
	}
}
