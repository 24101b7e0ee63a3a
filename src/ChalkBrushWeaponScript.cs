/*
 * Runs one thrown chalk brush through its lifetime. Start plays a sound, blows the brush up by
 * scaleMultiplier and tweens it back over 0.5 s with its collider off. A coroutine then turns the
 * collider on, spawns BrushPS and pushes the brush upward with extra spin. Collisions are handled
 * only after that point and only until the first floor or body-part hit. A body-part hit leaves
 * remains, explodes, damages the boss and may complete Objective6. Independently, after 25 s the
 * collider is destroyed, and 2 s later DestroyWeapon stops the timed coroutines and runs the base
 * cleanup.
 */
using UnityEngine;
using System.Collections;

public class ChalkBrushWeaponScript : FPSWeaponScript
{
	public GameObject	BrushPS;
	/// <summary>
	/// Becomes true only once DelayAddTorqueAndForce finishes its wait; until then both collision
	/// handlers do nothing.
	/// </summary>
	protected bool doneMoveTo;
	/// <summary>
	/// One-way latch: once set by the floor or a body part, all later contacts are ignored.
	/// </summary>
	protected bool hitTheFloor;
	protected bool firstStayHit;
	
	public float scaleMultiplier = 1;
	
	public float rndForceMultiplier = 100;
	public float moreTorqueMultiplier = 0.5f;
	
	protected override void Start()
	{
		GHTool.PlaySound(creationSounds, transform.position);
		
		// For example, with a multiplier of 2 the brush jumps to double size, and the ScaleTo
		// below shrinks it back to its prefab size.
		Vector3 tTmpScale = this.transform.localScale * scaleMultiplier;
		this.transform.localScale = tTmpScale;
		
		doneMoveTo = false;
		hitTheFloor = false;
		firstStayHit = true;
		
		// The collider stays off while the brush scales in; DelayAddTorqueAndForce turns it back
		// on.
		this.gameObject.collider.enabled = false;
		
		GHTool.ScaleTo(gameObject, this.transform.localScale / scaleMultiplier, 0.5f);
		
		// The 0.5 s delay matches the scale tween. DelayDropOff is started by name so
		// StopCoroutine("DelayDropOff") in DestroyWeapon can stop it.
		StartCoroutine(DelayAddTorqueAndForce(0.5f));	
		StartCoroutine("DelayDropOff", 25f);
	}
	
	protected IEnumerator DelayAddTorqueAndForce(float iInterval)
	{
		yield return new WaitForSeconds(iInterval);
		
		GHTool.PlaySound(collideWallSounds,transform.position);
		
		gameObject.collider.enabled = true;
		
		doneMoveTo = true;
		
		PlayScene.instance.InstantiateManagedGO(BrushPS, transform.position, Quaternion.identity);
		
		// Adds spin along the current spin axis; if the brush is not spinning, the normalized
		// vector is zero and no torque is added.
		Vector3 moreTorgue = rigidbody.angularVelocity.normalized * moreTorqueMultiplier;
		rigidbody.AddTorque(moreTorgue);
		
		// The x part is in [-0.25, 0.25] and y is 3, so with the default multiplier of 100 the
		// push is up to ±25 sideways and 300 upward.
		Vector3 rndForce = new Vector3((Random.value - .5f) /2, 3, 0);
		rigidbody.AddForce(rndForce * rndForceMultiplier);	
	}
	
	protected override void OnCollisionEnter(Collision iCollision)
	{
		if(doneMoveTo && !hitTheFloor)
		{
			// Reaching the floor only sets the latch, with no effects.
			if(iCollision.gameObject.name == "BottomWall")
			{
				hitTheFloor = true;
			}
			
			if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
			{
				hitTheFloor = true;
				
				if (attachRemain && remainsOnHitPrefab != null)
				{
					GameObject tBoardRemains = Instantiate(remainsOnHitPrefab, transform.position, Quaternion.identity) as GameObject;
					
					// Remains go at the first contact point, nudged 0.0001 toward negative z, and
					// are parented to the hit part so they move with it.
					Vector3 tPos = iCollision.contacts[0].point;
					tPos.z -= 0.0001f;
					
					tBoardRemains.transform.position = tPos;
					tBoardRemains.transform.parent = iCollision.gameObject.transform;
				}
				
				DoExplosion(iCollision.contacts[0].point);
				SendBossDamage(iCollision);
				hitTheFloor = true;
				// The objective completes only while it is in the Showing state.
				if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective6).objectiveState == ObjectiveState.Showing)
				{
			        GameModel.instance.CompleteObjective(ObjectiveID.Objective6);
				}
			}
		}
	}
	/// <summary>
	/// Repeats the enter handling for contacts that persist; the hitTheFloor latch still limits the
	/// effects to one hit.
	/// </summary>
	protected void OnCollisionStay(Collision iCollision)
	{
		if(doneMoveTo && !hitTheFloor)
		{
			firstStayHit = false;
			if(iCollision.gameObject.name == "BottomWall")
			{
				hitTheFloor = true;
			}
			
			if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
			{
				if (attachRemain && remainsOnHitPrefab != null)
				{
					GameObject tBoardRemains = Instantiate(remainsOnHitPrefab, transform.position, Quaternion.identity) as GameObject;
					
					Vector3 tPos = iCollision.contacts[0].point;
					tPos.z -= 0.0001f;
					
					tBoardRemains.transform.position = tPos;
					tBoardRemains.transform.parent = iCollision.gameObject.transform;
				}
				
				DoExplosion(iCollision.contacts[0].point);
				SendBossDamage(iCollision);
				hitTheFloor = true;
					if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective6).objectiveState == ObjectiveState.Showing)
				{
			        GameModel.instance.CompleteObjective(ObjectiveID.Objective6);
				}
			}
		}
	}
	
	public override void DestroyWeapon()
	{
		// Stopped by the same names used to start them; the coroutine started with an IEnumerator
		// in Start can't be stopped this way.
		StopCoroutine("DelayDropOff");	
		StopCoroutine("DelayDestroy");
		
		base.DestroyWeapon();
	}
	
	protected IEnumerator DelayDropOff(float iInterval)
	{
		yield return new WaitForSeconds(iInterval);
		
		// Only the collider goes here; the object lasts 2 more seconds before DelayDestroy removes
		// it.
		Destroy(this.collider);
		
		StartCoroutine("DelayDestroy", 2f);
	}
	
	protected IEnumerator DelayDestroy(float iInterval)
	{
		yield return new WaitForSeconds(iInterval);
		
		DestroyWeapon();
	}
}
