/*
 * Runs three loops in parallel for as long as the object is active: lights pulsing about every
 * 10.8 seconds, a gun burst every 120 to 180 seconds, and a missile volley every 40 to 60 seconds.
 * A gun burst alternates two flash images per side, shakes and damages the boss every round, and
 * sometimes puts a crack on the camera. Each missile fired hides its launcher sprite, spawns a
 * projectile, and shows the sprite again 5 seconds later.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Handles the mechs guns, missiles, and the handling of the lights
/// </summary>
public class SpaceshipMechScript : MonoBehaviour
{
    /// <summary>
    /// White with zero alpha. It hides a launcher sprite while its missile is cooling down.
    /// </summary>
    private Color        COLOR_INVISIBLE          = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    /// <summary>
    /// The spawned missile and its launch effect use this rotation, so the local up axis that the
    /// launch force pushes along is turned 270 degrees about z.
    /// </summary>
    private Quaternion   missileRotation          = Quaternion.Euler(0.0f, 0.0f, 270.0f);

    /// <summary>
    /// Two flash images per side are shown in turn during a burst. The parents of LeftGunImage1 and
    /// RightGunImage1 are switched on for the burst and off afterwards.
    /// </summary>
    public Transform     LeftGunImage1            = null;
    public Transform     LeftGunImage2            = null;
    public Transform     RightGunImage1           = null;
    public Transform     RightGunImage2           = null;

    public GameObject    GunHitPS                 = null;
    public GameObject    ScreenCrack              = null;

    public GameObject    MissilePrefab            = null;
    public GameObject    MissileCreatePS          = null;

    public tk2dSprite    Missile1                 = null;
    public tk2dSprite    Missile2                 = null;
    public tk2dSprite    Missile3                 = null;

    public tk2dSprite    LightLeft                = null;
    public tk2dSprite    LightRight               = null;

    public AudioClip     GunFireSound             = null;
    public AudioClip     ScreenCrackSound         = null;

    public ParticleSystem LeftGunSmokePS          = null;
    public ParticleSystem RightGunSmokePS         = null;

    // Use this for initialization
    private void Start()
    {
        StartCoroutine(PulsateLights());
        StartCoroutine(AutoFireGuns());
        StartCoroutine(AutoFireMissiles());
    }

    private IEnumerator PulsateLights()
    {
        if (LightLeft == null  ||  LightRight == null)
        {
            yield break;
        }

        // Each cycle waits 10 seconds, fades both lights in over 0.5 seconds, and starts fading
        // them out 0.8 seconds after the fade-in began.
        while  (gameObject.activeSelf)
        {
            yield return new WaitForSeconds(10.0f);

            GHTool.FadeTo(LightLeft.gameObject, 1.0f, 0.5f);
            GHTool.FadeTo(LightRight.gameObject, 1.0f, 0.5f);

            yield return new WaitForSeconds(0.8f);

            GHTool.FadeTo(LightLeft.gameObject, 0.0f, 0.5f);
            GHTool.FadeTo(LightRight.gameObject, 0.0f, 0.5f);
        }
    }


    private IEnumerator AutoFireGuns()
    {
        if (LeftGunImage1 == null  ||  LeftGunImage2 == null  ||
            RightGunImage1 == null  ||  RightGunImage2 == null)
        {
            yield break;
        }

        while  (gameObject.activeSelf)
        {
            // The first burst comes at least 120 seconds after Start.
            yield return new WaitForSeconds(Random.Range(120.0f, 180.0f));

            StartCoroutine(FireGuns());
        }
    }


    private IEnumerator AutoFireMissiles()
    {
        while  (gameObject.activeSelf)
        {
            yield return new WaitForSeconds(Random.Range(40.0f, 60.0f));

            // startNum is 1 to 3, and %3 maps the three shots to a rotation of 1, 2 and 0. For
            // example, startNum 2 fires missiles 2, 0 and 1. FireMissile treats 0 as Missile3.
            // Each shot has an 80% chance, and the 0.3-second gap follows only a shot that was
            // fired.
            int startNum = Random.Range(1, 4);
            if (Random.value < 0.8f)
            {
                StartCoroutine(FireMissile(startNum % 3));
                yield return new WaitForSeconds(0.3f);
            }

            if (Random.value < 0.8f)
            {
                StartCoroutine(FireMissile((startNum + 1) % 3));
                yield return new WaitForSeconds(0.3f);
            }

            if (Random.value < 0.8f)
            {
                StartCoroutine(FireMissile((startNum + 2) % 3));
            }
        }
    }


    private IEnumerator FireGuns()
    {
        // The boss is read once, so it is the same boss for the whole 4-second burst.
        BossScript boss = PlayScene.instance.GetBoss();

        float cameraDist = PlayScene.instance.mainCamera.nearClipPlane;
        Transform cameraT = PlayScene.instance.mainCamera.transform;
        LeftGunImage1.parent.gameObject.SetActive(true);
        RightGunImage1.parent.gameObject.SetActive(true);

        if (LeftGunSmokePS != null)
        {
            LeftGunSmokePS.enableEmission = true;
        }

        if (RightGunSmokePS != null)
        {
            RightGunSmokePS.enableEmission = true;
        }


        // The burst is 20 rounds of 0.2 seconds: 4 seconds and 40 gun sounds in total.
        for  (int i = 0; i < 20; i++)
        {
            // Rotate adds a random whole-degree angle to the image's current turn. Zeroing the
            // local position puts the image back on its parent while the other image is parked off
            // screen, so the two flashes flicker in turn.
            LeftGunImage1.Rotate(0.0f, 0.0f, (float) Random.Range(0, 360));
            LeftGunImage1.localPosition = Vector3.zero;
            RightGunImage1.Rotate(0.0f, 0.0f, (float) Random.Range(0, 360));
            RightGunImage1.localPosition = Vector3.zero;
            LeftGunImage2.position = GHConst.POS_OFF_SCREEN;
            RightGunImage2.position = GHConst.POS_OFF_SCREEN;

            yield return new WaitForSeconds(0.1f);

            if (GunFireSound != null)
            {
                GHTool.PlaySound(GunFireSound);
            }

            LeftGunImage2.Rotate(0.0f, 0.0f, (float)Random.Range(0, 360));
            LeftGunImage2.localPosition = Vector3.zero;
            RightGunImage2.Rotate(0.0f, 0.0f, (float)Random.Range(0, 360));
            RightGunImage2.localPosition = Vector3.zero;
            LeftGunImage1.position = GHConst.POS_OFF_SCREEN;
            RightGunImage1.position = GHConst.POS_OFF_SCREEN;

            yield return new WaitForSeconds(0.1f);

            if (GunFireSound != null)
            {
                GHTool.PlaySound(GunFireSound);
            }


            if (boss != null)
            {
                // Each round adds an instant speed change of up to 2 in x and y to the boss body,
                // then hits the body once.
                boss.body.rigidbody.AddForce(Random.Range(-2.0f, 2.0f), Random.Range(-2.0f, 2.0f),
                                             0.0f, ForceMode.VelocityChange);

                boss.AttackBoss(1.0f, 1.0f, WoundID.Cut, WeaponID.None, boss.body);

                if (GunHitPS != null)
                {
                    PlayScene.instance.InstantiateManagedGO(GunHitPS,
                                                            boss.body.transform.position + new Vector3(Random.Range(-0.2f, 0.2f),
                                                                                        Random.Range(-0.2f, 0.2f), -0.1f),
                                                            Quaternion.identity);
                }
            }
            
            // Each round has a 20% chance of a crack, about 4 per burst on average, but a crack
            // needs a boss to spawn at.
            if (ScreenCrack != null  &&  Random.value < 0.2f)
            {
                GameObject screenCrackGO = null;
                if (ScreenCrack != null  &&  boss != null)
                {
                    screenCrackGO = PlayScene.instance.InstantiateManagedGO(ScreenCrack,
                                                                            boss.body.transform.position,
                                                                            Quaternion.identity);
                }

                if (screenCrackGO != null)
                {
                    Vector3 newPos = screenCrackGO.transform.position;
                    newPos += new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f), 0.0f);
                    // The crack's world z is set to the camera's near clip distance, and it is
                    // then parented to the camera so it moves with it.
                    newPos.z = cameraDist;
                    screenCrackGO.transform.position = newPos;
                    screenCrackGO.transform.parent = cameraT;
                    screenCrackGO.transform.Rotate(Vector3.forward * Random.Range(0.0f, 360.0f));
                }

                if (ScreenCrackSound != null)
                {
                    GHTool.PlaySound(ScreenCrackSound);
                }
            }
        }

        if (LeftGunSmokePS != null)
        {
            LeftGunSmokePS.enableEmission = false;
        }

        if (RightGunSmokePS != null)
        {
            RightGunSmokePS.enableEmission = false;
        }

        LeftGunImage1.parent.gameObject.SetActive(false);
        RightGunImage1.parent.gameObject.SetActive(false);
    }


    private IEnumerator FireMissile(int missileToFire)
    {
        if (Missile1 == null  ||  Missile2 == null  ||  Missile3 == null)
        {
            yield break;
        }

        Vector3 muzzlePos = Vector3.zero;
        tk2dSprite missileSprite = null;
        // Only 1 and 2 select Missile1 and Missile2. Any other value, including the 0 produced by
        // the modulo, selects Missile3.
        if (missileToFire == 1)
        {
            muzzlePos = Missile1.transform.position;
            Missile1.color = COLOR_INVISIBLE;
            missileSprite = Missile1;
        }
        else if (missileToFire == 2)
        {
            muzzlePos = Missile2.transform.position;
            Missile2.color = COLOR_INVISIBLE;
            missileSprite = Missile2;
        }
        else
        {
            muzzlePos = Missile3.transform.position;
            Missile3.color = COLOR_INVISIBLE;
            missileSprite = Missile3;
        }

        // The missile starts 0.2 to the right of and 0.1 nearer than the launcher on z. Its launch
        // effect sits at -0.09, just behind it.
        GameObject newMissile = Instantiate(MissilePrefab, muzzlePos + new Vector3(0.2f, 0.0f, -0.1f), missileRotation) as GameObject;
        newMissile.GetComponent<WeaponScript>().InitWeaponScript(newMissile.transform.position, 0);
        // Acceleration mode ignores mass. This is a single push of 600 along the rotated local up
        // axis.
        newMissile.rigidbody.AddRelativeForce(Vector3.up * 600.0f, ForceMode.Acceleration);

        if (MissileCreatePS != null)
        {
            PlayScene.instance.InstantiateManagedGO(MissileCreatePS, muzzlePos + new Vector3(0.0f, 0.0f, -0.09f),
                                                    missileRotation);
        }

        StartCoroutine(missileCooldown(missileSprite));
    }


    /// <summary>
    /// Shows the launcher sprite again after 5 seconds.
    /// </summary>
    private IEnumerator missileCooldown(tk2dSprite missileSprite)
    {
        yield return new WaitForSeconds(5.0f);

        if (missileSprite != null)
        {
            missileSprite.color = Color.white;
        }
    }
}
