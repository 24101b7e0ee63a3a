/*
 * A football that can deal boss damage once, plays reactions on hard body-part hits, and destroys
 * itself after maxHitCount hard hits or 15 seconds. hasHitGround is set after every collision, so
 * only the first contact can trigger the 20% reaction roll and the explosion. Spinning on a wall
 * starts a 10-second check that completes Objective66 if fast spin continues. OnCollisionStay and
 * OnCollisionExit cancel that check when the spin drops or contact ends.
 */
using UnityEngine;
using System.Collections;

public class FootBallWeaponScript : FoodWeaponScript
{
	#region PUBLIC PROPERTIES
	public int maxHitCount = 3;
	#endregion
	
	#region PRIVATE PROPERTIES
	protected int hitCount;
	private bool stillSpinning;
	private bool hasHitGround;
	private bool doneDamage;
	#endregion
	
	#region GAMECODE

	protected override void Start () {
		base.Start();
		hasCollided = false;
		// Started by name so that StopCoroutine with the same string can cancel it when the hit
		// limit comes first.
		StartCoroutine("DelayStartDestroy", 15.0f);
	}

	protected override void OnCollisionEnter (Collision collision) {
		if (collision.gameObject.tag == GHConst.TAG_BODY_PART) {
			//e.g. medium collision on ground, low collision --> ground, nothing happens
			float velocity = collision.relativeVelocity.sqrMagnitude;
			if (velocity >= velocityToExplode) {
				
				// Only a first contact qualifies. 20% of those use the false-flag damage call,
				// then non-head parts get the kick reaction half the time and everything else gets
				// the dumb action.
				if (hasHitGround == false && Random.value < 0.2f) {
					if(doneDamage == false) {
						SendBossDamage(collision, false);
						doneDamage = true;
					}

					//hit head or body?
					if(collision.gameObject.name != "head" && Random.value < 0.5f) {
						//ouch outside the head region
						PlayScene.instance.GetCurrentBoss().PlayBossKickInTheNutsAction(0.7f);
						GHTool.PlaySound(collideBossSounds, transform.position);

					} else {
						//otherwise -> bleh!
						PlayScene.instance.GetCurrentBoss().PlayDumbAction();
					}
				}else {
					if(doneDamage == false) {
						SendBossDamage(collision);
						doneDamage = true;
					}
					GHTool.PlaySound(collideBossSounds, transform.position);
				}
				
				//show explosion on boss, after getting damage
				if (hasHitGround == false) {
					DoExplosion(transform.position);
				}
				
				hitCount++;

				// Removing the collider stops further collisions, and the object is destroyed two
				// seconds later.
				if (hitCount >= maxHitCount) {
					StopCoroutine("DelayStartDestroy");
					StartCoroutine(DelayDestroy(2.0f));
					Destroy(collider);
				}
			}
		} else {
			GHTool.PlaySound(collideWallSounds, transform.position);
		}

		if (collision.gameObject.tag == GHConst.TAG_WALL) {
			// An angular speed about y above 20 radians per second counts as spinning. Restarting
			// the coroutine resets its 10-second wait.
			if (Mathf.Abs(rigidbody.angularVelocity.y) > 20f) {
				stillSpinning = true;
				StopCoroutine("Spinning");
				StartCoroutine("Spinning");
			}
		}

		hasHitGround = true;

	}

	protected void OnCollisionStay (Collision iCollision) {
		if (iCollision.gameObject.tag == GHConst.TAG_WALL) {
			if (Mathf.Abs(rigidbody.angularVelocity.y) < 20f) {
				stillSpinning = false;
				StopCoroutine("Spinning");
			}
		}
	}

	protected void OnCollisionExit (Collision iCollision) {
		if (iCollision.gameObject.tag == GHConst.TAG_WALL) {
			stillSpinning = false;
			StopCoroutine("Spinning");
		}
	}
	#endregion

	#region IENUMERATOR

	protected IEnumerator Spinning () {
		yield return new WaitForSeconds(10.0f);
		if (Mathf.Abs(rigidbody.angularVelocity.y) > 20f && stillSpinning) {
			if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective66).objectiveState == ObjectiveState.Showing) {
				GameModel.instance.CompleteObjective(ObjectiveID.Objective66);
			}
		} else {
			print("NOT Complete");
		}
	}

	protected IEnumerator DelayStartDestroy (float iInterval) {
		yield return new WaitForSeconds(iInterval);
		StartCoroutine(DelayDestroy(2.0f));
		Destroy(collider);
	}

	protected IEnumerator DelayDestroy (float iInterval) {
		yield return new WaitForSeconds(iInterval);
		DestroyWeapon();
	}
	#endregion
}
