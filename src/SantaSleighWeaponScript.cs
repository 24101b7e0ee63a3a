/*
 * Drives a sleigh that explodes once on a body-part trigger, dealing boss damage, or on a wall
 * trigger entered after a grace delay that starts at its first wall contact. Either explosion
 * spawns the matching prefab, leaves remains on what it touched, shakes the camera and destroys
 * the weapon. enableWavingSanta swaps the sitting figure for the waving one and starts two
 * coroutines that restart each other to rock the arm.
 */
using UnityEngine;
using System.Collections;

public class SantaSleighWeaponScript : WeaponScript
{
	public GameObject sittingSanta;
	public GameObject wavingSanta;
	public GameObject wavingSantaArm;
	public float waveTime = 0.2f;
	public float wavingAngle = 15f;
	public AudioClip santaSound;
	/// <summary>
	/// Seconds between the first wall contact and the moment walls can make the sleigh explode.
	/// </summary>
	public float wallCollisionTimer = 0.4f;
	
	private bool hasHitBoss = false;
	private bool hasHitWall = false;
	private bool collideOnWall = false;
	private bool timerStarted = false;
	
	public virtual void enableWavingSanta() {
		if (santaSound != null) {
			GHTool.PlaySound(santaSound, gameObject.transform.position);	
		}
		
		if (sittingSanta != null && wavingSanta != null) {
			sittingSanta.SetActive(false);
			wavingSanta.SetActive(true);
			
			// Lets start waving
			StartCoroutine("WaveRight", waveTime);
		}
	}
	
	/// <summary>
	/// Waits, then turns the arm to +wavingAngle over waveTime and hands off to WaveLeft, which
	/// mirrors it; with the defaults the arm swings between 15 and -15 degrees about z every 0.2 s
	/// until the arm is null or the object is gone.
	/// </summary>
	private IEnumerator WaveRight(float sleep) {
		if (wavingSantaArm != null) {
			
			yield return new WaitForSeconds(sleep); 
			Vector3 wavingSantaArmAngle = new Vector3(0f, 0f, wavingAngle);
			Quaternion LocRot = Quaternion.identity;
			LocRot.eulerAngles = wavingSantaArmAngle;
			GHTool.RotateTo(wavingSantaArm, LocRot.eulerAngles, waveTime);
			
			StartCoroutine("WaveLeft", waveTime);
		}
	}
	
	private IEnumerator WaveLeft(float sleep) {
		if (wavingSantaArm != null) {
			
			yield return new WaitForSeconds(sleep); 
			Vector3 wavingSantaArmAngle = new Vector3(0f, 0f, -wavingAngle);
			Quaternion LocRot = Quaternion.identity;
			LocRot.eulerAngles = wavingSantaArmAngle;
			GHTool.RotateTo(wavingSantaArm, LocRot.eulerAngles, waveTime);
			
			StartCoroutine("WaveRight", waveTime);
		}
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
			// Only the first wall contact starts the timer, and that contact never explodes; since
			// this runs on trigger entry, a later wall entry after the timer is needed.
			if (!collideOnWall && !timerStarted) {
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
				CreateRemains(iCollider.gameObject, iCollider.transform.position, remainPrefabs[0]);
			}
			
			PlayScene.instance.mainCameraScript.shakeCamera(0.115f, 0.015f);
			
			DestroyWeapon();
		}
	}
	
	protected IEnumerator StartWallCollideTimer() {
		// yield on a new YieldInstruction that waits for the specified number of seconds
		yield return new WaitForSeconds(wallCollisionTimer);
		collideOnWall = true;
	}
}
