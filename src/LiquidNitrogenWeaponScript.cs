/*
 * Projectile that runs the base collision handling, then destroys itself on its first collision.
 */
using UnityEngine;

public class LiquidNitrogenWeaponScript : WeaponScript 
{
	protected override void OnCollisionEnter(Collision iCollision)
	{
		base.OnCollisionEnter(iCollision);
		Destroy(gameObject);
	}
}
