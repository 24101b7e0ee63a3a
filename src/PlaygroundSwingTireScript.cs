/*
 * Runs the swing tire. Holding the dragged boss's head or body against it for a second seats the
 * boss, clicks push the tire sideways, and a fast enough swing throws the boss out. Collision
 * callbacks set touch flags and a timer, and Update turns them into AttachBossToSwing or
 * DetachBossFromSwing while also counting full swings for an objective. Attaching joins the boss
 * head with a FixedJoint, enlarges the tire, disables dragging and brings in a wall. Both detach
 * methods undo this: one restores physics at once, the other only after a fly-at-screen animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlaygroundSwingTireScript : StageObjectScript 
{
	/// <summary>
	/// Seconds of uninterrupted head or body contact, while the boss is dragged, before the boss is
	/// seated.
	/// </summary>
	protected const float MAX_TIME_BOSS_TOUCHING_TIRE = 1f;
	/// <summary>
	/// Compared with the tire's squared velocity, so a speed above about 17.3 ejects the boss.
	/// </summary>
	protected const float MAX_BREAK_FORCE_BOSS_SWING = 300;
	protected float collisionCoolDownTime = 1f;

	public AudioClip impactScreenSound;
	
	Vector3 SWING_WALL_IN_POS = new Vector3(1.28f, 0.084f,-0.2f);
	Vector3 SWING_WALL_OUT_POS = GHConst.POS_OFF_SCREEN;
	
	protected Rigidbody theRigidbody;
	protected float bossTouchingTireTimer = 0;
	protected bool isBossTouchingTire = false;
	public FixedJoint swingBossJoint;
	/// <summary>
	/// Counts clicks while the boss is seated and multiplies the push force; both detach methods
	/// reset it.
	/// </summary>
	protected int swingBossRevolution = 0;
	public bool isBossInSwing{get; private set;}
	protected bool isCollsionInCoolDown = false;
	protected HingeJoint swingJoint;
	/// <summary>
	/// wentAround arms when the hinge is within ±30 degrees, and timesAround counts each pass
	/// beyond ±150 after arming.
	/// </summary>
	protected int timesAround = 0;
	protected bool wentAround = false;
	
	public GameObject swingWall;
	
	protected override void Start ()
	{
		base.Start();
		
		if (theRigidbody == null)
			theRigidbody = rigidbody;
		
		isBossTouchingTire = false;
		isBossInSwing = false;
		// The hinge is read from the parent; if the parent has none, swingJoint stays null and the
		// lap checks below are skipped.
		swingJoint = transform.parent.gameObject.GetComponent<HingeJoint>();
		
		swingWall.transform.localPosition = SWING_WALL_OUT_POS;
	}
	
	protected override void Update ()
	{
		base.Update();		
		
		// Each qualifying collision re-arms the timer and OnCollisionExit clears the touch flag,
		// so seating needs the contact to last until the timer runs out.
		if(bossTouchingTireTimer > 0)
		{
			bossTouchingTireTimer -= Time.deltaTime;
		}
		else if(isBossTouchingTire == true && isBossInSwing == false)
		{
			BossScript boss = PlayScene.instance.GetBoss();
			// A boss already in a drastic effect is not seated; the touch flag stays set, so
			// seating is retried every frame.
			if (boss.isBossDrasticEffect == false) {
			AttachBossToSwing();
			
			isBossTouchingTire = false;
			isBossInSwing = true;
			}
		}
		
		if(isBossInSwing)
		{
			float force = theRigidbody.velocity.sqrMagnitude;
			// A squared velocity over 300 throws the boss out through the fly sequence.
			if (force > MAX_BREAK_FORCE_BOSS_SWING) 
			{
				DetachBossFromSwing();
				isBossInSwing = false;
			}
			
			// If the joint has lost its body, the joint is removed and the seated flag cleared;
			// nothing else is reset here.
			if (swingBossJoint != null && swingBossJoint.connectedBody == null)
			{
				Destroy(swingBossJoint);
				isBossInSwing = false;
			}
		}
		
		if (wentAround && swingJoint) {
			// Example: the hinge passes 10 degrees, which arms the count, then 160 counts one lap,
			// and it must return within ±30 before the next lap counts. Five laps while objective
			// 52 is showing complete it.
			if (swingJoint.angle > 150 || swingJoint.angle < -150) {
			timesAround++;	
			wentAround = false;
			if (timesAround >= 5 && GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective52).objectiveState == ObjectiveState.Showing) {
					GameModel.instance.CompleteObjective(ObjectiveID.Objective52);
				}
			}
		} 
		if (swingJoint && swingJoint.angle < 30 && swingJoint.angle > -30) {
			wentAround = true;
		}
	}
	
	public override void TouchAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iCurrentPos, TouchType iTouchType) {
		// Any touch, click or collision resets the lap count, so the five laps must come without
		// any of these in between.
		timesAround = 0;
		base.TouchAction (iTouchedGO, iBeganPos, iCurrentPos, iTouchType);
	}
	
	protected override void ClickAction (Vector3 iBeganPos, Vector3 iCurrentPos)
	{
		timesAround = 0;
		BossScript boss = PlayScene.instance.GetBoss();
		float forceMagnitude = 1000.0f;
		if(isBossInSwing == true)
		{
			swingBossRevolution++;
			// The first seated click pushes 1000, the second 2000, the third 3000; the boss's
			// body, feet and hands also become triggers, the head already being one from
			// attaching.
			forceMagnitude *= swingBossRevolution;
			boss.body.collider.isTrigger = true;
			boss.leftFoot.collider.isTrigger = true;
			boss.rightFoot.collider.isTrigger = true;
			boss.leftHand.collider.isTrigger = true;
			boss.rightHand.collider.isTrigger = true;
		}
		
		// Acceleration mode makes the push independent of the tire's mass; it acts along +x only.
		theRigidbody.AddForce( forceMagnitude, 0, 0, ForceMode.Acceleration);
	}
	
	public void SetBossNotInSwing()
	{
		isBossInSwing = false;
	}
	
	protected void OnCollisionEnter (Collision iCollision)
	{
		
		timesAround = 0;
		
		BossScript boss = PlayScene.instance.GetBoss();
		if (boss != null && boss.IsBeingDragged() == true) 
		{
			// Matched only by GameObject name, and only while the boss is being dragged.
			if(iCollision.gameObject.name == "head" || iCollision.gameObject.name == "body")
			{
				bossTouchingTireTimer = MAX_TIME_BOSS_TOUCHING_TIRE;
				isBossTouchingTire = true;
			}
		}
		
		if (isCollsionInCoolDown == false && iCollision.rigidbody) {
			float velocity = iCollision.rigidbody.velocity.sqrMagnitude;
			// A squared velocity between 20 and 100 plays the lighter punch with velocity/100
			// passed along (50 gives 0.5), and anything above 100 plays the heavier one; exactly
			// 100, or 20 and below, plays nothing.
			if (velocity > 20 && velocity < 100) {

				GHTool.PlaySound( Sound.soundPunch1, (velocity / 100) );
				StartCoroutine(StartCollisionCoolDown());
			} else if (velocity > 100) {
				GHTool.PlaySound( Sound.soundPunch2 );
				StartCoroutine(StartCollisionCoolDown());
			}
		}
	}
	
	/// <summary>
	/// Blocks impact sounds for collisionCoolDownTime seconds after each sound that plays.
	/// </summary>
	private IEnumerator StartCollisionCoolDown () {
		isCollsionInCoolDown = true;
		yield return new WaitForSeconds( collisionCoolDownTime );
		isCollsionInCoolDown = false;
	}
	
	
	protected void OnCollisionExit (Collision iCollision)
	{
		if(iCollision.gameObject.name == "head" || iCollision.gameObject.name == "body")
		{
			isBossTouchingTire = false;
		}
	}

	protected void AttachBossToSwing() 
	{
	
		print ("boss is inside tire");
		
		BossScript bossScript = PlayScene.instance.GetCurrentBoss();
		if( bossScript == null ) { return; }
		
		DraggableObject draggableObject = gameObject.GetComponent<DraggableObject>();
		draggableObject.isDraggable = false;
		
		bossScript.isBossDrasticEffect = true;
		
		theTransform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
		
		// Snaps the head to the tire centre in x and y, keeping its own depth, before the joint
		// locks the offset between them.
		bossScript.head.transform.position = new Vector3(theTransform.position.x, theTransform.position.y, bossScript.head.transform.position.z);
		bossScript.head.collider.isTrigger = true;
		
		// The joint is added on each attach and destroyed on detach, so it exists only while the
		// boss is seated.
		swingBossJoint = gameObject.AddComponent<FixedJoint>();
		swingBossJoint.connectedBody = bossScript.head.rigidbody;
		
		swingWall.transform.localPosition = SWING_WALL_IN_POS;
		
		if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective3).objectiveState == ObjectiveState.Showing) {
			print ("Completed Objective 3");
			GameModel.instance.CompleteObjective(ObjectiveID.Objective3);
		}
	}
	
	public void DetachBossFromSwingNoFlyToScreen()
	{
		// Unlike DetachBossFromSwing, this clears isBossInSwing itself and ends with the boss's
		// physics fully restored right away.
		BossScript bossScript =  PlayScene.instance.GetCurrentBoss();
		if( bossScript == null ) { return; }
		
		bossScript.isBossDrasticEffect = false;
		
		isBossInSwing = false;
		
		Destroy(swingBossJoint);
		
		theTransform.localScale = new Vector3(1, 1, 1);
		swingBossRevolution = 0;
		bossScript.head.collider.isTrigger = true;
		bossScript.body.rigidbody.isKinematic = true;
		
		DraggableObject draggableObject = gameObject.GetComponent<DraggableObject>();
		draggableObject.isDraggable = true;
		
		swingWall.transform.localPosition = SWING_WALL_OUT_POS;
		
		bossScript.body.rigidbody.isKinematic = false;
		bossScript.head.collider.isTrigger = false;
		bossScript.body.collider.isTrigger = false;
		bossScript.leftFoot.collider.isTrigger = false;
		bossScript.rightFoot.collider.isTrigger = false;
		bossScript.leftHand.collider.isTrigger = false;
		bossScript.rightHand.collider.isTrigger = false;
	}
	
	protected void DetachBossFromSwing()
	{
		BossScript bossScript =  PlayScene.instance.GetCurrentBoss();
		if( bossScript == null ) { return; }
		
		bossScript.isBossDrasticEffect = false;
		
		DraggableObject draggableObject = gameObject.GetComponent<DraggableObject>();
		draggableObject.isDraggable = true;
		
		// Leaves the head as a trigger and the body kinematic so the coroutine can move the boss
		// by script; the caller clears isBossInSwing.
		Destroy(swingBossJoint);
		
		theTransform.localScale = new Vector3(1, 1, 1);
		swingBossRevolution = 0;
		bossScript.head.collider.isTrigger = true;
		bossScript.body.rigidbody.isKinematic = true;
		
		swingWall.transform.localPosition = SWING_WALL_OUT_POS;
		
		
		StartCoroutine( WaitAndMakeBossFly() );
	}
	
	
	/// <summary>
	/// Timeline: 0.8 s to move to the centre while scaling to 2 with five spins, then two impact
	/// sounds MAX_SWIPE_TIME apart, then 3 damage and 15 coins. After that the steps halve to 0.08
	/// s: 0.4 s up to a random x at 0.9 while scaling to 1.4, then 0.4 s down to -0.2 while scaling
	/// to 1, and finally physics is restored.
	/// </summary>
	protected IEnumerator WaitAndMakeBossFly ()
	{
		float totalDamage = 3f;
		float coins = 15;
		
		float duration = 0.16f;
		int maxSpins = 5;

		BossScript bossScript = PlayScene.instance.GetCurrentBoss();
		GHTool.MoveTo(bossScript.body.gameObject, new Vector3(0,0,0), duration * maxSpins);
		GHTool.ScaleTo(bossScript.gameObject, new Vector3(2,2,2), duration * maxSpins);
		for ( int i=0; i<maxSpins; i++ ) 
		{
			GHTool.RotateBy(PlayScene.instance.GetCurrentBoss().body.gameObject, new Vector3(Random.Range(-0.4f, 0.4f), -0.3f, 270), duration);
			yield return new WaitForSeconds(duration);
		}
		
		GHTool.PlaySound (impactScreenSound);
		yield return new WaitForSeconds (MAX_SWIPE_TIME);
		GHTool.PlaySound (impactScreenSound);
		
		bossScript = PlayScene.instance.GetCurrentBoss();
		bossScript.AttackBoss(totalDamage, coins, WoundID.Bruise, WeaponID.None, bossScript.head);

		bossScript = PlayScene.instance.GetCurrentBoss();

		duration /= 2;
		float x = Random.Range(-0.8f, 0.8f);
		GHTool.MoveTo(bossScript.body.gameObject, new Vector3(x,0.9f,0), duration * maxSpins);
		GHTool.ScaleTo(bossScript.gameObject, new Vector3(1.4f,1.4f,1.4f), duration * maxSpins);
		for( int i=0; i < maxSpins; i++ )
		{
			GHTool.RotateBy(bossScript.body.gameObject, new Vector3(0, 0, 270f), duration);
			yield return new WaitForSeconds(duration);
		}
		
		bossScript = PlayScene.instance.GetCurrentBoss();

		GHTool.MoveTo(bossScript.body.gameObject, new Vector3(x,-0.2f,0), duration * maxSpins);
		GHTool.ScaleTo(bossScript.gameObject, new Vector3(1,1,1), duration * maxSpins);
		for( int i=0; i < maxSpins; i++ )
		{
			GHTool.RotateBy(bossScript.body.gameObject, new Vector3(0, 0, 270f), duration);
			yield return new WaitForSeconds(duration);
		}
		
		bossScript = PlayScene.instance.GetCurrentBoss();

		bossScript.body.rigidbody.isKinematic = false;
		bossScript.head.collider.isTrigger = false;
		bossScript.body.collider.isTrigger = false;
		bossScript.leftFoot.collider.isTrigger = false;
		bossScript.rightFoot.collider.isTrigger = false;
		bossScript.leftHand.collider.isTrigger = false;
		bossScript.rightHand.collider.isTrigger = false;
		
	}
}
