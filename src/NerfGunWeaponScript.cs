/*
 * A foam dart that handles only its first collision, choosing between sticking and bouncing away,
 * and later falls off the boss when the boss's head moves fast.
 */
using UnityEngine;

public class NerfGunWeaponScript : ArrowWeaponScript {
	public float chanceToBounceOff;
	
	protected bool alreadyCollide;
	public float minVelocityToRemoveDarts = 50;
	
	protected override void OnCollisionEnter(Collision iCollision) {
		if (alreadyCollide) {
			return;
		}
		// A body-part hit whose roll reaches chanceToBounceOff clears both attach flags; any other
		// hit removes the collider, schedules removal after 10 seconds and allows attaching.
		if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART && Random.Range(0f, 0.999f) >= chanceToBounceOff) {
			willAttachToBoss = false;
			willAttachToWall = false;
		} else {
			Destroy(gameObject.collider);
			gameObject.AddComponent<destroyThisTimed>().destroyTime = 10f;
			willAttachToBoss = true;
			willAttachToWall = true;
		}
		base.OnCollisionEnter(iCollision);
		alreadyCollide = true;
	}
	protected override void Update() {
		base.Update();
		if (hasAttached && boss != null) {
			// Compares squared speed, so the default 50 means about 7.07 units per second. The
			// dart then unparents, gets physics and a random sideways push, and is removed after 2
			// seconds.
			if ((boss.head.rigidbody.velocity).sqrMagnitude > minVelocityToRemoveDarts) {
				theTransform.parent = null;
				gameObject.AddComponent<Rigidbody>();
				Destroy(gameObject.collider);
				gameObject.rigidbody.AddForce(Random.Range(-200f, 200f), Random.Range(-200f, 200f), 0);
				gameObject.AddComponent<destroyThisTimed>().destroyTime = 2;
			}
		}
	}
	
	
}
