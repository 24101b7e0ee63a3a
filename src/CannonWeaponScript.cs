/*
 * Runs a tank that waits beside the camera, drives in to a firing spot on the first action and
 * shoots while ammo lasts. It then drives back out, switches to the other side and reloads.
 * WeaponAction turns the gun toward the touch and picks the next step from isInPosition, driving,
 * isShooting and currentAmmo. The drive and fire steps run as coroutines that set those flags when
 * they finish. Every frame, Update shifts the tank by the camera's horizontal movement so it keeps
 * its place on screen.
 */
using UnityEngine;
using System.Collections;

public class CannonWeaponScript : WeaponScript 
{
	/// <summary>
	/// True only from the end of driveIntoPosition to the start of driveOutOfPosition; shots are
	/// fired only while it holds.
	/// </summary>
	public bool isInPosition {
		get;
		protected set ;
	}
	
	protected int currentAmmo;
	protected bool driving;
	protected GameObject barrel;
	protected GameObject tankGun;
	protected GameObject turretRotationPoint;
	protected GameObject fuse;
	protected GameObject tankBody;
	/// <summary>
	/// Which side the tank is on; each switchDirection toggles it and mirrors the model and both
	/// target positions.
	/// </summary>
	protected bool directionFlag;
	
	public GameObject prefabToShoot;
	private float yiPadOffset;
	public GameObject muzzleFlashPS;
	protected bool isShooting;
	public Vector3 initialPosition = Vector3.left;
	
	protected Vector3 driveToPosition = Vector3.zero;
	public Vector3 driveToPositiionIphone5 = Vector3.zero;
	public Vector3 driveToPositiionIphone = Vector3.zero;
	public Vector3 driveToPositiionAndroid = Vector3.zero;
	public Vector3 driveToPositiionIpad = Vector3.zero;
	public float driveTime = 1.5f;
	/// <summary>
	/// reloadTime, ammoByLevel and timeBetweenShots are indexed by weapon level, so the level must
	/// be a valid index into each (0 or 1 with the defaults).
	/// </summary>
	public float[] reloadTime = new float[]{1,1};
	public int[] ammoByLevel = new int[]{5,10};
	
	protected Vector3 fuseLocalPos = Vector3.zero;
	
	public float rotateLeftMaximum = 15;
	public float rotateRightMaximum = 160;
	public float[] timeBetweenShots = new float[] {1,1};
	protected float betweenShotsTimer;
	public Vector3 cockToPosition = Vector3.right;
	public float explosionCoolDownTime = .2f;
	protected float explosionCoolDownTimer;
	public float launchForce = 200;
	protected Vector3 aimPosition = Vector3.zero;
	private Vector3 lastCameraPos = Vector3.zero;
	
	protected override void Start ()
	{
		base.Start();
		// Puts initialPosition and the current position at the iPad drive height, so driving in
		// and out stays level.
		if (GameModel.screenRatioHUD.Equals (ScreenRatioHUD.iPad))
		{
			GameObject bottomWall = PlayScene.instance.GetCurrentStage().bottomWall;
			initialPosition.y = driveToPositiionIpad.y;
			Vector3 pos = transform.position;
			pos.y = driveToPositiionIpad.y;
			transform.position = pos;
		}
	}

	public override void InitWeaponScript (Vector3 iWeaponPosition, int iWeaponLevel)
	{
		// driveToPosition must be picked before switchDirection runs below, because
		// switchDirection mirrors its x.
		if (GameModel.screenRatio == ScreenRatio.iPad)
		{
			driveToPosition = driveToPositiionIpad;
		}
		else if (GameModel.screenRatio == ScreenRatio.iPhone)
		{
		driveToPosition = driveToPositiionIphone;
		} else if (GameModel.screenRatio == ScreenRatio.iPhoneWide)
		{
			driveToPosition = driveToPositiionIphone5;
			} else {
				driveToPosition = driveToPositiionAndroid;
				}
		Vector3 pos = PlayScene.instance.mainCamera.transform.position;
		if (GameModel.screenRatioHUD.Equals(ScreenRatioHUD.iPad)) {
			pos.y = yiPadOffset;
		}
		transform.position = pos + initialPosition;
		lastCameraPos = PlayScene.instance.mainCamera.transform.position;
		lastCameraPos.y = 0;
		weaponLevelInInt = iWeaponLevel;
		isInPosition = false;
		// Starts full: 5 shells at level 0 and 10 at level 1 with the default ammoByLevel.
		currentAmmo = ammoByLevel[iWeaponLevel];
		// The RotationPoint, GunBase, Barrel and Fuse chain is looked up step by step. The fuse is
		// parked off screen until a shot lights it, and its resting local position is kept in
		// fuseLocalPos.
		Transform theTransform = gameObject.transform.FindChild("RotationPoint");
		if (theTransform != null)
		{
			turretRotationPoint = theTransform.gameObject;
			theTransform = turretRotationPoint.transform.FindChild("GunBase");
			if (theTransform != null)
			{
				tankGun = theTransform.gameObject;
				theTransform = tankGun.transform.FindChild("Barrel");
				if (theTransform != null)
				{
					barrel = theTransform.gameObject;
					theTransform = barrel.transform.FindChild("Fuse");
					if (theTransform != null)
					{
						fuse = theTransform.gameObject;
						fuseLocalPos = fuse.transform.localPosition;
						fuse.transform.localPosition = GHConst.POS_OFF_SCREEN;
					}
				}
			}
		}
		theTransform = gameObject.transform.FindChild("TankBody");
		if (theTransform != null)
		{
			tankBody = theTransform.gameObject;
		}
		// Needs the parts found above. Starting from directionFlag false and initialPosition
		// (-1,0,0), one switch gives true and (1,0,0). Half the time a second switch restores
		// false and (-1,0,0), so the starting side is random.
		switchDirection();
		if (UnityEngine.Random.value > 0.5f)
		{
			switchDirection();
			startTreadsClockwise();
		}
	}


	
	public override void WeaponAction (GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		if (turretRotationPoint != null && tankGun != null)
		{
		Vector3 theHitPos = iEndedPos;

		aimPosition = turretRotationPoint.transform.position - theHitPos;
		// Degrees from Atan2, in the range -180 to 180.
		float angle = (180f / Mathf.PI) * Mathf.Atan2(aimPosition.y, aimPosition.x);
		float limit = directionFlag ? rotateLeftMaximum : rotateRightMaximum;
				// Trace with directionFlag true (limit 15): 90 passes and is at most 160, so it
				// becomes 160; 170 stays; 10 fails both tests and stays; negative angles never
				// change. With directionFlag false (limit 160), 100 becomes 15.
				if (angle < 360 && angle >= limit)
				{
					if (angle <= rotateRightMaximum)
					angle = rotateRightMaximum;
				}
				else if (angle >= 0 && angle < limit && angle > rotateLeftMaximum)
				{
					angle = rotateLeftMaximum;
				}

		// Rotates by the difference from the gun's current z angle, so the gun ends at the
		// absolute angle computed above.
		tankGun.transform.RotateAround (turretRotationPoint.transform.position, Vector3.forward, angle - tankGun.transform.rotation.eulerAngles.z);
		}

		// The gun re-aims on every action, but drive-in needs ammo, so it waits while a reload is
		// pending.
		if (isInPosition == false && currentAmmo > 0 && driving == false) {
			moveIntoPosition ();
		}
		if (isInPosition == true)
		{
			if (currentAmmo <= 0)
			{
				// Waits for the last recoil to clear isShooting before leaving.
				if (driving == false && isShooting == false)
				{
					moveOutOfPosition ();
				}
			}
			else
			{
				// Fires at most once per timeBetweenShots; actions inside that gap only re-aim.
				doShot ();
			}
		}

	}
	
	protected override void Update ()
	{
		base.Update();
		explosionCoolDownTimer -= Time.deltaTime;
		betweenShotsTimer -= Time.deltaTime;
		Vector3 theDelta = PlayScene.instance.mainCamera.transform.position - lastCameraPos;
		theDelta.y = 0;
		lastCameraPos = PlayScene.instance.mainCamera.transform.position;
		lastCameraPos.y = 0;
		// Tread control is skipped while driving, so drive and recoil coroutines keep their own
		// tread spin.
		if ((theDelta.sqrMagnitude > 0) && (driving == false))
		{
			
			if (theDelta.x > 0)
			{
				startTreadsClockwise();
			}else {
				startTreadsCounterClockwise();
			}
		} else if (theDelta.sqrMagnitude == 0 && driving == false){
			stopTreads();
		}
		transform.position += theDelta;

	}
	
	protected void doShot () {
		if (betweenShotsTimer <= 0)
		{
			// Ammo is spent now, although the shell leaves half an interval later, so WeaponAction
			// sees the new count at once.
			currentAmmo--;
			betweenShotsTimer = timeBetweenShots[weaponLevelInInt];
			StartCoroutine(burnFuseAndShoot());
		}
	}

	protected IEnumerator moveFuseDown (float time, float distance)
	{
		float origTime = time;
		while (time > 0)
		{
			time -= Time.deltaTime;
			// The fraction 1 - time/origTime grows from 0 to 1. With time 0.5 and distance 0.14,
			// the fuse sits 0.07 below its rest position after 0.25 seconds.
			fuse.transform.localPosition = fuseLocalPos - (Vector3.up*(distance * (1 - (time/origTime))));
			yield return new WaitForSeconds(.01f);
		}
		
	}

	
	
	protected IEnumerator burnFuseAndShoot () {
		isShooting = true;
		if (fuse != null) {
			fuse.transform.localPosition = fuseLocalPos;
			fuse.GetComponentInChildren<ParticleEmitter> ().emit = true;
			StartCoroutine (moveFuseDown (timeBetweenShots[weaponLevelInInt] / 2f, 0.14f));
		}
		// The shell fires after half of timeBetweenShots, while the fuse burns.
		yield return new WaitForSeconds(timeBetweenShots[weaponLevelInInt]/2);
		if (fuse != null) {
			fuse.GetComponentInChildren<ParticleEmitter> ().emit = false;
		}
		Vector3 aimVector = -aimPosition;
		if (prefabToShoot != null)
		{
			// If several children are named Muzzle, the last one found wins. With no prefab or no
			// Muzzle, nothing fires and no recoil runs.
			Transform[] theTransforms = GetComponentsInChildren<Transform>();
			Transform muzzleTransform = null;
			foreach (Transform t in theTransforms)
			{
				if (t.gameObject.name == "Muzzle")
				{
					muzzleTransform = t;
				}
			}
			if (muzzleTransform != null)
			{
				if (muzzleFlashPS != null)
				{
					PlayScene.instance.InstantiateManagedGO(muzzleFlashPS,muzzleTransform.position,muzzleTransform.rotation);
				}
				Vector3 pos = muzzleTransform.position;
				pos.z = -0.54f;
				GameObject newMissile = WeaponManagerHandler.InstantiateWeapon(prefabToShoot);
				newMissile.transform.rotation = muzzleTransform.rotation;
				newMissile.GetComponent<WeaponScript>().InitWeaponScript(pos,weaponLevelInInt);
				// Dropping z keeps the push in the play plane; the normalized direction times
				// launchForce is applied as an acceleration.
				aimVector.z = 0;
				Vector3 normalAim = aimVector.normalized;
				newMissile.rigidbody.AddForce(normalAim * launchForce,ForceMode.Acceleration);
				Recoil();
			}
		}

	}
	
	protected void Recoil () {
		StartCoroutine(RecoilHelper ());
	}

	protected IEnumerator RecoilHelper () {
		if (barrel != null) {
			// driving stays true for the whole recoil, which keeps Update off the treads and
			// WeaponAction from starting a drive.
			driving = true;
			if (directionFlag) {
				startTreadsCounterClockwise();
			} else {
				startTreadsClockwise();
			}
			// With timeBetweenShots 1, the kick lasts 0.045 s and the first wait 0.125 s, the
			// return 0.2 s and the last wait 0.2 s. The recoil starts 0.5 s after doShot and ends
			// by 0.825 s, before the next shot at 1 s.
			GHTool.MoveTo(barrel, barrel.transform.localPosition+cockToPosition, timeBetweenShots[weaponLevelInInt]/22);
			GHTool.MoveTo(gameObject, transform.localPosition+(directionFlag ? -cockToPosition : cockToPosition), timeBetweenShots[weaponLevelInInt]/22);
			yield return new WaitForSeconds(timeBetweenShots[weaponLevelInInt]/8);
			GHTool.MoveTo(barrel, barrel.transform.localPosition-cockToPosition, timeBetweenShots[weaponLevelInInt]/5);
			GHTool.MoveTo(gameObject, transform.localPosition-(directionFlag ? -cockToPosition : cockToPosition), timeBetweenShots[weaponLevelInInt]/5);
			// With ammo left the treads spin back and then stop; after the last shell they are
			// left spinning as they are.
			if (currentAmmo > 0) {
				if (directionFlag) {
					startTreadsClockwise();
				} else {
					startTreadsCounterClockwise();
				}
			}
			yield return new WaitForSeconds(timeBetweenShots[weaponLevelInInt]/5);
			if (currentAmmo > 0) {
				stopTreads();
			}
			driving = false;
		} else {
			yield return new WaitForSeconds(timeBetweenShots[weaponLevelInInt]);
		}
		// Cleared only here, which is what lets WeaponAction drive out after the final shot.
		isShooting = false;
	}
	
	protected override void OnCollisionEnter (Collision collision) {
		// Allows one explosion per explosionCoolDownTime (0.2 s by default); contacts inside that
		// window do nothing, damage included.
		if (explosionCoolDownTimer <= 0) {
			explosionCoolDownTimer = explosionCoolDownTime;
			DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, collision.transform.position);
			GHTool.PlaySound(collideBossSounds, collision.transform.position);
			if (collision.collider.gameObject.tag == "BodyPart") {
				SendBossDamage(collision);
			}
		}
	}
	
	/// <summary>
	/// Needs tankBody, turretRotationPoint, tankGun, barrel, a SphereCollider and a TurretPosition
	/// child on the body. It mirrors the body, collider and both targets in x, then snaps to the
	/// camera plus the new initialPosition. It moves the pivot to the mirrored turret spot and
	/// points the gun to 180 degrees for directionFlag true and to 0 otherwise.
	/// </summary>
	protected virtual void switchDirection () {
		directionFlag = !directionFlag;
		Vector3 theScale = tankBody.transform.localScale;
		theScale.x *= -1;
		tankBody.transform.localScale = theScale;
		theScale = GetComponent<SphereCollider>().center;
		theScale.x *= -1;
		GetComponent<SphereCollider>().center = theScale;
		initialPosition.x *= -1;
		driveToPosition.x *= -1;
		Vector3 pos = PlayScene.instance.mainCamera.transform.position;
		pos.y = 0;
		transform.position = pos + initialPosition;
		Transform tankTurretPosition = tankBody.transform.FindChild("TurretPosition");
		turretRotationPoint.transform.position = tankTurretPosition.position;
		float limit = directionFlag ? 180 : 0;
		tankGun.transform.RotateAround (turretRotationPoint.transform.position, Vector3.forward, limit - tankGun.transform.rotation.eulerAngles.z);
		theScale = barrel.transform.localScale;
		theScale.y *= -1;
		barrel.transform.localScale = theScale;
	}

	public void moveIntoPosition () {
		// Started by name so moveOutOfPosition can stop it by name.
		StartCoroutine("driveIntoPosition");
	}

	protected IEnumerator driveIntoPosition () {
		driving = true;
		if (directionFlag) {
			startTreadsClockwise();
		} else {
			startTreadsCounterClockwise();
		}
		playDriveSound();
		Vector3 camera = PlayScene.instance.mainCamera.transform.position;
		camera.y = 0;
		GHTool.MoveTo(gameObject, camera + driveToPosition, driveTime);
		yield return new WaitForSeconds(driveTime);
		// The camera may have moved during the drive, so a 0.1 s move settles on the current
		// target.
		if (transform.position != PlayScene.instance.mainCamera.transform.position + driveToPosition) {
			camera = PlayScene.instance.mainCamera.transform.position;
			camera.y = 0;
			GHTool.MoveTo(gameObject, camera + driveToPosition, 0.1f);
			yield return new WaitForSeconds(0.1f);
		}
		isInPosition = true;
		driving = false;
		stopTreads();
	}

	public void moveOutOfPosition () {
		// Stops any drive in or earlier drive out so only one drive runs at a time.
		StopCoroutine("driveIntoPosition");
		StopCoroutine("driveOutOfPosition");
		StartCoroutine("driveOutOfPosition");
	}

	protected IEnumerator driveOutOfPosition () {
		driving = true;
		if (directionFlag) {
			startTreadsCounterClockwise();
		} else {
			startTreadsClockwise();
		}
		isInPosition = false;
		playDriveSound();
		Vector3 camera = PlayScene.instance.mainCamera.transform.position;
		camera.y = 0;
		GHTool.MoveTo(gameObject, camera + initialPosition, driveTime);
		yield return new WaitForSeconds(driveTime);
		if (transform.position != PlayScene.instance.mainCamera.transform.position + initialPosition) {
			camera = PlayScene.instance.mainCamera.transform.position;
			camera.y = 0;
			GHTool.MoveTo(gameObject, camera + initialPosition, 0.1f);
			yield return new WaitForSeconds(0.1f);
		}
		driving = false;
		stopTreads();
		// Next entry comes from the other side. Ammo stays at 0 until reloadTank refills it, so
		// WeaponAction cannot start a drive in before then.
		switchDirection();
		reload();
	}

	public void reload () {
		StartCoroutine(reloadTank ());
	}

	protected IEnumerator reloadTank () {	 		
		yield return new WaitForSeconds(reloadTime[weaponLevelInInt]);
		currentAmmo = ammoByLevel[weaponLevelInInt];
	}
	protected void playDriveSound()
	{
		foreach (AudioClip clip in creationSounds)
		{
			GHTool.PlaySound(clip,.5f);
		}
	}

	protected void stopTreads ()
	{
		AutoRotateScript[] autoRot = GetComponentsInChildren<AutoRotateScript>();
		foreach (AutoRotateScript rot in autoRot)
		{
			rot.RotateFlag = false;
		}
	}
	
	protected void startTreadsClockwise ()
	{
		AutoRotateScript[] autoRot = GetComponentsInChildren<AutoRotateScript>();
		foreach (AutoRotateScript rot in autoRot)
		{
			rot.RotateFlag = true;
			// Clockwise is rotateSpeedZ -90 and counterclockwise +90, set on every
			// AutoRotateScript in the children.
			rot.rotateSpeedZ = -90f;
		}
	}

	protected void startTreadsCounterClockwise ()
	{
		AutoRotateScript[] autoRot = GetComponentsInChildren<AutoRotateScript>();
		foreach (AutoRotateScript rot in autoRot)
		{
			rot.RotateFlag = true;
			rot.rotateSpeedZ = 90f;
		}
	}
}
