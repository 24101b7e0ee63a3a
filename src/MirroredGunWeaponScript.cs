/*
 * Bullet for the mirrored guns. On its first collision it plays an explosion and a sound; a
 * body-part hit also deals damage and pushes the part toward x = 0.
 */
using UnityEngine;

// Specialized for Gun weapon
public class MirroredGunWeaponScript : GunWeaponScript
{
	protected override void OnCollisionEnter(Collision iCollision)
	{
		if(!hasCollided){
			GameObject explosionGO = null;
			if(iCollision.gameObject.tag == GHConst.TAG_BODY_PART){
				explosionGO = GetExplosionPrefabOnBoss();
				GHTool.PlaySound(collideBossSounds, iCollision.transform.position);

				SendBossDamage(iCollision);
				
				bool isLeft = false;
				
				// Left of x = 0, the part's x velocity is raised to at least +3, or gains 3 if it
				// is already above 3; the right side mirrors this. For example, 1 becomes 3 and 5
				// becomes 8.
				if(iCollision.gameObject.transform.position.x < 0){
					isLeft = true;
				}
				float amount = 3.0f;
				
				Vector3 tempVel = iCollision.gameObject.rigidbody.velocity;
				
				
				if(isLeft){
					if(tempVel.x <= amount){
						tempVel.x = amount;
					}
					else
					{
						tempVel.x += amount;
					}
				}else{
					if(tempVel.x >= -1 * amount){
						tempVel.x = -1 * amount;
					}
					else
					{
						tempVel.x -= amount;
					}
				}
				iCollision.gameObject.rigidbody.velocity = tempVel;

			}else if(iCollision.gameObject.tag == GHConst.TAG_WALL || doWallExplosionOnOthers){
				explosionGO = GetExplosionPrefabOnWall();
				GHTool.PlaySound(collideWallSounds, iCollision.transform.position);
			}else{
				explosionGO = GetExplosionPrefabOnWall();
				GHTool.PlaySound(collideWallSounds, iCollision.transform.position);
			}
			
			DoExplosion(explosionGO, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
			if(remainPrefabs.Length > 0){
				CreateRemains(iCollision.gameObject, iCollision.transform.position, remainPrefabs[0]);
			}
		}
		// Set after every collision, so later hits skip the effects, but destroyOnCollision still
		// applies each time.
		hasCollided = true;
		if(destroyOnCollision){
			DestroyWeapon();
		}
	}
}
