using UnityEngine;
using System.Collections;

/// <example>
/// Example setup for Badger Leg
/// In the Inspector, set:
/// 	Group ID = 4
/// 	Relative Velocity X = -3
/// 	Relative Velocity Y = 0 (should be 7.55 but having some issues with this adjustment)
/// 	Relative Velocity Z = -3
/// 	Launch Force = 2.5
/// 	Camera Mode = SLING
///		Weapon Type = DRAG
/// </example>
public class BadgerLegWeaponScript : WeaponScript
{
    /// <summary>
    /// Fetched once at start and reused for every hit.
    /// </summary>
    private GameObject explosionPrefab;

	public float scratchCooldown = 0.5f;
  

	protected void Start()
	{
		base.Start();
		explosionPrefab = GetExplosionPrefabOnBoss();
	}

    // This order is "okay" because of GHSpriteAnimation
    // In other words, spawn the correct explosion versions before the object is worked on
    protected void OnTriggerEnter(Collider iCollision)
    {
        if (hasCollided == false)
        {
            if (iCollision.tag == GHConst.TAG_BODY_PART)
            {
				SendBossDamage(iCollision);
				
				// Blocks further hits until the cooldown ends; together with OnTriggerStay this
				// gives one hit per scratchCooldown while in contact.
				hasCollided = true;
				
				StartCoroutine( ScratchCooldownTimer() );
				
				if(explosionPrefab != null)
				{
		            DoExplosion(explosionPrefab,
		                explosionForce,
		                explosionTorque,
		                explosionRadius,
		                explosionUpwardMult,
		                iCollision.transform.position);
				}
            }
        }
    } // end OnTriggerEnter()

    new protected void OnTriggerStay(Collider iCollision)
    {
        // Continued contact counts as new hits, limited by the cooldown.
        OnTriggerEnter(iCollision);
    }
    
	IEnumerator ScratchCooldownTimer()
	{
		yield return new WaitForSeconds(scratchCooldown);
		hasCollided = false;
	}

    /// <summary>
    /// <para>Badger Leg does nothing onto collisions, therefore this method is overriden</para>
    /// </summary>
    /// <param name="iCollision">The object that collision</param>
    protected override void OnCollisionEnter(Collision iCollision)
    {

    } // end OnCollisionEnter()

	public void ResetCollision()
	{
		hasCollided = false;
	}
	
} // end of BadgerLegWeaponScript
