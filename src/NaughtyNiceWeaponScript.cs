/*
 * A falling coal or candy projectile dropped from the stage roof onto the boss. Start picks its
 * look and spin from isNaughty, the weapon level and random rolls, and at level 1 may light the
 * coal or turn the candy into a present. OnCollisionEnter either attaches it to the boss with a
 * remains sprite and an explosion, or pins it to whatever else it hit. When coal is lit, the flame
 * child's trigger calls FlameTriggerHelper, which times burning contact and deals throttled damage
 * using the timers that Update counts down.
 */
using UnityEngine;

public class NaughtyNiceWeaponScript : ArrowWeaponScript {
	
	public bool isNaughty;
	//collisionPrefab[0] = coal body explosion
	//collisionPrefab[1] = nice body explosion
	public GameObject[] collisionPrefab;
	public GameObject fireForCoal;
	/// <summary>
	/// Checked only for coal at weapon level 1, and only when fireForCoal is assigned.
	/// </summary>
	public float probabilityForFireOnCoal = 0.3f;
	protected float burnCoolDownTimer = 0;
	/// <summary>
	/// Indexed by weaponLevelInInt in FlameTriggerHelper; fire is only lit at level 1, so index 1
	/// is the entry read.
	/// </summary>
	public float[] burnCoolDownTime = {1f,1f};
	
	protected float betweenSoundsTimer = 0;
	public float betweenSoundsTime = 1f;
	/// <summary>
	/// Seconds of flame contact with body parts, summed across trigger calls; startHangTime holds
	/// the time of the previous call, with 0 meaning no call yet.
	/// </summary>
	public float hangTime = 0;
	public float startHangTime = 0;
	
	public GameObject fireExplosionPrefab;
	protected bool isFire;
	public AudioClip fireHitSound;
	
	protected bool isPresent;
	/// <summary>
	/// Used only for candy at level 1; a present uses collisionPrefab[2] on impact.
	/// </summary>
	public float probabilityForPresant = 0.1f;

	// Use this for initialization
	protected override void Start () {
		base.Start();
		// Spawns at a random x within 0.4 of the launch position at stage roof height, then drops
		// straight down at 5 units per second with no rotation.
		Vector3 temp = transform.position;
		temp.x += Random.Range(-0.4f, 0.4f);
		temp.y = PlayScene.instance.getStageRoofY();
		transform.position = temp;
		transform.rotation = Quaternion.identity;
		
		// All child sprites should also rotate with parent
		Vector3 temp1;
		temp1 = Quaternion.identity.eulerAngles;
		temp1.x = -90;
		// Children get x -90 and a random integer yaw from -90 to 89, so each drop faces a
		// slightly different way.
		temp1.y = Random.Range(-90, 90);
		foreach (Transform t in transform) {
			GHTool.RotateTo(t.gameObject, temp1, 0);
		}
			
		rigidbody.velocity = new Vector3(0, -5, 0);
		if (isNaughty) {
			// Fire needs level 1, a roll under probabilityForFireOnCoal (0.3 means about three in
			// ten coals) and an assigned fire child.
			if (weaponLevelInInt == 1 && Random.value < probabilityForFireOnCoal && fireForCoal != null) {
				fireForCoal.SetActive(true);
				isFire = true;
				SpinningTorchFlameScript script = fireForCoal.GetComponent<SpinningTorchFlameScript>();
				if (script == null) {
					Debug.Log(" no flame");
				}
				// FlameTriggerHelper is attached here, so the fire child needs a
				// SpinningTorchFlameScript for burning to work.
				script.flameTriggerDelegate+=FlameTriggerHelper;
			}
			rigidbody.AddTorque(Vector3.forward * Random.Range(100, 150));
			PlayScene.instance.GetBoss().PlaySurpriseAction();
		} else {
			rigidbody.AddTorque(Vector3.forward * Random.Range(50, 100));
			// Presents also need level 1; otherwise it is an even pick between two candy sprites.
			if (weaponLevelInInt == 1 && Random.value < probabilityForPresant) {
				isPresent = true;
				if (Random.value < 0.5f) {
					GHTool.SwitchImageTo(this.gameObject, "Present1");
				} else {
					GHTool.SwitchImageTo(this.gameObject, "Present2");
				}
			} else if (Random.value < 0.5f) {
				GHTool.SwitchImageTo(this.gameObject, "Candy1");
			} else {
				GHTool.SwitchImageTo(this.gameObject, "Candy2");
			}
			if (Random.value < 0.5f) {
				PlayScene.instance.GetBoss().PlayLaughShort0Action();
			} else {
				PlayScene.instance.GetBoss().PlayLaughShort1Action();
			}
		}
		
	}
	
	protected override void Update() {
		base.Update();
		burnCoolDownTimer -= Time.deltaTime;
		betweenSoundsTimer -= Time.deltaTime;
	}
	
	protected override void OnCollisionEnter(Collision iCollision) {
		Transform tf = iCollision.transform;
		// Body-part hits mark the object attached when willAttachToBoss allows, run the base arrow
		// handling, then move it 0.1 back in z.
		if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART) {
			if (!hasAttached && willAttachToBoss) {
				hasAttached = true;
				hasStabbedBoss = true;
			}
			if (PlayScene.instance.IsBackWall(tf.position)) {
			}
			base.OnCollisionEnter(iCollision);
			Vector3 temp = transform.position;
			temp.z += 0.1f;
			transform.position = temp;
		} else if (iCollision.gameObject.tag == GHConst.TAG_WALL || doWallExplosionOnOthers) {
			if (!hasAttached && willAttachToWall && canCollideWall) {
				hasAttached = true;
				GHTool.PlaySound(collideWallSounds[0]);
			}
		} else {
			if (!hasAttached && willAttachToWall && canCollideWall) {
				hasAttached = true;
				GHTool.PlaySound(collideWallSounds[0]);
			}
		}
		if (hasAttached) {
			if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART) {
				// A present uses collisionPrefab[2]; lit coal skips the coal explosion; plain coal
				// uses [0] and candy uses [1].
				if (isPresent) {
					DoExplosion(collisionPrefab[2], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
				} else if (isNaughty) {
					if (!isFire) {
						DoExplosion(collisionPrefab[0], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
					}
				} else {
					DoExplosion(collisionPrefab[1], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
				}
				// Starts from the boss's local position and nudges it 0.1 on x and y in one of
				// three diagonal directions, or leaves it unchanged; each branch draws a fresh
				// random value.
				Vector3 weaponPos = PlayScene.instance.GetBoss().transform.localPosition;
				if (Random.value <= 0.25f) {
					weaponPos.x += 0.1f;
					weaponPos.y -= 0.1f;
				} else if (Random.value > 0.25f && Random.value <= 0.50f) {
					weaponPos.x -= 0.1f;
					weaponPos.y += 0.1f;
				} else if (Random.value > 0.50f && Random.value <= 0.75f) {
					weaponPos.x += 0.1f;
					weaponPos.y += 0.1f;
				}
				
				PlayScene.instance.GetBoss().AttachToBoss(this.gameObject, iCollision.gameObject);
				// After attaching, the object swaps to a remains sprite, shrinks to 0.7 and takes
				// the nudged position at z -0.54.
				if (isNaughty) {
					float random = Random.value;
					if(random < 0.5f){
						GHTool.SwitchImageTo(this.gameObject, "CoalRemains1");
						
					} else {
						GHTool.SwitchImageTo(this.gameObject, "CoalRemains2");
					}
				} else if (Random.value < 0.5f) {
					GHTool.SwitchImageTo(this.gameObject, "CandyRemains1");
				} else {
					GHTool.SwitchImageTo(this.gameObject, "CandyRemains2");
				}
				Vector3 temp = weaponPos;
				temp.z = -0.54f;
				gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
				gameObject.transform.localPosition = temp;
			} else {
				// On surfaces other than body parts, physics is removed and the object is parented
				// to what it hit, placed at the last contact point.
				Destroy(gameObject.rigidbody);
				
				theTransform.parent = iCollision.transform;
				Vector3 spot = iCollision.contacts[iCollision.contacts.Length - 1].point;
				if (iCollision.gameObject.tag == GHConst.TAG_WALL) {
					// Wall hits raise the spot by a random 0.05 to 0.14, so stuck pieces sit at
					// varied heights.
					float diffNum = Random.Range(0.05f, 0.14f);
					spot.y += diffNum; 
				}
				
				// Changed from -.05 to .03f so that arrows will look better when clumped together
				spot.z += 0.03f; 
				theTransform.position = spot;
				theTransform.rotation = initialRotation;
				if (destroyColliderAfterStabbed) {
					gameObject.collider.enabled = false;
				}
			}
		}
		if (destroyAfterExplosion) {
			DestroyWeapon();
		}
		
	}
	
	/// <summary>
	/// Called by the flame child's trigger for each collider it touches; only body parts count.
	/// </summary>
	protected virtual void FlameTriggerHelper (Collider iCollider){
		if (iCollider.gameObject.tag == GHConst.TAG_BODY_PART) {
			if (startHangTime == 0) {
				startHangTime = Time.time;
			}

			
			// Adds the time since the previous body-part call, and the first call adds 0. Gaps
			// between separate contacts also count, because startHangTime is only moved here.
			hangTime += Time.time - startHangTime;
			startHangTime = Time.time;
			
			// Once 10 seconds are reached, Objective58 completes if it is showing.
			if (hangTime >= 10 && GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective58).objectiveState == ObjectiveState.Showing) {
				GameModel.instance.CompleteObjective(ObjectiveID.Objective58);
			}

			
			// While the cooldown runs, nothing happens. Once it has expired there is a 20% damage
			// roll, then the cooldown restarts whether or not damage was sent, and the fire
			// explosion plays on the touched part.
			if (burnCoolDownTimer > 0) { return; }
			if (Random.value < 0.2f) {
				
				SendBossDamage(iCollider.gameObject.GetComponent<BodyPart>());
			}		
			burnCoolDownTimer = burnCoolDownTime[weaponLevelInInt];
			if (fireExplosionPrefab != null) {
				DoExplosion(fireExplosionPrefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, iCollider.gameObject.transform.position);
			}
		}
	}
}
