using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;

// Main weapon script - all weapons must have this script
public class WeaponScript : MonoBehaviour
{
	public WeaponID	weaponID = WeaponID.None;

	/// <summary>
	/// Indexed by weaponLevelInInt, so each per-level array needs at least two entries when the
	/// weapon can be at level 1.
	/// </summary>
	public float[]	damage = {1.0f, 1.0f};
	public float[]	coinsPerHit = {1.0f, 1.5f};
	public WoundID	woundID;
	
	public float	explosionTorque;
	public float	explosionForce;
	public bool 	doWallExplosionOnOthers;
	public AudioClip[] 	creationSounds;
	public AudioClip[]	collideWallSounds;
	public AudioClip[]	collideBossSounds;
	public AudioClip[]	explosionSounds;
	public bool		canHaveRemains;
	public GameObject[]	remainPrefabs;
	public bool		canDetonateOtherObject;
 
	public bool 		weaponInFrontOfBoss = true;
	public bool 		explosionPSInFrontOfBoss = true;
	/// <summary>
	/// Each explosion array holds one prefab per weapon level, index 0 or 1; a null entry means no
	/// explosion for that level.
	/// </summary>
	public GameObject[]	explosionPSOnBossPrefab = new  GameObject[2] {null, null};
	public GameObject[]	explosionPSOnWallPrefab = new  GameObject[2] {null, null};
	/// <summary>
	/// RR arrays are used only when GameModel.IsRatedR() is true and the entry for the level is
	/// set; otherwise the plain arrays are used.
	/// </summary>
	public GameObject[]	explosionPSRROnBossPrefab = new  GameObject[2] {null, null};
	public GameObject[]	explosionPSRROnWallPrefab = new  GameObject[2] {null, null};
	public GameObject	destroyPSPrefab;
	public bool		destroyFadeOut;
	public float	destroyFadeOutTime;
	public float 	explosionRadius = 2.0f;
	public float 	explosionUpwardMult = 1.0f;

	public float	destroyTime = 30.0f;
	public string[] alternateImageNames;
	public float[] alternateImagePercentage;
	public float[] alternateImageCriticalMultiplier;
	public bool alternateImageRestrictedByLevel = true;
	/// <summary>
	/// Stays -1 when no alternate sprite was chosen, which turns off the critical multiplier in
	/// SendBossDamage.
	/// </summary>
	protected int	alternateImageIndex = -1;

	public int weaponLevelInInt
	{
		get;
		protected set;
	}
	
	protected bool	hasCollided;

	protected Transform theTransform;
	
	public delegate void DestroyWeaponDelegate(WeaponScript iWeaponScript);
	public DestroyWeaponDelegate destroyWeaponDelegate;

	protected bool isDestroied;
	
	protected virtual void Awake()
	{
		theTransform = transform;
	}
	
	// Start is called just before any of the Update methods is called the first time
	protected virtual void Start ()
	{
		// Started by name so ResetDestroyTimer can stop and restart it with StopCoroutine by the
		// same string.
		StartCoroutine("AutoDestoryGameObject");

		GHTool.PlaySound(creationSounds, transform.position);
		
		if (PlayScene.instance.GetCurrentStageID() == StageID.Spaceship)
		{
			// Zero upward lift on this stage, so the explosion pushes objects only away from the
			// impact point.
			explosionUpwardMult = 0.0f;
		}
	}
	
	// Update is called once per frame
	protected virtual void Update ()
	{
	}
	

	///
	///		Initializes this object.
	///		
	///		@params - iTouchedGO - The game object that was touched. Not all weapons use this.
	///		@params - iWeaponPosition - The location (in world space) to initialize the weapon to.
	///		@params - iWeaponLevel - The current level of the weapon.
	///
	public virtual void InitWeaponScript(GameObject iTouchedGO, Vector3 iWeaponPosition, WeaponLevel iWeaponLevel)
	{
		InitWeaponScript(iWeaponPosition, (int) iWeaponLevel);
	}

	///
	///		Initializes this object.
	///		
	///		@params - iWeaponPosition - The location (in world space) to initialize the weapon to.
	///		@params - iWeaponLevel - The current level of the weapon.
	///
	public virtual void InitWeaponScript(Vector3 iWeaponPosition, int iWeaponLevel)
	{
		Vector3 pos = iWeaponPosition;
		
		if (weaponInFrontOfBoss)
		{
			// Z places the weapon in front of or behind the boss; the boss remains use -0.512,
			// which lies between these two depths.
			pos.z = -0.54f;
		}
		else 
		{
			pos.z = -0.48f;
		}
		
		theTransform.position = pos;
		
		// initial weapon level
		weaponLevelInInt = 0;
		// Every level other than 1 maps to 0, so this stays a valid index into the two-entry level
		// arrays.
		if (iWeaponLevel == 1)
		{
			weaponLevelInInt = 1;
		}
		
		// Must run after weaponLevelInInt is set, since the level limits which alternate images
		// can be picked.
		SetAlternateImage();
	}
	
	// Weapon actions - overload this for your custom actions!
	public virtual void WeaponAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
	}
	
	///
	///		Called by Unity on collision
	///
	///		@params - iCollision  - info about the collision
	///
	protected virtual void OnCollisionEnter(Collision iCollision)
	{
		// Only the first contact deals damage, explodes and leaves remains; later contacts only
		// keep hasCollided set.
		if (!hasCollided)
		{
			GameObject explosionGO = null;
			
			// boss
			if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
			{
				explosionGO = GetExplosionPrefabOnBoss();
				
				GHTool.PlaySound(collideBossSounds, iCollision.transform.position);
			
				// The BB weapon has a 20% chance per hit to deal damage without changing the boss
				// expression, and then the boss laughs if it is still alive.
				if (weaponID == WeaponID.BB &&
					UnityEngine.Random.value > 0.8f)
				{
					SendBossDamage(iCollision, false);
				
					if (!PlayScene.instance.GetBoss().IsBossDead())	
					{
						PlayScene.instance.GetBoss().SetBossExpressionWithSound(BossExpression.Laugh, BossSound.ShortLaugh1);
					}
				}
				else
				{
					SendBossDamage(iCollision);	
				}
			}
			// wall
			else if (iCollision.gameObject.tag == GHConst.TAG_WALL || doWallExplosionOnOthers)
			{
				explosionGO = GetExplosionPrefabOnWall();
				
				GHTool.PlaySound(collideWallSounds, iCollision.transform.position);
			}
			else
			{
				explosionGO = GetExplosionPrefabOnWall();
				
				GHTool.PlaySound(collideWallSounds, iCollision.transform.position);
			}
			
			DoExplosion(explosionGO, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
			
			// Remains!
			if (remainPrefabs.Length > 0)
			{
				// Only the first remain prefab is used here.
				CreateRemains(iCollision.gameObject, iCollision.transform.position, remainPrefabs[0]);
			}
		}
		
		hasCollided = true;
	}
	
	protected virtual GameObject CreateRemains(GameObject iCollidedGO, Vector3 iCollidedPos, GameObject iRemainPrefab)
	{		
		GameObject remainGO = null;
		GameObject hitGO = null;
		Vector3 hitPos = iCollidedPos;
		bool foundValidCollidedObject = false;
		
		if (iRemainPrefab == null)
			return null;
			
		if (iCollidedGO != null)		// something was collided with
		{
			WeaponScript otherWeaponScript = iCollidedGO.GetComponent<WeaponScript>();
			BodyPart bodyPart = iCollidedGO.GetComponent<BodyPart>();
			StageObjectScript stageObj = iCollidedGO.GetComponent<StageObjectScript>();
			
			// boss
			if (bodyPart != null)
			{
				// Puts the remain just in front of the boss body, between the weapon depths used
				// in InitWeaponScript.
				hitPos.z = -0.512f;
				foundValidCollidedObject = true;
			}
			// stage object
			else if (stageObj != null &&
				stageObj.canHaveRemains)
			{
				foundValidCollidedObject = true;
			}
			// other weapon
			else if (otherWeaponScript != null &&
					 otherWeaponScript.canHaveRemains)
			{
				foundValidCollidedObject = true;
			}
			
			// something with a valid remains is collided with and we havent created a remain yet.
			if (foundValidCollidedObject &&
				hitGO == null)
			{
				remainGO = PlayScene.instance.InstantiateManagedGO(iRemainPrefab, hitPos, Quaternion.identity);	
				hitGO = iCollidedGO;
			}
		}
		else		// nothing was hit, do remains anyway on stage background.
		{	
			// With nothing hit, the point is pushed back to the background depth and the tiny
			// sphere finds the background collider on layer 16 under it.
			hitPos.z = 1.0f;
			Collider[] detectedObjects = Physics.OverlapSphere(hitPos, 0.01f);
			for (int i=0; i<detectedObjects.Length; ++i)
			{
				GameObject go = detectedObjects[i].gameObject;
				if (go.layer == 16)
				{
					hitGO = go;
					remainGO = PlayScene.instance.InstantiateManagedGO(iRemainPrefab, hitPos, Quaternion.identity);	
					break;
				}
			}
		}
		
		// make sure the remain object is a child of the hit graphics,
		// this way, when background is destroyed, remains will be destroyed as well.
		if (remainGO != null &&
			hitGO != null)
			remainGO.transform.parent = hitGO.transform;
		
		// Null when the prefab is null, the collided object takes no remains, or no background was
		// found.
		return remainGO;
	}
	
	///
	///		Creates explosion and pushes objects on impact - no delegated function calls necessary.
	///
	///		@params - iPosition - the position to show the explosion graphic
	///
	public virtual void DoExplosion(Vector3 iPosition)	// for the arrow and PEP bingo (only explosion functionality required).
	{
		GameObject go = null;
		
		go = GetExplosionPrefabOnWall();
		// Fallback order is wall explosion, then the destroy effect, then the boss explosion, so
		// something shows when any of them is set.
		if (go == null)	// if no wall explosion
		{
			go = destroyPSPrefab;
		}
		if (go == null)	// really is nothing created, attempt the boss explosion
		{
			go = GetExplosionPrefabOnBoss();
		}
		
		DoExplosion(go, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, iPosition);
	}
	
	///
	///		Creates explosion and pushes objects on impact - overload this for your custom explosions!
	///
	///		@params - iExplosionPrefab - the explosion graphic to create
	///		@params - iForce - the X, Y component of the force applied to the impact
	///		@params - iTorque - the Z component of the force (rotation) applied to an impact
	///		@params - iRadius - the radius of impact
	///		@params - iUpwardMult - small values will keep impacted objects close to the ground for more realistic impact effects
	///		@params - iPosition - the position to show the explosion graphic
	///
	protected virtual void DoExplosion(GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition)
	{
		Vector3 adjustedPos = iPosition;
		
		if (explosionPSInFrontOfBoss)
		{
			// The sound and the push still use the unadjusted position; only the visual effect is
			// moved forward.
			adjustedPos.z = -0.7f;
		}
		
		// explosion PS
		if (iExplosionPrefab != null)
		{
			PlayScene.instance.InstantiateManagedGO(iExplosionPrefab, adjustedPos, Quaternion.identity);
		}
		
		GHTool.PlaySound(explosionSounds, iPosition);
		
		// add force and torque
		AddForceAndTorque(iForce, iTorque, iRadius, iUpwardMult, iPosition);
	}
	
	///
	///		Pushes objects away from the point of impact of the weapon.
	///
	///		@params - iForce - the X, Y component of the force applied to the impact
	///		@params - iTorque - the Z component of the force (rotation) applied to an impact
	///		@params - iRadius - the radius of impact
	///		@params - iUpwardMult - small values will keep impacted objects close to the ground for more realistic impact effects
	///		@params - iPosition - the position to show the explosion graphic
	///
	protected void AddForceAndTorque(float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition)
	{	
		// Below 0.1 for both force and torque, nothing is pushed, and nearby objects are not
		// detonated either.
		if (iForce > 0.1f ||
			iTorque > 0.1f)
		{
		// add explosion force & torque
		Collider[] collisions = Physics.OverlapSphere(iPosition, iRadius);	// get all physics objects in the specified radius
		foreach (Collider col in collisions)
		{
			if (col == null)
				continue;
			
			// detonate all other things in the vicinity
			if (canDetonateOtherObject)
			{
				// Detonation runs for every collider in the radius, even ones without a rigidbody.
				DetonateObject(col.gameObject);
			}
			
			if (col.rigidbody != null)
			{
				// Torque is about Z only, so pushed objects spin in the screen plane.
				col.rigidbody.AddTorque(0, 0, iTorque);
				col.rigidbody.AddExplosionForce(iForce, iPosition, iRadius, iUpwardMult);
		    }
		}
		}
	}
	
	///
	///		Gets the correct prefab for an explosion on the boss, based on REM selection and the level of the weapon.
	///		When an REM prefab is selected, and there is none in the arrays, the explosion defaults to non REM explosions.
	///
	protected GameObject GetExplosionPrefabOnBoss()
	{
		GameObject explosionGO = null;
		
		// REM
		if (GameModel.IsRatedR() &&
			weaponLevelInInt < explosionPSRROnBossPrefab.Length &&
			explosionPSRROnBossPrefab[weaponLevelInInt] != null)
		{
			explosionGO = explosionPSRROnBossPrefab[weaponLevelInInt];
		}
		// Non REM
		else if (weaponLevelInInt < explosionPSOnBossPrefab.Length)
		{
			explosionGO = explosionPSOnBossPrefab[weaponLevelInInt];
		}
		
		return explosionGO;
	}
	
	///
	///		Gets the correct prefab for an explosion on the BG, based on REM selection and the level of the weapon.
	///		When an REM prefab is selected, and there is none in the arrays, the explosion defaults to non REM explosions.
	///
	protected GameObject GetExplosionPrefabOnWall()
	{
		GameObject explosionGO = null;
		
		// REM
		if (GameModel.IsRatedR() &&
			weaponLevelInInt < explosionPSRROnWallPrefab.Length &&
			explosionPSRROnWallPrefab[weaponLevelInInt] != null)
		{
			explosionGO = explosionPSRROnWallPrefab[weaponLevelInInt];
		}
		// Non REM
		else if (weaponLevelInInt < explosionPSOnWallPrefab.Length)
		{
			explosionGO = explosionPSOnWallPrefab[weaponLevelInInt];
		}
		
		return explosionGO;
	}
	
	///
	///		Helper (for derrived class) to send melee damage (to boss) from object collider.
	///
	///		@params - iCollision - the object that boss is hit by
	///		@params - iIsBeingDragged - the weapon is being dragged (true), or just released (false)
	///
	protected void SendBossMeleeDamage(Collision iCollision, bool iIsBeingDragged)
	{
		SendBossMeleeDamage(iCollision, iIsBeingDragged, true);
	}
	
	///
	///		Helper (for derrived class) to send melee damage (to boss) from object collider.
	///
	///		@params - iCollision - the object that boss is hit by
	///		@params - iIsBeingDragged - the weapon is being dragged (true), or just released (false)
	///
	protected void SendBossMeleeDamage(Collision iCollision, bool iIsBeingDragged, bool iCanSetExpression)
	{
		float MIN_MELEE_COIN_MULTIPLIER = 0.1f;
		
		BodyPart bodyPart = iCollision.gameObject.GetComponent<BodyPart>();
		
		if (bodyPart != null)
		{
			if (iIsBeingDragged)
			{
				SendBossDamage(iCollision, iCanSetExpression);
			}
			// when the melee item is released, the damage is greatly reduced
			else
			{
				// A released melee item gives 10% of both damage and coins.
				SendBossDamage(iCollision, MIN_MELEE_COIN_MULTIPLIER, MIN_MELEE_COIN_MULTIPLIER);
			}
			
		}
	}
	
	
	///
	///		Helper (for derrived class) to send damage (to boss) from object collider.
	///
	///		@params - iCollision - the object that boss is hit by
	///
	protected void SendBossDamage(Collision iCollision)
	{
		SendBossDamage(iCollision, true);
	}
	
	///
	///		Helper (for derrived class) to send damage (to boss) from object collider.
	///
	///		@params - iCollision - the object that boss is hit by
	///
	protected void SendBossDamage(Collision iCollision, bool iCanSetExpression)
	{
		BodyPart bodyPart = iCollision.gameObject.GetComponent<BodyPart>();
		
		if (bodyPart != null)
		{
			SendBossDamage(bodyPart, iCanSetExpression);
		}
	}
	
	///
	///		Helper (for derrived class) to send damage (to boss) from object collider.
	///
	///		@params - iCollider - the object that boss is hit by
	///
	protected void SendBossDamage(Collider iCollider)
	{
		SendBossDamage(iCollider, true);
	}
	
	///
	///		Helper (for derrived class) to send damage (to boss) from object collider.
	///
	///		@params - iCollider - the object that boss is hit by
	///
	protected void SendBossDamage(Collider iCollider, bool iCanSetExpression)
	{
		BodyPart bodyPart = iCollider.gameObject.GetComponent<BodyPart>();
		
		if (bodyPart != null)
		{
			SendBossDamage(bodyPart, iCanSetExpression);
		}
	}
	
	///
	///		Helper (for derrived class) to send damage (to boss) from body part.
	///
	///		@params - iBodyPart - the body part of the boss that is hit by
	///
	protected virtual void SendBossDamage(BodyPart iBodyPart)
	{
		SendBossDamage(iBodyPart, true);
	}
	
	///
	///		Helper (for derrived class) to send damage (to boss) from body part.
	///
	///		@params - iBodyPart - the body part of the boss that is hit by
	///
	protected virtual void SendBossDamage(BodyPart iBodyPart, bool iCanSetExpression)
	{
		if (iBodyPart != null &&
			iBodyPart.bossScript != null)
		{
			// The critical multiplier raises both the critical chance and the damage actually
			// dealt.
			float damageForChance = damage[weaponLevelInInt];
			if (alternateImageIndex > -1 &&
				alternateImageIndex < alternateImageCriticalMultiplier.Length &&
				alternateImageCriticalMultiplier[alternateImageIndex] > 0.0f)
			{
				damageForChance *= alternateImageCriticalMultiplier[alternateImageIndex];
			}		
			float criticalTime = 0.0f;
			// For example damage 50 gives 50/200 = 25%; any damage of 200 or more always lands a
			// critical.
			if (UnityEngine.Random.value < (damageForChance/(200.0f)))	// so damage 50 -> 25% chance of critical
			{
				// A critical lasts a random 2 to 10 seconds; 0 means no critical.
				criticalTime = UnityEngine.Random.Range(2.0f, 10.0f);
			}
			
			
			iBodyPart.bossScript.AttackBoss(damageForChance, coinsPerHit[weaponLevelInInt], woundID, weaponID, iBodyPart, criticalTime,
											iCanSetExpression);
		}
	}
	
	///
	///		Helper (for derrived class) to send damage (to boss) from object collider.
	///
	///		@params - iCollision - the object that boss is hit by
	///
	protected virtual void SendBossDamage(Collision iCollision, float iCoinMultiplier, float iDamageMultiplier)
	{
		SendBossDamage(iCollision, iCoinMultiplier, iDamageMultiplier, true);
	}
	
	///
	///		Helper (for derrived class) to send damage (to boss) from object collider.
	///
	///		@params - iCollision - the object that boss is hit by
	///
	protected virtual void SendBossDamage(Collision iCollision, float iCoinMultiplier, float iDamageMultiplier,
										  bool iCanSetExpression)
	{
		BodyPart bodyPart = iCollision.gameObject.GetComponent<BodyPart>();
		
		if (bodyPart != null &&
			bodyPart.bossScript != null)
		{
			float damageToInflict = damage[weaponLevelInInt] * iDamageMultiplier;
			float coinsToGive = coinsPerHit[weaponLevelInInt] * iCoinMultiplier;
			
			// This path never rolls a critical and uses the default expression behaviour of
			// AttackBoss.
			bodyPart.bossScript.AttackBoss(damageToInflict, coinsToGive, woundID, weaponID, bodyPart);
		}
	}
	
	///
	///		Helper (for derrived class) to make boss flat.
	///
	///		@params - iCollider - the object that boss is hit by
	///		@params - iTime - how long the boss will be flattened
	///
	protected virtual void FlattenBoss(Collider iCollider, float iTime)
	{
		BodyPart bodyPart = iCollider.gameObject.GetComponent<BodyPart>();
		
		if (bodyPart != null)
		{
			SendBossFlatten(bodyPart, iTime);
		}
	}
	
	///
	///		Helper (for derrived class) to make boss flat.
	///
	///		@params - iCollision - the object that boss is hit by
	///		@params - iTime - how long the boss will be flattened
	///
	protected virtual void FlattenBoss(Collision iCollision, float iTime)
	{
		BodyPart bodyPart = iCollision.gameObject.GetComponent<BodyPart>();
		
		if (bodyPart != null)
		{
			SendBossFlatten(bodyPart, iTime);
		}
	}
	
	///
	///		Helper (for derrived class) to make boss flat - actual call to the body part.
	///
	///		@params - iBodyPart - the body part of the boss to flatten
	///		@params - iTime - how long the boss will be flattened
	///
	protected virtual void SendBossFlatten(BodyPart iBodyPart, float iTime)
	{
		// Expects the body part to have a bossScript; unlike SendBossDamage, no null check is made
		// here.
		iBodyPart.bossScript.FlattenBoss(iTime);
	}
	
	protected virtual void SetAlternateImage()
	{
		// Percentages are consumed in order. For example, with [0.1, 0.2] a roll of 0.25 skips
		// 0.1, leaves 0.15, and picks image 1; a roll above 0.3 picks none.
		float imgGenerator = UnityEngine.Random.value;
		
		int imagesLength = alternateImagePercentage.Length;
		// At level 0 with level restriction, imagesLength becomes 0, so no alternate image can be
		// picked.
		int minLevel = 1;
		// In case we didn't have to restrict them by levels, alternateImagePercentage should
		// already have been calculated to adjust for chances including the level restrictions
		if (alternateImageRestrictedByLevel &&
			weaponLevelInInt < minLevel &&
			imagesLength > weaponLevelInInt)
		{
			imagesLength = weaponLevelInInt;
		}
	
		for (int i = 0; i < imagesLength; i++)
		{
			if (imgGenerator > alternateImagePercentage[i])
			{
				imgGenerator -= alternateImagePercentage[i];	
			}
			else
			{
				tk2dSprite sprite = gameObject.GetComponent<tk2dSprite>();
				if (sprite != null &&
					i < alternateImageNames.Length &&
					alternateImageNames[i] != null &&
					alternateImageNames[i].Trim() != string.Empty)
				{
					int spriteId = sprite.GetSpriteIdByName(alternateImageNames[i]);
					// Only ids above 0 are applied; id 0 and negative results leave the default
					// sprite.
					if (spriteId > 0)
					{
						sprite.spriteId = spriteId;
						// The image name is appended to the object name, so the chosen variant
						// shows in its name.
						gameObject.name = gameObject.name + "_" + alternateImageNames[i];
						alternateImageIndex = i;
					}
				}
				break;
			}
		}
	}
	
	///
	///		Helper (for derrived class) to detonate object.
	///
	///		@params - iCollider - the object that is to be blown up.
	///
	protected void DetonateObject(GameObject iGO)
	{
		DetonatableObjectScript detonateObj = (DetonatableObjectScript)iGO.GetComponent<DetonatableObjectScript>();
		
		if (detonateObj != null)
		{
			detonateObj.DetonateNow();
		}
	}
	
	// Destroys the weapon
	public virtual void DestroyWeapon()
	{
		// Fix to avoid Bomb Weapon Script calls destroy twice.
		if (isDestroied)
			return;
		
		// Set before Destroy so a second call returns at once, and the destroy effect is spawned
		// only once.
		isDestroied = true;
		Destroy(gameObject);
		
		if (destroyPSPrefab != null)
		{
			// The object is still readable here because Unity's Destroy takes effect only at the
			// end of the frame.
			PlayScene.instance.InstantiateManagedGO(destroyPSPrefab, gameObject.transform.position, Quaternion.identity);
		}
	}
	
	protected virtual void OnDestroy()
	{
		// Also runs when the object is destroyed by other means, such as scene unload or the
		// arrow's own removal.
		if (destroyWeaponDelegate != null)
			destroyWeaponDelegate(this);
	}
	
	protected IEnumerator AutoDestoryGameObject() // auto destroy the gameobject after X secs
	{
		// A destroyTime of zero or less turns off auto destruction.
		if (destroyTime > 0.0f)
		{
			yield return new WaitForSeconds(destroyTime);
			
			// fade out the wieopn if needed
			if (destroyFadeOut)
			{
				// Waits out the fade, plus 1 ms, before the object is removed.
				yield return new WaitForSeconds(destroyFadeOutTime + 0.001f);		// 1ms resolution
			}
			
			DestroyWeapon();
		}
	}
	
	///
	///		Restart the destroy timer, updating as well the remaining time for the actual weapon
	///
	///		@params - newDestroyTime - the new remaining time for the weapon
	///
	public void ResetDestroyTimer(float newDestroyTime)
	{
		// Always update the timer, because if this method is called, the weapon
		// is deemed still useful as a weapon (maybe it's sticking to something).
		destroyTime = newDestroyTime;
		StopCoroutine("AutoDestoryGameObject");
		// The restarted coroutine waits the full destroyTime again from now.
		StartCoroutine("AutoDestoryGameObject");
	}
	
	/// <summary>
	///		Restart the destroy timer, using the existing assigned remaining time, if > 0
	/// </summary>
	
	public void ResetDestroyTimer()
	{
		// Always update the timer, because if this method is called, the weapon
		// is deemed still useful as a weapon (maybe it's sticking to something).
		StopCoroutine("AutoDestoryGameObject");
		StartCoroutine("AutoDestoryGameObject");
	}
}
