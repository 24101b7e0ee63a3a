/*
 * Spins a slash weapon about the z axis and handles its hits on boss body parts. On a hit it
 * pushes the part away, damages the boss and spawns the boss-hit explosion. It then blocks further
 * hits until the CollideCooldown coroutine clears isCoolingDown after hitCooldown seconds.
 */
using UnityEngine;
using System.Collections;

public class ShurikenSlashWeaponScript : SlashWeaponScript
{
    protected bool isCoolingDown;
    private GameObject explosionOnBoss;

    public float spinSpeed = 0.5f;
    public float hitCooldown = 1.0f;
    public float pushForce = 1.0f;

    protected override void Start()
    {
        base.Start();
        isCoolingDown = false;
        explosionOnBoss = GetExplosionPrefabOnBoss();
    }

    protected override void Update()
    {
        base.Update();

        // Reassigned every frame, so any spin picked up from collisions is replaced by spinSpeed
        // about z.
        Vector3 randomizedVelocity = new Vector3();
        randomizedVelocity.z = spinSpeed;
        rigidbody.angularVelocity = randomizedVelocity;
    }

    protected void OnTriggerEnter( Collider iCollision )
    {
        if( isCoolingDown ) return;
        Transform theOtherTransform = iCollision.transform;

        if( iCollision.gameObject.tag == GHConst.TAG_BODY_PART )
        {
            Vector3 distanceVec = iCollision.gameObject.transform.position - transform.position;
            distanceVec.z = 0;
            // The push lies in the XY plane with magnitude 10 * pushForce, for example 10 with the
            // default 1.0.
            distanceVec = distanceVec.normalized * 10;
            distanceVec *= pushForce;
            iCollision.gameObject.rigidbody.AddForce( distanceVec );
            isCoolingDown = true;
            StartCoroutine( CollideCooldown() );

            SendBossDamage( iCollision );

            if( explosionOnBoss != null )
                PlayScene.instance.InstantiateManagedGO( explosionOnBoss, transform.position, Quaternion.identity );
        }
    }


    protected void OnTriggerStay( Collider iCollision )
    {
        // A body part that stays inside the trigger is hit again each time the cooldown ends.
        OnTriggerEnter( iCollision );
    }

    protected IEnumerator CollideCooldown()
    {
        yield return new WaitForSeconds( hitCooldown );
        isCoolingDown = false;
    }
}
