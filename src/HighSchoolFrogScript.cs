/*
 * Drives a thrown frog until it sticks. Start counts live frogs in a static counter, subscribes to
 * the boss death delegate and schedules DelayHitTheWall. Update sticks the frog to the floor below
 * floorY or to the wall past x 1, and the timer sticks it wherever it is. A trigger hit on an
 * object named head instead parents it to that head and damages the boss. The stuck flag lets only
 * the first of these act, and DestroyWeapon undoes the count and the subscription.
 */
using UnityEngine;
using System.Collections;

public class HighSchoolFrogScript : WeaponScript {

	public AudioClip soundFrogHit;
	
	public string stuckWallImageName;
	public string stuckFloorImageName;
	protected bool stuck;

	private float floorY;
	private float creationTime;
	/// <summary>
	/// Static, so one count is shared by all frogs. Start adds one and DestroyWeapon removes one,
	/// and reaching twenty completes Objective50 while it is showing.
	/// </summary>
	protected static int frogCount = 0;

	protected override void Start() {
		base.Start();
		
		creationTime = Time.time;
		BossScript.bossDeathDelegate += bossDeathHandler;
		
		stuck = false;
		frogCount++;
		
		if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective50).objectiveState == ObjectiveState.Showing && frogCount >= 20) {
			GameModel.instance.CompleteObjective(ObjectiveID.Objective50);
		}
		
		float waitSecs = Random.value + 0.2f;
		// Started by name so OnTriggerEnter can stop it with the same string. The delay is random,
		// between 0.2 and 1.2 seconds.
		StartCoroutine("DelayHitTheWall", waitSecs);

		if (GameModel.IsHudIPad()) {
			floorY = -1.15f;	
		} else {
			floorY = -0.85f;	
		}
	}
	
	protected override void Update() {
		base.Update();
		
		if (!stuck) {
			if (transform.position.y < floorY) {
				SetUpTheStuckFrog(stuckFloorImageName);
			}
		}
		if (!stuck) {
			if (transform.position.x > 1f) {
				SetUpTheStuckFrog(stuckWallImageName);
			}
		}
		
	}

	protected IEnumerator DelayHitTheWall(float iInterval) {
		yield return new WaitForSeconds(iInterval);
		if (!stuck) {
			if (transform.position.y < -1.08f) {
				SetUpTheStuckFrog(stuckFloorImageName);
			}
			else {
				SetUpTheStuckFrog(stuckWallImageName);
			}
		}
	}
	
	/// <summary>
	/// Floor sticks reset the rotation and shift z by 0.2, while wall sticks shift z by 0.44, so
	/// the two poses sit at different depths. Making the body kinematic stops further physics
	/// motion.
	/// </summary>
	protected void SetUpTheStuckFrog(string imageName) {
		GHTool.PlaySound(soundFrogHit, transform.position);
		
		stuck = true;
		rigidbody.isKinematic = true;
		
		GHTool.SwitchImageTo(gameObject, imageName);
		
		Vector3 frogPos = transform.position;
		if (imageName == stuckFloorImageName) {
			Quaternion zeroRot = Quaternion.identity;
			transform.rotation = zeroRot;
			frogPos.z += 0.2f;
		}
		else {
			frogPos.z += 0.44f;
		}
		transform.position = frogPos;
	}
	
	protected void OnTriggerEnter(Collider iCollider) {
		if (!stuck) {
			if (iCollider.gameObject.name == "head") // can't use iCollider.tag, tag is per prefab not per instance
			{						
				stuck = true;
				StopCoroutine("DelayHitTheWall");
				
				// destroy the draggable script
				DraggableObject dragScript = gameObject.GetComponent<DraggableObject>();
				if (dragScript != null) {
					DestroyObject(dragScript);
					Destroy(rigidbody);
				}
				
				GHTool.PlaySound(soundFrogHit, transform.position);
				
				Vector3 frogRandomPos = iCollider.gameObject.transform.position;
				frogRandomPos.x += Random.Range(-0.15f, 0.15f);
				frogRandomPos.y += Random.Range(-0.15f, 0.15f);
				frogRandomPos.z = transform.position.z;
				
				// Only about 40% of head hits on a living boss draw a reaction. Of those, 90% make
				// it shout, and the rest hide the frog by setting its color to clear and play
				// chewing.
				if (PlayScene.instance.GetBoss().IsBossDead() == false && Random.value > 0.6f) {
					// Yelling is much more common than eating the frog
					if (Random.value < 0.9) {
						PlayScene.instance.GetBoss().SetBossExpressionWithSound(BossExpression.Surprised, BossSound.Ah);
					}
					// The small chance that the frog sticks on the boss would be eaten
					else {
						GetComponent<tk2dSprite>().color = new Color (0, 0, 0, 0);
						PlayScene.instance.GetBoss().PlayChewingAction(3);
						StartCoroutine(TauntAfterEat());
					}
				}
				
				transform.position = frogRandomPos;
				SendBossDamage(iCollider);
				
				// Keep the frog stuck to the head
				transform.parent = iCollider.gameObject.transform;
			}
		}
	}
	
	protected IEnumerator TauntAfterEat() {
		yield return new WaitForSeconds(1.5f);
		PlayScene.instance.GetBoss().SetBossExpressionWithSound(BossExpression.Taunt, BossSound.Fart1);
	}
	
	public override void DestroyWeapon() {
		base.DestroyWeapon();
		frogCount--;
		BossScript.bossDeathDelegate -= bossDeathHandler;
	}
	
	/// <summary>
	/// Completes Objective51 when the boss dies within 0.3 seconds of this frog's Start.
	/// </summary>
	private void bossDeathHandler(bool iIsDramaticKill, BossID iBossID, WeaponID iWeaponID, BodyPart iBodyPart) {
		print(Time.time - creationTime);
		if (Time.time - creationTime < 0.3f &&
			GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective51).objectiveState == ObjectiveState.Showing) {
			GameModel.instance.CompleteObjective(ObjectiveID.Objective51);
		}
	}
	
}
