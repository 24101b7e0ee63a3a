/*
 * Runs a chargeable spin attack for a draggable energy sword. While the sword is dragged, Update
 * keeps it turned relative to the boss head, and each OnDragMoved adds charge time whenever the
 * sword barely moved since the previous call. The glow sprite's alpha shows that charge. A full
 * charge calls DoSpinAttack, whose coroutine pushes the sword at the boss head three times. The
 * doingSpinAttack flag blocks further charging during the attack, and bossDeathHandler reads it to
 * decide whether a killing blow severs the head. The subscription made in Start is removed in
 * OnDestroy.
 */
using System.Collections;
using UnityEngine;

public class EnergySwordWeaponScript : SwordActionMeleeWeaponScript {
	public tk2dSprite glowSprite;
	public AudioClip[] spinSounds;
	public Collider handleCollider;
	public float swordForcePush = 0;
	/// <summary>
	/// True from DoSpinAttack until the coroutine's third wait ends.
	/// </summary>
	protected bool doingSpinAttack = false;
	protected float spinAttackChargeTimer = 0;
	/// <summary>
	/// Seconds of near-still dragging needed, indexed by weaponLevelInInt, so this array needs an
	/// entry for every level in use.
	/// </summary>
	public float[] spinAttackChargeTime = { 1.0f, 0.80f };
	/// <summary>
	/// Compared with a squared distance, so 0.5 allows moves shorter than about 0.707 units.
	/// </summary>
	public float maxMoveToCharge = 0.5f;
	public float spinAttackDuration = 1.0f;
	public float attackTime = 0.5f;
	/// <summary>
	/// Starts off-screen, so the first drag move measures a large jump and resets the charge.
	/// </summary>
	protected Vector3 lastPos = GHConst.POS_OFF_SCREEN;
	protected BossScript boss;
	private bool attackFromRight = true;
	
	protected override void Start() {
		base.Start();

		turnPSOff();
		BossScript.bossDeathDelegate += bossDeathHandler;
		boss = PlayScene.instance.GetCurrentBoss();
	}
	
	protected override void Update() {
		base.Update();
		if (IsBeingDragged) {
			Quaternion rotation = Quaternion.identity;
			if (boss == null) {
				boss = PlayScene.instance.GetCurrentBoss();
			}
			// The boss is fetched again if null, but it must exist by now because its head is
			// read. Zeroing the quaternion's x and y keeps only z and w, so the sword turns only
			// in the screen plane.
			rotation = Quaternion.LookRotation(this.transform.localPosition - boss.head.transform.position, new Vector3(0, 0, 1));
			rotation.x = 0;
			rotation.y = 0;
			this.gameObject.transform.rotation = rotation;
		}
	}
	
	protected void DoSpinAttack() {
		if (boss == null) {
			boss = PlayScene.instance.GetCurrentBoss();
		}
		// Records which side of the boss body the sword is on, which picks the left or right
		// iTween path.
		if (this.transform.position.x > boss.body.transform.position.x) {
			attackFromRight = true;
		} else {
			attackFromRight = false;
		}
		
		doingSpinAttack = true;
		spinAttackChargeTimer = 0;
		StartCoroutine(SwordAttackEnum());
	}

	/// <summary>
	/// Shifts a whole attack path so that node 8 sits on the boss body's x and y, with every node
	/// at the sword's current z. The path needs at least nine nodes. The shifted nodes are written
	/// back into iTweenPath.paths under the lowercase path name.
	/// </summary>
	protected void FixTweenerLocations() {
		string attackPathName = string.Empty;
		if (attackFromRight) {
			attackPathName = "attackPathRight";
		} else {
			attackPathName = "attackPathLeft";
		}
		Vector3[] paths = iTweenPath.GetPath(attackPathName);
		Vector3 nodeTwoOffset = Vector3.zero;
		if (boss == null) {
			boss = PlayScene.instance.GetCurrentBoss();
		}
		nodeTwoOffset = paths[8] - boss.body.transform.position;
		nodeTwoOffset.z = 0;
		float startZ = transform.position.z;
		for( int n = 0; n < paths.Length; n++ ) {
			paths[ n ] = paths[ n ] - nodeTwoOffset;
			paths[n].z = startZ;
			iTweenPath.paths[attackPathName.ToLower()].nodes[ n ] = paths[ n ];
		}
	}
	
	protected void ITweenSword() {
		string attackPathName = string.Empty;
		if (attackFromRight) {
			attackPathName = "attackPathRight";
		} else {
			attackPathName = "attackPathLeft";
		}
		// Makes the blade and handle colliders triggers, which lets OnTriggerEnter deal damage
		// while the sword follows the path.
		wallCollider.isTrigger = true;
		handleCollider.isTrigger = true;
		iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath(attackPathName), "time", attackTime, "easetype", iTween.EaseType.linear));
	}

	protected IEnumerator SwordAttackEnum() {
		GHTool.PlaySound(spinSounds, transform.position);
		Vector3 aimVec = boss.head.transform.position - transform.position;
		aimVec = aimVec.normalized;
		rigidbody.AddForce(aimVec * swordForcePush, ForceMode.Impulse);
		// Each push is aimed again at the head's current position, and the three waits together
		// last spinAttackDuration; for example, 1.0 gives three waits of about 0.333 s each.
		yield return new WaitForSeconds (spinAttackDuration / 3);
		
		GHTool.PlaySound(spinSounds, transform.position);
		aimVec = boss.head.transform.position - transform.position;
		aimVec = aimVec.normalized;
		rigidbody.AddForce(aimVec * swordForcePush, ForceMode.Impulse);
		yield return new WaitForSeconds (spinAttackDuration / 3);
		
		GHTool.PlaySound(spinSounds, transform.position);
		aimVec = boss.head.transform.position - transform.position;
		aimVec = aimVec.normalized;
		rigidbody.AddForce(aimVec * swordForcePush, ForceMode.Impulse);
		yield return new WaitForSeconds (spinAttackDuration / 3);

		// Resetting the timer here means charging for the next spin starts from zero.
		doingSpinAttack = false;
		spinAttackChargeTimer = 0;
	}

	void bossDeathHandler (bool iIsDramaticKill, BossID iBossID, WeaponID iWeaponID, BodyPart iBodyPart) {
		// Only a kill made with this weapon type during a spin severs the head, and only in the
		// rated-R mode.
		if (GameModel.IsRatedR() && weaponID == iWeaponID && doingSpinAttack) {
			PlayScene.instance.GetBoss().SeverBossLimb(BodyPartType.Head, true);
		}
	}

	protected override void OnDestroy() {
		BossScript.bossDeathDelegate -= bossDeathHandler;
		base.OnDestroy();
	}

	protected virtual void OnTriggerEnter(Collider iCollider)
	{
		// Returns at once unless this sword's own collider is a trigger, so ordinary solid
		// contacts go to OnCollisionEnter instead.
		if (!collider.isTrigger) {
			return;
		}
		GameObject explosionPrefab = null;
		// Checks hasCollidedBoss but never sets it here.
		if (hasCollidedBoss == false && iCollider.gameObject.tag == GHConst.TAG_BODY_PART) {
			explosionPrefab = explosionPSOnBossPrefab[weaponLevelInInt];
			SendBossDamage(iCollider.gameObject.GetComponent<BodyPart>());
			DoExplosion (explosionPrefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
			GHTool.PlaySound(collideBossSounds, transform.position);
		}
	}	

	protected override void OnCollisionEnter(Collision iCollision)
	{
		base.OnCollisionEnter(iCollision);
	}

	protected void turnPSOn() {
		ParticleSystem[] psArray = GetComponentsInChildren<ParticleSystem> ();
		foreach (ParticleSystem ps in psArray) {
			ps.enableEmission = true;
		}
	}
	
	protected void turnPSOff() {
		ParticleSystem[] psArray = GetComponentsInChildren<ParticleSystem> ();
		foreach (ParticleSystem ps in psArray) {
			ps.enableEmission = false;
		}
	}

	protected override void OnDragEnd() {
		base.OnDragEnd();
		spinAttackChargeTimer = 0;
		GHTool.FadeTo(glowSprite.gameObject, 0, 0.1f);
		turnPSOff();
	}

	protected override void OnDragBegin() {
		base.OnDragBegin();
		turnPSOn();
	}
	
	protected override void OnDragMoved() {
		if (doingSpinAttack == false) {
			float movedSqrLength = (transform.position - lastPos).sqrMagnitude;
			lastPos = transform.position;
			if (movedSqrLength < maxMoveToCharge) {
				// Worked example: at level 1 the charge time is 0.80 s, so after 0.40 s of still
				// dragging the glow's alpha is 0.5, and at 0.80 s the spin fires.
				spinAttackChargeTimer += Time.deltaTime;
				if (glowSprite != null) {
					Color c = glowSprite.color;
					c.a = spinAttackChargeTimer / spinAttackChargeTime[weaponLevelInInt];
					glowSprite.color = c;
				}
				if (spinAttackChargeTimer >= spinAttackChargeTime[weaponLevelInInt]) {
					DoSpinAttack();
				}
			} else {
				// Any larger move loses all charge gathered so far; the glow's alpha is not
				// lowered here.
				spinAttackChargeTimer = 0;
			}
		}
	}
}
