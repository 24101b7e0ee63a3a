/*
 * Drives a hammer that rocks back and forth every frame, follows the player's drag, and knocks
 * boss body parts upward on trigger contact. When a hit would bring the current boss to zero HP,
 * it starts one of two scripted coroutines, chosen by isOutdoors, that carry the boss away and
 * then put it back together. The boss's isBossDrasticEffect flag is set before the coroutine
 * starts and cleared at its end. Until then, further finishing blows are skipped and the hammer's
 * own collider stays disabled.
 */
using UnityEngine;
using System.Collections;

public class SmashHammerWeaponScript : SlashWeaponScript
{
	/// <summary>
	/// Direction of the current swing; Update flips it each time swingTimer reaches either end of
	/// its range.
	/// </summary>
	protected bool swingingRight = false;
	public float swingTime = 1;
	public float swingAngle = 75;
	/// <summary>
	/// Runs between -swingTime and +swingTime and maps directly to the hammer's tilt. Starting at
	/// -1 with the default swingTime of 1, the first frame already reaches the left end and turns
	/// the swing right.
	/// </summary>
	protected float swingTimer = -1;
	public AudioClip swingSound;
	
	
	public GameObject flyAwayPS;
	public AudioClip flyawayBossSound;
	public AudioClip flyawayTingSound;
	public AudioClip impactScreenSound;
	public GameObject screenCrack;
	
	/// <summary>
	/// Counts ordinary body-part hits; the finishing blow resets it to zero.
	/// </summary>
	protected int hitCount = 0;
	
	public GameObject disappearTwinklePS;
	
	/// <summary>
	/// Stages where the finishing blow launches the boss upward and away; any other stage uses the
	/// fly-toward-the-screen sequence.
	/// </summary>
	public StageID[] outdoorStages = { 
		StageID.CampSite, 
		StageID.HauntedHouse, 
		StageID.Playground, 
		StageID.Arcade
	};
	
	public float specialHitChance = 0.02f;
	public int hitsToSpecial = 20;
	
	protected override void Update()
	{
		
		// The base update runs first, so the swing rotation below is applied on top of whatever it
		// did this frame.
		base.Update();
		
		if(swingingRight) {
			swingTimer += Time.deltaTime;
			// At each end of the swing the timer is clamped to the limit, the direction flips, and
			// the swing sound and wall explosion prefab are played.
			if(swingTimer >= swingTime)
			{
				swingingRight = false;
				swingTimer = swingTime;
				if(swingSound != null)
				{
					
					GHTool.PlaySound(swingSound, transform.position);
				}
				if(GetExplosionPrefabOnWall() != null)
				{
					PlayScene.instance.InstantiateManagedGO(GetExplosionPrefabOnWall(), transform.position, transform.rotation);
				}
			}
			// Example: swingTimer 0.5, swingTime 1, swingAngle 75 gives 37.5 degrees. Over a full
			// cycle the tilt sweeps between -75 and +75.
			float angle = swingTimer/swingTime * swingAngle;
			// Rotating by target minus current z angle sets the tilt absolutely rather than adding
			// to it, pivoting on the point dragOffset.y below the hammer along its own down axis.
			// Because eulerAngles.z reads 0..360, a target of -37.5 with a current reading of
			// 322.5 gives a -360 step, which is a full turn and leaves the same tilt.
			transform.RotateAround(transform.position + transform.rotation*(Vector3.down*dragOffset.y), Vector3.forward, angle - transform.rotation.eulerAngles.z);
		} else {
			// Mirror of the branch above: the timer counts down toward -swingTime for the leftward
			// swing.
			swingTimer -= Time.deltaTime;
			if(swingTimer <= -swingTime)
			{
				swingingRight = true;
				swingTimer = -swingTime;
				if(swingSound != null)
				{
					
					GHTool.PlaySound(swingSound, transform.position);
				}
				if(GetExplosionPrefabOnWall() != null)
				{
					PlayScene.instance.InstantiateManagedGO(GetExplosionPrefabOnWall(), transform.position, transform.rotation);
				}
			}
			float angle = swingTimer/swingTime * swingAngle;
			transform.RotateAround(transform.position + transform.rotation*(Vector3.down*dragOffset.y), Vector3.forward, angle - transform.rotation.eulerAngles.z);
		}
	}
	
	/// <summary>
	/// Linear scan of outdoorStages against the stage PlayScene reports as current.
	/// </summary>
	protected bool isOutdoors()
	{
		StageID currentStageId = PlayScene.instance.GetCurrentStageID();
		for(int i = 0; i < outdoorStages.Length; i++)
		{
			if(currentStageId == outdoorStages[i])
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// iTouchedGO and iBeganPos are not used. Particle emission follows isSlashing, and the hammer
	/// eases toward the touch end point.
	/// </summary>
	public override void DoSlash(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos)
	{
		Vector3 endedPos = iEndedPos;
		
		if(isSlashing)
		{
			if(slashingPS != null)
			{
				slashingPS.enableEmission = true;
			}
		}
		else
		{
			if(slashingPS != null)
			{
				slashingPS.enableEmission = false;
			}
		}
		
		Vector3 newPos = endedPos;
		newPos.z = -0.54f;
		
		// The drag offset is rotated by the hammer's current tilt, so the grip point follows the
		// swing.
		newPos = newPos + transform.rotation * (Vector3)dragOffset;
		
		// Moving halfway each call halves the remaining gap, e.g. a gap of 1.0 becomes 0.5, then
		// 0.25, so the hammer trails the finger smoothly.
		gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, newPos, 0.5f);
	}
	
	/// <summary>
	/// Everything except the collider toggle at the end is gated by the explosion cooldown.
	/// </summary>
	protected override void OnTriggerEnter(Collider icollider)
	{
		if(explosionCoolDownTimer <= 0) {
		// Finishing-blow path: the contact is a body part and this weapon level's damage is at
		// least the boss's remaining HP.
		if(icollider.gameObject.tag == GHConst.TAG_BODY_PART && PlayScene.instance.GetCurrentBoss().currentHP <= damage[weaponLevelInInt])
		{
			if(!PlayScene.instance.GetCurrentBoss().IsBossDead())
			{
				if(!PlayScene.instance.GetCurrentBoss().isBossDrasticEffect)
				{
					PlayScene.instance.GetCurrentBoss().isBossDrasticEffect = true;
					// Setting the cooldown here also makes the ordinary-hit block below skip this
					// same contact, as long as explosionCoolDown is positive.
					explosionCoolDownTimer = explosionCoolDown;
					GHTool.PlaySound(collideBossSounds, transform.position);
					SendBossDamage(icollider.gameObject.GetComponent<BodyPart>());
					if (explosionPSOnBossPrefab[weaponLevelInInt] != null) {
						DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, icollider.transform.position);
					}
					hitCount = 0;
					
					
					if(isOutdoors())
					{
						
						StartCoroutine(WaitAndMakeBossFly());
					}
					else
					{
						
						StartCoroutine(WaitAndMakeBossFlyForward());
					}
				}
			}
		}
		
		if(isSlashing) {
			if(explosionCoolDownTimer <= 0) {
				GameObject go = icollider.gameObject;
				explosionCoolDownTimer = explosionCoolDown;
				// Ordinary hits need a body part unless canOnlySlashBoss is false, in which case
				// any object is knocked.
				if(go.tag == "BodyPart" || canOnlySlashBoss == false) {
					Vector3 velocity = icollider.rigidbody.velocity;
					// x + 2x triples the horizontal speed, e.g. 1.5 becomes 4.5.
					velocity.x = velocity.x + velocity.x * 2;
					
					// Vertical speed is raised to at least explosionForce, or boosted by it if
					// already higher. With explosionForce 3, a y of 1 becomes 3 and a y of 4
					// becomes 7.
					if(velocity.y <= explosionForce)
					{
						velocity.y = explosionForce;
					}
					else
					{
						velocity.y = velocity.y + explosionForce;
					}
					// Kinematic bodies are left alone, which keeps parts that a fly-away coroutine
					// has made kinematic on their scripted path.
					if(!go.rigidbody.isKinematic)
					{
						go.rigidbody.velocity = velocity;
					}
					
					if (explosionPSOnBossPrefab[weaponLevelInInt] != null) {
						
						DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, icollider.transform.position);
					}
					
					if(go.tag == "BodyPart")
					{
						hitCount++;
						
						GHTool.PlaySound(collideBossSounds, transform.position);
						SendBossDamage(go.GetComponent<BodyPart>());
						
						// A hit on the body itself doubles the launch velocity. A hit on a limb
						// also sends the boss body off with the limb's velocity, so the whole boss
						// moves.
						if(go.name == "body")
						{
							if(!go.rigidbody.isKinematic)
							{
								go.rigidbody.velocity = velocity * 2.0f;
							}
						}
						else
						{
							GameObject bodyGO = PlayScene.instance.GetBoss().body.gameObject;
							if(!bodyGO.rigidbody.isKinematic)
							{
								bodyGO.rigidbody.velocity = velocity;
							}
						}
					}
				}
			}
		}
		}
		
		
		// Disabling and re-enabling the touched collider drops it from the current trigger
		// contact, so a later overlap can raise OnTriggerEnter again.
		icollider.enabled = false;
		icollider.enabled = true;
	}
	
	
	/// <summary>
	/// Outdoor finishing sequence: about 1.05 s rising while spinning (0.15 s × 7), 1.05 s
	/// shrinking to nothing, a 1.8 s pause, then a 0.05 s reset before physics is restored. The
	/// hammer's own collider is off throughout, so it cannot hit the boss mid-animation.
	/// </summary>
	protected IEnumerator WaitAndMakeBossFly()
	{
		collider.enabled = false;
		
		
		
		
		
		
		float totalDamage = 5;
		float coins = 15;
		float duration = 0.15f;
		int maxSpins = 7;
		
		BossScript bossScript = PlayScene.instance.GetBoss();
		
		// Nudges the body's local x toward the middle by a random amount up to 0.4. For example, x
		// = -0.5 with Random.value 0.5 gives -0.3, and the move below uses half of it, -0.15.
		Vector3 xOffset = new Vector3(bossScript.body.transform.localPosition.x + (bossScript.body.transform.localPosition.x < 0 ? (Random.value*0.4f) : (Random.value*-0.4f)), 0, 0);
		
		
		
		// All six parts become kinematic so physics does not fight the tweens applied to the body.
		bossScript.body.rigidbody.isKinematic = true;
		bossScript.head.rigidbody.isKinematic = true;
		bossScript.leftFoot.rigidbody.isKinematic = true;
		bossScript.rightFoot.rigidbody.isKinematic = true;
		bossScript.leftHand.rigidbody.isKinematic = true;
		bossScript.rightHand.rigidbody.isKinematic = true;
		
		
		
		
		// Parenting the limbs to the body makes every move, scale and spin of the body carry the
		// whole boss.
		bossScript.head.transform.parent = bossScript.body.transform;
		bossScript.leftFoot.transform.parent = bossScript.body.transform;
		bossScript.rightFoot.transform.parent = bossScript.body.transform;
		bossScript.leftHand.transform.parent = bossScript.body.transform;
		bossScript.rightHand.transform.parent = bossScript.body.transform;
		
		
		// As triggers, the parts pass through other colliders instead of being pushed while they
		// fly.
		bossScript.head.collider.isTrigger = true;
		bossScript.body.collider.isTrigger = true;
		bossScript.leftFoot.collider.isTrigger = true;
		bossScript.rightFoot.collider.isTrigger = true;
		bossScript.leftHand.collider.isTrigger = true;
		bossScript.rightHand.collider.isTrigger = true;
		
		if(flyAwayPS != null)
		{
			// The smoke is parented to the body so it travels and spins with the boss.
			GameObject buttSmoke = Instantiate(flyAwayPS, bossScript.body.transform.position + Vector3.forward * 0.01f, Quaternion.identity) as GameObject;
			buttSmoke.transform.parent = bossScript.body.transform;
			
		}
		
		if(flyawayBossSound != null)
		{
			GHTool.PlaySound(flyawayBossSound);
		}
		
		
		GHTool.MoveTo(bossScript.body.gameObject, xOffset*0.5f + Vector3.up * 2, duration*maxSpins);
		GHTool.ScaleTo(bossScript.body.gameObject, Vector3.one*0.75f, duration*maxSpins);
		// Damage and coins are granted once, as the flight starts, against the head.
		bossScript.AttackBoss(totalDamage, coins, WoundID.Bruise, WeaponID.SmashHammer, bossScript.head);
		
		for(int i = 0; i < maxSpins; i++)
		{
			// Each iteration starts a spin tween lasting exactly one wait, so the seven spins run
			// back to back.
			GHTool.RotateBy(bossScript.body.gameObject,new Vector3(Random.Range(-0.4f, 0.4f), -0.3f, 270f),duration);
			yield return new WaitForSeconds(duration);
		}
		
		GHTool.MoveTo(bossScript.body.gameObject, xOffset*0.5f + Vector3.up * 0.65f, duration*maxSpins);
		// Scaling to zero while sinking makes the boss vanish where the twinkle effect then
		// appears.
		GHTool.ScaleTo(bossScript.body.gameObject, Vector3.one*0, duration*maxSpins);
		
		for(int i = 0; i < maxSpins; i++)
		{
			GHTool.RotateBy(bossScript.body.gameObject,new Vector3(Random.Range(-0.4f, 0.4f), -0.3f, 270f),duration);
			yield return new WaitForSeconds(duration);
		
		}
		
		if(disappearTwinklePS != null)
		{
			PlayScene.instance.InstantiateManagedGO(disappearTwinklePS, bossScript.body.transform.position, Quaternion.identity);
		}
		
		if(flyawayTingSound != null)
		{
			GHTool.PlaySound(flyawayTingSound);
		}
		
		
		yield return new WaitForSeconds(1.8f);
		
		// Rotation and scale are reset quickly while the boss is still kinematic, and the 0.05 s
		// wait lets the tween finish before physics resumes.
		GHTool.RotateTo(bossScript.body.gameObject, Vector3.zero, 0.05f);
		GHTool.ScaleTo(bossScript.body.gameObject, Vector3.one, 0.05f);
		
		yield return new WaitForSeconds(0.05f);
		bossScript.body.rigidbody.isKinematic = false;
		bossScript.head.rigidbody.isKinematic = false;
		bossScript.leftFoot.rigidbody.isKinematic = false;
		bossScript.rightFoot.rigidbody.isKinematic = false;
		bossScript.leftHand.rigidbody.isKinematic = false;
		bossScript.rightHand.rigidbody.isKinematic = false;
		
		
		
		
		
		// Limbs go back under the boss root so they move independently again.
		bossScript.head.transform.parent = bossScript.transform;
		bossScript.leftFoot.transform.parent = bossScript.transform;
		bossScript.rightFoot.transform.parent = bossScript.transform;
		bossScript.leftHand.transform.parent = bossScript.transform;
		bossScript.rightHand.transform.parent = bossScript.transform;
		
		
		bossScript.head.collider.isTrigger = false;
		bossScript.body.collider.isTrigger = false;
		bossScript.leftFoot.collider.isTrigger = false;
		bossScript.rightFoot.collider.isTrigger = false;
		bossScript.leftHand.collider.isTrigger = false;
		bossScript.rightHand.collider.isTrigger = false;
		
		
		collider.enabled = true;
		
		
		// Clearing the flag re-arms the finishing-blow path in OnTriggerEnter.
		PlayScene.instance.GetCurrentBoss().isBossDrasticEffect = false;
	}
	
	
	
	/// <summary>
	/// Indoor finishing sequence: the boss flies up (0.8 s), rushes toward the viewer growing to
	/// scale 2 (0.8 s), hits the screen with a crack, shake and sound, is held for 0.7 s, then
	/// falls back to normal size (0.8 s).
	/// </summary>
	protected IEnumerator WaitAndMakeBossFlyForward()
	{
		collider.enabled = false;
		
		
		
		
		
		
		float totalDamage = 3;
		float coins = 15;
		float duration = 0.2f;
		int maxSpins = 4;
		
		BossScript bossScript = PlayScene.instance.GetBoss();
		
		
		
		
		// Only the limbs are made kinematic here; the body is held by its rigidbody constraints
		// during the impact below.
		bossScript.head.rigidbody.isKinematic = true;
		bossScript.leftFoot.rigidbody.isKinematic = true;
		bossScript.rightFoot.rigidbody.isKinematic = true;
		bossScript.leftHand.rigidbody.isKinematic = true;
		bossScript.rightHand.rigidbody.isKinematic = true;
		
		
		
		
		bossScript.head.transform.parent = bossScript.body.transform;
		bossScript.leftFoot.transform.parent = bossScript.body.transform;
		bossScript.rightFoot.transform.parent = bossScript.body.transform;
		bossScript.leftHand.transform.parent = bossScript.body.transform;
		bossScript.rightHand.transform.parent = bossScript.body.transform;
		
		
		bossScript.head.collider.isTrigger = true;
		bossScript.body.collider.isTrigger = true;
		bossScript.leftFoot.collider.isTrigger = true;
		bossScript.rightFoot.collider.isTrigger = true;
		bossScript.leftHand.collider.isTrigger = true;
		bossScript.rightHand.collider.isTrigger = true;
		
		if(flyAwayPS != null)
		{
			GameObject buttSmoke = Instantiate(flyAwayPS, bossScript.body.transform.position + Vector3.forward * 0.01f, Quaternion.identity) as GameObject;
			buttSmoke.transform.parent = bossScript.body.transform;
			
		}
		
		if(flyawayBossSound != null)
		{
			GHTool.PlaySound(flyawayBossSound);
		}
		
		
		// The hair's local position is saved so it can be put back after the tumbling.
		Vector3 hairLocalPoss = bossScript.head.hairGO.transform.localPosition;
		
		
		
		float randX = Random.Range(-0.8f, 0.8f);
		
		GHTool.MoveTo(bossScript.body.gameObject, new Vector3(randX, 2.9f, 0), duration*maxSpins);
		GHTool.ScaleTo(bossScript.body.gameObject, new Vector3(1.4f, 1.4f, 1.4f), duration*maxSpins);
		
		for(int i = 0; i < maxSpins; i++)
		{
			GHTool.RotateBy(bossScript.body.gameObject,new Vector3(0, 0, 270), duration);
			yield return new WaitForSeconds(duration);
		}
		
		
		GHTool.MoveTo(bossScript.body.gameObject, new Vector3(0, 0, 0), duration*maxSpins);
		GHTool.ScaleTo(bossScript.body.gameObject, new Vector3(2f, 2f, 2f), duration*maxSpins);
		
		for(int i = 0; i < maxSpins; i++)
		{
			GHTool.RotateBy(bossScript.body.gameObject,new Vector3(Random.Range(-0.4f, 0.4f), -0.3f, 270f),duration);
			yield return new WaitForSeconds(duration);
		
		}
		
		GameObject crack = null; 
		if(screenCrack != null)
		{
			// The crack is placed at the body's x/y and at the camera's near clip distance on z,
			// then given a random spin.
			crack = Instantiate(screenCrack, new Vector3(bossScript.body.transform.position.x, 
																bossScript.body.transform.position.y , 
																PlayScene.instance.mainCamera.nearClipPlane), 
																Quaternion.identity) as GameObject;
		}
		if(crack != null)
		{
			crack.transform.Rotate(Vector3.forward * Random.Range(0f, 360f));
		}
		
		PlayScene.instance.mainCameraScript.shakeCamera(0.3f, 0.03f);
		GHTool.PlaySound(impactScreenSound);
		
		
		
		// Freezing every axis pins the body in place for the 0.7 s the boss stays stuck to the
		// screen.
		bossScript.body.rigidbody.constraints = 
													     RigidbodyConstraints.FreezePositionX | 
													     RigidbodyConstraints.FreezePositionY | 
													     RigidbodyConstraints.FreezeRotationY | 
													     RigidbodyConstraints.FreezeRotationX | 
													      RigidbodyConstraints.FreezeRotationZ | 
													     RigidbodyConstraints.FreezePositionZ;
		
		yield return new WaitForSeconds(0.7f);
		GHTool.PlaySound(impactScreenSound);
		
		// Afterwards only X/Y rotation and Z position remain frozen. The coroutine leaves these
		// constraints set when it ends.
		bossScript.body.rigidbody.constraints =
													     
													     
													     RigidbodyConstraints.FreezeRotationY | 
													     RigidbodyConstraints.FreezeRotationX | 
														 
													     RigidbodyConstraints.FreezePositionZ;
		
		
		// The fall reuses randX, so the boss lands under the point where it rose.
		GHTool.MoveTo(bossScript.body.gameObject, new Vector3(randX, -0.2f, 0), duration*maxSpins);
		GHTool.ScaleTo(bossScript.body.gameObject, new Vector3(1f, 1f, 1f), duration*maxSpins);
		
		for(int i = 0; i < maxSpins; i++)
		{
			GHTool.RotateBy(bossScript.body.gameObject,new Vector3(0, 0, 270), duration);
			yield return new WaitForSeconds(duration);
		}
		
		
		bossScript.body.rigidbody.isKinematic = false;
		bossScript.head.rigidbody.isKinematic = false;
		bossScript.leftFoot.rigidbody.isKinematic = false;
		bossScript.rightFoot.rigidbody.isKinematic = false;
		bossScript.leftHand.rigidbody.isKinematic = false;
		bossScript.rightHand.rigidbody.isKinematic = false;
		
		
		
		
		
		bossScript.head.transform.parent = bossScript.transform;
		bossScript.leftFoot.transform.parent = bossScript.transform;
		bossScript.rightFoot.transform.parent = bossScript.transform;
		bossScript.leftHand.transform.parent = bossScript.transform;
		bossScript.rightHand.transform.parent = bossScript.transform;
		
		
		bossScript.head.collider.isTrigger = false;
		bossScript.body.collider.isTrigger = false;
		bossScript.leftFoot.collider.isTrigger = false;
		bossScript.rightFoot.collider.isTrigger = false;
		bossScript.leftHand.collider.isTrigger = false;
		bossScript.rightHand.collider.isTrigger = false;
		
		bossScript.head.hairGO.transform.localPosition = hairLocalPoss;
		
		collider.enabled = true;
		
		PlayScene.instance.GetCurrentBoss().isBossDrasticEffect = false;
	}
}
