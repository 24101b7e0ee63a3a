using UnityEngine;

/// <summary>
/// Sleigh manager that always launches from an offscreen corner toward the touch end point,
/// ignoring the drag.
/// </summary>
public class SantaSleighWeaponManagerScript : WeaponManager
{
	public float torqueMultiplier = 0.1f;
	public float santaSlowdown = 1.5f;
	
	// Creates the weapon, and launches it
	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType) {
		
		// If we touched a game object
		if (iTouchedGO != null) {
			Debug.Log(iTouchedGO.gameObject.name );
		}
		
		// If we are allowed to create
		bool allowCreation = false;
		// Indexes maximumCount, so the array needs an entry for every weapon level.
		int weaponLevelInInt = GetWeaponLevel();
		
		// Check max count
		if (currentWeaponCount < maximumCount[weaponLevelInInt]
			|| maximumCount[weaponLevelInInt] < 0
			|| maxCountPreventsCreation == false) {
			allowCreation = true;
		}
		
		// We need to destroy an existing weapon
		if (allowCreation && maximumCount[weaponLevelInInt] > 0
			&& currentWeaponCount >= maximumCount[weaponLevelInInt] && maxCountPreventsCreation == false
			&& weaponPrefab.GetComponent<WeaponScript>() != null) {
			WeaponManagerHandler.RemoveWeaponGO(weaponID, weaponPrefab.GetComponent<WeaponScript>().destroyTime);
		}
		
		// We need to create a weapon
		WeaponScript weaponScript = null;
		if (allowCreation) {
			
			GameObject weaponObject = null;
			
			if (registerWeapon) {
				weaponObject = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
			} else {
				weaponObject = Instantiate(weaponPrefab) as GameObject;
			}
			if (weaponObject != null) {
				weaponScript = weaponObject.GetComponent<WeaponScript>();
				weaponScript.destroyWeaponDelegate += new WeaponScript.DestroyWeaponDelegate(DestroyWeaponHandler);
				// Balanced by DestroyWeaponHandler through the delegate registered just above.
				currentWeaponCount++;
				
				Vector3 launchVector = Vector3.zero;
				Vector3 initialPosition = Vector3.zero;
				
				// Calculate position offscreen and launch vector
				// Always fly in from offscreen towards the boss, therefore override init pos AND launch vec
				float offscreenDist = PlayScene.instance.mainCamera.orthographicSize * 1.5f;
				float offscreenX = offscreenDist * PlayScene.instance.mainCamera.aspect;
				Vector3 pointOfAttackOffscreen = new Vector3(offscreenX, offscreenDist, 0f);
				
				// Flip x-component of offscreen attack point if we launch at a target on the right
				if (iEndedPos.x > 0f) {
					// A target right of centre launches from the top-left corner, so the sleigh
					// crosses the screen.
					pointOfAttackOffscreen.x *= -1;
				}
				
				launchVector = iEndedPos - pointOfAttackOffscreen; // END - START; THAT IS THE DIRECTION
				initialPosition = pointOfAttackOffscreen;
				
				// Tell the weapon what it should do
				weaponScript.InitWeaponScript(initialPosition, GetWeaponLevel());
				
				// Launch the weapon (has to be called after InitWeaponScript)
				LaunchWeapon(weaponScript, launchVector, launchForce, tapToAutoAim);
			}
		}
		
		return weaponScript;
	}
	
	
	// Launch the weapon handler used in the weapon manager
	protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim) {
		Vector3 adjustedLaunchVector = Vector3.zero;
		
		// Take User Input Launch Vector
		adjustedLaunchVector = iLaunchVector;
		
		// If fired from the left, flip image
		if (adjustedLaunchVector.x > 0) {
			GHTool.ScaleBy(iWeaponScript.gameObject, new Vector3(-1f, 1f, 1f), 0f);
		}
		
		// If 50% chance, add Santa that waves
		if (GetWeaponLevel() == 1 && Random.value < 0.5) {
			SantaSleighWeaponScript tmpSantaLight = iWeaponScript.gameObject.GetComponent<SantaSleighWeaponScript>();
			tmpSantaLight.enableWavingSanta();
			
			// Only level 1 can have a waving Santa, which also slows the launch by santaSlowdown.
			iLaunchForce /= santaSlowdown;
		}
		
		// Launch weapon
		iWeaponScript.rigidbody.AddForce(adjustedLaunchVector.normalized * iLaunchForce, ForceMode.Acceleration);
		iWeaponScript.rigidbody.AddTorque(Vector3.forward * iLaunchForce * torqueMultiplier, ForceMode.Acceleration);
		
		// Zeroing x and y without renormalizing leaves a rotation about z only, turning the sleigh
		// toward its flight in the screen plane.
		Quaternion yaw = Quaternion.LookRotation(iLaunchVector, new Vector3(0f,0f,-1f));
		yaw.x = 0f;
		yaw.y = 0f;

		iWeaponScript.transform.rotation = yaw;
	}
}
