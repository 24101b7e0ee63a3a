/*
 * Melee torch weapon that, while the player drags it, lights one more side flame for each fast
 * enough strike on a boss body part, up to eight, plus a main flame on every grab. Each lit flame
 * reports its trigger contacts back through FlameTriggerHelper, which deals burn damage on a
 * shared cooldown and adds up contact time for an objective. Dragging turns the weapon about z by
 * the horizontal drag speed. Letting go starts switchOffFlame, which puts the flames out one by
 * one unless a new drag begins. collisionCounter is raised by the hit handler and lowered by
 * switchOffFlame, so it tracks the highest lit side flame, and destroying the weapon floats it up
 * to the stage roof before removal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenorahWeaponScript : CrowbarMeleeWeaponScript
{
	public float maxMoveToCharge = 0.5f;
	public GameObject bloodPrefab;
	public GameObject fireExplosionPrefab;
	
	/// <summary>
	/// Blood sprite stage used by AddBlood: it is 0 right after the blood child is created and goes
	/// up by one on each later call.
	/// </summary>
	private int bloodLevel;
	/// <summary>
	/// Counts damaging hits and wraps back to 0 on the third.
	/// </summary>
	protected int hitCount;
	public string bloodStringName;
	
	/// <summary>
	/// Seconds of flame contact with body parts, summed by FlameTriggerHelper; startHangTime is the
	/// time of the previous contact, and 0 means there has been none yet.
	/// </summary>
	public float hangTime;
	public float startHangTime;
	public AudioClip fireHitSound;
	
	/// <summary>
	/// Counts down in Update. Burn damage is dealt only while it is at or below zero, and then it
	/// is reset from burnCoolDownTime for the current weapon level.
	/// </summary>
	protected float burnCoolDownTimer;
	public float[] burnCoolDownTime = new float[]{1f, 1f};
	
	protected float betweenSoundsTimer;
	public float betweenSoundsTime = 1f;
	
	public GameObject flame1;
	public GameObject flame2;
	public GameObject flame3;
	public GameObject flame4;
	public GameObject flame5;
	public GameObject flame6;
	public GameObject flame7;
	public GameObject flame8;
	public GameObject flameMain;
	public AudioClip riseToHeavenSound;
	/// <summary>
	/// True between OnDragBegin and OnDragEnd. Only hits made while held light flames, and
	/// switchOffFlame leaves the remaining flames lit once this is true again.
	/// </summary>
	protected bool isHolding;
	protected int collisionCounter;
	protected Vector3 lastPos = GHConst.POS_OFF_SCREEN;
	
	protected override void Start()
	{
		base.Start();
		hangTime = 0;
		startHangTime = 0;
		// GetComponentsInChildren skips inactive objects by default, so only flames already active
		// here are subscribed; side flames lit later subscribe in OnCollisionEnter.
		SpinningTorchFlameScript[] torchFlames = gameObject.GetComponentsInChildren<SpinningTorchFlameScript>();
		foreach(SpinningTorchFlameScript torchFlame in torchFlames){
			torchFlame.flameTriggerDelegate += this.FlameTriggerHelper;
		}
	}
	
	// Base Update should be called in ALL children Update() methods
	protected override void Update()
	{
		base.Update();
		burnCoolDownTimer -= Time.deltaTime;
		betweenSoundsTimer -= Time.deltaTime;
	}

	protected override void OnCollisionEnter(Collision collision)
	{
		if(!hasCollidedBoss && isHolding){
			// check the velocity for boss collision, but hit the wall or other stuff is always OK.
			float sqrVelocity = collision.relativeVelocity.sqrMagnitude;
			if(sqrVelocity >= hitBossVelocitySquare && (collision.gameObject.tag == "BodyPart" )){
				hasCollidedBoss = true;
				// Capped at 8, so further hits while all eight are lit land in case 8 again.
				if (collisionCounter!=8)
				{
					collisionCounter++;	
				}
				switch(collisionCounter){
				case 1:
					flame1.SetActive(true);
					SpinningTorchFlameScript sptFlScript1 = flame1.GetComponent<SpinningTorchFlameScript>();
					sptFlScript1.flameTriggerDelegate += this.FlameTriggerHelper;
					break;
				case 2:
					flame2.SetActive(true);
					SpinningTorchFlameScript sptFlScript2 = flame2.GetComponent<SpinningTorchFlameScript>();
					sptFlScript2.flameTriggerDelegate += this.FlameTriggerHelper;
					break;
				case 3:
					flame3.SetActive(true);
					SpinningTorchFlameScript sptFlScript3 = flame3.GetComponent<SpinningTorchFlameScript>();
					sptFlScript3.flameTriggerDelegate += this.FlameTriggerHelper;
					break;
				case 4:
					flame4.SetActive(true);
					SpinningTorchFlameScript sptFlScript4 = flame4.GetComponent<SpinningTorchFlameScript>();
					sptFlScript4.flameTriggerDelegate += this.FlameTriggerHelper;
					break;
				case 5:
					flame5.SetActive(true);
					SpinningTorchFlameScript sptFlScript5 = flame5.GetComponent<SpinningTorchFlameScript>();
					sptFlScript5.flameTriggerDelegate += this.FlameTriggerHelper;
					break;
				case 6:
					flame6.SetActive(true);
					SpinningTorchFlameScript sptFlScript6 = flame6.GetComponent<SpinningTorchFlameScript>();
					sptFlScript6.flameTriggerDelegate += this.FlameTriggerHelper;
					break;
				case 7:
					flame7.SetActive(true);
					SpinningTorchFlameScript sptFlScript7 = flame7.GetComponent<SpinningTorchFlameScript>();
					sptFlScript7.flameTriggerDelegate += this.FlameTriggerHelper;
					break;
				case 8:
					flame8.SetActive(true);
					SpinningTorchFlameScript sptFlScript8 = flame8.GetComponent<SpinningTorchFlameScript>();
					sptFlScript8.flameTriggerDelegate += this.FlameTriggerHelper;
					break;
				}
				
				// StopCoroutine by name stops every run started under that name, so only one
				// RunHitCoolDownTimer is active, counting from this hit.
				StopCoroutine("RunHitCoolDownTimer");
				StartCoroutine("RunHitCoolDownTimer");

				// Screen blood effect
				if(GameModel.IsRatedR() && !PlayScene.instance.GetBoss().IsBossDead()){
					// only add blood effect when boss isn't dead
					PlayScene.instance.mainCameraScript.AddScreenBlood();
				}
				
				// Blood and hurt explosion
				bool doneHurt = true;
				Vector3 hitPos = Vector3.zero;
				foreach(ContactPoint contact in collision.contacts){
					// A contact on any collider named NoCut cancels the damage, sound and
					// explosion for the whole collision.
					if(contact.thisCollider.name == "NoCut"){
						doneHurt = false;
					}else{
						hitPos = contact.point;
					}
				}

				if(doneHurt){
					SendBossMeleeDamage(collision, dragScript.isBeingDragged);
					
					// sound
					GHTool.PlaySound(collideBossSounds, transform.position);

					// explosion
					DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, collision.transform.position);
					
					hitCount++;

					if(hitCount == 3)
						hitCount = 0;
				}
			}
		}
	}
	
	protected virtual void FlameTriggerHelper(Collider iCollider)
	{
		if(iCollider.gameObject.tag == GHConst.TAG_BODY_PART){
			
			// The first contact only sets the start time and so adds 0. For example, contacts at
			// 5.0 and then 5.2 seconds add 0 and then 0.2. startHangTime is never cleared, so the
			// gap between any two contacts is counted.
			if(startHangTime == 0){
				startHangTime = Time.time;
			}

			hangTime += Time.time - startHangTime;
			startHangTime = Time.time;
			
			// Objective58 completes once 10 seconds have been summed while it is showing.
			if(hangTime >= 10 && GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective58).objectiveState == ObjectiveState.Showing){
				GameModel.instance.CompleteObjective(ObjectiveID.Objective58);
			}
			
			if(burnCoolDownTimer <= 0){
				SendBossDamage(iCollider.gameObject.GetComponent<BodyPart>());
				// The timer is shared by all flames, so with the default {1, 1} at most one burn
				// hit lands per second in total.
				burnCoolDownTimer = burnCoolDownTime[weaponLevelInInt];
				
				if(fireExplosionPrefab != null){
					DoExplosion(fireExplosionPrefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, iCollider.gameObject.transform.position);
					GHTool.PlaySound(fireHitSound, transform.position);
				}
			}
		}
	}
	
	protected virtual void AddBlood()
	{
		// An existing child named Blood is reused, so repeated calls deepen one stain instead of
		// stacking new ones.
		Transform existingBloodTrans = gameObject.transform.FindChild("Blood");
		GameObject bloodGO;
		if(existingBloodTrans == null){
			bloodGO = Instantiate(bloodPrefab) as GameObject;
			bloodGO.name = "Blood";
			bloodGO.transform.parent = gameObject.transform;
			Vector3 newPos = Vector3.zero;
			newPos.z = -0.1f;
			bloodGO.transform.localPosition = newPos;
			bloodGO.transform.localRotation = Quaternion.identity;
			bloodGO.transform.localScale = new Vector3(1, 1, 1);
			bloodLevel = 0;
		}else{
			bloodGO = existingBloodTrans.gameObject;
			bloodLevel++;
		}

		tk2dSprite bloodSprite = bloodGO.GetComponent<tk2dSprite>();
		int sprId = 0;
		// Levels 0 and 1 pick suffix 1, level 2 picks 2, and level 3 or more picks 3. For example,
		// the third call on the same stain gives level 2.
		if(bloodLevel >= 3){
			sprId = bloodSprite.GetSpriteIdByName(bloodStringName + "3");
		}else if(bloodLevel == 2){
			sprId = bloodSprite.GetSpriteIdByName(bloodStringName + "2");
		}else if(bloodLevel <= 1){
			sprId = bloodSprite.GetSpriteIdByName(bloodStringName + "1");
		}
		
		// A sprite id of 0 leaves the current sprite unchanged.
		if(sprId != 0){
			bloodSprite.spriteId = sprId;
		}
		
		AutoDestroyObject autoDestroyObject = bloodGO.GetComponent <AutoDestroyObject>();
		autoDestroyObject.ResetDestroyTimer();
	}
	
	protected override void OnDragBegin()
	{
		isHolding = true;
			// Stopping switchOffFlame keeps the flames still lit from the last drag; the main
			// flame is lit and subscribed on every grab.
			StopCoroutine("switchOffFlame");
			base.OnDragBegin();
			flameMain.SetActive(true);
			SpinningTorchFlameScript sptFlScript = flameMain.GetComponent<SpinningTorchFlameScript>();
			sptFlScript.flameTriggerDelegate += this.FlameTriggerHelper;
	}
	
	protected override void OnDragMoved()
	{
		// Horizontal speed from lastX to the current position. For example, moving 0.1 units left
		// in 0.02 s gives +5. The value is clamped to ±MAX_ANGLE and used as this frame's degrees
		// of z rotation.
		float velocity = (lastX - transform.position.x) / Time.deltaTime;
		
		this.velocity = velocity;
		if(velocity > MAX_ANGLE){
			this.velocity = MAX_ANGLE;
		}else if(velocity < -MAX_ANGLE){
			this.velocity = -MAX_ANGLE;
		}

		// The unclamped speed decides whether to turn. lastX only moves when a turn happens, so
		// slow drags build up distance until they pass MIN_VELOCITY_TO_FLIP.
		if(Mathf.Abs(velocity) > MIN_VELOCITY_TO_FLIP){
			lastX = transform.position.x;
			transform.Rotate(new Vector3(0f, 0f, 1f), this.velocity);
		}
		lastPos = transform.position;
	}
	protected override void OnDragEnd()
	{
		isHolding = false;
			StopCoroutine("switchOffFlame");
			// Restarted so only one pass of putting flames out runs, beginning a second after
			// release.
			StartCoroutine("switchOffFlame");
		base.OnDragEnd();
	}
	
	//Override only if needed
	public override void DestroyWeapon()
	{
		// Returns early once isDestroied is set, which only happens at the end of riseToTheSky.
		if(isDestroied){
			return;
		}
		StartCoroutine(riseToTheSky());
	}
	
	private IEnumerator riseToTheSky(){
		// Gravity is turned off so the weapon hangs while its position is stepped up by hand.
		rigidbody.useGravity = false;
		if(riseToHeavenSound != null){
			GHTool.PlaySound(riseToHeavenSound, transform.position);
		}
		if(destroyPSPrefab != null){
			PlayScene.instance.InstantiateManagedGO(destroyPSPrefab, gameObject.transform.position, Quaternion.identity);
		}
		yield return new WaitForSeconds(0.5f);
		
		Vector3 temp = theTransform.position;
		
		float i = theTransform.position.y;
		// Rises 0.05 units every 0.03 seconds, about 1.7 units a second, until it reaches the
		// stage roof height; x and z keep their starting values.
		while(i < PlayScene.instance.getStageRoofY()){
			temp.y = i;
			yield return new WaitForSeconds(0.03f);
			theTransform.position = temp;
			i+=0.05f;
		}
		isDestroied = true;
		Destroy(gameObject);
	}
	private IEnumerator switchOffFlame(){
		yield return new WaitForSeconds(1f);
		// The highest side flame goes first and the main flame last, each put out 0.3 seconds
		// after the previous one.
		GameObject[] flameArray = new GameObject[]{flame8,flame7,flame6,flame5,flame4,flame3,flame2,flame1,flameMain};	
		for(int i = 0; i<flameArray.Length;i++){
			if(flameArray[i].activeSelf && !isHolding){
				yield return new WaitForSeconds(0.3f);
				flameArray[i].SetActive(false);
				if(flameArray[i] != flameMain){
					// Keeps collisionCounter in step with the lit side flames, so the next hit
					// relights the flame just put out.
					collisionCounter--;
				}
			}
		}
	}
}
