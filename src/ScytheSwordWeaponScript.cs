using UnityEngine;
using System.Collections;

/// <summary>
/// Sword that charges a spin attack while held still during a drag, and can bury a rated R boss
/// killed by a spin.
/// </summary>
public class ScytheSwordWeaponScript : HeroSwordWeaponScript
{
	// Overriden SFX for scythe
	public AudioClip [] thunderSounds;
	public float spinAttackDurationScyth = 0.5f;

	protected override void Start ()
	{
		base.Start();
		turnPSOff();
		
		// Registered on a static delegate; OnDestroy removes it.
		BossScript.bossDeathDelegate += new BossScript.BossDeathDelegate(bossDeathHandler);
		
		PlayScene.instance.GetBoss().PlayBossCryAction();
		
		PlayScene.instance.GetBoss().PlayPossessedAction();
	}
	
	protected override void OnDragBegin ()
	{
		base.OnDragBegin();
		
		PlayScene.instance.GetBoss().PlayBossCryAction();
		
		PlayScene.instance.mainCameraScript.shakeCamera(0.115f, 0.015f);
		GHTool.PlaySound(thunderSounds, transform.position);
		turnPSOn();
	}
	
	protected override void OnDragMoved ()
	{	
		PlayScene.instance.whiteLightController.SetPositionBack();
		PlayScene.instance.whiteLightController.SetAlpha(0.7f, 1f, Color.black);
		
		// Do not do any drag actions while we are in the middle of a spin attack	
		if (doingSpinAttack == false) {
			
			// Do not allow rotation action when RainArrowAction is selected.
			if (useRotationAction == true) {
				
				// Calculate how much to rotate
				float tmpVelocity = (lastX - transform.position.x)/Time.deltaTime;
				velocity = tmpVelocity;
				
				if (velocity > MAX_ANGLE) {
					velocity = MAX_ANGLE;
				} else if (velocity < -MAX_ANGLE) {
					velocity = -MAX_ANGLE;
				}
				
				// Flip only is velocity is great and changing, with direct translations back and forth does - 
				// not work
				if (Mathf.Abs(tmpVelocity) > MIN_VELOCITY_TO_FLIP) {
					// lastX updates only on a fast move, so slow drift builds up until it passes
					// the flip threshold.
					lastX = transform.position.x;
					transform.Rotate(new Vector3(0,0, 1), velocity);				
				}
			}
			
			// Calculate
			float tmpSqrMagnitude = (transform.position - lastPos).sqrMagnitude;
			lastPos = transform.position;
			
			// Charge mechanics
			if (tmpSqrMagnitude < maxMoveToCharge) {
				spinAttackChargeTimer += Time.deltaTime;
				
				// Should do spinattack
				if (spinAttackChargeTimer >= spinAttackChargeTime[weaponLevelInInt]) {
					DoSpinAttackScythe();
				}
			} else {
				spinAttackChargeTimer = 0f;
			}
		}
	}
	
	protected override void OnDragEnd ()
	{
		IsBeingDragged = false;
		
		// Leaves z rotation free, unlike the full rotation freeze restored after a spin.
		rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		
		spinAttackChargeTimer = 0f;
		PlayScene.instance.whiteLightController.SetAlpha(0f, 1f, Color.gray);
		turnPSOff();
	}
	
	// The following methods use coroutines
	
	// This method ensures that we do not call another effect (and thus stop this effect) until we finished
	// the current ongoing spin attack
	protected void DoSpinAttackScythe() {
		print("Doing Spin Attack");
		doingSpinAttack = true;
		spinAttackChargeTimer = 0f;
		
		StartCoroutine (spinAttackEnumScythe(spinAttackDurationScyth));
	}
	
	// This method ensures that the sword is spinned only once, with regard to the duration passed
	// to the method
	protected IEnumerator spinAttackEnumScythe(float duration) {
		
		// Freeze z position and x/y rotation, so the sword only spins around z
		rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		
		// Set collider to trigger to collide with boss only (not terrain etc.),
		// but also not inflict damage
		collider.isTrigger = true;
		
		// Spin attack: rotate sword 360 at high speed
		// ROTATE HERE
		for (int i = 0; i < 3; ++i) {
			
			if (i % 3 == 0) {
				GHTool.PlaySound(spinSounds, transform.position);
			}
			
			rigidbody.AddTorque(Vector3.forward * 600f);
			
			// Three waits of duration/12, about 0.125 s at the default 0.5, then duration/24
			// before the attack ends.
			yield return new WaitForSeconds(duration/12);
		}
		
		// Reset rotation asap
		GHTool.RotateTo(gameObject, Vector3.zero, duration);
		
		yield return new WaitForSeconds(duration/24);
		
		// Ends after the rotate-back starts but before it finishes, so drag input can come back
		// during the reset.
		doingSpinAttack = false;
		spinAttackChargeTimer = 0f;

		// Set collider back
		collider.isTrigger = false;
		
		// Restore constraints
		rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;		
		
	}
	
	protected override void OnDestroy() {
		BossScript.bossDeathDelegate -= bossDeathHandler;
		base.OnDestroy();
	}
	
	private void bossDeathHandler(bool iIsDramaticKill, BossID iBossID, WeaponID iWeaponID, BodyPart iBodyPart) {
		
		// Compares against this sword's weaponID, so only kills credited to this weapon type bury
		// and sever the boss.
		if (GameModel.IsRatedR() && weaponID == iWeaponID) {
			if (doingSpinAttack) {
				PlayScene.instance.GetBoss().PlayGettingBuriedAnimation();
				
				PlayScene.instance.GetBoss().SeverBossLimb(BodyPartType.Head, true);
				PlayScene.instance.GetBoss().SeverBossLimb(BodyPartType.Body, true);
				PlayScene.instance.GetBoss().SeverBossLimb(BodyPartType.RightHand, true);
				PlayScene.instance.GetBoss().SeverBossLimb(BodyPartType.LeftFoot, true);
			}
		}
	}
}
