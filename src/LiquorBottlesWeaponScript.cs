/*
 * Bottle that breaks only while dragged: a fast dragged hit explodes it, damages and pleases the
 * boss on a body part, and reports the hit to LiquorBottleWeaponManager. An undragged bottle uses
 * the base handling and counts gun hits toward Objective61.
 */
using UnityEngine;

public class LiquorBottlesWeaponScript : ShardMakerWeaponScript
{
	public static int shotBottleCount;
	protected override void Update()
	{
		base.Update();
		
	}

	protected override void OnCollisionEnter(Collision iCollision)
	{
		// A DraggableObject on the same object is required.
		if (gameObject.GetComponent<DraggableObject>().isBeingDragged)
		{
			float sqrMagnitude = iCollision.relativeVelocity.sqrMagnitude;
			if (sqrMagnitude >= velocityToExplode)
			{
				GHTool.PlaySound(collideBossSounds, transform.position);
				DoExplosion(explosionPS[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, transform.position);
				DestroyWeapon();
			}
			
			if (iCollision.gameObject.tag == GHConst.TAG_WALL)
			{
				GHTool.PlaySound(collideWallSounds, transform.position);
			}
			
			if (sqrMagnitude >= velocityToExplode)
			{
				if (iCollision.gameObject.tag == "BodyPart")
				{
					SendBossDamage(iCollision, false);
					
					if (!PlayScene.instance.GetBoss().IsBossDead())
					{
						PlayScene.instance.GetBoss().SetBossExpressionWithSound(BossExpression.Happy, BossSound.Eating);
					}
				}
				// Any fast dragged collision is counted, whether or not it struck the boss.
				LiquorBottleWeaponManager.hitCount++;
			}
		}
		else
		{
			base.OnCollisionEnter(iCollision);
			if ( iCollision.gameObject.GetComponent<GunWeaponScript>() != null)
			{
				// shotBottleCount is static, so shots on all bottles add up; the objective
				// completes from the fourth, while it is showing.
				shotBottleCount++;
				if (shotBottleCount >= 4 && GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective61).objectiveState == ObjectiveState.Showing)
				{
					GameModel.instance.CompleteObjective( ObjectiveID.Objective61);
				}
			}
		}
	}
}
