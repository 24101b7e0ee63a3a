/*
 * Defines an arrow-style projectile whose collider is switched off at start and switched back on
 * by a coroutine after waitExplosionTime seconds, so it has no collisions until then.
 */
using UnityEngine;
using System.Collections;

public class MortarBallJuniorWeaponScript : ArrowWeaponScript
{
    public float waitExplosionTime = 0.5f;

    protected override void Start()
    {
        base.Start();

        collider.enabled = false;
        StartCoroutine(waitAndEnableCollider());
    }

    protected IEnumerator waitAndEnableCollider()
    {
        yield return new WaitForSeconds(waitExplosionTime);
        collider.enabled = true;
    }
}
