using UnityEngine;
using System;

/// <summary>
/// When two vases with the same weaponID meet, both shatter at once.
/// </summary>
public class MingVaseWeaponScript : ShardMakerWeaponScript
{
	public bool firstCollision = true;
	protected override void OnCollisionEnter(Collision iCollision)
	{
		base.OnCollisionEnter(iCollision);	
		// Only this object's first collision of any kind counts; a vase that has already hit the
		// floor or boss no longer shatters against another.
		if(firstCollision){
			firstCollision = false;
			// iCollision.gameObject.GetComponent<MingVaseWeaponScript>().GetType().Equals(this.GetType()) won't work, because
			// we now use AddComponent for each individual weapon, so the System.Type will no longer be the same.
			if(iCollision.gameObject.GetComponent<WeaponScript>() && (iCollision.gameObject.GetComponent<WeaponScript>().weaponID == weaponID) && iCollision.gameObject.GetComponent<MingVaseWeaponScript>().firstCollision){
				// There should always be two collisions per crash because rigidbody collision always happens on both objects, regarless of mass
				// If you hit with greater force then you may generate multiple collision event because the objects squish/bounce
				// So we can just do our breakage on the first event
				MingVaseWeaponScript iCollisionMingScript = iCollision.gameObject.GetComponent<MingVaseWeaponScript>();
				// Both explosions are placed at this vase's position.
				iCollisionMingScript.DoExplosion(explosionPS[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, transform.position);

				DoExplosion(explosionPS[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, transform.position);

				iCollisionMingScript.SetIsExploded(true);
				SetIsExploded(true);
				iCollisionMingScript.DestroyWeapon();
				DestroyWeapon();
				if(GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective62).objectiveState == ObjectiveState.Showing){
					GameModel.instance.CompleteObjective(ObjectiveID.Objective62);
				}
			}
		}
	}
}
