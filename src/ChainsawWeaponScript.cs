/*
 * Runs a melee chainsaw that damages the boss only after revving up. The first grab stops all
 * running coroutines, plays the start sound, pulls the rip cord and starts the blade rotation,
 * shake and sound loop; isRevvedUp is set after timeToRevUp. Release starts a rev-down that shuts
 * the saw off after a level-dependent delay unless restarted shows it was grabbed again. Boss
 * contacts follow the same hit, blood overlay and rated-R sever rules as other saws, with
 * explosions drawn from a level-dependent part of the prefab array.
 */
using UnityEngine;
using System.Collections;

public class ChainsawWeaponScript : PointTowardsBossActionMeleeWeapon {

    private bool isRevvedUp = false;
    public AudioClip onSound;
    public AudioClip offSound;

    public float[] timeToRevDownByLevel = new float[]{2f, 4.5f};
    public float timeToRevUp = 0.5f;

    private int hitCount;
    public GameObject ripCord;
    private bool isRatedR = false;
    /// <summary>
    /// Set by a grab while the saw is still running; a rev-down that expires while it is set is
    /// skipped and clears it.
    /// </summary>
    protected bool restarted = false;

    public GameObject bloodPrefab;
    public string bloodStringName;
    private int bloodLevel;

    private bool firstGrab = true;

    protected override void Start()
    {
        base.Start();
        stopBlades();

        if (GameModel.IsRatedR())
		{
			isRatedR = true;
		}
    }
	
    protected override void OnDragBegin() {
        base.OnDragBegin();
        if (firstGrab) {
            firstGrab = false;
            if (onSound != null) {
                GHTool.PlaySound(onSound);
            }
            // Stopping all coroutines also cancels any pending rev-down or rip-cord motion.
            StopAllCoroutines();
            if (ripCord != null) {
                StartCoroutine(ripTheCord(0.2f));
            }
            startBlades();
            StartCoroutine(revUpEnum(timeToRevUp));
        } else {
            restarted = true;
        }
    }

    protected IEnumerator ripTheCord(float duration)
    {
        // Three pulls, each 0.2 along the cord's local up and back within duration, taking 0.6 s
        // in all at duration 0.2.
        for (int i = 0;i<3;i++) {
            GHTool.MoveBy(ripCord, .2f * (ripCord.transform.localRotation * Vector3.up), duration / 2);
            yield return new WaitForSeconds(duration / 2);
            GHTool.MoveBy(ripCord,.2f * -(ripCord.transform.localRotation * Vector3.up), duration / 2);
            yield return new WaitForSeconds(duration / 2);
        }
    }

    protected override void OnDragEnd()
    {
        // Stops the earlier rev-down and clears restarted so only the countdown from this release
        // counts; the name-based start allows the name-based stop.
        StopCoroutine("revDownEnum");
        restarted = false;
        StartCoroutine("revDownEnum", timeToRevDownByLevel[weaponLevelInInt]);
        base.OnDragEnd();
    }

    protected GameObject getExplosionPSOnBoss(bool basedOnLevel) {
        // With basedOnLevel, level 1 draws from the whole array and other levels from the first
        // half (integer division), e.g. six prefabs give indices 0–2 at level 0; without it the
        // whole array is used.
        int max = basedOnLevel ? weaponLevelInInt == 1 ? explosionPSOnBossPrefab.Length : explosionPSOnBossPrefab.Length/2 : explosionPSOnBossPrefab.Length;
        return explosionPSOnBossPrefab[UnityEngine.Random.Range(0, max)];        
    }

    protected override void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "BodyPart" && isRevvedUp && !hasCollidedBoss) {

            hasCollidedBoss = true;
            StartCoroutine(RunHitCoolDownTimer());
            SendBossDamage(collision);
            DoExplosion(getExplosionPSOnBoss(true), explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, collision.transform.position);
            GHTool.PlaySound(collideBossSounds, transform.position);

            hitCount++;
            // bloodInt is 0–99: a 10% chance for hits 3–5, 30% for hits 6–8, and certain on the
            // 9th hit, which resets the count.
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
        // Continued contact is handled like OnCollisionEnter, plus a chance to sever a limb.
        if (collision.gameObject.tag == "BodyPart" && isRevvedUp && !hasCollidedBoss)
        {
            hasCollidedBoss = true;
            StartCoroutine(RunHitCoolDownTimer());
            SendBossDamage(collision);
            GHTool.PlaySound(collideBossSounds, transform.position);
            DoExplosion(getExplosionPSOnBoss(true), explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, collision.transform.position);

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
        Transform t = gameObject.transform.FindChild("Blood");
        print("transform blood: " + t);
        GameObject k;
        // The first call creates a "Blood" child at level 0, and later calls raise the level to
        // choose heavier sprites.
        if (t == null) {
            k = Instantiate(bloodPrefab) as GameObject;
            k.name = "Blood";
            k.transform.parent = gameObject.transform;
            k.transform.localPosition = Vector3.back * .01f;
            k.transform.localRotation = Quaternion.identity;
            k.transform.localScale = new Vector3(1, 1, 1);
            bloodLevel = 0;
        } else {
            k = t.gameObject;
            bloodLevel++;
        }

        tk2dSprite sp = k.GetComponent<tk2dSprite>();

        int bloodSpriteId = 0;
        // At blood level 3 or more the heaviest suffix 2 is used only at weapon level 1; other
        // levels stay at suffix 1.
        if (bloodLevel >= 3) {
            bloodSpriteId = sp.GetSpriteIdByName(bloodStringName + (weaponLevelInInt==1?"2":"1"));
        } else if (bloodLevel == 2) {
            bloodSpriteId = sp.GetSpriteIdByName(bloodStringName + "1");
        } else if (bloodLevel <= 1) {
            bloodSpriteId = sp.GetSpriteIdByName(bloodStringName + "0");
        }
        if (bloodSpriteId != 0) {
            sp.spriteId = bloodSpriteId;
        }
        
        AutoDestroyObject ado = k.GetComponent<AutoDestroyObject>();
        // Each blood step restarts the overlay's auto-destroy timer.
        ado.ResetDestroyTimer();
    }

    private void stopBlades()
    {
        GetComponentInChildren<AutoRotateScript>().RotateFlag = false;
        AutoShakeScript[] asps = GetComponentsInChildren<AutoShakeScript>();
        foreach (AutoShakeScript asp in asps)
        {
            asp.shakeFlag = false;
        }
        GetComponent<AudioRepeatScript>().StopLoop();

        if (offSound != null && !firstGrab) {
            GHTool.PlaySound(offSound, transform.position);
        }
    }

    private void startBlades()
    {
        GetComponentInChildren<AutoRotateScript>().RotateFlag = true;
        AutoShakeScript[] asps = GetComponentsInChildren<AutoShakeScript>();
        foreach (AutoShakeScript asp in asps)
        {
            asp.shakeFlag = true;
        }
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
        // A grab during the wait leaves the saw running and only clears the flag.
        if (restarted) {
            restarted = false;
        } else {
            isRevvedUp = false;
            // Setting firstGrab before stopBlades keeps stopBlades from playing the off sound a
            // second time.
            firstGrab = true;
            if (offSound != null) {
                GHTool.PlaySound(offSound);
            }
            stopBlades();
        }
    }
}
