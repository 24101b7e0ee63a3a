using UnityEngine;
using System.Collections;

/// <summary>
/// Touch-driven nuke: hold to aim at the boss head, keep moving the touch after the aim timer
/// passes launchTime to launch, then the weapon stays locked until the nuke lands plus
/// mushroomTime.
/// </summary>
public class NuclearWeaponManagerScript : FPSWeaponManager
{
	public NukeAimScript nukeAimScript;
	
	public AudioClip launchDetectedSound;
	public AudioClip launchSound;
	public float launchVolume = .8f;
	public AudioClip laserSound;
	public AudioClip aimingSound;
	
	public float nukeStartY = 2.5f;
	
	protected bool launched;
	
	/// <summary>
	/// Must stay below NukeAimScript.launchDuration (3.5), because the aim timer is clamped there
	/// and launch needs timer &gt; launchTime.
	/// </summary>
	private float launchTime = 2.5f; //time that nuke is aiming
	private float flyTime = 2.0f; //how long the nuke flies before it is created
	private float mushroomTime = 10f; //how long to wait before the nuke can be launched again
	protected bool canLaunchAgain = true;
	
	protected float startLaunchTime = -1f; //the time you started touching the button
	private bool touchBeginInCoolDown;
	private float touchCoolDownTime = 1.5f; //if began touch within cool down, then no aim is done
	
	protected float launchedTime = -100f;
	
	protected override void Start ()
	{
		base.Start();
	}
	
	protected override void Update ()
	{
		base.Update ();
	}
	
	/// <summary>
	/// Plays the aiming cue at 0.5s and again at 1.3s, each time only if aiming is still live and
	/// no launch is pending, so a quick release stays silent.
	/// </summary>
	private IEnumerator PlayAimingSoundSoon(Vector3 iPos)
	{
		float aimVolume = .4f;
		yield return new WaitForSeconds(.5f);
		if (canLaunchAgain && nukeAimScript.isAiming)
		{
			GHTool.PlaySound(aimingSound, iPos, aimVolume);
		}
		yield return new WaitForSeconds(.8f);
		if (canLaunchAgain && nukeAimScript.isAiming)
		{
			GHTool.PlaySound(aimingSound, iPos, aimVolume);
		}
	}
	
	//cool down after began touch, so wouldnt press twice
	//specifically made for fps weapons, when moved away from camera it prevents the second press 
	private IEnumerator StartTouchBeginCoolDown()
	{
		// Blocks a second OnBegan for touchCoolDownTime seconds, even when the touch before it
		// bailed out for lack of a head.
		touchBeginInCoolDown = true;
		yield return new WaitForSeconds(touchCoolDownTime);
		touchBeginInCoolDown = false;
	}
	
	public override void WeaponManagerAction( GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType )
	{
		//follow camera
		theTransform.position = new Vector3(maincamera.transform.position.x, 
											theTransform.position.y, 
											theTransform.position.z);
		
		// Moved and Ended are handled with no cool-down check; only Began is gated.
		if(iTouchType == TouchType.OnBegan)
		{
			//if not in cool down, start aiming nuke
			if(touchBeginInCoolDown == false && canLaunchAgain)
			{
				StartCoroutine(StartTouchBeginCoolDown());
				Transform headTransform = PlayScene.instance.GetCurrentBoss().headTransform;
				//dont start aiming if no head transform can be found
				if (headTransform == null)
				{
					print ("NULL HEAD");
					return;
				}
				
				GHTool.PlaySound(laserSound, headTransform.position);
				StartCoroutine(PlayAimingSoundSoon(headTransform.position));
				
				nukeAimScript.StartAiming(headTransform);
			}
		}
		else if(iTouchType == TouchType.OnMoved)
		{
			// A Moved event arrives many times per touch, but ExecuteLaunch clears canLaunchAgain
			// on its first step, so only one launch fires per cycle.
			if(canLaunchAgain && nukeAimScript.timer > launchTime)
			{
				startLaunchTime = -1f; //first make it reset
				
				// play launch sound
				Transform headTransform = PlayScene.instance.GetCurrentBoss().headTransform;
				// If the boss has no head, the sound falls back to the touch end position.
				Vector3 soundPosition = iEndedPos;
				if (headTransform != null)
				{
					soundPosition = headTransform.position;
				}
				if (launchSound != null)
				{
					GHTool.PlaySound(launchSound, soundPosition, launchVolume);
				}
				if (launchDetectedSound != null)
				{
					GHTool.PlaySound(launchDetectedSound, soundPosition);
				}
				
				launchedTime = Time.time;
				
				LaunchNuke();
			}
		}
		else if(iTouchType == TouchType.OnEnded)
		{
			//make it not aim anymore
			if (!launched)
			{
				nukeAimScript.StopAiming();
			}
		}
	}
	
	protected void LaunchNuke()
	{
		StartCoroutine(ExecuteLaunch());
	}
	
	/// <summary>
	/// Timeline: flyTime (2s) with no nuke, then the nuke spawns, then mushroomTime (10s) before a
	/// new launch; that makes a 12s cycle.
	/// </summary>
	protected IEnumerator ExecuteLaunch()
	{
		launched = true;
		canLaunchAgain = false;
		
		yield return new WaitForSeconds(flyTime);
		CreateNuke();
		launched = false;
		StartCoroutine(nukeAimScript.StopAimingSoon(.5f));
		
		yield return new WaitForSeconds(mushroomTime);
		print ("CAN LAUNCH AGAIN");
		canLaunchAgain = true;
	}
	
	protected WeaponScript CreateNuke()
	{
		//instantiate weapon
		WeaponScript weaponScript = null;
		
		int weaponLevel = GetWeaponLevel ();
		
		//get position
		Transform headTransform = PlayScene.instance.GetBossHeadTransform();
		// With no head the nuke drops at x = 0.
		float x = 0;
		if (headTransform != null) 
		{
			x = headTransform.position.x;
		}
		
		GameObject weaponGO = WeaponManagerHandler.InstantiateWeapon( weaponPrefab, new Vector3(x, nukeStartY, 0f));
		
		if (weaponGO != null)
		{
			weaponScript = weaponGO.GetComponent<WeaponScript>();
			// This passes GameModel's level for weaponID rather than the weaponLevel just read;
			// the two are kept as they stand.
			weaponScript.InitWeaponScript(gameObject, new Vector3(x, nukeStartY, 0f), GameModel.instance.GetWeaponLevel(weaponID));

			//Move bullet downwards
			Vector3 weaponRotate = new Vector3(0, -1f, 0);
            // Faces the nuke down and keeps only the z/w quaternion parts, so the result stays a
            // rotation in the screen plane.
            Quaternion theRotation = Quaternion.LookRotation(weaponRotate, new Vector3(0, 0, -1));
            theRotation.x = 0;
            theRotation.y = 0;
            weaponScript.transform.rotation = theRotation;
		}
		
		return weaponScript;
	}
}
