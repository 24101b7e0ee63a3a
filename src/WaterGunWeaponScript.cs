/*
 * Water bullet that, when flagged hot, turns a hit on a boss body part into a swollen wound,
 * attaches a hit effect to that part and tints the boss. The tint starts only when the manager
 * reports no colour change in progress. Every hot hit on a living boss refreshes the manager's hit
 * timestamp, which delays the reset. Base collision handling runs afterwards for every collision.
 */
using UnityEngine;

public class WaterGunWeaponScript : GunWeaponScript
{
    public bool isHotWater;
    public GameObject HotWaterHitPS;
    public WaterGunWeaponManager WaterGunManager;

    private Color HotBossColor = new Color(1, .5f, .5f, 1);

    protected override void OnCollisionEnter(Collision iCollision)
    {
        if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
        {
            if (isHotWater)
            {
                // The wound ID is set before base.OnCollisionEnter runs at the end of this method.
                woundID = WoundID.Swollen;

                GameObject temp = null;
                if (HotWaterHitPS != null)
                {
                    temp = PlayScene.instance.InstantiateManagedGO(HotWaterHitPS, iCollision.transform.position + new Vector3(0, 0, -.01f), Quaternion.identity);

                }
                if (temp != null)
                {
                    // The effect is parented to the struck part so that it moves with that part.
                    temp.transform.parent = iCollision.transform;
                }

                if (WaterGunManager != null)
                {

                    // A dead boss is neither tinted nor timestamped.
                    if (!PlayScene.instance.GetBoss().IsBossDead())
                    {
                        if (!WaterGunManager.colorHasChanged())
                        {
                            PlayScene.instance.GetBoss().changeEntireBossColour(HotBossColor, 1, true);
                            WaterGunManager.changeColorBack();
                        }

                        WaterGunManager.updateHitTimeStamp();
                    }
                }
            }
        }
        base.OnCollisionEnter(iCollision);
    }


}
