/*
 * Controls an on-screen first-person weapon that moves and turns toward each touch and fires
 * projectiles from its muzzle. Start places it at a HUD-dependent home position and enables the
 * FPS camera. WeaponManagerAction chooses one of three movement modes. CreateWeapon enforces the
 * weapon count, spawns a projectile and a muzzle flash, and passes the projectile to LaunchWeapon.
 * LaunchWeapon picks the object under the touch and maps the muzzle from the FPS camera's view
 * into the main camera's world. Each projectile's destroy subscription is removed again in
 * DestroyWeaponHandler.
 */
using UnityEngine;
using System.Collections;

public class FPSWeaponManager : WeaponManager {
	public Transform muzzleTransform;
	public FPSWeaponMovementType movement;
	public bool trackMovement = false;
	protected Camera maincamera;
	protected Camera fpscamera;
	public float moveToSpeed = 0.1f;
	public float rotateToSpeed = 0.1f;
	/// <summary>
	/// Indexed by weapon level; a null entry means no muzzle flash for that level.
	/// </summary>
	public GameObject[] shotPSOnBulletCreationPrefab = new GameObject[2];
	public Vector3 initialPosition = GHConst.POS_OFF_SCREEN;
	public Vector3 initialPositionIpad = GHConst.POS_OFF_SCREEN;
	
	protected override void Start () {
		base.Start();
		transform.position = GetInitialPosition();
		
		fpscamera = PlayScene.instance.FPSCamera;
		fpscamera.enabled = true;
		maincamera = PlayScene.instance.mainCamera;
	}
	
	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType) {
		base.WeaponManagerAction (iTouchedGO, iBeganPos, iEndedPos, iTouchType);
		// Makes the touch point relative to the main camera's position before any movement mode
		// uses it.
		iEndedPos -= maincamera.transform.position;
		
		if (movement == FPSWeaponMovementType.rotateFromCenter) {
			Vector3 direction2Target = iEndedPos - transform.position;
			Quaternion rotation = Quaternion.LookRotation(direction2Target, new Vector3(0,0,-1));
			rotation.x = 0f;
			rotation.y = 0f;
			GHTool.RotateTo(gameObject, rotation.eulerAngles, rotateToSpeed);
			return;
		} else if (movement == FPSWeaponMovementType.slideAcrossScreen) {
			float fpsx = iEndedPos.x *-1f;
			Vector3 fpsll = transform.position;
			fpsll.x = fpsx;
			// The z angle is folded into 0 to 180, so tilting left or right raises the weapon the
			// same amount. Worked example: a touch at x = 10 gives fpsx = -10, and with a z angle
			// of 30 the extra height is 100 × 0.002 × 30 = 6 above the home y.
			float extrasx = fpsx*fpsx * 0.002f * (transform.rotation.eulerAngles.z <= 180 ? transform.rotation.eulerAngles.z : 360-transform.rotation.eulerAngles.z);
			float fpsy = GetInitialPosition().y + extrasx;
			fpsll.y = fpsy;
			GHTool.MoveTo(gameObject, fpsll, moveToSpeed);
			Vector3 direction2Target = iEndedPos - transform.position;
			Quaternion rotation = Quaternion.LookRotation(direction2Target, new Vector3(0,0,-1));
			rotation.x = 0f;
			rotation.y = 0f;
			GHTool.RotateTo(gameObject, rotation.eulerAngles, rotateToSpeed);
		} else if (movement == FPSWeaponMovementType.slideAcrossScreenInverted) {
			// This mode follows the touch on the same side at 60 percent. Worked example: x = 10
			// gives 6, and at a 30-degree tilt the lift is 36 × 0.002 × 30 = 2.16.
			float leveldisplacementx = iEndedPos.x * 0.6f;
			Vector3 leveldisplacemntvector = transform.position;
			leveldisplacemntvector.x = leveldisplacementx;
			float leveldisplacementsqrx = leveldisplacementx*leveldisplacementx * 0.002f * (transform.rotation.eulerAngles.z <= 180 ? transform.rotation.eulerAngles.z : 360-transform.rotation.eulerAngles.z);
			float leveldisplacementy = GetInitialPosition().y + leveldisplacementsqrx;
			leveldisplacemntvector.y = leveldisplacementy;
			GHTool.MoveTo(gameObject, leveldisplacemntvector, moveToSpeed);
			Vector3 direction2Target = iEndedPos - transform.position;
			Quaternion rotation = Quaternion.LookRotation(direction2Target, new Vector3(0,0,-1));
			rotation.x = 0f;
			rotation.y = 0f;
			GHTool.RotateTo(gameObject, rotation.eulerAngles, rotateToSpeed);
		}
	}

	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{
		WeaponScript weaponScript = null;
		int weaponLevel = GetWeaponLevel();
		bool makeNewWeapon = false;
		// A new projectile is allowed below the level's cap or whenever the cap does not block
		// creation.
		if (currentWeaponCount < maximumCount[weaponLevel] || !maxCountPreventsCreation)
		{
			makeNewWeapon = true;
		}
		// A moving touch that is over an object does not fire.
		if (makeNewWeapon && (iTouchedGO != null) && (iTouchType == TouchType.OnMoved) ) {
			makeNewWeapon = false;
		} 
		// 2. The maximum number of weapons is reached and there is a need to remove 
		// the least used weapon
		if (makeNewWeapon && currentWeaponCount >= maximumCount[weaponLevel] && !maxCountPreventsCreation)
		{
			if (weaponPrefab.GetComponent<WeaponScript>() != null)
			{
				WeaponManagerHandler.RemoveWeaponGO( weaponID, weaponPrefab.GetComponent<WeaponScript>().destroyTime);
				currentWeaponCount--;
			}
		}
		if (makeNewWeapon)
		{
			GameObject weaponGO = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);

			if (weaponGO != null)
			{
				weaponScript = weaponGO.GetComponent<WeaponScript>();
				weaponScript.destroyWeaponDelegate += DestroyWeaponHandler;
				currentWeaponCount++;

				Vector3 weaponPos = iEndedPos;
				weaponScript.InitWeaponScript(iTouchedGO, weaponPos, (WeaponLevel)GetWeaponLevel ());
				LaunchWeapon(weaponScript, iEndedPos, iLaunchForce, tapToAutoAim);
			}
			// The muzzle flash is spawned whenever makeNewWeapon is set, even if instantiation
			// returned null.
			GameObject bulletExplosionPSObject = null;
			bulletExplosionPSObject = shotPSOnBulletCreationPrefab[GetWeaponLevel()];
			if (bulletExplosionPSObject != null) {
				Vector3 explosionVector = muzzleTransform.position;
				explosionVector.z = -0.7f;
				Quaternion rotation;
				if (movement == FPSWeaponMovementType.slideAcrossScreenInverted) {
					rotation = muzzleTransform.rotation;
				} else {
					// Outside the inverted mode, the flash faces along the muzzle's position
					// vector from the world origin, flattened to the z axis.
					rotation = Quaternion.LookRotation(muzzleTransform.position, new Vector3(0,0,1));
				}
				rotation.x = 0;
				rotation.y = 0;
				PlayScene.instance.InstantiateManagedGO(bulletExplosionPSObject, explosionVector, rotation);
			}
		}
		return weaponScript;
	}

	protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim)
	{
		// Picks the object under the touch as seen by the main camera. The projectile only attacks
		// it after its flight.
		GameObject touchedGO = PlayScene.instance.PickGameObject(PlayScene.instance.mainCamera.WorldToScreenPoint(iLaunchVector));
		if (touchedGO != null) {
			Debug.Log("FPS Attack: " + touchedGO.name);
		}

		if (iWeaponScript.gameObject.GetComponent<FPSWeaponScript>() != null)
		{
			iWeaponScript.gameObject.GetComponent<FPSWeaponScript>().AttackOnObject(touchedGO);
		}

		if (muzzleTransform != null && fpscamera != null) {
			// Converts the muzzle to a screen point with the FPS camera and back to the world with
			// the main camera, so the projectile starts where the muzzle appears on screen.
			iWeaponScript.transform.position = PlayScene.instance.mainCamera.ScreenToWorldPoint(fpscamera.WorldToScreenPoint(muzzleTransform.position));
		}
	}

	public override void ReselectWeaponManager()
	{
		base.ReselectWeaponManager();

		fpscamera.enabled = true;
		theTransform.position = GetInitialPosition();
	}
	protected Vector3 GetInitialPosition() {
		if (GameModel.IsHudIPad()) {
			return initialPositionIpad;
		}
		return initialPosition;
	}

	protected override IEnumerator DestroyManagerSoon()
	{
		yield return base.DestroyManagerSoon();
		
		// After the base teardown, the weapon is hidden off-screen unless its own weapon became
		// current again during the wait.
		if (PlayScene.instance.GetCurrentWeaponID() != weaponID) {
			theTransform.position = GHConst.POS_OFF_SCREEN;
		}
	}
	protected override void DestroyWeaponHandler(WeaponScript iWeaponScript) {
		iWeaponScript.destroyWeaponDelegate -= DestroyWeaponHandler;
		base.DestroyWeaponHandler(iWeaponScript);
	}
}
