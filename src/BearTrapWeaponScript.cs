/*
 * Bear trap that clamps onto the first body part it hits, or onto a mouse weapon, with a
 * FixedJoint. On a clamp it swaps its sprite to BearTrap2 and plays a sound and an explosion.
 * After a delay, EndHold releases the joint, restores the BearTrap1 sprite, turns the colliders
 * into triggers and starts the AutoDestroyObject removal. isClamped and theJoint keep a trap from
 * clamping twice.
 */
using WeaponManagerJSON;
using UnityEngine;
using System.Collections;

public class BearTrapWeaponScript : WeaponScript {
	private bool isClamped;
	private FixedJoint theJoint;

	public GameObject weight;
	public float holdTime = 3.0f;

	public AudioClip BearTrapSound;

	public GameObject mouse;

	protected override void OnCollisionEnter(Collision iCollision) {
		if (isClamped == true) {
			return;
		}
		if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART) {
			if (theJoint != null) {
				return;
			}
			tk2dSprite mySprite = GetComponent<tk2dSprite>();
			int spriteId = mySprite.GetSpriteIdByName("BearTrap2"); 
			mySprite.spriteId = spriteId;

			// With a break force of 3500, a strong pull can tear the trap off before holdTime runs
			// out.
			theJoint = gameObject.AddComponent<FixedJoint>();
			isClamped = true;
			theJoint.breakForce = 3500.0f;

			var myBodyPart = iCollision.gameObject.GetComponent<BodyPart>();
			var bearTrapPosition = transform.position;
			// The body part is moved to the trap's x and y but keeps its own z, so the joint forms
			// with the part inside the jaws.
			bearTrapPosition.z = myBodyPart.transform.position.z;
			myBodyPart.gameObject.transform.position = bearTrapPosition;

			theJoint.connectedBody = myBodyPart.gameObject.rigidbody;
			GHTool.PlaySound(BearTrapSound, transform.position, 0.5f);

			DoExplosion(explosionPSOnBossPrefab[Random.Range(0, explosionPSOnBossPrefab.Length - 1)], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, gameObject.transform.position);

			// About 20% of clamps send damage with the false flag and make a living boss rage with
			// an Ouch0 sound.
			if (Random.value > 0.8) {
				SendBossDamage(iCollision, false);
				if (!PlayScene.instance.GetBoss().IsBossDead())
				{
					PlayScene.instance.GetBoss().SetBossExpressionWithSound(BossExpression.Rage, BossSound.Ouch0);
				}
			}
			else {
				SendBossDamage(iCollision);
			}


			StartCoroutine(BreakHold(holdTime));
		}
		else if (iCollision.gameObject.name == "FastFoodMousePrefab(Clone)" && theJoint == null) {

			// The mouse is removed through its own WeaponScript.
			iCollision.gameObject.GetComponent<WeaponScript>().DestroyWeapon();

			tk2dSprite mySprite = GetComponent<tk2dSprite>();
			int spriteId = mySprite.GetSpriteIdByName("BearTrap2"); 
			mySprite.spriteId = spriteId;

			// No connectedBody is set, so this FixedJoint pins the trap to the world for the
			// 3-second hold.
			theJoint = gameObject.AddComponent<FixedJoint>();

			GHTool.PlaySound(BearTrapSound, transform.position, 0.5f);
			
			DoExplosion(explosionPSOnBossPrefab[Random.Range(0, explosionPSOnBossPrefab.Length - 1)], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, gameObject.transform.position);

			// The objective completes only while it is in the Showing state.
			if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective21).objectiveState == ObjectiveState.Showing) {
				GameModel.instance.CompleteObjective(ObjectiveID.Objective21);
			}
			
			StartCoroutine(BreakHold(3.0f));
			
		}
	}

	public void EndHold() {
		if (theJoint != null) {
			theJoint.connectedBody = null;
			DestroyObject (theJoint);
		}

		tk2dSprite mySprite = GetComponent<tk2dSprite>();
		int spriteId = mySprite.GetSpriteIdByName("BearTrap1"); 
		mySprite.spriteId = spriteId;

		// As triggers, the trap and its weight stop colliding physically during the removal.
		GetComponent<Collider>().isTrigger = true;
		if (weight != null) {
			weight.GetComponent<Collider>().isTrigger = true;
		}
		DoExplosion(explosionPSOnBossPrefab[Random.Range(0, explosionPSOnBossPrefab.Length - 1)], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, gameObject.transform.position);

		// An AutoDestroyObject component is needed on the same object. The coroutine is started on
		// that component, so it runs under that script.
		AutoDestroyObject autoDestroyObjectScript = GetComponent<AutoDestroyObject>();
		
		autoDestroyObjectScript.StartCoroutine(autoDestroyObjectScript.doDestroyObject());
	}

	private IEnumerator BreakHold (float waitTime) {
		yield return new WaitForSeconds(waitTime);

		EndHold();
	}
}
