/*
 * Drives a melee weapon that spins up while held and wanders while idle. Each touch event between
 * begin and end adds pickupSpeed to a signed z spin. The spin direction is fixed by which side of
 * the boss the weapon was grabbed on, and it is capped at fullyChargedLvl. Above getUpBufferZone
 * the spinning image is shown, and Update swaps back when the spin decays. While idle, WalkAround
 * shoves the weapon randomly every moveDelay seconds with heavy friction and mass 25. Collisions
 * push it along named walls, damage the boss in different ways by state, or eat other weapons.
 */
using UnityEngine;
using System.Collections;

public class BensWeaponScript : MeleeWeaponScript {
	
	public float pickupSpeed = 3.0f;
	public float getUpBufferZone = 5.0f;
	/// <summary>
	/// Caps the magnitude of spikyAngVelZ. It also scales the wall push and shortens the spin sound
	/// interval.
	/// </summary>
	public float fullyChargedLvl = 180.0f;
	public float hitGroundMultiplier = 1.0f;
	public float baseForceRange = 10.0f;
	
	public float bossUpwardMulti = 1.0f;
	public float bossTorqueMulti = 1.0f;
	
	
	public string spinningImage = "";
	public string nonSpinningImage1 = "";
	public string nonSpinningImage2 = "";
	public float moveDelay = 1.0f;
	public float standingForceAway = 500.0f;
	
	public PhysicMaterial heavyFrictionMat;
	public PhysicMaterial noneMat;
	
	public AudioClip soundMeow;
	public AudioClip soundGrowl;
	public AudioClip soundSpinning;
	public AudioClip soundEating;
	public AudioClip[] soundHit;
	
	public GameObject spinningEffect;
	protected GameObject spinningEffectGO;
	protected ParticleSystem spinningPS;
	
	protected float spikyAngVelZ;
	/// <summary>
	/// Holds the spin at release; it is restored after a free-spinning boss hit.
	/// </summary>
	protected float greatestAV;
	
	protected Vector3 updateAngVel;
	
	/// <summary>
	/// Set while the weapon is within toCloseDis of the boss body; it picks the second idle image.
	/// </summary>
	protected bool toClose;
	public float toCloseDis;
	
	protected bool isSpinning;
	protected bool held;
	protected bool rightOfBoss;
	protected bool canCallSpinSound;
	
	protected override void Awake() {
		base.Awake();
		isSpinning = false;
		rightOfBoss = false;
		toClose = false;
		canCallSpinSound = true;
	}
	
	protected override void Start() {
		base.Start();
		spikyAngVelZ = rigidbody.angularVelocity.z;
		updateAngVel = Vector3.zero;

		if (spinningEffect != null) {
			spinningPS = spinningEffect.GetComponent<ParticleSystem>();
			if (spinningPS != null) { spinningPS.enableEmission = false; }
		}
		StartCoroutine(WalkAround(moveDelay));
	}
	
	public override void WeaponAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType) {
		base.WeaponAction(iTouchedGO, iBeganPos, iEndedPos, iTouchType);
		
		if (iTouchType == TouchType.OnBegan) {
			// Grabbing undoes WalkAround's mass of 25 and its heavy-friction material.
			rigidbody.mass = 1.0f;
			GetComponent<SphereCollider>().material = noneMat;
			
			Vector3 locScale = transform.localScale;
			locScale.x = Mathf.Abs (locScale.x);
			transform.localScale = locScale;
			
			held = true;
			GHTool.StopAnimation(gameObject);
			
			spikyAngVelZ = rigidbody.angularVelocity.z;
			// Grabbed left of the boss, the spin decreases (negative z); grabbed right of it, the
			// spin increases.
			if (transform.position.x < PlayScene.instance.GetBossBodyTransform().position.x) {
				rightOfBoss = false;
			} else {
				rightOfBoss = true;
			}
		}
		else if (iTouchType != TouchType.OnEnded) {
			if (canCallSpinSound) {
				canCallSpinSound = false;
				// At zero spin the sound waits 1 s; at full charge it waits 1 - 0.8 = 0.2 s.
				// canCallSpinSound keeps only one sound pending.
				float time = 1.0f - Mathf.Abs(spikyAngVelZ) / fullyChargedLvl * 0.8f;
				StartCoroutine(PlaySpinningSound(time));
			}
			
			if (rightOfBoss) {
				spikyAngVelZ += pickupSpeed;
			} else {
				spikyAngVelZ -= pickupSpeed;
			}
			
			// For example, 178 + 3 = 181 exceeds 180, so the spin is set to 180 with its sign
			// kept.
			if (Mathf.Abs(spikyAngVelZ) > fullyChargedLvl){ 
				if (spikyAngVelZ > 0) {
					spikyAngVelZ = fullyChargedLvl;
				} else {
					spikyAngVelZ = -fullyChargedLvl;
				}
			}
			
			updateAngVel.z = spikyAngVelZ;
			// Angular velocity is not written while the body is kinematic.
			if (!rigidbody.isKinematic) {
				rigidbody.angularVelocity = updateAngVel;
			}
			
			// Exact equality holds once the clamp has set the value to ±fullyChargedLvl.
			if (Mathf.Abs(spikyAngVelZ) == fullyChargedLvl && spinningPS) {
				spinningPS.enableEmission = true;
			} else if (spinningPS) {
				spinningPS.enableEmission = false;
			}
		}
		else {
			held = false;
			greatestAV = spikyAngVelZ;
		}
		
		// Checked on every touch event, including begin and end.
		if (!isSpinning) {
			if (Mathf.Abs(rigidbody.angularVelocity.z) > getUpBufferZone) {
				GHTool.SwitchImageTo(gameObject, spinningImage);
				isSpinning = true;
			}
		}
	}
	
	protected IEnumerator PlaySpinningSound(float delay) {
		yield return new WaitForSeconds(delay);
		GHTool.PlaySound(soundSpinning, transform.position);
		canCallSpinSound = true;
	}
	
	protected override void Update() {
		base.Update();
		
		// to check cancel animation
		if (isSpinning) {
			if (Mathf.Abs(rigidbody.angularVelocity.z) < getUpBufferZone) {
				if (spinningPS) { spinningPS.enableEmission = false; }
				GHTool.SwitchImageTo(gameObject, nonSpinningImage1);
				isSpinning = false;
			}
		}
		
		// animation on non spin
		if (!held && !isSpinning) {
			
			float dis = Vector3.Distance(PlayScene.instance.GetBossBodyTransform().position, transform.position);
			// Both directions use the same toCloseDis threshold, so the image swaps each time the
			// weapon crosses it.
			if (toClose) {
				if (dis > toCloseDis) {
					GHTool.SwitchImageTo(gameObject, nonSpinningImage1);
					toClose = false;
				}
			} else {
				if (dis < toCloseDis) {
					GHTool.SwitchImageTo(gameObject, nonSpinningImage2);
					// The growl plays about 40% of the time on entering range.
					if (Random.value > 0.6f) {
						GHTool.PlaySound(soundGrowl, transform.position);
					}
					toClose = true;
				}
			}
			
			Vector3 up = new Vector3(0.0f, 1.0f, 0.0f);
			if (Mathf.Abs(rigidbody.rotation.z) < 0.02) {
				GHTool.RotateTo(gameObject, up, 0.0f);
			} else {
				GHTool.RotateTo(gameObject, up, 1.0f);
			}
		}
	}
	
	protected override void OnCollisionEnter(Collision iCollision) {
		if (!held && isSpinning && iCollision.gameObject.tag == GHConst.TAG_WALL) {
			// Signed by spin direction. Spin 90 with a cap of 180 and a base of 10 gives 5, so a
			// BottomWall hit pushes x by -5 × mass × hitGroundMultiplier.
			float forceRange = (spikyAngVelZ / fullyChargedLvl) * baseForceRange;
			float addForceX = 0;
			float addForceY = 0;
			// Walls are told apart by exact object name; any other wall name adds no force.
			if (iCollision.gameObject.name == "BottomWall") {
				addForceX = -forceRange * rigidbody.mass * hitGroundMultiplier;
				rigidbody.AddForce(addForceX, 0.0f, 0.0f);
			}
			else if (iCollision.gameObject.name == "TopWall") {
				addForceX = forceRange * rigidbody.mass * hitGroundMultiplier;
				rigidbody.AddForce(addForceX, 0.0f, 0.0f);
			}
			else if (iCollision.gameObject.name == "RightWall") {
				addForceY = -forceRange * rigidbody.mass * hitGroundMultiplier;
				rigidbody.AddForce(0.0f, addForceY, 0.0f);
			}
			else if (iCollision.gameObject.name == "LeftWall") {
				addForceY = forceRange * rigidbody.mass * hitGroundMultiplier;
				rigidbody.AddForce(0.0f, addForceY, 0.0f);
			}
		}
		
		if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART) {
			if (isSpinning) {
				if (!held) {
					PlayScene.instance.GetBossBodyTransform().rigidbody.AddForce(0.0f, 1.0f * bossUpwardMulti,
						0.0f);
					PlayScene.instance.GetBossBodyTransform().rigidbody.AddTorque(0.0f, 0.0f, 1.0f * bossTorqueMulti);
					GHTool.PlaySound(soundHit[0], transform.position);
					SendBossDamage(iCollision);
					
					// Restoring the release spin keeps the weapon spinning through repeated hits
					// until the boss dies.
					if (!PlayScene.instance.GetBoss().IsBossDead()) {
						updateAngVel.z = greatestAV;
						rigidbody.angularVelocity = updateAngVel;
					}
				} else {
					GHTool.PlaySound(soundHit[1], transform.position);
					float amplitiude = 0.05f;
					float frequency = 0.2f;
					SendBossDamage(iCollision, amplitiude, frequency);
				}
			} else {
				// A still weapon touching a body part that also has a WeaponScript destroys it
				// instead of damaging the boss.
				if (iCollision.gameObject.GetComponent<WeaponScript>()) {
					iCollision.gameObject.GetComponent<WeaponScript>().DestroyWeapon();
					GHTool.PlaySound(soundEating, transform.position);
				} else {
					GHTool.PlaySound(soundHit[1], transform.position);
					float amplitiude = 0.1f;
					float frequency = 0.3f;
					SendBossDamage(iCollision, amplitiude, frequency);
					Vector3 dir = (PlayScene.instance.GetBossBodyTransform().position - transform.position).normalized;
					PlayScene.instance.GetBossBodyTransform().rigidbody.AddForce(dir * standingForceAway);
				}
				
			}
			// The effect spawns at the first contact point, with z forced to -0.7.
			Vector3 coord = iCollision.contacts[0].point;
			coord.z = -0.7f;
			
			// The rated-R prefab is used when available; otherwise the normal one, if set.
			if ( GameModel.IsRatedR() && explosionPSRROnBossPrefab[weaponLevelInInt] != null ) {
				PlayScene.instance.InstantiateManagedGO(explosionPSRROnBossPrefab[weaponLevelInInt], coord, Quaternion.identity);
			} else if (explosionPSOnBossPrefab[weaponLevelInInt] != null) {
				PlayScene.instance.InstantiateManagedGO(explosionPSOnBossPrefab[weaponLevelInInt], coord, Quaternion.identity);
			}
		}
	}
	
	protected IEnumerator WalkAround(float iInterval) {
		// Loops for the object's lifetime, acting only while not held and not spinning.
		while (true) {
			yield return new WaitForSeconds(iInterval);
			if (!held && !isSpinning) {
				GetComponent<SphereCollider>().material = heavyFrictionMat;
				rigidbody.mass = 25.0f;
				// The push ranges over ±2500 at mass 25, and the sprite is turned to face the push
				// direction.
				float dirX = Random.Range(-1.0f, 1.0f) * 100 * rigidbody.mass;
				Vector3 scale = transform.localScale;
				if (dirX > 0) {
					scale.x = Mathf.Abs(scale.x);
				} else {
					scale.x = Mathf.Abs(scale.x) * -1.0f;
				}
				transform.localScale = scale;
				
				// About a 10% chance to meow, and only when not near the boss.
				if (!toClose && Random.value > 0.9) {
					GHTool.PlaySound(soundMeow, transform.position);
				}
				
				transform.rigidbody.AddForce(dirX, 0.0f, 0.0f);
			}
		}
	}
}
