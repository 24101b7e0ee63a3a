/*
 * Pulls nearby rigidbodies toward the weapon for a fixed lifetime, then explodes and destroys the
 * weapon. Start fills a list with every rigidbody inside the sphere collider's radius and starts
 * two coroutines. One rescans every 0.2 seconds and adds new bodies. The other waits
 * vortexTimeAlive seconds, fires the boss explosion prefab if one was found, and calls
 * DestroyWeapon. Update pushes every listed body toward the centre each frame and drops entries
 * that have become null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class VortexWeaponScript : WeaponScript {

	/// <summary>
	/// Rigidbodies being pulled. Start, Update and the rescan coroutine all share this list.
	/// </summary>
	private List<Rigidbody> colliders;
	private SphereCollider collider;
    public GameObject particleEmitter;
    public float psSpinSpeed = 0.01f;
    public float vortexTimeAlive = 2f;
    public float vortexForce = 200f;
    private ParticleSystem ps;

    private GameObject explosionPrefab;

	// Use this for initialization
	protected override void Start () {
		base.Start ();

        if (particleEmitter != null)
        {
            ps = particleEmitter.GetComponent<ParticleSystem>();
        }

        colliders = new List<Rigidbody>();
        collider = GetComponent<SphereCollider>();
        
        // Seeding the list here means the pull starts on the first frame instead of after the
        // first 0.2 second rescan.
        foreach (Collider c in Physics.OverlapSphere(this.gameObject.transform.position, collider.radius))
        {
            if (c.gameObject.rigidbody != null)
            {
                colliders.Add(c.gameObject.rigidbody);
            }
        }

        explosionPrefab = GetExplosionPrefabOnBoss();

        StartCoroutine(LookForNewColliders());
        StartCoroutine(WaitAndExplode());
	}

    // Update is called once per frame
    protected override void Update()
    {
        // The loop runs backwards so that RemoveAt does not skip the entry that shifts into the
        // freed slot.
        for (int i = colliders.Count - 1; i >= 0; i--)
        {
            Rigidbody r = colliders[i];
            if (r != null)
            {
                Vector3 direction = transform.position - r.gameObject.transform.position;
                direction.Normalize();
                // The force is multiplied by mass, so every body gets the same acceleration. For
                // example, a mass of 2 gets a force of 400 and a mass of 1 gets 200, which is 200
                // per unit of mass either way.
                r.AddForce(direction * vortexForce * r.gameObject.rigidbody.mass);
                r.AddTorque(0, 0, 10);
            }
            else
            {
                colliders.RemoveAt(i);
            }
        }
    }

    public override void InitWeaponScript(Vector3 iWeaponPosition, int iWeaponLevel)
    {
        base.InitWeaponScript(iWeaponPosition, iWeaponLevel);

        Vector3 cameraPosition = PlayScene.instance.mainCamera.transform.position;

        // Moves the weapon one unit to the side of the camera it is already on. With the camera at
        // x 5 and the weapon at x 7, the difference is 2 (at least 0), so the target is x 6, y
        // 0.1, z 1.
        GHTool.MoveTo(this.gameObject, new Vector3(this.gameObject.transform.position.x - cameraPosition.x >= 0 ? cameraPosition.x + 1 : cameraPosition.x - 1, 0.1f,  1f), 1f);
    }

    IEnumerator WaitAndExplode()
    {
        yield return new WaitForSeconds(vortexTimeAlive);
        if (explosionPrefab != null)
        {
            this.DoExplosion(explosionPrefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, this.gameObject.transform.position);
        }
        DestroyWeapon();
    }

    IEnumerator LookForNewColliders()
    {
        // The loop has no exit. It ends only when Unity stops the coroutine, for example when the
        // object is destroyed.
        while (true)
        {
            yield return new WaitForSeconds(0.2f);
            foreach (Collider c in Physics.OverlapSphere(this.gameObject.transform.position, collider.radius))
            {
                if (c.gameObject.rigidbody != null)
                {
                    // The IndexOf check stops a body from being added twice, which would make
                    // Update apply its pull twice per frame.
                    if (colliders.IndexOf(c.gameObject.rigidbody) < 0)
                    {
                        colliders.Add(c.gameObject.rigidbody);
                    }
                }
            }
        }    
    }
}
