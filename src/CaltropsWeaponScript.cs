/*
 * Handles a caltrop's hits. A collision with a body part faster than one unit per second damages
 * the boss, plays an explosion, and may pin the caltrop to that part. A pinned caltrop loses its
 * collider and rigidbody and becomes a child of the part. It then raises destroyWeaponDelegate at
 * once and removes itself after destroyTime. OnDestroy skips the delegate for pinned caltrops, so
 * it is raised once per caltrop.
 */
using UnityEngine;
using System.Collections;

public class CaltropsWeaponScript : WeaponScript {
	public AudioClip[] onCollideSame;
	protected GameObject stabbedBodyPart;
	public float StickRatio = 0.7f;

	/// <summary>
	/// Set only on the pinning path, and read by OnDestroy.
	/// </summary>
	private bool destroiedDelegateAlreadyCalled;

	protected override void OnCollisionEnter (Collision iCollision) {
		if (iCollision.relativeVelocity.sqrMagnitude > 1) {
			if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART) {
				SendBossDamage (iCollision);
				DoExplosion (explosionPSOnBossPrefab [Random.Range (0, explosionPSOnBossPrefab.Length)], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, iCollision.transform.position);

				// With StickRatio 0.7, Random.value exceeds it about 30% of the time, so roughly
				// three fast body-part hits in ten try to stick.
				if (Random.value > StickRatio) {
					stabbedBodyPart = iCollision.gameObject;
					// LetGo returns false when the struck part's collider still overlaps the
					// caltrop's position, and only then does the caltrop pin.
					if (LetGo () == false) {
						Destroy (collider);
						Destroy (rigidbody);
						Vector3 pos = iCollision.contacts [0].point;
						// Uses the same fixed z that the cannon gives its shells.
						pos.z = -0.54f;
						transform.position = pos;
						transform.parent = iCollision.transform;
						isDestroied = true;
						if (destroyWeaponDelegate != null) {
							destroiedDelegateAlreadyCalled = true;
							destroyWeaponDelegate (this);
						}
						StartCoroutine (destroyRemains ());
					}
				}
			}
			// Runs for any fast hit, body part or not: touching another weapon with the same
			// weaponID plays onCollideSame.
			if (iCollision.gameObject.GetComponent<WeaponScript> () != null && iCollision.gameObject.GetComponent<WeaponScript> ().weaponID == gameObject.GetComponent<WeaponScript> ().weaponID && onCollideSame != null) {
				GHTool.PlaySound (onCollideSame, transform.position);
			}
		}
	}

	protected override void OnDestroy () {
		if (destroiedDelegateAlreadyCalled == true) {
			return;
		}
		if (destroyWeaponDelegate != null) {
			destroyWeaponDelegate (this);
		}
	}

	protected override void DoExplosion (GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition) {
		base.DoExplosion (iExplosionPrefab, iForce, iTorque, iRadius, iUpwardMult, iPosition);
	}
	
	protected bool LetGo () {
		// A tiny sphere of radius 0.01 at the caltrop's centre; null entries in the result are
		// skipped.
		Collider[] colliders = Physics.OverlapSphere (transform.position, 0.01f);
		bool returnValue = true;
		foreach (Collider col in colliders) {
			if (col == false) {
				continue;
			}
			if (col.gameObject == stabbedBodyPart) {
				returnValue = false;
			}
		}
		return returnValue;
	}
	
	IEnumerator destroyRemains () {
		yield return new WaitForSeconds (destroyTime);
		Destroy (gameObject);
	}
}
