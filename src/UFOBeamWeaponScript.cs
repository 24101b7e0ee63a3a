/*
 * Drops straight down at 10 units per second with a beam effect spawned where it starts, and
 * explodes with damage on the first collision of any kind.
 */
using UnityEngine;

public class UFOBeamWeaponScript : GrenadeWeaponScript
{
	public GameObject BeamPS;
	public GameObject BeamExplosionPS;
	protected override void Start()
	{
		base.Start();
		if(BeamPS != null)
        {
            PlayScene.instance.InstantiateManagedGO(BeamPS, transform.position, Quaternion.identity);
        }
		rigidbody.velocity = new Vector3(0, -10, 0);
	}
	
	protected override void OnCollisionEnter(Collision iCollision)
	{								
		DoExplosionWithDamage(explosionRadius, explosionForce, explosionUpwardMult, transform.position);
	}
}
