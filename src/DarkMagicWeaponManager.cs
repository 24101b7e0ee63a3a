/*
 * Tracks the darkening of the boss caused by dark magic. Scripts it creates get a reference back
 * to it, report hits through updateHitTimeStamp, and start ChangeColorBack once per darkening
 * through changeColorBack. The changingColor flag, read through colorHasChanged, stays set until
 * the boss fades back to white.
 */
using System.Collections;
using UnityEngine;

public class DarkMagicWeaponManager : WeaponManager {
    private bool changingColor;
    private float lastHitTimeStamp;
    protected float TimeBeforeChangingBack = 3f;
    protected float TimeToChangeBack = 0.5f;
    private Color COLOR_ORIGINAL = new Color(1f, 1f, 1f, 1f);

	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType) {
        DarkMagicWeaponScript darkMagic = base.CreateWeapon(iTouchedGO, iBeganPos, iEndedPos, iLaunchForce, iTouchType) as DarkMagicWeaponScript;
        if (darkMagic != null)
            darkMagic.setWeaponManager(this);
        return darkMagic;
    }

    protected IEnumerator ChangeColorBack() {
        changingColor = true;
        while (true)
        {
            yield return new WaitForSeconds(1f);
            // The loop polls once a second. Once more than TimeBeforeChangingBack (3 s) has passed
            // since the last hit, it restores the colour over TimeToChangeBack, so each new hit
            // postpones the restore.
            if ((Time.time - lastHitTimeStamp) > TimeBeforeChangingBack)
            {
                PlayScene.instance.GetBoss().changeEntireBossColour(COLOR_ORIGINAL, TimeToChangeBack, true);
                yield return new WaitForSeconds(TimeToChangeBack);
                changingColor = false;
                break;
            }
            else {
                if (PlayScene.instance.GetBoss().head.GetBodyPartSprite().color == COLOR_ORIGINAL)
                {
                    changingColor = false;
                }
            }
        }
    }

    public override void DeselectWeaponManager()
    {
        base.DeselectWeaponManager();
        if (PlayScene.instance.GetBoss() != null)
        {
            // Deselecting the weapon fades a boss that is present back to white over one second.
            PlayScene.instance.GetBoss().changeEntireBossColour(COLOR_ORIGINAL, 1.0f, true);
        }
    }

    public void updateHitTimeStamp()
    {
        lastHitTimeStamp = Time.time;
    }

    public void changeColorBack()
    {
        StartCoroutine(ChangeColorBack());
    }

    public bool colorHasChanged()
    {
        return changingColor;
    }
}
