/*
 * Dragon weapon that flies across the screen along an iTween path for flyTime seconds, breathing
 * fire or ice that the player steers by touch while DragonBulletScript bullets stream toward the
 * aim point. Start picks the flight direction and breath type, mirrors the dragon for leftward
 * flight, shifts the stored path so it begins at the start position, and starts the tween. Update
 * counts flyTime down, turns the head toward headTowards and swings the jaw while eating. A
 * body-part trigger in the first half of the flight makes the head grab the boss head with a
 * FixedJoint, and ReleaseBoss lets it go later. Destruction is ignored until flyTime runs out.
 */
using UnityEngine;
using System.Collections;

public class DragonScript : WeaponScript {
	public GameObject dragonFirePS;
	public GameObject dragonIcePS;
	private GameObject dragonFireGO;
	/// <summary>
	/// Emitters under the breath effect; TurnFlames toggles them all, and WeaponAction reads
	/// flames[0].emit as whether breath is currently on, so at least one emitter is needed.
	/// </summary>
	private ParticleEmitter[] flames;
	private bool blowingFlames;
	
	
	public Transform mouth;
	public Transform bossHead;
	public GameObject head;
	public GameObject jaw;
	public float flyTime = 20f;
	/// <summary>
	/// Full flight length fixed in Start; flyTime counts down from it and is compared with
	/// fractions of it to time the grab and the release.
	/// </summary>
	private float totalFlyTime;
	
	public GameObject dragonBullet;
	public float bulletVelocity;
	public float bulletRate;
	
	public GameObject eatingPS;
	public GameObject eatingPSRR;
	
	private AudioRepeatScript ars;
	public AudioClip dragonRoar;
	
	private Vector3 startPosition = new Vector3(0, 0, 0);
	/// <summary>
	/// World point the head turns toward and that bullets are fired at.
	/// </summary>
	private Vector3 headTowards = Vector3.zero;
	private bool flyRight;
	
	/// <summary>
	/// Joint holding the boss head to the dragon head while eating; a non-null value blocks any
	/// further grab in OnTriggerEnter.
	/// </summary>
	private FixedJoint MouthToHeadJoint;
	private bool eating = false;
	/// <summary>
	/// Direction of the jaw swing while eating: true raises the jaw's z angle, false lowers it.
	/// </summary>
	private bool closingJaw = false;
	public AudioClip eatingSound;
	public AudioClip gulpSound;
	
	private WoundID woundType; //Which type of wound that will appear on boss
	
	protected override void Start() {
		eating = false;
		
		// Any upgraded level flies 50% longer, e.g. 20 s becomes 30 s, and destroyTime is set one
		// second past the whole flight.
		if (weaponLevelInInt != 0) {
			flyTime *= 1.50f;
		}
		totalFlyTime = flyTime;
		destroyTime = totalFlyTime + 1;
		base.Start();
		
		
		if (Random.value > 0.5f) {
			flyRight = false;	
		} else {
			flyRight = true;	
		}
		
		print(weaponLevelInInt);
		
		if (weaponLevelInInt == 0) {
			dragonFireGO = PlayScene.instance.InstantiateManagedGO(dragonFirePS, mouth.position, Quaternion.identity);
			blowingFlames = true;
			woundType = WoundID.Burn;
		} else {
			// At an upgraded level the breath is fire when Random.value > 0.3, about 70% of the
			// time, and ice otherwise, which also decides the bullets' wound type and whether they
			// leave remains.
			if (Random.value > 0.3) {
				dragonFireGO = PlayScene.instance.InstantiateManagedGO(dragonFirePS, mouth.position, Quaternion.identity);
				blowingFlames = true;
				woundType = WoundID.Burn;
			} else {
				dragonFireGO = PlayScene.instance.InstantiateManagedGO(dragonIcePS, mouth.position, Quaternion.identity);
				blowingFlames = false;
				woundType = WoundID.Freeze;
			}
		}
		dragonFireGO.transform.parent = mouth;
		if (!flyRight) {
			// Mirrors the mouth so the breath effect parented under it points left.
			mouth.transform.localScale = new Vector3(-1, 1, 1);	
		}
		flames = dragonFireGO.GetComponentsInChildren<ParticleEmitter>();
		// Breath stays silent until the first touch begins.
		TurnFlames(false);
		
		ars = GetComponent<AudioRepeatScript>();
		ars.StopLoop();
		
		if (flyRight) {
			// Start point sits on the side the dragon flies from; for leftward flight the root is
			// also mirrored by negating its x scale.
			startPosition = new Vector3(-2.33f, 1f, -.75f);
		} else {
			startPosition = new Vector3(2.33f, 1f, -.75f);
			Vector3 temp = transform.localScale;
			temp.x *= -1;
			transform.localScale = temp;
		}
		
		transform.position = startPosition;
		transform.rotation = Quaternion.identity;
		// Must run before MoveDragonAcrossScreen, since it rewrites the stored path nodes that the
		// tween then reads through GetPath.
		FixTweenerLocations();
		MoveDragonAcrossScreen();
		GHTool.PlaySound(dragonRoar, transform.position);
	}
	
	protected override void Update() {
		base.Update();
		
		flyTime -= Time.deltaTime;
		
		// While eating, the head aims one unit straight below itself, so it tilts downward.
		if (eating) {
			Vector3 temp = head.transform.position;
			temp.y -= 1;
			headTowards = temp;	
		}
		
		Vector3 aimPosition = headTowards - head.transform.position;
		// For leftward flight the root's x scale is negative; it is flipped back positive and
		// aimPosition.x mirrored so LookRotation works in unmirrored space, then the scale is
		// restored at the end of this branch.
		if (!flyRight) {
			Vector3 temp = transform.localScale;
			temp.x *= -1;
			transform.localScale = temp;
			aimPosition.x *= -1;
			Quaternion lookAt = Quaternion.LookRotation(aimPosition, new Vector3(0, 0, -1));
			// Zeroing the x and y components leaves only the part of the rotation about the z
			// axis.
			lookAt.x = 0;
			lookAt.y = 0;
			head.transform.rotation = lookAt;
			
			if (eating) {
				Quaternion tempJaw = jaw.transform.rotation;
				Vector3 tempEuler = jaw.transform.rotation.eulerAngles;
				if (closingJaw) {
					// Jaw swing: closing adds 2 degrees per frame until z passes 350, then a bite
					// spawns the eating effect and sound and opening begins; opening subtracts 2
					// per frame until z drops below 301. E.g. going from 300 to 350 takes 25
					// frames.
					if (jaw.transform.rotation.eulerAngles.z <= 350) {
						tempEuler.z += 2;
					} else {
						closingJaw = false;
						// Rated-R mode uses the alternate eating effect.
						if (GameModel.IsRatedR()) {
							GameObject eatingGO = PlayScene.instance.InstantiateManagedGO(eatingPSRR, mouth.position, Quaternion.identity);
							eatingGO.transform.parent = mouth;
						} else {
							GameObject eatingGO = PlayScene.instance.InstantiateManagedGO(eatingPS, mouth.position, Quaternion.identity);
							eatingGO.transform.parent = mouth;
						}
						GHTool.PlaySound(eatingSound, mouth.position);
					}
				} else {
					if (jaw.transform.rotation.eulerAngles.z >= 301) {
						tempEuler.z -= 2;
					} else {
						closingJaw = true;	
					}
				}
				tempJaw.eulerAngles = tempEuler;
				jaw.transform.rotation = tempJaw;
			}
			// Mirrors the aim back so the breath effect, under the mirrored mouth, gets its own
			// rotation.
			aimPosition.x *= -1;
			lookAt = Quaternion.LookRotation(aimPosition, new Vector3(0, 0, -1));
			lookAt.x = 0;
			lookAt.y = 0;
			dragonFireGO.transform.rotation = lookAt;
			temp = transform.localScale;
			temp.x *= -1;
			transform.localScale = temp;
		} else {
			if (eating) {
				Quaternion tempJaw = jaw.transform.rotation;
				Vector3 tempEuler = jaw.transform.rotation.eulerAngles;
				if (closingJaw) {
					if (jaw.transform.rotation.eulerAngles.z <= 350) {
						tempEuler.z += 2;
					} else {
						closingJaw = false;
						if (GameModel.IsRatedR()) {
							GameObject temp = PlayScene.instance.InstantiateManagedGO(eatingPSRR, mouth.position, Quaternion.identity);
							temp.transform.parent = mouth;
						} else {
							GameObject temp = PlayScene.instance.InstantiateManagedGO(eatingPS, mouth.position, Quaternion.identity);
							temp.transform.parent = mouth;
						}
						GHTool.PlaySound(eatingSound, mouth.position);
					}
				} else {
					if (jaw.transform.rotation.eulerAngles.z >= 301) {
						tempEuler.z -= 2;
					} else {
						closingJaw = true;	
					}
				}
				tempJaw.eulerAngles = tempEuler;
				jaw.transform.rotation = tempJaw;
			}
			// Rightward flight needs no mirroring, so the aim is used as is.
			Quaternion lookAt = Quaternion.LookRotation(aimPosition, new Vector3(0, 0, -1));
			lookAt.x = 0;
			lookAt.y = 0;
			head.transform.rotation = lookAt;
		}
	}
	
	
	public override void WeaponAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType) {
		// Touches are ignored while the dragon is eating.
		if (!eating) {
			if (iTouchType == TouchType.OnBegan) {
				TurnFlames(true);
				ars.StartLoop();
				StartCoroutine("FireBullet");
			} else if (iTouchType == TouchType.OnMoved) {
				Vector3 temp = iEndedPos;
				// A drag that arrives while breath is off, e.g. without a begin, restarts breath,
				// bullets and the looping sound.
				if (!flames[0].emit) {
					TurnFlames(true);
					StartCoroutine("FireBullet");
					ars.StartLoop();
				}
				// Clamps the target so the dragon only aims ahead in its flight direction and no
				// higher than its head; e.g. flying right with the head at x = 1, a touch at x =
				// -2 becomes x = 1.
				if (flyRight) {
					if (temp.x < head.transform.position.x) {
						temp.x = head.transform.position.x;
					}
				} else {
					if (temp.x > head.transform.position.x) {
						temp.x = head.transform.position.x;
					}
				}
				if (temp.y > head.transform.position.y) {
					temp.y = head.transform.position.y;
				}
				
				headTowards = temp;
			} else if (iTouchType == TouchType.OnEnded) {
				TurnFlames(false);
				ars.StopLoop();
				StopCoroutine("FireBullet");
				
				// On release the aim resets to node 9 of the flight path, so the path needs at
				// least ten nodes.
				if (flyRight) {
					headTowards = iTweenPath.GetPath("DragonFlyPathRight")[9];
				} else {
					headTowards = iTweenPath.GetPath("DragonFlyPathLeft")[9];
				}				
			}		
		}
	}
	
	
	/// <summary>
	/// Translates the named path so node 0 equals startPosition while keeping its shape: the offset
	/// from node 0 to startPosition is subtracted from every later node. E.g. node 0 at (-3, 1,
	/// -.75) with start (-2.33, 1, -.75) gives offset (-0.67, 0, 0), so each later node moves 0.67
	/// along +x. Results are written back into iTweenPath.paths under the lowercase name.
	/// </summary>
	protected void FixTweenerLocations() {
		string pathName = string.Empty;
		if (flyRight) {
			pathName = "DragonFlyPathRight";
		} else {
			pathName = "DragonFlyPathLeft";
		}
		
		Vector3[] path = iTweenPath.GetPath(pathName);
		Vector3 offset = Vector3.zero;
		for (int i = 0; i < path.Length; i++) {
			if (i == 0) {
				offset = path[0] - startPosition;
				path[0] = startPosition;
			} else {
				path[i] = path[i] - offset;	
			}
			iTween.Path tempPath;
			tempPath = iTweenPath.paths[pathName.ToLower()];
			tempPath.nodes[i] = path[i];
		}
	}
	
	
	protected void MoveDragonAcrossScreen() {
		string pathName = string.Empty;
		if (flyRight) {
			pathName = "DragonFlyPathRight";
		} else {
			pathName = "DragonFlyPathLeft";	
		}
		
		// Linear easing over totalFlyTime keeps the speed along the path constant.
		iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath(pathName), "time", totalFlyTime, "easetype", iTween.EaseType.linear));	
	}
	
	
	public void TurnFlames(bool on) {
		for (int i = 0; i < flames.Length; i++) {
			flames[i].emit = on;	
		}		
	}
	
	/// <summary>
	/// A grab needs a boss not killed in fruit-ninja style and not dead, a body-part collider, no
	/// existing joint, and more than half the flight left; e.g. with totalFlyTime 20 it can only
	/// happen while flyTime is above 10.
	/// </summary>
	protected void OnTriggerEnter(Collider iCollider) {
		if (!PlayScene.instance.GetCurrentBoss().isFruitNinjaKill) {
			if (!PlayScene.instance.GetCurrentBoss().IsBossDead() && iCollider.gameObject.tag == GHConst.TAG_BODY_PART && MouthToHeadJoint == null && flyTime > totalFlyTime/2) {
				
				eating = true;
				closingJaw = true;
				TurnFlames(false);
				ars.StopLoop();
				StopCoroutine("FireBullet");
				
				// Moves the boss head to the bossHead anchor's x and y while keeping the boss
				// head's own z.
				Vector3 newHeadPos = bossHead.position;
				newHeadPos.z = PlayScene.instance.GetBossHeadTransform().position.z;
				PlayScene.instance.GetBossHeadTransform().position = newHeadPos;
				
				Quaternion temp = head.transform.rotation;
				Vector3 joint = temp.eulerAngles;
				// For leftward flight the joint is added and connected while the head's euler
				// angles are negated, and the original rotation is then put back.
				if (!flyRight) {
					joint *= -1;
					temp.eulerAngles = joint;
					head.transform.rotation = temp;
					MouthToHeadJoint = head.AddComponent<FixedJoint>();
				    MouthToHeadJoint.connectedBody = PlayScene.instance.GetBossHeadTransform().gameObject.GetComponent<Rigidbody>();
					joint *= -1;
					temp.eulerAngles = joint;
					head.transform.rotation = temp;
				} else {
					MouthToHeadJoint = head.AddComponent<FixedJoint>();
				    MouthToHeadJoint.connectedBody = PlayScene.instance.GetBossHeadTransform().gameObject.GetComponent<Rigidbody>();
				}
				
				// The boss head is shrunk to 30% while held; ReleaseBoss and OnDestroy set it back
				// to full size.
				PlayScene.instance.GetBossHeadTransform().localScale = Vector3.one*.3f;
				
				// Release is scheduled for when 30% of the flight remains; e.g. total 20 s and a
				// grab at flyTime 15 gives 15 - 6 = 9 s. In rated-R mode the head is severed 5 s
				// after that.
				float breakTime = flyTime - (totalFlyTime/10) * 3;
				if(GameModel.IsRatedR())
					PlayScene.instance.GetCurrentBoss().SeverBossHeadOffScreen(5+breakTime);
				StartCoroutine(ReleaseBoss(breakTime));
			}
		}
	}
	
	/// <summary>
	/// After the wait, a near-zero breakForce lets physics break the joint if still eating; no
	/// second grab can follow, since by then flyTime is below half the flight.
	/// </summary>
	protected IEnumerator ReleaseBoss(float time) {
		yield return new WaitForSeconds(time);
		if (eating && MouthToHeadJoint != null) {
			MouthToHeadJoint.breakForce = .01f;
			PlayScene.instance.GetBossHeadTransform().localScale = Vector3.one;
		}
		eating = false;
	}
	
	
	
	/// <summary>
	/// Weakens the joint if present after the wait, and restores the boss head scale whether or not
	/// there was a joint.
	/// </summary>
	protected IEnumerator breakFixedJoint(float time) {
		yield return new WaitForSeconds(time);
		if (MouthToHeadJoint!=null)
		MouthToHeadJoint.breakForce = .01f;
		PlayScene.instance.GetBossHeadTransform().localScale = Vector3.one;
	}
	
	
	/// <summary>
	/// Started and stopped by name so StopCoroutine("FireBullet") can end it; after half a second
	/// it spawns a bullet at the mouth every bulletRate seconds, aimed at headTowards and given
	/// this dragon's direction, breath type and wound type.
	/// </summary>
	protected IEnumerator FireBullet() {
		yield return new WaitForSeconds(0.5f);
		while(true) {
			Vector3 aimPosition = headTowards - head.transform.position;
			GameObject newMissile = WeaponManagerHandler.InstantiateWeapon(dragonBullet);
			newMissile.GetComponent<WeaponScript>().InitWeaponScript(mouth.position, weaponLevelInInt);
			// Acceleration mode makes the launch independent of the bullet's mass.
			newMissile.rigidbody.AddForce(aimPosition.normalized*bulletVelocity, ForceMode.Acceleration);
			newMissile.GetComponent<DragonBulletScript>().pushRight = flyRight;
			newMissile.GetComponent<DragonBulletScript>().psRemain = blowingFlames;
			newMissile.GetComponent<DragonBulletScript>().woundType = woundType;
			yield return new WaitForSeconds(bulletRate);
		}	
	}
	
	public override void DestroyWeapon() {
		print("flyTime" + flyTime);
		// Destruction requests are ignored while flight time remains; destroyTime is set to one
		// second past the flight.
		if (flyTime > 0) {
			return;	
		}
		base.DestroyWeapon();
	}
	
	protected override void OnDestroy() {
		print("flyTime" + flyTime);
		if (flyTime > 0) {
			return;	
		}
		// If a grab happened, the boss head gets full scale and every child sprite full alpha
		// again.
		if (MouthToHeadJoint != null) {
			PlayScene.instance.GetBossHeadTransform().localScale = Vector3.one;
			tk2dSprite[] childSprites = PlayScene.instance.GetBossHeadTransform().gameObject.GetComponentsInChildren<tk2dSprite>();
			for (int i=0; i<childSprites.Length; i++) {
				Color fade = childSprites[i].color;
				fade.a = 1;	
				childSprites[i].color = fade;
			}
		}
		
		base.OnDestroy();	
	}
}
