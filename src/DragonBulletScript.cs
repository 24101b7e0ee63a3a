/*
 * Dragon projectile that, on collision, applies the wound type it was given, pushes struck body
 * parts sideways along x, and may leave a particle effect parented to whatever it hit.
 */
using UnityEngine;

public class DragonBulletScript : ArrowWeaponScript {
	
	public GameObject flameRemainsPS;
	private GameObject flameRemainsGO;

	public float forceX = 100f;
	public bool pushRight = true;
	public bool psRemain = true; // remain after collision, true for burn, false for freeze
	public WoundID woundType = WoundID.Burn;  // Type of remains to either burn or freeze.
	
	private bool setWoundType = false;
	
	protected override void OnCollisionEnter(Collision iCollision) {
		// woundID is copied on the first collision rather than at spawn, because
		// DragonScript.FireBullet assigns woundType only after the bullet has been instantiated
		// and initialised.
		if (!setWoundType) {
			woundID = woundType;
			setWoundType = true;
		}
		base.OnCollisionEnter(iCollision);	
		if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART) {
			if (!pushRight) {
				forceX *= -1;	
			}
			iCollision.gameObject.rigidbody.AddForce(forceX, 0, 0);	
			if (psRemain) {
				flameRemainsGO = PlayScene.instance.InstantiateManagedGO(flameRemainsPS, iCollision.contacts[0].point, Quaternion.identity);
				if (flameRemainsGO != null) {
					flameRemainsGO.transform.parent = iCollision.gameObject.transform;	
				}
			}
		} else if (psRemain) {
			// Hits on anything other than a body part leave remains only when Random.value exceeds
			// 0.5, so about half the time.
			if (Random.value > 0.5f) {
				flameRemainsGO = PlayScene.instance.InstantiateManagedGO(flameRemainsPS, iCollision.contacts[0].point, Quaternion.identity);
				if (flameRemainsGO != null) {
					flameRemainsGO.transform.parent = iCollision.gameObject.transform;	
				}
			}
		}
	}
}
