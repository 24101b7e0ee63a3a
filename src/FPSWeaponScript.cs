/*
 * Flies an FPS projectile to the touched point and then hits whatever object the manager assigned.
 * InitWeaponScript sets the target and AttackOnObject sets the object before the flight ends.
 * Start then runs LaunchAndAttack, which scales and moves the projectile and calls AttackObject on
 * arrival. AttackObject deals damage or wall effects, spawns remains and an explosion, and then
 * either destroys the projectile or sticks it to the object.
 */
using UnityEngine;
using System.Collections;

public class FPSWeaponScript : WeaponScript {
	public bool mirrorScale;
	protected GameObject objectToAttack;
	public GameObject remainsOnHitPrefab;
	protected GameObject currentRemain;
	public float flyDuration = 0.2f;
	public float initialScale = 1f;
	public float finalScale = 0.2f;
	public bool attachRemain = true;
	public bool destroyThisOnHit = true;
	public Vector3 targetPosition = Vector3.zero;
	protected Vector3 startingPos = Vector3.zero;
	
	public override void InitWeaponScript(GameObject iTouchedGO, Vector3 iWeaponPosition, WeaponLevel iWeaponLevel)
	{
		base.InitWeaponScript(iTouchedGO, iWeaponPosition, iWeaponLevel);
		targetPosition = iWeaponPosition;
		// Keeps the projectile's own depth, so the flight only changes x and y.
		targetPosition.z = transform.position.z;
	}

	protected override void Start()
	{
		base.Start();
		
		StartCoroutine(LaunchAndAttack());
	}
	
	protected virtual IEnumerator LaunchAndAttack() {
		Transform mainCamT = PlayScene.instance.mainCamera.transform;
		// With mirrorScale, a target at or right of the camera's x flips the x scale negative.
		if (!mirrorScale || targetPosition.x < mainCamT.position.x) {
			GHTool.ScaleTo(gameObject, new Vector3(initialScale, initialScale, initialScale), 0f);
		} else {
			GHTool.ScaleTo(gameObject, new Vector3(-initialScale, initialScale, initialScale), 0f);
		}
		// Waits about one frame at 60 fps. The shrink then takes the rest of flyDuration; 0.2
		// gives about 0.183 s.
		yield return new WaitForSeconds(0.016666f);
		if (!mirrorScale || targetPosition.x < mainCamT.position.x) {
			GHTool.ScaleTo(gameObject, new Vector3(finalScale, finalScale, finalScale), flyDuration - 0.016666f);
		} else {
			GHTool.ScaleTo(gameObject, new Vector3(-finalScale, finalScale, finalScale), flyDuration - 0.016666f);
		}
		
		startingPos = theTransform.position;
		GHTool.MoveTo(gameObject, targetPosition, flyDuration);
		yield return new WaitForSeconds(flyDuration);
		// objectToAttack is read only after the flight, so it may be assigned at any time before
		// then.
		AttackObject(objectToAttack);
	}

	public virtual void AttackOnObject(GameObject iAttackObject) {
		objectToAttack = iAttackObject;
	}

	protected virtual void AttackObject(GameObject iAttachToObject)
	{
		GameObject explosionPrefab = null;
		
		if (iAttachToObject != null) {
			if (iAttachToObject.tag == GHConst.TAG_BODY_PART) {
				SendBossDamage(iAttachToObject.GetComponent<BodyPart>());
				GHTool.PlaySound(collideBossSounds, transform.position);
				// Body-part hits place the target 0.08 in front of the part, other hits place it
				// 0.01 in front. With a null object there is no sound and the explosion prefab
				// stays null.
				targetPosition.z = iAttachToObject.transform.position.z - 0.08f;
				explosionPrefab = GetExplosionPrefabOnBoss();
			} else {
				targetPosition.z = iAttachToObject.transform.position.z - 0.01f;
				GHTool.PlaySound(collideWallSounds, transform.position);
				explosionPrefab = GetExplosionPrefabOnWall();
			}
		}
		if (remainPrefabs != null && remainPrefabs.Length >= 1) {
			currentRemain = CreateRemains(iAttachToObject, theTransform.position, remainPrefabs[Random.Range(0, remainPrefabs.Length)]);
		}

		DoExplosion (explosionPrefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);

		if (destroyThisOnHit) {
			DestroyWeapon();
		} else if (iAttachToObject != null) {
			// A stuck projectile always ends 0.01 in front of the object, replacing the body-part
			// depth set above, and is parented so it moves with it.
			targetPosition.z = iAttachToObject.transform.position.z - 0.01f;
			transform.position = targetPosition;
			transform.parent = iAttachToObject.transform;
		}
	}
}
