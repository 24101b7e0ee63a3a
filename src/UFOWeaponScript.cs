/*
 * The UFO rides as a child of the main camera. It slides in from just above the top of the view,
 * then bobs up and down while easing toward the boss's x position. Every ten seconds, or when
 * WeaponAction is called, it randomly starts one action: a tractor beam, a beam-up projectile or a
 * black hole. No new action can start until actionActiveTimer runs out, and then Update cleans up.
 * On the tractor beam path, OnTriggerStay finds a boss body part near the UFO and AttachToUFO pins
 * the head under it with a FixedJoint, damaging the boss every half second. DestroyUFOSoon waits
 * DestroyTime seconds and for any running action to end, then flies the UFO away and destroys it.
 */
using System.Collections;
using UnityEngine;

public class UFOWeaponScript : WeaponScript {
	public UFOTractorBeamScript tractorBeam;
	
	public GameObject beamPrefab;
	public GameObject blackHolePrefab;
	public GameObject lights;
	public AudioClip electricAttackSound;
	
	protected BossScript boss;
	
	/// <summary>
	/// Seconds after Start before DestroyUFOSoon stops movement and begins the exit.
	/// </summary>
	public float DestroyTime = 30;
	
	/// <summary>
	/// Counts down in Update. While it is positive and isPlayAction is set, WeaponAction refuses
	/// new actions. When it reaches zero, the joint and the beam are torn down.
	/// </summary>
	float actionActiveTimer = 0;
	bool isPlayAction = false;
	
	/// <summary>
	/// True only while the beam is still searching. It is cleared on attach so OnTriggerStay
	/// attaches just once per beam.
	/// </summary>
	bool isTractorBeamActive = false;
	/// <summary>
	/// Created in AttachToUFO. The damage loop there runs only while this joint exists, so
	/// destroying it ends the loop.
	/// </summary>
	FixedJoint joint;
	
	/// <summary>
	/// The timer starts full in Start, so the first automatic action comes at least ten seconds in,
	/// and only once canMove is true.
	/// </summary>
	float idleAutoFireTime = 10;
	float idleAutoFireTimer = 0;
	
	/// <summary>
	/// startingYPos is the resting height, yOffset is the bob amplitude and yFrequency is in
	/// radians per second. startTime is set when the entrance ends, so the sine starts at zero.
	/// </summary>
	float startingYPos;
	float yOffset;
	float yFrequency = 2;
	float startTime;
	
	/// <summary>
	/// False during the entrance and again after DestroyTime. WeaponAction refuses to act while it
	/// is false.
	/// </summary>
	bool canMove = false;
	
	protected override void Start () {
		base.Start();
		
		// this ufo is a child of the camera
		theTransform.parent = PlayScene.instance.mainCamera.transform;
		
		// setup starting y pos
		startingYPos = PlayScene.instance.mainCamera.orthographicSize * 0.7f;
		// With an orthographicSize of 5, the resting height is 3.5 and the bob swings between 3.4
		// and 3.6.
		yOffset = 0.1f;
		// The local y is 0.2 above the camera's top edge, so the UFO starts out of view and
		// MoveUFOtoScreen brings it down.
		theTransform.localPosition = new Vector3(0, 
		                                         PlayScene.instance.mainCamera.orthographicSize + 0.2f, 
		                                         -0.74f);
		
		// run lights
		StartCoroutine(runLights());
		
		// MoveUFOtoScreen needs startingYPos, which is already set above.
		StartCoroutine(MoveUFOtoScreen());
		
		StartCoroutine(DestroyUFOSoon());
		
		// auto fire
		idleAutoFireTimer = idleAutoFireTime;
	}
	
	protected override void Update ()
	{
		base.Update();
		
		// The boss lookup is retried every frame. Nothing else in Update runs until a boss exists.
		if (boss == null) {
			boss = PlayScene.instance.GetCurrentBoss();
		}
		
		if (boss == null) {
			return;
		}

		if (canMove) {
			// Example: with startingYPos 3.5, yOffset 0.1 and yFrequency 2, the target y peaks at
			// 3.6 about 0.79 s after startTime and repeats every π seconds.
			float newYpos = yOffset * Mathf.Sin((Time.time - startTime)*yFrequency) + startingYPos;
			Vector3 newPos = new Vector3(boss.body.transform.position.x, 
			                             newYpos, 
			                             theTransform.position.z);
			// Each frame the UFO closes a deltaTime/2 fraction of the gap to the target. At 60 fps
			// that is about 0.8%, so it trails the boss smoothly instead of snapping to it.
			theTransform.position = Vector3.Lerp(transform.position, 
			                                     newPos, 
			                                     Time.deltaTime / 2f);
		}
		
		if (idleAutoFireTimer > 0) {
			idleAutoFireTimer -= Time.deltaTime;
		}
		else {
			// The timer restarts even if WeaponAction refuses, for example while busy, so the next
			// attempt comes another full interval later.
			idleAutoFireTimer = idleAutoFireTime;
			
			WeaponAction(this.gameObject, transform.position, transform.position, TouchType.OnBegan);
		}
		
		if (actionActiveTimer > 0) {
			actionActiveTimer -= Time.deltaTime;
		}
		else {
			// The isPlayAction check makes this cleanup run once per action rather than every
			// frame after expiry.
			if (isPlayAction) {
				isPlayAction = false;
				isTractorBeamActive = false;
				
				// Destroying the joint releases the head and makes the AttachToUFO loop exit.
				if (joint != null) {
					Destroy(joint);
				}
				
				if (tractorBeam != null) {
					tractorBeam.DisableTractorBeam();
				}
			}
		}
	}
	
	public override void WeaponAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		// Only touch-begin events start an action, and only when no action is running and the UFO
		// has finished entering.
		if (isPlayAction || iTouchType != TouchType.OnBegan || !canMove) {
			return;
		}
		
		// Both arguments are ints, so the value is 0 to 99. 0–24 gives the tractor beam (25%).
		// 25–34 gives the black hole (10%), but only above weapon level 0. Everything else gives
		// beam-up.
		float randNum = Random.Range(0, 100);
		
		int action = 1; // beamup
		
		// {25%: tractor beam, 10%: black hole when upgraded, rest: beam up}
		if (randNum < 25) {
			action = 0; // tractor beam
		}
		else if (weaponLevelInInt > 0 && randNum < 35) {
			action = 2; // black hole
		}
		
		if (action == 0) { // tractor beam
			// The tractor beam searches for up to 10 s, beam-up blocks for 1 s and the black hole
			// for 15 s.
			actionActiveTimer = 10;
			isTractorBeamActive = true;
			isPlayAction = true;
			
			if (tractorBeam != null) {
				tractorBeam.EnableTractorBeam();
			}
		}
		else if (action == 1) { // beamup
			actionActiveTimer = 1;
			isPlayAction = true;
			
			if (beamPrefab != null) {
				GameObject go = Instantiate(beamPrefab, transform.position, Quaternion.identity) as GameObject;
				
				if (go != null) {
					WeaponScript ws = go.GetComponent<WeaponScript>();
					ws.InitWeaponScript(transform.position, weaponLevelInInt);
				}
			}
		}
		else if (action == 2) { // blackhole
			actionActiveTimer = 15;
			isPlayAction = true;
			
			if (blackHolePrefab) {
				GameObject go = Instantiate(blackHolePrefab, transform.position, Quaternion.identity) as GameObject;
				
				if (go != null) {
					WeaponScript ws = go.GetComponent<WeaponScript>();
					ws.InitWeaponScript(transform.position, weaponLevelInInt);
				}
			}
		}
		else {
			print ("ACTION 3");
		}
	}
	
	/// <summary>
	/// While the beam is searching, a body part in the trigger is confirmed with an overlap sphere
	/// of radius 0.3 around the UFO's centre. The head is then pulled in, and the timer is reset to
	/// 5 s so that Update releases it five seconds later.
	/// </summary>
	protected virtual void OnTriggerStay(Collider iCollider) {
		// if collider with enemy body part
		if (isTractorBeamActive && iCollider.gameObject.tag == GHConst.TAG_BODY_PART) {
			Collider[] colliders = Physics.OverlapSphere(transform.position, 0.3f);
			bool hasBody = false;
			
			foreach (Collider c in colliders) {
				if (!c) {
					continue;
				}
				
				if (c.gameObject.tag == GHConst.TAG_BODY_PART) {
					hasBody = true;
					break;
				}
			}
			
			if (hasBody) {
				if (boss == null) {
					boss = PlayScene.instance.GetBoss();
				}
				
				// If the boss is dead, nothing is attached and the beam stays on until its timer
				// runs out.
				if (boss.IsBossDead()) {
					return;
				}
				
				StartCoroutine(AttachToUFO());
				
				isTractorBeamActive = false;
				actionActiveTimer = 5;
			}
		}
	}
	
	/// <summary>
	/// The head is tweened over 0.5 s to 0.15 below the UFO with zero rotation, then snapped to
	/// that pose so the joint forms at a fixed spot. After that the beam turns off, and every 0.5 s
	/// the coroutine damages the body, plays the electrified action and sound, and ends when the
	/// joint is gone or the boss dies.
	/// </summary>
	protected IEnumerator AttachToUFO() {
		float attachTime = 0.5f;
		
		if (boss == null) {
			boss = PlayScene.instance.GetBoss();
		}
			
		GHTool.MoveTo(boss.head.gameObject, 
		              new Vector3(theTransform.position.x, theTransform.position.y - 0.15f, boss.head.transform.localPosition.z), 
		              attachTime);
		GHTool.RotateTo(boss.head.gameObject, 
		                Vector3.zero, 
		                attachTime);
		
		yield return new WaitForSeconds(attachTime);
		
		if (boss == null) {
			boss = PlayScene.instance.GetBoss();
		}
		
		GHTool.StopAnimation(boss.head.gameObject);
		boss.head.transform.localPosition = new Vector3(theTransform.position.x, theTransform.position.y - 0.15f, boss.head.transform.localPosition.z);
		boss.head.transform.rotation = Quaternion.Euler(Vector3.zero);
		
		// create joint to attach head to ufo
		joint = gameObject.AddComponent<FixedJoint>();
		
		if (joint != null) {
			joint.connectedBody = boss.head.rigidbody;
		}
		
		// remove tractor beam
		if (tractorBeam != null) {
			tractorBeam.DisableTractorBeam();
		}
		
		// Damage ticks happen at half-second steps for as long as the joint exists.
		while (joint != null) {
			yield return new WaitForSeconds(0.5f);
			
			if (boss == null) {
				boss = PlayScene.instance.GetBoss();
			}
			
			// damage boss
			SendBossDamage(boss.body);
			PlayScene.instance.GetBoss().PlayElectrifiedAction(false);
			
			if (electricAttackSound != null) {
				GHTool.PlaySound(electricAttackSound, transform.position);
			}
			
			
			if (boss.IsBossDead()) {
				Destroy(joint);
			}
		}
		
	}
	
	/// <summary>
	/// The lights fade in over 1 s and out over 1 s, stepped every 1.5 s, for a 3 s cycle while the
	/// object is active. With no lights assigned, the coroutine ends at once.
	/// </summary>
	protected IEnumerator runLights() {
		if (lights != null) {
			while (gameObject.activeInHierarchy) {
				GHTool.FadeTo(lights, 1, 1);
				yield return new WaitForSeconds(1.5f);
				GHTool.FadeTo(lights, 0, 1);
				yield return new WaitForSeconds(1.5f);
			}
		}
		
		yield return null;
	}
	
	/// <summary>
	/// MoveBy covers the gap to startingYPos in 1 s. The 1.5 s wait leaves a margin before bobbing
	/// starts and actions are allowed.
	/// </summary>
	protected IEnumerator MoveUFOtoScreen()
	{
		GHTool.MoveBy(this.gameObject,
		              new Vector3(0, startingYPos - transform.position.y, 0),
		              1);
		
		yield return new WaitForSeconds(1.5f);
		
		canMove = true;
		startTime = Time.time;
	}
	
	/// <summary>
	/// This sets canMove false, which also blocks new actions. It then polls every second until the
	/// current action ends, rises 1 unit over 1 s and destroys the UFO.
	/// </summary>
	protected IEnumerator DestroyUFOSoon()
	{
		yield return new WaitForSeconds(DestroyTime);
		
		canMove = false;
		
		while (isPlayAction) {
			yield return new WaitForSeconds(1.0f);
		}
		
		GHTool.MoveBy(this.gameObject,
		              new Vector3(0, 1, 0),
		              1);
		yield return new WaitForSeconds(1.5f);
		
		Destroy(gameObject);
	}
}
