/*
 * Sword that turns with drag speed and charges a spin attack while the player holds it nearly
 * still. When the charge is full, it spins for spinAttackDuration with its collider as a trigger,
 * hitting boss parts through OnTriggerEnter. Both trigger hits and fast solid hits can add blood
 * stages. Child particle emission is on only during a drag. Start subscribes to the boss-death
 * event and OnDestroy unsubscribes; a rated R kill by this weapon during a spin severs the boss's
 * head.
 */
#define USE_GC_BOUNDS
#define ACTIVE_DYING_BONES

using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class HeroSwordWeaponScript : SwordActionMeleeWeaponScript
{
	public tk2dSprite glowSprite;

	
	/// <summary>
	/// Seconds of stillness needed, indexed by weaponLevelInInt.
	/// </summary>
	public float[] spinAttackChargeTime = new float[]{1.0f, 0.8f};
	protected float spinAttackChargeTimer = 0f;
	
	public float maxMoveToCharge = 0.5f;
	
	protected Vector3 lastPos = GHConst.POS_OFF_SCREEN;
	
	protected bool doingSpinAttack = false;
	
	public float spinAttackDuration = 1f;
	
	public AudioClip[] spinSounds;
	
	private int hitCount = 0;
	
	public GameObject bloodPrefab;
	private int bloodLevel = 0;
	public string bloodStringName = "HeroSwordBlood";
	
	// Use this for initialization
	protected override void Start () {
		base.Start();
		
		turnPSOff();
		
		BossScript.bossDeathDelegate += bossDeathHandler;
	}
	
	protected override void OnDragBegin ()
	{
		base.OnDragBegin ();
		
		turnPSOn();
	}
	
	protected override void OnDragMoved ()
	{
		if (!doingSpinAttack)
		{
			if (useRotationAction)
			{
				float currentSpeed = (lastX - theTransform.position.x)/Time.deltaTime;
				velocity = currentSpeed;
				if (velocity > MAX_ANGLE)
					velocity = MAX_ANGLE;
				else if (velocity < -MAX_ANGLE)
					velocity = -MAX_ANGLE;
				
				if (Mathf.Abs(currentSpeed) > MIN_VELOCITY_TO_FLIP)
				{
					lastX = theTransform.position.x;
					
					theTransform.Rotate(new Vector3(0,0,1), velocity);
				}
			}
			
			// This is squared displacement per frame, not divided by time: with 0.5, moves under
			// about 0.707 units a frame count as still.
			float moveVel = (theTransform.position - lastPos).sqrMagnitude;
			lastPos = theTransform.position;
			
			if (moveVel < maxMoveToCharge)
			{
				// Charge builds only over still frames, and any larger move resets it to zero.
				spinAttackChargeTimer += Time.deltaTime;
				
				if (glowSprite != null)
				{
					Color color = glowSprite.color;
					// Glow alpha is the charged fraction: 0.4 s of 0.8 s gives 0.5.
					color.a = spinAttackChargeTimer/spinAttackChargeTime[weaponLevelInInt];
					glowSprite.color = color;
				}
				// Once the spin starts, doingSpinAttack makes OnDragMoved do nothing until it
				// ends.
				if (spinAttackChargeTimer >= spinAttackChargeTime[weaponLevelInInt])
				{
					DoSpinAttack();
				}
			}
			else
			{
				spinAttackChargeTimer = 0f;
			}
		}
	}
	
	protected override void OnDragEnd ()
	{	
		base.OnDragEnd ();
		spinAttackChargeTimer = 0f;

		if (glowSprite != null)
		{
			GHTool.FadeTo(glowSprite.gameObject, 0f, 0.1f);
		}
		
		turnPSOff();
	}
	
	protected void DoSpinAttack()
	{
		print("Doing Spin Attack");
		
		doingSpinAttack = true;
		spinAttackChargeTimer = 0f;
		StartCoroutine(spinAttackEnum(spinAttackDuration));
	}
	
	protected IEnumerator spinAttackEnum(float duration)
	{
		// Frees z rotation so the torque can spin the sword, and makes the collider a trigger so
		// hits arrive through OnTriggerEnter.
		rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		
		collider.isTrigger = true;
		
		// Twelve torque pulses spread over the duration, with a sound on pulses 0, 3, 6 and 9. A
		// thirteenth slice turns the sword back to zero, so with duration 1 the spin lasts about
		// 1.08 s.
		for (int i = 0; i < 12; i++)
		{
			if (i % 3 == 0)
			{
				GHTool.PlaySound(spinSounds, theTransform.position);
			}
			
			rigidbody.AddTorque(Vector3.forward * 900);
			yield return new WaitForSeconds(duration/12f);
		}
		
		GHTool.RotateTo(this.gameObject, Vector3.zero, duration/12f);
		yield return new WaitForSeconds(duration/12f);
		
		doingSpinAttack = false;
		spinAttackChargeTimer = 0f;
		
		collider.isTrigger = false;
		  
		// Puts back the full rotation freeze used outside the spin.
		rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		              
		yield break;
	}
	
	protected virtual void OnTriggerEnter(Collider iCollider) {
		
		// Trigger events are ignored unless a spin has made the collider a trigger.
		if (!collider.isTrigger)
		{
			return;
		}
		
		GameObject explosion = null;

		if (!hasCollidedBoss)
		{
			if (iCollider.gameObject.tag == GHConst.TAG_BODY_PART)
			{
				explosion = explosionPSOnBossPrefab[weaponLevelInInt];
				SendBossDamage(iCollider.gameObject.GetComponent<BodyPart>());
				DoExplosion(explosion, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
				
				GHTool.PlaySound(collideBossSounds, theTransform.position);
				// hitCount is shared with OnCollisionEnter. Blood comes at hit 3 with 10% chance,
				// at hit 6 with 30%, and always at hit 10, where the counter resets.
				hitCount++;
				int ddd = (int)(UnityEngine.Random.value*100.0f);
				
				if (hitCount == 10)
				{
					AddBlood();
					hitCount = 0;
				}
				else if (hitCount == 6 && ddd < 30)
				{
					AddBlood();
				}
				else if (hitCount == 3 && ddd < 10)
				{
					AddBlood();
				}
			}
		}
	}
	
	protected override void OnCollisionEnter(Collision iCollision)
	{
		if(!hasCollidedBoss)
		{
			if(iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
			{
				// Uses the sword's own speed rather than the relative speed of the collision.
				float relativeVelocitySqrMag = rigidbody.velocity.sqrMagnitude;
				if (relativeVelocitySqrMag >= hitBossVelocitySquare)
				{
					hitCount++;
					int ddd = (int)(UnityEngine.Random.value*100.0f);
					
					if (hitCount == 10)
					{
						AddBlood();
						hitCount = 0;
					}
					else if (hitCount == 6 && ddd < 30)
					{
						AddBlood();
					}
					else if (hitCount == 3 && ddd < 10)
					{
						AddBlood();
					}
				}
			}
		}
		
		// The base handler runs after the blood bookkeeping for every collision.
		base.OnCollisionEnter(iCollision);
	}
	
	/// <summary>
	/// Has only two stages: levels 0 and 1 use name "0", and 2 or more use "1". Nothing happens if
	/// no prefab is set.
	/// </summary>
	protected virtual void AddBlood()
	{
		if (bloodPrefab != null)
		{
			Transform bloodTran = this.gameObject.transform.FindChild("Blood");
			
			print("transform blood: " + bloodTran);
			
			GameObject blood = null;
			
			if (bloodTran == null)
			{
				blood = Instantiate(bloodPrefab) as GameObject;
				blood.name = "Blood";
				blood.transform.parent = gameObject.transform;
				blood.transform.localPosition = Vector3.back * 0.01f;
				blood.transform.localRotation = Quaternion.identity;
				blood.transform.localScale = new Vector3(1f,1f,1f);
			
				bloodLevel = 0;
			}
			else
			{
				blood = bloodTran.gameObject;
	
				bloodLevel++;
			}
			
			tk2dSprite sprite = blood.GetComponent<tk2dSprite>();
			int spriteId = 0;
			if (bloodLevel >= 2)
			{
				spriteId = sprite.GetSpriteIdByName(bloodStringName+"1");
			}
			else if (bloodLevel <= 1)
			{
				spriteId = sprite.GetSpriteIdByName(bloodStringName+"0");
			}
			
			if (spriteId != 0)
			{
				sprite.spriteId = spriteId;
			}
				
			AutoDestroyObject destroyObject =  blood.GetComponent<AutoDestroyObject>();
			destroyObject.ResetDestroyTimer();
		}
	}
	
	/// <summary>
	/// Stops emission on every child particle system; particles already emitted stay until they
	/// expire.
	/// </summary>
	protected void turnPSOff()
	{
		ParticleSystem[] psArray = GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem ps in psArray)
		{
			ps.enableEmission = false;
		}
	}
	
	protected void turnPSOn()
	{
		ParticleSystem[] psArray = GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem ps in psArray)
		{
			ps.enableEmission = true;
		}
	}
	
	protected override void OnDestroy ()
	{
		// The event is static, so the handler is removed to keep the boss from calling a destroyed
		// sword.
		BossScript.bossDeathDelegate -= bossDeathHandler;
		
		base.OnDestroy ();
	}
	
	/// <summary>
	/// The head is severed only in rated R mode, when the kill's weapon ID matches this sword and a
	/// spin is in progress.
	/// </summary>
	private void bossDeathHandler(bool iIsDramaticKill, BossID iBossID, WeaponID iWeaponID, BodyPart iBodyPart)
	{
		if (GameModel.IsRatedR() && weaponID == iWeaponID)
		{
			if (doingSpinAttack)
			{
				PlayScene.instance.GetBoss().SeverBossLimb(BodyPartType.Head, true);
			}
		}
	}
	
}
