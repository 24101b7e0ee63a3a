/*
 * Controls a fired arrow that can home in on the boss body and stick to whatever it hits. Update
 * pushes it toward the boss, turns it along its velocity and caps its speed. OnCollisionEnter
 * first runs the base damage and explosion handling. On attaching, it removes the rigidbody,
 * parents the arrow to the hit transform and can disable its collider. Sticking to walls and other
 * objects waits until the coroutine started in Start sets canCollideWall.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

// missiles
public class ArrowWeaponScript : WeaponScript
{
	protected const float	MIN_FLY_TIME_TO_STAB_WALL		= 0.02f;	// time must be at least this long to stab Background walls (avoid removing collider too early)
	
	protected FixedJoint	stabJoint;
	
	public bool				homingEnabled;
	public float			homingForce		= 100.0f;
	public float			homingMaximumSpeed = 2.0f;
	public float			homingRotateSpeed = 500.0f;
	
	protected BossScript 		boss;
	public bool				willAttachToBoss = true;
	public bool				willAttachToWall = true;
	public bool				destroyColliderAfterStabbed = true;
	public bool				destroyAfterExplosion = true;
	
	protected bool			hasAttached;
	public	bool			bulletHoles;
	public	float			bulletChance = 0.30f;
	protected bool			hasStabbedBoss;
	
	protected bool			canCollideWall;
	
	protected Quaternion	initialRotation;
	
	// Use this for initialization
	protected override void Start ()
	{
		base.Start();
		
		StartCoroutine(StartCanCollideTimer());
		boss = PlayScene.instance.GetBoss();
		
		initialRotation = theTransform.rotation;
	}
	
	// Update is called once per frame
	protected override void Update ()
	{
		if(boss == null)
			boss = PlayScene.instance.GetBoss();
		
		if(boss == null)
			return;
		
		if(homingEnabled && gameObject.rigidbody != null)
		{
			// Scaling by mass gives the pull the same acceleration for any arrow mass.
			float homingForceFrame = homingForce * Time.deltaTime * gameObject.rigidbody.mass;
			gameObject.rigidbody.AddForce((boss.body.transform.position - gameObject.transform.position).normalized * homingForceFrame, ForceMode.Force);

			if(gameObject.rigidbody.velocity != Vector3.zero)
			{
				Quaternion bossLookRotation = Quaternion.LookRotation(gameObject.rigidbody.velocity, new Vector3(0,0,-1));
				bossLookRotation.x = 0; bossLookRotation.y = 0;
				// Slerp clamps its factor to 1, so with the default speed of 500 and a 0.02 s
				// frame (a factor of 10) the arrow snaps straight to its velocity direction.
				gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, bossLookRotation, Time.deltaTime*homingRotateSpeed);
			} 
			
			// A velocity of 3 with the default cap of 2 is rescaled to length 2 and keeps its
			// direction.
			if(gameObject.rigidbody.velocity.magnitude > homingMaximumSpeed)
				gameObject.rigidbody.velocity = (gameObject.rigidbody.velocity).normalized * homingMaximumSpeed;
		}
	}
	
	protected override void OnCollisionEnter(Collision iCollision)
	{
		Transform collideTransform = iCollision.transform;
		base.OnCollisionEnter(iCollision);

		// add bullet holes
		if(GameModel.IsRatedR() && !PlayScene.instance.GetBoss().IsBossDead() && bulletHoles && UnityEngine.Random.value < bulletChance){
			PlayScene.instance.GetBoss().addBulletHole(iCollision.gameObject);
		}
			
		// case 1: hits boss - attach until current weapon slot is changed (weapon removed)
		if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
		{
			// Hits on body parts attach without waiting for canCollideWall.
			if (!hasAttached &&
				willAttachToBoss)
			{
				hasAttached = true;
				hasStabbedBoss = true;
			}
			
			if (PlayScene.instance.IsBackWall(collideTransform.position))
			{
			}
		}
		// other objects
		else if (iCollision.gameObject.tag == GHConst.TAG_WALL ||
				 doWallExplosionOnOthers)
		{
			if (!hasAttached &&
				willAttachToWall &&
				canCollideWall)
			{
				hasAttached = true;
			}
		}
		else if (!hasAttached &&
				 willAttachToWall &&
				 canCollideWall)
		{
			hasAttached = true;
		}
		
		if (hasAttached)
		{
			// Without the rigidbody, physics no longer moves the arrow, so it follows its new
			// parent.
			Destroy(gameObject.rigidbody);
			
			theTransform.parent = collideTransform;
			
			Vector3 theLocalPosition = theTransform.localPosition;
			// A small local z puts the arrow just in front of or just behind the hit object, the
			// same side that InitWeaponScript chooses.
			if (weaponInFrontOfBoss)
			{
				theLocalPosition.z = -0.03f;
			}
			else 
			{
				theLocalPosition.z = +0.03f;
			}
			
			theTransform.localPosition = theLocalPosition;
			
			if (!homingEnabled)
			{
				theTransform.rotation = initialRotation;
			}
			
			if (destroyColliderAfterStabbed)
			{
				gameObject.collider.enabled = false;
			}
		}
		
		// This runs whether or not the arrow attached, so sticking only lasts when
		// destroyAfterExplosion is false.
		if (destroyAfterExplosion)
		{
			DestroyWeapon();
		}
	}
	
	protected IEnumerator StartCanCollideTimer()
	{
		// wait for arrow to fly "long" in the air before sticking it in the wall (if it doesn't hit anything before that)
		yield return new WaitForSeconds(MIN_FLY_TIME_TO_STAB_WALL);
		canCollideWall = true;
	}
}
