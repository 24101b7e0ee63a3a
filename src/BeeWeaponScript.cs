/*
 * Runs a swarming bee weapon. Every live bee registers in a shared static list and gets one of
 * three rotating update groups. Only the group whose turn it is recomputes its steering force in a
 * given frame, and the turn advances after bees.Count Update calls. Each bee applies its stored
 * force every frame and has its speed clamped. A bee dies when its hits reach health, or on
 * touching another weapon when health is 1. After deathTime an AutoDestroyObject fades and removes
 * it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class BeeWeaponScript : WeaponScript {
	
	/// <summary>
	/// Shared by every bee: Start adds to it, OnDestroy removes from it, and
	/// CalculateSwarmBehaviour walks it to find neighbours.
	/// </summary>
	private static List<BeeWeaponScript> bees = new List<BeeWeaponScript>();
	/// <summary>
	/// Ids are handed out round-robin: the first three bees get 0, 1 and 2, and the fourth wraps
	/// back to 0.
	/// </summary>
	private static int currentIDAssignment = 0;
	private static int totalIDs = 3;
	/// <summary>
	/// currentUpdateID selects the group that recomputes forces; totalBeesUpdated counts Update
	/// calls since the group last advanced.
	/// </summary>
	private static int currentUpdateID = 0;
	private static int totalBeesUpdated = 0;
	private static float cohesionFactor = 0.6f;
	private static float alignFactor = 0.2f;
	private static float separateFactor = 0.7f;
	/// <summary>
	/// This array and maxSpeed are indexed by weaponLevelInInt, so that value must be 0 or 1 here.
	/// </summary>
	private static float[] beeAcc = {10.0f, 20.0f};
	/// <summary>
	/// Neighbours count toward cohesion only between 0.15 and 0.9 apart, and toward separation only
	/// below 0.15.
	/// </summary>
	private static float minCohesionDist = 0.9f; // if outside, cohesion works
	private static float maxSeparateDist = 0.15f; // if too close, separation works
	private static float[] maxSpeed = {0.99f, 0.99f};
	private static Vector3 upVector = new Vector3(0.0f, 0.0f, 0.0f);
	protected Rigidbody thePhysics;
	
	private static float leftBound = -1.5f;
	private static float rightBound = 1.5f;
	private static float topBound = 1.0f;
	private static float botBound = -1.0f;
	
	public float deathTime = 2.0f;
	
	private bool alive = true;
	private bool hasInitDeath = false;
	/// <summary>
	/// Kept across frames so bees outside the current update group keep pushing with their last
	/// computed force.
	/// </summary>
	private Vector3 forceToAdd = new Vector3(0.0f, 0.0f, 0.0f);
	private Vector3 randomPos = new Vector3(0.0f, 0.0f, 0.0f);
	private float timeOfDeath;
	private int id;
	protected int hitCount = 0;
	public int health = 1;
	
	protected override void Start() {
		base.Start();
		thePhysics = gameObject.GetComponent<Rigidbody>();
		hitCount = 0;
		id = currentIDAssignment;
		currentIDAssignment = (currentIDAssignment + 1) % totalIDs;
		// to get it out of the player
		gameObject.GetComponent<SphereCollider>().isTrigger = true;
		// The collider stays a trigger for one second, then NotTrigger makes it collide normally.
		StartCoroutine(NotTrigger());
		
		bees.Add(this);
	}
	
	protected IEnumerator NotTrigger() {
		yield return new WaitForSeconds(1);
		gameObject.GetComponent<SphereCollider>().isTrigger = false;
	}
	
	protected void OnDestroy() {
		bees.Remove(this);
	}
	
	/// <summary>
	/// With 6 bees, six calls move currentUpdateID from 0 to 1. With an empty list, every call
	/// advances it.
	/// </summary>
	public static void IncrementCurrentUpdateID() {
		totalBeesUpdated++;
		if (totalBeesUpdated >= bees.Count) {
			totalBeesUpdated = 0;
			currentUpdateID = (currentUpdateID + 1) % totalIDs;
		}
	}
	
	protected override void Update() {
		if (alive) {
			// Other bees skip the neighbour scan this frame and reuse their old forceToAdd.
			if (currentUpdateID == id) {
				CalculateSwarmBehaviour();
			}
			
			thePhysics.AddForce(forceToAdd);
			// At level 0, a speed of 2 is rescaled to 0.99 along the same direction.
			if (thePhysics.velocity.magnitude > maxSpeed[weaponLevelInInt]) {
				thePhysics.velocity = thePhysics.velocity.normalized;
				thePhysics.velocity *= maxSpeed[weaponLevelInInt];
			}
			
			GHTool.RotateTo(gameObject, upVector, 1.0f);
			// Moving right flips the sprite with x scale -1; otherwise it uses the normal scale.
			if (thePhysics.velocity.x > 0) {
				theTransform.localScale = new Vector3(-1, 1, 1);
			}
			else {
				theTransform.localScale = new Vector3(1, 1,1 );
			}
		}
		else if ((timeOfDeath < Time.time - deathTime) && !hasInitDeath) {
			hasInitDeath = true;
			AutoDestroyObject autoDestroy = gameObject.AddComponent<AutoDestroyObject>();
			autoDestroy.destroyTime = 10;
			autoDestroy.fadeOut = true;
			autoDestroy.fadeOutTime = 2.3f;
			autoDestroy.fadeOutOnly = false;
			autoDestroy.effectsTime = 1;
			
			// space ship does not have sushiFloors activated
			if (PlayScene.instance.GetCurrentStageID() != StageID.Spaceship) {
				autoDestroy.jumpDirectionForce = 50.0f;
				autoDestroy.jumpUpwardForce = 30.0f;
				autoDestroy.jumpOffScreen = true;
				autoDestroy.jumpDirectionLeft = true;
				autoDestroy.jumpDirectionRight = true;
			}
		}
		
		// Dead bees call this too, so they still count toward advancing the update group.
		IncrementCurrentUpdateID();
	}
	
	private void CalculateSwarmBehaviour() {
		forceToAdd = new Vector3(0, 0, 0);
		
		Vector3 currentPos = theTransform.position;
		Vector3 swarmCohesion = new Vector3(0.0f, 0.0f, 0.0f);
		Vector3 swarmSeparate = new Vector3(0.0f, 0.0f, 0.0f);
		Vector3 swarmAlign = new Vector3(0.0f, 0.0f, 0.0f);
		
		foreach(BeeWeaponScript bee in bees) {
			if (!bee.alive || bee == this) { continue; }
			Vector3 beePos = bee.transform.position;
			float distance = (beePos - currentPos).magnitude;
			
			if (distance < minCohesionDist && distance > maxSeparateDist) {
				// Weighted by 1/distance: a neighbour 0.5 away adds a vector of length 2.
				swarmCohesion += (beePos - currentPos).normalized / distance;
			}
			if (distance < maxSeparateDist) {
				swarmSeparate += (currentPos - beePos).normalized / distance;
			}
		}
		
		// prevent 0 vector for normalization
		if (bees.Count > 1) {
			swarmCohesion.Normalize();
			swarmCohesion *= beeAcc[weaponLevelInInt];
			swarmCohesion *= cohesionFactor;
			forceToAdd += swarmCohesion;
			
			swarmSeparate.Normalize();
			swarmSeparate *= beeAcc[weaponLevelInInt];
			swarmSeparate *= separateFactor;
			forceToAdd += swarmSeparate;
		}
		
		BossScript boss = PlayScene.instance.GetCurrentBoss();
		// Without a boss, only cohesion and separation drive the bee.
		if (boss == null) { return; }
		randomPos = boss.head.gameObject.transform.position;
		// The target is re-randomised each recompute: up to 0.6 either side of the head and
		// between 0.03 below and 0.6 above it.
		randomPos += new Vector3(Random.Range(-0.6f, 0.6f), Random.Range(-0.03f, 0.6f), 0);
		
		swarmAlign = randomPos - currentPos;
		swarmAlign.Normalize();
		swarmAlign *= beeAcc[weaponLevelInInt];
		swarmAlign *= alignFactor;
		forceToAdd += swarmAlign;
	}
	
	protected override void OnCollisionEnter(Collision iCollision) {
		if (alive) {
			if (theTransform == null) { return; }

			GameObject newPS = null;
			// The hitCount < health guard caps the number of boss damage calls at health.
			if (hitCount < health && iCollision.gameObject.tag == GHConst.TAG_BODY_PART) {
				newPS = PlayScene.instance.InstantiateManagedGO(explosionPSOnBossPrefab[weaponLevelInInt], transform.position, Quaternion.identity);
				if (newPS != null) {
					newPS.transform.position = theTransform.position;
				}
				SendBossDamage(iCollision);
				hitCount++;
			}
			
			if (hitCount >= health) {
				alive = false;
				timeOfDeath = Time.time;
				
				thePhysics.useGravity = true;
				thePhysics.mass = 0.8f;
				this.gameObject.GetComponent<GHSpriteAnimationScript>().isAnimating = false;
				GHTool.SetNewColor(this.gameObject.GetComponent<tk2dSprite>(), new Color(0.6f, 0.5f, 0.4f, 0.9f));
				
				DoExplosion(newPS, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult,theTransform.position);
				
				// stop audio loop
				this.gameObject.GetComponent<AudioRepeatScript>().StopLoop();
				this.gameObject.GetComponent<AudioRepeatScript>().enabled = false;
				
				// Pushes whatever the bee hit with an explosion force of 2000 and a radius of 5.
				if (iCollision.gameObject.rigidbody) {
					iCollision.gameObject.rigidbody.AddExplosionForce(2000,theTransform.position,5);
				}
			}
			
			// A one-hit bee also dies on touching any object carrying a WeaponScript, whether or
			// not it is a body part.
			if (health == 1 && iCollision.gameObject.GetComponent<WeaponScript>() != null) {
				newPS = PlayScene.instance.InstantiateManagedGO(explosionPSOnBossPrefab[weaponLevelInInt], transform.position, Quaternion.identity);
				if (newPS != null) {
					newPS.transform.position = theTransform.position;
				}
				hasCollided = true;
				alive = false;
				timeOfDeath = Time.time;
				
				thePhysics.useGravity = true;
				thePhysics.mass = 0.8f;
				this.gameObject.GetComponent<GHSpriteAnimationScript>().isAnimating = false;
				GHTool.SetNewColor(this.gameObject.GetComponent<tk2dSprite>(), new Color(0.6f, 0.5f, 0.4f, 0.9f));
				
				DoExplosion(newPS, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
				
				// stop audio loop
				this.gameObject.GetComponent<AudioRepeatScript>().StopLoop();
				this.gameObject.GetComponent<AudioRepeatScript>().enabled = false;
				
				if (iCollision.gameObject.rigidbody) {
					iCollision.gameObject.rigidbody.AddExplosionForce(2000,theTransform.position,5);
				}
			}
		}
	}
	
}
