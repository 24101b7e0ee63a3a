/*
 * Replaces an arriving bore with a sideways one. AttackObject spawns sideCerebralBore at the
 * current transform with the same level and turns it to face along the travel direction, then
 * destroys itself. Without that prefab, it only destroys itself.
 */
using UnityEngine;

public class CerebralBoreFPSWeaponScript : FPSWeaponScript 
{	

	public GameObject sideCerebralBore;
	public float sidewaysArrivalSpeedMultiplier = 60f;
	protected override void Start ()
	{
		base.Start();
	}


	protected override void AttackObject (GameObject iAttachToObject)
	{
		if (sideCerebralBore == null) {
			DestroyWeapon();
			return;
		}
		GameObject thePS = WeaponManagerHandler.InstantiateWeapon(sideCerebralBore, theTransform.position);
		thePS.GetComponent<WeaponScript>().InitWeaponScript(theTransform.position,weaponLevelInInt);
		Transform theCamT = PlayScene.instance.mainCamera.transform;
		// The spawned bore is pushed along (target minus start) times 60 by default, but only when
		// the hit is not a body part.
		Vector3 theArriveDir = (targetPosition - startingPos) * sidewaysArrivalSpeedMultiplier;
		if (iAttachToObject == null || iAttachToObject.tag != GHConst.TAG_BODY_PART) {
			thePS.rigidbody.AddForce(theArriveDir,ForceMode.Acceleration);
		}
		Quaternion theQuat = Quaternion.LookRotation(theArriveDir,new Vector3(0,0,-1));
		theQuat.x = 0;
		theQuat.y = 0;
		thePS.transform.rotation = theQuat;
		DestroyWeapon();
	}



}
