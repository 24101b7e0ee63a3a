/*
 * Grapple chainsaw held by drag: grabbing starts the blades and, after a delay, allows a grapple
 * that fires the hook at the boss head when the head lies within a distance band. Releasing ends
 * any grapple and, after a level-dependent delay, stops the blades and resets the hook. Blood hits
 * from the saw move the sprite through three stages, which revert on 15 s timers.
 * StopAllCoroutines on grab and on release cancels pending timers, so the blood timer is restarted
 * each time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GrappleChainsawWeaponScript : PointTowardsBossActionMeleeWeapon {
	

	
	private bool isRevvedUp=false;
	public AudioClip onSound;
	public AudioClip offSound;
	public int hitCount=0;
	public GameObject secondaryExplosion;
	public GameObject firePoint, barrelPoint;
	public GameObject grappleHook, sawPiece, grappleRope;
	bool canGrapple;
	public bool isGrappleLaunched=false;
	public float minGrappleDistance;
	public float maxGrappleDistance;
	public AudioClip launchSound;
	
	private double timestamp;
	public double fireRate = 0.2;
	public float timeToRevUp = 0.5f;
	public float[] timeToRevDownByLevel = new float[]{2.0f,4.5f};
	private bool firstGrab = true; 
	public float grapplRevTime = 1f;
	public float grappleIdleTime = 1f;

	//BLOOD STUFFS
	public GameObject bloodPrefab;
	public string bloodStringName;
	
	int bloodLevel = 0;
	int bloodTimer = 0;
	
	protected override void Start() {
		base.Start();
		stopBlades();
		GrappleChainsawSawScript iSaw = sawPiece.GetComponent<GrappleChainsawSawScript>();
		iSaw.SetSawLevel(weaponLevelInInt);
	}
	
	protected override void Update() {
		base.Update();
		// Checks at most once per fireRate seconds, and only after revUpGrappleEnum has set
		// canGrapple.
		if(canGrapple && !isGrappleLaunched && Time.fixedTime - timestamp > fireRate){
			timestamp = Time.time;
			
			BossScript boss = PlayScene.instance.GetBoss();
			
			double distX = gameObject.transform.position.x - boss.head.transform.position.x;
			double distY = gameObject.transform.position.y - boss.head.transform.position.y;
			// Compares the squared x-y distance to the head; with min 1 and max 3, an offset of
			// (2, 1) gives 5, which lies between 1 and 9, so the hook fires.
			if(distX*distX + distY*distY > minGrappleDistance*minGrappleDistance && distX*distX + distY*distY < maxGrappleDistance*maxGrappleDistance)
			{ 
				print("dist: " + (distX*distX + distY*distY) + " / " + (minGrappleDistance*minGrappleDistance));
				isGrappleLaunched = true;
				StartCoroutine(grappleLaunch(boss.head.transform.position));
			}
			// Each check restarts the auto-destroy timer, so the weapon stays alive while
			// grappling is possible.
			GetComponent<AutoDestroyObject>().ResetDestroyTimer();
		}
	}
	
	protected override void OnDragBegin() {
		base.OnDragBegin();
		StartCoroutine(revUpGrappleEnum());
		// firstGrab is true at spawn and after each full rev-down, so only then does a grab play
		// the start sound and spin the blades up.
		if (firstGrab)
		{
			firstGrab = false;
			if (onSound != null)
			{
				GHTool.PlaySound(onSound);
			}

			startBlades();
			StartCoroutine(revUpEnum(timeToRevUp));
		}
		else
		{
			// A grab during the rev-down delay cancels it, so the blades keep running.
			StopAllCoroutines();
			resumeUndoBlood();
			StartCoroutine(revUpGrappleEnum());
		}
	}
	
	protected override void OnDragEnd() {
		canGrapple = false;
		base.OnDragEnd();
		grappleHook.GetComponent<GrappleChainsawHookScript>().EndGrapple();
		// This also stops a running grappleLaunch, which leaves the hook where it is until
		// revDownEnum resets it.
		StopAllCoroutines();
		resumeUndoBlood();
		// The array has two entries by default, so weaponLevelInInt must be 0 or 1, giving 2 s or
		// 4.5 s.
		StartCoroutine(revDownEnum(timeToRevDownByLevel[weaponLevelInInt]));
	}
	
	#region Blood Functions
	
	public virtual void publicRunHitCoolDownTimer(){
		StartCoroutine(RunHitCoolDownTimer());
	}
	
	public virtual void AddBlood(){
		bloodLevel++;
		
		tk2dSprite iSprite = bloodPrefab.GetComponent<tk2dSprite>();
		int iSpriteId = 0;
		
		// Stage by bloodLevel: 1 or less uses the plain sprite, 2 uses bloodStringName plus "1",
		// and 3 and up use bloodStringName plus "2".
		if(bloodLevel >= 3){
			iSpriteId = iSprite.GetSpriteIdByName(bloodStringName + "2");
		}else if (bloodLevel == 2){
			iSpriteId = iSprite.GetSpriteIdByName(bloodStringName + "1");
		}else if (bloodLevel <= 1){
			iSpriteId = iSprite.GetSpriteIdByName("GrappleChainsaw");
		}
			//if there is a sprite bug fix it
			if(iSpriteId != 0)
				iSprite.spriteId = iSpriteId;
		
		iSprite.spriteId = iSpriteId;
		// Each hit adds 15 s and each undoBlood removes 15 s; the sprite reverts only when the
		// total reaches zero. Two hits 5 s apart give 30, which drops to 15 at 15 s and to 0 at 20
		// s.
		StartCoroutine(undoBlood(iSprite, iSprite.GetSpriteIdByName("GrappleChainsaw")));
		
		//ADDS 15 seconds
		bloodTimer = bloodTimer + 15;
	}
	
	private void resumeUndoBlood()
	{
		if(bloodTimer > 0){
			tk2dSprite iSprite = bloodPrefab.GetComponent<tk2dSprite>();
			// Pending undoBlood calls were cancelled, so the timer is set to one 15 s period with
			// one matching undo.
			bloodTimer = 15;
			StartCoroutine(undoBlood(iSprite, iSprite.GetSpriteIdByName("GrappleChainsaw")));
		}
	}
	
	private void stopBlades()
	{
		GetComponentInChildren<AutoRotateScript>().RotateFlag = false;
		AutoShakeScript[] iAutoShake = GetComponentsInChildren<AutoShakeScript>();
		foreach(AutoShakeScript iShake in iAutoShake)
		{
			iShake.shakeFlag=false;
		}
		
		GetComponent<AudioRepeatScript>().StopLoop();
		// revDownEnum sets firstGrab before calling here and plays its own off sound, so this one
		// plays only from other callers.
		if (offSound != null && !firstGrab)
		{
			GHTool.PlaySound(offSound, transform.position);
		}
		
		sawPiece.GetComponent<GrappleChainsawSawScript>().isSawOn = false;
	}
	
	private void startBlades()
	{
		GetComponentInChildren<AutoRotateScript>().RotateFlag = true;
		AutoShakeScript[] iAutoShake = GetComponentsInChildren<AutoShakeScript>();
		foreach(AutoShakeScript iShake in iAutoShake)
		{
			iShake.shakeFlag=true;
		}
		
		GetComponent<AudioRepeatScript>().StartLoop();
		sawPiece.GetComponent<GrappleChainsawSawScript>().isSawOn = true;
	}
	
	IEnumerator undoBlood(tk2dSprite iSprite, int iSpriteID)
	{
		yield return new WaitForSeconds(15f);
		bloodTimer = bloodTimer - 15;
		if(bloodTimer <= 0){
			iSprite.spriteId = iSpriteID;
			bloodLevel = 0;
		}
	}
	
	IEnumerator revUpEnum(float revTime)
	{
		yield return new WaitForSeconds(revTime);
		isRevvedUp = true;
	}
	IEnumerator revUpGrappleEnum()
	{
		yield return new WaitForSeconds(grapplRevTime);
		canGrapple = true;
	}
	
	IEnumerator revDownEnum(float revTime)
	{
		yield return new WaitForSeconds(revTime);
		isRevvedUp = false;
		firstGrab = true;
		if (offSound != null)
		{
			GHTool.PlaySound(offSound);
		}
		
		stopBlades();
		
		//Grapple reset
		GHScaledRopeScript rope = grappleRope.GetComponent<GHScaledRopeScript>();
		GrappleChainsawHookScript hook = grappleHook.GetComponent<GrappleChainsawHookScript>();
		hook.isActive = false;
		grappleHook.transform.position = barrelPoint.transform.position;
		rope.RetractRope();

		tk2dSprite grappleImage = grappleHook.GetComponent<tk2dSprite>();
		int iSpriteID = grappleImage.GetSpriteIdByName("GrappleHead");
		grappleImage.spriteId = iSpriteID;
		
		isGrappleLaunched = false;
	}
	IEnumerator grappleLaunch(Vector3 ipos)
	{
		// Keeping the hook's own z means it moves only in x and y.
		ipos.z = grappleHook.transform.position.z;
		GHScaledRopeScript rope = grappleRope.GetComponent<GHScaledRopeScript>();
		GrappleChainsawHookScript hook = grappleHook.GetComponent<GrappleChainsawHookScript>();
		hook.isActive = true;
		GHTool.PlaySound(launchSound);
		
		grappleHook.transform.position = ipos;
		rope.RescaleRope();

		tk2dSprite grappleImage = grappleHook.GetComponent<tk2dSprite>();
		int iSpriteID = grappleImage.GetSpriteIdByName("GrappleHead");
		grappleImage.spriteId = iSpriteID;
		
		
		// The hook stays out for grappleIdleTime, then returns to the barrel and allows a new
		// launch.
		yield return new WaitForSeconds(grappleIdleTime);
		
		hook.isActive = false;
		grappleHook.transform.position = barrelPoint.transform.position;
		rope.RetractRope();

		
		iSpriteID = grappleImage.GetSpriteIdByName("GrappleHead");
		grappleImage.spriteId = iSpriteID;
		
		isGrappleLaunched = false;
	}

	#endregion
	
}
