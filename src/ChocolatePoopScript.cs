/*
 * A thrown poop piece that sticks to whatever it first hits: it parents itself there, drops its
 * rigidbody and turns its collider into a trigger. If it sticks to a body part it is marked as on
 * the boss, and a head hit may instead have the boss eat it. Once it is a trigger, touching a body
 * part, or the bottom wall while on the boss, gives the boss a spin. It then leaves a random
 * remains sprite on the boss head or body, spawns the collide effect and destroys the piece. A
 * detonation callback subscribed in Start splashes remains onto the camera instead.
 */
using UnityEngine;
using System.Collections;

public class ChocolatePoopScript : MonoBehaviour 
{
	public AudioClip	creationSound;
	public AudioClip	collideSound;
	public GameObject[]	poopRemains;
	public GameObject 	poopCollidePS;
	public float		chanceToEatPoop = 0.3f;
	
	protected bool		attached = false;
	
	protected bool		attachedToBoss = false;
	
	protected void Start()
	{
		if (creationSound != null)
		{
			GHTool.PlaySound(creationSound, transform.position);
		}
		// Start expects a DetonatableObjectScript on the same object.
		gameObject.GetComponent<DetonatableObjectScript>().detonateCall += DetonationExplosion;
	}
	
	protected virtual void OnCollisionEnter(Collision iCollision)
	{
		if (attached == false)
		{
			// The piece rides along with whatever it hit, and losing its rigidbody stops it from
			// moving on its own.
			transform.parent = iCollision.transform;
			
			Destroy(transform.rigidbody);
			
			// From here on, contacts arrive through OnTriggerEnter, not this method.
			collider.isTrigger = true;
			
			attached = true;
			
			if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
			{
				attachedToBoss = true;
				
				// With the default chance of 0.3, about three in ten head hits are eaten. Destroy
				// is deferred to the end of the frame, so the sound below still plays.
				if (iCollision.gameObject.name.Contains("head") && Random.value < chanceToEatPoop)
				{
					BossScript bossScript = PlayScene.instance.GetBoss();
					
					if (bossScript != null)
					{
						bossScript.MakeBossFat(20);
						bossScript.PlayChewingAction(3);
						Destroy(gameObject);
						
					}
				}
			}
			
			if (collideSound != null)
			{
				GHTool.PlaySound(collideSound, iCollision.transform.position);
			}
		}
	}
	
	protected virtual void OnTriggerEnter(Collider iCollider)
	{
		bool shouldDestroy = false;
		bool fallToFloor = false;
		
		if (iCollider.gameObject.tag == GHConst.TAG_BODY_PART)
		{
			shouldDestroy = true;
			// StartCoroutine runs spinBoss up to its first yield at once, so the spin is applied
			// before this piece is destroyed below.
			StartCoroutine(spinBoss());
		}
		else if (attachedToBoss && iCollider.gameObject.name == "BottomWall")
		{
			shouldDestroy = true;
			fallToFloor = true;
			StartCoroutine(spinBoss());
		}
		
		if (shouldDestroy)
		{
			GameObject poopRemain = null;
			
			// With an empty array, no remains are left.
			if (poopRemains.Length > 0)
			{
				// Spawned off screen, then placed after it is parented.
				poopRemain = Instantiate(poopRemains[Random.Range(0, poopRemains.Length)], GHConst.POS_OFF_SCREEN, Quaternion.identity) as GameObject;
			}
			
			if (poopRemain != null)
			{
				float tRndPos = 0;
				// Head hits and floor falls go on the head with a wider spread of ±0.15; body hits
				// get ±0.1.
				if (iCollider.gameObject.name.Contains("head") || fallToFloor)
				{
					poopRemain.transform.parent = PlayScene.instance.GetBossHeadTransform();
					tRndPos = 0.15f;
				}
				else
				{
					poopRemain.transform.parent = PlayScene.instance.GetBossBodyTransform();
					tRndPos = 0.1f;
				}
				
				poopRemain.transform.localPosition = new Vector3(Random.Range(- tRndPos, tRndPos), Random.Range(- tRndPos, tRndPos), -0.01f);
				poopRemain.transform.Rotate(Vector3.forward, Random.Range(0f, 360f));
			}
			
			if (poopCollidePS != null)
			{
				PlayScene.instance.InstantiateManagedGO(poopCollidePS, transform.position, Quaternion.identity);
			}
			
			
			
			Destroy(gameObject);
		}
	}
	
	IEnumerator spinBoss()
	{
		Transform bossBodyT = PlayScene.instance.GetBossBodyTransform();
		
		float ftMultiplier = 1;
		
		// Spins in the same direction the body already turns, or positive when it is still.
		if (bossBodyT.rigidbody.angularVelocity.z < 0)
		{
			ftMultiplier = -1;
		}
		
		// No extra push if the boss is already rising faster than 2 or spinning faster than 5
		// about z.
		if (bossBodyT.rigidbody.velocity.y > 2 || Mathf.Abs(bossBodyT.rigidbody.angularVelocity.z) > 5f)
		{
			yield break;
		}
		
		bossBodyT.rigidbody.AddExplosionForce(1, bossBodyT.position, 1, 1, ForceMode.VelocityChange);
		bossBodyT.rigidbody.AddTorque(0, 0, 500 * ftMultiplier, ForceMode.VelocityChange);
		
		yield return null;
	}
	
	protected void DetonationExplosion()
	{
		if (poopCollidePS != null)
		{
			PlayScene.instance.InstantiateManagedGO(poopCollidePS, transform.position, Quaternion.identity);
		}
	
		if (poopRemains.Length > 0)
		{
			// Splashes one random remains prefab onto the camera at this position.
			PlayScene.instance.mainCameraScript.AddRemainsToCamera(poopRemains[Random.Range(0, poopRemains.Length)], transform.position, 0.3f, Quaternion.identity, 360f, Vector3.one * 2, 0.7f);
		}
		
		Destroy(gameObject);
		
	}
	
}
