/*
 * Crossbow bolt that sticks into the first thing it hits and explodes after explosionTime. Start
 * records the launch position, which OnCollisionEnter compares with the hit position to push a
 * struck body part along the flight direction. The collision also strips physics, parents the bolt
 * to the hit object and starts StartCountDown, which calls Boom to damage, sever and push what
 * lies within explosionRadius before destroying the bolt.
 */
using UnityEngine;
using System.Collections;

public class CrossbowArrowWeaponScript : ArrowWeaponScript {

	
	Vector3 startPos;
	Vector3 endPos;
	
	//Time from when the arrow sticks on the boss till it explodes
	public float explosionTime;
	
	
	public GameObject[] explosionPrefab;
	
	public float[] chanceToSeverLimbsOnHit;
		
	protected override void Start()
	{
		base.Start ();
		
				
		startPos = transform.position;
		
		Vector3 newRotation = initialRotation.eulerAngles;
		// Turns the stored rotation half a turn about z; it is reapplied when the bolt attaches.
		newRotation.z += 180;
		initialRotation.eulerAngles = newRotation;
	}
	
	protected override void OnCollisionEnter(Collision iCollision)
	{
		if(hasAttached)
		{
			return;	
		}
		else
		{
			hasAttached=true;
		}
		
		endPos = transform.position;
		
		// Removing the rigidbody and collider freezes the bolt in place and stops further
		// collisions.
		Destroy(rigidbody);
		Destroy(collider);
		StartCoroutine(StartCountDown());
		
		if(iCollision.gameObject.tag==GHConst.TAG_BODY_PART)
		{
			SendBossDamage(iCollision);
			GHTool.PlaySound(collideBossSounds[0]);
			
			// A flight from (0,0) to (3,4) gives the direction (0.6,0.8), which is then scaled by
			// explosionForce.
			Vector3 newForce = endPos - startPos;
			newForce.z = 0.0f;//do not allow 3d change
			newForce = newForce.normalized;
			newForce *= explosionForce;
			iCollision.gameObject.rigidbody.AddForce(newForce);
			
			Vector3 newTorque = Vector3.zero;
			newTorque.z = explosionTorque;
			if(Random.value > 0.5)
			{
				newTorque.z *= -1;
			}
			PlayScene.instance.GetCurrentBoss().body.rigidbody.AddTorque(newTorque);
		}
		else if(iCollision.gameObject.tag==GHConst.TAG_WALL)
		{
			GHTool.PlaySound(collideWallSounds[0]);
		}
		
		if(hasAttached)
		{
			theTransform.parent=iCollision.transform;
			Vector3 localPos = theTransform.localPosition;
			
			if(weaponInFrontOfBoss)
			{
				// A small local z offset draws the bolt just in front of or behind the part it
				// sticks to.
				localPos.z = -0.03f;
			}else
			{
				localPos.z = 0.03f;
			}
			theTransform.localPosition = localPos;
			theTransform.rotation=initialRotation;
		}
	}
	
	protected IEnumerator StartCountDown()
	{
		yield return new WaitForSeconds(explosionTime);
		Boom();
	}
	
	void Boom()
	{
		float radius 		= explosionRadius;
		float power 		= explosionForce;
		float upwardMult 	= explosionUpwardMult;
		
		Vector3 explosionPos = gameObject.transform.position;
		Vector3 newPos = explosionPos;
		
		if(explosionPSInFrontOfBoss) {
			newPos.z = -0.54f;
		}
		
		
		// Damage, sounds and forces happen only when this level has an explosion prefab; the bolt
		// is destroyed either way.
		if (explosionPrefab[weaponLevelInInt] != null)
		{
			Instantiate(explosionPrefab[weaponLevelInInt], newPos, Quaternion.identity);
			
			if (explosionSounds.Length > 0)
			{
				GHTool.PlaySound(explosionSounds, transform.position);
			}	
			
			if (explosionForce > 1.0f)
			{
				Collider[] colliders = Physics.OverlapSphere (explosionPos, radius);
			
				BodyPart bodyPart;
				
				foreach (Collider obj in colliders)
				{
					if (!obj)
						continue;
					
					bodyPart = obj.gameObject.GetComponent<BodyPart>();
					
					if(bodyPart != null)
					{
						// Only the main body takes damage; other parts can only be severed, and
						// only in rated-R mode.
						if(bodyPart.bodyPartType==BodyPartType.Body)
						{
							SendBossDamage(bodyPart);
						}else if(GameModel.IsRatedR() && Random.value < chanceToSeverLimbsOnHit[weaponLevelInInt])
						{
							PlayScene.instance.GetBoss().SeverBossLimb(bodyPart.gameObject);
						}
						
					}
					
					if (obj.rigidbody)
					{
						obj.rigidbody.AddExplosionForce (power, explosionPos, radius, upwardMult);
					}
				}
			}
		}
		
		DestroyWeapon();
	}
}
