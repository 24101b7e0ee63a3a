/*
 * Once the speaker is broken, a collision from an object named head can lock the speaker to the
 * boss head with a FixedJoint and shock it. The boss plays the electrified action and takes five
 * hits of damage spread over shockTime. DelayDropBoss then sets a tiny break force to release the
 * head. beingShocked blocks a new shock until one second after that release.
 */
using UnityEngine;
using System.Collections;

public class HighSchoolRightSpeakerScript : HighSchoolSpeakerScript {

	public AudioClip soundShocking;
	public float shockTime = 3f;
	public GameObject hitEffectPrefab;
	
	protected bool beingShocked;
	protected FixedJoint speakerHeadJoint;
	protected BossScript bossScript;

	protected override void Start () {
		base.Start();
		beingShocked = false;
	}
	
	protected override void OnBrokenCollisionEnter(Collision iCollision) {
		if (!beingShocked && iCollision.gameObject.name == "head") {
			bossScript = iCollision.gameObject.GetComponent<BodyPart>().bossScript;
			if (bossScript != null) {
				
				// Zeroing x and y keeps only the turn about z of the look direction from the
				// speaker to the head. The shock starts only when that angle is under 180 degrees.
				Quaternion speakerZ = Quaternion.LookRotation((bossScript.head.transform.position - transform.position).normalized, new Vector3(0, 0, -1));
				speakerZ.x = 0;
				speakerZ.y = 0;
				
				if (speakerZ.eulerAngles.z < 180f) {
					speakerHeadJoint = gameObject.AddComponent<FixedJoint>();
					
					if (speakerHeadJoint != null && bossScript != null) {
						bossScript.PlayElectrifiedAction(true);
						StartCoroutine(DelayDamage(iCollision));
						speakerHeadJoint.connectedBody = bossScript.head.rigidbody;
						beingShocked = true;
						StartCoroutine(DelayDropBoss(shockTime));
						
						Vector3 sparkPos = transform.position;
						sparkPos.z = -0.61f;
						
						GHTool.PlaySound(soundShocking, transform.position);
						
						PlayScene.instance.InstantiateManagedGO(hitEffectPrefab, sparkPos, Quaternion.identity);
						
						// Objective stuff
						if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective10).objectiveState == ObjectiveState.Showing) {
							GameModel.instance.CompleteObjective(ObjectiveID.Objective10);	
						}
					}
				}
			}
		}
	}
	
	protected IEnumerator DelayDropBoss(float iInterval) {
		yield return new WaitForSeconds(iInterval);
		speakerHeadJoint.breakForce = 0.001f;
		bossScript.StopElectrifiedAction();
		StartCoroutine(DelayTurnShockOn(1f));
	}
	
	protected IEnumerator DelayTurnShockOn(float iInterval) {
		yield return new WaitForSeconds(iInterval);
		beingShocked = false;
	}
	
	protected IEnumerator DelayDamage(Collision iCollision) {
		for (int i = 0; i < 5; i++) {
			// With shockTime 3, a hit lands every 0.6 seconds, the fifth at about 3 seconds,
			// around when DelayDropBoss releases the head.
			yield return new WaitForSeconds(shockTime / 5);
			bossScript.AttackBoss(2f, 1f, WoundID.Cut, WeaponID.Taser, iCollision.gameObject.GetComponent<BodyPart>(), 1f);
		}
	}
}
