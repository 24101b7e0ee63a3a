/*
 * A launched disc that keeps flying and rebounding until it either strikes a boss body part after
 * its first boss contact or runs out of bounces, then explodes. Update turns it along its planar
 * velocity and holds its speed at minVel or above, and OnCollisionEnter ignores every contact
 * while beingHeld is true.
 */
using UnityEngine;


public class SpinfuserWeaponScript : GunWeaponScript
{
	public AudioClip bounceSound = null;
	public float minVel = 5f;
	protected int bounces = 0;
	public bool beingHeld = true;
	protected bool firstBossHit = true;
	public int totalBounces = 10;
	
	protected Vector3 oldPos;
	
	
	protected override void Update()
	{
		base.Update();
		// Turns the up axis onto the XY velocity so the disc faces its direction of travel.
		thePhysics.rotation = Quaternion.FromToRotation(new Vector3(0f, 1f, 0f), new Vector3(thePhysics.velocity.x, thePhysics.velocity.y, 0f));
		
		// Keep it traveling in a continuous motion
		if(thePhysics.velocity.magnitude < minVel)
		{
			// Rescales the direction to minVel, so a speed of 2 with minVel 5 becomes 5 in the
			// same direction.
			Vector3 vel = thePhysics.velocity;
			vel.Normalize();
			vel *= minVel;
			
			thePhysics.velocity = vel;
		}
		
		oldPos = theTransform.position;
	}
	
	protected override void OnCollisionEnter(Collision iCollision)
	{
		if(beingHeld) return;

		GameObject weaponImpulsePrefab = null;
		
		// The first body-part contact falls through to the bounce branch and counts as a bounce,
		// so only later body-part hits damage and explode.
		if(iCollision.gameObject.tag == GHConst.TAG_BODY_PART && !firstBossHit)
		{
			weaponImpulsePrefab = GetExplosionPrefabOnBoss();
			GHTool.PlaySound(collideBossSounds, iCollision.transform.position);
			SendBossDamage(iCollision);
			SpinfuserWeaponManagerScript.shootingTime = 0f;
			// Explode!!
			DoExplosion(weaponImpulsePrefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
			
			DestroyWeapon();
		}
		else
		{
			// With totalBounces 10, contacts arriving with bounces 0 to 9 only play the bounce
			// sound, and the one arriving at 10 explodes.
			if(bounces >= totalBounces)
			{
				// Explode!!
				weaponImpulsePrefab = GetExplosionPrefabOnWall();
				GHTool.PlaySound(collideBossSounds, iCollision.transform.position);
				DoExplosion(weaponImpulsePrefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
				
				DestroyWeapon();
			}
			else
			{
				GHTool.PlaySound(bounceSound, theTransform.position, 0.55f);
			}
			bounces++;
		}
		
		if(iCollision.gameObject.tag == GHConst.TAG_BODY_PART) firstBossHit = false;
		
		if(destroyOnCollision) 
			DestroyWeapon();
	}
}
