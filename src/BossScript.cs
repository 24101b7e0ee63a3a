/*
 * Runs one ragdoll boss built from six jointed rigidbody parts. It tracks health, turns damage
 * into wounds, kills the boss when health falls to DEAD_HP and wakes it again after a level-based
 * delay, and meanwhile plays idle actions, facial expressions, voice clips and a speech bubble.
 * Awake caches the part transforms, and InitScriptWithHP must then set the state, health and
 * allBodyParts before Start launches the SlowUpdate loop that counts down actionTimer and heals.
 * Update drives UpdateBossState each frame. AttackBoss lowers health and calls ApplyWound, and
 * KillBoss schedules StartRecoveringSoon, which refills health so the next Update calls
 * WakeUpBoss. The flags isPlayingAction and isBossDrasticEffect are shared by nearly every action
 * and effect to keep them from overlapping, and static delegates report deaths, wake-ups and
 * fruit-ninja counts to other code.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossScript 
	: MonoBehaviour
{

	/// <summary>
	/// Upward accelerations that PlayStandUpAction applies to head and body every frame, multiplied
	/// by the frame time so the push per second is the same at any frame rate; the head gets the
	/// larger share.
	/// </summary>
	private const float HEAD_STAND_UP_FORCE = 800f;
	private const float BODY_STAND_UP_FORCE = 450f;
	/// <summary>
	/// Only used as the second argument to PlayScene.AlterTime when the fruit-ninja finisher slows
	/// time.
	/// </summary>
	private const float SLOW_UPDATE_FREQUENCY = 10f;
	/// <summary>
	/// Public static, so a change affects every boss: it is the duration given to text expressions
	/// and the time the bubble stays up before DoneShowingText fades it.
	/// </summary>
	public static float DEFAULT_EXPRESSION_DUR = 8f;
	
	/// <summary>
	/// Shared by all boss instances through SetBossStandable; when false PlayStandUpAction adds no
	/// upright force at all.
	/// </summary>
	private static bool canBossStand = true;
	
	/// <summary>
	/// Ceiling for HealBoss, the level a Recovering boss must reach to wake, and the divisor
	/// UpdateWoundSequence uses to turn lost health into a wound step.
	/// </summary>
	private float MAX_HP = 200f;					//Boss max health
	/// <summary>
	/// Has no initializer and nothing in this class assigns it, so it stays zero: KillBoss fires
	/// once currentHP is at or below it, and the fruit-ninja finisher triggers when currentHP lies
	/// in (DEAD_HP, DEAD_HP + 30].
	/// </summary>
	private float DEAD_HP;		//Boss death health
	private float BASE_FORCE = 100f;
	private float IDLE_ACTION_DURATION = 1f;	//how long the boss will keep idle
	private float OUCH_COOL_DOWN_DUR = 0.5f;	//duration for boss not saying the ouch sound
	
	/// <summary>
	/// SeverBossLimb adds a random -2 to +2 seconds to this, so a severed limb normally comes back
	/// after 5 to 9 seconds.
	/// </summary>
	private float DEFAULT_LIMB_REATTACH_TIME = 7f; // how long it will take before limbs reconnect.
	
	/// <summary>
	/// Set by PlayRandomOuch and cleared by SetOuchCoolDown OUCH_COOL_DOWN_DUR seconds later; while
	/// true, further ouch requests are dropped.
	/// </summary>
	private bool isOuchInCoolDown = false;
	
	/// <summary>
	/// UpdateWoundSequence splits this into stages of four steps, giving 12 / 4 = 3 stages and
	/// wound indices 0 to 11.
	/// </summary>
	private int woundSequenceLength = 12;
	
	/// <summary>
	/// Chooses the voice folder in LoadOneSound, the die count read from GameModel, the custom-name
	/// greeting, and the ID passed to the death and wake-up delegates.
	/// </summary>
	public BossID bossID;
	public BossExpression startUpExpression;
	
	/// <summary>
	/// The wound index last pushed to every body part; UpdateWoundSequence only moves it forward
	/// unless reversing is allowed, and WakeUpBoss sets it back to zero.
	/// </summary>
	private int currentSequence = 0;
	/// <summary>
	/// Snapshot of GameModel's die count for this boss, taken in InitScriptWithHP and WakeUpBoss;
	/// UpdateWoundSequence uses it to pick which stage of wounds is shown.
	/// </summary>
	private int lastUpdatedDieCount = 0;

	private bool someJointBroken = false;
	
	/// <summary>
	/// Set from outside through SetBeingDragged; while true UpdateBossState applies no stand-up
	/// force, starts no random action and keeps refilling actionTimer, so after release the boss
	/// waits a full interval.
	/// </summary>
	private bool isBeingDragged = false;
	
	
	/// <summary>
	/// KillBoss clears this and WakeUpBoss sets it; SlowUpdate heals both health and head colour
	/// only while it is true.
	/// </summary>
	private bool canRecover = true; // determines if boss will heal
	
	/// <summary>
	/// Health regained per second by HealBoss; SlowUpdate passes its 0.1 second tick, so a rate of
	/// 1 adds 0.1 per tick.
	/// </summary>
	private float defaultHealRate = 1f;
	private float currentHealRate = 1f;
	
	/// <summary>
	/// Speech bubble created in Start and destroyed in OnDestroy; it is a separate object that
	/// tracks the head transform handed to its BubbleScript.
	/// </summary>
	private GameObject bossBubble;
	/// <summary>
	/// True from ShowText until DoneShowingText has finished fading the bubble.
	/// </summary>
	private bool isBubbleInCD;
	/// <summary>
	/// Tick length of the SlowUpdate loop, set to 0.1 seconds in Start.
	/// </summary>
	private float SLOW_DELTA;
	
	/// <summary>
	/// While set, KillBoss pays pushCoinReward and pushDiamondReward instead of dropping the normal
	/// kill coins, then RemoveCrownFromBoss clears all three.
	/// </summary>
	public bool hasCrown;
	public float pushDiamondReward;
	public float pushCoinReward;
	private GameObject crownGO;
	
	/// <summary>
	/// Kills counted toward the fruit-ninja finisher: loaded from the HUD in Start, raised in
	/// KillBoss once the player is level 15 or more; reaching 8 sets canFruitNinjaKill.
	/// </summary>
	public int fruitNinjaKillCount;
	public bool canFruitNinjaKill;
	
	/// <summary>
	/// One flag per BodyPartType value, in allBodyParts order; 1 means the part is hidden by
	/// Decapitate, so wounds skip it until the coroutine sets it back to 0.
	/// </summary>
	public int[] decapitatedBody = new int[6];
	/// <summary>
	/// True while any entry of limbSevered is true; it blocks the stand-up force and makes
	/// WakeUpBoss reattach limbs first.
	/// </summary>
	private bool limbsSevered;
	/// <summary>
	/// Sever state by limb slot: 0 head, 1 left hand, 2 right hand, 3 left foot, 4 right foot; the
	/// body has no slot.
	/// </summary>
	private bool[] limbSevered = new bool[5];
	/// <summary>
	/// Particle effects made when a limb is severed, one at the body joint and one on the limb,
	/// kept per slot so reattachment can destroy them.
	/// </summary>
	private GameObject[] limbSeveredPSGO = new GameObject[5];
	private GameObject[] limbSeveredPSLimbGO = new GameObject[5];
	
	/// <summary>
	/// Progress list for Objective70 in KillBoss: each kill with a weapon not yet listed fills the
	/// next slot still holding WeaponID.Undefined.
	/// </summary>
	private WeaponID[] killStreak = new WeaponID[5];
	
	
	#region body part
	/// <summary>
	/// Part references set on the component; Awake reads their transforms, so none may be missing.
	/// </summary>
	public BodyPartHead head;
	public BodyPart body;
	public BodyPart leftHand;
	public BodyPart rightHand;
	public BodyPart leftFoot;
	public BodyPart rightFoot;
	
	/// <summary>
	/// Built in InitScriptWithHP in the order head, body, left hand, right hand, left foot, right
	/// foot, matching the BodyPartType values used to index both it and decapitatedBody.
	/// </summary>
	private BodyPart[] allBodyParts;
	/// <summary>
	/// Joint objects on the body whose poses MemorizeJoinLocations stores; AdjustBossBodyFatness
	/// treats entries 1 to 4 as the left hand, right hand, left foot and right foot joints, and
	/// bodyPartLocations has only five slots.
	/// </summary>
	public GameObject[] allBodyPartJoints;
	#endregion
	
	
	/// <summary>
	/// Moves Stand to Dead in KillBoss, Dead to Recovering in StartRecoveringSoon, Recovering to
	/// Stand in WakeUpBoss, and Stand to Flatten and back in Flatten and Unflatten.
	/// </summary>
	public BossState bossState {
		
		get;
		private set;
		
	}

	#region body part transforms
	/// <summary>
	/// Cached once in Awake.
	/// </summary>
	public Transform headTransform { get; set; }
	public Transform bodyTransform { get; set; }
	public Transform leftHandTransform { get; set; }
	public Transform rightHandTransform { get; set; }
	public Transform leftFootTransform { get; set; }
	public Transform rightFootTransform { get; set; }
	#endregion
	
	
	/// <summary>
	/// While true most Play...Action methods return at once and SetBossExpression ignores unforced
	/// changes; each action's coroutine, SetExpressionBackEnum when a timed expression ends, or
	/// HoppingLanded clears it.
	/// </summary>
	public bool isPlayingAction {
		
		get;
		private set;
		
	}
	
	
	/// <summary>
	/// Together with expressionLevel, lets a repeated expression escalate: setting the same one
	/// again raises the level, and the head may reject a level it lacks.
	/// </summary>
	private BossExpression currentExpression;
	private int expressionLevel = 0;
	
	/// <summary>
	/// Interval between random idle actions, read from the server variables in InitScriptWithHP;
	/// hits, many actions and dragging reset actionTimer to it.
	/// </summary>
	private float nextRandomActionWait;
	/// <summary>
	/// Seconds until the next random action; SlowUpdate lowers it by 0.1 per tick and
	/// UpdateBossState calls PlayNextRandomAction once it is zero or less.
	/// </summary>
	private float actionTimer;
	
	
	/// <summary>
	/// Set while the boss is locked, flattened, decapitated or missing a limb; it stops random
	/// actions, the speech bubble, decapitation and several reactions, while the wave, hand-flap
	/// and fly actions instead run only while it is set.
	/// </summary>
	public bool isBossDrasticEffect = false;		// used for boss event
	
	
	/// <summary>
	/// Can go below zero from large hits; UpdateWoundSequence clamps it at zero before use, and
	/// KillBoss sets it to exactly zero.
	/// </summary>
	public float currentHP {
		
		get;
		private set;
		
	}
	/// <summary>
	/// Raw damage summed since the last reset; ApplyWound spends it, adding a wound once it passes
	/// 40 (50 for an ice block) and a long laugh once tickles pass 80.
	/// </summary>
	private float damageCount = 0f;
	
	
	#region prefab setup
	/// <summary>
	/// Effect prefabs assigned from outside; the puke, dizzy, spawn, explosion, guts, tears,
	/// ice-block and severed-limb prefabs are checked for null before use, while the bubble, zit,
	/// bullet-hole and electrified prefabs are instantiated directly.
	/// </summary>
	public GameObject bubblePrefab {
		get;
		set;
	}
	public GameObject psDizzyPrefab {
		get;
		set;
	}
	public GameObject psPukePrefab {
		get;
		set;
	}
	public GameObject psSpawnPrefab {
		get;
		set;
	}
	public GameObject psFatFoodExplodePrefab {
		get;
		set;
	}

	public GameObject psExplodePrefab {
		get;
		set;
	}
	public GameObject bossGutsPrefab {
		get;
		set;
	}
	public GameObject psTearsPrefab {
		get;
		set;
	}	
	public GameObject bossZitPrefab {
		get;
		set;
	}

	public GameObject bossBulletHolePrefab {
		get;
		set;
	}
	public GameObject bossElectrifiedHeadPrefab {
		get;
		set;
	}
	public GameObject bossElectrifiedBodyPrefab {
		get;
		set;
	}
	public GameObject bossElectrifiedRightHandPrefab {
		get;
		set;
	}
	public GameObject bossElectrifiedRightFootPrefab {
		get;
		set;
	}
	public GameObject limbSeveredPS {
		get;
		set;
	}
	public GameObject limbSeveredPSSmall {
		get;
		set;
	}
	public GameObject limbSeveredPSLimb {
		get;
		set;
	}
	
	public GameObject iceBlockPrefab {
		get; set;
	}
	
	
	#endregion
	
	public AudioClip fruitNinjaExplosion {
		get;
		set;
	}
	
	/// <summary>
	/// True from the moment UpdateBossState starts the finisher until DoFruitNinjaKillEnum ends;
	/// while set the bubble stays hidden, limbs are neither severed nor reattached, and the
	/// fruit-ninja and twitch actions skip their usual guards.
	/// </summary>
	public bool isFruitNinjaKill {
		get;
		private set;
	}
	
	/// <summary>
	/// Set by PlayHopAction and cleared by HoppingLanded.
	/// </summary>
	public bool isHopping {
		get;
		private set;
	}
	
	
	
	// 记录用来打boss的武器
	public WeaponID LastAttack {
		get;
		private set;
	}
	
	
	/// <summary>
	/// While true PlayElectrifiedActionEnum and BlinkElectrifiedPartsEnum keep looping past their
	/// minimum counts; StopElectrifiedAction clears it.
	/// </summary>
	bool stillElectrifying = false;
	/// <summary>
	/// Stops PlaySoundAttackAction from shifting and pinning the hands a second time before
	/// PlaySoundAttackActionEnum puts them back.
	/// </summary>
	bool areLimbsFrozen = false;

	
	#region Unity function
	private void Awake() 
	{
		// Must run before any PlaySound, since the clip cache is indexed directly.
		InitSound();
		
		// The part references are dereferenced here, so they must be set before Awake runs.
		this.headTransform = this.head.transform;
		this.bodyTransform = this.body.transform;
		this.leftHandTransform = this.leftHand.transform;
		this.rightHandTransform = this.rightHand.transform;
		this.leftFootTransform = this.leftFoot.transform;
		this.rightFootTransform = this.rightFoot.transform;
		
		// Created here because AttachToBoss adds to it and nothing else in this class initializes
		// it.
		bossAttachedGOList = new List<GameObject>();
	}
	
	
	private void Start() 
	{
		// The bubble exists before anything can call ShowText, which checks bossBubble for null.
		InitExpressionAndBubble();
		
		// Iterates allBodyParts, so InitScriptWithHP must have run between Awake and Start;
		// reversing is allowed so the parts begin with the wounds that match current health.
		UpdateWoundSequence(true);			
		
		SLOW_DELTA = 0.1f;
		// The loop never ends on its own; it stops when the object is destroyed.
		StartCoroutine(SlowUpdate(SLOW_DELTA));
		
		// Default for the death delegate, so a death with no recorded weapon hit still reports the
		// head.
		lastAttackedBossBodyPart = head;
		
		
		
		
		//Init Fruit Ninja kill count
		HUD hudScript = null;
		
		// The HUD is found by object name; without it the count is zero and the finisher stays
		// off.
		GameObject hudGO = GameObject.Find("HUD");
		if(hudGO != null){
			hudScript = hudGO.GetComponent<HUD>();
		}
		if(hudScript != null){
			fruitNinjaKillCount = hudScript.KillCounter;

			// The same threshold of 8 that KillBoss uses when it counts kills.
			if(fruitNinjaKillCount >= 8)
			{
				canFruitNinjaKill = true;
			}
			else
			{
				canFruitNinjaKill = false;
			}
		}
		
		else{
			fruitNinjaKillCount = 0;
			canFruitNinjaKill = false;
		}
		
	}

	
	private void Update() 
	{
		// Runs the state machine each frame with the frame time, which PlayStandUpAction uses to
		// scale its force.
		UpdateBossState(Time.deltaTime);
	}
	
	
	/// <summary>
	/// Heals and counts down at a fixed 0.1 s step instead of every frame, passing the step as the
	/// elapsed time; with heal rate 1, health climbs 1 per second, so 0 to 200 would take 200
	/// seconds while canRecover stays on.
	/// </summary>
	private IEnumerator SlowUpdate(float iDelta){
		while(true){
			if(actionTimer>0){
				actionTimer-=iDelta;
			}
			
			if(canRecover){
				HealBoss(iDelta);
				// The head colour heals on the same tick, 0.03 per second per channel, unless
				// healColourOnDeath is set.
				HealBossColour(iDelta);
			}
			
			yield return new WaitForSeconds(iDelta);
		}
	}
	
	#endregion
	
	
	private void InitExpressionAndBubble() 
	{
		//Init speech pop over
		bossBubble = Instantiate(bubblePrefab, Vector3.zero, Quaternion.identity) as GameObject;
		// The bubble places itself from the head transform; its collider is turned off so it takes
		// no part in collisions or raycasts.
		bossBubble.GetComponent<BubbleScript>().SetBossTransform(head.transform);
		bossBubble.collider.enabled = false;
		//hide text
		bossBubble.GetComponent<BubbleScript>().FadeOutText(0);
		
		
	}
	
	private void OnDestroy() 
	{
		// The bubble is not parented to the boss, so it has to be destroyed separately.
		Destroy(bossBubble);
	}
	
	

	
	/// <summary>
	/// Must be called after creation and before Start: it sets the Stand state, the action timer,
	/// health and the allBodyParts table the rest of the class iterates.
	/// </summary>
	public void InitScriptWithHP(float iHP) 
	{
		bossState = BossState.Stand;
		
		nextRandomActionWait = GameModel.instance.serverVars.bossRandomActionWait;
		actionTimer = nextRandomActionWait;
		
		isPlayingAction = false;
		
		// Starting health comes from the caller and is not clamped to MAX_HP.
		currentHP = iHP;
		lastUpdatedDieCount = GameModel.instance.GetBossDieCount(bossID);
		
		currentHealRate = defaultHealRate;
		
		// Sized by GHConst.BODY_PART_TYPE_COUNT; the six assignments below need it to be at least
		// 6.
		allBodyParts = new BodyPart[GHConst.BODY_PART_TYPE_COUNT];
		//0-head
		//1-body
		//2-left hand
		//3-right hand
		//4-left foot
		//5-right foot
		allBodyParts[0] = head;
		allBodyParts[1] = body;
		allBodyParts[2] = leftHand;
		allBodyParts[3] = rightHand;
		allBodyParts[4] = leftFoot;
		allBodyParts[5] = rightFoot;
		
		// Records the joint rest poses that RevertBossBodySize and AdjustBossBodyFatness rebuild
		// from.
		MemorizeJoinLocations();
		
		// Stopping by name first means repeated calls leave only one pending greeting.
		StopCoroutine("SayRandomBossTextStartUpSoon");
		StartCoroutine("SayRandomBossTextStartUpSoon");
	}
	
	/// <summary>
	/// Delays the greeting by half a second after InitScriptWithHP.
	/// </summary>
	private IEnumerator SayRandomBossTextStartUpSoon()
	{
		yield return new WaitForSeconds(0.5f);
		
		SayRandomBossTextStartUp();
	}
	
	protected void SetBossBackToOriginalPosition() 
	{
		
	}
	
	
	/// <summary>
	/// Per-frame state machine: a Recovering boss wakes once healed to MAX_HP; otherwise the boss
	/// may start the fruit-ninja finisher, dies once currentHP reaches DEAD_HP, or, while alive and
	/// not dragged, gets its stand-up force and random actions.
	/// </summary>
	protected void UpdateBossState(float iDelta) 
	{
		// StartRecoveringSoon sets currentHP to MAX_HP when it enters this state, so the wake-up
		// normally happens on the next frame.
		if (bossState == BossState.Recovering) {	// bossState != BossState.Dead implicit condition
			
			if (currentHP >= MAX_HP) {			// full health
				WakeUpBoss(false);
			}
			
		}
		else {	// bossState == BossState.Dead && bossState == BossState.Stand && bossState == BossState.Flatten
			
			// With DEAD_HP at zero, a hit leaving 0 < HP <= 30 triggers the finisher. Health is
			// reset to 200 so the boss cannot die during it, and the count goes to -1 because the
			// KillBoss that ends the finisher raises it back to 0 for a player at level 15 or
			// above.
			if(canFruitNinjaKill && !isFruitNinjaKill)
			{
				if(currentHP > DEAD_HP && currentHP <= DEAD_HP + 30)
				{
					currentHP = 200;
					fruitNinjaKillCount = -1;
					canFruitNinjaKill = false;
					isFruitNinjaKill = true;
					DoFruitNinjaKill();
				}
			}
			// The state test makes KillBoss run once per death, even though health stays at or
			// below DEAD_HP on later frames.
			if (currentHP <= DEAD_HP) {
				
				if(bossState != BossState.Dead){
					KillBoss();
				}
			}
			else {
				
				// While dragged, the stand-up force and random actions pause and actionTimer is
				// held at its full value.
				if (!isBeingDragged) {
					
					PlayStandUpAction(iDelta);
					
					if (actionTimer <= 0) {
						
						PlayNextRandomAction();
						
					}
					
				}
				else {
					
					actionTimer = nextRandomActionWait;
					
				}
			}
		}
	}
	
	public bool IsBeingDragged() {
		return isBeingDragged;
	}
	
	public void SetBeingDragged(bool iIsBeingDragged) {
		this.isBeingDragged = iIsBeingDragged;
	}
	
	#region boss power effect
	
	/// <summary>
	/// Freezes the ragdoll for a scripted effect: marks a drastic effect and makes every child
	/// rigidbody kinematic; with the flag set it first snaps the parts into a fixed upright pose
	/// around the body. UnlockBoss undoes the kinematic state and the flag.
	/// </summary>
	public void LockBoss(bool fixBodyPartRotationPosition){
		isBossDrasticEffect = true;
		
		if(fixBodyPartRotationPosition) {
		    head.transform.rotation = Quaternion.identity;
		    body.transform.rotation = Quaternion.identity;
			body.transform.localPosition = Vector3.zero;
			// Fixed local offsets of the pose; each part keeps its own z.
			head.transform.localPosition = new Vector3(0, 0.3242876f, head.transform.localPosition.z);
			
			rightFoot.transform.localPosition = new Vector3(0.075f, -0.13f, rightFoot.transform.localPosition.z);
			leftFoot.transform.localPosition = new Vector3(-0.075f, -0.13f, leftFoot.transform.localPosition.z);
			rightHand.transform.localPosition = new Vector3(0.177f, 0.101f, rightHand.transform.localPosition.z);
			leftHand.transform.localPosition = new Vector3(-0.177f, 0.101f, leftHand.transform.localPosition.z);
			
		    rightFoot.transform.rotation = Quaternion.identity;
			leftFoot.transform.rotation = Quaternion.identity;
			rightHand.transform.rotation = Quaternion.identity;
			leftHand.transform.rotation = Quaternion.identity;
		}
		
		Rigidbody[] listChilds = gameObject.GetComponentsInChildren<Rigidbody>();
		
		foreach(Rigidbody childBody in listChilds) {
			childBody.isKinematic = true;
		}
		
	}
	
	/// <summary>
	/// Restores physics on every child rigidbody, including attached objects that have one, and
	/// clears the drastic-effect flag.
	/// </summary>
	public void UnlockBoss() {
		Rigidbody[] listChilds = gameObject.GetComponentsInChildren<Rigidbody>();
		
		foreach(Rigidbody body in listChilds) {
			body.isKinematic = false;
		}
		isBossDrasticEffect = false;
	}
	
	/// <summary>
	/// Switches each part's collider between trigger and solid; a missing part or collider is
	/// skipped on its own.
	/// </summary>
	public void SetCollidersTrigger(bool flag) 
	{
		
		if(head != null && head.gameObject.GetComponent<Collider>() != null)
			head.gameObject.GetComponent<Collider>().isTrigger = flag;
		
		if(body != null && body.gameObject.GetComponent<Collider>() != null)
			body.gameObject.GetComponent<Collider>().isTrigger = flag;
		
		if(rightFoot!= null && rightFoot.gameObject.GetComponent<Collider>() != null)
			rightFoot.gameObject.GetComponent<Collider>().isTrigger = flag;
		
		if(leftFoot!= null && leftFoot.gameObject.GetComponent<Collider>() != null)
			leftFoot.gameObject.GetComponent<Collider>().isTrigger = flag;
		
		if(rightHand!= null && rightHand.gameObject.GetComponent<Collider>() != null)
			rightHand.gameObject.GetComponent<Collider>().isTrigger = flag;
		
		if(leftHand!= null && leftHand.gameObject.GetComponent<Collider>() != null)
			leftHand.gameObject.GetComponent<Collider>().isTrigger = flag;
		
	}
	
	/// <summary>
	/// Fades only the head sprite toward newColour over changeTime, without touching
	/// healColourOnDeath.
	/// </summary>
	public void changeBossColour(Color newColour, float changeTime){
		StartCoroutine(changeBossColourHelper(newColour, changeTime));
	}
	
	/// <summary>
	/// Same head fade, but also records whether the tint is held until the next death: while
	/// healColourOnDeath is true HealBossColour does nothing, and KillBoss fades the boss back to
	/// white.
	/// </summary>
	public void changeBossColour(Color newColour, float changeTime, bool dontHealColourUntilNextDeath){
		healColourOnDeath = dontHealColourUntilNextDeath;
		StartCoroutine(changeBossColourHelper(newColour, changeTime));
	}
	
	/// <summary>
	/// Fades all six part sprites at once, with no automatic return to white.
	/// </summary>
	public void changeEntireBossColour(Color newColour, float changeTime, bool dontHealColourUntilNextDeath){
		healColourOnDeath = dontHealColourUntilNextDeath;
		StartCoroutine(changeEntireBossColourHelper(newColour, changeTime, false, 0));
	}
	
	/// <summary>
	/// Fades all six sprites and, when autoHealColor is set, fades back to white over autoHealTime
	/// once the change finishes.
	/// </summary>
	public void changeEntireBossColour(Color newColour, float changeTime, bool dontHealColourUntilNextDeath, bool autoHealColor, float autoHealTime){
		healColourOnDeath = dontHealColourUntilNextDeath;
		StartCoroutine(changeEntireBossColourHelper(newColour, changeTime, autoHealColor, autoHealTime));
	}
	
	/// <summary>
	/// Moves the head colour in equal steps every 0.05 s: iterations = (int)(changeTime / 0.05),
	/// and each step subtracts 1/iterations of the starting difference. For changeTime 1 that is 20
	/// steps of 5 percent; below 0.05 the loop runs zero times and the colour stays as it was.
	/// </summary>
	protected IEnumerator changeBossColourHelper(Color newColour, float changeTime){
		float goodWaitTime = 0.05f;
		int changeIterations = (int)(changeTime / goodWaitTime);
		
		// The step is fixed from the colour at the start, so the end colour equals newColour only
		// if nothing else changes the sprite meanwhile.
		Vector4 colourDifference = (Vector4)((Color)head.GetBodyPartSprite().color - newColour);
		colourDifference *= (1f/changeIterations);
		
		for(int i = 0; i < changeIterations; i++){
			Color oldColour = (Color)head.GetBodyPartSprite().color;
			oldColour.r -= colourDifference.x;
			oldColour.g -= colourDifference.y;
			oldColour.b -= colourDifference.z;
			oldColour.a -= colourDifference.w;
			
			head.GetBodyPartSprite().color = oldColour;
			
			yield return new WaitForSeconds(goodWaitTime);
		}
	}
	
	/// <summary>
	/// The same stepped fade run over the six part sprites together, each with its own step
	/// computed from its own starting colour.
	/// </summary>
	protected IEnumerator changeEntireBossColourHelper(Color newColour, float changeTime, bool autoHealcolor, float autoHealTime){
		float goodWaitTime = 0.05f;
		int changeIterations = (int)(changeTime / goodWaitTime);
		
		
		
		tk2dSprite[] allSprites = new tk2dSprite[6];
		allSprites[0] = head.GetBodyPartSprite();
		allSprites[1] = body.GetBodyPartSprite();
		allSprites[2] = leftFoot.GetBodyPartSprite();
		allSprites[3] = rightFoot.GetBodyPartSprite();
		allSprites[4] = leftHand.GetBodyPartSprite();
		allSprites[5] = rightHand.GetBodyPartSprite();
		
		
		
		Vector4[] colourDifference = new Vector4[allSprites.Length];
		for(int i = 0; i < allSprites.Length; i++){
			colourDifference[i] = (Vector4)((Color)allSprites[i].color - newColour);
			colourDifference[i] *= (1f/changeIterations);
		}
		
		for(int j = 0; j < changeIterations; j++){
			for(int i = 0; i < allSprites.Length; i++){
				Color oldColour = (Color)allSprites[i].color;
				oldColour.r -= colourDifference[i].x;
				oldColour.g -= colourDifference[i].y;
				oldColour.b -= colourDifference[i].z;
				oldColour.a -= colourDifference[i].w;
				
				allSprites[i].color = oldColour;
				
			}
			yield return new WaitForSeconds(goodWaitTime);
		}
		
		// Short pause after the last step before the optional fade back.
		yield return new WaitForSeconds(0.01f);
		
		if(autoHealcolor){
			HealEntireBossColour(autoHealTime);
		}
	}
	
	
	/// <summary>
	/// Moves the head one increment toward newColour, the increment being percentageToIncrement of
	/// the gap between white and newColour, clamped per channel so it never drops below the target.
	/// A target red of 0.4 with 0.25 gives steps of 0.15, so red goes 1.0, 0.85, 0.7, 0.55, 0.4 and
	/// then stays.
	/// </summary>
	public void changeBossColourTowards(Color newColour, float percentageToIncrement){
		Vector4 colourDifference = (Vector4)((Color)Color.white - newColour);
		colourDifference *= (percentageToIncrement);
		
		
	
		Color oldColour = (Color)head.GetBodyPartSprite().color;
		if(oldColour.r - colourDifference.x < newColour.r){
			oldColour.r = newColour.r;
		}
		else {oldColour.r -= colourDifference.x;}
		
		if(oldColour.g - colourDifference.y < newColour.g){
			oldColour.g = newColour.g;
		}		
		else { oldColour.g -= colourDifference.y;}
		
		if(oldColour.b - colourDifference.z < newColour.b)
		{oldColour.b = newColour.b;}		
		else { oldColour.b -= colourDifference.z;}
		
		if(oldColour.a - colourDifference.w < newColour.a)
		{oldColour.a = newColour.a;}		
		else { oldColour.a -= colourDifference.w;}
		
		head.GetBodyPartSprite().color = oldColour;
		
	}
	
	/// <summary>
	/// Whitens the head gradually: each SlowUpdate tick adds 0.03 × 0.1 to every channel and clamps
	/// at 1, so a channel at 0.4 is back to 1 after about 20 seconds.
	/// </summary>
	private void HealBossColour(float iDelta){
		if(!healColourOnDeath){
			float deltaColourNeeded = 0.03f * iDelta;
			if(head.GetBodyPartSprite().color != Color.white){
				Color oldColour = (Color)head.GetBodyPartSprite().color;
				oldColour.r += deltaColourNeeded;
				oldColour.g += deltaColourNeeded;
				oldColour.b += deltaColourNeeded;
				oldColour.a += deltaColourNeeded;
				if(oldColour.a > 1){oldColour.a = 1;}
				if(oldColour.r > 1){oldColour.r = 1;}
				if(oldColour.g > 1){oldColour.g = 1;}
				if(oldColour.b > 1){oldColour.b = 1;}
				head.GetBodyPartSprite().color = oldColour;
			}
		}
	}
	
	/// <summary>
	/// Fades the whole boss back to white over the given time and clears healColourOnDeath, since
	/// false is passed on.
	/// </summary>
	public void HealEntireBossColour(float time){
		StopCoroutine("changeEntireBossColourHelper");
		StopCoroutine("changeBossColourHelper");
		changeEntireBossColour(Color.white, time, false);
	}
	
	/// <summary>
	/// Sets all six part rigidbodies at once; unlike LockBoss it leaves other child bodies and the
	/// drastic-effect flag alone.
	/// </summary>
	public void MakeBossKinematic(bool iIsKinematic){
		head.rigidbody.isKinematic = iIsKinematic;
		body.rigidbody.isKinematic = iIsKinematic;
		leftFoot.rigidbody.isKinematic = iIsKinematic;
		rightFoot.rigidbody.isKinematic = iIsKinematic;
		leftHand.rigidbody.isKinematic = iIsKinematic;
		rightHand.rigidbody.isKinematic = iIsKinematic;
	}
	
	/// <summary>
	/// Moves the boss to pos in x and y while each part keeps its z offset from the body; the body
	/// moves last because every offset is measured from its current z.
	/// </summary>
	public void MoveBossTo(Vector3 pos) {
		Vector3 movingPos = pos;
		
		movingPos.z = pos.z + head.transform.position.z - body.transform.position.z;
		head.transform.position = movingPos;
		
		movingPos.z = pos.z + leftFoot.transform.position.z - body.transform.position.z;
		leftFoot.transform.position = movingPos;
		
		movingPos.z = pos.z + rightFoot.transform.position.z - body.transform.position.z;
		rightFoot.transform.position = movingPos;
		
		movingPos.z = pos.z + leftHand.transform.position.z - body.transform.position.z;
		leftHand.transform.position = movingPos;
		
		movingPos.z = pos.z + rightHand.transform.position.z - body.transform.position.z;
		rightHand.transform.position = movingPos;
		
		body.transform.position = pos;
		
	}
	
	/// <summary>
	/// Gives all six parts the same velocity, so no part moves relative to the others at that
	/// instant.
	/// </summary>
	public void SetBossVelocityTo(Vector3 vel ){
		head.rigidbody.velocity = vel;
		body.rigidbody.velocity = vel;
		rightFoot.rigidbody.velocity = vel;
		rightHand.rigidbody.velocity = vel;
		leftFoot.rigidbody.velocity = vel;
		leftHand.rigidbody.velocity = vel;
		
	}
	
	/// <summary>
	/// Rebuilds the boss at a new uniform scale: it detaches every joint, returns the root to unit
	/// scale and the parts to their stored original poses, applies the new scale, recreates the
	/// joints, and finally moves every part onto the body's former x and y.
	/// </summary>
	public void RescaleBoss(float newScale){
		Vector3 originalPos = body.transform.position;
		
		//first set up joints
		Destroy(body.transform.Find("headJoint").GetComponent<FixedJoint>());
		Destroy(body.transform.Find("leftHandJoint").GetComponent<FixedJoint>());
		Destroy(body.transform.Find("rightHandJoint").GetComponent<FixedJoint>());
		Destroy(body.transform.Find("leftFootJoint").GetComponent<FixedJoint>());
		Destroy(body.transform.Find("rightFootJoint").GetComponent<FixedJoint>());
		leftHand.GetComponent<ConfigurableJoint>().connectedBody = null;
		rightHand.GetComponent<ConfigurableJoint>().connectedBody = null;
		head.GetComponent<ConfigurableJoint>().connectedBody = null;
		leftFoot.GetComponent<ConfigurableJoint>().connectedBody = null;
		rightFoot.GetComponent<ConfigurableJoint>().connectedBody = null;
		
		// Poses are restored at unit scale and only then is the root scaled, so all parts scale
		// around the root together.
		transform.localScale = Vector3.one;
		head.transform.position = head.originalPosition;
		body.transform.position = body.originalPosition;
		leftHand.transform.position = leftHand.originalPosition;
		rightHand.transform.position = rightHand.originalPosition;
		leftFoot.transform.position = leftFoot.originalPosition;
		rightFoot.transform.position = rightFoot.originalPosition;
		
		
		head.transform.rotation = head.originalRotation;
		body.transform.rotation = body.originalRotation;
		leftHand.transform.rotation = leftHand.originalRotation;
		rightHand.transform.rotation = rightHand.originalRotation;
		leftFoot.transform.rotation = leftFoot.originalRotation;
		rightFoot.transform.rotation = rightFoot.originalRotation;
		
		transform.localScale = new Vector3(newScale, newScale, newScale);
		
		// New fixed joints tie each joint object to the body, and each part's configurable joint
		// is pointed at its joint object's rigidbody again.
		body.transform.Find("headJoint").gameObject.AddComponent<FixedJoint>().connectedBody = body.rigidbody;
		body.transform.Find("leftHandJoint").gameObject.AddComponent<FixedJoint>().connectedBody = body.rigidbody;
		body.transform.Find("rightHandJoint").gameObject.AddComponent<FixedJoint>().connectedBody = body.rigidbody;
		body.transform.Find("leftFootJoint").gameObject.AddComponent<FixedJoint>().connectedBody = body.rigidbody;
		body.transform.Find("rightFootJoint").gameObject.AddComponent<FixedJoint>().connectedBody = body.rigidbody;
		leftHand.GetComponent<ConfigurableJoint>().connectedBody = body.transform.Find("leftHandJoint").rigidbody;
		rightHand.GetComponent<ConfigurableJoint>().connectedBody = body.transform.Find("rightHandJoint").rigidbody;
		head.GetComponent<ConfigurableJoint>().connectedBody = body.transform.Find("headJoint").rigidbody;
		leftFoot.GetComponent<ConfigurableJoint>().connectedBody = body.transform.Find("leftFootJoint").rigidbody;
		rightFoot.GetComponent<ConfigurableJoint>().connectedBody = body.transform.Find("rightFootJoint").rigidbody;
		
		
		
		// Every part is put on the old body x and y, keeping its own z, so the boss stays where it
		// was.
		head.transform.position = new Vector3(originalPos.x, originalPos.y, head.transform.position.z);
		body.transform.position = new Vector3(originalPos.x, originalPos.y,body.transform.position.z);
		leftHand.transform.position = new Vector3(originalPos.x, originalPos.y,leftHand.transform.position.z);
		rightHand.transform.position = new Vector3(originalPos.x, originalPos.y,rightHand.transform.position.z);
		leftFoot.transform.position = new Vector3(originalPos.x, originalPos.y,leftFoot.transform.position.z);
		rightFoot.transform.position = new Vector3(originalPos.x, originalPos.y,rightFoot.transform.position.z);
		
	}

	public static void SetBossStandable(bool canStand) {
		canBossStand = canStand;
	}

	/// <summary>
	/// Parents an object to a body part so it moves with it and records it in bossAttachedGOList;
	/// objects not tagged as body parts are refused with a warning, and nulls are ignored. The
	/// parameter named gameObject hides the component's own gameObject inside this method.
	/// </summary>
	public void AttachToBoss(GameObject gameObject, GameObject bodyPart) {
		if(gameObject != null && bodyPart != null) {
			if(bodyPart.tag == GHConst.TAG_BODY_PART) {
			    bossAttachedGOList.Add(gameObject);
				gameObject.transform.parent = bodyPart.transform;
			} else {
				Debug.LogWarning("Tried to attach an object to a non-body part");
			}
		}
	}
	
	#endregion
	
	
	/// <summary>
	/// Convenience overload that lets the hit change the expression.
	/// </summary>
	public void AttackBoss(float iDamageAmount, float iCoinPerHit, WoundID iWoundID, WeaponID iWeaponID, BodyPart iBodyPart, float iDropCoinsOnGround){
		AttackBoss(iDamageAmount, iCoinPerHit, iWoundID, iWeaponID, iBodyPart, iDropCoinsOnGround, true);
	}
	
	/// <summary>
	/// Convenience overload that drops no coins on the ground.
	/// </summary>
	public void AttackBoss(float iDamageAmount, float iCoinPerHit, WoundID iWoundID, WeaponID iWeaponID, BodyPart iBodyPart, bool iCanSetExpression){
		
		AttackBoss(iDamageAmount, iCoinPerHit, iWoundID, iWeaponID, iBodyPart, 0, iCanSetExpression);
	}
	
	/// <summary>
	/// Applies one hit: ignored while dead or recovering; otherwise it records the weapon, lowers
	/// health, pays the hit coins, drops any ground coins, advances the wound sequence, delays the
	/// next random action and passes the raw damage to ApplyWound.
	/// </summary>
	public void AttackBoss(float iDamageAmount, float iCoinPerHit, WoundID iWoundID, WeaponID iWeaponID, BodyPart iBodyPart, float iDropCoinsOnGround, bool iCanSetExpression) {
		// Hack to prevent boss from reviving after dead or reviving
		if (bossState == BossState.Dead || bossState == BossState.Recovering) {
			return;
		}
		
		// None and Undefined hits still hurt but do not change what the death delegate reports.
		if(!(iWeaponID == WeaponID.None || iWeaponID == WeaponID.Undefined)){
			lastAttackedBossBodyPart = iBodyPart;
			lastAttackedBossWeaponID = iWeaponID;
		}
		
		this.LastAttack = iWeaponID;
		
		
		// With the low-healing flag only 80 percent reaches health, so a 50 point hit removes 40;
		// damageCount below still gets the full 50.
		if(GameModel.instance.playerInfo.isLowHealingRate)
		{currentHP -= (iDamageAmount*0.8f);}
		else{
			currentHP -= iDamageAmount;	
		}
		
		GameModel.instance.AddCoinsViaWeapon(iCoinPerHit);
		
		PlayScene.instance.DropCoinsOnGround(iDropCoinsOnGround);
		
		// Passes false so wounds can only advance as health falls.
		UpdateWoundSequence(false);
		
		// Every hit restarts the wait before the next random action.
		actionTimer = nextRandomActionWait;
		
		damageCount += iDamageAmount;
		
		ApplyWound(iDamageAmount, iWoundID, iWeaponID, iBodyPart, iCanSetExpression);
		
		// In test mode the first hit of a round starts the clock, and every hit adds to the coin
		// and damage totals PrintTestRecords reports.
		if(GameModel.isTestMode){
			if(newTestRound){
				StartRecording();
			}
			
			testCoinEarnt += iCoinPerHit;
			testDamageDone += iDamageAmount;
		}
	}
	
	public void AttackBoss(float iDamageAmount, float iCoinPerHit, WoundID iWoundID, WeaponID iWeaponID, BodyPart iBodyPart) {
		AttackBoss(iDamageAmount, iCoinPerHit, iWoundID, iWeaponID, iBodyPart, 0);
	}
	
	
	/// <summary>
	/// Recovering counts as dead, so callers treat the boss as down until WakeUpBoss runs.
	/// </summary>
	public bool IsBossDead() {
		
		return (bossState == BossState.Dead) || (bossState == BossState.Recovering);
		
	}
	
	
	/// <summary>
	/// Brings the boss back: reattaches severed limbs, maybe speaks, resets the wound stage to the
	/// current die count, and either replaces the boss through PlayScene or restores the standing
	/// state, tight arm joints and clean wounds; it then hops, notifies bossWokeUpDelegate and
	/// refreshes the heal rate.
	/// </summary>
	public void WakeUpBoss(bool iIsRevived) {
		canRecover = true;
		if(limbsSevered){
			AttachBossLimbs();
		} 
		
		// speech bubble
		if(UnityEngine.Random.value < 0.2f)
		{
			//If the boss was revived say a short string
			if(iIsRevived) {
				// Text appears only 20 percent of the time: a revived boss shows the WakeUp text
				// and a naturally woken one the Revived text.
				ShowText(GetBossTextString(BossTextID.WakeUp));
				
			}
			else {
				ShowText(GetBossTextString(BossTextID.Revived));		
			}
		}
		
		
		// With the new die count, this makes UpdateWoundSequence(true) below start from the first
		// step of the new stage.
		currentSequence = 0;
		lastUpdatedDieCount = GameModel.instance.GetBossDieCount(bossID);
		
			// When set, PlayScene swaps in a fresh boss at the body's position and the restore
			// steps in the other branch are skipped.
			if(someJointBroken)
		    {
				PlayScene.instance.SwitchBoss(bossID, body.transform.position);
			}
			else 
			{
			    SetBossExpression(BossExpression.Normal, true);
			
			    bossState = BossState.Stand;
			    // Tightens the hands' joint limits and turns their colliders back on after
			    // KillBoss loosened them.
			    MakeLimbsLoose(false);
	
			    UpdateWoundSequence(true);
			
			    // Clears every wound drawn during the previous life.
			    foreach(BodyPart part in allBodyParts) {
					part.RemoveAllWounds();
				}
		    }
		
		// Upward push plus a longer wait before the first random action.
		PlayWakeUpJumpAction();
		
		if(bossWokeUpDelegate != null) {
			bossWokeUpDelegate(bossID);	
		}
		
		UpdateHealRate();
		
	}
	
	/// <summary>
	/// Wake-up delay in seconds equals the player's level clamped to 15..25: level 7 waits 15 s,
	/// level 20 waits 20 s, level 40 waits 25 s.
	/// </summary>
	private float GetCurrentWakeUpTime(){
		float currentUsedTime = GameModel.instance.playerInfo.level;
		float lowestTimeThreshold = 15;
		float maxwakeupTime = 25;
		
		if(currentUsedTime < lowestTimeThreshold){
			currentUsedTime = lowestTimeThreshold;
		}
		else if(currentUsedTime > maxwakeupTime){
			currentUsedTime = maxwakeupTime;
		}
		
		return currentUsedTime;
	}
	
	
	public void KillBoss() {
		KillBoss(true); // updated this so all calls to kill boss will kill it with this on
	}	
	
	/// <summary>
	/// Invokes the static fruit-ninja counter delegate; it must be assigned, since invoking a null
	/// delegate throws.
	/// </summary>
	public void CallFNDelegate(int count)
	{
		fnKillCountDelegate(count);
	}
	
	/// <summary>
	/// Handles a death: zeroes health, counts finisher kills, completes objectives, picks a
	/// dramatic or normal death with coins, pays crown rewards and XP, sets Dead, starts the
	/// recovery timer, loosens the limbs, notifies bossDeathDelegate and, in weapon-balance mode,
	/// reports or resets the test stats.
	/// </summary>
	public void KillBoss(bool iPrintWeaponBalanceStatsIfTestMode) {
		//Logical Death
		currentHP = 0;
		
		// Finisher kills count only from level 15, and fnKillCountDelegate must be assigned here.
		// The exact test for 8 turns the flag on once, when the count passes through 8.
		if(GameModel.instance.playerInfo.level >= 15){
			fruitNinjaKillCount++;
			print("fruitNinjaKillCount"+fruitNinjaKillCount);
			fnKillCountDelegate(fruitNinjaKillCount);
			if(fruitNinjaKillCount == 8)
			{
				canFruitNinjaKill = true;
			}
		}
		
		
		bool isDramaticKill = false;
		
		// for objective 26
		if(GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective26).objectiveState == ObjectiveState.Showing){
			GameModel.instance.CompleteObjective(ObjectiveID.Objective26);
		}
		if(GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective33).objectiveState == ObjectiveState.Showing && LastAttack == WeaponID.WaterGun){
			GameModel.instance.CompleteObjective(ObjectiveID.Objective33);
		}
		
		// Walks killStreak: an empty slot takes LastAttack and stops, and a slot already holding
		// that weapon stops without change. Kills with A, B, A, C fill A, B, C; a fifth distinct
		// weapon fills slot 4 and completes Objective70.
		if(GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective70).objectiveState == ObjectiveState.Showing ){
			
			for(int i = 0; i < killStreak.Length; i++){
				if(killStreak[i] == WeaponID.Undefined){
					
					killStreak[i] = LastAttack;
					
					if(i==4){
					   GameModel.instance.CompleteObjective(ObjectiveID.Objective70);	
					}
					
					break;
				}
				else{
					if(LastAttack == killStreak[i]){
						break;
					}
				}
			}
		}
		
		
		
		// Tapjoy
		GameModel.instance.adsHandler.TapjoyDoneActionKillBoss();
		
		
		// Change body animation
		if( !isFruitNinjaKill && UnityEngine.Random.value < GameModel.instance.serverVars.dramaticKillChance){
			
			// Dramatic deaths come from the server chance and never during the finisher; they set
			// the white border, launch the body and drop the dramatic coin amount.
			isDramaticKill = true;
			
			PlayScene.instance.mainCameraScript.SetBoarderImage("whiteBorder");
			
			DoDramaticKill();
							
			// Crowned bosses drop no kill coins here, because the crown block below pays them
			// instead.
			if(!hasCrown){PlayScene.instance.DropCoinsOnGround ((float)GameModel.instance.serverVars.bossKillDramaticCoins);}

		} else {
			// Groan chance from the server variables.
			if( UnityEngine.Random.value < GameModel.instance.serverVars.bossGroanChance ){
						PlaySound(BossSound.DieAww1);
			}
			SetBossExpression(BossExpression.Dead, true);
			
			// Half the time a comment is shown, split evenly, so each text has a 25 percent
			// chance.
			if(UnityEngine.Random.value < 0.5f)
			{
				// Speech Bubble
				if(UnityEngine.Random.value < 0.5f)
				{
					ShowText(GetBossTextString(BossTextID.DeadComment));
				}
				else {
					ShowText(GetBossTextString(BossTextID.MadComment));			
				}
			}
			if(!hasCrown){PlayScene.instance.DropCoinsOnGround ((float)GameModel.instance.serverVars.bossKillCoins);}

		}
		
		// Rewards pay only when positive; then the crown flies off and rewards reset.
		if(hasCrown){
			if(pushDiamondReward > 0){
				GameModel.instance.AddDiamonds(pushDiamondReward, (float)GameModel.instance.serverVars.defaultDiamondsOnGround, IncomeType.Crown);
			}
			if(pushCoinReward > 0){
			    GameModel.instance.AddCoins(pushCoinReward, (float)GameModel.instance.serverVars.defaultCoinsOnGround, IncomeType.Crown);
			}
			RemoveCrownFromBoss();
		}
		// Add xp
		GameModel.instance.AddXP(25f);
		
		// Called while the state is not yet Dead, so this unforced change still goes through
		// unless an action is playing.
		SetBossExpression(BossExpression.Dead);
		
		bossState = BossState.Dead;
		
		// Health stops regenerating until WakeUpBoss, so only the Recovering transition refills
		// it.
		canRecover = false;
		
		// Restarting by name keeps a single pending recovery timer if the boss is killed again.
		StopCoroutine("StartRecoveringSoon");
		StartCoroutine("StartRecoveringSoon");
		
		// Loose joints allow 180 degrees of arm swing and switch off the hand colliders while
		// dead.
		MakeLimbsLoose(true);
		
		
		// The first argument is true for both dramatic and fruit-ninja deaths.
		if (bossDeathDelegate != null) {
			bossDeathDelegate(isDramaticKill || isFruitNinjaKill, bossID, lastAttackedBossWeaponID, lastAttackedBossBodyPart);
		}
		
		GameModel.instance.narrator.DoReviveTutorial(); 
		
		// A tint held until death fades back to white over 1.2 seconds now.
		if(healColourOnDeath)
		{
			HealEntireBossColour(1.2f);
		}
		
		UpdateHealRate();
		
		// With the argument true the test stats are printed; false just starts a fresh round at
		// the next hit.
		if(GameModel.isWeaponBalaceMode){
			if(iPrintWeaponBalanceStatsIfTestMode){
				PrintTestRecords();
			}
			else{
				newTestRound = true;
			}
		}
	}
	
	
	
	/// <summary>
	/// After the wake-up delay, moves a still-dead boss to Recovering with full health; if
	/// something revived it meanwhile the state is no longer Dead and nothing happens.
	/// </summary>
	protected IEnumerator StartRecoveringSoon() {
		
		yield return new WaitForSeconds(GetCurrentWakeUpTime());
		
		if (bossState == BossState.Dead) {
			bossState = BossState.Recovering;
			currentHP = MAX_HP;
		}
	}
	
	/// <summary>
	/// Sets both hands' angular z limit to 180 degrees when loose or 40 when tight and turns the
	/// hand colliders off while loose; nothing changes if the left hand has no ConfigurableJoint.
	/// </summary>
	private void MakeLimbsLoose(bool iLoose) {
		float limitAngle = 180.0f;
		if(!iLoose)
		{
			limitAngle = 40.0f;
		}
		if (leftHand.GetComponent<ConfigurableJoint> ()) {
			SoftJointLimit limit = leftHand.GetComponent<ConfigurableJoint>().angularZLimit; 
			
			limit.limit = limitAngle;
			
			// SoftJointLimit is a struct, so the changed copy has to be written back to take
			// effect.
			leftHand.GetComponent<ConfigurableJoint>().angularZLimit = limit;
			leftHand.collider.enabled = !iLoose;
			rightHand.collider.enabled = !iLoose;
			rightHand.GetComponent<ConfigurableJoint>().angularZLimit = limit;
		} 
	}
	
	
	/// <summary>
	/// Adds rate × elapsed seconds while below MAX_HP; the cap is applied on a later call, so
	/// health can overshoot MAX_HP by one step before being set back.
	/// </summary>
	private void HealBoss(float iDelta) {
		if (currentHP < MAX_HP) {
			
			currentHP += currentHealRate * iDelta;
		} else {
			currentHP = MAX_HP;
		}
		
	}
	
	/// <summary>
	/// The rate is defaultHealRate, or 1 when the low-healing flag is set.
	/// </summary>
	public void UpdateHealRate() {
		var incrementer = defaultHealRate;

		if (GameModel.instance.playerInfo.isLowHealingRate) 
			incrementer = 1f;
	
		currentHealRate = incrementer;
	}
	
	/// <summary>
	/// Instant full heal used by ReviveBoss and AddCrownToBoss.
	/// </summary>
	private void HealBoss() {
		currentHP = MAX_HP;
		
	}
	
	
	
	//Adrenalin Rush power
	
	public void ReviveBoss() {
		HealBoss();
		WakeUpBoss(true);
		
		PlayReviveAction();
	}
	
	
	/// <summary>
	/// Same as the full overload, with spreading to other parts allowed.
	/// </summary>
	public void ApplyWound(float iDamageAmount, WoundID iWoundID, WeaponID iWeaponID, BodyPart iBodyPart, bool iCanSetExpression) {
		ApplyWound(iDamageAmount, iWoundID, iWeaponID, iBodyPart, iCanSetExpression, true);
	}
	
	/// <summary>
	/// Turns a hit into visual wounds and reactions by wound type. Physical wounds and bandages are
	/// added only once damageCount passes 40, after which it resets; tickles laugh, ice blocks
	/// build in levels, and most types may say ouch.
	/// </summary>
	public void ApplyWound(float iDamageAmount, WoundID iWoundID, WeaponID iWeaponID, BodyPart iBodyPart, bool iCanSetExpression, bool iDoRecursive) {
		bool limbHit = false;
		
		// for the effect that one hit apply on multiple body parts
		float bodyPartRecursiveChance = 0.50f;
		
		// Physical wound types share one path; a Freeze wound also tints the boss and starts the
		// freeze reset timer.
		if(iWoundID == WoundID.Bruise || iWoundID == WoundID.Cut || iWoundID == WoundID.Burn
			|| iWoundID == WoundID.Swollen || iWoundID == WoundID.Shocked || iWoundID == WoundID.Freeze)
		{
			// Apply wounds
			if(iBodyPart != null){
				
				// Wounds come in bursts rather than per hit: at 15 damage a hit, the third hit
				// brings the count to 45 and adds a wound, then the count starts over. AttackBoss
				// adds the hit before calling here, so the current hit counts.
				if(damageCount > 40f){
					damageCount = 0; //reset the damage count
					
					// Parts hidden by Decapitate are skipped.
					if(decapitatedBody[(int)iBodyPart.bodyPartType] != 1)
					{iBodyPart.ApplyWound(iWoundID);}
					
					
					
					if(decapitatedBody[(int)iBodyPart.bodyPartType] != 1)
					{limbHit = true;}
					
					// Each other part gets the same wound with an independent 50 percent chance,
					// so a hit on the body spreads to 2.5 other parts on average.
					if(iDoRecursive){
						if(iBodyPart.bodyPartType != BodyPartType.Head &&
						   UnityEngine.Random.value <= bodyPartRecursiveChance)
						{
							if(decapitatedBody[(int)head.bodyPartType] != 1)
							{head.ApplyWound(iWoundID);}
							
							if(decapitatedBody[(int)head.bodyPartType] != 1)
							{limbHit = true;}
						}
						
						if(iBodyPart.bodyPartType != BodyPartType.RightFoot &&
						   UnityEngine.Random.value <= bodyPartRecursiveChance)
						{
							if(decapitatedBody[(int)rightFoot.bodyPartType] != 1)
							{rightFoot.ApplyWound(iWoundID);}
							
							if(decapitatedBody[(int)rightFoot.bodyPartType] != 1)
							{limbHit = true;}
						}
						
						
						if(iBodyPart.bodyPartType != BodyPartType.RightHand &&
						   UnityEngine.Random.value <= bodyPartRecursiveChance)
						{
							if(decapitatedBody[(int)rightHand.bodyPartType] != 1)
							{rightHand.ApplyWound(iWoundID);}
							
							if(decapitatedBody[(int)rightHand.bodyPartType] != 1)
							{limbHit = true;}
						}
						
						if(iBodyPart.bodyPartType != BodyPartType.LeftFoot &&
						   UnityEngine.Random.value <= bodyPartRecursiveChance)
						{
							if(decapitatedBody[(int)leftFoot.bodyPartType] != 1)
							{leftFoot.ApplyWound(iWoundID);}
							
							if(decapitatedBody[(int)rightHand.bodyPartType] != 1)
							{limbHit = true;}
						}
						
						if(iBodyPart.bodyPartType != BodyPartType.LeftHand &&
						   UnityEngine.Random.value <= bodyPartRecursiveChance)
						{
							if(decapitatedBody[(int)leftHand.bodyPartType] != 1)
							{leftHand.ApplyWound(iWoundID);}
							
							if(decapitatedBody[(int)leftHand.bodyPartType] != 1)
							{limbHit = true;}
						}
						
						if(iBodyPart.bodyPartType != BodyPartType.Body &&
						   UnityEngine.Random.value <= bodyPartRecursiveChance)
						{
							if(decapitatedBody[(int)body.bodyPartType] != 1)
							{body.ApplyWound(iWoundID);}
							
							if(decapitatedBody[(int)body.bodyPartType] != 1)
							{limbHit = true;}
						}
					}
					
					// Without an ice block each wound step deepens the tint through the three
					// freeze colours; after the third no further tint is added.
					if(iWoundID == WoundID.Freeze && iceBlockGO == null){
						if(freezeWoundColor != null && freezeWoundColor.Length > freezeWoundLevel){
							changeEntireBossColour(freezeWoundColor[freezeWoundLevel], 1, true);
							freezeWoundLevel++;
						}
					}

				}
			}
				
			// A freezeWoundTimer of zero means no reset loop is running: the first Freeze starts
			// one, and later ones only refresh the time it measures from.
			if(iWoundID == WoundID.Freeze && iceBlockGO == null){
				
				if(freezeWoundTimer == 0){
					freezeWoundTimer = Time.time;
					StartCoroutine(FreezeWoundReset());
				}
				else{
					freezeWoundTimer = Time.time;
				}
			}
			
			// About 70 percent of wound hits say ouch, still limited by its cooldown.
			if(UnityEngine.Random.value < 0.7)
			{
				PlayRandomOuch(iCanSetExpression);
			}
		}
		else if(iWoundID == WoundID.NoWound){
			//boss quote
			if(UnityEngine.Random.value < 0.7)
			{
				PlayRandomOuch();
			}
		}
		else if(iWoundID == WoundID.Tickle) {
			
			// Tickle damage builds up: past 80 it plays the long laugh and resets the count,
			// otherwise one of two short laughs at even odds.
			if(damageCount > 80f) {
				// Reset count and animate laugh
				PlayLaughLongAction();
				ResetHitCount();
			}
			else {
				// short laugh
				if(UnityEngine.Random.value < 0.5f) {
					PlayLaughShort0Action();
				}
				else {
					PlayLaughShort1Action();
				}
			}
			
		}
		else if(iWoundID == WoundID.Bandage) {
			// Apply wounds
			if(iBodyPart != null) {
				
				// Bandages go on every visible part at once.
				if(damageCount > 40f) {
					damageCount = 0; //reset the damage count
					
					foreach(BodyPart part in allBodyParts) {
						
						if(decapitatedBody[(int)part.bodyPartType] != 1)
						{part.ApplyWound(iWoundID);}
						
						if(decapitatedBody[(int)part.bodyPartType] != 1)
						{limbHit = true;}
					}
				}
			}
				
			if(UnityEngine.Random.value < 0.7)
			{
				PlayRandomOuch(iCanSetExpression);
			}
		}
		else if (iWoundID == WoundID.IceBlock) {
			// Without a block on the boss, the level restarts from zero.
			if(iceBlockGO == null){
				iceBlockLevel = 0;
			}
			
			if(iceBlockPrefab != null){
				// Each 50 damage raises the block: level 0 starts it and locks the feet, level 1
				// locks the hands, level 2 the head, and levels 1 and 2 need the previous block to
				// exist. The level itself rises only when IceBlockLevelUp finishes a second later.
				if(damageCount > 50f){
					damageCount = 0; //reset the damage count
					if(iceBlockLevel == 0){
						StartCoroutine(IceBlockLevelUp());
						leftFoot.GetComponent<ConfigurableJoint>().angularZMotion = ConfigurableJointMotion.Locked;
						rightFoot.GetComponent<ConfigurableJoint>().angularZMotion = ConfigurableJointMotion.Locked;
					}
					else if(iceBlockLevel == 1 && iceBlockGO != null){
						StartCoroutine(IceBlockLevelUp());
						leftHand.GetComponent<ConfigurableJoint>().angularZMotion = ConfigurableJointMotion.Locked;
						rightHand.GetComponent<ConfigurableJoint>().angularZMotion = ConfigurableJointMotion.Locked;
					}
					else if(iceBlockLevel == 2 && iceBlockGO != null){
						StartCoroutine(IceBlockLevelUp());
						head.GetComponent<ConfigurableJoint>().angularZMotion = ConfigurableJointMotion.Locked;
					}
					// The tint matches the level being built.
					if(freezeWoundColor != null && freezeWoundColor.Length > iceBlockLevel){
						changeEntireBossColour(freezeWoundColor[iceBlockLevel], 1, true);
					}
					
				}
			}
				
			// Ouch at 50 percent chance while the block is still growing.
			if(iceBlockLevel <= 2){
				if(UnityEngine.Random.value < 0.5f)
				{
					PlayRandomOuch();
				}
			}
		}
	}
	
	/// <summary>
	/// Creates the block sprite for the current level, parented to the body at a slightly lower z
	/// for each level (-0.10, -0.11, -0.12) and faded in over a second; afterwards it replaces the
	/// previous block, raises the level and shares it with IceBlockDetonatableScript.
	/// </summary>
	protected IEnumerator IceBlockLevelUp()
	{
		GameObject tempIceBlockGo = Instantiate(iceBlockPrefab,body.transform.position, Quaternion.identity) as GameObject;
		
		if(tempIceBlockGo != null){
			tempIceBlockGo.GetComponent<tk2dSprite>().spriteId = tempIceBlockGo.GetComponent<tk2dSprite>().GetSpriteIdByName("Wound_IceBlock_"+iceBlockLevel);
			tempIceBlockGo.transform.parent = body.transform;
			tempIceBlockGo.transform.localPosition = new Vector3(0,0,-0.1f-(iceBlockLevel*0.01f));
			tempIceBlockGo.transform.localRotation = Quaternion.identity;
			tempIceBlockGo.GetComponent<tk2dSprite>().color = new Color(1,1,1,0);
			GHTool.FadeTo(tempIceBlockGo, 1f, 1);
		}
		yield return new WaitForSeconds(1f);

		
		if(iceBlockGO != null){
			Destroy(iceBlockGO);
		}
		
		iceBlockGO = tempIceBlockGo;
		iceBlockLevel++;
		
		IceBlockDetonatableScript.iceBlockLevel = iceBlockLevel;
	}
	
	/// <summary>
	/// Checks once a second; once freezeWoundResetTime seconds pass since the last Freeze, or the
	/// boss is down, it fades back to white and clears the freeze level and timer. Freezes at 10 s
	/// and 12 s reset at the first check after 17 s.
	/// </summary>
	protected IEnumerator FreezeWoundReset()
	{
		while(true){
			yield return new WaitForSeconds(1);
			if(Time.time - freezeWoundResetTime > freezeWoundTimer || IsBossDead()){
				//reset to normal colour
				changeEntireBossColour(Color.white, 0.5f, true);
				freezeWoundLevel = 0;
				freezeWoundTimer = 0;

				break;
			}
		}
	}
	
	public void ResetHitCount()
	{
		damageCount = 0;
	}
	
	
	protected void DoDramaticKill() {
		
		
		
		StartCoroutine(DoDramaticKillEnum());
		
	}
	
	
	protected void DoFruitNinjaKill() {
		
		StartCoroutine(DoFruitNinjaKillEnum());
		
	}
	
	
	/// <summary>
	/// Plays the kill sound, slows time, zooms on the head, then after a tiny wait pushes the body
	/// up with 24000 and sideways with a random value between -6000 and 6000.
	/// </summary>
	protected IEnumerator DoDramaticKillEnum() {
		
		GHTool.PlaySound(Sound.soundDramaticKill, transform.position, GameModel.bossVoiceVolume);
		
		PlayScene.instance.AlterTime(0.3f, 5f);
		
		// drama it!
		PlayScene.instance.mainCameraScript.ZoomToTransform(0.5f, 1f, headTransform);
		
		// A small wait to make effect happen
		yield return new WaitForSeconds(0.005f);
		
		// Blast boss in the air
		body.rigidbody.AddForce(new Vector3((UnityEngine.Random.value - 0.5f) * 12000f, 24000f, 0));
		
		
	}
	
	
	
	#region fruit ninja
	
	/// <summary>
	/// Static callbacks set by other code; KillBoss and CallFNDelegate call the counter and the
	/// finisher calls the countdown, all without null checks, so both must be assigned.
	/// </summary>
	public delegate void FNKillCountDelegate(int killCounter);
	public static FNKillCountDelegate fnKillCountDelegate;
	public delegate void FNCountDownDelegate(float countDownTime);
	public static FNCountDownDelegate fnCountDownDelegate;
	
	protected IEnumerator DoFruitNinjaKillEnum() {
	    // Plays the finisher: random face, HUD buttons hidden, touches ended and the fruit-ninja
	    // weapon selected, time slowed, gravity off and parts pulled to their original positions,
	    // body spun on a spring; after about 4.5 seconds the score shows, a combo of 75 or more
	    // blows the boss up, and gravity, weapon and HUD are restored before KillBoss. The
	    // countdown of 4.6 s is close to the 0.3 and 4.2 second waits below.
	    fnCountDownDelegate(4.6f);	
		// Surprised, Taunt, Dizzy and Ehehe each have a 20 percent chance, and Sad takes the
		// remaining 20 percent.
		var chance = UnityEngine.Random.value;
		var newExpression = BossExpression.Sad;
		if(chance < 0.2f){
			newExpression = BossExpression.Surprised;
		}
		else if(chance < 0.4f){
			newExpression = BossExpression.Taunt;
		}
		else if(chance < 0.6f){
			newExpression = BossExpression.Dizzy;
		}
		else if(chance < 0.8f){
			newExpression = BossExpression.Ehehe;
		}

		SetBossExpression(newExpression, true, 1f);
		
		if(HUD.IsMenuOpen()) {
			GHTool.hud.GetComponent<HUD>().CloseMenu();
		}
		GHTool.hud.GetComponent<HUD>().HideHeartButton();
		GHTool.hud.GetComponent<HUD>().HideRandomWeaponButton();
		GHTool.hud.GetComponent<HUD>().HideMenuButton();
		GHTool.hud.GetComponent<HUD>().HideCoinText();
		
		
		// This weapon is selected again at the end.
		WeaponID oldWeapon = PlayScene.instance.GetCurrentWeaponID();
		
		PlayScene.instance.SelectWeapon(WeaponID.None);


		// Ends touches 0 to 6 so no touch started before the finisher carries into it; the same is
		// done before the finish.
		for(int iTouchIndex=0; iTouchIndex<=6; iTouchIndex++){
				PlayScene.instance.TouchEnded(iTouchIndex, Vector3.zero, Vector3.zero);
		}
		
		PlayScene.instance.SelectWeapon(WeaponID.FruitNinja);
		GHTool.PlaySound(Sound.soundDramaticKill, transform.position, GameModel.bossVoiceVolume);
		
		PlayScene.instance.AlterTime(0.25f, SLOW_UPDATE_FREQUENCY);
		
		// Turn off gravity, move body parts to designated place
		Rigidbody[] bossParts = this.GetComponentsInChildren<Rigidbody>();
		for(int i = 0; i < bossParts.Length; i++){
			bossParts[i].useGravity = false;
		}
		
		// Original positions, each with the part's current local z.
		Vector3 centerHead = head.originalPosition;
		Vector3 centerBody = body.originalPosition;
		Vector3 centerLeftHand = leftHand.originalPosition;
		Vector3 centerRightHand = rightHand.originalPosition;
		Vector3 centerRightFoot = rightFoot.originalPosition;
		Vector3 centerLeftFoot = leftFoot.originalPosition;
		
		centerHead.z = head.gameObject.transform.localPosition.z;
		centerBody.z = body.gameObject.transform.localPosition.z;
		centerLeftHand.z = leftHand.gameObject.transform.localPosition.z;
		centerRightHand.z = rightHand.gameObject.transform.localPosition.z;
		centerRightFoot.z = rightFoot.gameObject.transform.localPosition.z;
		centerLeftFoot.z = leftFoot.gameObject.transform.localPosition.z;
		
		GHTool.MoveTo(head.gameObject, centerHead, 1.5f);
		GHTool.MoveTo(body.gameObject, centerBody, 1.5f);
		GHTool.MoveTo(leftHand.gameObject, centerLeftHand, 1.5f);
		GHTool.MoveTo(rightHand.gameObject, centerRightHand, 1.5f);
		GHTool.MoveTo(rightFoot.gameObject, centerRightFoot, 1.5f);
		GHTool.MoveTo(leftFoot.gameObject, centerLeftFoot, 1.5f);
		
		
		PlayScene.instance.mainCameraScript.SetBoarderImage("bloodBorder");
		PlayScene.instance.mainCameraScript.SetBorderColor(Color.white);
		PlayScene.instance.mainCameraScript.ZoomToTransform(0.6f, 0.4f, 3.5f, 0.5f, bodyTransform, false, Color.white);
		
		// A small wait to make move
		yield return new WaitForSeconds(0.3f);
		
		var hj = new SpringJoint();
		// A spring of 425 on the body holds it while a torque of plus or minus 5000, chosen at
		// even odds, spins it.
		hj = body.gameObject.AddComponent<SpringJoint>();
		
		hj.axis = Vector3.forward;
		
		hj.spring = 425;
		
	
		if(UnityEngine.Random.value > 0.5) {
			body.rigidbody.AddTorque(0,0, 5000.0f);
		}
		else {
			body.rigidbody.AddTorque(0,0, -5000.0f);
			
		}
		
		//this will then get all the boss bodyparts to set themselves up for the end
		PlayScene.instance.comboController.ShowText();
		
		yield return new WaitForSeconds(4.2f);
		
		// After the finisher window the final score is shown.
		PlayScene.instance.comboController.ShowFinalScore();
		
		for(int iTouchIndex=0; iTouchIndex<=6; iTouchIndex++){
				PlayScene.instance.TouchEnded(iTouchIndex, Vector3.zero, Vector3.zero);
		}
		
		if(psFatFoodExplodePrefab != null){
			// A combo of 75 or more ends with an explosion, guts and a hidden boss.
			if(PlayScene.instance.comboController.GetComboCount() >=75){
				Vector3 dizzyPos = body.transform.position;
				dizzyPos.z = dizzyPos.z - 0.1f;
				Instantiate(psFatFoodExplodePrefab, dizzyPos, Quaternion.identity);
				
				PlayHideBossAndCreateGutsAction();
				
				GHTool.PlaySound(fruitNinjaExplosion, transform.position);
			}
		}
		
		
		// Switch the gravity back on
		for(int i = 0; i < bossParts.Length; i++){
			// Null check because parts may have been destroyed meanwhile.
			if(bossParts[i] != null){
				bossParts[i].useGravity = true;
			}
		}
		
		// A near-zero break force makes the spring joint break on the next physics step, releasing
		// the body.
		hj.breakForce = 0.01f;
		
		
		// Selecting None first makes the old weapon be selected afresh.
		PlayScene.instance.SelectWeapon(WeaponID.None);
		PlayScene.instance.SelectWeapon(oldWeapon);
		PlayScene.instance.mainCameraScript.FadeBorderOut(1);
		PlayScene.instance.mainCameraScript.SetBoarderImage("whiteBorder");
		
		isFruitNinjaKill = false;
		GHTool.hud.GetComponent<HUD>().ShowRandomWeaponButton();
		GHTool.hud.GetComponent<HUD>().ShowMenuButton();
		GHTool.hud.GetComponent<HUD>().ShowCoinText();
		GHTool.hud.GetComponent<HUD>().ShowHeartButton();
		
		// The boss dies only now; its health was held at 200 through the finisher.
		KillBoss();
		
	}	
	
	#endregion
	
	
	#region new expression
	
	/// <summary>
	/// Ends the ouch cooldown after the given time.
	/// </summary>
	private IEnumerator SetOuchCoolDown(float iCoolDownDur) {
		yield return new WaitForSeconds(iCoolDownDur);
		isOuchInCoolDown = false;
	}

	private void PlayRandomOuch() {
		PlayRandomOuch(true);
	}
	
	/// <summary>
	/// Picks one of four ouch clips (30, 30, 30 and 10 percent) and either shows an angry face for
	/// the clip's length or just plays the clip; nothing happens during the 0.5 second cooldown.
	/// </summary>
	private void PlayRandomOuch(bool iCanSetExpression) {
		
		if(isOuchInCoolDown)
			return;
		else 
		    isOuchInCoolDown = true;
		
		StartCoroutine(SetOuchCoolDown(OUCH_COOL_DOWN_DUR));

		// Audio
		BossSound iBossSound;
		
		float selectedSound = UnityEngine.Random.value;
		if(selectedSound < 0.3){
			iBossSound = BossSound.Ouch0;
		}
		else if(selectedSound < 0.6){
			iBossSound = BossSound.Ouch1;
		}
		else if(selectedSound < 0.9){
			iBossSound = BossSound.Ouch2;
		}
		else{
			iBossSound = BossSound.Ouch3;
		}
		
		if(iCanSetExpression){
			SetBossExpressionWithSound(BossExpression.Angry, iBossSound);
		}
		else {
			PlaySound(iBossSound);
		}
	}
	
	/// <summary>
	/// Turns lost health and die count into a wound index. typeSize = 12 / 4 = 3, the stage offset
	/// is (dieCount % 3) × 4, and the index adds (int)(3 × (1 − HP / MAX_HP)). With die count 4 and
	/// 100 of 200 HP: 4 % 3 = 1 gives 4, (int)1.5 gives 1, so 5. Results run from 0 to 11.
	/// </summary>
	protected void UpdateWoundSequence(bool iCanReverse) {
		float effectiveHP = currentHP;
		if(effectiveHP < 0)
			effectiveHP = 0;
		
		// wound appears in sequence, many wound in several steps
		int stepNumber = 4;
		int typeSize = woundSequenceLength / stepNumber;		// 12 / 4 times wound -- different stage appear
		int stageDieCout = lastUpdatedDieCount % typeSize * stepNumber; // typesize: 3, stepnumber: 4 ; stage0: 0, stage1: 4, stage2: 8
		int seq = (int)((stepNumber - 1) * (1 - effectiveHP / MAX_HP)) + stageDieCout;

		// Without iCanReverse the index only moves forward, so healing between hits does not
		// remove wounds.
		if(currentSequence <= seq || iCanReverse) {
			currentSequence = seq;
			foreach(BodyPart part in allBodyParts)
			{
				part.SetWoundSequence(currentSequence);	
			}
		}
	}
	
	public void DestroyBoss() {
		Destroy(gameObject);
	}
	
	public string GetBossTextString(BossTextID iBossText) {

		return GameModel.instance.GetRandomBossText(iBossText);
		
	}
	
	/// <summary>
	/// Shows a mad comment with an angry face; half the time it uses a text ID named after the
	/// current stage, and below 0.1 the face is Rage instead. A stage with no matching text ID logs
	/// an error and keeps the generic comment.
	/// </summary>
	public void SayRandomBossTextMadComment() {
		
		float selectStageBasedComment = UnityEngine.Random.value;
		BossTextID bossTextID = BossTextID.MadComment;
		
		if(selectStageBasedComment < 0.5){
			var currentStageID = PlayScene.instance.GetCurrentStageID();
			var enumValue = GHTool.GetEnum(typeof(BossTextID),currentStageID.ToString());
			if(enumValue == null){
				Debug.LogError("can't find " + currentStageID);
			}
			else{
				bossTextID = (BossTextID)((int)enumValue);
			}
		}
		
		var bossExpression = BossExpression.Angry;
		if(selectStageBasedComment < 0.1) {
			bossExpression = BossExpression.Rage;
		}
		
		SetBossExpressionWithText(bossExpression, bossTextID, DEFAULT_EXPRESSION_DUR);
	}
	
	/// <summary>
	/// Greeting shown after InitScriptWithHP: for US English a quarter of the time a stage-named
	/// text, and custom bosses instead show the player's custom boss name.
	/// </summary>
	public void SayRandomBossTextStartUp() {
		
		float selectStageBasedComment = UnityEngine.Random.value;
		BossTextID bossTextID = BossTextID.StartUpComment;
		
		if(GameModel.language == Language.USEnglish && selectStageBasedComment < 0.25) {
			var currentStageID = PlayScene.instance.GetCurrentStageID();
			var enumValue = GHTool.GetEnum(typeof(BossTextID),currentStageID.ToString());
			if(enumValue == null){
				Debug.LogError("can't find " + currentStageID);
			}
			else{
				bossTextID = (BossTextID)((int)enumValue);
			}
		}
		
		if(bossID == BossID.BossCustom)
		{
			SetBossExpressionWithText(BossExpression.Angry, GameModel.instance.playerInfo.customBossName, DEFAULT_EXPRESSION_DUR);
		} else {
			SetBossExpressionWithText(BossExpression.Angry, bossTextID, DEFAULT_EXPRESSION_DUR);
		}
	}
	
	/// <summary>
	/// Shows the player's rank title in the bubble, with different leading text after a level-up;
	/// nothing is shown unless the language is US English.
	/// </summary>
	public void SayCurrentRank(bool iFromLevelUp) {
		
		if(iFromLevelUp)
		{
			if(GameModel.language == Language.USEnglish)
			{
				ShowText(Localization.GetLocalizedString(28) + "\n" + Localization.GetLocalizedString(29) + "\n[#fa0d0d]" + GameModel.instance.playerInfo.GetFullRankTitle() + GHConst.EZ_TEXT_BOSS_TEXT + Localization.GetLocalizedString(119));
			}
		}
		else
		{
			if(GameModel.language == Language.USEnglish)
			{
				ShowText(Localization.GetLocalizedString(30) + "\n[#fa0d0d]" + GameModel.instance.playerInfo.GetFullRankTitle() + GHConst.EZ_TEXT_BOSS_TEXT + Localization.GetLocalizedString(119));
			}
		}
	}
	
	/// <summary>
	/// Reacts to a purchase with the OhNo text: usually sad, Rage 10 percent of the time, and the
	/// Dead face when the boss is down.
	/// </summary>
	public void SayRandomBossTextWeaponBought() {
		
		float sayTextChance = UnityEngine.Random.value;
		BossTextID textToUse = BossTextID.OhNo;
		
		BossExpression expressionToUse = BossExpression.Sad;
		
		if(sayTextChance < 0.1) {
			expressionToUse = BossExpression.Rage;
		}
		
		if(bossState == BossState.Dead || bossState == BossState.Recovering) {
			expressionToUse = BossExpression.Dead;
		}
		
		SetBossExpressionWithText(expressionToUse, textToUse, DEFAULT_EXPRESSION_DUR);
	}
	
	#endregion
	
	#region Boss Bubble
	/// <summary>
	/// Shows text above the head for DEFAULT_EXPRESSION_DUR seconds. Empty text and pre-release
	/// builds show nothing; with no bubble, during drastic effects or the finisher it only prints a
	/// note. With the bubble setting off the text is still set and placed, but not faded in.
	/// </summary>
	public void ShowText(string iString) {
		if (iString == null || iString == string.Empty) {
			Debug.LogWarning("GH: boss trying to show an empty string");
			return;
		}
		
		if (GameModel.isPreReleaseBuild) {
			return;
		}
		
		// Check if it's OK to display bubble
		if(bossBubble != null 
		   && !isBossDrasticEffect
		   && !isFruitNinjaKill)
		{
			bossBubble.GetComponent<BubbleScript>().SetText(GHConst.EZ_TEXT_BOSS_TEXT + iString);
			
			Vector3 bubblePos = head.transform.position;
			// 0.38 above the head, at z -2.
			bubblePos.y+=0.38f;
			bubblePos.z = -2;
			bossBubble.transform.position = bubblePos;
			
		   if(GameModel.bossTalkBubbleIsOn)
		   {
		       bossBubble.GetComponent<BubbleScript>().FadeInText();
			}
		
			isBubbleInCD = true;
		
			// Restarting by name gives each new text the full display time.
			StopCoroutine("DoneShowingText");
			StartCoroutine("DoneShowingText");
		}else{
			print("can't display:"+iString + " because no bubble text");
		}
	}
	
	/// <summary>
	/// Waits DEFAULT_EXPRESSION_DUR seconds, fades the text over 0.3 s, and clears isBubbleInCD 0.2
	/// s after the fade.
	/// </summary>
	private IEnumerator DoneShowingText(){
		float FADE_TIME = 0.3f;
		//wait for boss text to finish
		yield return new WaitForSeconds(DEFAULT_EXPRESSION_DUR);
		bossBubble.GetComponent<BubbleScript>().FadeOutText(FADE_TIME);
		yield return new WaitForSeconds(FADE_TIME+0.2f);
			
			isBubbleInCD = false;
	}
	
	public void HideText() {
	}
	
	#endregion
	
	#region Boss Voice
	/// <summary>
	/// One cache slot per BossSound name; clips are indexed by the enum's integer value, so the
	/// values must run from 0 without gaps.
	/// </summary>
	private void InitSound() {
		allBossSounds = new AudioClip[Enum.GetNames(typeof(BossSound)).Length];
	}
	
	// load or retrieve sound
	private AudioClip GetOneSound(BossSound iBossSound) {
		
		// Loads on first use; a failed load stores null, so it is tried again on the next request.
		AudioClip aClip = allBossSounds[(int)iBossSound];
		
		if(aClip == null) {
			aClip = LoadOneSound(iBossSound);
		}
		
		// Retrieving a clip does not play it; PlaySound does the playing.
		return aClip;
	}
	
	/// <summary>
	/// Plays nothing while the play scene is blocked.
	/// </summary>
	public void PlaySound(BossSound iBossSound) {
		if(PlayScene.instance.isPlaySceneBlocked){
			return;
		}
		
		AudioClip	aClip= GetOneSound(iBossSound);
		
		if(aClip != null) {
			GHTool.PlaySound(aClip, GameModel.bossVoiceVolume);		// play sound at certain point
		}
	}
	
	/// <summary>
	/// Finds a clip in three steps: the shared folder, then this boss's own folder, then the
	/// default boss folder again with a warning; the result, even null, is cached.
	/// </summary>
	private AudioClip LoadOneSound(BossSound iBossSound) {
		//first check common boss sounds
		AudioClip audioClip = Resources.Load("Audio/BossCommonSound/sound" + iBossSound.ToString()) as AudioClip;
		
		//if the common boss doesn't have the right sound, try the specfic boss folder
		if(audioClip == null) {
			
			// The default folder serves most IDs; a custom boss in one costume and two variants of
			// another boss map to their shared folders.
			string bossName = "BossJoe";
			if(bossID == BossID.BossCustom && GameModel.instance.playerInfo.customBossCostume == BossID.BossElla) {
				bossName = "BossElla";
			} else if(bossID == BossID.BossMoHoodie || bossID == BossID.BossMoArcade){
				bossName = "BossMo";
			}else if(bossID == BossID.BossElla){
				bossName = "BossElla";
			}
			
			audioClip = Resources.Load("Audio/" + bossName  + "/sound" + iBossSound.ToString()) as AudioClip;
		}
		
		// BossSound.None is never warned about.
		if(audioClip == null && iBossSound != BossSound.None) {
			string bossName = "BossJoe";
			
			Debug.LogWarning("unable to load sound:Audio/" + bossName + "/sound" + iBossSound.ToString());
			
			
			audioClip = Resources.Load("Audio/" + bossName + "/sound" + iBossSound.ToString()) as AudioClip;
		}
		
		allBossSounds[(int)iBossSound] = audioClip;
		
		return audioClip;
	}
	
	
	public void SetBossExpressionWithSound(BossExpression iExpression, BossSound iSound, float iDur) {
		SetBossExpression(iExpression, true, iDur);
		PlaySound(iSound);
	}
	
	public void SetBossExpressionWithSound(BossExpression iExpression, BossSound iSound, float iDur, bool iForced) {
		SetBossExpression(iExpression, iForced, iDur);
		PlaySound(iSound);
	}
	
	/// <summary>
	/// The expression lasts exactly as long as the clip; the clip must load, since its length is
	/// read here.
	/// </summary>
	public void SetBossExpressionWithSound(BossExpression iExpression, BossSound iSound) {
		SetBossExpressionWithSound(iExpression, iSound, GetOneSound(iSound).length);
	}
	
	#endregion
	#region Expression
	
	private UnityEngine.AudioClip[] allBossSounds;
	

	public void SetBossExpressionWithText(BossExpression iExpression, string iBossText, float iDur) {

		SetBossExpression(iExpression, true, iDur);
		ShowText(iBossText);
	}
	
	public void SetBossExpressionWithText(BossExpression iExpression, BossTextID iBossText, float iDur) {

		string bossText = GetBossTextString(iBossText);
		SetBossExpressionWithText(iExpression, bossText, iDur);
	}
	
	
	public void SetBossExpressionWithTextAndSound(BossExpression iExpression, string iBossText, BossSound iSound, float iDur) {
		SetBossExpression(iExpression, true, iDur);
		ShowText(iBossText);
		
		PlaySound(iSound);
	}
	
	public void SetBossExpressionWithTextAndSound(BossExpression iExpression, BossTextID iBossText, BossSound iSound, float iDur) {
		
		string bossText = GetBossTextString(iBossText);
		
		SetBossExpressionWithTextAndSound(iExpression, bossText, iSound, iDur);
	}
	
	
	/// <summary>
	/// Forced or unforced, with no timed return to the previous expression.
	/// </summary>
	public void SetBossExpression(BossExpression iExpression, bool iForceExpressionChange) {
		SetBossExpression(iExpression, iForceExpressionChange, -1);
	}
	
	public void SetBossExpression(BossExpression iExpression) {
		SetBossExpression(iExpression, false, -1);
	}
	
	/// <summary>
	/// Sets the head's expression. Unless forced, nothing changes while the boss is dead,
	/// recovering or playing an action. A positive iResumeOriginalTime schedules
	/// SetExpressionBackEnum, which also ends isPlayingAction.
	/// </summary>
	public void SetBossExpression(BossExpression iExpression, bool iForceExpressionChange, float iResumeOriginalTime) {
		
		if((bossState != BossState.Dead && bossState != BossState.Recovering) && !isPlayingAction) {
			// Not dead
		} else {
			if(iForceExpressionChange)
			{// Forcefull expression change
			    // Just continue
			}
			else
			{
			   //Don't do it
			   return;
			}
		}
		
		// Repeating the same expression raises its level, so a second Angry asks the head for
		// level 1.
		if(currentExpression == iExpression) {
			expressionLevel++;
		} else {
			currentExpression = iExpression;
			expressionLevel = 0;
		}
		
		bool result = head.GetComponent<BodyPartHead>().SetExpression(iExpression, expressionLevel);
		// The head refused that level, so it steps back to the last one accepted.
		if(!result) {
			expressionLevel--;
		}
		
		if(iResumeOriginalTime > 0) {
			StopCoroutine("SetExpressionBackEnum");
			// Started by name with one argument, so the earlier pending return can be stopped
			// first.
			StartCoroutine("SetExpressionBackEnum", iResumeOriginalTime);
		}
	}
	
	/// <summary>
	/// Dead face while down, otherwise an unforced Normal.
	/// </summary>
	private void SetExpressionBack() {
		if(bossState == BossState.Dead || bossState == BossState.Recovering) {
			SetBossExpression(BossExpression.Dead, true);
		} else {
			SetBossExpression(BossExpression.Normal);
		}
	}
	
	/// <summary>
	/// Takes object because it is started by name with an argument. After the delay it clears
	/// isPlayingAction, ending any action that relies on this timer, then restores the Dead or
	/// Normal face.
	/// </summary>
	private IEnumerator SetExpressionBackEnum(object iDur) {
		yield return new WaitForSeconds((float)iDur);
		
		isPlayingAction = false;
		
		if(bossState == BossState.Dead || bossState == BossState.Recovering) {
			SetBossExpression(BossExpression.Dead, true);
		} else {
			SetBossExpression(BossExpression.Normal);
		}
	}
	
	
	#endregion
	
	#region Actions
	
	/// <summary>
	/// Picks one idle action from a single roll: 30 percent jump left, 30 percent jump right, rarer
	/// dances, waves, flaps and faces, 5 percent a mad comment, and 16 percent (0.84 and up)
	/// nothing. Skipped while an action plays, the boss is down, a drastic effect runs or the scene
	/// is blocked.
	/// </summary>
	public void PlayNextRandomAction() {
		if(isPlayingAction 
		   || bossState == BossState.Dead || bossState == BossState.Recovering 
			|| isBossDrasticEffect
		   || PlayScene.instance.isPlaySceneBlocked)
		   {//cannot be interrupted
			return;
		}
		
		float selectedAction = UnityEngine.Random.value;
		if(selectedAction < 0.3f)
		{// 0.3
			PlayJumpAction(true);
		}
		else if(selectedAction < 0.6f)
		{// 0.3
			PlayJumpAction(false);
		}
		else if(selectedAction < 0.63f)
		{//0.03
			PlayDance1Action();	
		}
		else if(selectedAction < 0.66f)
		{//0.03
			PlayDance2Action();
		}
		else if(selectedAction < 0.69f)
		{//0.03
			PlayDance3Action();
		}
		else if(selectedAction < 0.70f)
		{//0.01
			PlayWaveHandAction(false);
		}
		else if(selectedAction < 0.715f)
		{//0.015
			PlayWaveHandAction(true);
		}
		else if(selectedAction < 0.73f)
		{//0.015
			PlayFlyAction();
		}
		else if(selectedAction < 0.75f)
		{//0.02
			PlayHandFlappingAction(UnityEngine.Random.Range(4, 6));
		}
		else if(selectedAction < 0.76f)
		{//0.01
			PlaySurpriseAction();
		}
		else if(selectedAction < 0.77f)
		{//0.01
			SetBossExpression(BossExpression.Happy, false, 1.5f);
			PlaySound(BossSound.ShortLaugh0);
		}
		else if(selectedAction < 0.78f)
		{//0.01
			PlayWhackedAction();
		}
		else if(selectedAction < 0.79f)
		{//0.01
			PlayFartingAction();
			// Speech bubble
			if(UnityEngine.Random.value < 0.6f)
			{
				SetBossExpressionWithText(BossExpression.Surprised, BossTextID.Fart, 5);
			}
		}
		else if(selectedAction < 0.84f)
		{//0.05
			SayRandomBossTextMadComment();
		}
		
		// Added after any pick; a jump has already set the timer to wait + 2, so the next action
		// comes after wait + 4 seconds.
		actionTimer += 2;
	}
	
	
    /// <summary>
    /// Loosens the joints and shows a dizzy face for the given time, then HypnotisedAction tightens
    /// them; the objective completes even when the boss is down.
    /// </summary>
    public void PlayHypnotisedAction(float iDuration)
	{
		if( !IsBossDead() && !isBossDrasticEffect ){
			
			MakeLimbsLoose(true);
			
			SetBossExpression(BossExpression.Dizzy, true, iDuration);
        
			StartCoroutine(HypnotisedAction(iDuration));
		}
		if( GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective45).objectiveState == ObjectiveState.Showing ){
			GameModel.instance.CompleteObjective(ObjectiveID.Objective45);
		}
	}
	
	public IEnumerator HypnotisedAction(float iDuration)
	{
		
		yield return new WaitForSeconds(iDuration);
		
		MakeLimbsLoose(false);
	}
	
	
	/// <summary>
	/// Only a standing boss with all limbs attached and standing allowed gets the push; per frame
	/// the head gets 800 × frame time, about 13.3 at 60 fps.
	/// </summary>
	public void PlayStandUpAction(float iDelta) {
		if(bossState == BossState.Stand && !limbsSevered && canBossStand) 
		{
				head.rigidbody.AddForce(0, HEAD_STAND_UP_FORCE * iDelta, 0, ForceMode.Acceleration);
				body.rigidbody.AddForce(0, BODY_STAND_UP_FORCE * iDelta, 0, ForceMode.Acceleration);
		}
	}
	
	/// <summary>
	/// Pushes the head by 520 and the body by 280, and waits two extra seconds before the next
	/// random action.
	/// </summary>
	public void PlayWakeUpJumpAction() {
		head.rigidbody.AddForce(0, 520, 0, ForceMode.Acceleration);
		body.rigidbody.AddForce(0, 280, 0, ForceMode.Acceleration);
		
		actionTimer = nextRandomActionWait + 2;
	}
	
	/// <summary>
	/// Random.Range with ints returns 230 to 299; the sideways push of 125, left or right, goes to
	/// the body only.
	/// </summary>
	public void PlayJumpAction(bool iIsLeft) {
		float xForce = 125;
		float upForce = UnityEngine.Random.Range(230, 300);
		
		if(iIsLeft) {
			xForce *= -1;
		}
		
		head.rigidbody.AddForce(0, upForce, 0, ForceMode.Acceleration);
		body.rigidbody.AddForce(xForce, upForce, 0, ForceMode.Acceleration);
		
		actionTimer = nextRandomActionWait + 2;

	}
	
	/// <summary>
	/// Five alternating sideways hops 0.55 s apart; the feet get a third of the body's sideways
	/// push.
	/// </summary>
	public void PlayDance1Action() {
		StartCoroutine(PlayDance1ActionEnum());
		
		actionTimer = nextRandomActionWait + 2.5f;
	}
	
	private IEnumerator PlayDance1ActionEnum() {
		
		float xForce = 125;
		float upForce = 110;
		
		// The sign flips before each push, so the first goes left.
		for(int i = 0; i < 5; i++) {
			xForce *= -1;
			leftFoot.rigidbody.AddForce(xForce / 3f, upForce, 0, ForceMode.Acceleration);
			rightFoot.rigidbody.AddForce(xForce / 3f, upForce, 0, ForceMode.Acceleration);
			body.rigidbody.AddForce(xForce, upForce, 0, ForceMode.Acceleration);
			yield return new WaitForSeconds(0.55f);
		}
	}
	
	/// <summary>
	/// Holds the boss in a bent pose for the duration: limb rotations are set relative to the
	/// body's angle, the hands shift 0.1 back in local z, and all limb rotations are frozen until
	/// the coroutine frees them.
	/// </summary>
	public void PlayBossKickInTheNutsAction(float duration)
	{
		if(IsBossDead() || isBossDrasticEffect)
			return;
		
		
		SetBossExpression(BossExpression.Surprised, true, duration);
				
		leftFoot.gameObject.transform.localRotation = Quaternion.AngleAxis(330 + body.gameObject.transform.localRotation.eulerAngles.z, Vector3.forward);
		leftHand.gameObject.transform.localRotation = Quaternion.AngleAxis(139 + body.gameObject.transform.localRotation.eulerAngles.z, Vector3.forward);
		rightFoot.gameObject.transform.localRotation = Quaternion.AngleAxis(52 + body.gameObject.transform.localRotation.eulerAngles.z, Vector3.forward);
		rightHand.gameObject.transform.localRotation = Quaternion.AngleAxis(231 + body.gameObject.transform.localRotation.eulerAngles.z, Vector3.forward);
		leftHand.gameObject.transform.localPosition = leftHand.gameObject.transform.localPosition + Vector3.back * 0.1f;
		rightHand.gameObject.transform.localPosition = rightHand.gameObject.transform.localPosition + Vector3.back * 0.1f;
		leftFoot.gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		leftHand.gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		rightFoot.gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		rightHand.gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		
		
		StartCoroutine(PlayBossKickInTheNutsActionEnum(duration));
	}
	
	private IEnumerator PlayBossKickInTheNutsActionEnum(float duration)
	{
		
		// After the wait the hands shift 0.1 forward again and only z rotation is freed.
		yield return new WaitForSeconds(duration);
		

		leftHand.gameObject.transform.localPosition = leftHand.gameObject.transform.localPosition + Vector3.back * -0.1f;
		rightHand.gameObject.transform.localPosition = rightHand.gameObject.transform.localPosition + Vector3.back * -0.1f;
		leftFoot.gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		leftHand.gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		rightFoot.gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		rightHand.gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
	}
	
	/// <summary>
	/// Spawns a copy of the item just above the head at z -0.54 and gives it a tiny random sideways
	/// and upward push scaled by its mass.
	/// </summary>
	public void KnockOutOfBoss(GameObject item) {
		
		GameObject newItem = Instantiate(item) as GameObject;
		
		Vector3 itemPos = head.transform.position;
		itemPos.y+=0.18f;
		itemPos.z = -0.54f;
		newItem.transform.position = itemPos;
		
		Vector3 itemForce = new Vector3(UnityEngine.Random.Range(-0.001f, 0.001f), UnityEngine.Random.Range(0.0f, 0.001f),0);
		newItem.rigidbody.AddForce(itemForce * newItem.rigidbody.mass, ForceMode.Acceleration);
	}
	
	/// <summary>
	/// Flaps the hands, then runs a kicking routine; the next random action is held off for wait +
	/// 5 seconds.
	/// </summary>
	public void PlayDance2Action() {
		if(isPlayingAction || bossState == BossState.Dead || bossState == BossState.Recovering) {
			return;
		}
		
		PlayHandFlappingAction(4);
		
		actionTimer = nextRandomActionWait + 5;
		
		isPlayingAction = true;

		StopCoroutine("PlayDance2ActionEnum");
		StartCoroutine("PlayDance2ActionEnum");
	}
	
	/// <summary>
	/// Two rounds of two left kicks and two right kicks 0.4 s apart, about 3.2 s in all.
	/// </summary>
	private IEnumerator PlayDance2ActionEnum() {
		Vector3 forceLeft = new Vector3(-300, 100, 0);
		Vector3 forceRight = new Vector3(300, 100, 0);
		
		float kickInterval = 0.4f;
		float numKicks = 2;
		float expressionDur = kickInterval * 2 * numKicks;
		
		float originalBodyMass = body.rigidbody.mass;
		
		for(int i = 0; i < numKicks; i++) {
			leftFoot.rigidbody.AddRelativeForce(forceLeft, ForceMode.Acceleration);
			yield return new WaitForSeconds(kickInterval);
			leftFoot.rigidbody.AddRelativeForce(forceLeft, ForceMode.Acceleration);
			yield return new WaitForSeconds(kickInterval);
			// Cleared before each flap because PlayHandFlappingAction returns while an action is
			// playing.
			isPlayingAction = false;
			PlayHandFlappingAction(4);
			rightFoot.rigidbody.AddRelativeForce(forceRight, ForceMode.Acceleration);
			yield return new WaitForSeconds(kickInterval);
			rightFoot.rigidbody.AddRelativeForce(forceRight, ForceMode.Acceleration);
			yield return new WaitForSeconds(kickInterval);
		}
		
		body.rigidbody.mass = originalBodyMass;
		
		isPlayingAction = false;
	}
	
	/// <summary>
	/// Taunting kick dance; the next random action is held off for wait + 8 seconds.
	/// </summary>
	public void PlayDance3Action() {
		if(isPlayingAction ||bossState == BossState.Dead || bossState == BossState.Recovering) {
			return;
		}
		
		actionTimer = nextRandomActionWait + 8;
		
		isPlayingAction = true;

		StopCoroutine("PlayDance3ActionEnum");
		StartCoroutine("PlayDance3ActionEnum");
		
	}
	
	/// <summary>
	/// Three rounds of left and right kicks 0.6 s apart with small body lifts, the hands pumping up
	/// from the second round; the body mass is raised to 50 during the dance and both masses
	/// restored afterwards.
	/// </summary>
	private IEnumerator PlayDance3ActionEnum() {
		Vector3 forceLeft = new Vector3(-100, 500, 0);
		Vector3 forceRight = new Vector3(100, 500, 0);
		Vector3 forceUp = new Vector3(0, 20, 0);
		
		float kickInterval = 0.6f;
		float numKicks = 3;
		float expressionDur = kickInterval * 2 * numKicks;
		
		float originalBodyMass = body.rigidbody.mass;
		float originalHeadMass = head.rigidbody.mass;
		
		// The taunt lasts 0.6 × 2 × 3 = 3.6 s and its return timer clears isPlayingAction then,
		// while the kicks run about 7.8 s.
		SetBossExpression(BossExpression.Taunt, true, expressionDur);
		
		if(UnityEngine.Random.value < 0.4f) {
			PlaySound(BossSound.Sputter);
		}
		
		body.rigidbody.mass = 50;
		
		for(int i = 0; i < numKicks; i++) {
			leftFoot.rigidbody.AddRelativeForce(forceLeft, ForceMode.Acceleration);
			yield return new WaitForSeconds(kickInterval);
			leftFoot.rigidbody.AddRelativeForce(forceLeft, ForceMode.Acceleration);
			yield return new WaitForSeconds(kickInterval);
			body.rigidbody.AddForce(forceUp, ForceMode.Acceleration);
			
			if(i >= 1) {
				leftHand.rigidbody.AddRelativeForce(0, 100, 0, ForceMode.Acceleration);
				yield return new WaitForSeconds(kickInterval / 2);
				rightHand.rigidbody.AddRelativeForce(0, 100, 0, ForceMode.Acceleration);
			}
			
			rightFoot.rigidbody.AddRelativeForce(forceRight, ForceMode.Acceleration);
			yield return new WaitForSeconds(kickInterval);
			rightFoot.rigidbody.AddRelativeForce(forceRight, ForceMode.Acceleration);
			yield return new WaitForSeconds(kickInterval);
			body.rigidbody.AddForce(forceUp, ForceMode.Acceleration);
		}
		
		head.rigidbody.mass = originalHeadMass;
		body.rigidbody.mass = originalBodyMass;
		
		isPlayingAction = false;
	}
	
	
	/// <summary>
	/// Alternates angry and normal faces for the given number of chews.
	/// </summary>
	public void PlayChewingAction(int iNumberOfChews) {
		if(isPlayingAction ||bossState == BossState.Dead || bossState == BossState.Recovering) {
			return;
		}
		
		isPlayingAction = true;

		StopCoroutine("PlayChewingActionEnum");
		StartCoroutine("PlayChewingActionEnum", iNumberOfChews);
	}
	
	/// <summary>
	/// Each chew lasts 0.4 s and the eating sound plays on the first two only; the action flag is
	/// released at the end of the second-to-last chew. If the boss dies, the remaining chews pass
	/// without waiting.
	/// </summary>
	private IEnumerator PlayChewingActionEnum(int iNumberOfChews) {
		
		int maxChewSoundCount = 2;
		
		for(int i = 0; i < iNumberOfChews; i++) {
			// if boss is dead then stop Chew animation
			if(!IsBossDead())
			{
			    SetBossExpression(BossExpression.Angry, true);
			
			
			    if(i < maxChewSoundCount) {
				    PlaySound(BossSound.Eating);
			    }
			    yield return new WaitForSeconds(0.1f);
			    SetBossExpression(BossExpression.Normal, true);
			    yield return new WaitForSeconds(0.3f);
			
			    if(i == (iNumberOfChews - 2)) {
				    isPlayingAction = false;
			    }
			}
		}
		
		SetExpressionBack();
	}
	
	
	/// <summary>
	/// Half the time a blinded face for a second, otherwise crying; both say ouch first.
	/// </summary>
	public void PlaySandInEyesAction() {
		if(isPlayingAction ||bossState == BossState.Dead || bossState == BossState.Recovering) {
			return;
		}
		
		
		float ranNum = UnityEngine.Random.value;
		
		if( ranNum < 0.5f ){
			PlayRandomOuch();
			
			isPlayingAction = true;

			StopCoroutine("PlaySandInEyesActionEnum");
			StartCoroutine("PlaySandInEyesActionEnum");
		}
		
		else{
			PlayRandomOuch();
			PlayBossCryAction();
		}
	}
	
	private IEnumerator PlaySandInEyesActionEnum() {
		SetBossExpression(BossExpression.Dead, true);
		
		yield return new WaitForSeconds(1);
		
		SetBossExpression(BossExpression.Normal, true);
		
		isPlayingAction = false;
	}
	
	/// <summary>
	/// Sad face while the hands swing 45 degrees back and forth in 0.5 s moves, ending turned the
	/// first way.
	/// </summary>
	public void PlayGettingBuriedAnimation() {
		StartCoroutine(GettingBuriedAnimation());
		
	}
	
	private IEnumerator GettingBuriedAnimation() {
		SetBossExpression(BossExpression.Sad, true);
		// rotate hands 45
		GHTool.RotateBy(leftHand.gameObject, new Vector3(0,0, -45),0.5f);
		GHTool.RotateBy(rightHand.gameObject, new Vector3(0,0, 45),0.5f);
		
		yield return new WaitForSeconds(0.5f);
		
		GHTool.RotateBy(leftHand.gameObject, new Vector3(0,0, 45),0.5f);
		GHTool.RotateBy(rightHand.gameObject, new Vector3(0,0, -45),0.5f);
		
		yield return new WaitForSeconds(0.5f);
		
		GHTool.RotateBy(leftHand.gameObject, new Vector3(0,0, -45),0.5f);
		GHTool.RotateBy(rightHand.gameObject, new Vector3(0,0, 45),0.5f);
	}
	
	
	
	/// <summary>
	/// Puke face for 2 seconds with its sound and a particle effect on the head at local (0, -0.21,
	/// -0.1).
	/// </summary>
	public void PlayPukingAction() {
		if(isPlayingAction ||bossState == BossState.Dead || bossState == BossState.Recovering) {
			return;
		}
		
		actionTimer = nextRandomActionWait;
		
		isPlayingAction = true;
		
		if(psPukePrefab != null) {
			Vector3 pukePos = Vector3.zero;
			
			pukePos.y -= 0.21f;
			pukePos.z -= 0.1f;
			
			
			GameObject pukePS = Instantiate(psPukePrefab, pukePos, Quaternion.identity) as GameObject;
			pukePS.transform.parent = head.transform;
			pukePS.transform.localPosition = pukePos;
		}
		
		SetBossExpression(BossExpression.Puke, true, 2f);
		
		PlaySound(BossSound.Puke);
	}
	
	/// <summary>
	/// Dizzy face and sound for 2.8 s with a particle effect that follows the head.
	/// </summary>
	public void PlayDizzyAction() {
		
		if(isPlayingAction ||bossState == BossState.Dead || bossState == BossState.Recovering) {
			return;
		}
		
		isPlayingAction = true;
		
		if(psDizzyPrefab != null) {
			Vector3 dizzyPos = head.transform.position;
			
			dizzyPos.y += 0.50f;
			dizzyPos.z -= 0.5f;
			
			
			GameObject dizzyPS = Instantiate(psDizzyPrefab, dizzyPos, Quaternion.identity) as GameObject;
			FollowTransformScript dizzyScript = dizzyPS.GetComponent<FollowTransformScript>();
			
			dizzyScript.SetFollowTransform(head.transform);
		}
		
		SetBossExpressionWithSound(BossExpression.Dizzy, BossSound.Dizzy, 2.8f);

	}
	
	
	/// <summary>
	/// Random.Range(0, 2) returns 0 or 1, choosing one of two fart sounds and faces, each for 1.5
	/// s.
	/// </summary>
	public void PlayFartingAction() {
		if(isPlayingAction ||bossState == BossState.Dead || bossState == BossState.Recovering) {
			return;
		}
		
		isPlayingAction = true;
		
		int fartType = UnityEngine.Random.Range(0,2);
		if(fartType == 1){
			SetBossExpression(BossExpression.Taunt, true, 1.5f);
			PlaySound(BossSound.Fart1);
		}
		else{
			SetBossExpression(BossExpression.Surprised, true, 1.5f);
			PlaySound(BossSound.Fart2);
		}
	}	
	
	/// <summary>
	/// No guard, so it shows even while dead or busy; the 0.3 s return timer clears isPlayingAction
	/// soon after.
	/// </summary>
	public void PlayNeedCashAction() {
		
		SetBossExpressionWithTextAndSound(BossExpression.Laugh, BossTextID.NeedMoreCash, BossSound.ShortLaugh1, 0.3f);
	}
	
	/// <summary>
	/// Angry face with a random ouch for 0.5 s, ignoring the ouch cooldown.
	/// </summary>
	public void PlayOuchAction() {
		if(isPlayingAction ||bossState == BossState.Dead || bossState == BossState.Recovering) {
			return;
		}
		
		isPlayingAction = true;
		
		// Audio
		BossSound iBossSound;
		
		float selectedSound = UnityEngine.Random.value;
		if(selectedSound < 0.3f){
			iBossSound = BossSound.Ouch0;
		}
		else if(selectedSound < 0.6f){
			iBossSound = BossSound.Ouch1;
		}
		else if(selectedSound < 0.9f){
			iBossSound = BossSound.Ouch2;
		}
		else{
			iBossSound = BossSound.Ouch3;
		}
		
		SetBossExpressionWithSound(BossExpression.Angry, iBossSound, 0.5f);
	}
	
	/// <summary>
	/// Laugh face and sound for 0.5 s; the return timer clears isPlayingAction.
	/// </summary>
	public void PlayLaughShort0Action() {
		if(isPlayingAction ||bossState == BossState.Dead || bossState == BossState.Recovering) {
			return;
		}
		
		isPlayingAction = true;
		
		// Audio
		SetBossExpressionWithSound(BossExpression.Laugh, BossSound.ShortLaugh0, 0.5f);
	}
	
	public void PlayLaughShort1Action() {
		if(isPlayingAction ||bossState == BossState.Dead || bossState == BossState.Recovering) {
			return;
		}
		
		isPlayingAction = true;
		
		// Audio
		SetBossExpressionWithSound(BossExpression.Laugh, BossSound.ShortLaugh1, 0.5f);
	}
	
	public void PlayLaughLongAction() {
		if(isPlayingAction ||bossState == BossState.Dead || bossState == BossState.Recovering) {
			return;
		}
		
		isPlayingAction = true;
		
		// Audio
		SetBossExpressionWithSound(BossExpression.Laugh, BossSound.LongLaugh, 1f);
	}
	
	/// <summary>
	/// The revive sound always plays; the spawn effect above the body is added only when the boss
	/// is up and idle.
	/// </summary>
	public void PlayReviveAction() {
		GHTool.PlaySound(Sound.soundRevive1, GameModel.bossVoiceVolume);
		
		if(isPlayingAction ||bossState == BossState.Dead || bossState == BossState.Recovering) {
			return;
		}
		
		actionTimer = nextRandomActionWait;
		
		if(psSpawnPrefab != null) {
			Vector3 spawnPos = body.transform.position;
			
			spawnPos.y += 0.3f;
			spawnPos.z -= 0.5f;
			
			
			GameObject spawnPS = Instantiate(psSpawnPrefab, spawnPos, Quaternion.identity) as GameObject;
			
			FollowTransformScript spawnScript = spawnPS.GetComponent<FollowTransformScript>();
			if(spawnScript != null) {
				spawnScript.SetFollowTransform(body.transform);
			}
		}
		
	}
	
	public void PlaySurpriseAction() {
		if(isPlayingAction ||bossState == BossState.Dead || bossState == BossState.Recovering) {
			return;
		}
		
		isPlayingAction = true;
		
		// Audio
		SetBossExpressionWithSound(BossExpression.Surprised, BossSound.Ah, 0.9f);
	}
	
	/// <summary>
	/// Lowers each head channel that is above the target by 0.1 per call, so a channel can end up
	/// to 0.1 below the target.
	/// </summary>
	public void PlayColorChangeAction(Color iColor) {
		Color theColor = iColor;
		float colorChange = 0.1f;
		Color newColor = head.GetComponent<tk2dBaseSprite>().color;
		
		if(newColor.r > theColor.r) {
			newColor.r -= colorChange;
		}
		
		if(newColor.b > theColor.b) {
			newColor.b -= colorChange;
		}
		
		if(newColor.g > theColor.g) {
			newColor.g -= colorChange;
		}
		
		if(newColor.a > theColor.a) {
			newColor.a -= colorChange;
		}
		
		GHTool.SetNewColor(head.GetComponent<tk2dBaseSprite>(), newColor);
		
	}
	
	/// <summary>
	/// Pushes head and body with the given force in their own local frames and marks the boss
	/// hopping until HoppingLanded.
	/// </summary>
	public void PlayHopAction(Vector3 iHopForce) {
		if(isPlayingAction ||bossState == BossState.Dead || bossState == BossState.Recovering) {
			return;
		}
		
		actionTimer = nextRandomActionWait;
		
		isPlayingAction = true;
		isHopping = true;
		
		
		
		head.rigidbody.AddRelativeForce(iHopForce, ForceMode.Acceleration);
		body.rigidbody.AddRelativeForce(iHopForce, ForceMode.Acceleration);
	}
	
	
	/// <summary>
	/// Set by other code to learn which part landed.
	/// </summary>
	public delegate void HoppingLandedDelegate(BodyPart iBodyPart);
	public HoppingLandedDelegate hoppingLandedDelegate;
	
	/// <summary>
	/// Ends the hop and the action, then passes the landing part to hoppingLandedDelegate.
	/// </summary>
	public void HoppingLanded(BodyPart iBodyPart) {
		isHopping = false;
		isPlayingAction = false;
		
		if(hoppingLandedDelegate != null) {
			hoppingLandedDelegate(iBodyPart);
		}
	}
	
	
	/// <summary>
	/// During the finisher the usual guards are skipped, so jerks can start while another action
	/// plays.
	/// </summary>
	public void PlayFruitNinjaAction() {
		if(!isFruitNinjaKill)
		{
			if(isPlayingAction ||bossState == BossState.Dead || bossState == BossState.Recovering  || isBossDrasticEffect) {
				return;
			}
		}
		actionTimer = nextRandomActionWait;
		
		isPlayingAction = true;
		
		StopCoroutine("PlayFruitNinjaActionEnum");
		StartCoroutine("PlayFruitNinjaActionEnum");
	}
	
	public void PlayTwitchingAction() {
		if(!isFruitNinjaKill)
		{
			if(isPlayingAction ||bossState == BossState.Dead || bossState == BossState.Recovering || isBossDrasticEffect) {
				return;
			}
		}
		actionTimer = nextRandomActionWait;
		
		isPlayingAction = true;

		StopCoroutine("PlayTwitchingActionEnum");
		StartCoroutine("PlayTwitchingActionEnum");
	}
	
	
	
	/// <summary>
	/// Twelve up-and-down jerks 0.05 s apart, 1.2 s in all, with a forced Rage face and ouch 40
	/// percent of the time.
	/// </summary>
	private IEnumerator PlayFruitNinjaActionEnum() 
	{	
		Vector3 flapForceUp = new Vector3(30, 90, 0);
		Vector3 flapForceDown = new Vector3(-30, -110, 0);
		
		float twitchDur = 0.05f;
		float numTwitches = 12;

		float originalFootMass = leftFoot.rigidbody.mass;
		
		float randNum = UnityEngine.Random.value;
		BossSound randomSound;
		if(randNum < 0.3f){
			randomSound = BossSound.Ouch0;
		}
		else if(randNum < 0.6f){
			randomSound = BossSound.Ouch1;
		}
		else if(randNum < 0.9f){
			randomSound = BossSound.Ouch2;
		}
		else{
			randomSound = BossSound.Ouch3;
		}
		
		
		if(UnityEngine.Random.value > 0.6f){
		    SetBossExpressionWithSound(BossExpression.Rage, randomSound, 0.5f, true);
		}
		for(int i = 0; i < numTwitches; i++) {
			head.rigidbody.AddRelativeForce(flapForceUp, ForceMode.Acceleration);
			body.rigidbody.AddRelativeForce(flapForceUp, ForceMode.Acceleration);
			leftHand.rigidbody.AddRelativeForce(flapForceDown, ForceMode.Acceleration);
			rightHand.rigidbody.AddRelativeForce(flapForceDown, ForceMode.Acceleration);
			yield return new WaitForSeconds(twitchDur);
			
			head.rigidbody.AddRelativeForce(flapForceDown, ForceMode.Acceleration);
			body.rigidbody.AddRelativeForce(flapForceDown, ForceMode.Acceleration);
			leftHand.rigidbody.AddRelativeForce(flapForceUp, ForceMode.Acceleration);
			rightHand.rigidbody.AddRelativeForce(flapForceUp, ForceMode.Acceleration);
			yield return new WaitForSeconds(twitchDur);
		}
		
		
		leftFoot.rigidbody.mass = originalFootMass;
		rightFoot.rigidbody.mass = originalFootMass;
		
		isPlayingAction = false;
	}
	
	/// <summary>
	/// Same jerks as the fruit-ninja version, with a 1.2 s dizzy face.
	/// </summary>
	private IEnumerator PlayTwitchingActionEnum()
	{	
		
		
		Vector3 flapForceUp = new Vector3(30,90,0);
		Vector3 flapForceDown = new Vector3(-30,-110,0);
		
		float twitchDur = 0.05f;
		float numTwitches = 12;
		float expressionDur = twitchDur * 2 * numTwitches;
		
		float originalFootMass = leftFoot.rigidbody.mass;
		
		SetBossExpression(BossExpression.Dizzy, true, expressionDur);
		
		for(int i = 0; i < numTwitches; i++) {
			head.rigidbody.AddRelativeForce(flapForceUp, ForceMode.Acceleration);
			body.rigidbody.AddRelativeForce(flapForceUp, ForceMode.Acceleration);
			leftHand.rigidbody.AddRelativeForce(flapForceDown, ForceMode.Acceleration);
			rightHand.rigidbody.AddRelativeForce(flapForceDown, ForceMode.Acceleration);
			yield return new WaitForSeconds(twitchDur);
			
			head.rigidbody.AddRelativeForce(flapForceDown, ForceMode.Acceleration);
			body.rigidbody.AddRelativeForce(flapForceDown, ForceMode.Acceleration);
			leftHand.rigidbody.AddRelativeForce(flapForceUp, ForceMode.Acceleration);
			rightHand.rigidbody.AddRelativeForce(flapForceUp, ForceMode.Acceleration);
			yield return new WaitForSeconds(twitchDur);
		}
		
		
		leftFoot.rigidbody.mass = originalFootMass;
		rightFoot.rigidbody.mass = originalFootMass;
		
		isPlayingAction = false;
	}
	
	
	public void StopElectrifiedAction(){
		stillElectrifying = false;
	}
	
	/// <summary>
	/// Shakes the boss with blinking electric overlays; with iPlayUntilStopped it runs until
	/// StopElectrifiedAction.
	/// </summary>
	public void PlayElectrifiedAction(bool iPlayUntilStopped)
	{
		if(isPlayingAction ||bossState == BossState.Dead || bossState == BossState.Recovering) {
			return;
		}
		
		if(iPlayUntilStopped){
			stillElectrifying = true;
		}
		
		actionTimer = nextRandomActionWait;
		
		isPlayingAction = true;
		
		StopCoroutine("PlayElectrifiedActionEnum");
		StartCoroutine("PlayElectrifiedActionEnum");
	}
	
	private IEnumerator PlayElectrifiedActionEnum()
	{	
		// The left hand and foot reuse the right-side prefabs and are mirrored below.
		tk2dSprite headElectrified = (Instantiate(bossElectrifiedHeadPrefab) as GameObject).GetComponent<tk2dSprite>();
		tk2dSprite bodyElectrified = (Instantiate(bossElectrifiedBodyPrefab) as GameObject).GetComponent<tk2dSprite>();
		tk2dSprite leftHandElectrified = (Instantiate(bossElectrifiedRightHandPrefab) as GameObject).GetComponent<tk2dSprite>();
		tk2dSprite rightHandElectrified = (Instantiate(bossElectrifiedRightHandPrefab) as GameObject).GetComponent<tk2dSprite>();
		tk2dSprite leftFootElectrified = (Instantiate(bossElectrifiedRightFootPrefab) as GameObject).GetComponent<tk2dSprite>();
		tk2dSprite rightFootElectrified = (Instantiate(bossElectrifiedRightFootPrefab) as GameObject).GetComponent<tk2dSprite>();
		
		tk2dSprite[] allElectrifiedSprite = new tk2dSprite[6];
		allElectrifiedSprite[0] = headElectrified;
		allElectrifiedSprite[1] = bodyElectrified;
		allElectrifiedSprite[2] = leftHandElectrified;
		allElectrifiedSprite[3] = rightHandElectrified;
		allElectrifiedSprite[4] = leftFootElectrified;
		allElectrifiedSprite[5] = rightFootElectrified;
		
		headElectrified.transform.parent = head.transform;
		bodyElectrified.transform.parent = body.transform;
		leftHandElectrified.transform.parent = leftHand.transform;
		rightHandElectrified.transform.parent = rightHand.transform;
		leftFootElectrified.transform.parent = leftFoot.transform;
		rightFootElectrified.transform.parent = rightFoot.transform;
		
		
		for(int i =0; i < allElectrifiedSprite.Length; i++){
			tk2dSprite onePart = allElectrifiedSprite[i];
			// Local z is chosen so that, with an unscaled parent, the overlay sits at world z
			// -0.54.
			onePart.transform.localPosition = new Vector3(0, 0, -0.54f-onePart.transform.parent.position.z);
			if(onePart==leftHandElectrified || onePart==leftFootElectrified){
				onePart.transform.localScale = new Vector3(-1,1,1);
			}
			onePart.transform.localRotation = Quaternion.identity;
		}
		
		StartCoroutine(BlinkElectrifiedPartsEnum(allElectrifiedSprite));
		
		Vector3 flapForceUp = new Vector3(30,90,0);
		Vector3 flapForceDown = new Vector3(-30,-110,0);
		
		float twitchDur = 0.07f;
		float numTwitches = 12;
		float expressionDur = twitchDur * 2 * numTwitches;
		
		float originalFootMass = leftFoot.rigidbody.mass;
		
		SetBossExpression(BossExpression.Dizzy, true, expressionDur);
		
		int twitchIndex = 0;
		// At least 12 jerks of 0.14 s, about 1.7 s, and more while stillElectrifying is true.
		while(twitchIndex < numTwitches || stillElectrifying) {
			head.rigidbody.AddRelativeForce(flapForceUp, ForceMode.Acceleration);
			body.rigidbody.AddRelativeForce(flapForceUp, ForceMode.Acceleration);
			leftHand.rigidbody.AddRelativeForce(flapForceDown, ForceMode.Acceleration);
			rightHand.rigidbody.AddRelativeForce(flapForceDown, ForceMode.Acceleration);
			yield return new WaitForSeconds(twitchDur);
			
			head.rigidbody.AddRelativeForce(flapForceDown, ForceMode.Acceleration);
			body.rigidbody.AddRelativeForce(flapForceDown, ForceMode.Acceleration);
			leftHand.rigidbody.AddRelativeForce(flapForceUp, ForceMode.Acceleration);
			rightHand.rigidbody.AddRelativeForce(flapForceUp, ForceMode.Acceleration);
			yield return new WaitForSeconds(twitchDur);
			twitchIndex++;
		}
		
		
		leftFoot.rigidbody.mass = originalFootMass;
		rightFoot.rigidbody.mass = originalFootMass;
		
		isPlayingAction = false;
	}
	
	/// <summary>
	/// Blinks the overlays between alpha 1 and 0.1 every 0.23 s, at least 8 times and for as long
	/// as stillElectrifying stays true, then destroys them.
	/// </summary>
	private IEnumerator BlinkElectrifiedPartsEnum(tk2dSprite[] iAllElectrifiedSprite)
	{
		int numBlinks = 8;
		
		float stayIn = 0.14f;
		float stayOut = 0.09f;
		int i = 0;
		while(i < numBlinks || stillElectrifying){
			yield return new WaitForSeconds(stayIn);
			
			for(int j = 0; j < iAllElectrifiedSprite.Length; j++){
				iAllElectrifiedSprite[j].color = new Color(1,1,1, 0.1f);
			}
			
			yield return new WaitForSeconds(stayOut);
			
			for(int j = 0; j < iAllElectrifiedSprite.Length; j++){
				iAllElectrifiedSprite[j].color = new Color(1,1,1, 1f);
			}
			i++;
		}
		
		for(int j = 0; j < iAllElectrifiedSprite.Length; j++){
			Destroy(iAllElectrifiedSprite[j].gameObject);
		}
		
	}
	
	/// <summary>
	/// Raises one hand in three waves with a laugh; the guard lets it run only while
	/// isBossDrasticEffect is set.
	/// </summary>
	public void PlayWaveHandAction(bool iIsLeftHand) {
		if(isPlayingAction || bossState == BossState.Dead || bossState == BossState.Recovering || !isBossDrasticEffect) {
			return;
		}
		
		actionTimer = nextRandomActionWait;
		
		isPlayingAction = true;

		StopCoroutine("PlayWaveHandActionEnum");
		StartCoroutine("PlayWaveHandActionEnum", iIsLeftHand);
	}
	
	
	/// <summary>
	/// Foot mass is raised to 100 during the wave and the hand floats without gravity or collider,
	/// then all are restored.
	/// </summary>
	private IEnumerator PlayWaveHandActionEnum(bool iIsLeftHand) {
		Vector3 flapForceUp = new Vector3(0, 100, 0);
		Vector3 flapForceDown = new Vector3(0, -100, 0);
		
		float waveDur = 0.18f;
		float numWaves = 3;
		float expressionDur = waveDur * 2 * numWaves;
		
		float originalFootMass = leftFoot.rigidbody.mass;
		
		SetBossExpressionWithSound(BossExpression.Laugh, BossSound.ShortLaugh0, expressionDur);
		
		BodyPart handBodyPart = rightHand;
		if(iIsLeftHand) {
			handBodyPart = leftHand;
		}
		
		handBodyPart.rigidbody.useGravity = false;
		handBodyPart.collider.enabled = false;
		
		leftFoot.rigidbody.mass = 100;
		rightFoot.rigidbody.mass = 100;
		
		for(int i = 0; i < numWaves; i++) {
			handBodyPart.rigidbody.AddRelativeForce(flapForceUp, ForceMode.Acceleration);
			yield return new WaitForSeconds(waveDur);
			
			handBodyPart.rigidbody.AddRelativeForce(flapForceDown, ForceMode.Acceleration);
			yield return new WaitForSeconds(waveDur);
		}
		
		handBodyPart.rigidbody.useGravity = true;
		handBodyPart.collider.enabled = true;
		
		leftFoot.rigidbody.mass = originalFootMass;
		rightFoot.rigidbody.mass = originalFootMass;
		
		isPlayingAction = false;
	}	
	
	public void PlayHandFlappingAction() {
		PlayHandFlappingAction(5);
	}
	
	/// <summary>
	/// Flaps both hands with a laugh; like the wave it runs only while isBossDrasticEffect is set.
	/// </summary>
	public void PlayHandFlappingAction(int iNumberFlaps) {
		if(isPlayingAction || bossState == BossState.Dead || bossState == BossState.Recovering || !isBossDrasticEffect) {
			return;
		}
		
		actionTimer = nextRandomActionWait;
		
		isPlayingAction = true;

		StopCoroutine("PlayHandFlappingActionEnum");
		StartCoroutine("PlayHandFlappingActionEnum", iNumberFlaps);
	}
	
	public void PlayStopHandFlappingAction() {
		
		StopCoroutine("PlayHandFlappingActionEnum");
		
	}

	/// <summary>
	/// Each flap takes 0.36 s, so 5 flaps give a 1.8 s laugh; zero or negative counts flap nothing
	/// and laugh for 2 s.
	/// </summary>
	private IEnumerator PlayHandFlappingActionEnum(int iNumberFlaps) {
		Vector3 flapForceUp = new Vector3(0, 100, 0);
		Vector3 flapForceDown = new Vector3(0, -100, 0);
		
		float flapDur = 0.18f;
		float numFlaps = iNumberFlaps;
		float expressionDur = flapDur * 2 * numFlaps;
		
		if(iNumberFlaps <= 0) {
			numFlaps = 0;
			expressionDur = 2;
		}
		
		SetBossExpressionWithSound(BossExpression.Laugh, BossSound.ShortLaugh0, expressionDur);
		
		leftHand.rigidbody.useGravity = false;
		rightHand.rigidbody.useGravity = false;
		leftHand.collider.enabled = false;
		rightHand.collider.enabled = false;
		
		for(int i = 0; i < numFlaps; i++) {
			leftHand.rigidbody.AddRelativeForce(flapForceUp, ForceMode.Acceleration);
			rightHand.rigidbody.AddRelativeForce(flapForceUp, ForceMode.Acceleration);
			yield return new WaitForSeconds(flapDur);
			
			leftHand.rigidbody.AddRelativeForce(flapForceDown, ForceMode.Acceleration);
			rightHand.rigidbody.AddRelativeForce(flapForceDown, ForceMode.Acceleration);
			yield return new WaitForSeconds(flapDur);
		}
		
		leftHand.rigidbody.useGravity = true;
		rightHand.rigidbody.useGravity = true;
		leftHand.collider.enabled = true;
		rightHand.collider.enabled = true;
		
		isPlayingAction = false;
	}
	
	/// <summary>
	/// Flaps both hands ten times with a long laugh; runs only while isBossDrasticEffect is set.
	/// </summary>
	public void PlayFlyAction() {
		if(isPlayingAction || bossState == BossState.Dead || bossState == BossState.Recovering || !isBossDrasticEffect) {

			return;
		}
		
		actionTimer = nextRandomActionWait;
		
		isPlayingAction = true;

		StopCoroutine("PlayFlyActionEnum");
		StartCoroutine("PlayFlyActionEnum");
	}
	
	public void PlayStopFlyAction() {
		
		StopCoroutine("PlayFlyActionEnum");
		
	}
	
	/// <summary>
	/// Up pushes are twice the down pushes, and ten flaps of 0.2 s last 2 s; only the left hand's
	/// collider is switched off.
	/// </summary>
	private IEnumerator PlayFlyActionEnum() {
		Vector3 flapForceUp = new Vector3(0, 200, 0);
		Vector3 flapForceDown = new Vector3(0, -100, 0);
		
		float flapDur = 0.1f;
		float numFlaps = 10;
		float expressionDur = flapDur * 2 * numFlaps;
		
		SetBossExpressionWithSound(BossExpression.Puke, BossSound.LongLaugh, expressionDur);
		
		leftHand.rigidbody.useGravity = false;
		rightHand.rigidbody.useGravity = false;
		leftHand.collider.enabled = false;
		
		for(int i = 0; i < numFlaps; i++) {
			leftHand.rigidbody.AddRelativeForce(flapForceUp, ForceMode.Acceleration);
			rightHand.rigidbody.AddRelativeForce(flapForceUp, ForceMode.Acceleration);
			yield return new WaitForSeconds(flapDur);
			
			leftHand.rigidbody.AddRelativeForce(flapForceDown, ForceMode.Acceleration);
			rightHand.rigidbody.AddRelativeForce(flapForceDown, ForceMode.Acceleration);
			yield return new WaitForSeconds(flapDur);
		}
		
		leftHand.rigidbody.useGravity = true;
		rightHand.rigidbody.useGravity = true;
		leftHand.collider.enabled = true;
		
		isPlayingAction = false;
	}
	
	#endregion Action
	
	#region fat Boss
	/// <summary>
	/// Inflates the body until it bursts: sad face, body resizing paused, then
	/// FatFoodExplosionHelper kills and hides the boss.
	/// </summary>
	public void PlayFatFoodExplosionAction(){
		if(isPlayingAction ||bossState == BossState.Dead || bossState == BossState.Recovering) {
			return;
		}
		
		actionTimer = 2f;
		
		isPlayingAction = true;
		
		SetBossExpression(BossExpression.Sad, true, 2f);
		
		canChangeBodySize = false;
		
		StopCoroutine("FatFoodExplosionHelper");
		StartCoroutine("FatFoodExplosionHelper");
	}
	
	/// <summary>
	/// The body scales to 2.8 over 2 s; just before that ends an explosion effect is put on the
	/// body, the fat counters reset to 1, and the boss is killed and hidden.
	/// </summary>
	protected IEnumerator FatFoodExplosionHelper()
	{
		GHTool.ScaleTo(body.gameObject, Vector3.one * 2.8f, 2f);
		
		yield return new WaitForSeconds(1.95f);
		
		if(psFatFoodExplodePrefab != null) {
			Vector3 dizzyPos = Vector3.zero;
			
			dizzyPos.z -= 0.1f;
			
			
			GameObject explodePS = Instantiate(psFatFoodExplodePrefab, dizzyPos, Quaternion.identity) as GameObject;
			explodePS.transform.parent = body.transform;
			explodePS.transform.localPosition = dizzyPos;
		}

		canChangeBodySize = true;
		FatHitCount = 1;
		currentFatHitCount = 1;
		fatHitCountBeyondMax = 1;
		
		
		KillBoss();
		
		PlayHideBossAndCreateGutsAction();
		
	}
	
	public void PlayHideBossAndCreateGutsAction(){
		StartCoroutine(HideBossHelper(3f));
	}
	
	/// <summary>
	/// Fades every sprite out almost at once, spawns guts in rated-R mode and hides a custom face
	/// object, then after hideTime shows it again and fades the sprites back in.
	/// </summary>
	protected IEnumerator HideBossHelper(float hideTime)
	{
		tk2dSprite[] sprites = GetComponentsInChildren<tk2dSprite>();
		foreach(tk2dSprite sprite in sprites){
			GHTool.FadeTo (sprite.gameObject, 0, 0.02f);
		}
		if(bossGutsPrefab != null && GameModel.IsRatedR()){
			Instantiate(bossGutsPrefab, body.gameObject.transform.position, Quaternion.AngleAxis(UnityEngine.Random.value*360, Vector3.forward));
		}
		
		GameObject CustomFaceGO = GameObject.Find("CustomFace");
		if(bossID == BossID.BossCustom && CustomFaceGO != null)
		{CustomFaceGO.SetActive(false);}
		
		yield return new WaitForSeconds(hideTime);
		
		if(bossID == BossID.BossCustom && CustomFaceGO != null)
		{CustomFaceGO.SetActive(true);}
		
		// Sprites are fetched again so ones added during the wait fade in too.
		sprites = GetComponentsInChildren<tk2dSprite>();
		foreach(tk2dSprite sprite in sprites){
			GHTool.FadeTo (sprite.gameObject, 1, 0.1f);
		}
	}
	
	/// <summary>
	/// Crying: puke face for 2 s with tears on the head; completes Objective44 when showing.
	/// </summary>
	public void PlayBossCryAction(){
		if(isPlayingAction ||bossState == BossState.Dead || bossState == BossState.Recovering) {
			return;
		}
		
		actionTimer = 2;
		
		isPlayingAction = true;
		
		SetBossExpression(BossExpression.Puke, true, 2);
		
		if(psTearsPrefab != null){
			GameObject tearsPS = Instantiate(psTearsPrefab, head.transform.position + Vector3.back * 0.01f, head.transform.rotation) as GameObject;
			tearsPS.transform.parent = head.transform;
		}

		if(GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective44).objectiveState == ObjectiveState.Showing){
			GameModel.instance.CompleteObjective(ObjectiveID.Objective44);
		}
		
	}
	
	/// <summary>
	/// Tints the boss green until its next death, enlarges the hands to 1.7 and optionally puts a
	/// prefab on the head; the helper undoes the hands and removes the prefab once the boss is
	/// down.
	/// </summary>
	public void PlayBossTurnsIntoMonsterAction(GameObject prefabToAttachToHead)
	{

		changeEntireBossColour(new Color(0.395f, 0.68f, 0.47f, 1), 0.1f, true);
		
		GameObject attachedToHeadObject = null;	// save reference to stop coroutine
		
		if(prefabToAttachToHead != null)
		{

			// Placed at the head at z +0.01 with the boss's scale before parenting.
			attachedToHeadObject = Instantiate(prefabToAttachToHead, 
			                                   head.gameObject.transform.position + Vector3.forward*0.01f, 
			                                   head.gameObject.transform.rotation) as GameObject;
			attachedToHeadObject.transform.localScale = transform.localScale;
			attachedToHeadObject.transform.parent = head.gameObject.transform;
			
		}
		
		leftHand.gameObject.transform.localScale = Vector3.one * 1.7f;
		rightHand.gameObject.transform.localScale = Vector3.one * 1.7f;
		StartCoroutine(PlayBossTurnsIntoMonsterActionHelper(attachedToHeadObject));
	}
	
	/// <summary>
	/// Polls every 0.3 s until the boss is dead or recovering, then shrinks the hands back over 1
	/// s.
	/// </summary>
	protected IEnumerator PlayBossTurnsIntoMonsterActionHelper(GameObject attachedToHeadObject)
	{
		//wait for boss to die
		while(bossState != BossState.Dead && bossState != BossState.Recovering){
			yield return new WaitForSeconds(0.3f);
		}
		GHTool.ScaleTo(leftHand.gameObject, Vector3.one, 1f);
		GHTool.ScaleTo(rightHand.gameObject, Vector3.one, 1f);
		
		Destroy(attachedToHeadObject);
		
	}
	
	/// <summary>
	/// Short forced faces that ignore isPlayingAction but not death or drastic effects.
	/// </summary>
	public void PlayDazzledAction(){
		if(IsBossDead() || isBossDrasticEffect)
			return;
			
		SetBossExpression(BossExpression.Dazzled, true, 2f);
		PlaySound(BossSound.ShortLaugh0);
	}
	
	public void PlayHmmAction(){
		if(IsBossDead() || isBossDrasticEffect)
			return;
			
		SetBossExpression(BossExpression.Hmm, true, 1f);
	}
	
	/// <summary>
	/// Restarts the twitching coroutine directly, so the twitch guards are bypassed.
	/// </summary>
	public void PlayPossessedAction(){
		if(IsBossDead() || isBossDrasticEffect)
			return;
		
		StopCoroutine("PlayTwitchingActionEnum");
		StartCoroutine("PlayTwitchingActionEnum");
		
		SetBossExpression(BossExpression.Possessed, true, 2f);
		if(UnityEngine.Random.value < 0.5f){
			PlaySound(BossSound.Possessed);
		} else {
			PlaySound(BossSound.Whacked);
		}
	}
	
	public void PlayDumbAction(){
		if(IsBossDead() || isBossDrasticEffect)
			return;
		SetBossExpression(BossExpression.DumbDumb, true, 1.2f);
		PlaySound(BossSound.Sputter);
	}
	
	public void PlayWhackedAction(){
		if(IsBossDead() || isBossDrasticEffect)
			return;
		SetBossExpression(BossExpression.Ehehe, true, 1.2f);
		PlaySound(BossSound.Whacked);
	}
	
	/// <summary>
	/// Pink tint and puke face for 2 s with tears and the hands pinned in a raised pose; it has no
	/// isPlayingAction guard, and the tint goes to the current boss from PlayScene.
	/// </summary>
	public void PlaySoundAttackAction(){
		if(bossState == BossState.Dead || bossState == BossState.Recovering) {
			return;
		}
		
		
		
		actionTimer = 2f;
		
		isPlayingAction = true;
		
		Color pinkColour = new Color(1,0.5f,0.5f,1);
		PlayScene.instance.GetBoss().changeEntireBossColour(pinkColour, 0.5f, true);
		
		SetBossExpression(BossExpression.Puke, true, actionTimer);
		
		
		if(psTearsPrefab != null){
			GameObject tearsPS = Instantiate(psTearsPrefab, head.transform.position + Vector3.back * 0.01f, head.transform.rotation) as GameObject;
			tearsPS.transform.parent = head.transform;
		}
		
		if(!areLimbsFrozen){
			areLimbsFrozen = true;
			leftHand.gameObject.transform.localRotation = Quaternion.AngleAxis(300 + body.gameObject.transform.localRotation.eulerAngles.z, Vector3.forward);
			rightHand.gameObject.transform.localRotation = Quaternion.AngleAxis(60 + body.gameObject.transform.localRotation.eulerAngles.z, Vector3.forward);
			leftHand.gameObject.transform.localPosition = leftHand.gameObject.transform.localPosition + Vector3.back * 0.1f;
			rightHand.gameObject.transform.localPosition = rightHand.gameObject.transform.localPosition + Vector3.back * 0.1f;
			leftHand.gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
			rightHand.gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		}
		
		
		StopCoroutine("PlaySoundAttackActionEnum");
		StartCoroutine("PlaySoundAttackActionEnum", actionTimer);
	}
	
	/// <summary>
	/// Fades the current boss back to white over 3 s and frees the hands.
	/// </summary>
	private IEnumerator PlaySoundAttackActionEnum(float duration)
	{
		yield return new WaitForSeconds(duration);
		
		PlayScene.instance.GetBoss().changeEntireBossColour(Vector4.one, 3f, true);

		leftHand.gameObject.transform.localPosition = leftHand.gameObject.transform.localPosition + Vector3.back * -0.1f;
		rightHand.gameObject.transform.localPosition = rightHand.gameObject.transform.localPosition + Vector3.back * -0.1f;
		leftHand.gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		rightHand.gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;

		areLimbsFrozen = false;
	}
	
	public void HeadExplode(){
			
		if(IsBossDead()){
			return;
		}

		StartCoroutine(HeadExplodeEnum());
	}
	
	/// <summary>
	/// The head swells to 1.5 over 2 s and pops with an effect; its sprites fade out and its scale
	/// resets, and after 2 s they fade back in.
	/// </summary>
	public IEnumerator HeadExplodeEnum(){

			GHTool.ScaleTo(head.gameObject, Vector3.one * 1.5f, 2f);
			
			yield return new WaitForSeconds(1.95f);
			
			if(psExplodePrefab != null) {
				Vector3 dizzyPos = Vector3.zero;
				
				dizzyPos.z -= 0.1f;
				
				
				GameObject explodePS = Instantiate(psExplodePrefab, dizzyPos, Quaternion.identity) as GameObject;
				explodePS.transform.parent = head.transform;
				explodePS.transform.localPosition = dizzyPos;
			}
			
			tk2dSprite[] children = head.GetComponentsInChildren<tk2dSprite>();
			for(int i = 0; i < children.Length; i++){
				GHTool.FadeTo(children[i].gameObject, 0, 0.1f);
			}
			GHTool.ScaleTo(head.gameObject, Vector3.one, 0.1f);
			
			
			yield return new WaitForSeconds(2f);
			
			for(int i = 0; i < children.Length; i++){
				GHTool.FadeTo(children[i].gameObject,1,0.1f);
			}
	}
	
	/// <summary>
	/// Crowns the boss: rewards add to any existing ones, health goes to full, the revive effect
	/// plays, and the crown from Resources sits on the head.
	/// </summary>
	public void AddCrownToBoss(float iCoins, float iDiamonds){
		this.hasCrown = true;
		pushCoinReward += iCoins;
		pushDiamondReward += iDiamonds;
		print("adding crown to boss!");
		HealBoss();
		PlayReviveAction();
		
		crownGO = Instantiate(Resources.Load("MISC/CrownPrefab")) as GameObject;
		crownGO.transform.parent = head.transform;
		crownGO.transform.rotation = head.transform.rotation;
		crownGO.transform.localPosition = new Vector3(0,0,-0.00999999f);
		
		StartCoroutine(ShowCrownText());
	}
	
	/// <summary>
	/// Shows the crown text and holds isPlayingAction for one second unless an action was already
	/// running.
	/// </summary>
	private IEnumerator ShowCrownText(){
		yield return new WaitForSeconds(0.1f);
		ShowText("Crowned Boss is in the house!");
		
		if(!isPlayingAction)
		{
			isPlayingAction = true;
			StopCoroutine("EndAnimationSoon");
		    StartCoroutine("EndAnimationSoon");
		}
	}
	
	private IEnumerator EndAnimationSoon()
	{
		yield return new WaitForSeconds(1f);
		
		isPlayingAction = false;
	}
	
	
	/// <summary>
	/// Clears rewards, detaches the crown and sends it 10 units along its own up direction,
	/// destroying it after 1 s.
	/// </summary>
	protected void RemoveCrownFromBoss()
	{
		this.hasCrown = false;
		pushCoinReward = 0;
		pushDiamondReward = 0;
		
		
		if(crownGO != null){
			crownGO.transform.parent = null;
			
			Vector3 flyAwayForce = Vector3.up * 10;
			flyAwayForce = crownGO.transform.rotation * flyAwayForce;
			GHTool.MoveTo(crownGO, flyAwayForce, 3.5f);
			
			StartCoroutine(KillCrownGOSoon());
		}
		
		
	}
	
	private IEnumerator KillCrownGOSoon()
	{
		yield return new WaitForSeconds(1f);
		Destroy (crownGO);
	}
	

	#endregion
	
	#region Physics behaviors
	/// <summary>
	/// Flattens a standing boss whose left foot is below y -0.6 for iTime seconds.
	/// </summary>
	public void FlattenBoss(float iTime) {
		if(bossState != BossState.Flatten && bossState != BossState.Dead && !isBossDrasticEffect && bossState != BossState.Recovering) {
			
			if(leftFoot.transform.position.y < -0.6f) {
				StartCoroutine(Flatten(iTime));
				isBossDrasticEffect = true;
			}
		}
	}
	
	
	/// <summary>
	/// Makes the parts kinematic, tips the whole boss 80 degrees about x around the left foot, sets
	/// Flatten and schedules Unflatten.
	/// </summary>
	private IEnumerator Flatten(float iTime) {
		
		// Make all body parts kinematic
		foreach(BodyPart iPart in allBodyParts) {
			
		    Rigidbody iRigidbody = iPart.gameObject.GetComponent<Rigidbody>();
			iRigidbody.isKinematic = true;
			
		}
		
		gameObject.transform.RotateAround(leftFoot.transform.position, new Vector3(1,0,0),80);
		
		bossState = BossState.Flatten;
		
		StartCoroutine(Unflatten(iTime));
		
		yield return new WaitForSeconds(0.5f);
		
	}
	
	/// <summary>
	/// Tips the boss back, moves the root to (0, 0, -0.5), restores physics, returns to Stand
	/// unless it died meanwhile, jumps left or right at even odds, and ends the drastic effect.
	/// </summary>
	private IEnumerator Unflatten(float iTime) {
		yield return new WaitForSeconds(iTime);
		
		// Back to normal, but slighly disrupted
		gameObject.transform.RotateAround(leftFoot.transform.position, new Vector3(1,0,0),-80);
		transform.position = new Vector3(0,0,-0.5f);
		
		foreach(BodyPart iPart in allBodyParts) {
			
		    Rigidbody  iRigidbody = iPart.gameObject.GetComponent<Rigidbody>();
			iRigidbody.isKinematic = false;
			
		}
		
		if(bossState != BossState.Dead && bossState != BossState.Recovering) {
			bossState = BossState.Stand;
		}
		
		if(UnityEngine.Random.Range(0,100) < 50)
			PlayJumpAction(true);
		else
			PlayJumpAction(false);
		
		isBossDrasticEffect = false;
		
		yield return new WaitForSeconds(0.5f);
		
	}
	
	/// <summary>
	/// Maps a BodyPartType to its limbSevered slot: Head 0 stays 0, LeftHand 2 becomes 1, RightFoot
	/// 5 becomes 4, and Body is pushed out of range and reports false.
	/// </summary>
	public bool IsLimbSevered(BodyPartType iBodyPartType) {
		
		bool retVal = false;
		
		int bodyIndex = (int)iBodyPartType;
		// limbSevered skips the body, so limb types sit one index lower.
		if(bodyIndex > 1) {
			bodyIndex--;
		} else if(iBodyPartType == BodyPartType.Body) {
			bodyIndex = limbSevered.Length;
		}
		
		if(bodyIndex < limbSevered.Length)
		{
		    retVal = limbSevered[bodyIndex];
		}
		
		return retVal;
	}
	
	/// <summary>
	/// Hides one random limb for iTime seconds: it rolls until it gets an index above 1, a hand or
	/// foot, and returns it, or 0 if that limb was already hidden, cutting is off, or a drastic
	/// effect is running.
	/// </summary>
	public int DecapitateBoss(float iTime) {
		if(!GameModel.instance.serverVars.canCutLimbsAndBulletHoles){return 0;}
		if(!isBossDrasticEffect){ // drastic effect
			
			
			bool foundLimb = false;
			
            int partIndex = 1;
            while(!foundLimb)
			{
			  partIndex = UnityEngine.Random.Range(0, allBodyParts.Length);
			
			  if(partIndex > 1)//not head nor body	
			  {
				  foundLimb = true;
			  }
			}
			
			
			if(foundLimb && decapitatedBody[partIndex] != 1) {
				decapitatedBody[partIndex] = 1;
				
				StartCoroutine(Decapitate(iTime, allBodyParts[partIndex], partIndex));
				
				return partIndex;
				
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Same for a chosen part; head and body (values 0 and 1) are refused and return 0.
	/// </summary>
	public int DecapitateBoss(float iTime, BodyPartType iBodyPartID) {
		if(!GameModel.instance.serverVars.canCutLimbsAndBulletHoles){return 0;}
		if((int)iBodyPartID > 1 && decapitatedBody[(int) iBodyPartID] != 1 && !isBossDrasticEffect) {
			decapitatedBody[(int)iBodyPartID] = 1;
			
			StartCoroutine(Decapitate(iTime, allBodyParts[(int)iBodyPartID] , (int)iBodyPartID));  
			
			return (int) iBodyPartID;
		}
		
		return 0;
	}
	
	
	/// <summary>
	/// Swaps the sprite to DefaultNone, makes the capsule collider a trigger and hides the renderer
	/// for iTime seconds, then restores all three and clears the decapitated flag.
	/// </summary>
	private IEnumerator Decapitate(float iTime, BodyPart iPart, int partID) {
		
		isBossDrasticEffect = true;
		
		GameObject partGO = iPart.gameObject;

		
		tk2dSprite partGraphic = iPart.gameObject.GetComponent<BodyPart>().GetBodyPartSprite();
		int savedSpriteID = partGraphic.spriteId;
		int ispriteID = partGraphic.GetSpriteIdByName("DefaultNone");
		partGraphic.spriteId = ispriteID;
		CapsuleCollider partCollider = partGO.GetComponent<CapsuleCollider>();
		partCollider.isTrigger = true;
		iPart.gameObject.renderer.enabled = false;
		
		yield return new WaitForSeconds(iTime);
		
		// Switch it back on
		isBossDrasticEffect = false;
		partGraphic.spriteId = savedSpriteID;
		partCollider.isTrigger = false;
		iPart.gameObject.renderer.enabled = true;
		
		decapitatedBody[partID] = 0;
		
		yield return new WaitForSeconds(0.2f);
		
	}
	
	/// <summary>
	/// Hides every part from index 1 up, leaving only index 0, the head, untouched.
	/// </summary>
	public void DecapitateHead(float iTime) {
		if(!GameModel.instance.serverVars.canCutLimbsAndBulletHoles){return;}
		for (int part = 1; part < allBodyParts.Length; part++) {
			if(decapitatedBody[part] != 1) {
				decapitatedBody[part] = 1;
				
				StartCoroutine(Decapitate(iTime, allBodyParts[part] ,part));
			}
		}
	}
	
	/// <summary>
	/// Severs the head as a drastic effect and reattaches every limb after duration.
	/// </summary>
	public void SeverBossHeadOffScreen(float duration){
		isBossDrasticEffect = true;
		
		SeverBossLimb(BodyPartType.Head);
		
		StopCoroutine("RepopHead");
		StartCoroutine(RepopHead(duration));
	}
	
	private IEnumerator RepopHead(float duration){
		yield return new WaitForSeconds(duration);
		
		isBossDrasticEffect = false;
		AttachBossLimbs();
	}
	
	public void SeverBossLimb(BodyPartType bodyType) {
		SeverBossLimb(bodyType, false);
	}

	public void SeverBossLimb(BodyPartType bodyType, bool doEvenIfDead) {
		SeverBossLimb(bodyType, Vector3.zero, false, doEvenIfDead);
	}
	
	public void SeverBossLimb(GameObject limbGO){
		SeverBossLimb(limbGO, false);
	}
	
	public void SeverBossLimb(GameObject limbGO, bool doEvenIfDead) {
		SeverBossLimb(limbGO, Vector3.zero, false, doEvenIfDead);
	}
	
	public void SeverBossLimb(GameObject limbGO, Vector3 iForce, bool isRelativeForce) {
		SeverBossLimb(limbGO, iForce, isRelativeForce, false);
	}
	
	/// <summary>
	/// Finds which part of the current boss limbGO is; anything else becomes Body, which the
	/// severing switch ignores.
	/// </summary>
	public void SeverBossLimb(GameObject limbGO, Vector3 iForce, bool isRelativeForce, bool doEvenIfDead) {
		if(!GameModel.instance.serverVars.canCutLimbsAndBulletHoles){return;}
		BodyPartType iBodyType = BodyPartType.Body;
		
		if(limbGO == PlayScene.instance.GetCurrentBoss().head.gameObject ) {
			iBodyType = BodyPartType.Head;
		}else if(limbGO == PlayScene.instance.GetCurrentBoss().leftHand.gameObject ) {
			iBodyType = BodyPartType.LeftHand;
		}else if(limbGO == PlayScene.instance.GetCurrentBoss().rightHand.gameObject ) {
				iBodyType = BodyPartType.RightHand;
		} else if(limbGO == PlayScene.instance.GetCurrentBoss().leftFoot.gameObject ) {
			iBodyType = BodyPartType.LeftFoot;
		} else if(limbGO == PlayScene.instance.GetCurrentBoss().rightFoot.gameObject	) {
			iBodyType = BodyPartType.RightFoot;
		}
			
		SeverBossLimb(iBodyType, iForce, isRelativeForce, doEvenIfDead);
	}
	
	public void SeverBossLimb(BodyPartType bodyType, Vector3 iForce, bool isRelativeForce) {
		SeverBossLimb(bodyType, iForce, isRelativeForce, false);
	}
	
	public void SeverBossLimb(BodyPartType bodyType, Vector3 iForce, bool isRelativeForce, bool doEvenIfDead) {
		// Default reattach time of 7 ± 2 seconds.
		SeverBossLimb(bodyType, iForce, isRelativeForce, doEvenIfDead, (DEFAULT_LIMB_REATTACH_TIME + UnityEngine.Random.Range(-2f, 2f)));
	}
	
	/// <summary>
	/// Frees a limb's joint so it falls away, pushes it, adds blood effects at the stump and on the
	/// limb, and schedules reattachment. Skipped during the finisher, when cutting is off, or when
	/// the boss is down unless doEvenIfDead.
	/// </summary>
	public void SeverBossLimb(BodyPartType bodyType, Vector3 iForce, bool isRelativeForce, 
		bool doEvenIfDead, float timeToReattach) {
		
		if(isFruitNinjaKill){
			return;
		}
		if(!GameModel.instance.serverVars.canCutLimbsAndBulletHoles)
		{return;}
		if(IsBossDead() && !doEvenIfDead) {
			Debug.LogWarning ("don't sever limbs if dead, change deevenifdead to true in method call");
			return;
		}
		
		int idxLimb = 0;
		int orientation = 0;
		ConfigurableJoint limbJoint = null;
		Transform jointTransform = null;
		GameObject limbGO = null;
		bool limbAlreadySevered = false;
		
		// Both flags are set before the switch, even when the limb turns out to be severed
		// already.
		limbsSevered = true;
		isBossDrasticEffect = true;
		// Each case picks the limb slot and a quarter-turn count for the effects: 0 for the head,
		// 1 left hand, 3 right hand, 2 for both feet.
		switch(bodyType) {
		case BodyPartType.Head:
			if(limbSevered[0]) {
				limbAlreadySevered = true;
			}
			else if(head != null) {
				
				limbJoint = head.GetComponent<ConfigurableJoint>();
				jointTransform = body.transform.Find("headJoint");
				limbGO = head.gameObject;

				idxLimb = 0;
				orientation = 0;
			}
			break;
		case BodyPartType.LeftHand:
			if(limbSevered[1]) {
				limbAlreadySevered = true;
			}
			else if(leftHand != null) {
				
				limbJoint = leftHand.GetComponent<ConfigurableJoint>();
				jointTransform = body.transform.Find("leftHandJoint");
				limbGO = leftHand.gameObject;
				
				idxLimb = 1;
				orientation = 1;
			}
			break;
		case BodyPartType.RightHand:
			if(limbSevered[2]) {
				limbAlreadySevered = true;
			}
			else if(rightHand != null) {
				
				limbJoint = rightHand.GetComponent<ConfigurableJoint>();
				jointTransform = body.transform.Find("rightHandJoint");
				limbGO = rightHand.gameObject;
				
				idxLimb = 2;
				orientation = 3;
			}
			break;
		case BodyPartType.LeftFoot:
			if(limbSevered[3]) {
				limbAlreadySevered = true;
			}
			else if(leftFoot != null) {
				limbJoint = leftFoot.GetComponent<ConfigurableJoint>();
				jointTransform = body.transform.Find("leftFootJoint");
				limbGO = leftFoot.gameObject;
				
				idxLimb = 3;
				orientation = 2;
			}
			break;
		case BodyPartType.RightFoot:
			if(limbSevered[4]) {
				limbAlreadySevered = true;
			}
			else if(rightFoot != null) {
				limbJoint = rightFoot.GetComponent<ConfigurableJoint>();
				jointTransform = body.transform.Find("rightFootJoint");
				limbGO = rightFoot.gameObject;
				
				idxLimb = 4;
				orientation = 2;
			}
			break;
		}
		
		if(!limbAlreadySevered && limbGO != null){
			// The bone-break sound follows 0.18 s later.
			StartCoroutine(PlayBoneBreakSoundDelayed(0.18f, limbGO.gameObject.transform.position));
		}
		if(!limbAlreadySevered && limbJoint != null) {
			
			// Free x and y motion and free angular z let the limb separate from its joint.
			limbJoint.xMotion = ConfigurableJointMotion.Free;
			limbJoint.yMotion = ConfigurableJointMotion.Free;
			limbJoint.angularZMotion = ConfigurableJointMotion.Free;
			limbJoint.gameObject.collider.enabled = true;
			
			if(limbGO != null && limbGO.rigidbody != null) {
				if(isRelativeForce) {
					limbGO.rigidbody.AddRelativeForce(iForce, ForceMode.Acceleration);
				} else {
					limbGO.rigidbody.AddForce(iForce, ForceMode.Acceleration);
				}
			}
			
			limbSevered[idxLimb] = true;
			// Effects turn by 90 degrees per quarter-turn plus the body's or limb's own angle; a
			// right hand on an upright body gets 270 degrees.
			Quaternion iOrientationLeaking = Quaternion.Euler(0, 0, 90 * orientation + body.transform.eulerAngles.z);
			Quaternion iOrientationLimb = Quaternion.Euler(0, 0, 90 * orientation + limbGO.transform.eulerAngles.z);

			
			// The head gets the large effect, the other limbs the small one.
			if(idxLimb == 0 && limbSeveredPS != null) {
				
				limbSeveredPSGO[idxLimb] = Instantiate(limbSeveredPS, jointTransform.position + new Vector3(0,0,0.01f), iOrientationLeaking) as GameObject;
			} else if(limbSeveredPSSmall != null) {
				limbSeveredPSGO[idxLimb] = Instantiate(limbSeveredPSSmall, jointTransform.position + new Vector3(0,0,0.01f), iOrientationLeaking) as GameObject;	
			}
			
			if(limbSeveredPSLimb != null) {
			   limbSeveredPSLimbGO[idxLimb] = Instantiate(limbSeveredPSLimb,jointTransform.position + new Vector3(0,0,0.01f), iOrientationLimb) as GameObject;
			}
			
			// The stump effect is tipped 270 degrees on x and follows the joint; the limb effect
			// is tipped 90 and follows the limb.
			if(limbSeveredPSGO[idxLimb] != null) {
				limbSeveredPSGO[idxLimb].transform.Rotate(new Vector3(270,0,0));
				limbSeveredPSGO[idxLimb].transform.parent = jointTransform;
			}
			if(limbSeveredPSLimbGO[idxLimb] != null) {
				limbSeveredPSLimbGO[idxLimb].transform.Rotate(new Vector3(90,0,0));
				limbSeveredPSLimbGO[idxLimb].transform.parent = limbGO.transform;
			}
			
			
			// A zero or negative time leaves the limb off until AttachBossLimbs is called.
			if(timeToReattach > 0) {
				StartCoroutine(TimedReattachLimb((BodyPart)limbGO.GetComponent<BodyPart>(), timeToReattach));
			}
		}
	}
	
	private IEnumerator TimedReattachLimb(BodyPart iBodyPart, float time) {
		yield return new WaitForSeconds(time);
		
		AttachBossLimbs(iBodyPart);
	}
	
	/// <summary>
	/// One of two bone-break sounds at even odds.
	/// </summary>
	private IEnumerator PlayBoneBreakSoundDelayed(float delay, Vector3 ipos){
		yield return new WaitForSeconds(delay);
		if(UnityEngine.Random.value < 0.5f){
			GHTool.PlaySound(Sound.soundBoneBreak1, ipos, 1f);
		}else {
			GHTool.PlaySound(Sound.soundBoneBreak2, ipos, 1f);
		}
	}
	
	public void DelayAttachBossLimbs(float delay){
		StopCoroutine("DelayedAttachBossLimbs");
		StartCoroutine(DelayedAttachBossLimbs(delay));
	}
	private IEnumerator DelayedAttachBossLimbs(float delay){
		yield return new WaitForSeconds(delay);
		AttachBossLimbs();
	}
	
	/// <summary>
	/// Reattaches one limb: slot from the part type, body briefly kinematic, joint locked, effects
	/// destroyed; the flags are then recomputed from the remaining slots. Nothing happens during
	/// the finisher, for the body, or for a limb that is not severed.
	/// </summary>
	public void AttachBossLimbs(BodyPart iBodyPart) {
		if(isFruitNinjaKill){
			return;
		}
		int iOrientation = -1;
		
		if(iBodyPart.bodyPartType == BodyPartType.Head) {
			iOrientation = 0;
		}else if (iBodyPart.bodyPartType == BodyPartType.LeftHand) {
			iOrientation = 1;
		}else if (iBodyPart.bodyPartType == BodyPartType.RightHand) {
			iOrientation = 2;
		} else if(iBodyPart.bodyPartType == BodyPartType.LeftFoot) {
			iOrientation = 3;
		}else if(iBodyPart.bodyPartType == BodyPartType.RightFoot) {
			iOrientation = 4;
		}
		
		if(iOrientation < 0 || iOrientation > 4 || !limbSevered[iOrientation])
			return;
		
		StartCoroutine(makeBodyKinematic());
		
		iBodyPart.gameObject.GetComponent<ConfigurableJoint>().xMotion = ConfigurableJointMotion.Locked;
		iBodyPart.gameObject.GetComponent<ConfigurableJoint>().yMotion = ConfigurableJointMotion.Locked;
		iBodyPart.gameObject.GetComponent<ConfigurableJoint>().angularZMotion = ConfigurableJointMotion.Limited;
		
		if(limbSeveredPSGO[iOrientation] != null) {
			Destroy(limbSeveredPSGO[iOrientation]);
		}
		
		if(limbSeveredPSLimbGO[iOrientation] != null) {
			Destroy(limbSeveredPSLimbGO[iOrientation]);
		}
		
		
		limbSevered[iOrientation] = false;	
		
		limbsSevered = false;
		isBossDrasticEffect = false;
		for(int i =0; i < 5; i++){
			if(limbSevered[i]){
				limbsSevered = true;
				isBossDrasticEffect = true;
				break;
			}
		}
	}
	
	
	#region gameplay stuff
	
	/// <summary>
	/// Reattaches every severed limb in one pass and clears both flags.
	/// </summary>
	public void AttachBossLimbs() {
		if(!limbsSevered){return;}
		isBossDrasticEffect = false;
		StartCoroutine(makeBodyKinematic());
		
		for(int i= 0; i < 5; i++){
			if(limbSevered[i]){
				
				GameObject limb = null;
				switch(i){
				case 0:
					limb = head.gameObject;
					break;
				case 1:
					limb = leftHand.gameObject;
					break;
				case 2:
					limb = rightHand.gameObject;
					break;
				case 3:
					limb = leftFoot.gameObject;
					break;
				case 4:
					limb = rightFoot.gameObject;
					break;
				}
				
				if(limb != null){
				    limb.GetComponent<ConfigurableJoint>().xMotion = ConfigurableJointMotion.Locked;
				    limb.GetComponent<ConfigurableJoint>().yMotion = ConfigurableJointMotion.Locked;
				    limb.GetComponent<ConfigurableJoint>().angularZMotion = ConfigurableJointMotion.Limited;
				}
				
				if(limbSeveredPSGO[i] != null) {
					Destroy(limbSeveredPSGO[i]);
				}
				
				if(limbSeveredPSLimbGO[i] != null) {
					Destroy(limbSeveredPSLimbGO[i]);
				}
				
				limbSevered[i] = false;
			}
		}
		limbsSevered = false;
	}

	/// <summary>
	/// Holds the body kinematic for 0.2 s, then hands it back to physics.
	/// </summary>
	protected IEnumerator makeBodyKinematic(){
		body.rigidbody.isKinematic = true;
		yield return new WaitForSeconds(0.2f);
		body.rigidbody.isKinematic = false;
		yield return null;
	}

	
	#endregion gameplay stuff
	
	/// <summary>
	/// Seconds between one-unit size steps in GrowFat.
	/// </summary>
	public float BodyFatChangeRate = 0.1f;
	/// <summary>
	/// Seconds between one-unit drops of the fat target.
	/// </summary>
	public float FatMetaboliseRate = 0.5f;
	/// <summary>
	/// Scale fraction per fat unit; at 0.01 the cap is (int)(1 / 0.01) = 100 units, and 100 units
	/// means the full fat scale.
	/// </summary>
	public float PercentageFatChangePerHit = 0.01f;
	/// <summary>
	/// Fat units wanted; GrowFat moves currentFatHitCount toward it one unit at a time.
	/// </summary>
	private int FatHitCount;
	private int currentFatHitCount;
	private bool isFat;
	/// <summary>
	/// Fat units added past the cap; drives puking and the final explosion.
	/// </summary>
	private int fatHitCountBeyondMax;
	private bool bossPukingBecauseFat;
	/// <summary>
	/// False while the fat explosion plays, which pauses GrowFat's resizing.
	/// </summary>
	private bool canChangeBodySize = true;
	/// <summary>
	/// Joint rest poses from MemorizeJoinLocations, five slots.
	/// </summary>
	private Vector3[] bodyPartLocations = new Vector3[5];
	private Quaternion[] bodyPartRotations = new Quaternion[5];
	public Vector3 fatBossBodyScale = new Vector3(2f, 1.7f, 1f);
	public Vector3 fatBossFootScale = new Vector3(1.5f, 1f, 1f);
	public Vector3 fatBossHandScale = new Vector3(1f, 1.3f, 1f);
	public Vector3 fatBossHeadScale = new Vector3(1.2f, 1.1f, 1f);
	/// <summary>
	/// Sideways joint shift at full fat, scaled by the fat fraction.
	/// </summary>
	public float moveFeetApartDistance = 0.001f;
	public float moveHandsApartDistance = 0.001f;
	private List<GameObject> bossZits = new List<GameObject>();
	private List<GameObject> bossBulletHoles = new List<GameObject>();
	
	//making boss fat effect:
	public void MakeBossFat(){
		// Adds 10 fat units.
		MakeBossFat(10);
	}
	
	/// <summary>
	/// Adds fat units up to the cap and starts GrowFat if the boss was thin; a shrink loop starts
	/// only when the count was zero before, so one runs at a time. For example, 95 + 10 stops at
	/// 100.
	/// </summary>
	public void MakeBossFat(int fatFactor){
		int maxFat = (int)(1/PercentageFatChangePerHit);
		FatHitCount += fatFactor;
		if(FatHitCount > maxFat){FatHitCount = maxFat;}
		if(!isFat){
			isFat = true;
			
			StartCoroutine(GrowFat());	
		}
		if(FatHitCount - fatFactor == 0){
			 StartCoroutine(DecreaseTotalFatOverTime());
		}
	}
	
	/// <summary>
	/// Like MakeBossFat, but with caller-set grow speed, shrink delay and shrink speed.
	/// </summary>
	public void MakeBossFat(int fatFactor, float growthRate, float reductionDelay, float reductionRate){
		int maxFat = (int)(1/PercentageFatChangePerHit);
		FatHitCount += fatFactor;
		if(FatHitCount > maxFat){FatHitCount = maxFat;}
		
		StartCoroutine(CustomBodySizeChange(growthRate, reductionDelay, reductionRate));
	}
	
	/// <summary>
	/// Acts only when the boss is thin; a zero or negative delay starts no shrink loop.
	/// </summary>
	protected IEnumerator CustomBodySizeChange(float growthRate, float reductionDelay, float reductionRate){
		if(!isFat){
			isFat = true;
			StartCoroutine(GrowFat(growthRate));	
			
			if(reductionDelay > 0){
				yield return new WaitForSeconds(reductionDelay);
				StartCoroutine(DecreaseTotalFatOverTime(reductionRate));
			}
		}
	}
	
	/// <summary>
	/// Stores each joint's local position and rotation; bodyPartLocations has five slots.
	/// </summary>
	public void MemorizeJoinLocations(){
		for(int i = 0; i < allBodyPartJoints.Length; i++){
			bodyPartLocations[i] = allBodyPartJoints[i].transform.localPosition;
			Quaternion localRotation = allBodyPartJoints[i].transform.localRotation;
			bodyPartRotations[i] = localRotation;
		}
	}
	
	/// <summary>
	/// Sets all scales back to 1 and gives each joint a new FixedJoint connected to the body at its
	/// stored pose.
	/// </summary>
	public void RevertBossBodySize(){
		Vector3 bodySize = body.gameObject.transform.localScale;
		bodySize.x = 1;
		bodySize.y = 1;
		bodySize.z = 1;
		body.gameObject.transform.localScale = bodySize;
		
		
		//reset the joins as adot adding the force joints make locked joints not work..
		for ( int i= 0; i < bodyPartLocations.Length; i++){
			Vector3 joinLocation = bodyPartLocations[i];
			Destroy(allBodyPartJoints[i].GetComponent<FixedJoint>());
			FixedJoint joint = allBodyPartJoints[i].AddComponent<FixedJoint>();
			allBodyPartJoints[i].gameObject.transform.localPosition = joinLocation;
			Quaternion joinRotation = bodyPartRotations[i];
			allBodyPartJoints[i].gameObject.transform.localRotation = joinRotation;
			joint.connectedBody = body.gameObject.GetComponent<Rigidbody>();
		}
		
		for (int i = 0; i < allBodyParts.Length; i++){
			// Index 1 is the body, scaled above.
			if(i != 1){//body
				Vector3 partSize = allBodyParts[i].gameObject.transform.localScale;
				partSize.x = 1;
				partSize.y = 1;
				partSize.z = 1;
				allBodyParts[i].gameObject.transform.localScale = partSize;
			}
		}
	}
	
	/// <summary>
	/// Scales the parts between normal and fat by iPercentage in 0..1 (other values are ignored):
	/// each size is 1 + (fat − 1) × p, so at 0.5 the body is (1.5, 1.35, 1). The feet and hand
	/// joints move apart by their distance times p and are rebuilt on each call.
	/// </summary>
	public void AdjustBossBodyFatness(float iPercentage){
		if(iPercentage < 0 || iPercentage > 1){return;}
		Vector3 bodySize = fatBossBodyScale - Vector3.one;
		bodySize*=iPercentage;
		bodySize += Vector3.one;
		body.gameObject.transform.localScale = bodySize;
		
		Vector3 headSize = fatBossHeadScale - Vector3.one;
		headSize*=iPercentage;
		headSize += Vector3.one;
		
		// The head grows through its sprite scale, along with hair and any face accessory, not
		// through its transform.
		head.GetBodyPartSprite().scale = headSize;
		head.hairGO.GetComponent<tk2dSprite>().scale = headSize;
		
		if(head.faceAccessoryGO != null && head.faceAccessoryGO.GetComponent<tk2dSprite>() != null){
			head.faceAccessoryGO.GetComponent<tk2dSprite>().scale = headSize;
		}
		
		Vector3 footSize = fatBossFootScale - Vector3.one;
		footSize*=iPercentage;
		footSize += Vector3.one;
		leftFoot.gameObject.transform.localScale = footSize;
		rightFoot.gameObject.transform.localScale = footSize;
		
		//move feet out as left foot moves in because it grows
		FixedJoint joint = null;
		
		Vector3 leftFootLocation = bodyPartLocations[3];
		leftFootLocation.x -= moveFeetApartDistance*iPercentage;
		Destroy(allBodyPartJoints[3].GetComponent<FixedJoint>());
		joint = allBodyPartJoints[3].AddComponent<FixedJoint>();
		allBodyPartJoints[3].gameObject.transform.localPosition = leftFootLocation;
		joint.connectedBody = body.gameObject.GetComponent<Rigidbody>();
		
		Vector3 rightFootLocation = bodyPartLocations[4];
		rightFootLocation.x += moveFeetApartDistance*iPercentage;
		Destroy(allBodyPartJoints[4].GetComponent<FixedJoint>());
		joint = allBodyPartJoints[4].AddComponent<FixedJoint>();
		allBodyPartJoints[4].gameObject.transform.localPosition = rightFootLocation;
		joint.connectedBody = body.gameObject.GetComponent<Rigidbody>();
		
		Vector3 handSize = fatBossHandScale - Vector3.one;
		handSize*=iPercentage;
		handSize += Vector3.one;
		leftHand.gameObject.transform.localScale = handSize;
		rightHand.gameObject.transform.localScale = handSize;
		
		Vector3 leftHandLocation = bodyPartLocations[1];
		leftHandLocation.x -= moveHandsApartDistance*iPercentage;
		Destroy(allBodyPartJoints[1].GetComponent<FixedJoint>());
		joint = allBodyPartJoints[1].AddComponent<FixedJoint>();
		allBodyPartJoints[1].gameObject.transform.localPosition = leftHandLocation;
		joint.connectedBody = body.gameObject.GetComponent<Rigidbody>();
		
		Vector3 rightHandLocation = bodyPartLocations[2];
		rightHandLocation.x += moveHandsApartDistance*iPercentage;
		Destroy(allBodyPartJoints[2].GetComponent<FixedJoint>());
		joint = allBodyPartJoints[2].AddComponent<FixedJoint>();
		allBodyPartJoints[2].gameObject.transform.localPosition = rightHandLocation;
		joint.connectedBody = body.gameObject.GetComponent<Rigidbody>();
	}
	
	/// <summary>
	/// Every BodyFatChangeRate seconds moves the shown size one unit toward the target and applies
	/// it, 10 units a second at 0.1 s. When equal it steps down, and the loop ends once the shown
	/// size reaches zero. Paused while canChangeBodySize is false.
	/// </summary>
	protected IEnumerator GrowFat(){
		while (isFat){
			yield return new WaitForSeconds(BodyFatChangeRate);
			
			if(canChangeBodySize){
				if(FatHitCount > currentFatHitCount){
					currentFatHitCount ++;
				}
				else {
					currentFatHitCount --;
				}
				AdjustBossBodyFatness(currentFatHitCount*PercentageFatChangePerHit);
				
				if (currentFatHitCount <= 0) {
					isFat = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Same stepping at a caller-given interval, without the pause check.
	/// </summary>
	protected IEnumerator GrowFat(float changeRate){
		while (isFat){
			yield return new WaitForSeconds(changeRate);
			
			if(FatHitCount > currentFatHitCount){
				currentFatHitCount ++;
			}
			else {
				currentFatHitCount --;
			}
			
			AdjustBossBodyFatness(currentFatHitCount*PercentageFatChangePerHit);
			
			if (currentFatHitCount <= 0) {
				isFat = false;
			}
		}
	}
	
	/// <summary>
	/// Lowers the target by one unit every FatMetaboliseRate seconds, so 100 units take 50 s at
	/// 0.5, and restores normal size when it reaches zero.
	/// </summary>
	protected IEnumerator DecreaseTotalFatOverTime()
	{
		while(FatHitCount > 0)
		{
			yield return new WaitForSeconds(FatMetaboliseRate);
			
			if (FatHitCount > 0) {
				FatHitCount--;
			}
			
			if (FatHitCount <= 0) {
				RevertBossBodySize();
			}
		}
	}
	
	/// <summary>
	/// Same at a caller-given interval.
	/// </summary>
	protected IEnumerator DecreaseTotalFatOverTime(float changeRate){
		while(FatHitCount > 0){
			yield return new WaitForSeconds(changeRate);
			
			if (FatHitCount > 0) {
				FatHitCount--;
			}
			
			if (FatHitCount <= 0) {
				RevertBossBodySize();
			}
		}
	}
	
	/// <summary>
	/// Adds fat and tracks units past the cap of 100: with the count at 95 and 10 added, 5 go
	/// beyond. Totals of 40-60, 90-110, 140-160 or 190-210 make the boss puke, which removes 20,
	/// and above 250 it explodes. The normal fat gain is applied last.
	/// </summary>
	public void MakeBossFatWithChanceToPukeAndExplode(int fatFactor){
		int maxFat = (int)(1/PercentageFatChangePerHit);
		fatHitCountBeyondMax +=  (fatFactor+FatHitCount-maxFat >0 ? fatFactor+FatHitCount-maxFat : 0);
		// Starts the shrink loop when this call is the first to push past the cap, that is when
		// the total before it was zero or less.
		if(fatHitCountBeyondMax - (fatFactor+FatHitCount-maxFat)<=0 && fatFactor+FatHitCount-maxFat>0){
			StartCoroutine(DecreaseTotalFatOverTime());
		}
		
		print("Fat beyond max:"+fatHitCountBeyondMax);
		
		if(((fatHitCountBeyondMax >= 40 && fatHitCountBeyondMax <= 60) 
			|| (fatHitCountBeyondMax >= 90 && fatHitCountBeyondMax <= 110) 
			|| (fatHitCountBeyondMax >= 140 && fatHitCountBeyondMax <= 160) 
			|| (fatHitCountBeyondMax >=  190 && fatHitCountBeyondMax <= 210)))
		{
			if(!bossPukingBecauseFat){
				bossPukingBecauseFat = true;
				StartCoroutine(MakeBossPukeBecauseFat());
			}
		}
		
		if(fatHitCountBeyondMax > 250){
			print("boss food explode");
			PlayFatFoodExplosionAction();
			
			if(GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective14).objectiveState == ObjectiveState.Showing )
			{
				GameModel.instance.CompleteObjective(ObjectiveID.Objective14);
			}
			
		}
		
		MakeBossFat(fatFactor);
	}
	
	/// <summary>
	/// Pukes, and after 2 s removes 20 units both beyond the cap and from the target.
	/// </summary>
	private IEnumerator MakeBossPukeBecauseFat(){
		PlayPukingAction();
		yield return new WaitForSeconds(2);
		bossPukingBecauseFat = false;
		fatHitCountBeyondMax -= 20;
		FatHitCount-=20;
	}
	
	private IEnumerator DecreaseBeyondMaxFatOverTime(){
		while(fatHitCountBeyondMax > 0){
			yield return new WaitForSeconds(FatMetaboliseRate);
			fatHitCountBeyondMax--;
		}
	}
	
	// making a zit
	public void addZits(){
		int randomchance = UnityEngine.Random.Range(1,100);
		
		
		if((randomchance < 40 && bossZits.Count < 10)||bossZits.Count < 1){
			bossZits.Add(createZit());
		}else if(randomchance < 77){
			int index = UnityEngine.Random.Range(0, bossZits.Count);
			bossZits[index].GetComponent<BossZitWeaponScript>().GrowZit();
		}
		
	}
	
	/// <summary>
	/// Makes a zit on the head: mirrored with a 4 in 9 chance, scaled to 0.2-0.5, placed at random
	/// until within 0.17 of the head, marked by side, and wired to RemoveZitHandler. Its ID is the
	/// list index it is about to take.
	/// </summary>
	public GameObject createZit(){
		GameObject zit = null;
		
		zit = Instantiate(bossZitPrefab) as GameObject;
		
		zit.GetComponent<BossZitWeaponScript>().zitID = bossZits.Count;
		zit.GetComponent<BossZitWeaponScript>().removeZit += new BossZitWeaponScript.RemoveZit(RemoveZitHandler);
		bool iterate = true;
		
		Vector3 unscaledAmount = zit.transform.localScale;
		
		if(UnityEngine.Random.Range(1,10)>5){
			unscaledAmount.x *= -1;
		}
		
		float theScaleAmount = UnityEngine.Random.Range(0.2f, 0.5f);
		unscaledAmount.x *= theScaleAmount;
		unscaledAmount.y *= theScaleAmount;
		
		zit.transform.localScale = unscaledAmount;
		while(iterate){
			Vector3 zitPos = head.gameObject.transform.position;
			zitPos.x += UnityEngine.Random.Range(-0.17f,0.17f);
			zitPos.y += UnityEngine.Random.Range(-0.17f,0.01f);
			zitPos.z += -0.03f;
			zit.transform.position = zitPos;
			if(GHTool.CheckMaxRange(zit, head.gameObject, 0.17f)){
				iterate = false;
			}
		}
		
		if(zit.transform.position.x < head.gameObject.transform.position.x){
			zit.GetComponent<BossZitWeaponScript>().isLeft = true;
		}else {
			zit.GetComponent<BossZitWeaponScript>().isLeft = false;
		}
		zit.GetComponent<BossZitWeaponScript>().boss = this;
		zit.transform.parent = head.gameObject.transform;
		if(zit!=null)
		{
			print("zit created!");
		}
		return zit;
	}
	
	/// <summary>
	/// Removes by ID, then renumbers so each zit's ID matches its list index again.
	/// </summary>
	public void RemoveZitHandler(int zitID){
		bossZits.RemoveAt(zitID);
		
		for(int i = 0; i < bossZits.Count; i++){
			bossZits[i].gameObject.GetComponent<BossZitWeaponScript>().zitID = i;
		}
	}
	
	/// <summary>
	/// Adds a hole 39 percent of the time while fewer than 15 exist, and always when none exist.
	/// </summary>
	public void addBulletHole(GameObject bodyPart){
		if(!GameModel.instance.serverVars.canCutLimbsAndBulletHoles){return;}
		int randomchance = UnityEngine.Random.Range(1,100);
		
		if((randomchance < 40 && bossBulletHoles.Count < 15)||bossBulletHoles.Count < 1){
			bossBulletHoles.Add(createBulletHole(bodyPart));
		}
	}
	
	/// <summary>
	/// Places a hole on the head when the given part is named head, otherwise on the body, retrying
	/// random spots until within 0.01 of that part.
	/// </summary>
	public GameObject createBulletHole(GameObject bodyPart){
		if(!GameModel.instance.serverVars.canCutLimbsAndBulletHoles){return null;}
		GameObject bulletHole = null;
		
		bulletHole = Instantiate(bossBulletHolePrefab) as GameObject;
		
		bulletHole.GetComponent<BulletHoleWeaponScript>().bulletHoleID = bossBulletHoles.Count;
		bulletHole.GetComponent<BulletHoleWeaponScript>().removeBulletHole += new BulletHoleWeaponScript.RemoveBulletHole(RemoveBulletHoleHandler);
		
		Vector3 unscaledAmount = bulletHole.transform.localScale;
		
		float theScaleAmount = UnityEngine.Random.Range(0.2f, 0.5f);
		unscaledAmount.x *= theScaleAmount;
		unscaledAmount.y *= theScaleAmount;
		
		bulletHole.transform.localScale = unscaledAmount;
		bool iterate = true;
		
		while(iterate){
			if(bodyPart.name == "head"){
				Vector3 bulletHolePos = head.gameObject.transform.position;
				bulletHolePos.x += UnityEngine.Random.Range(-0.17f,0.17f);
				bulletHolePos.y += UnityEngine.Random.Range(-0.17f,0.17f);
				bulletHolePos.z += -0.03f;
				bulletHole.transform.position = bulletHolePos;
				if(GHTool.CheckMaxRange(bulletHole, head.gameObject, 0.01f)){
					iterate = false;
					bulletHole.transform.parent = head.gameObject.transform;
				}
			}
			if(bodyPart.name != "head"){
				Vector3 bulletHolePos = body.gameObject.transform.position;
				bulletHolePos.x += UnityEngine.Random.Range(-0.12f,0.12f);
				bulletHolePos.y += UnityEngine.Random.Range(-0.1f,0.1f);
				bulletHolePos.z += -0.006f;
				bulletHole.transform.position = bulletHolePos;
				if(GHTool.CheckMaxRange(bulletHole, body.gameObject, 0.01f)){
					iterate = false;
					bulletHole.transform.parent = body.gameObject.transform;
				}
			}
		}
		
		return bulletHole;
	}
	
	/// <summary>
	/// Same renumbering as for zits.
	/// </summary>
	public void RemoveBulletHoleHandler(int bulletHoleID){
		bossBulletHoles.RemoveAt(bulletHoleID);
		
		for(int i = 0; i < bossBulletHoles.Count; i++){
			bossBulletHoles[i].gameObject.GetComponent<BulletHoleWeaponScript>().bulletHoleID = i;
		}
	}
	#endregion
	
	
	#region boss types
	
	
	/// <summary>
	/// Objects parented by AttachToBoss.
	/// </summary>
	protected List<GameObject> bossAttachedGOList;
	
	/// <summary>
	/// When true the current tint is held until death instead of healing.
	/// </summary>
	protected bool healColourOnDeath = false;
	private float testDamageDone = 0;
	private float testCoinEarnt = 0;
	/// <summary>
	/// Part of the last real weapon hit, reported to bossDeathDelegate with
	/// lastAttackedBossWeaponID.
	/// </summary>
	private BodyPart lastAttackedBossBodyPart;
	
	/// <summary>
	/// Freeze tint step, last freeze time (0 means no reset loop), the three tint colours, and the
	/// ice block level and object.
	/// </summary>
	protected int freezeWoundLevel = 0;
	protected float freezeWoundTimer;
	protected Color[] freezeWoundColor = new Color[]{new Color(0.85f,1f,1f,1), new Color(0.75f,1f,1f,1), new Color(0.6f,1f,1f,1)};
	protected int iceBlockLevel = 0;
	protected GameObject iceBlockGO;
	
	/// <summary>
	/// Seconds without a Freeze before the tint resets.
	/// </summary>
	protected float freezeWoundResetTime = 5;
	
	/// <summary>
	/// Static, so one subscriber list serves every boss and receives the boss ID.
	/// </summary>
	public delegate void BossDeathDelegate(bool iIsDramaticKill, BossID iBossID, WeaponID iWeaponID, BodyPart iBodyPart);
	public static BossDeathDelegate bossDeathDelegate;
	
	public delegate void BossWokeUpDelegate(BossID iBossID);
	public static BossWokeUpDelegate bossWokeUpDelegate;
	
	#endregion

	#region Testing stuffs 
	/// <summary>
	/// Weapon-balance test state: a round starts at the first hit after a kill.
	/// </summary>
	private bool newTestRound = true;
	private DateTime startTestTime = DateTime.Now;
	private WeaponID lastAttackedBossWeaponID = WeaponID.None;
	
	private void StartRecording(){
		newTestRound = false;
		startTestTime = DateTime.Now;
		testDamageDone = 0;
		testCoinEarnt = 0;
	}
	
	/// <summary>
	/// Judges the round: coins or time outside the target ranges mark it bad, while coins per
	/// second is only labeled. With printStats true the panel appears only for bad rounds under 60
	/// s. For example 15 s and 120 coins with a weapon whose level is not None gives 8 per second,
	/// all good, so nothing shows.
	/// </summary>
	private void PrintTestRecords(){
		newTestRound = true;
		
		double seconds = (DateTime.Now - startTestTime).TotalSeconds;
		string timeJudgement = "(Good)";
		string coinJudgement = "(Good)";
		
		bool printStats = true;
		bool isBad = false;
		
		double coinsPerSec = testCoinEarnt / seconds;
		
		string coinsPerSecJudgement = "(Good)";
		
		WeaponLevel level = GameModel.instance.GetWeaponInfo(PlayScene.instance.GetCurrentWeaponID()).weaponLevel;
		if(level == WeaponLevel.None){
			if(testCoinEarnt <50){
				coinJudgement = "([#fd3130]Too little[#FFFFFF])";
				isBad = true;
			}else if(testCoinEarnt > 90){
				coinJudgement = "([#fd3130]Too much[#FFFFFF])";
				isBad = true;
			}
			
			
			if(coinsPerSec < 4){
				coinsPerSecJudgement = "([#fd3130]Too little[#FFFFFF])";
			}else if(coinsPerSec >6){
				coinsPerSecJudgement = "([#fd3130]Too much[#FFFFFF])";
			}
			
		}else {
			if(testCoinEarnt <100){
				coinJudgement = "([#fd3130]Too little[#FFFFFF])";
				isBad = true;
			}else if(testCoinEarnt > 150){
				coinJudgement = "([#fd3130]Too much[#FFFFFF])";
				isBad = true;
			}
			
			
			if(coinsPerSec < 6.8){
				coinsPerSecJudgement = "([#fd3130]Too little[#FFFFFF])";
			}else if(coinsPerSec > 8.9){
				coinsPerSecJudgement = "([#fd3130]Too much[#FFFFFF])";
			}
		}
		
		if(seconds < 13){
			timeJudgement = "([#fd3130]Too Fast[#FFFFFF])";
			isBad = true;
		}else if(seconds > 20){
			timeJudgement = "([#fd3130]Too Long[#FFFFFF])";
			isBad = true;
		}
		
		if(seconds < 60){
			if(!printStats || (printStats && isBad)){
				GHTool.CreateAlertPanel(null, null, "Damage Stats", "Weapon Level: "+ level +
				                                "\nTime: [#000000]" + seconds.ToString("#.#") + "[#FFFFFF]s " + timeJudgement + 
				                                "\nCoins: [#000000]"  + testCoinEarnt+ "[#FFFFFF] " + coinJudgement + 
				                                "\nCoins/Sec: [#000000]" + ((testCoinEarnt/seconds)).ToString("#.#") + "[#FFFFFF]" + coinsPerSecJudgement +
				                                "\nTotal Damage: " +testDamageDone +
				                                "\n"
				                               	);	
			}
		}
	}
	
	#endregion
}
