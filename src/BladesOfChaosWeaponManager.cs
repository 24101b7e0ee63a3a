/*
 * Runs a two-handed blade melee weapon. Two blade props rest at the bottom corners of the view.
 * Each tap or qualifying drag starts LaunchBlade, which picks a move from the current combo step,
 * hides the arm or arms it needs, spawns weapon objects from the base prefab and sends them along
 * named iTween paths anchored to the camera and the aim point. Spawned blades report hits through
 * RegisterBladeHitHandler, and CheckCombo compares that count with ComboNum to advance or restart
 * the chain. The hideLeftBlade and hideRightBlade countdowns bring a prop back after its slash,
 * and a boss death at combo step 12 or more completes an objective.
 */
using UnityEngine;
using System.Collections;

public class BladesOfChaosWeaponManager : WeaponManager {

	protected GameObject			Shark;
	
	/// <summary>
	/// Current step of the combo chain, which selects the move in LaunchBlade. It is raised by one
	/// after each move that actually launches, and CheckCombo wraps it to 0 once it passes 12.
	/// </summary>
	protected int ComboNum;
	public GameObject BladeProp;
	
	Vector3 leftPos = Vector3.zero;
	GameObject LeftBlade;
	/// <summary>
	/// True while the left prop is tucked away for a slash; while set, no further left-arm or dual
	/// move can launch until hideLeftBlade clears it.
	/// </summary>
	bool leftHide;
	/// <summary>
	/// Ticks of MIN_SWIPE_SPEED that hideLeftBlade still waits before restoring the left prop; dual
	/// moves that enable doShinku add comboHits to it so the arm stays away longer.
	/// </summary>
	int leftHideCount;
	int rightHideCount;
	
	bool rightHide;
	Vector3 rightPos = Vector3.zero;
	GameObject RightBlade;
	
	/// <summary>
	/// Hits counted since the chain last restarted. CheckCombo requires it to reach ComboNum on
	/// even steps, and RegisterBladeHitHandler clamps it to ComboNum.
	/// </summary>
	public int BladeHitCount;
	
	protected double timestamp;
	protected double updateTime = 0.03;
	public double startUpTime = 2.0;

	private Camera fpscamera;
	private Camera mainCamera;
	private Vector3 lastCameraPos = Vector3.zero;
	bool canCameraShake = true;
	public BladesOfChaosWeaponManager		() {
	}

	
	/// <summary>
	/// Makes two copies of BladeProp and parks them at (-0.8, -0.8, -0.8) and (0.8, -0.8, -0.8).
	/// The right copy gets a negative x scale so it mirrors the left, and the two are tilted -30
	/// and +30 degrees. PlayScene.instance must already exist here, since its cameras are read at
	/// the end.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		LeftBlade = Instantiate(BladeProp) as GameObject ;
		leftPos.x = -0.8f;
		leftPos.y = -0.8f;
		leftPos.z = -0.8f;
		LeftBlade.transform.position = leftPos;
		
		RightBlade = Instantiate(BladeProp) as GameObject ;
		rightPos.x = 0.8f;
		rightPos.y = -0.8f;
		rightPos.z = -0.8f;
		RightBlade.transform.position = rightPos;
		
		Vector3 modelScale = LeftBlade.gameObject.transform.localScale;
		modelScale.x = 1.5f;
		modelScale.y = 1.5f;
	
		LeftBlade.gameObject.transform.localScale = modelScale;
		LeftBlade.gameObject.transform.Rotate(0,0,-30);
		
		modelScale = RightBlade.gameObject.transform.localScale;
		modelScale.x = -1.5f;
		modelScale.y = 1.5f;
		RightBlade.gameObject.transform.localScale = modelScale;
		RightBlade.gameObject.transform.Rotate(0,0,30);
		
		
		fpscamera = PlayScene.instance.FPSCamera; 
		
		fpscamera.enabled = true;
		
	    mainCamera = PlayScene.instance.mainCamera;	
	}



	/// <summary>
	/// Because it does not call base, the base class's per-frame work does not run for this
	/// manager; firing comes only from WeaponManagerAction.
	/// </summary>
	protected override void Update()
	{
	}
	

	
	/// <summary>
	/// Returns null; blades are spawned in LaunchBlade by calling base.CreateWeapon with the weapon
	/// prefab.
	/// </summary>
	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{
		return null;
	}
	
	/// <summary>
	/// Shrinks both props toward zero over 0.3 s, keeping the right one's x scale negative so its
	/// mirrored sign holds, and switches off their particle renderers; ReselectWeaponManager
	/// reverses both.
	/// </summary>
	public override  void DeselectWeaponManager()
	{
		GHTool.ScaleTo(LeftBlade.gameObject, new Vector3(0.000001f,0.0f,0.0f), 0.3f);
		GHTool.ScaleTo(RightBlade.gameObject, new Vector3(-0.000001f,0.0f,0.0f), 0.3f);

		LeftBlade.GetComponent<BladesOfChaosWeaponPropScript>().TurnOffPs();
		RightBlade.GetComponent<BladesOfChaosWeaponPropScript>().TurnOffPs();
		
	}
	/// <summary>
	/// Detaches this handler from the weapon before the base cleanup, so the destroyed weapon's
	/// delegate no longer points back at this manager.
	/// </summary>
	protected override void DestroyWeaponHandler	(WeaponScript iWeaponScript)
	{
		iWeaponScript.destroyWeaponDelegate -= DestroyWeaponHandler;
		
		base.DestroyWeaponHandler(iWeaponScript);
	}
	
	/// <summary>
	/// Destroys both props first, then returns the base class's enumerator unchanged for the caller
	/// to run.
	/// </summary>
	protected override IEnumerator DestroyManagerSoon()
	{
		
		Destroy(LeftBlade);
		Destroy(RightBlade);
		
		return base.DestroyManagerSoon();
	}
	
	public override void InitWeaponManager(WeaponID iWeaponID)
	{
		base.InitWeaponManager(iWeaponID);	
	}
	
	protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim)
	{
	}
	
	
	/// <summary>
	/// Restores the props to their resting scale of ±1.5 over 0.3 s, turns their particles back on
	/// and re-enables the first-person camera.
	/// </summary>
	public override  void ReselectWeaponManager()
	{
		GHTool.ScaleTo(LeftBlade.gameObject, new Vector3(1.5f,1.5f,0.0f), 0.3f);
		GHTool.ScaleTo(RightBlade.gameObject, new Vector3(-1.5f,1.5f,0.0f), 0.3f);
		
		LeftBlade.GetComponent<BladesOfChaosWeaponPropScript>().TurnOnPs();
		RightBlade.GetComponent<BladesOfChaosWeaponPropScript>().TurnOnPs();

		fpscamera.enabled = true;
		
	}
	
	/// <summary>
	/// Subscribes to the static boss death event; OnDestroy removes the same handler, and the two
	/// must stay paired so the static delegate holds no destroyed manager.
	/// </summary>
	protected override void Start()
	{
		BossScript.bossDeathDelegate += BossDeathHandler;
		
	}
	
	/// <summary>
	/// A touch begin always fires and resets the auto-fire timer. A move fires only when
	/// coolDownTimer has run out, initialAutoFireTimer has dropped below zero and canAutoFire is
	/// set, and then it reloads the cooldown for the current level. In both cases the slash aims at
	/// the touch's start point, not its end.
	/// </summary>
	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
	    bool						Fired = false;
    
// tap
        if(iTouchType == TouchType.OnBegan)
        {
            initialAutoFireTimer = coolDownInitialAutoFire;
			isAutoFiring = false;
			swipeTimer = 1.0f;
           Fired = true;
        }
		else if(coolDownTimer <= 0)
		{
			if(iTouchType == TouchType.OnMoved)
			{
				if(initialAutoFireTimer >= 0.0f || !canAutoFire)
				{
					
				}
				else	
				{
		           Fired = true;
	               isAutoFiring = true;
		
					coolDownTimer = coolDownAutoFire[GetWeaponLevel()];
				}
			}
			
		}
		if (Fired)
		   StartCoroutine(LaunchBlade(iBeganPos));
  }
  
 /// <summary>
 /// Performs one move as a coroutine. It snapshots the arm flags, gets the step from CheckCombo,
 /// and sets path, rotations, timing, repeats and doShinku settings per step. Even steps use the
 /// right arm and odd steps the left, except 11, which uses the right, and 10 and 12, which use
 /// both. It hides the needed prop only if that arm is free, waits hideBladeActionTime, then
 /// launches repeats + 1 slashes spaced actionTime - MIN_SWIPE_SPEED apart.
 /// </summary>
 public IEnumerator   LaunchBlade(Vector3 aimPosition) {
 		Vector3 BladeStartPos	= Vector3.zero;
 		string  pathName = string.Empty;
 		float initRotation = 0.0f;
 		float finalRotation = 90.0f;
 		
 		float rotationTime = 0.5f;
 		bool directionBlade = true;    
    	// Copied at entry: arms[0] is the right arm's hidden flag and arms[1] the left's, indexed
    	// by armUsed, so field changes made after this point are not seen by this call.
    	bool [] arms = {rightHide, leftHide};
    	int armUsed = 0;
		Vector3[] pathNodeList = {Vector3.zero, Vector3.zero};
		
		string  pathName2 = string.Empty;
 		bool dualBlade = false;
		Vector3 BladeStartPos2	= Vector3.zero;
 		Vector3[] pathNodeList2 = {Vector3.zero, Vector3.zero};
		float initRotation2 = 0.0f;
 		float finalRotation2 = 90.0f;
 		float rotationTime2 = 0.5f;
    	
    	int repeats = 0;
    	BossScript BS = PlayScene.instance.GetBoss();
        // CheckCombo may reset ComboNum to 0 when the previous even step was not backed by enough
        // hits, so the switch below starts the chain over.
        ComboNum = CheckCombo();
        
        int comboHits = 2;
        float actionTime = 1.3f;
        float hideBladeActionTime = 0.3f;
        
		bool willPauseHit = false;
		bool neverPauseHit = false;
		
		bool doTimeScale = false;
		float timeScaleMagnitude = 0.5f;
		float timeScaleDuration = 1.0f;
		
        // Cases that set only x on nodes 1 and 2 keep the stored path's height but bend it
        // sideways through the aim; for step 0 with aim x = 1.0 those nodes get x = 1.2 and 0.8.
        // Cases setting y bend it vertically the same way, and steps 4 to 7 put both nodes exactly
        // on the aim x.
        switch(ComboNum){
            case 0:
                pathName = "BladePathR_1";
                pathNodeList = GetPaths(pathName);
                pathNodeList[1].x = aimPosition.x + 0.2f;
                pathNodeList[2].x = aimPosition.x - 0.2f;
				break;
			
			case 1:
                pathName = "BladePathL_1";
				pathNodeList = GetPaths(pathName);
                pathNodeList[1].x = aimPosition.x - 0.2f;
                pathNodeList[2].x = aimPosition.x + 0.2f;
				finalRotation = -90;
				directionBlade = false;
				armUsed = 1;
				break;
			
			case 2:
				pathName = "BladePathR_2";
				pathNodeList = GetPaths(pathName);
                pathNodeList[1].y = aimPosition.y + 0.2f;
                pathNodeList[2].y = aimPosition.y - 0.2f;
				initRotation = -20;
				
				finalRotation = 0;
				rotationTime = 0.3f;
				actionTime = 1.3f;
				
				break;
				
			case 3:
				pathName = "BladePathL_2";
				pathNodeList = GetPaths(pathName);
                pathNodeList[1].y = aimPosition.y + 0.2f;
                pathNodeList[2].y = aimPosition.y - 0.2f;
				initRotation = 20.0f;
				
				finalRotation = 0.0f;
				directionBlade = false;
				rotationTime = 0.3f;
				actionTime = 1.3f;
				armUsed = 1;
				break;
				
			case 4:
				pathName = "BladePathR_3";
				pathNodeList = GetPaths(pathName);
                pathNodeList[1].x = aimPosition.x;
                pathNodeList[2].x = aimPosition.x;
				initRotation = 180.0f;
				
				finalRotation = 0.0f;
				rotationTime = 0.3f;
				actionTime = 1.3f;
				break;
			
			case 5:
				pathName = "BladePathL_3";
				pathNodeList = GetPaths(pathName);
                pathNodeList[1].x = aimPosition.x;
                pathNodeList[2].x = aimPosition.x;
				initRotation = -180.0f;
				
				finalRotation = 0.0f;
				directionBlade = false;
				rotationTime = 0.3f;
				actionTime = 1.3f;
				armUsed = 1;
				break;
				
			case 6:
				pathName = "BladePathR_4";
				pathNodeList = GetPaths(pathName);
                pathNodeList[1].x = aimPosition.x;
                pathNodeList[2].x = aimPosition.x;
				initRotation = 0.0f;
				
				finalRotation = 180.0f;
				rotationTime = 0.3f;
				repeats = 1;
				actionTime = 0.7f;
				break;
				
			case 7:
				pathName = "BladePathL_4";
				pathNodeList = GetPaths(pathName);
                pathNodeList[1].x = aimPosition.x;
                pathNodeList[2].x = aimPosition.x;
				initRotation = 0.0f;
				
				finalRotation = -180.0f;
				directionBlade = false;
				rotationTime = 0.3f;
				repeats = 1;
				actionTime = 0.7f;
				armUsed = 1;
				break;
				
			case 8:
				pathName = "BladePathL_5";
				pathNodeList = GetPaths(pathName);
                for(int i = 0; i < pathNodeList.Length; i ++)
                {
                    // GetPaths has already added the camera position, so adding aimPosition and
                    // subtracting the camera again leaves each node at its stored offset plus
                    // aimPosition; a stored node (0, 1, 0) with aim (2, 0, 5) ends at (2, 1, 5).
                    pathNodeList[i] = pathNodeList[i] + aimPosition - mainCamera.transform.position;
                }
				initRotation = 0.0f;
				
				finalRotation = 90.0f;
				rotationTime = 0.9f;
				actionTime = 0.9f;
				break;
				
			case 9:
				pathName = "BladePathR_5";
				pathNodeList = GetPaths(pathName);
                for(int i =0; i < pathNodeList.Length; i ++)
                {
                    pathNodeList[i] = pathNodeList[i] + aimPosition - mainCamera.transform.position;
                }

				initRotation = 0.0f;
				
				finalRotation = -90.0f;
				directionBlade = false;
				rotationTime = 0.9f;
				armUsed = 1;
				actionTime = 0.9f;
				break;
			
			case 10:	
				dualBlade = true;
				pathName = "dualBladePathL_1";
				pathName2 = "dualBladePathR_1";
				pathNodeList = GetPaths(pathName);
				pathNodeList2 = GetPaths(pathName2);
				
                pathNodeList[1].x = aimPosition.x + 0.2f;
                pathNodeList[1].y = aimPosition.y - 0.2f;
                pathNodeList[2].x = aimPosition.x - 0.2f;
                pathNodeList[2].y = aimPosition.y + 0.2f;
                pathNodeList2[1].x = aimPosition.x - 0.2f;
                pathNodeList2[1].y = aimPosition.y - 0.2f;
				pathNodeList2[2].x = aimPosition.x + 0.2f;
				pathNodeList2[2].y = aimPosition.y + 0.2f;
				
				
			
				initRotation = 0.0f;
				initRotation2 = 0.0f;
				finalRotation = 90.0f;
				
				directionBlade = false;
				
				rotationTime = 0.9f;
				rotationTime2 = 0.9f;
				armUsed = 1;
				

				finalRotation2 = -90.0f;
				
				directionBlade = false;
			
				armUsed = 1;
				
				// Keeps doShinku off for this move even when the random roll or willPauseHit would
				// turn it on.
				neverPauseHit = true;

				repeats = 2;
				break;
				
			case 11:
				pathName = "BladePathR_1";
				pathNodeList = GetPaths(pathName);
                pathNodeList[1].x = aimPosition.x + 0.2f;
                pathNodeList[2].x = aimPosition.x - 0.2f;
            
				// Step 11 forces doShinku with five hits and slows time to 0.6 for one second on
				// each slash.
				comboHits = 5;
				doTimeScale = true;
				timeScaleMagnitude = 0.6f;
				timeScaleDuration = 1.0f;
				
				willPauseHit = true;
				break;
				
			case 12:	
				dualBlade = true;
				
				
				pathName = "BladePathR_2";
				pathNodeList = GetPaths(pathName);
                pathNodeList[1].y = aimPosition.y + 0.2f;
                pathNodeList[2].y = aimPosition.y - 0.2f;
               
				initRotation = -20.0f;
				
				finalRotation = 0.0f;
				rotationTime = 0.3f;
				comboHits = 4;
				  
				willPauseHit = true;
			
				pathName2 = "BladePathL_2";
				
				pathNodeList2 = GetPaths(pathName2);
                pathNodeList2[1].y = aimPosition.y + 0.2f;
                pathNodeList2[2].y = aimPosition.y - 0.2f;
                
				initRotation2 = 20.0f;
				finalRotation2 = 0.0f;
				directionBlade = false;
				
				rotationTime2 = 0.3f;
				armUsed = 1;
				break;
        }

		// Subtracts the camera offset that GetPaths added; the spawned blade and the hidden prop
		// are both placed at this value.
		BladeStartPos = pathNodeList[0] - mainCamera.transform.position;
		BladeStartPos2 = pathNodeList2[0] - mainCamera.transform.position;
        bool canFire = false;
        
		// At most one of these branches runs. A single-arm move needs its own arm free, and a dual
		// move needs both free. If none matches, canFire stays false, nothing launches after the
		// wait and ComboNum is not advanced.
		if(!directionBlade && !arms[armUsed] && !dualBlade)
		{
			// The left prop shrinks to zero and slides to the move's start as its particles go
			// off; leftHide then blocks further left moves until hideLeftBlade restores it.
			GHTool.ScaleTo(LeftBlade.gameObject, new Vector3(0.0f,0.0f,0.0f), hideBladeActionTime);
			GHTool.MoveTo(LeftBlade.gameObject, BladeStartPos, hideBladeActionTime);
			leftHide = true;

			LeftBlade.GetComponent<BladesOfChaosWeaponPropScript>().TurnOffPs();
			canFire = true;
		
		
            ComboNum++;	
		}
		else if (directionBlade && !arms[armUsed] && !dualBlade){
			GHTool.ScaleTo(RightBlade.gameObject, new Vector3(-0.000001f,0.0f,0.0f), hideBladeActionTime);
			
			GHTool.MoveTo(RightBlade.gameObject, BladeStartPos, hideBladeActionTime);
			rightHide = true;

			RightBlade.GetComponent<BladesOfChaosWeaponPropScript>().TurnOffPs();
			canFire = true;
			
            ComboNum++;	
		}
		else if (!arms[0] && !arms[1] && dualBlade) {
			GHTool.ScaleTo(LeftBlade.gameObject, new Vector3(0.0f,0.0f,0.0f), hideBladeActionTime);
			GHTool.MoveTo(LeftBlade.gameObject, BladeStartPos, hideBladeActionTime);
			leftHide = true;

			LeftBlade.GetComponent<BladesOfChaosWeaponPropScript>().TurnOffPs();

			GHTool.ScaleTo(RightBlade.gameObject, new Vector3(-0.000001f,0.0f,0.0f), hideBladeActionTime);
			
			GHTool.MoveTo(RightBlade.gameObject, BladeStartPos2, hideBladeActionTime);
			rightHide = true;

			RightBlade.GetComponent<BladesOfChaosWeaponPropScript>().TurnOffPs();
			
			canFire = true;
			ComboNum++;
		}
		
		//wait so it can hide..
		yield return new WaitForSeconds(hideBladeActionTime);
		
		
/*  Dual slash is off...fire away */
		if  (canFire && !dualBlade){  	
			// Runs repeats + 1 times; steps 6 and 7 set repeats to 1, so they slash twice, 0.7 -
			// MIN_SWIPE_SPEED seconds apart.
			for(int i = 0; i <= repeats; i++)
			{	
				if(doTimeScale){
					PlayScene.instance.AlterTime(timeScaleMagnitude, timeScaleDuration);
				}
				
				BladeOfChaosWeaponScript	blade						= (BladeOfChaosWeaponScript)base.CreateWeapon(weaponPrefab, BladeStartPos, BladeStartPos, 0.0f, TouchType.OnBegan);
				
	 
				// Random.Range with integers excludes the upper bound, so the roll is 1 to 99 and
				// 11 of those 99 values enable doShinku; willPauseHit forces it instead.
				if(Random.Range(1,100) < 12 || willPauseHit ){	
					if(!neverPauseHit){
						blade.doShinku = true;
						blade.shinkuHits = comboHits;
					}
				}	
			
				blade.registerBladeHit += RegisterBladeHitHandler;
				blade.gameObject.transform.position = BladeStartPos;
			
				
				blade.StartTrail();
				// The dragger is moved to the path's fourth node and detached as a kinematic body,
				// so every path used here needs at least four nodes.
				blade.dragger.gameObject.transform.position = pathNodeList[3];
			
				blade.dragger.gameObject.transform.parent = null;
				blade.dragger.gameObject.rigidbody.isKinematic = true;
				iTween.MoveTo	(blade.gameObject, iTween.Hash("path", pathNodeList, "time", actionTime));
			
				Quaternion iRotation = Quaternion.Euler(0, 0, initRotation);
				blade.gameObject.transform.rotation = iRotation;
			
				// A right-arm slash flips the spawned blade's x scale, matching the mirrored right
				// prop.
				if(directionBlade)
				{
					Vector3 scale = blade.gameObject.transform.localScale;
					scale.x *= -1;
					blade.gameObject.transform.localScale =scale;
				}
				GHTool.RotateTo(blade.gameObject, new Vector3(0, 0, finalRotation), rotationTime);

 				GHTool.PlaySound(blade.creationSounds[0]);
				
				yield return new WaitForSeconds(actionTime - MIN_SWIPE_SPEED);
			}
			
			// If this side is still flagged hidden, its countdown coroutine is stopped and
			// restarted by name, so only the latest one runs. Otherwise ten more ticks are added
			// to its counter.
			if(!directionBlade)
			{
				if(leftHide)
				{
					StopCoroutine("hideLeftBlade");
			
					StartCoroutine("hideLeftBlade");
					}else{
					leftHideCount+=10;
				}
			}
			else if(directionBlade)
			{
				if(rightHide)
				{
						StopCoroutine("hideRightBlade");
					StartCoroutine("hideRightBlade");
				}else{
					rightHideCount+=10;
				}
			}
		}
		
		
		
		
/*  Dual slash is on...fire away (BUT with 2 sets of attacks) */
		else if (canFire && dualBlade) {
		
			// Both blades are spawned on each pass; step 10 sets repeats to 2, giving three pairs.
			for(int i = 0; i <= repeats; i++)
			{
				if(doTimeScale){
					PlayScene.instance.AlterTime(timeScaleMagnitude, timeScaleDuration);
				}
				
				BladeOfChaosWeaponScript		blade						= (BladeOfChaosWeaponScript)base.CreateWeapon(weaponPrefab, BladeStartPos, BladeStartPos, 0.0f, TouchType.OnBegan);
				blade.registerBladeHit += RegisterBladeHitHandler;
				blade.gameObject.transform.position = BladeStartPos;
				
				
				blade.StartTrail();
				blade.dragger.gameObject.transform.position = pathNodeList[3];

				blade.dragger.gameObject.transform.parent = null;
				blade.dragger.gameObject.rigidbody.isKinematic = true;
				iTween.MoveTo	(blade.gameObject, iTween.Hash("path", pathNodeList, "time", actionTime));
				
				Quaternion iRotation = Quaternion.Euler(0, 0, initRotation);
				blade.gameObject.transform.rotation = iRotation;
				
				GHTool.RotateTo(blade.gameObject, new Vector3(0, 0, finalRotation), rotationTime);

				
				BladeOfChaosWeaponScript		bladeRight						= (BladeOfChaosWeaponScript)base.CreateWeapon(weaponPrefab, BladeStartPos2, BladeStartPos2, 0.0f, TouchType.OnBegan);
				bladeRight.registerBladeHit += RegisterBladeHitHandler;
				bladeRight.gameObject.transform.position = BladeStartPos;
				
				
				bladeRight.StartTrail();
				bladeRight.dragger.gameObject.transform.position = pathNodeList2[3];

				bladeRight.dragger.gameObject.transform.parent = null;
				bladeRight.dragger.gameObject.rigidbody.isKinematic = true;
				iTween.MoveTo	(bladeRight.gameObject, iTween.Hash("path", pathNodeList2, "time", actionTime));
				
				
				Quaternion iRotation2 = Quaternion.Euler(0, 0, initRotation2);
				bladeRight.gameObject.transform.rotation = iRotation2;
				
				Vector3 scale = blade.gameObject.transform.localScale;
				scale.x *= -1;
				blade.gameObject.transform.localScale =scale;
				GHTool.RotateTo(bladeRight.gameObject, new Vector3(0f, 0f, finalRotation2), rotationTime2);

				GHTool.PlaySound(blade.creationSounds[0]);
				
				// Here the roll passes on 19 of 99 values. When doShinku is set, both hide
				// counters also grow by comboHits, so each prop stays away that many extra ticks.
				if(Random.Range(1,100) < 20 || willPauseHit){	
					if(!neverPauseHit){
						blade.doShinku = true;
						blade.shinkuHits = comboHits;
				
						bladeRight.doShinku = true; 
						bladeRight.shinkuHits = comboHits;
			
						leftHideCount += comboHits;
						rightHideCount += comboHits;
					}
				}

				yield return new WaitForSeconds(actionTime - MIN_SWIPE_SPEED);
			}
								
			// After a dual move, both props are always scheduled to return.
			StopCoroutine("hideLeftBlade");
			StartCoroutine("hideLeftBlade");
			
			StopCoroutine("hideRightBlade");
			StartCoroutine("hideRightBlade");
		}
        
    }
	
	/// <summary>
	/// Serves as the hit delegate for every spawned blade. Each hit adds one. Once the count
	/// reaches ComboNum it is clamped there, the camera shakes and true is returned; otherwise
	/// false. With ComboNum 4 and three earlier hits, the fourth hit returns true, and later hits
	/// keep the count at 4.
	/// </summary>
	public bool  RegisterBladeHitHandler() {
		
		
		BladeHitCount++;
		if ( BladeHitCount >= ComboNum &&  canCameraShake){
			BladeHitCount = ComboNum;
			PlayScene.instance.mainCameraScript.shakeCamera(0.115f,0.007f);
			
			return true;
		}
		
		
		return false;
		
	}
	
	/// <summary>
	/// Decides which step LaunchBlade plays. Past 12 the chain wraps to 0 and hits clear. Odd steps
	/// pass through unchecked. A nonzero even step is kept only when BladeHitCount has reached it;
	/// otherwise both reset to 0. For example, ComboNum 4 with 3 hits returns 0, while with 5 hits
	/// it returns 4 and trims the count to 4.
	/// </summary>
	public int  CheckCombo() {
		
      if(ComboNum > 12)
      {
      	ComboNum = 0;
      	BladeHitCount = 0;
      }
        if (ComboNum != 0 && ComboNum % 2 == 0) {
            
            print("Combo :" + ComboNum + " / HitNum " + BladeHitCount);

            if(ComboNum <= BladeHitCount)
            {
            	BladeHitCount = ComboNum;
                return ComboNum;
            }
            else
            {
            	BladeHitCount = 0;
                return 0;
            }
        }
		
		
		return ComboNum;
	}
	
	/// <summary>
	/// Waits one MIN_SWIPE_SPEED per remaining tick, rereading the counter each time, so ticks
	/// added meanwhile lengthen the wait. It then clears leftHide, drops the prop to y = -2 and
	/// brings it back to its rest position and 1.5 scale over 0.2 s with particles on.
	/// </summary>
	public IEnumerator hideLeftBlade()
	{
		while(leftHideCount > 0)
		{
			yield return new WaitForSeconds(MIN_SWIPE_SPEED);
			leftHideCount--;		
		}
		
        leftHide = false;
		Vector3 tempPos = leftPos;
		tempPos.y = -2.0f;
		LeftBlade.transform.position = tempPos; 

		GHTool.ScaleTo(LeftBlade.gameObject, new Vector3(1.5f,1.5f,0.0f), 0.2f);
		
		GHTool.MoveTo(LeftBlade.gameObject, leftPos, 0.2f);	
		
		LeftBlade.GetComponent<BladesOfChaosWeaponPropScript>().TurnOnPs();
	}
	
	/// <summary>
	/// Mirrors hideLeftBlade for the right prop, restoring its negative x scale.
	/// </summary>
	public IEnumerator hideRightBlade()
	{
		while(rightHideCount > 0)
		{
			yield return new WaitForSeconds(MIN_SWIPE_SPEED);
			rightHideCount--;		
		}
        rightHide = false;
		Vector3 tempPos = rightPos;
		tempPos.y = -2.0f;
		RightBlade.transform.position = tempPos; 
		GHTool.ScaleTo(RightBlade.gameObject, new Vector3(-1.5f,1.5f,0.0f), 0.2f);
		GHTool.MoveTo(RightBlade.gameObject, rightPos, 0.2f);	
		RightBlade.GetComponent<BladesOfChaosWeaponPropScript>().TurnOnPs();
	}
	
	

    /// <summary>
    /// Looks up an iTween path by its lowercased name and shifts every node by the main camera
    /// position, so stored paths are treated as relative to the camera. It returns null for an
    /// unknown name.
    /// </summary>
    public Vector3[] GetPaths(string pathName)
	{
		
        pathName = pathName.ToLower();

        Vector3[] iPathArray = {Vector3.zero, Vector3.zero};
        if (iTweenPath.paths.ContainsKey (pathName)) {
				iPathArray = iTweenPath.GetPath(pathName);
				for(int i = 0; i < iPathArray.Length; i++)
				{
                	iPathArray[i] = iPathArray[i] + mainCamera.transform.position;
				}
				
				return iPathArray;
		}
		
        return null;
	}
	
	/// <summary>
	/// Calls DestroyWeapon on the blade after iTime seconds.
	/// </summary>
	private IEnumerator AutoDestroyWeapon(BladeOfChaosWeaponScript bladeweapon, float iTime)
	{
		yield return new WaitForSeconds(iTime);
			
		bladeweapon.DestroyWeapon();
	}
	    
    private IEnumerator DestroyObject(GameObject gameObj, float iTime)
	{
		yield return new WaitForSeconds(iTime);
			
		Destroy(gameObj);
	}
	
	/// <summary>
	/// Completes Objective63 when a boss dies while the chain stands at step 12 or higher and that
	/// objective is currently showing.
	/// </summary>
	protected void BossDeathHandler(bool iIsDramaticKill, BossID iBossID, WeaponID iWeaponID, BodyPart iBodyPart)
	{
print(ComboNum) ;
		if(ComboNum >= 12)
		{
			if(GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective63).objectiveState == ObjectiveState.Showing)
			{
				GameModel.instance.CompleteObjective(ObjectiveID.Objective63);
				
			}
			
		}
		
	}
	
	/// <summary>
	/// Removes the boss death handler before the base teardown.
	/// </summary>
	protected override void OnDestroy()
	{
		BossScript.bossDeathDelegate -= BossDeathHandler;
		base.OnDestroy();
		
	}
}
