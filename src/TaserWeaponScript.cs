/*
 * Taser melee weapon that damages the boss and makes it convulse when swung into a body part fast
 * enough while dragged. The hasCollidedBoss flag and the cooldown coroutine allow one hit per
 * cooldown. Hard wall hits only spawn an effect.
 */
using UnityEngine;

public class TaserWeaponScript : PointTowardsBossActionMeleeWeapon
{

    protected override void OnCollisionEnter(Collision iCollision)
    {

        // Squared speed is compared with the squared thresholds, which avoids a square root.
        float aVelocity = gameObject.rigidbody.velocity.sqrMagnitude;
        GameObject aPSPrefab = null;


        if (!hasCollidedBoss && iCollision.gameObject.tag == GHConst.TAG_BODY_PART && aVelocity >= hitBossVelocitySquare && IsBeingDragged && !hasCollidedBoss)
        {
            BossScript aBoss = null;
            aPSPrefab = explosionPSOnBossPrefab[weaponLevelInInt];

            hasCollidedBoss = true;

            SendBossDamage(iCollision);

            aBoss = PlayScene.instance.GetBoss();

            StopCoroutine("RunHitCoolDownTimer");
            StartCoroutine(RunHitCoolDownTimer());

            // Range(1, 100) yields 1 to 99, so level 0 electrifies on 14 of 99 values (about 14%)
            // and level 1 on 29 of 99 (about 29%). All other hits make the boss twitch.
            if (UnityEngine.Random.Range(1, 100) < (15 * (1 + weaponLevelInInt)))
            {
                aBoss.PlayElectrifiedAction(false);
            }
            else
            {
                aBoss.PlayTwitchingAction();
            }



            DoExplosion(aPSPrefab, this.explosionForce, this.explosionTorque, this.explosionRadius, this.explosionUpwardMult, iCollision.gameObject.transform.position);

            GHTool.PlaySound(collideBossSounds, transform.position);

        }
        else
        {
            if (aVelocity >= hitWallVelocitySquare && iCollision.gameObject.tag == GHConst.TAG_WALL)
            {
                aPSPrefab = explosionPSOnWallPrefab[weaponLevelInInt];
                // Wall effects spawn at the taser's own position, while boss effects spawn at the
                // hit part.
                DoExplosion(aPSPrefab, this.explosionForce, this.explosionTorque, this.explosionRadius, this.explosionUpwardMult, theTransform.position);
            }
        }
    }
}
