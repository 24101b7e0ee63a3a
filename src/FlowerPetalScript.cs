/*
 * Drives swarming petal projectiles that fly toward the boss head, damage body parts on contact
 * and fall away once spent. Every live petal joins a shared static list in Start and leaves it in
 * OnDestroy. Ids are handed out round-robin over three groups. A shared counter moves to the next
 * group after as many Update calls as there are registered petals, so only one group recomputes
 * its steering per pass while every petal keeps applying its last force. A collision that uses up
 * the petal's health switches it to a falling, recoloured dead state, and the next Update destroys
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FlowerPetalScript : WeaponScript {
	protected Rigidbody thePhysics;
	/// <summary>
	/// Shared registry of petals. Its Count decides when the active update group advances.
	/// </summary>
	static List<FlowerPetalScript> bees = new List<FlowerPetalScript>();
	/// <summary>
	/// Next id to hand out. It cycles 0, 1, 2 because it wraps modulo totalIDs.
	/// </summary>
	static int currentIDAssignment = 0;
	static int totalIDs = 3;
	
	/// <summary>
	/// Group that recomputes swarm steering. totalBeesUpdated counts Update calls since the last
	/// advance.
	/// </summary>
	static int currentUpdateID = 0;
	static int totalBeesUpdated = 0;

	/// <summary>
	/// These weights are applied after each direction is normalized and scaled by beeAcc, so
	/// separation outweighs cohesion, which outweighs the pull toward the boss.
	/// </summary>
	static float cohesionFactor = 0.6f;
	static float alignFactor = 0.2f;
	static float separateFactor = 0.7f;

	/// <summary>
	/// Indexed by weaponLevelInInt, so only levels 0 and 1 have entries.
	/// </summary>
	static float[] beeAcc = new float[] {10.0f,20.0f};
	/// <summary>
	/// Petals between 0.15 and 0.9 units apart attract and closer ones repel; farther ones are
	/// ignored.
	/// </summary>
	static float minCohesionDist = 0.9f;
	static float maxSeparateDist = 0.15f;
	static float[] maxSpeed = new float[] {0.99f,0.99f};
	public int health = 1;
	//to allow for swarming behaviour and coordination with animations
	private int id;
	protected int hitCount;
	public float deathTime = 2.0f;
	private bool alive = true;

	static Vector3 upVector = new Vector3(0.0f,0.0f,0.0f);
	/// <summary>
	/// Result of the last swarm calculation, reapplied every Update, so petals outside the active
	/// group keep steering with their previous force.
	/// </summary>
	private Vector3 forceToAdd = new Vector3(0.0f,0.0f,0.0f);
	private Vector3 randomPos = new Vector3(0.0f,0.0f,0.0f);

	protected override void Start () {
		base.Start();
		thePhysics = gameObject.GetComponent<Rigidbody>();
		hitCount = 0;
		//swarming behaviour
		id = currentIDAssignment;
		// Example: with currentIDAssignment at 2, this petal gets id 2 and the counter wraps to 0.
		currentIDAssignment = ++currentIDAssignment%totalIDs;
		(GetComponent<SphereCollider>() as SphereCollider).isTrigger = true;
		// The collider is a trigger for the first second after spawning and becomes solid
		// afterwards.
		StartCoroutine(NotTrigger());
		bees.Add(this);
	}
	protected IEnumerator NotTrigger(){
		yield return new WaitForSeconds(1);
		(GetComponent<SphereCollider>() as SphereCollider).isTrigger = false;
	}
	protected override void OnDestroy () {
		bees.Remove(this);
	}
	/// <summary>
	/// Called once per petal Update. Example: with 6 petals, the sixth call resets the count and
	/// moves currentUpdateID from 0 to 1.
	/// </summary>
	public static void IncrementCurrentUpdateID(){
		totalBeesUpdated++;
		if (totalBeesUpdated >= bees.Count){
			totalBeesUpdated = 0;
			currentUpdateID = ++currentUpdateID%totalIDs;
		}
	}
	protected override void Update () {
		if(alive == true){
			if (currentUpdateID == id){
				CalculateSwarmBehaviour();
			}
		
			thePhysics.AddForce(forceToAdd);
			// A velocity above the level's limit is rescaled to exactly that length, keeping its
			// direction.
			if (thePhysics.velocity.magnitude > maxSpeed[weaponLevelInInt]){
				thePhysics.velocity = thePhysics.velocity.normalized;
				thePhysics.velocity*=maxSpeed[weaponLevelInInt];
			}
		
			GHTool.RotateTo(gameObject,upVector,1f);
			// The x scale is -1 while moving toward positive x and 1 otherwise.
			if (thePhysics.velocity.x > 0){
				theTransform.localScale = new Vector3(-1.0f,1.0f,1.0f);
			}else{
				theTransform.localScale = new Vector3(1.0f,1.0f,1.0f);
			}
		}else{
			// Destroying the object also removes it from bees through OnDestroy.
			Destroy(gameObject);
		}
		// Dead petals also count, so the pass length stays in step with bees.Count.
		IncrementCurrentUpdateID();
	}
	void CalculateSwarmBehaviour(){
		// Recomputed from zero each time. Alignment here is a pull toward the boss head, not
		// velocity matching.
		forceToAdd = new Vector3(0.0f,0.0f,0.0f);
		
		Vector3 thePos = theTransform.position;
		Vector3 cohesion = new Vector3(0.0f,0.0f,0.0f);
		Vector3 alignment = new Vector3(0.0f,0.0f,0.0f);
		Vector3 separation = new Vector3(0.0f,0.0f,0.0f);
		foreach (FlowerPetalScript bee in bees){
			if(!bee.alive || bee == this)
				continue;
			
			Vector3 beePos = bee.transform.position;
			float dis = (beePos - thePos).magnitude;
			//cohesion
			if (dis < minCohesionDist && dis > maxSeparateDist){
				// Dividing by distance weights nearer neighbours more: a neighbour at 0.3 adds a
				// vector of length about 3.3 before normalization.
				cohesion += (beePos - thePos).normalized/dis;
			}
			
			//separation
			if (dis < maxSeparateDist){
				separation += (thePos - beePos).normalized/dis;
			}
		}
		if (bees.Count > 1){
			//2 cohesion
			cohesion.Normalize();
			// Example at level 1: cohesion becomes 20 * 0.6 = 12 units of force and separation 20
			// * 0.7 = 14.
			cohesion *= beeAcc[weaponLevelInInt];
			cohesion *= cohesionFactor;
			forceToAdd += cohesion;
			//2 separation
			separation.Normalize();
			separation *= beeAcc[weaponLevelInInt];
			separation *= separateFactor;
			forceToAdd += separation;
		}
		BossScript theBoss = PlayScene.instance.GetBoss();
		// The target is the boss head, jittered up to 0.6 sideways and between -0.03 and 0.6
		// upward, and drawn again on each recalculation.
		randomPos = theBoss.head.transform.gameObject.transform.position;
		randomPos += new Vector3(Random.Range(-0.6f,+0.6f),Random.Range(-0.03f,0.6f),0.0f);
		alignment = randomPos - thePos;
		alignment.Normalize();
		// At level 0 this pull is 10 * 0.2 = 2 units.
		alignment *= beeAcc[weaponLevelInInt];
		alignment *= alignFactor;
		forceToAdd += alignment;
	}
	
	protected override void OnCollisionEnter (Collision iCollision) {
		if(alive == true){
			if (theTransform == null)
				return;
			GameObject thePS = null;
			// Damage counts only while hits stay below health. With health 1, the first body-part
			// hit deals damage and the block below then kills the petal.
			if (hitCount < health && iCollision.gameObject.tag == GHConst.TAG_BODY_PART){
				thePS = PlayScene.instance.InstantiateManagedGO(explosionPSOnBossPrefab[weaponLevelInInt],transform.position,Quaternion.identity) as GameObject;
				if (thePS != null) {
					thePS.transform.position = theTransform.position;
				}
				SendBossDamage(iCollision);

				// 10% chance of the dazzled action and another 10% of the short laugh.
				float randomHaha = Random.value;
				if (randomHaha < 0.1f) {
					PlayScene.instance.GetCurrentBoss().PlayDazzledAction();
				} else if (randomHaha < 0.2f) {
					PlayScene.instance.GetCurrentBoss().PlayLaughShort0Action();
				}

				hitCount++;
			}
			// Dead state: gravity is on, mass is lowered and the colour is faded, and the next
			// Update destroys the object.
			if (hitCount >= health){	
				alive = false;
				thePhysics.useGravity = true;
				thePhysics.mass = 0.8f;
				GHTool.SetNewColor(gameObject.GetComponent<tk2dSprite>() as tk2dSprite, new Color(0.6f,0.5f,0.4f,0.9f));
				DoExplosion(thePS,explosionForce,explosionTorque,explosionRadius,explosionUpwardMult,theTransform.position);
				//apply some force to the face
				if (iCollision.gameObject.rigidbody){
					// Pushes the hit object's rigidbody away from the petal with force 2000 within
					// radius 5.
					iCollision.gameObject.rigidbody.AddExplosionForce(2000.0f,theTransform.position,5.0f,0.0f);
				}
			}
			// A single-health petal also dies when struck by anything carrying a WeaponScript,
			// another petal included, and this path sends no boss damage.
			if (health == 1 && (iCollision.gameObject.GetComponent<WeaponScript>() as WeaponScript) != null){
				//getting hit by a weapon
				thePS = PlayScene.instance.InstantiateManagedGO(explosionPSOnBossPrefab[weaponLevelInInt],transform.position,Quaternion.identity) as GameObject;
				if (thePS != null) {
					thePS.transform.position = theTransform.position;
				}
				hasCollided = true;
				alive = false;
				thePhysics.useGravity = true;
				thePhysics.mass = 0.8f;
				GHTool.SetNewColor(gameObject.GetComponent<tk2dSprite>() as tk2dSprite, new Color(0.6f,0.5f,0.4f,0.9f));
				DoExplosion(thePS,explosionForce,explosionTorque,explosionRadius,explosionUpwardMult,theTransform.position);

				if (iCollision.gameObject.rigidbody){
					iCollision.gameObject.rigidbody.AddExplosionForce(2000.0f,theTransform.position,5.0f,0.0f);
				}
			}
		}	
	}
}
