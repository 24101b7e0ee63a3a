/*
 * Pass-through weapon that acts on its first trigger with a boss body part. It damages that part,
 * hypnotises the boss for hypnotisedDuration seconds, plays a pain sound, restarts the hit
 * cool-down and sets off an explosion at the part. hasCollidedBoss makes later triggers do
 * nothing.
 */
using UnityEngine;

public class HypnosisWeaponScript : PassThroughWeaponScript {

	public float hypnotisedDuration = 6.0f;

	public virtual void OnTriggerEnter(Collider iCollider) 
	{
		if(iCollider.gameObject.tag == GHConst.TAG_BODY_PART && !hasCollidedBoss)
		{
			SendBossDamage(iCollider);
			
			hasCollidedBoss = true;
			
			BossScript boss = PlayScene.instance.GetBoss();
			boss.PlayHypnotisedAction(hypnotisedDuration);
			boss.PlaySound(BossSound.Ouch3);
			
			StopCoroutine("RunHitCoolDownTimer");
			StartCoroutine(RunHitCoolDownTimer());

			Vector3 position = iCollider.gameObject.transform.position;
			DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt],explosionForce,explosionTorque, explosionRadius,explosionUpwardMult, position);
			
			GHTool.PlaySound(collideBossSounds, theTransform.position);
		}
	}
}
