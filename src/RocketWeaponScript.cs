/*
 * Makes the rocket explode the moment it touches anything, at its own position, and DoExplosion is
 * routed the same way. DoExplosionWithDamage spawns the level's explosion prefab and, when
 * explosionForce exceeds 1, sweeps a sphere: heads take boss damage, other body parts may be
 * severed, rigidbodies are pushed and other objects may be detonated. It then shakes the camera,
 * lets the smoke trail fade on its own and destroys the rocket.
 */
using UnityEngine;

public class RocketWeaponScript : ArrowWeaponScript
{
	public GameObject smokeRemainPS = null;
	/// <summary>
	/// Both arrays are indexed by weaponLevelInInt, so each needs an entry for every level in use;
	/// the two default entries cover levels 0 and 1.
	/// </summary>
	public GameObject [] explosionPrefab = new GameObject[2];
	public float [] chanceToSeverLimbsOnHit = new float[2];
	
	protected override void OnCollisionEnter (Collision iCollision)
	{
		DoExplosionWithDamage(explosionRadius, explosionForce, explosionUpwardMult,
							  gameObject.transform.position);
	}
	public override void DoExplosion(Vector3 iPosition)
	{
		DoExplosionWithDamage(explosionRadius, explosionForce, explosionUpwardMult,
							  gameObject.transform.position);
	}
	public virtual void DoExplosionWithDamage(float iRadius, float iPower, float iUpwardMult, 
											  Vector3 iPosition) {
		
		Vector3 tmppos = iPosition; 
		if (explosionPSInFrontOfBoss) {
			tmppos.z = -0.54f; // Get in front
		}
		
		// Instantiate attachment
		if (explosionPrefab[weaponLevelInInt] != null) {
			
			// 1. Create explosion remains
			Instantiate(explosionPrefab[weaponLevelInInt], tmppos, Quaternion.identity);
			
			// 2. Play explosion sound
			if (explosionSounds.Length > 0) {
				GHTool.PlaySound(explosionSounds, transform.position);
			}
			
			// 3. Apply force from explosion and boss limb damage
			if (explosionForce > 1f) {
			Collider[] objects = Physics.OverlapSphere(iPosition, iRadius);
			
			foreach (Collider obj in objects) {
				if (!obj) {
					continue;
				}
				
				BodyPart bodyPart = obj.gameObject.GetComponent<BodyPart>();
				if (bodyPart != null) {
					if (bodyPart.bodyPartType == BodyPartType.Head) {
						SendBossDamage(bodyPart);
					} else {
						// Additionally chance to sever (thus damage-less) limbs repeatedly
						if (GameModel.IsRatedR() && Random.value < chanceToSeverLimbsOnHit[weaponLevelInInt]) {
							PlayScene.instance.GetBoss().SeverBossLimb(bodyPart.gameObject);
						}
					}
				}
		
				if (obj.rigidbody) {
					obj.rigidbody.AddExplosionForce(iPower, iPosition, iRadius, iUpwardMult);					
				}
				
				if (canDetonateOtherObject) {
					DetonateObject(obj.gameObject);
				}
			}
			} // End if explosionForce > 1
		}
		
		// Shake camera a little bit
		PlayScene.instance.mainCameraScript.shakeCamera(0.115f, 0.007f);
		
		// Remove especific stuff after explosion
		if (smokeRemainPS != null) {
			smokeRemainPS.transform.parent = null;
			smokeRemainPS.particleSystem.enableEmission = false;
			smokeRemainPS.AddComponent<destroyThisTimed>().destroyTime = 2;
		}

		// Destroy rocket
		DestroyWeapon();
	}
}
