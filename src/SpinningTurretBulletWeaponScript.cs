/*
 * A turret bullet that, when linked to its turret, deals the damage and coins drawn from the
 * turret manager's pool instead of its own per-level values.
 */
using UnityEngine;

public class SpinningTurretBulletWeaponScript : GunWeaponScript
{
	public SpinningTurretWeaponScript parentScript;
	
	/// <summary>
	/// Without a parent, damage is the level's value, scaled by the alternate image's critical
	/// multiplier when the index is in range and the multiplier is positive; with a parent those
	/// values are not used.
	/// </summary>
	protected override void SendBossDamage(BodyPart iBodyPart, bool iCanSetExpression)
	{
		if(iBodyPart != null && iBodyPart.bossScript != null)
		{
			float damageMultiplier = damage[weaponLevelInInt];
			
			if(alternateImageIndex > -1 && alternateImageIndex < alternateImageCriticalMultiplier.Length && alternateImageCriticalMultiplier[alternateImageIndex] > 0f)
			{
				damageMultiplier *= alternateImageCriticalMultiplier[alternateImageIndex];
			}
			
			if(parentScript == null)
			{
				iBodyPart.bossScript.AttackBoss(damageMultiplier, coinsPerHit[weaponLevelInInt], woundID, weaponID, iBodyPart, iCanSetExpression);
			}
			else
			{
				// Subtract the amount that is going to be directly spent
				float bulletDamage = parentScript.getDamage();
				float coins = parentScript.getCoin();
				iBodyPart.bossScript.AttackBoss(bulletDamage, coins, woundID, weaponID, iBodyPart, iCanSetExpression);
			}
		}
	}
}
