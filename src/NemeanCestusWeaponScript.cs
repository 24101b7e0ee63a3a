/*
 * A fist that flies from beside the boss's head into it. InitWeaponScript places it on the side
 * the weapon was launched from and aims it at the head; the manager then calls doPunch, which
 * moves it in as a normal, enlarged or nut punch. OnTriggerEnter handles the first body-part
 * contact: damage, push and effects, then either reporting the side back to the manager or running
 * a short multi-hit coroutine before the fist removes itself.
 */
using UnityEngine;
using System.Collections;

public class NemeanCestusWeaponScript : WeaponScript {
	public GameObject[] specialExplosionPSPrefab;
	public AudioClip[] punchSounds;
	public float punchTime = 0.3f;
	public float chanceToNutPunchSpecial = 0.5f;
	public bool constrainNutPunchByLevel = true;
	public float chanceToRemoveLimbs = 0.2f;
	public Transform mouthTransform;
	public ParticleSystem tailPS;
	
	public ParticleSystem mouthPS;
	
	/// <summary>
	/// True when the launch point is to the right of the boss head; this is also the side value
	/// sent to the manager.
	/// </summary>
	protected bool onRight = false;
	protected Vector3 targetPosition = Vector3.zero;
	protected Vector3 initialPosition = Vector3.zero;
	
	protected NemeanCestusWeaponManager manager;
	protected bool isSpecial;
	
	protected bool isNutPunchSpecial;

	// Use this for initialization
	public override void InitWeaponScript (Vector3 iWeaponPosition , int iWeaponLevel)
	{
		weaponLevelInInt = iWeaponLevel;
		Transform bossTransform = PlayScene.instance.GetCurrentBoss().head.transform;
		// Launches left of the head, or exactly level with it, count as left and mirror the
		// sprite.
		if (iWeaponPosition.x > bossTransform.position.x) {
			onRight = true;
		}
		if (!onRight) {
			this.GetComponent<tk2dSprite>().scale = new Vector3(-1, 1, 1);
		}
		Vector3 point = bossTransform.position;
		// The start point is 1.2 units from the head, turned about z by a random angle: -80 to 20
		// degrees on the right side, or -20 to 80 on the left. At angle 0 on the right, it sits at
		// the head plus (1.2, 0, 0).
		Vector3 offset = Quaternion.AngleAxis(onRight ? Random.Range(-80f, 20f) : Random.Range(-20f, 80f), Vector3.forward) * ((onRight ? Vector3.right : Vector3.left) * 1.2f);
		point += offset;
		if (weaponInFrontOfBoss) {
			point.z = -0.54f;
		} else {
			point.z = -0.48f;
		}
		transform.position = point;
		initialPosition = point;
		Vector3 forward = bossTransform.position - transform.position;
		Quaternion rotation = Quaternion.LookRotation(forward, new Vector3(0, 0, -1));
		// Only the z and w parts of the look rotation are kept, leaving a turn in the screen
		// plane.
		rotation.x = 0;
		rotation.y = 0;
		transform.rotation = rotation;
		
		targetPosition = bossTransform.position;
		if (weaponInFrontOfBoss) {
			targetPosition.z = -0.54f;
		} else {
			targetPosition.z = -0.48f;
		}
	}
	
	public void doPunch(NemeanCestusWeaponManager iManager, bool isSpecial) {
		manager = iManager;
		this.isSpecial = isSpecial;
		
		if (isSpecial) {
			// With constrainNutPunchByLevel set, nut punches need a weapon level above 0; a
			// chanceToNutPunchSpecial roll then decides.
			if ((constrainNutPunchByLevel ? weaponLevelInInt > 0: true) && Random.value < chanceToNutPunchSpecial) {
				transform.localScale = Vector3.one * 0.5f;
				// Aims at a point 0.15 below the boss body along the body's own down direction, at
				// half scale.
				targetPosition = PlayScene.instance.GetCurrentBoss().body.transform.position + PlayScene.instance.GetCurrentBoss().body.transform.rotation * (Vector3.down * 0.15f);
				Quaternion rotation = Quaternion.LookRotation(targetPosition - transform.position, new Vector3(0, 0, -1));
				rotation.x = 0;
				rotation.y = 0;
				transform.rotation = rotation;
				GHTool.MoveTo(gameObject, targetPosition, punchTime, 0, EZAnimation.EASING_TYPE.ExponentialIn);
				isNutPunchSpecial = true;
			} else {
				// Other specials grow the sprite and box collider 1.6 times, keep the left-side
				// mirroring, and start the particle trails.
				gameObject.GetComponent<tk2dSprite>().scale = new Vector3(onRight ? 1.6f : -1.6f, 1.6f, 1f );
				gameObject.GetComponent<BoxCollider>().size *= 1.6f;
				if (mouthPS != null) {
					mouthPS.enableEmission = true;
					mouthPS.Play();
				}
				if (tailPS != null) {
					tailPS.enableEmission = true;
					tailPS.Play();
				}
				GHTool.MoveTo(gameObject, targetPosition, punchTime, 0, EZAnimation.EASING_TYPE.ExponentialIn);
			}
		} else {
			// Normal punches remove themselves 0.02 seconds after the move ends, whether or not
			// they hit.
			StartCoroutine(DestroySoon(punchTime + 0.02f));
			GHTool.MoveTo(gameObject, targetPosition, punchTime, 0, EZAnimation.EASING_TYPE.ExponentialIn);
		}
		// The sound plays a little past the middle of the move; for example, 0.3 / 1.9 is about
		// 0.16 seconds in.
		StartCoroutine(WaitAndPlayPunch(punchTime/1.9f));
	}
	
	protected IEnumerator WaitAndPlayPunch(float time) {
		yield return new WaitForSeconds(time);
		GHTool.PlaySound(punchSounds, transform.position);
	}
	
	protected void OnTriggerEnter(Collider iCollider) {
		if (iCollider.gameObject.tag == GHConst.TAG_BODY_PART) {
			// hasCollided limits this to one body-part contact per fist, and the collider is also
			// disabled at the end.
			if (!hasCollided) {
				hasCollided = true;
				SendBossDamage(iCollider);
				GHTool.PlaySound(collideBossSounds, transform.position);
				Vector3 temp = transform.position;
				if(mouthTransform != null){
					temp = mouthTransform.position;
				}else{
					// Without a mouth transform, the effect sits 15% of the way from the hit part
					// back toward the fist.
					temp = iCollider.transform.position + (iCollider.transform.position - transform.position) * -0.15f;
					temp.z = transform.position.z + 0.0001f; // Small offset to avoid z-fighting
				}
				if (isSpecial) {
					if (isNutPunchSpecial) {
						PlayScene.instance.GetCurrentBoss().PlayBossKickInTheNutsAction(1.95f);
						GHTool.StopAnimation(gameObject);
						// Four nut hits 0.095 seconds apart, with 1.95 passed to the boss's
						// kick-in-the-nuts action.
						StartCoroutine(DoAFewNutHits(0.095f, 4, iCollider));
					} else {
						iCollider.attachedRigidbody.AddForce((targetPosition - initialPosition)*explosionForce,ForceMode.Acceleration);
						PlayScene.instance.InstantiateManagedGO(specialExplosionPSPrefab[Random.Range(0, specialExplosionPSPrefab.Length)], temp, transform.rotation);
						GHTool.StopAnimation(gameObject);
						// Random.Range with integers excludes the top value, so this gives 2 to 5
						// extra hits.
						StartCoroutine(DoAFewHits(0.075f, Random.Range(2, 6), iCollider));
						// Limb removal needs the rated R setting, a chanceToRemoveLimbs roll, a
						// BodyPart component, and a part other than the mouth.
						if (GameModel.IsRatedR() && Random.value < chanceToRemoveLimbs && iCollider.gameObject.GetComponent<BodyPart>() != null && iCollider.gameObject.GetComponent<BodyPart>().bodyPartType != GHBossAttributes.DragonBodyPartType.Mouth) {
							PlayScene.instance.GetCurrentBoss().SeverBossLimb(iCollider.gameObject.GetComponent<BodyPart>().bodyPartType);
						}
					}
				} else {
					// The push follows the punch line, with y scaled by explosionUpwardMult and x
					// divided by it when it is nonzero; with a multiplier of 2 and direction (1,
					// 1), the force becomes (F/2, 2F).
					Vector3 force = (targetPosition - initialPosition) * explosionForce;
					force.y *= explosionUpwardMult;
					if (explosionUpwardMult != 0) {
						force.x /= explosionUpwardMult;
					}
					iCollider.attachedRigidbody.AddForce(force, ForceMode.Acceleration);
					PlayScene.instance.InstantiateManagedGO(GetExplosionPrefabOnBoss(), temp, transform.rotation);
					// Only normal hits reach the manager, so combos are built from normal punches.
					if (manager != null) {
						manager.ReportHit(onRight);
					}
				}
				collider.enabled = false;
			}
		}
	}
	
	protected IEnumerator DestroySoon(float time) {
		yield return new WaitForSeconds(time);
		Destroy(gameObject);
	}
	
	protected IEnumerator DoAFewNutHits(float time, int hits, Collider iCollider) {
		int i = 0;
		while (i < hits) {
			// Each step moves the fist i/hits of the remaining distance toward the point under the
			// body; the first step (i = 0) stays put.
			Vector3 newPos = transform.position + (PlayScene.instance.GetCurrentBoss().body.transform.position + PlayScene.instance.GetCurrentBoss().body.transform.rotation * (Vector3.down * 0.15f) - transform.position)*(float)i / (float)hits;
			newPos.z = -0.54f;
			transform.position = newPos;
			yield return new WaitForSeconds(time);
			// Uses mouthTransform when set, otherwise the fist's own position.
			PlayScene.instance.InstantiateManagedGO(specialExplosionPSPrefab[Random.Range(0, specialExplosionPSPrefab.Length)], mouthTransform != null ? mouthTransform.position : transform.position, transform.rotation);
			GHTool.PlaySound(collideBossSounds, transform.position);
			i++;
		}
		yield return new WaitForSeconds(time);
		// Objective68 completes only after a full nut-punch sequence, and only if it is showing.
		if(GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective68).objectiveState == ObjectiveState.Showing){
			GameModel.instance.CompleteObjective(ObjectiveID.Objective68);
		}
		DestroyImmediate(gameObject);
	}
	
	protected IEnumerator DoAFewHits(float time, int hits, Collider iCollider) {
		int i = 0;
		while (i < hits) {
			// Each hit steps the fist 0.2 along its own up direction, then spawns an effect and a
			// sound.
			transform.position = transform.position + transform.rotation * (Vector3.up * 0.2f);
			yield return new WaitForSeconds(time);
			PlayScene.instance.InstantiateManagedGO(specialExplosionPSPrefab[Random.Range(0, specialExplosionPSPrefab.Length)], mouthTransform != null ? mouthTransform.position : transform.position, transform.rotation);
			GHTool.PlaySound(collideBossSounds, transform.position);
			i++;
		}
		// Finally slides one unit along its up direction over the same interval before being
		// destroyed.
		GHTool.MoveBy(gameObject, transform.rotation * Vector3.up, time);
		yield return new WaitForSeconds(time);
		DestroyImmediate(gameObject);
	}
}
