/*
 * Bee gun. A stationary touch places the gun just off the touch point toward the boss head and
 * turns it. A moved touch aims and fires at the auto-fire rate. An ended touch applies the
 * rapid-click cooldown and sends the gun off screen. Ammo is counted per level; when it runs out,
 * ReloadGun refills it and sets the cooldown to the reload time, which cancels that shot. Each
 * shot spawns at the muzzle, gets an impulse, pulses the hive image and may pop a shell.
 */
using WeaponManagerJSON;
using UnityEngine;
using System.Collections;

public class BeeWeaponManager : WeaponManager {
	public AudioClip reloadSound;
	public bool isGunInFrontOfBoss = true;

	protected float ammoReloadTimer;

	public int[] ammoCount = new int[2];
	public float[] reloadTime = new float[2];
	/// <summary>
	/// Stays -1 until InitWeaponManager fills it from ammoCount.
	/// </summary>
	protected int ammoRemain = -1;

	public GameObject bulletShellPrefab;
	public Transform muzzleTransform;
	public Transform bulletShellPopTransform;
	public float bulletShellPopForce = 200f;

	/// <summary>
	/// These are read from the per-level arrays only in Start.
	/// </summary>
	private float COOL_DOWN_AUTO_FIRE;
	private float COOL_DOWN_RAPID_CLICK;

	private bool 	autoFireOn = false;

	public GameObject hiveImage;

	protected override void Awake() {
		base.Awake();
	}

	protected override void Start() {
		base.Start();

		COOL_DOWN_RAPID_CLICK = coolDownClick[GetWeaponLevel()];
		COOL_DOWN_AUTO_FIRE = coolDownAutoFire[GetWeaponLevel()];
		
		coolDownTimer = 0f;
		initialAutoFireTimer = 0f;
	}

	protected override void Update() {
		base.Update();
	}

	public override void InitWeaponManager(WeaponID iWeaponID) {
		base.InitWeaponManager(iWeaponID);

		ammoRemain = ammoCount[GetWeaponLevel()];
	}
	private void RotateLauncher(Vector3 aimPosition) {
		if (aimPosition != Vector3.zero) {
			// Only the z and w parts of the look rotation are kept, which turns the launcher in
			// the screen plane. The x scale mirrors the sprite toward the aim side.
			Quaternion AngleToFace = Quaternion.LookRotation(aimPosition, new Vector3(0,0,1));
			AngleToFace.x = 0;
			AngleToFace.y = 0;
		
			if (aimPosition.x < 0) {
				gameObject.transform.localScale = new Vector3(1,1,1);
			} else {
				gameObject.transform.localScale = new Vector3(-1,1,1);
			}
			gameObject.transform.rotation = AngleToFace;
		}
	}
	
	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType) {
		bool weaponCreated = false;
		
		// Reset touch type
		autoFireOn = false;
		
		if (iTouchType == TouchType.OnStationary) {
			// Stationary is like an onBegan, but much less often / precise:
			BossScript theBoss = PlayScene.instance.GetBoss();
			Vector3 position = Vector3.zero;
			if (theBoss != null) {
				// For example, a touch at (0,0) with the head at (3,4) gives direction (0.6,0.8)
				// and an offset point of (0.18,0.24).
				position = (theBoss.head.transform.position - iBeganPos).normalized;
			}
			Vector3 aimOffset = iBeganPos + (position * 0.3f);
			// Set the trigger to location of touch:
			if (isGunInFrontOfBoss) {
				aimOffset.z = -0.54f;
			} else {
				aimOffset.z = -0.48f;
			}
			
			
			theTransform.position = aimOffset;
			
			if (theBoss != null) {
				RotateLauncher(theTransform.localPosition - theBoss.head.transform.position);

				// flip bee
				float scaleFlip = 1.0f;
				// Only the sign of the x scale changes, by which side of the head the gun is on;
				// its size is kept.
				if (theBoss.head.transform.position.x < theTransform.position.x) {
					scaleFlip = -1.0f;
				} else {
					scaleFlip = 1.0f;
				}

				Vector3 scale = theTransform.localScale;
				theTransform.localScale = new Vector3(scaleFlip*(Mathf.Abs(scale.x)), scale.y, scale.z);
			}

			// Each stationary touch restarts the delay before moved touches may fire.
			initialAutoFireTimer = coolDownInitialAutoFire;

			return;
		} else if (iTouchType == TouchType.OnMoved) {
			// This is for the swipe stick-aiming:
			Vector3 swipeAimDirection = iEndedPos -theTransform.position;
			RotateLauncher(swipeAimDirection);

			// Check for the timers 
			bool wantsToFire = false;
			if (initialAutoFireTimer <= 0) {
				if (coolDownTimer <= 0) {
					wantsToFire = true;
				}
			}
			
			if (wantsToFire) {
				weaponCreated = true;
				coolDownTimer = COOL_DOWN_AUTO_FIRE;
			}
		} else if(iTouchType == TouchType.OnEnded) {
			// An ended touch never sets weaponCreated; it only starts the rapid-click cooldown
			// when both timers have run out.
			if (initialAutoFireTimer <= 0) {
				if (coolDownTimer <= 0) {
					coolDownTimer = COOL_DOWN_RAPID_CLICK;
				}
			}

		}

		// Try to reload the gun before the weapon is made:
		if (ammoRemain <= 0 && ammoCount[GetWeaponLevel()] > 0) {
			ReloadGun();
			weaponCreated = false;
		}
		
		if (weaponCreated) {
			// Ammo is used before creation, so a failed creation still costs a round.
			ammoRemain--;
			
			WeaponScript newlyCreatedWeapon = CreateWeapon(iTouchedGO, theTransform.position, iEndedPos, launchForce, iTouchType);

			if (newlyCreatedWeapon == null) {
				return;
			}

			StopCoroutine ("animateHive");
			StartCoroutine (animateHive ());
			
			if (bulletShellPrefab != null && bulletShellPopTransform != null) {
			GameObject bulletShell = PopBulletShell(bulletShellPopTransform.position);
			}

		}
		
		// Return trigger to off screen:
		if (iTouchType == TouchType.OnEnded) {
			theTransform.position = GHConst.POS_OFF_SCREEN;
		}
	}
	
	protected virtual void ReloadGun() {
		ammoRemain = ammoCount[GetWeaponLevel()];
		
		coolDownTimer = reloadTime[GetWeaponLevel()];
	}
	
	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType) {
		WeaponScript weaponScript = null;
		
		GameObject go = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
		
		if (go != null) {
			weaponScript = go.GetComponent<WeaponScript>();
			// The shot always starts at the muzzle, whatever position is passed in.
			weaponScript.InitWeaponScript(iTouchedGO, muzzleTransform.position, (WeaponLevel)GetWeaponLevel());
			
			// Called with the gun position and the touch end point, so the shot travels from the
			// touch end toward the gun and beyond.
			Vector3 vectorDir = iBeganPos -iEndedPos;
			vectorDir.z = 0;
			LaunchWeapon(weaponScript, vectorDir, launchForce, tapToAutoAim);
		}
		return weaponScript;
	}

	protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim) {
		Vector3 aimingDirection = Vector3.zero;
		
		aimingDirection = iLaunchVector;
		
		// The direction is normalized, so only launchForce sets the impulse size; a zero vector
		// gives no push.
		iWeaponScript.rigidbody.AddForce(aimingDirection.normalized * iLaunchForce, ForceMode.Impulse);
		
		// Rotate launcher
		Quaternion AngleToFace = Quaternion.LookRotation(aimingDirection, new Vector3(0,0,-1));
		AngleToFace.x = 0;
		AngleToFace.y = 0;
		iWeaponScript.transform.rotation = AngleToFace;
	}
	
	
	public GameObject PopBulletShell(Vector3 launcherPosition) {
		// Explicitly made up force, cause it looks awesome:
		float randomXBoost = UnityEngine.Random.Range(-0.2f, 0.2f);
		Vector3 shellForce = new Vector3(randomXBoost, 0.7f, 0.0f);
		
		if (bulletShellPrefab == null) {
			return null;
		}
		
		Vector3 poppingPos = launcherPosition;
		poppingPos.z = -0.54f;
		
		// Create Shell:
		GameObject theShell = WeaponManagerHandler.InstantiateWeapon(bulletShellPrefab, false);
		theShell.transform.position = poppingPos;
		theShell.transform.Rotate(0,0,100f);
		// Multiplying by mass gives every shell the same kick whatever its mass.
		theShell.rigidbody.AddForce(shellForce * bulletShellPopForce * theShell.rigidbody.mass);
		
		
		return theShell;
	}

	public IEnumerator animateHive(){
		// The hive shrinks to 95% and grows back, and MIN_SWIPE_SPEED is used as the duration of
		// each half.
		GHTool.ScaleTo(hiveImage.gameObject, new Vector3(0.95f, 0.95f, 1), MIN_SWIPE_SPEED);
		yield return new WaitForSeconds(MIN_SWIPE_SPEED);
		GHTool.ScaleTo(hiveImage.gameObject, new Vector3(1, 1, 1), MIN_SWIPE_SPEED);
	}
}
