/*
 * A draggable axe. Starting a drag surprises the boss, plays a heartbeat and turns particles on.
 * Dragging spins it by horizontal speed. Releasing throws it at the boss body with a mass-scaled
 * force and a spin, locked to the play plane. A fast enough hit on a body part damages the boss,
 * shakes the camera and adds blood in stages. If the Blade collider hit, it also pins the axe
 * briefly with a breakable joint. A static boss-death subscription, removed in OnDestroy, severs
 * the head in rated-R mode when this weapon's ID made the kill.
 */
using UnityEngine;
using System.Collections;

public class VikingSwordWeaponScript : HeroSwordWeaponScript
{
	public float homingForce = 100;
	public float homingMaximumSpeed = 20;
	public float homingRotateSpeed = 500;
	
	public AudioClip[] heartBeatSounds;
	public AudioClip[] axeThrowSounds;
	public AudioClip[] axehitSounds;
	
	public bool homingEnabled;
	
	protected BossScript boss;
	protected Transform bossTran;
	protected Transform hammerTran;
	
	protected float deltaHomingForce;
	
	/// <summary>
	/// Counts damaging hits from 1 to 3 and resets after the third.
	/// </summary>
	private int hitCount1;
	
	/// <summary>
	/// Cleared for 1 s after each pin, so the axe cannot re-pin at once.
	/// </summary>
	bool canStab = true;
	
	/// <summary>
	/// Blood overlay stage. The sprite suffix is 1 for stages 0–1, 2 for stage 2 and 3 for stage 3
	/// and up.
	/// </summary>
	int VikingbloodLevel;
	
	protected override void Start ()
	{
		boss = PlayScene.instance.GetBoss();
		
		base.Start();
		
		turnPSOff();

		BossScript.bossDeathDelegate += bossDeathHandler;
		
		bossTran = PlayScene.instance.GetBossBodyTransform();
		hammerTran = gameObject.rigidbody.transform;
		
		// Example: homingForce 100 and mass 0.5 give a throw force of 400, applied once in
		// OnDragEnd.
		deltaHomingForce = homingForce * rigidbody.mass*8;
	}
	
	#region Implement Synthesize Kit
	protected override void OnDragBegin()
	{
		PlayScene.instance.GetBoss().PlaySurpriseAction();
		GHTool.PlaySound(heartBeatSounds, transform.position);
		
		base.OnDragBegin();
		
		turnPSOn();
	}
	
	protected override void OnDragMoved()
	{
		if (useRotationAction) {
			// deltaX is the old x minus the new x, so dragging left gives positive z rotation. The
			// per-frame angle is clamped to ±MAX_ANGLE.
			float deltaX = lastX - transform.position.x;
			velocity = deltaX / Time.deltaTime;
			if (velocity > MAX_ANGLE) {
				velocity = MAX_ANGLE;
			}
			else if (velocity < -MAX_ANGLE) {
				velocity = -MAX_ANGLE;
			}
			
			// lastX only advances on fast moves, so slow drags keep building up deltaX until they
			// cross the threshold.
			if (Mathf.Abs(deltaX / Time.deltaTime) > MIN_VELOCITY_TO_FLIP) {
				lastX = transform.position.x;
				
				transform.Rotate (new Vector3(0,0,1), velocity);
			}
		}
		// lastPos is recorded every frame, whether or not the axe rotated.
		lastPos = transform.position;
	}
	
	protected override void OnDragEnd()
	{
		GHTool.PlaySound(axeThrowSounds, transform.position);

		// Velocity is zeroed so the throw aims purely at the boss, ignoring drag momentum.
		rigidbody.velocity = Vector3.zero;
		rigidbody.AddForce((bossTran.position - hammerTran.position).normalized * deltaHomingForce,
						   ForceMode.Force);
		rigidbody.AddTorque(Vector3.forward*1500);
		
		IsBeingDragged = false;
		// Freezing z position keeps the axe on the play plane; only z rotation stays free.
		rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | 
											RigidbodyConstraints.FreezeRotationX | 
												RigidbodyConstraints.FreezeRotationY;
		
		turnPSOff();
	}
	#endregion
	
	protected override void OnCollisionEnter(Collision collision)
	{
		// The whole hit path is skipped while hasCollidedBoss is set.
		if (!hasCollidedBoss)
		{
			bool canCut = false;
			float sqrVelocity = collision.relativeVelocity.sqrMagnitude;

			// Squared speed is compared against a squared threshold, which avoids a square root.
			if (sqrVelocity >= hitBossVelocitySquare)
			{
				foreach (ContactPoint contacts in collision.contacts) {
					// Cutting needs at least one contact on the child collider named "Blade".
					if (contacts.thisCollider.name == "Blade") {
						canCut = true;
					}
				}

				if (collision.gameObject.tag == "BodyPart")
				{
					if (canStab && canCut) {
						// A breakForce of 100 lets a hard pull snap the pin. Otherwise
						// RemoveJointSoon removes it after 5 s.
						FixedJoint fixJoint = gameObject.AddComponent<FixedJoint>();
						fixJoint.breakForce = 100;
						fixJoint.connectedBody = collision.rigidbody;
						
						canStab = false;
						StartCoroutine(RemoveJointSoon(fixJoint));
						StartCoroutine(CanStabAgainSoon());
					}
					
					hasCollidedBoss = true;
					
					// The cooldown is started by name because string-based StopCoroutine only
					// stops coroutines started that way. Restarting it resets any earlier run.
					StopCoroutine("RunHitCoolDownTimer");
					StartCoroutine("RunHitCoolDownTimer");

					GHTool.PlaySound(axehitSounds, transform.position);

					PlayScene.instance.mainCameraScript.shakeCamera(0.115f, 0.015f);

					if (GameModel.IsRatedR() && !(PlayScene.instance.GetBoss().IsBossDead())) {
						PlayScene.instance.mainCameraScript.AddScreenBlood();
					}
					
					bool canDamage = true;
					Vector3 hitPosition = Vector3.zero;
					foreach (ContactPoint contacts in collision.contacts) {
						// Any contact on a collider named "NoCut" cancels the damage for the whole
						// collision.
						if (contacts.thisCollider.name == "NoCut") {
							canDamage = false;
						}
						else {
							hitPosition = contacts.point;
						}
					}
					if (canDamage) {
						SendBossMeleeDamage (collision, dragScript.isBeingDragged);
						GHTool.PlaySound(axehitSounds, transform.position);

						DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque,
									explosionRadius, explosionUpwardMult, collision.transform.position);
						
						hitCount1++;
						
						// randomNumber is 0 to 100. Blood is added with a 10% chance on the first
						// hit, 30% on the second and always on the third.
						int randomNumber = (int)(Random.value*100);
						if (hitCount1 == 3) { // always add blood on 3rd hit
							AddBlood();
							hitCount1 = 0;
						}
						else if (hitCount1 == 2 && randomNumber < 30) {
							AddBlood();
						}
						else if (hitCount1 == 1 && randomNumber < 10) {
							AddBlood();
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Reuses a child named "Blood" or creates one. Each call after creation raises the stage by
	/// one. Example: first call stage 0 (sprite 1), then 1 (sprite 1), 2 (sprite 2) and 3 (sprite
	/// 3).
	/// </summary>
	protected override void AddBlood()
	{
		Transform bloodTran = gameObject.transform.FindChild("Blood");
		print ("transform blood: " + bloodTran);
		GameObject blood;
		if (bloodTran == null)
		{
			blood = Instantiate(bloodPrefab) as GameObject;
			blood.name = "Blood";
			blood.transform.parent = gameObject.transform;
			blood.transform.localPosition = Vector3.back*0.01f;
			blood.transform.localRotation = Quaternion.identity;
			blood.transform.localScale = new Vector3(1, 1, 1);
			// A new overlay restarts at stage 0. This includes when the earlier child was removed
			// by its AutoDestroyObject.
			VikingbloodLevel = 0;
		}
		else
		{
			blood = bloodTran.gameObject;
			VikingbloodLevel++;
		}
		
		tk2dSprite bloodSprite = blood.GetComponent<tk2dSprite>();
		int newIndex = 0;
		if (VikingbloodLevel >= 3)
		{
			newIndex = bloodSprite.GetSpriteIdByName(bloodStringName + "3");
		}
		else if(VikingbloodLevel == 2)
		{
			newIndex = bloodSprite.GetSpriteIdByName(bloodStringName + "2");
		}
		else if(VikingbloodLevel <= 1)
		{
			newIndex = bloodSprite.GetSpriteIdByName(bloodStringName + "1");
		}
		
		// An id of 0 is treated as not found and leaves the current sprite in place.
		if (newIndex != 0)
		{
			bloodSprite.spriteId = newIndex;
		}
		
		// Each call restarts the overlay's lifetime, so blood stays while hits keep coming.
		AutoDestroyObject bloodADO = blood.GetComponent<AutoDestroyObject>();
		bloodADO.ResetDestroyTimer();
	}
	
	/// <summary>
	/// Only deaths whose weapon ID matches this axe's weaponID sever the head.
	/// </summary>
	private void bossDeathHandler(bool iIsDramaticKill, BossID iBossID, WeaponID iWeaponID, BodyPart iBodyPart) {
		if (GameModel.IsRatedR () && weaponID == iWeaponID) {
			PlayScene.instance.GetBoss().SeverBossLimb (BodyPartType.Head, true);
		}
	}

	private IEnumerator RemoveJointSoon(FixedJoint iJoint) {
		yield return new WaitForSeconds(5);
		
		if (iJoint != null) {
			Destroy(iJoint);
		}
	}
	
	private IEnumerator CanStabAgainSoon() {
		yield return new WaitForSeconds(1);
		
		canStab = true;
	}
	
	/// <summary>
	/// The delegate is static, so unsubscribing keeps a destroyed axe from being called on later
	/// boss deaths.
	/// </summary>
	protected override void OnDestroy() {
		BossScript.bossDeathDelegate -= bossDeathHandler;
		base.OnDestroy();
	}
}
