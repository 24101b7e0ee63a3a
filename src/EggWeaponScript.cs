/*
 * Implements an egg weapon that splatters on fast impacts and hatches when it rests among the
 * boss's feet and body. OnCollisionStay records recent contact names in a five-slot ring buffer.
 * CompContacts polls that buffer every 0.3 s, counts polls in which both feet and the body were
 * touched, and hatches a creature once the count reaches hatchCount. A detonation event from
 * DetonatableObjectScript calls DetonationExplosion, which splatters nearby body parts and
 * destroys the egg.
 */
using UnityEngine;
using System.Collections;

public class EggWeaponScript : FoodWeaponScript {
	public int hatchCount = 10;
	public GameObject[] creatures;
	public float forceUp = 1000f;
	public float chanceToBarf = 0.25f;
	public float chanceToExplodeRemainsOnScreen = 0.3f;
	
	protected string[] partNames;
	private int index;
	private int count;
	private bool rightFoot;
	private bool leftFoot;
	private bool body;
	public bool isRotten = false;
	
	protected override void Start() {
		base.Start();
		
		// The buffer has to exist before CompContacts starts polling it; its five slots hold the
		// most recent contact names.
		partNames = new string[5];
		StartCoroutine(CompContacts());
		
		gameObject.GetComponent<DetonatableObjectScript>().detonateCall += DetonationExplosion;
	}
	
	protected void OnCollisionStay(Collision iCollision) {
		if (iCollision.contacts.Length > 0) {
			partNames[index] = ((Collider)iCollision.contacts[0].otherCollider).gameObject.name;
			// The index wraps modulo 5, overwriting the oldest name.
			index = (index + 1) % partNames.Length;
		}
	}
	
	protected override void OnCollisionEnter(Collision collision) {
		float sqrMagVel = collision.relativeVelocity.sqrMagnitude;
		// The threshold is compared against the squared relative speed, not the speed itself.
		if (sqrMagVel >= velocityToExplode) {
			if (collision.gameObject.tag == GHConst.TAG_BODY_PART) {
				// About a 10% chance: damage is sent with the false flag, and a living boss gets a
				// surprised look with a sound.
				if (Random.value > 0.9f) {
					SendBossDamage(collision, false);
					if (!PlayScene.instance.GetBoss().IsBossDead()) {
						PlayScene.instance.GetBoss().SetBossExpressionWithSound(BossExpression.Surprised, BossSound.Ah);
					}
				} else {
					SendBossDamage(collision);
				}
				GHTool.PlaySound(collideBossSounds, transform.position);
				if (explosionPSOnBossPrefab[weaponLevelInInt] != null) {
					Vector3 posn = (transform.position + collision.transform.position) / 2f;
					posn.z = -0.7f;
					DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, transform.position);
				}
                
                float scaleMultiplier = 1.0f;
                // head collision
                if(collision.gameObject.name == "head") {
                    ShowFruitRemains(prefabRemainsOnHead, collision.gameObject.transform.position, collision.gameObject, scaleMultiplier, 0.1f);   
                } 
                // body collision
                else {
                    scaleMultiplier = 0.5f;
                    ShowFruitRemains(prefabRemainsOnBody, collision.gameObject.transform.position, collision.gameObject, scaleMultiplier, 0.05f);
                }
                
				if (destoryOnHit) {
					DestroyWeapon();
				} else if (!canExplodeMultipleTimes) {
					// With a threshold of 100000 on squared speed, a later impact needs a relative
					// speed of about 316 to explode again.
					velocityToExplode = 100000f;
				}
				
				// Rotten eggs in rated R can make the boss puke, with chance chanceToBarf.
				if (isRotten && GameModel.IsRatedR() && Random.value < chanceToBarf) {
					PlayScene.instance.GetCurrentBoss().PlayPukingAction();
				}
			} else {
				GHTool.PlaySound(collideWallSounds, transform.position);
				if (explosionPSOnBossPrefab[weaponLevelInInt] != null) {
					Vector3 posn = (transform.position + collision.transform.position) / 2f;
					posn.z = -0.7f;
					DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, transform.position);
				}
				
				if (prefabRemainsOnOther != null && prefabRemainsOnOther.Length >= 1) {

                    CreateRemains(collision.gameObject, transform.position, prefabRemainsOnOther[Random.Range(0, prefabRemainsOnOther.Length)]);
				}
			}
			if (destoryOnHit) {
				DestroyWeapon();
			} else if (!canExplodeMultipleTimes) {
				velocityToExplode = 100000f;
			}
		}
	}
	
	protected IEnumerator CompContacts() {
		while (true) {
			yield return new WaitForSeconds(0.3f);
			rightFoot = false;
			leftFoot = false;
			body = false;
			// Each poll scans and then clears the buffer, so only contacts since the previous poll
			// count.
			for (int i = 0; i < partNames.Length; i++) {
				if (partNames[i] == "rightFoot") {
					rightFoot = true;
				} else if (partNames[i] == "leftFoot") {
					leftFoot = true;
				} else if (partNames[i] == "body") {
					body = true;
				}
				partNames[i] = string.Empty;
			}
			if (rightFoot && leftFoot && body) {
				// count is not reset on a missed poll, so hatching needs hatchCount qualifying
				// polls in total, at least 10 * 0.3 = 3 s with the defaults.
				count++;
				if (count >= hatchCount) {
					GHTool.PlaySound(collideBossSounds, transform.position);
					if (explosionPSOnBossPrefab[weaponLevelInInt] != null) {
						DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, transform.position);
					}
					GameObject creature = creatures[Random.Range(0, creatures.Length)];
					GameObject spon = WeaponManagerHandler.InstantiateWeapon(creature);
					Vector3 newPos = transform.position;
					newPos.z = -0.48f;
					spon.transform.position = newPos;
					
					// A hatch pushes the boss body upward and completes Objective46 if it is
					// showing.
					PlayScene.instance.GetBoss().body.rigidbody.AddForce(Vector3.up * forceUp,ForceMode.Acceleration);
					if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective46).objectiveState == ObjectiveState.Showing) {
						GameModel.instance.CompleteObjective(ObjectiveID.Objective46);
					}
					
					DestroyWeapon();
				}
			}
		}
	}
	
	protected void DetonationExplosion() {
		//create remains for all splattered bodypart nearby explosion
		Collider[] impactList = Physics.OverlapSphere(transform.position, explosionRadius);
		
		foreach (Collider col in impactList) {
			// Destroyed colliders compare as false and are skipped.
			if (!col) continue;
			//remains
			
			float scaleMultiplier = 1.0f;
			
			BodyPart bp = col.gameObject.GetComponent<BodyPart>();
			if (bp != null) {
				if(bp.bodyPartType == BodyPartType.Head) {
					ShowFruitRemains(prefabRemainsOnHead, bp.gameObject.transform.position, bp.gameObject, scaleMultiplier, 0.1f);
				}
				else {
					scaleMultiplier = 0.5f;
					ShowFruitRemains(prefabRemainsOnBody, bp.gameObject.transform.position, bp.gameObject, scaleMultiplier, 0.05f);
				}
			}
			
		}
		// Screen remains appear with probability chanceToExplodeRemainsOnScreen, 0.3 by default.
		if (Random.value <= chanceToExplodeRemainsOnScreen) {
			GameObject pref = prefabRemainsOnOther[Random.Range(0, prefabRemainsOnOther.Length)];
			if (pref != null) {
				PlayScene.instance.mainCameraScript.AddRemainsToCamera(pref,transform.position, 0.4f, Quaternion.identity, 360f, Vector3.one*2f, 0.3f);
			}
		}
		Destroy(gameObject);
	}
	
}
