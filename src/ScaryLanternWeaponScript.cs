/*
 * Handles a lantern that explodes once on a body-part trigger, dealing boss damage, or on a wall
 * trigger entered at least WALL_COLLIDE_TIMER seconds after its first wall contact. Exploding goes
 * through the DoExplosion override, which places the blast in front of the boss if set, spawns
 * smallPumpkinsToSpawn chunks, applies force and torque, detaches the smoke and destroys the
 * weapon; remains are then created on the collided object.
 */
using UnityEngine;
using System.Collections;

public class ScaryLanternWeaponScript : WeaponScript
{
	public GameObject pumpkinChunkPrefab = null;
	public ParticleSystem smokeEffect = null;
	public int smallPumpkinsToSpawn = 5;
	
	private const float WALL_COLLIDE_TIMER = 0.2f;
	
	private bool hasHitBoss = false;
	private bool hasHitWall = false;
	private bool collideOnWall = false;
	private bool timerStarted = false;
	
	protected override void Start() {
		base.Start();
	}
	public void OnTriggerEnter(Collider iCollider) { 
		GameObject explosionPrefab = null;
		bool shouldExplode = false;

		// If weapon hits a body part, do the appropriate thing
		if (iCollider.gameObject.tag == GHConst.TAG_BODY_PART && !hasHitBoss) {
			explosionPrefab = GetExplosionPrefabOnBoss();
			GHTool.PlaySound(collideBossSounds, gameObject.transform.position);
			SendBossDamage(iCollider);
			shouldExplode = true;
			hasHitBoss = true;
		
	    // If weapon hits a wall, do the appropriate thing
		} else if (iCollider.gameObject.tag == GHConst.TAG_WALL && !hasHitWall) {
			Debug.Log("Hit wall: " + iCollider.name + " " + gameObject.transform.position.ToString());
			// The first wall contact only starts the timer; since this runs on entry, the lantern
			// must enter a wall trigger again after 0.2 s to explode.
			if (!collideOnWall && !timerStarted) {
				Debug.Log("Starting Timer");
				timerStarted = true;
				StartCoroutine(StartWallCollideTimer());
			}
			
			if (collideOnWall) {
				explosionPrefab = GetExplosionPrefabOnWall();
				GHTool.PlaySound(collideWallSounds, gameObject.transform.position);
				shouldExplode = true;
				hasHitWall = true;
			}
		}
		
		// If should explode, first explode.
		if (shouldExplode) {
			DoExplosion(explosionPrefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult,
						gameObject.transform.position);
			
			// create remains on the collided object.
			if (remainPrefabs.Length > 0) {
				// Runs after DoExplosion has called DestroyWeapon, and places remains at the
				// collided object's transform position rather than at the contact point.
				CreateRemains(iCollider.gameObject, iCollider.transform.position, remainPrefabs[0]);
			}
		}
	}
	
	protected override void DoExplosion(GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult,
										Vector3 iPosition) {
		// Bring the explosion in front of the boss
		Vector3 tmppos = iPosition; 
		if (explosionPSInFrontOfBoss) {
			tmppos.z = -0.7f; 
		}
		
		if (iExplosionPrefab != null) {
			PlayScene.instance.InstantiateManagedGO(iExplosionPrefab, tmppos, Quaternion.identity);
		}
		GHTool.PlaySound(explosionSounds, iPosition);
		PlayScene.instance.mainCameraScript.shakeCamera(0.1f, 0.02f);
		
		if (pumpkinChunkPrefab != null) {
			GameObject child = null;
			Vector3 childZPos = iPosition;
			// All chunks start at the same point with a fixed z; a count of zero or less spawns
			// none.
			childZPos.z = -0.541f;
			for (int i = 0; i < smallPumpkinsToSpawn; ++i) {
				child = PlayScene.instance.InstantiateManagedGO(pumpkinChunkPrefab, childZPos, Quaternion.identity);
			}
		}
		
		AddForceAndTorque(iForce, iTorque, iRadius, iUpwardMult, iPosition);
		
		if (smokeEffect != null) {
			// Detached so the smoke is no longer a child of the lantern when DestroyWeapon runs,
			// and emission stops so particles already emitted can fade out.
			smokeEffect.transform.parent = null; // Detach
			smokeEffect.enableEmission = false;
		}
		
		DestroyWeapon();
	}
	
	protected IEnumerator StartWallCollideTimer() {
		// yield on a new YieldInstruction that waits for the specified number of seconds
		yield return new WaitForSeconds(WALL_COLLIDE_TIMER);
		collideOnWall = true;
		Debug.Log("Timer Done");
	}

}
