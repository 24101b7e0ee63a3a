/*
 * Cauldron weapon that plays witch and bubble sounds on start and blasts boss body parts it
 * touches. On entering a body part it triggers an explosion and sound, then blocks further entries
 * for half a second through canAttack and DelayNextAttack. This path sends no damage. While a part
 * stays inside and activateTriggerStay is set, damage is sent only when hasCollidedBoss is false;
 * the flag is then set and RunHitCoolDownTimer is started.
 */
using UnityEngine;
using System.Collections;

public class WitchCauldronTriggerBoxWeaponScript : PassThroughWeaponScript
{

    public bool canAttack;
    public AudioClip[] WitchSounds;
    public AudioClip Bubbles;
    int HitCount = 0;

	protected override void Start () {
        base.Start();
        GHTool.PlaySound(WitchSounds, transform.position);
        GHTool.PlaySound(Bubbles, transform.position);
    }
    
    public override void OnTriggerEnter(Collider iCollider)
    {

        if (iCollider.gameObject.tag == GHConst.TAG_BODY_PART)
        {
            if (canAttack)
            {
                // The flag is cleared before the explosion so that other body parts entering
                // during the half second are ignored.
                canAttack = false;
                StartCoroutine(DelayNextAttack());
                DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt],
                    explosionForce, explosionTorque,
                    explosionRadius, explosionUpwardMult,
                    iCollider.gameObject.transform.position);

                GHTool.PlaySound(collideBossSounds, transform.position);
            }
        }
    }

    protected IEnumerator DelayNextAttack()
    {
        yield return new WaitForSeconds(.5f);
        canAttack = true;
    }

    public override void OnTriggerStay(Collider iCollider)
    {
        if (activateTriggerStay && iCollider.gameObject.tag == GHConst.TAG_BODY_PART)
        {
            if (!hasCollidedBoss)
            {
                hasCollidedBoss = true;


                SendBossDamage(iCollider);
                StartCoroutine(RunHitCoolDownTimer());
                DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt],
                    explosionForce, explosionTorque,
                    explosionRadius, explosionUpwardMult,
                    iCollider.gameObject.transform.position);

                GHTool.PlaySound(collideBossSounds, transform.position);

                // Counts only the hits that sent damage.
                HitCount++;
            }
        }
    }
}
