/*
 * Keeps the block's collider off for half a second after spawning, then turns it back on with a
 * 70% chance; otherwise it stays off.
 */
using UnityEngine;
using System.Collections;

public class IceBlockCubeWeaponScript : FastFoodIceCubeWeaponScript {
    protected override void Start()
    {
        base.Start();
        StartCoroutine(delayCollider());
    }

    protected IEnumerator delayCollider() {
        collider.enabled = false;
        yield return new WaitForSeconds(0.5f);
        if (Random.value < 0.7f)
            collider.enabled = true;
    }
}
