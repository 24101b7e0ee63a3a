/*
 * A needle dart that sticks into the first body part or wall it touches, explodes three seconds
 * later, damages the boss only when stuck in a body part, and then removes itself.
 */
using UnityEngine;
using System.Collections;

public class NeedleGunWeaponScript : ArrowWeaponScript {
	public GameObject needleExplosionPrefab;
	public float[] needleDamageMultiplier = new float[2];	

	// Use this for initialization
	protected override void Start () {
		base.Start();
		hasAttached = false;
		boss = PlayScene.instance.GetBoss();
		initialRotation = theTransform.rotation;
	}

	protected override void OnCollisionEnter(Collision iCollision) {

		if (hasAttached) {
			return;
		}
		// Set before the tag check, so only the first collision of any kind is handled; hitting
		// anything else first leaves the needle unstuck, and it never explodes.
		hasAttached = true;

		if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART || iCollision.gameObject.tag == GHConst.TAG_WALL) {
			Destroy (rigidbody);
			Destroy(collider);
			theTransform.parent = iCollision.transform;
			// Keeps the local x and y under the new parent and sets local z to 0.03.
			Vector3 temp = theTransform.localPosition;
			// Changed from -.05 to .03f so that arrows will look better when clumped together
			temp.z = 0.03f;
			theTransform.localPosition = temp;
			theTransform.rotation = initialRotation;
			gameObject.collider.enabled = false;

			StartCoroutine(WaitAndExplode(iCollision,3));


			
		}
	}
	
	protected IEnumerator WaitAndExplode(Collision iCollision, int delay){

			yield return new WaitForSeconds(delay);

		if (needleExplosionPrefab != null) {
			DoExplosion(needleExplosionPrefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
		}

		if (iCollision.gameObject.tag ==  GHConst.TAG_BODY_PART) { 
			// Damage uses needleDamageMultiplier indexed by weapon level, so the array needs an
			// entry for each level in use.
			SendBossDamage(iCollision, 1, needleDamageMultiplier[weaponLevelInInt], false);
		}
		DestroyWeapon();
		
	}
	
	
}
