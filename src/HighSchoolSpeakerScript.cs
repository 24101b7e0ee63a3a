/*
 * A base speaker that loses one hit point each time it is struck by a rigidbody faster than the
 * square root of minVelSqr, at most once per hitCoolDown. At zero HP it switches to the broken
 * sprite, sets isBroken and spawns the broken effect. From then on every collision goes to
 * OnBrokenCollisionEnter, which subclasses override. playSoundWavePS spawns a wave effect parented
 * to soundWaveTran.
 */
using UnityEngine;
using System.Collections;

public class HighSchoolSpeakerScript : StageObjectScript {

	public AudioClip soundDmgHit;
	public GameObject soundWavePS;
	public Transform soundWaveTran;
	public string WorkingImageName = null;
	public string BrokenImageName = null;
	public int MaxHitPoints = 5;
	public float hitCoolDown = 1f;
	public float minVelSqr = 30f;
	public GameObject brokenEffectPrefab;
	
	protected int HP;
	protected bool canBeHit;
	protected bool isBroken;
	
	protected override void Start() {
		base.Start();
		HP = MaxHitPoints;
		canBeHit = true;
		isBroken = false;
		SetupSparksPS();
	}

	protected override void Update() {
		base.Update();
	}
	
	public bool IsBroken() {
		return isBroken;
	}
	
	public void playSoundWavePS() {
		if (soundWavePS != null && soundWaveTran != null) {
			PlayScene.instance.InstantiateManagedGO(soundWavePS, soundWaveTran.position, Quaternion.identity).transform.parent = soundWaveTran;
		}
	}
	
	protected void OnCollisionEnter(Collision iCollision) {
		if (HP > 0) {			
			if (canBeHit && iCollision.gameObject.rigidbody) {
				// Comparing squared speed avoids a square root. With minVelSqr 30, a body needs a
				// speed above about 5.48.
				if (iCollision.gameObject.rigidbody.velocity.sqrMagnitude > minVelSqr) {
					HP--;
				
					canBeHit = false;
				
					GHTool.PlaySound(soundDmgHit, transform.position);
					StartCoroutine(DelayAllowHit(hitCoolDown));

					// Breaking runs only on the hit that brings HP to exactly 0, and later
					// collisions take the else branch.
					if (HP == 0) {
						DestroyWorkingSpeaker();
					}
				}
			}
		}
		else {
			OnBrokenCollisionEnter(iCollision);
		}
	}
	
	protected virtual void DestroyWorkingSpeaker() {
		SwitchToBrokenImage();
		isBroken = true;
		
		// Add some particle effects
		if (brokenEffectPrefab != null) {
			PlayScene.instance.InstantiateManagedGO(brokenEffectPrefab, transform.position, Quaternion.identity);
		}
	}
	
	protected void SwitchToBrokenImage() {
		tk2dSprite sprite = gameObject.GetComponent<tk2dSprite>();
		if (sprite != null) {
			if (BrokenImageName != null && BrokenImageName.Trim() != string.Empty ) {
				int broken = sprite.GetSpriteIdByName(BrokenImageName);
				// Only ids above 0 are applied, otherwise the current sprite stays.
				if (broken > 0) {
					sprite.spriteId = broken;
				}
			}
		}
	}
	
	protected virtual void OnBrokenCollisionEnter(Collision iCollision) {
		
	}
	
	protected IEnumerator DelayAllowHit(float iInterval) {
		yield return new WaitForSeconds(iInterval);
		canBeHit = true;
	}
	
	protected void SetupSparksPS() {
	}
}
