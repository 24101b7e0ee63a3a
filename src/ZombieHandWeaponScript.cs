/*
 * Claw weapon for the zombie hands. When it touches a boss body part outside its cooldown, it
 * damages the boss, notifies the registerHit listener if one is set, restarts the cooldown, spawns
 * the explosion for its weapon level and plays the hit sound.
 */
using UnityEngine;

public class ZombieHandWeaponScript : PassThroughWeaponScript {

    public delegate void RegisterHit();

    public RegisterHit registerHit;

    public override void OnTriggerEnter(Collider iCollider) {
        if (iCollider.gameObject.tag == GHConst.TAG_BODY_PART && !hasCollidedBoss) {

            SendBossDamage(iCollider);

            if (registerHit != null) {
                registerHit();
            }

            StopCoroutine("RunHitCoolDownTimer");
            StartCoroutine(RunHitCoolDownTimer());

            DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque,
                       explosionRadius, explosionUpwardMult, iCollider.gameObject.transform.position);

            GHTool.PlaySound(collideBossSounds, this.transform.position);

        }

    }
}
