/*
 * Damage volume of the giant Buddha weapon: when it touches a boss body part, it deals damage and
 * explodes. It flattens the boss at most once, using a static flag that all instances share and
 * that Start clears.
 */
using UnityEngine;

public class GiantBuddhaPassthroughDamageScript : PassThroughWeaponScript {
	
	private static bool hasFlattenBossFlag = false;
	
	protected override void Start() {
		StartCoroutine("AutoDestoryGameObject");
		GHTool.PlaySound(creationSounds,transform.position);
		hasFlattenBossFlag=false;
	}
	
	public void SetWeaponLevel(int level){
		weaponLevelInInt = level;
	}
	
	//Deal damage
	public override void OnTriggerEnter(Collider iCollider) {
		if (iCollider.gameObject.tag == GHConst.TAG_BODY_PART && !hasCollidedBoss) {
			this.SendBossDamage(iCollider);
			if(!hasFlattenBossFlag)
			{
				this.FlattenBoss(iCollider, 4.0f);
				hasFlattenBossFlag=true;
			}
			this.DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, iCollider.gameObject.transform.position);
			GHTool.PlaySound(collideBossSounds,transform.position);
		}
		// Touching a wall also sets the flag, so later body hits no longer flatten.
		if (iCollider.gameObject.tag == GHConst.TAG_WALL) {
			hasFlattenBossFlag=true;
		}
	}
	
	
	
}
