/*
 * Runs a melee chainsaw that also launches projectiles while it is dragged toward the boss. The
 * first grab starts the blade animation and sound loop, and after timeToRevUp sets isRevvedUp,
 * which every damage path requires. Releasing starts a level-dependent rev-down that a new grab
 * cancels. While dragged, each move tilts the weapon toward a set angle and tries a shot gated by
 * a countdown. Boss contacts deal damage, spawn effects, build up a blood overlay and, in rated-R
 * mode, may sever limbs.
 */
using UnityEngine;
using System.Collections;

public class ChainsawGrenadeLauncherWeaponScript : PointTowardsBossActionMeleeWeapon {

    /// <summary>
    /// Set once the rev-up wait has passed and cleared only by the rev-down coroutine.
    /// </summary>
    private bool isRevvedUp = false;
    public AudioClip onSound;
    public AudioClip offSound;
    /// <summary>
    /// Boss hits since the last guaranteed blood step; reset at 9.
    /// </summary>
    private int hitCount;
    private bool isRatedR = false;

    public GameObject prefabToShoot;
    private float betweenShotsTimer = 0;

    public Transform muzzle;
    public GameObject muzzleFlashPS;
    public GameObject loader;
    public AudioClip reloadSound;

    public GameObject bloodPrefab;
    public string bloodStringName;
    private int bloodLevel;

    public float[] betweenShotsTime = new float[]{0.5f, 0.4f};
    public float timeToRevUp = 0.5f;
    public float[] timeToRevDownByLevel = new float[]{2f, 4.5f};
    public float minDistanceToShoot = 0.5f;
    public float launchForce = 250f;

    /// <summary>
    /// Decides whether a grab starts the saw or only cancels the rev-down; the rev-down sets it
    /// back to true.
    /// </summary>
    private bool firstGrab = true;

    protected override void Start()
    {
        base.Start();
        // Called while firstGrab is still true, so no off sound plays at spawn.
        stopBlades();

        if (GameModel.IsRatedR())
		{
			isRatedR = true;
		}
    }

    protected override void Update()
    {
        base.Update();
        // Counts down every frame; doShot fires only once it is at or below zero.
        betweenShotsTimer -= Time.deltaTime;
    }

    protected override void OnDragBegin()
    {
        base.OnDragBegin();
        if (firstGrab) {
            firstGrab = false;
            if (onSound != null) {
                GHTool.PlaySound(onSound);
            }
            startBlades();
            StartCoroutine(revUpEnum(timeToRevUp));
        } else {
            // On grabs after the first, this cancels any pending rev-down, keeping the saw
            // running.
            StopCoroutine("revDownEnum");
        }
    }

    protected override void OnDragMoved()
    {
        base.OnDragMoved();
        Vector3 v3 = PlayScene.instance.GetBoss().head.transform.position - transform.position;

        // Tilting and shooting compare the squared distance, so the default 0.5 means an actual
        // distance above about 0.71.
        if (v3.sqrMagnitude > minDistanceToShoot) {
            float z = transform.rotation.eulerAngles.z;
            float diff = 0;
            // Pushes z further by the gap to 270 on the right side or 90 on the left, scaled by
            // squared distance / 8. For example, onRight with z 250 and squared distance 2 gives
            // diff 20, so z becomes 255.
            if (onRight) {
                diff = Mathf.Abs(z - 270);
                z += diff * (v3.sqrMagnitude/ 8);
            } else {
                diff = Mathf.Abs(z - 90);
                z += -diff * (v3.sqrMagnitude / 8);
            }
            
            Vector3 euler = Vector3.zero;
            euler.z = z;
            transform.rotation = Quaternion.Euler(euler);
        }

        doShot();
    }

    private void doShot() {
        if (betweenShotsTimer <= 0) {
            if ((PlayScene.instance.GetBoss().head.transform.position - transform.position).sqrMagnitude > minDistanceToShoot &&
                prefabToShoot != null && muzzle != null) {
                GameObject g = WeaponManagerHandler.InstantiateWeapon(prefabToShoot, muzzle.position);
                WeaponScript ws = g.GetComponent<WeaponScript>();

                if (g != null) {
                    if (muzzleFlashPS != null) {
                        PlayScene.instance.InstantiateManagedGO(muzzleFlashPS, muzzle.transform.position, transform.rotation);
                    }
                    // The projectile takes the muzzle's rotation and the weapon's level, then is
                    // pushed along the muzzle's up direction with launchForce.
                    g.transform.rotation = muzzle.transform.rotation;
                    ws.InitWeaponScript(muzzle.transform.position, weaponLevelInInt);
                    g.rigidbody.AddForce(muzzle.transform.rotation * Vector3.up * launchForce, ForceMode.Acceleration);
                    // With the defaults the next shot waits 0.5 s at level 0 and 0.4 s at level 1.
                    betweenShotsTimer = betweenShotsTime[weaponLevelInInt];
                }
                // The loader animation runs after every attempt that passed the distance, prefab
                // and muzzle checks.
                StartCoroutine(doReload());
            }
        }
    }

    private IEnumerator doReload() {
        if (loader != null) {
            tk2dSprite loaderSprite = loader.GetComponent<tk2dSprite>();
            if (loaderSprite != null) {
                // The loader flicks to frame 1 0.3 s after the shot and back to frame 0 0.1 s
                // later.
                yield return new WaitForSeconds(0.3f);

                if (reloadSound != null) {
                    GHTool.PlaySound(reloadSound, transform.position);
                }

                loaderSprite.spriteId = loaderSprite.GetSpriteIdByName("CSGLLoader1");

                yield return new WaitForSeconds(0.1f);
                loaderSprite.spriteId = loaderSprite.GetSpriteIdByName("CSGLLoader0");
            }
        }
    }

    protected override void OnDragEnd()
    {
        base.OnDragEnd();
        // Started by name so OnDragBegin can stop it by name; with defaults it ends 2 s (level 0)
        // or 4.5 s (level 1) after release.
        StartCoroutine("revDownEnum", timeToRevDownByLevel[weaponLevelInInt]);
    }

    protected override void OnCollisionEnter(Collision collision)
    {
        // hasCollidedBoss allows a single hit until it is cleared again, and RunHitCoolDownTimer
        // is started with each hit.
        if (collision.gameObject.tag == "BodyPart" && isRevvedUp && !hasCollidedBoss) {

            hasCollidedBoss = true;
            StartCoroutine(RunHitCoolDownTimer());
            SendBossDamage(collision);
            DoExplosion(explosionPSOnBossPrefab[UnityEngine.Random.Range(0,explosionPSOnBossPrefab.Length)], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, transform.position);
            GHTool.PlaySound(collideBossSounds, transform.position);

            hitCount++;
            // bloodInt is 0–99, so hits 3–5 add blood with a 10% chance and hits 6–8 with 30%. The
            // 9th hit always adds blood and restarts the count.
            int bloodInt = (int)(UnityEngine.Random.value * 100);

            if (hitCount >= 9) {
                AddBlood();
                hitCount = 0;
            } else if (hitCount >= 6 && bloodInt < 30) {
                AddBlood();
            } else if (hitCount >= 3 && bloodInt < 10) {
                AddBlood();
            }
        }
    }

    protected void OnCollisionStay(Collision collision)
    {
        // Continued contact is handled like OnCollisionEnter, except the explosion is centered on
        // the body part and a limb may be severed.
        if (collision.gameObject.tag == "BodyPart" && isRevvedUp && !hasCollidedBoss)
        {
            hasCollidedBoss = true;
            StartCoroutine(RunHitCoolDownTimer());
            SendBossDamage(collision);
            GHTool.PlaySound(collideBossSounds, transform.position);
            DoExplosion(explosionPSOnBossPrefab[UnityEngine.Random.Range(0,explosionPSOnBossPrefab.Length)], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, collision.transform.position);

            hitCount++;
            int bloodInt = (int)(UnityEngine.Random.value * 100);

            if (hitCount >= 9) {
                AddBlood();
                hitCount = 0;
            } else if (hitCount >= 6 && bloodInt < 30) {
                AddBlood();
            } else if (hitCount >= 3 && bloodInt < 10) {
                AddBlood();
            }

            // A 10% chance per hit; a dead boss can lose any part, a living one only parts whose
            // name lacks "head".
            if (isRatedR && UnityEngine.Random.value < 0.1f)
            {
                if (PlayScene.instance.GetBoss().IsBossDead()) {
                    PlayScene.instance.GetBoss().SeverBossLimb(collision.gameObject, true);
                } 
                else if (!collision.gameObject.name.Contains("head"))
                {
                    PlayScene.instance.GetBoss().SeverBossLimb(collision.gameObject, true);
                }
            }
        }
    }

    protected virtual void AddBlood()
    {
        // The first call creates a "Blood" child at level 0, and later calls find it and raise the
        // level. Levels 0–1 use suffix 0, level 2 suffix 1, and 3 or more suffix 2.
        Transform t = gameObject.transform.FindChild("Blood");
        GameObject k;
        if (t == null) {
            k = Instantiate(bloodPrefab) as GameObject;
            k.name = "Blood";
            k.transform.parent = gameObject.transform;
            k.transform.localPosition = Vector3.back * .005f;
            k.transform.localRotation = Quaternion.identity;
            k.transform.localScale = new Vector3(1, 1, 1);
            bloodLevel = 0;
        } else {
            k = t.gameObject;
            bloodLevel++;
        }

        tk2dSprite sp = k.GetComponent<tk2dSprite>();

        int bloodSpriteId = 0;
        if (bloodLevel >= 3) {
            bloodSpriteId = sp.GetSpriteIdByName(bloodStringName + "2");
        } else if (bloodLevel == 2) {
            bloodSpriteId = sp.GetSpriteIdByName(bloodStringName + "1");
        } else if (bloodLevel <= 1) {
            bloodSpriteId = sp.GetSpriteIdByName(bloodStringName + "0");
        }
        // An id of 0 leaves the current sprite unchanged.
        if (bloodSpriteId != 0) {
            sp.spriteId = bloodSpriteId;
        }
        
        AutoDestroyObject ado = k.GetComponent<AutoDestroyObject>();
        // Every blood step restarts the overlay's auto-destroy timer.
        ado.ResetDestroyTimer();
    }

    private void stopBlades()
    {
        GetComponentInChildren<SpriteAnimationScript>().isAnimating = false;
        GetComponent<AudioRepeatScript>().StopLoop();
        if (offSound != null && !firstGrab) {
            GHTool.PlaySound(offSound, transform.position);
        }
    }

    private void startBlades()
    {
        GetComponentInChildren<SpriteAnimationScript>().isAnimating = true;
        GetComponent<AudioRepeatScript>().StartLoop();
    }

    private IEnumerator revUpEnum(float revTime)
    {
        yield return new WaitForSeconds(revTime);
        isRevvedUp = true;
    }

    private IEnumerator revDownEnum(float revTime)
    {
        yield return new WaitForSeconds(revTime);
        isRevvedUp = false;
        // Setting firstGrab before stopBlades makes stopBlades skip its own off sound, so only the
        // one below plays.
        firstGrab = true;
        if (offSound != null) {
            GHTool.PlaySound(offSound);
        }
        stopBlades();
    }
}
