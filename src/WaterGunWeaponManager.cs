/*
 * Water gun manager that animates a pump during reload, may turn a reload into hot water, and
 * fires water bullets that weaken as ammo runs low. ReloadGun sets an initial delay and
 * start_pump. Update then runs the pump through `times` up-and-down cycles, with stroke lengths
 * taken from the reload time. CreateWeapon spawns the bullet, passes the hot-water flag and this
 * manager to its WaterGunWeaponScript, and sets ratio, which LaunchWeapon and the shot particles
 * use. Bullets call updateHitTimeStamp and changeColorBack, and ChangeColorBack restores the boss
 * colour once three seconds pass without a hot hit.
 */
using UnityEngine;
using System.Collections;

public class WaterGunWeaponManager : GunWeaponManager
{

    public GameObject waterGunPump;
    public tk2dSprite hotWaterTank;
    public GameObject hotWaterCreatePS;
    /// <summary>
    /// Time left in the current pump stroke. Zero means no stroke is timed. pumped records whether
    /// the pump is raised, and pumping blocks a new move until the stroke timer runs out.
    /// </summary>
    protected float pumpDelayTime = 0.0f;
    protected bool pumped = false;
    protected bool pumping = false;
    protected bool start_pump = false;
    protected int times_cur = 0;
    /// <summary>
    /// Number of up-and-down cycles per reload. times_cur counts completed down strokes.
    /// </summary>
    protected int times = 3;
    protected float initialDelay = 0;
    protected float setDelay = 1;

    public AudioClip waterReload1;
    public AudioClip waterReload2;
    public GameObject waterGunIPADPS;

    public float waterSpeed = 10;
    private bool isHotWater = false;
    /// <summary>
    /// Scale from 0 to 1 applied to launch force and particle speed. It is recomputed for each shot
    /// in CreateWeapon.
    /// </summary>
    private float ratio = 1;
    /// <summary>
    /// Fraction of the full ammo count below which ratio starts to shrink.
    /// </summary>
    protected float threshold = 0.3f;
    private Color COLOR_ORIGINAL = new Color(1, 1, 1, 1);

    /// <summary>
    /// True from the moment ChangeColorBack starts. It is cleared when the colour has been restored
    /// or the head is found already at the original colour.
    /// </summary>
    private bool changingColor;

    /// <summary>
    /// Forces the first rated-R reload at player level 5 or below to be hot. It is cleared once any
    /// hot reload happens.
    /// </summary>
    private bool HotWaterTutorial = true;

    private float lastHitTimeStamp;
    public float chanceForHotWater = 0.5f;
    protected override void Update()
    {
        base.Update();
        // Each timed stroke starts one move. If the pump is down it goes up; otherwise it goes
        // down and the cycle is counted. Each move lasts pumpDelayTime / (times * 2).
        if (pumpDelayTime > 0)
        {
            if (!pumping && !pumped)
            {
                GHTool.MoveTo(waterGunPump, waterGunPump.transform.localPosition + new Vector3(0, 1 * pumpDist, 0), pumpDelayTime / (times * 2));
                pumping = true;
                pumped = true;


                if (waterReload1)
                {
                    GHTool.PlaySound(waterReload1, theTransform.position);
                }
            }
            else if (!pumping)
            {
                GHTool.MoveTo(waterGunPump, waterGunPump.transform.localPosition - new Vector3(0, 1 * pumpDist, 0), pumpDelayTime / (times * 2));
                pumping = true;
                pumped = false;
                times_cur++;

                if (waterReload2)
                {
                    GHTool.PlaySound(waterReload2, theTransform.position);
                }

            }
        }


        if (initialDelay > 0)
        {
            initialDelay -= Time.deltaTime;
        }

        if (initialDelay <= 0 && pumpDelayTime > 0)
        {
            pumpDelayTime -= Time.deltaTime;
        }

        // When a stroke's timer runs out, the next stroke is allowed. Example: reloadTime 4,
        // setDelay 1 and times 3 give strokes of (4 - 1) / 6 = 0.5 s. Six strokes take 3 s, which
        // with the 1 s initial delay fills the 4 s reload. After the third down stroke the
        // counters reset.
        if (start_pump && initialDelay <= 0 && pumpDelayTime <= 0)
        {
            pumping = false;
            if (times_cur < times)
            {
                pumpDelayTime = (reloadTime[GetWeaponLevel()] - setDelay) / (times * 2);
            }
            else if (times_cur >= times)
            {
                times_cur = 0;
                start_pump = false;
            }
        }
    }

    protected override void ReloadGun()
    {
        initialDelay = setDelay;
        start_pump = true;

        // A reload is hot in rated-R mode when a random roll falls under chanceForHotWater, or
        // when the tutorial flag is still set and the player is level 5 or lower. The tank fades
        // to full alpha over 60% of the reload time.
        if ((GameModel.IsRatedR() && Random.value < chanceForHotWater) || (GameModel.IsRatedR() && HotWaterTutorial && GameModel.instance.playerInfo.level <= 5) )
        {
            isHotWater = true;
            HotWaterTutorial = false;
            if (hotWaterTank != null)
            {
                GHTool.FadeTo(hotWaterTank.gameObject, 1f, reloadTime[GetWeaponLevel()] * 0.6f );
            }
        }
        else
        {
            isHotWater = false;
        }

        base.ReloadGun();
    }

    public void PublicCreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
    {
        // Refills ammo before creating, so the ratio computed in CreateWeapon comes out as 1 for
        // this shot.
        ammoRemain = ammoCount[GetWeaponLevel()];
        CreateWeapon(iTouchedGO, iBeganPos, iEndedPos, iLaunchForce, iTouchType);
    }

    protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
    {
        WeaponScript weaponScript = null;

        int weaponLevel = GetWeaponLevel();


        GameObject weaponGO = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
        if (weaponGO != null)
        {
            weaponScript = weaponGO.GetComponent<WeaponScript>();
            weaponScript.InitWeaponScript(iTouchedGO, muzzleTransform.position, (WeaponLevel)GetWeaponLevel());
            if (isHotWater && weaponScript != null)
            {
                // The bullet receives the flag and this manager so its collision can tint the boss
                // and report hits back here.
                weaponScript.GetComponent<WaterGunWeaponScript>().isHotWater = isHotWater;
                weaponScript.GetComponent<WaterGunWeaponScript>().WaterGunManager = this.GetComponent<WaterGunWeaponManager>();

                GameObject temp = PlayScene.instance.InstantiateManagedGO(hotWaterCreatePS, muzzleTransform.position, Quaternion.identity);

                if(temp != null)
                {
                    temp.transform.parent = muzzleTransform;
                }
            }

            // The shot travels along begin minus end, with z zeroed to keep it in the play plane.
            Vector3 launchVector = iBeganPos - iEndedPos;
            launchVector.z = 0;

            // Example: ammoCount 100 and threshold 0.3 give a cutoff of 30. With 15 rounds left,
            // ratio = 15 / 30 = 0.5. At 30 or more, ratio stays 1.
            ratio = 1;
            if (ammoRemain < ammoCount[GetWeaponLevel()] * threshold)
            {
                ratio = ammoRemain / (ammoCount[GetWeaponLevel()] * threshold);
            }

            if (accuracyAngle[weaponLevel] == 0.0f)
            {
                LaunchWeapon(weaponScript, launchVector, iLaunchForce, tapToAutoAim);

            }
            else
            {
                // The spread is centred on the aim. An accuracyAngle of 10 rotates the shot about
                // z by a random angle from -5 to 5 degrees.
                float launchAngle = Random.Range(-accuracyAngle[weaponLevel] * 0.5f, accuracyAngle[weaponLevel] * 0.5f);
                launchVector = (Quaternion.Euler(0, 0, launchAngle)) * launchVector;

                LaunchWeapon(weaponScript, launchVector, iLaunchForce, tapToAutoAim);
            }


            GameObject shotPSPrefab = null;
            shotPSPrefab = shotPSOnBulletCreationPrefab[weaponLevel];

            // On the iPad HUD a dedicated effect replaces the level's shot effect.
            if (GameModel.IsHudIPad() && waterGunIPADPS != null)
            {
                shotPSPrefab = waterGunIPADPS;
            }

            if (shotPSPrefab != null)
            {
                Vector3 temp = muzzleTransform.position;
                temp.z = -0.7f;
                Quaternion orient = Quaternion.LookRotation(launchVector, new Vector3(0, 0, 1));
                orient.x = 0;
                orient.y = 0;
                shotPSPrefab = PlayScene.instance.InstantiateManagedGO(shotPSPrefab, temp, orient);

                Transform psShotTransform = null;
                if (shotPSPrefab != null)
                {
                    psShotTransform = shotPSPrefab.transform;
                }

                if (psShotTransform != null)
                {
                    psShotTransform.particleSystem.transform.Rotate(90, 90, 0);

                    // Particle speed follows ratio. The emission rate is multiplied by ratio +
                    // 0.1, so at ratio 0.5 it becomes 0.6 of its previous value.
                    psShotTransform.particleSystem.startSpeed = waterSpeed * ratio;
                    psShotTransform.particleSystem.emissionRate *= ratio + MIN_SWIPE_SPEED;

                    // At the maxed level index, the child named "Pool" gets its start size set to
                    // MIN_SWIPE_SPEED (0.1).
                    if (weaponLevel == 1)
                    {
                        Transform poolTransform = psShotTransform.Find("Pool");
                        poolTransform.particleSystem.startSize = MIN_SWIPE_SPEED;
                    }
                }
            }

            // Tank alpha is the ammo left over 20% of the full count. With 100 rounds and 10 left
            // it is 0.5. The alpha is applied only once it drops below 1, which means under 20
            // rounds.
            float hotWaterAlpha = ammoRemain / (ammoCount[GetWeaponLevel()] * 0.2f);
            if (isHotWater && hotWaterAlpha < 1 && hotWaterTank != null)
            {
                hotWaterTank.color =  new Color(1, 1, 1, hotWaterAlpha);
            }
        }

        return weaponScript;
    }

    protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim)
    {
        Vector3 launchVector = Vector3.zero;

        launchVector = iLaunchVector;

        // This override has no auto-aim or zero-vector fallback. The given vector is always
        // normalised and scaled by ratio.
        iWeaponScript.rigidbody.AddForce(launchVector.normalized * iLaunchForce * ratio, ForceMode.Acceleration);


        Quaternion newRotation = Quaternion.LookRotation(launchVector, new Vector3(0, 0, -1));
        newRotation.x = 0;
        newRotation.y = 0;

        iWeaponScript.transform.rotation = newRotation;

    }


    /// <summary>
    /// Checks once a second. After more than 3 s since the last hot hit, it fades the whole boss
    /// back to white over 0.5 s, waits that long, clears the flag and ends.
    /// </summary>
    protected IEnumerator ChangeColorBack()
    {
        changingColor = true;

        while (true)
        {

            yield return new WaitForSeconds(1);

            if ((Time.time - lastHitTimeStamp) > 3)
            {
                PlayScene.instance.GetBoss().changeEntireBossColour(COLOR_ORIGINAL, 0.5f, true);
                yield return new WaitForSeconds(0.5f);

                changingColor = false;
                break;
            }

            // If the head is already at the original colour, the flag is cleared but the loop
            // keeps running.
            if (PlayScene.instance.GetBoss().head.GetBodyPartSprite().color == COLOR_ORIGINAL)
            {
                changingColor = false;
            }
        }
    }

    /// <summary>
    /// Called by each hot bullet hit to postpone the colour reset.
    /// </summary>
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
