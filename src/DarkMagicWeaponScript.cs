/*
 * Explodes a dark-magic projectile as soon as it starts, damaging and pushing whatever lies inside
 * the blast radius. When the boss body is hit, it darkens the whole boss and asks the manager to
 * restore the colour later.
 */
using UnityEngine;

public class DarkMagicWeaponScript : GrenadeWeaponScript {
    private DarkMagicWeaponManager DarkMagicManager;

    /// <summary>
    /// An even dark grey that the whole boss fades to over timeToChangeColor.
    /// </summary>
    private Color CHANGE_BOSS_COLOR_TO = new Color(0.31372552f, 0.31372552f, 0.31372552f, 1f);
    protected float timeToChangeColor = 0.2f;

    protected override void Start()
    {
        base.Start();
        DoExplosionWithDamage(explosionRadius, explosionForce, explosionUpwardMult, theTransform.position);
    }

    public void setWeaponManager(DarkMagicWeaponManager iWeaponManager)
    {
        DarkMagicManager = iWeaponManager;
    }

    public override void DoExplosionWithDamage(float iRadius, float iPower, float iUpwardMult, Vector3 iPosition)
    {
        Vector3 newpos = iPosition;
        if (explosionPSInFrontOfBoss)
        {
            // The effect is placed at z -0.54 when explosionPSInFrontOfBoss is set.
            newpos.z = -0.54f;
        }

        if (explosionPrefab[weaponLevelInInt] != null)
        {
            Instantiate(explosionPrefab[weaponLevelInInt], newpos, Quaternion.identity);
            if (explosionSounds.Length > 0)
            {
                GHTool.PlaySound(explosionSounds, transform.position);
            }

            // The area effects run only when a prefab exists for the level and explosionForce
            // exceeds 1. DestroyWeapon below runs in every case.
            if (explosionForce > 1.0f)
            {
                Collider[] list = Physics.OverlapSphere(iPosition, iRadius);
                for (int i = 0; i < list.Length; i++)
                {
                    Collider col = list[i];
                    if (!col)
                    {
                        continue;
                    }

                    BodyPart bodyPart = col.gameObject.GetComponent<BodyPart>();
                    if (bodyPart != null)
                    {
                        if (bodyPart.bodyPartType == BodyPartType.Body)
                        {
                            SendBossDamage(bodyPart);
                            if (Random.value < 0.4f)
                            {
                                PlayScene.instance.GetBoss().PlayPossessedAction();
                            }

                            if (DarkMagicManager != null && !PlayScene.instance.GetBoss().IsBossDead()) {

                                // Darkening starts only when the manager has no restore loop
                                // running, but every body hit refreshes the timestamp that delays
                                // the restore.
                                if (!DarkMagicManager.colorHasChanged())
                                {
                                    PlayScene.instance.GetBoss().changeEntireBossColour(CHANGE_BOSS_COLOR_TO, timeToChangeColor, true);
                                    DarkMagicManager.changeColorBack();
                                }

                                DarkMagicManager.updateHitTimeStamp();
                            }
                        }
                        else if (GameModel.IsRatedR() && (Random.value < chanceToSeverLimbsOnHit[weaponLevelInInt]))
                        {
                            // In rated-R mode, non-body parts may be severed with the per-level
                            // chance.
                            PlayScene.instance.GetBoss().SeverBossLimb(col.gameObject);
                        }
                    }

                    if (col.rigidbody)
                    {
                        col.rigidbody.AddExplosionForce(iPower, iPosition, iRadius, iUpwardMult);
                    }

                    // Every collider in range is passed to DetonateObject, whether it is a body
                    // part or not.
                    DetonateObject(col.gameObject);
                }
            }
        }
        DestroyWeapon();
    }
}
