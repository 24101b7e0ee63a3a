/*
 * Makes a free-flying arrow stick into a boss body part or wall it enters, damage the boss and set
 * off an explosion.
 */
using UnityEngine;

public class CupidArrowWeaponScript : WeaponScript {
	protected void OnTriggerEnter(Collider iCollider) {
		if (transform.parent == null) {
			if (iCollider.gameObject.tag == GHConst.TAG_BODY_PART || iCollider.gameObject.tag == GHConst.TAG_WALL) {
				// Removing the rigidbody and collider freezes the arrow in place. The parent check
				// above stops an already stuck arrow from reacting again.
				Destroy(this.rigidbody);
				Destroy(this.collider);
				transform.parent = iCollider.gameObject.transform;
				Vector3 newPos = transform.localPosition;
				newPos.z = 0.03f;
				transform.localPosition = newPos;
				// 4% of hits dazzle the boss, and a fifth of those also play the dance first.
				if (Random.value < 0.04f) {
					if (Random.value < 0.2f) {
						PlayScene.instance.GetCurrentBoss().PlayDance1Action();
					}
					PlayScene.instance.GetCurrentBoss().PlayDazzledAction();
				}
				SendBossDamage(iCollider, false);
				float iForceTorque = explosionTorque;
				if (PlayScene.instance.GetBossBodyTransform().position.x > transform.position.x) {
					iForceTorque *= -1;
				}
				GHTool.PlaySound(collideBossSounds[0]);
				DoExplosion(explosionPSOnBossPrefab[0], explosionForce, iForceTorque, explosionRadius, explosionUpwardMult, transform.position);
			}
		}
	}
	
	
}
