using UnityEngine;

/// <summary>
/// Lantern manager: a drag launches along the drag, and a tap launches from the camera position.
/// </summary>
public class ScaryLanternWeaponManagerScript : WeaponManager
{
	/// <summary>
	/// Integer multiplier on the launch force for torque; example: force 10 gives 500 spin
	/// acceleration about z.
	/// </summary>
	public int torqueMultiplier = 50;
	
	// Creates the weapon, and launches it
	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType) {
		
		// If we touched a game object
		if (iTouchedGO != null) {
			Debug.Log(iTouchedGO.gameObject.name );
		}
		
		// If we are allowed to create
		bool allowCreation = false;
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
				currentWeaponCount++;
				
				Vector3 launchVector = Vector3.zero;
				Vector3 initialPosition = Vector3.zero;
				
				// Calculate launch vector (slop) between ended pos and began pos
				if ((iEndedPos - iBeganPos).magnitude > 0.03f) {
					
					// Normal drag
					launchVector = iEndedPos - iBeganPos;
					// Starts 3 units behind the end point along the drag, so the lantern travels
					// through where the finger stopped.
					initialPosition = iEndedPos + (launchVector.normalized * -3);
					
				} else {
					// Tap mechanics
					if (tapToAutoAim) {
						BossScript boss = PlayScene.instance.GetBoss(); // GetBoss asserts that the bossscript exists in case of multiple bosses
						// Auto aim picks a random point on the segment from the boss body to its
						// head.
						Vector3 tmpPos = ((boss.head.transform.position - boss.body.transform.position) *
							Random.value) + boss.body.transform.position;
						launchVector = tmpPos - iEndedPos;
					} else {
						launchVector = PlayScene.instance.mainCamera.transform.position -
							iEndedPos;
					}
					
					// Make sure the launch vector points downwards
					if (launchVector.y > 0) {
						// Flipping the whole vector keeps it a valid aim line while making the
						// lantern fly downward.
						launchVector *= -1;
					}
					
					// The actual launch
					initialPosition = PlayScene.instance.mainCamera.transform.position + (launchVector.normalized * -3);
				}
				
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

		// Launch weapon
		iWeaponScript.rigidbody.AddForce(adjustedLaunchVector.normalized * iLaunchForce, ForceMode.Acceleration);
		iWeaponScript.rigidbody.AddTorque(Vector3.forward * iLaunchForce * torqueMultiplier, ForceMode.Acceleration);
	}		
}
