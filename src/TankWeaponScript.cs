/*
 * Drives a tank onto the screen, aims its gun at touches, fires projectiles, and drives back out
 * to reload on the other side. WeaponAction aims the gun and runs a small cycle: drive in while
 * ammo remains, shoot while in position, and drive out once empty. After driving out,
 * switchDirection mirrors the tank and reload refills its ammo. The driving flag and isInPosition,
 * set by the drive coroutines, keep these steps from overlapping, while Update counts down the
 * shot and explosion timers.
 */
using UnityEngine;
using System.Collections;

public class TankWeaponScript : WeaponScript
{
	/// <summary>
	/// True only from the end of a drive in until the start of a drive out; shots require it.
	/// </summary>
	public bool isInPosition { get; private set; }

	/// <summary>
	/// Both positions have their X mirrored on each switchDirection, so the tank alternates sides.
	/// </summary>
	public Vector3 initialPosition = Vector3.left;
	public Vector3 driveToPosition = Vector3.zero;
	public float driveTime = 1.5f;
	protected int currentAmmo = 0;
	/// <summary>
	/// reloadTime, ammoByLevel and timeBetweenShots are indexed by weaponLevelInInt, so each needs
	/// an entry per level.
	/// </summary>
	public float[] reloadTime = new float [] {1.0f, 1.0f};
	public int[] ammoByLevel = new int[] {5, 10};

	/// <summary>
	/// Gun angle limits in degrees, measured as in WeaponAction.
	/// </summary>
	public float rotateLeftMaximum = 15;
	public float rotateRightMaximum = 160;

	private bool driving = false;
	private GameObject barrel;
	private GameObject tankGun;
	private GameObject turretRotationPoint;
	private GameObject tankBody;
	/// <summary>
	/// Flipped by switchDirection; it picks the tread direction, the gun limit and the recoil sign.
	/// </summary>
	private bool directionFlag = false;
	public GameObject prefabToShoot;

	public float[] timeBetweenShots = new float[] {1.0f, 1.0f};
	private float betweenShotsTimer = 0;

	public Vector3 cockToPosition = Vector3.right;

	public float explosionCoolDownTime = 0.2f;
	protected float explosionCoolDownTimer = 0;
	public float launchForce = 200.0f;


	public override void InitWeaponScript (Vector3 iWeaponPosition, int iWeaponLevel)
	{
		transform.position = initialPosition;
		weaponLevelInInt = iWeaponLevel;

		isInPosition = false;
		currentAmmo = ammoByLevel[iWeaponLevel];



		// Finds RotationPoint/GunBase/Barrel and TankBody. switchDirection below uses the turret,
		// gun and body without null checks, so these children must exist.
		Transform move = gameObject.transform.FindChild("RotationPoint");
		if (move != null) {
			turretRotationPoint = move.gameObject;
			move = turretRotationPoint.transform.FindChild("GunBase");
			if(move != null) {
				tankGun = move.gameObject;
				move = tankGun.transform.FindChild("Barrel");
				if(move != null) {
					barrel = move.gameObject;
				}
			}
		}


		move = gameObject.transform.FindChild("TankBody");
		if (move != null) {
			tankBody = move.gameObject;
		}

		// The first switch sets directionFlag to true and mirrors the tank; on a 50% roll, a
		// second switch restores the starting side.
		switchDirection();

		if (Random.value > 0.5f) {
			switchDirection ();
			startTreadsClockwise();
		}
	}

	public override void WeaponAction (GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		Vector3 aimVector = Vector3.zero;

		if (turretRotationPoint != null && tankGun != null) {
			// Points from the touch toward the turret, so the shot later uses its negation.
			aimVector = (turretRotationPoint.transform.position - iEndedPos);
			// atan2 gives -180 to 180 degrees. With directionFlag true the limit is 15: 90 becomes
			// 160, while 10, 170 and negative angles stay unchanged. With it false the limit is
			// 160: 90 becomes 15, 160 stays 160, and 170 stays 170.
			float angle = Mathf.Rad2Deg * Mathf.Atan2(aimVector.y, aimVector.x);
			float rotateMaximum = (directionFlag)? rotateLeftMaximum : rotateRightMaximum;
			if(angle < 360 && angle >= rotateMaximum) {
				if (angle <= rotateRightMaximum) {
					angle = rotateRightMaximum;
				}
			}
			else if (angle >= 0 && angle < rotateMaximum) {
				if(angle > rotateLeftMaximum) {
					angle = rotateLeftMaximum;
				}
			}
			// Rotates by the difference from the gun's current Z angle, so the gun ends at the
			// chosen absolute angle.
			tankGun.transform.RotateAround(turretRotationPoint.transform.position, Vector3.forward, angle - tankGun.transform.rotation.eulerAngles.z);
		}

		// A touch that starts the drive in does not shoot; shooting begins once isInPosition is
		// set.
		if (!isInPosition && currentAmmo > 0 && !driving) {
			moveIntoPosition ();
		}
		if (isInPosition) {
			if (currentAmmo <= 0){
				if (!driving){
				moveOutOfPosition ();
				}
			} else {
				doShot (-aimVector);
			}
		}

	}
	protected override void Update ()
	{
		base.Update ();
	
		explosionCoolDownTimer -= Time.deltaTime;
		betweenShotsTimer -= Time.deltaTime;
	}

	protected	void doShot (Vector3 aimVector)
	{
		// Ammo and the shot timer are spent even when no prefab or muzzle is found.
		if (betweenShotsTimer <= 0) {
			print ("tank fire!!!!");
			currentAmmo --;
			betweenShotsTimer = timeBetweenShots[weaponLevelInInt];
			if (prefabToShoot != null) {
				// Searches every child for one named Muzzle; the last match found is used.
				Transform[] allChildren = GetComponentsInChildren<Transform>();
				Transform muzzle = null;
				foreach (Transform child in allChildren) {
					if (child.gameObject.name == "Muzzle") {
						muzzle = child;
					}
				}
				if (muzzle != null) {
					Vector3 iEndedPos = muzzle.position;
					// The projectile always spawns at this fixed depth.
					iEndedPos.z = -0.54f;

					GameObject projectile = WeaponManagerHandler.InstantiateWeapon(prefabToShoot);

					projectile.transform.rotation = muzzle.rotation;

					projectile.GetComponent<WeaponScript>().InitWeaponScript(iEndedPos, weaponLevelInInt);

					// The launch direction is flattened to the XY plane before normalizing.
					aimVector.z = 0;
					Vector3 theLaunchVector = aimVector.normalized;
					projectile.rigidbody.AddForce(theLaunchVector * launchForce, ForceMode.Impulse);
					Recoil();
				}
			}
		}
	}

	protected void Recoil() {
		StartCoroutine(RecoilHelper());
	}
	protected IEnumerator RecoilHelper()
	{
		if (barrel != null) {
			
			// Timings scale with the shot interval. At 1 s, the barrel kicks back over about 0.045
			// s and waits 0.125 s, then barrel and body return over 0.2 s while the treads turn.
			GHTool.MoveTo(barrel, barrel.transform.localPosition + cockToPosition, timeBetweenShots[weaponLevelInInt] / 22);
			// The body shifts with or against cockToPosition depending on which side the tank is
			// on.
			GHTool.MoveTo(gameObject, transform.localPosition + ((directionFlag) ? -cockToPosition : cockToPosition), timeBetweenShots[weaponLevelInInt] / 22);
			yield return new WaitForSeconds(timeBetweenShots[weaponLevelInInt] / 8);
			GHTool.MoveTo(barrel, barrel.transform.localPosition - cockToPosition, timeBetweenShots[weaponLevelInInt] / 5);
			GHTool.MoveTo(gameObject, transform.localPosition - ((directionFlag) ? -cockToPosition : cockToPosition), timeBetweenShots[weaponLevelInInt] / 5);
			// With no ammo left the treads are neither started nor stopped here, leaving them to
			// the drive out.
			if (currentAmmo > 0) {
				if (directionFlag) {
					startTreadsClockwise();
				} else {
					startTreadsCounterClockwise();
				}
			}
			yield return new WaitForSeconds(timeBetweenShots[weaponLevelInInt] / 5);
			if (currentAmmo > 0){
				stopTreads();
			}
		} else {
			yield return new WaitForSeconds(timeBetweenShots[weaponLevelInInt]);
		}
	}

	protected override void OnCollisionEnter (Collision collision)
	{
		// The cooldown limits explosions and damage to one per explosionCoolDownTime, 0.2 s by
		// default.
		if (explosionCoolDownTimer <= 0) {
			explosionCoolDownTimer = explosionCoolDownTime;

			DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], this.explosionForce, this.explosionTorque, this.explosionRadius, this.explosionUpwardMult, collision.transform.position);

			GHTool.PlaySound(collideBossSounds, collision.transform.position);
			
			if (collision.collider.gameObject.tag == "BodyPart" ) {
				
				SendBossDamage(collision);
			}
		}


	}

	protected void switchDirection() {
		directionFlag = !directionFlag;

		// Mirrors the body sprite and the collider center so both face the new side.
		Vector3 scale = tankBody.transform.localScale;
		scale.x *= -1;
		tankBody.transform.localScale = scale;

		Vector3 tankCenter = GetComponent<SphereCollider>().center;
		tankCenter.x *= -1;
		GetComponent<SphereCollider>().center = tankCenter;


		initialPosition.x *= -1;
		driveToPosition.x *= -1;
		// The tank jumps to the mirrored start position; after a drive out, this places it on the
		// opposite side. For example, the default (-1,0,0) becomes (1,0,0).
		transform.position = initialPosition;

		Transform TurretPosition = tankBody.transform.FindChild ("TurretPosition");
		// The turret pivot follows the mirrored TurretPosition marker, then the gun is set to 180
		// or 0 degrees.
		turretRotationPoint.transform.position = TurretPosition.position;

		float rotateZ = (directionFlag)? 180 : 0;
		tankGun.transform.RotateAround (turretRotationPoint.transform.position, Vector3.forward, rotateZ - tankGun.transform.rotation.eulerAngles.z);
	}

	public void moveIntoPosition() {
		// Started by name so moveOutOfPosition can stop it.
		StartCoroutine ("driveIntoPosition");
	}

	private IEnumerator driveIntoPosition()
	{
		GetComponent<AudioRepeatScript> ().StartLoop ();
		driving = true;
		if (directionFlag) {
			startTreadsClockwise();
		} else {
			startTreadsCounterClockwise();
		}
		playDriveSound ();
		// The tween and the wait both use driveTime, so isInPosition is set as the move ends.
		GHTool.MoveTo (gameObject, driveToPosition, driveTime);
		yield return new WaitForSeconds (driveTime);
		isInPosition = true;
		driving = false;
		stopTreads ();
	}

	public void moveOutOfPosition() {
		// Stops any drive in progress, so a drive out can interrupt a drive in or restart itself.
		StopCoroutine ("driveIntoPosition");
		StopCoroutine ("driveOutOfPosition");
		StartCoroutine ("driveOutOfPosition");
	}

	private IEnumerator driveOutOfPosition()
	{
		driving = true;
		if (directionFlag) {
			startTreadsCounterClockwise ();
		} else {
			startTreadsClockwise();
		}
		// Cleared at the start so no shots fire while the tank is leaving.
		isInPosition = false;

		playDriveSound ();
		GHTool.MoveTo (gameObject, initialPosition, driveTime);
		yield return new WaitForSeconds (driveTime);
		driving = false;
		stopTreads ();
		GetComponent<AudioRepeatScript> ().StopLoop ();
		// Mirroring happens once the tank is back at its start position. Reload then refills ammo
		// after reloadTime, and until then WeaponAction will not drive the tank in again.
		switchDirection ();
		reload ();
	}

	public void reload() {
		StartCoroutine (reloadTank ());
	}

	private IEnumerator reloadTank()
	{
		yield return new WaitForSeconds (reloadTime [weaponLevelInInt]);
		currentAmmo = ammoByLevel [weaponLevelInInt];
	}

	private void playDriveSound() {
		// Plays every creation sound at half volume.
		foreach (AudioClip sound in creationSounds) {
			GHTool.PlaySound(sound, 0.5f);
		}
	}

	private void stopTreads() {
		// Only the first SpriteAnimationScript found is toggled, but every AutoRotateScript is.
		GetComponentInChildren<SpriteAnimationScript> ().isAnimating = false;
		AutoRotateScript[] rotators = GetComponentsInChildren<AutoRotateScript> ();
		foreach (AutoRotateScript rotator in rotators) {
			rotator.RotateFlag = false;
		}
	}

	private void startTreadsClockwise() {
		GetComponentInChildren<SpriteAnimationScript> ().isAnimating = true;
		AutoRotateScript[] rotators = GetComponentsInChildren<AutoRotateScript> ();
		foreach (AutoRotateScript rotator in rotators) {
			rotator.RotateFlag = true;
			// Clockwise sets rotateSpeedZ to -90; counter clockwise below uses +90.
			rotator.rotateSpeedZ = -90;
		}
	}

	private void startTreadsCounterClockwise() {
		GetComponentInChildren<SpriteAnimationScript> ().isAnimating = true;
		AutoRotateScript[] rotators = GetComponentsInChildren<AutoRotateScript> ();
		foreach (AutoRotateScript rotator in rotators) {
			rotator.RotateFlag = true;
			rotator.rotateSpeedZ = 90;
		}
	}

}
