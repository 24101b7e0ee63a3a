/*
 * A thrown banana that sticks to whatever it first collides with, or destroys itself if it is
 * still unattached after one second.
 */
using UnityEngine;
using System.Collections;

public class BananaStickScript : WeaponScript 
{
	private bool			isAttached;
	public float			DestroyTimeOnBoss		= 15.0f;
		
	protected override void Start()
	{
		base.Start();

		StartCoroutine( DestroyIfTooFarFromBoss(1.0f) );
        if (Random.value > 0.5f)
        {
            Vector3 scale = gameObject.transform.localScale;
            scale.x = -scale.x;
            gameObject.transform.localScale = scale;
        }
	}

	protected override void OnCollisionEnter(Collision collision)
	{
		base.OnCollisionEnter(collision);
		StabBoss(collision);
	}

	private void StabBoss(Collision collision)
	{
		ContactPoint contact = collision.contacts[0];
		Vector3 up = contact.normal;
		up.z = 0.0f;
		// The banana's up is turned to point into the surface, flattened onto the XY plane.
		Quaternion rotation = Quaternion.FromToRotation(Vector3.up, -up);
		
        Vector3 pos = contact.point;
		rigidbody.velocity = Vector3.zero;
		// Stopping coroutines cancels the one-second check, and the destroy timer is reset to
		// DestroyTimeOnBoss.
		StopAllCoroutines();
		ResetDestroyTimer( DestroyTimeOnBoss );

        pos.z = -0.54f;

		// With its collider and rigidbody gone and the struck transform as its parent, the banana
		// moves with what it hit.
		Destroy(collider);
		Destroy(rigidbody);
		transform.position = pos;
		transform.rotation = rotation;
		transform.parent = collision.transform;

		isAttached = true;
	}

	// short lifespan, so if it doesnt make contact with anything it goes away
	private IEnumerator DestroyIfTooFarFromBoss(float sleep)
	{
		yield return new WaitForSeconds(sleep);
		if (!isAttached)
		{
			DestroyWeapon();
		}
	}

}
