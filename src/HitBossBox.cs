/*
 * Damages the boss currently in the play scene when this box collides with an object tagged as a
 * body part, playing one of two punch sounds at this position.
 */
using UnityEngine;

public class HitBossBox : MonoBehaviour
{

	protected void OnCollisionEnter(Collision iCollision)
	{
		BossScript boss = PlayScene.instance.GetCurrentBoss();
		// With no current boss, every collision is ignored, including body-part hits.
		if (boss == null)
		{
			return;
		}
		if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
		{
			float pitch = 0.2f;
			// Random.value lies in 0..1, so each punch sound is chosen about half the time; both
			// play at pitch 0.2.
			if(Random.value < 0.5f)
			{
				GHTool.PlaySound(Sound.soundPunch1, this.transform.position, pitch);
			}
			else
			{
				GHTool.PlaySound(Sound.soundPunch2, this.transform.position, pitch);
			}
			
			// Deals one point of damage with no wound or weapon, aimed at the boss's head.
			boss.AttackBoss(1, 0.1f, WoundID.NoWound, WeaponID.None, boss.head);
		}

	}
}
