/*
 * Gun bullet that, unless flagged as a split child, splits after splitTime into a fan of child
 * bullets, then fades out after a hit or as its lifetime nears its end. Per-level arrays indexed
 * by weaponLevelInInt pick effects, angles, counts and delays, so each needs an entry for every
 * level in use. fadeStart schedules the fade, HandleFade shrinks the particles each frame once it
 * is reached, and FixedUpdate pushes the bullet against gravity.
 */
using UnityEngine;
using System.Collections;

public class DreddWeaponScript : GunWeaponScript {
	private float fadeStart;
	public float fadeTime = 1.0f;
	
	public GameObject splitGO;
	public AudioClip splitSound;
	public AudioClip firstCreateSound;
	public GameObject[] bulletPS = new GameObject[2];
	public GameObject[] bulletTrailPS = new GameObject[2];
	public GameObject[] splitPS = new GameObject[2];
	
	private GameObject thePS;
	private GameObject theTrailPS;
	
	private float thePSMax;
	private float theTrailPSMax;
	
	public float[] splitAngle = new float[2];
	public int[] splitCount = new int[2];
	public bool split = true;
	
	public float[] splitTime = new float[2];
	
	protected override void Start() {
		base.Start ();
		// An odd whole-number spread angle is raised to the next even one, e.g. 45 becomes 46.
		if (splitAngle[weaponLevelInInt]%2 == 1) {
			splitAngle[weaponLevelInInt] += 1;	
		}
		thePS = PlayScene.instance.InstantiateManagedGO(bulletPS[weaponLevelInInt],new Vector3(theTransform.position.x, theTransform.position.y, -.55f), Quaternion.identity);
		if (thePS != null) {
			thePS.transform.parent = theTransform;
			// The first start size is the 100% point that HandleFade scales down from.
			thePSMax = thePS.GetComponent<ParticleSystem>().startSize;
		}
		
		theTrailPS = PlayScene.instance.InstantiateManagedGO(bulletTrailPS[weaponLevelInInt], new Vector3(theTransform.position.x, theTransform.position.y, -.54f), Quaternion.identity);
		if (theTrailPS != null) {
			theTrailPS.transform.parent = theTransform;
			theTrailPSMax = theTrailPS.GetComponent<ParticleEmitter>().maxEmission;
		}
		
		if (split) {
			GHTool.PlaySound(firstCreateSound, theTransform.position);
			// Children get split = false right after instantiation, before their own Start runs,
			// so only the original bullet splits.
			SplitBullet();			
		}
		fadeStart = -1;
		doTimedDeath();
	}
	
	protected void SplitBullet() {
		StartCoroutine(WaitAndSplitBullet(splitTime[weaponLevelInInt]));
	}
	
	protected IEnumerator WaitAndSplitBullet(float waitSeconds) {
		yield return new WaitForSeconds(waitSeconds);
		// Unless a hit already moved the fade earlier, the timed fade is scheduled again from now.
		if (!hasCollided) {
			doTimedDeath();
		}
		
		PlayScene.instance.InstantiateManagedGO(splitPS[weaponLevelInInt], theTransform.position, Quaternion.identity);
		
		Vector3 launchVector = thePhysics.velocity;
		for (int i = 0; i < splitCount[weaponLevelInInt]; i += 1) {
			// Angles are evenly spaced upward from minus half the spread; e.g. spread 40 and count
			// 4 give -20, -10, 0 and 10, and the 0 slot is skipped, so three children spawn.
			float randomRotation = (-splitAngle[weaponLevelInInt] * .5f + splitAngle[weaponLevelInInt] * ((float) i / (float) splitCount[weaponLevelInInt]));
			GameObject resultGO = null;
			if (randomRotation == 0) {
				continue;	
			}
			
			resultGO = WeaponManagerHandler.InstantiateWeapon(splitGO);
			DreddWeaponScript result = resultGO.GetComponent<DreddWeaponScript>();
			result.split = false;
			result.InitWeaponScript(theTransform.position, weaponLevelInInt);
			
			launchVector = thePhysics.velocity;
			
			// Each child takes the parent's velocity rotated about the z axis by its angle.
			launchVector = Quaternion.Euler(0, 0, randomRotation) * launchVector;
			
			Transform RT = result.transform;
			result.rigidbody.velocity = launchVector;
			Quaternion tempLookAt = Quaternion.LookRotation(launchVector, new Vector3(0, 0, -1));
			tempLookAt.x = 0;
			tempLookAt.y = 0;
			RT.rotation = tempLookAt;
			// Moves the child 0.05 along its direction so it starts clear of the spawn point.
			RT.position += launchVector.normalized*.05f;
			
		}
		
		GHTool.PlaySound(splitSound, theTransform.position);
	}
	
	protected override void OnCollisionEnter(Collision iCollision) {
		// Only the first collision counts; HandleFade also sets hasCollided, so a fading bullet
		// ignores later hits.
		if (!hasCollided) {
			GameObject explosionGO = null;
			
			if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART) {
				explosionGO = GetExplosionPrefabOnBoss();
				GHTool.PlaySound(collideBossSounds, iCollision.transform.position);
				SendBossDamage(iCollision);
				hasCollided = true;
				doFadeDeath();
				if (iCollision.gameObject.rigidbody) {
					iCollision.gameObject.rigidbody.AddExplosionForce(explosionForce, theTransform.position, explosionRadius, explosionUpwardMult);
				}
			} else if (iCollision.gameObject.tag == GHConst.TAG_WALL) {
				explosionGO = GetExplosionPrefabOnWall();
				GHTool.PlaySound(collideWallSounds, iCollision.transform.position);
			}
			
			Vector3 psPosition = theTransform.position;
			if (explosionPSInFrontOfBoss) {
				psPosition.z = -.7f;	
			}
			

			
			if (explosionGO != null) {
				PlayScene.instance.InstantiateManagedGO(explosionGO, psPosition, Quaternion.identity);
			}
		}
	}
	
	protected override void Update() {
		HandleFade();
		base.Update();
	}
	
	/// <summary>
	/// Pulls the fade forward to now only if one is scheduled later; e.g. fadeStart 5.0 and a hit
	/// at 2.0 start the fade at 2.0.
	/// </summary>
	protected void doFadeDeath() {
		float newFade = Time.time;
		if (newFade < fadeStart && fadeStart > 0) {
			fadeStart = Time.time;
		}
	}
	
	protected void doTimedDeath() {
		// E.g. destroyTime 4 and fadeTime 1 start the fade 1 s from now, so it finishes 2 s before
		// destroyTime.
		fadeStart = Time.time + destroyTime - fadeTime*3;
	}
	
	protected void HandleFade() {
		float newTime = Time.time;
		if (newTime >= fadeStart) {
			hasCollided = true;
			// Runs linearly from 1 down to 0 over fadeTime and is held at 0 after; e.g. 0.25 s
			// into a 1 s fade gives 0.75.
			float percent = 1 - ((newTime - fadeStart)/fadeTime);
			if (newTime > fadeStart + fadeTime) {
				percent = 0;
			}
			ParticleSystem[] particleEmittersArray = gameObject.GetComponentsInChildren<ParticleSystem>();
	    	foreach (ParticleSystem pa in particleEmittersArray) {
				pa.startSize = thePSMax*percent;	
			}
			
			ParticleEmitter[] particleEmittersArray2 = gameObject.GetComponentsInChildren<ParticleEmitter>();
	    	foreach (ParticleEmitter pa2 in particleEmittersArray2) {
				// Legacy emitters stop spawning new particles at once rather than fading.
				pa2.minEmission = 0f;	
				pa2.maxEmission = 0f;	
			}
		}
	}
	
	void FixedUpdate() {
		// Each physics step adds a force of 2.5 times gravity pointing against it; if the body
		// also uses gravity, the net pull is 1.5 g upward.
		thePhysics.AddForce(-2.5f * Physics.gravity);
	}
}
