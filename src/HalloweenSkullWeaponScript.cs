/*
 * Runs a skull that hops left and right on its own and eats what touches its "Mouth" collider.
 * Accepted weapon items and boss body parts both feed it. WalkAround drives the hopping, and
 * OnCollisionStay picks which meal coroutine to start. The shared isEating flag blocks new meals
 * and direction switches until the current meal ends. Each finished item meal or bite raises
 * eatCount, and Grow turns certain counts into a larger size; at 20 the skull can tear off boss
 * limbs. SwitchDirection keeps dirRight and the sign of the x scale in step, and OpenMouth,
 * CloseMouth and Grow rely on that.
 */
#define USE_GC_BOUNDS
#define ACTIVE_DYING_BONES

using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class HalloweenSkullWeaponScript : MeleeWeaponScript
{
	/// <summary>
	/// Only weapons whose ID is in this list are eaten; touching any other weapon starts
	/// EatItemEnum, which then ends at once.
	/// </summary>
	public WeaponID[] AcceptedWeaponIDs;
	public GameObject jawJoint;
	public Transform mouth;
	
	/// <summary>
	/// Jaw angles in degrees about z: zOpen is the wide bite, zOpenLittle the chewing motion.
	/// </summary>
	private int zOpen = 40;
	private int zOpenLittle = 10;
	
	private BossScript boss;
	
	/// <summary>
	/// Indexed by weaponLevelInInt, so it needs an entry for each level. Each loop waits this plus
	/// half of it, so 0.4 gives a hop every 0.6 s.
	/// </summary>
	public float[] betweenStep;
	public float stepAmount = 1.25f;
	public int numOfStepsMin = 10;
	public int numOfStepsMax = 20;
	
	private int numOfSteps;
	private int currentStep;
	
	private bool dirRight;
	
	private float lastPosX; // not moving if pos.x not change
	
	public float[] eatTime;
	private bool isEating;
	
	/// <summary>
	/// Set only by Grow when eatCount reaches 20; until then every boss contact is only a bite.
	/// </summary>
	private bool canEatBoss;
	
	public AudioClip eatItemSound;
	public AudioClip growSound;
	public AudioClip blowUpSound;
	public AudioClip monsterSound;
	
	public int eatCount;
	
	public GameObject eyeFire;
	
	protected override void Awake()
	{
		base.Awake();	
	}
	
	// Use this for initialization
	protected override void Start ()
	{
		base.Start();
		theTransform.rotation = Quaternion.identity;
		
		boss = PlayScene.instance.GetCurrentBoss();
		
		// The integer Random.Range excludes its maximum, so with 10 and 20 a walk lasts 10 to 19
		// hops.
		numOfSteps = UnityEngine.Random.Range(numOfStepsMin, numOfStepsMax);
		
		StartCoroutine(WalkAround());
	}
	
	protected IEnumerator WalkAround()
	{
		while (true)
		{
			yield return new WaitForSeconds(betweenStep[weaponLevelInInt]);
			
			// If x has barely moved since the last hop, for example because the skull is blocked,
			// the count is forced to its end so the skull turns round.
			if (Mathf.Abs(lastPosX - theTransform.position.x) < 0.001f)
			{
				currentStep = numOfSteps;
			}
			
			lastPosX = theTransform.position.x;
			
			// The skull never turns mid-meal; currentStep keeps counting and the turn happens on
			// the first loop after eating ends.
			if (currentStep >= numOfSteps && !isEating)
			{
				SwitchDirection();
				currentStep = 0;
				
				numOfSteps = UnityEngine.Random.Range(numOfStepsMin, numOfStepsMax);
			}
			
			yield return new WaitForSeconds(betweenStep[weaponLevelInInt]/2f);
			
			float push = stepAmount;
			if (!dirRight)
				push = -push;
			
			// The upward part equals the sideways speed, so each step is a 45-degree hop: 1.25
			// gives (1.25, 1.25) to the right or (-1.25, 1.25) to the left.
			theTransform.rigidbody.velocity = new Vector3(push, Mathf.Abs(push), 0f);
				
			currentStep++;
		}
	}
	
	/// <summary>
	/// The skull is mirrored by negating the x scale, and dirRight is toggled with it so the two
	/// never disagree.
	/// </summary>
	protected void SwitchDirection()
	{
		Vector3 scale = theTransform.localScale;
		scale.x = -scale.x;
		theTransform.localScale = scale;
		
		dirRight = !dirRight;
	}
	
	/// <summary>
	/// When facing right, the skull is briefly unmirrored so the jaw angle is applied in the
	/// left-facing frame, then mirrored again. The paired SwitchDirection calls leave dirRight and
	/// the scale as they were.
	/// </summary>
	protected void OpenMouth(int degree)
	{
		Quaternion rotation = Quaternion.identity;
		if (!dirRight)
		{
			rotation.eulerAngles = new Vector3(0.0f, 0.0f, degree);
			jawJoint.transform.rotation = rotation;			
		}
		else
		{
			SwitchDirection();
			
			rotation.eulerAngles = new Vector3(0.0f, 0.0f, degree);
			jawJoint.transform.rotation = rotation;
			
			SwitchDirection();
		}
	}
	
	/// <summary>
	/// Same temporary unmirroring as OpenMouth, so the jaw returns to its rest angle in the same
	/// frame.
	/// </summary>
	protected void CloseMouth()
	{		
		Quaternion rotation = Quaternion.identity;
		if (!dirRight)
		{
			jawJoint.transform.rotation = rotation;		
		}
		else
		{
			SwitchDirection();
			
			jawJoint.transform.rotation = rotation;
			
			SwitchDirection();
		}
	}
	
	/// <summary>
	/// With eatTime 1.0, the item flies into the mouth and shrinks over 1 s. It is swallowed at
	/// 0.75 s, then three chews of 0.5 s open and 0.5 s shut follow, so isEating stays true for
	/// about 3.75 s.
	/// </summary>
	private IEnumerator EatItemEnum(WeaponScript iWeaponScript)
	{
		isEating = true;
		
		bool canEat = false;
		for (int i = 0; i < AcceptedWeaponIDs.Length; i++)
		{
			if (iWeaponScript.weaponID == AcceptedWeaponIDs[i])
			{
				canEat = true;
			}
		}
		
		if (canEat && iWeaponScript != null)
		{
			GHTool.MoveTo(iWeaponScript.gameObject, mouth.position, eatTime[weaponLevelInInt]);
			GHTool.ScaleTo(iWeaponScript.gameObject, Vector3.zero, eatTime[weaponLevelInInt]);
		
			OpenMouth(zOpen);
			
			yield return new WaitForSeconds(eatTime[weaponLevelInInt] * 0.75f);
			
			GHTool.PlaySound(eatItemSound, theTransform.position);
			
			CloseMouth();
			
			// The item can disappear during the wait, so it is checked again before DestroyWeapon.
			if (iWeaponScript != null)
			{
				iWeaponScript.DestroyWeapon();
			}
			
			yield return new WaitForSeconds(eatTime[weaponLevelInInt] * 0.5f);
			
			OpenMouth(zOpenLittle);
			yield return new WaitForSeconds(eatTime[weaponLevelInInt] * 0.5f);
			
			GHTool.PlaySound(eatItemSound, theTransform.position);
			
			CloseMouth();
			
			yield return new WaitForSeconds(eatTime[weaponLevelInInt] * 0.5f);
			
			OpenMouth(zOpenLittle);
			yield return new WaitForSeconds(eatTime[weaponLevelInInt] * 0.5f);
			
			CloseMouth();
			
			yield return new WaitForSeconds(eatTime[weaponLevelInInt] * 0.5f);
			
			OpenMouth(zOpenLittle);
			yield return new WaitForSeconds(eatTime[weaponLevelInInt] * 0.5f);
			
			GHTool.PlaySound(eatItemSound, theTransform.position);
			
			CloseMouth();
			
			// Only item meals that pass the ID check count towards growth.
			eatCount++;
			
			Grow();
		}
		
		isEating = false;
		yield break;
	}
	
	/// <summary>
	/// Eating a limb does not raise eatCount. The limb is severed only in rated R mode and only if
	/// it is still attached.
	/// </summary>
	private IEnumerator EatBossEnum(BodyPartType iLimb)
	{
		isEating = true;
		
		if (boss != null)
		{
			OpenMouth(zOpen);
		
			yield return new WaitForSeconds(eatTime[weaponLevelInInt] * 0.5f);
			
			GHTool.PlaySound(eatItemSound, theTransform.position);
			
			CloseMouth();
			
			if (GameModel.IsRatedR() && !boss.IsLimbSevered(iLimb))
			{
				boss.SeverBossLimb(iLimb);
			}
			
			yield return new WaitForSeconds(eatTime[weaponLevelInInt] * 0.5f);
			
			OpenMouth(zOpenLittle);
			yield return new WaitForSeconds(eatTime[weaponLevelInInt] * 0.5f);
			
			GHTool.PlaySound(eatItemSound, theTransform.position);
			
			CloseMouth();
			
			yield return new WaitForSeconds(eatTime[weaponLevelInInt] * 0.5f);
			
			OpenMouth(zOpenLittle);
			yield return new WaitForSeconds(eatTime[weaponLevelInInt] * 0.5f);
			
			CloseMouth();
			
			yield return new WaitForSeconds(eatTime[weaponLevelInInt] * 0.5f);
			
			OpenMouth(zOpenLittle);
			yield return new WaitForSeconds(eatTime[weaponLevelInInt] * 0.5f);
			
			GHTool.PlaySound(eatItemSound, theTransform.position);
			
			CloseMouth();
			
		}
		
		isEating = false;
		yield break;
	}
	
	/// <summary>
	/// Bite used before canEatBoss, and after it on body parts that are not limbs: only chewing,
	/// but it still counts as a meal.
	/// </summary>
	private IEnumerator BiteBossEnum()
	{
		isEating = true;
		
		if (boss != null)
		{
			OpenMouth(zOpenLittle);
			yield return new WaitForSeconds(eatTime[weaponLevelInInt] * 0.5f);
			
			GHTool.PlaySound(eatItemSound, theTransform.position);
			
			CloseMouth();
				
			yield return new WaitForSeconds(eatTime[weaponLevelInInt] * 0.5f);
			
			OpenMouth(zOpenLittle);
			yield return new WaitForSeconds(eatTime[weaponLevelInInt] * 0.5f);
			
			CloseMouth();
			
			yield return new WaitForSeconds(eatTime[weaponLevelInInt] * 0.5f);
			
			OpenMouth(zOpenLittle);
			yield return new WaitForSeconds(eatTime[weaponLevelInInt] * 0.5f);
			
			GHTool.PlaySound(eatItemSound, theTransform.position);
			
			CloseMouth();
			
			// Bites raise eatCount as item meals do, so the skull can reach canEatBoss by biting
			// the boss alone.
			eatCount++;
			
			Grow();
		}
		
		isEating = false;
		yield break;
	}
	
	/// <summary>
	/// Fires on every physics step while touching, but each meal coroutine sets isEating before its
	/// first yield, so only one meal runs at a time. Only the first contact point is checked for
	/// the mouth collider.
	/// </summary>
	protected void OnCollisionStay(Collision iCollision)
	{
		if (iCollision.contacts.Length >= 1)
		{
			if (iCollision.contacts[0].thisCollider.name == "Mouth")
			{
				if (isEating == false)
				{
					if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
					{
						if (canEatBoss)
						{
							// Body part names other than the four listed stay Body and get a plain
							// bite.
							BodyPartType limb = BodyPartType.Body;
							
							if (iCollision.gameObject.name == "leftHand")
							{
								limb = BodyPartType.LeftHand;
							}
							
							if (iCollision.gameObject.name == "leftFoot")
							{
								limb = BodyPartType.LeftFoot;
							}
							
							if (iCollision.gameObject.name == "rightHand")
							{
								limb = BodyPartType.RightHand;
							}
							
							if (iCollision.gameObject.name == "rightFoot")
							{
								limb = BodyPartType.RightFoot;
							}
							
							if (limb != BodyPartType.Body)
							{
								StartCoroutine(EatBossEnum(limb));
							}
							else
							{
								StartCoroutine(BiteBossEnum());
							}
						}
						else
						{
							StartCoroutine(BiteBossEnum());
						}
	
						// The explosion and boss damage happen for each boss contact that starts a
						// meal, whether it is an eat or a bite.
						GameObject explosion = GetExplosionPrefabOnBoss();
						DoExplosion(explosion, 0.0f, 0.0f, 0.0f, 0.0f, iCollision.contacts[0].point);
						
						SendBossDamage(iCollision);
					}
					else
					{
						if (iCollision.gameObject.GetComponent<WeaponScript>())
						{
							StartCoroutine(EatItemEnum(iCollision.gameObject.GetComponent<WeaponScript>()));
						}
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Exact comparisons make each stage fire once, on the meal that reaches it. The scale is set
	/// absolutely: 0.6 at 5, 1.0 at 10 and 1.4 at 15. Reaching 20 changes no size, and counts
	/// beyond 20 do nothing.
	/// </summary>
	protected void Grow()
	{
		if (eatCount == 20)
		{
			canEatBoss = true;
			
			eyeFire.SetActive(true);
	
			GHTool.PlaySound(monsterSound, theTransform.position);
		}
		else if (eatCount == 15)
		{
			GHTool.PlaySound(growSound, theTransform.position);
			
			Vector3 scale = Vector3.one * 1.4f;
			// Keeps the mirroring: a right-facing skull reaching 15 gets scale (-1.4, 1.4, 1.4).
			if (dirRight) scale.x = -scale.x;
			
			theTransform.localScale = scale;
		}
		else if (eatCount == 10)
		{
			GHTool.PlaySound(growSound, theTransform.position);
			
			Vector3 scale = Vector3.one * 1.0f;
			if (dirRight) scale.x = -scale.x;
			
			theTransform.localScale = scale;
			
		}
		else if (eatCount == 5)
		{
			GHTool.PlaySound(growSound, theTransform.position);
			
			Vector3 scale = Vector3.one * 0.6f;
			if (dirRight) scale.x = -scale.x;
			
			theTransform.localScale = scale;
		}
	}
}
