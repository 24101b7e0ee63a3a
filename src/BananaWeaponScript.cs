/*
 * Throwable banana that explodes once, on the first collision fast enough, and may leave something
 * behind: a stick prop for a body-part hit, a ground prop for a wall hit, or, rarely, the banana
 * itself hinged to the boss body. Start pre-spawns both props inactive, and OnCollisionEnter only
 * moves and enables them. DestroyWeapon removes only props that were never enabled, so enabled
 * ones stay in the scene after the weapon goes. It also clears the shared
 * BananaWeaponManager.hasBananaDick flag when this banana was the one holding it.
 */
using WeaponManagerJSON;
using UnityEngine;
using System.Collections;

public class BananaWeaponScript : WeaponScript {
	public GameObject bananaStickPrefab;
	public GameObject bananaGroundPrefab;
	private GameObject bananaStick;
	private GameObject bananaGround;
	public float velocityToExplode = 2.0f;
	public float StickPercent = 0.5f;
	/// <summary>
	/// OnCollisionEnter indexes this array with weaponLevelInInt, so it needs an entry for every
	/// level the weapon can reach.
	/// </summary>
	public GameObject[] explosionPS = new GameObject[2];
	public string HardBanana;
	private bool isDick;
	public bool showPSOnWall = false;
	/// <summary>
	/// Set before any branching in OnCollisionEnter, so every later contact returns at once and the
	/// banana explodes only one time.
	/// </summary>
	private bool exploded = false;
	
	// Use this for initialization
	protected override void Start() {
		base.Start();
		// Both props are created here and kept disabled, so a hit only has to reposition and
		// enable one of them.
		bananaStick = WeaponManagerHandler.InstantiateWeapon(bananaStickPrefab, false);
		bananaStick.SetActive(false);
		bananaGround = WeaponManagerHandler.InstantiateWeapon(bananaGroundPrefab, false);
		bananaGround.SetActive(false);
	}

	protected override void DoExplosion(GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition) {
		Vector3 spawnPosition = iPosition;
		// Only the visual spawn point is pushed to z -0.7; the sound and the physics push still
		// use the real iPosition.
		if (explosionPSInFrontOfBoss) {
			spawnPosition.z = -0.7f;
		}
		
		if (iExplosionPrefab != null) {
			PlayScene.instance.InstantiateManagedGO(iExplosionPrefab, spawnPosition, Quaternion.identity);
		}
		
		GHTool.PlaySound(explosionSounds, iPosition);
		
		// The push is applied only when explosionForce exceeds 1. Then every collider within
		// iRadius that has a rigidbody gets an explosion force from iPosition.
		if (explosionForce > 1f) {
			Collider[] objectsHit = Physics.OverlapSphere (iPosition, iRadius);

			foreach (Collider objectHit in objectsHit) {
				if (objectHit == null) {
					continue;
				}
				if (objectHit.rigidbody != null) {
					objectHit.rigidbody.AddExplosionForce(iForce, iPosition,iRadius, iUpwardMult);
				}
			}
		}
	}
	
	protected override void OnCollisionEnter(Collision collision) {
		if (exploded == true) {
			return;
		}
		// This is the squared speed, so the threshold is squared too: the default 2.0 means a
		// relative speed of about 1.41.
		float theVelocity = collision.relativeVelocity.sqrMagnitude;
		if (theVelocity >= velocityToExplode) {
			exploded = true;
			if (collision.gameObject.tag == GHConst.TAG_BODY_PART) {
				// With StickPercent 0.5, about half of body-part hits show the stick prop. Of
				// those, about 20% (Random.value > 0.8) send damage with the false flag and make a
				// living boss look sad.
				if (Random.value < StickPercent) {
					bananaStick.SetActive(true);
					bananaStick.transform.position = transform.position;
					if (Random.value > 0.8) {
						
						SendBossDamage(collision, false);
						if (!PlayScene.instance.GetBoss().IsBossDead())
						{
							PlayScene.instance.GetBoss().SetBossExpressionWithSound(BossExpression.Sad, BossSound.Ah);
						}
					}
					else {
						
						SendBossDamage(collision);
					}

				} else {
					
					SendBossDamage(collision);
					// This path is open only in rated-R mode, on a StickPercent roll, and while no
					// other banana holds the shared flag. The flag is set at once, so only one
					// banana at a time can take this branch.
					if (GameModel.IsRatedR() && Random.value < StickPercent && BananaWeaponManager.hasBananaDick == false) {
						BananaWeaponManager.hasBananaDick = true;
						// The collider is removed so the banana, now hanging off the boss, cannot
						// raise further collisions.
						Destroy(collider);

						transform.parent = PlayScene.instance.GetBossBodyTransform();
						Quaternion newRotation = Quaternion.identity;
						transform.rotation = newRotation;
						HingeJoint newJoint = gameObject.AddComponent<HingeJoint>();
						
						newJoint.axis = Vector3.forward;
						// There are two poses. About 70% of the time the hinge is offset along x
						// with no limits. Otherwise it is anchored higher, its limits are set, and
						// the sprite switches to HardBanana.
						if(Random.value>0.3) {
							newJoint.anchor = new Vector3(0.1f, 0, 0);
							transform.localPosition= new Vector3(-0.1f, -0.08f, -0.05f);
						}
						else {
							newJoint.anchor = new Vector3(0.0f, 0.09f, 0);
							transform.localPosition = new Vector3(0.0f, -0.2f, -0.05f);

							newJoint.useLimits = true;

							JointLimits theJointLimit = newJoint.limits;
							
							theJointLimit.max = 110;
							theJointLimit.min = 180;
							theJointLimit.maxBounce = 1;
							theJointLimit.minBounce = 1;
							newJoint.limits = theJointLimit;

							GHTool.SwitchImageTo(gameObject, HardBanana);
						
						}
						newJoint.connectedBody = PlayScene.instance.GetBossBodyTransform().rigidbody;

						isDick = true;
						// This banana is not removed in the branch below; this 20-second timer
						// ends it and releases the shared flag through DestroyWeapon.
						StartCoroutine (DelayDestroy (20));
					}
				}
			}
			if (collision.gameObject.tag == GHConst.TAG_WALL) {
				bananaGround.SetActive(true);
				bananaGround.transform.position = transform.position;
			}

			DoExplosion(explosionPS[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, transform.position);
			// If a prop was enabled, the banana is removed at once. Otherwise, unless it is hinged
			// to the boss, it loses its collider and is removed after 2 seconds.
			if (bananaStick.activeSelf || bananaGround.activeSelf) {
				DestroyWeapon();
			} else {
				if (!isDick) {
					Destroy(collider);
					StartCoroutine (DelayDestroy (2));
				}
			}
		}
	}
	
	protected override void OnDestroy() {
		// Routing destruction through DestroyWeapon clears the flag and unused props even when the
		// object is destroyed some other way.
		DestroyWeapon();
		
		base.OnDestroy();
	}
	
	public override void DestroyWeapon() {

		if (isDick) {
			BananaWeaponManager.hasBananaDick = false;
		}

		// Props that were enabled are left alone, so they stay visible after the banana is gone.
		if (bananaStick != null && !bananaStick.activeSelf) {
			Destroy(bananaStick);
		}
		if (bananaGround != null && !bananaGround.activeSelf) {
			Destroy(bananaGround);
		}
		
		base.DestroyWeapon();
	}

	protected IEnumerator DelayDestroy(float iInterval) {
		yield return new WaitForSeconds(iInterval);
		
		DestroyWeapon();
	}
}
