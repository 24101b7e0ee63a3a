/*
 * Counts boss deaths and, after a random 3 to 6 kills, blinks a warning and then opens a floor
 * hatch. While the hatch is open, the boss's head is pulled toward it. If the head enters the
 * hatch trigger, the boss is dragged below the floor and the hatch shuts. A fresh unlocked boss
 * then replaces it, while the old one is kept as a scaled-down ejected body running
 * SpaceshipEjectBossScript. An open hatch closes by itself after 10 seconds. The static delegates
 * hooked in Start are unhooked in OnDestroy so they stop calling into a destroyed component.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Handles the spawning and opening of the spaceship hatch.
/// </summary>
public class SpaceshipHatchScript : MonoBehaviour
{
    /// <summary>
    /// Read by HatchOpened's loop, OnTriggerEnter, autoCloseHatch and bossEnteredHatch. Only
    /// OpenHatch and CloseHatch change it.
    /// </summary>
    protected bool               hatchIsOpen               = false;
    /// <summary>
    /// Set when the head enters the hatch. bossWakeUpHandler clears it when it spawns the
    /// replacement itself, so bossEnteredHatch does not spawn a second one.
    /// </summary>
    protected bool               shouldSpawnNewBoss        = false;
    /// <summary>
    /// Random.Range(3, 7) excludes 7, so the threshold is between 3 and 6. It is drawn again after
    /// each opening.
    /// </summary>
    protected int                killsToOpenHatch          = 5;
    protected int                killCounts                = 0;

    protected BossScript         currentBoss               = null;

    /// <summary>
    /// Opening makes the bottom wall a trigger so bodies pass through it and makes the side walls
    /// solid. Closing reverses all three.
    /// </summary>
    public Collider              bottomWall                = null;
    public Collider              leftWall                  = null;
    public Collider              rightWall                 = null;
    public tk2dSprite            hatchSprite               = null;
    public tk2dSprite            greenLight                = null;
    public tk2dSprite            redLight                  = null;
    public tk2dSprite            glow                      = null;
    public AudioSource           alarmAS                   = null;
    public AudioSource           vaccumAS                  = null;
    public AudioClip             hatchOpenSound            = null;

    public ParticleSystem        smokePS                   = null;

    // Use this for initialization
    protected void Start()
    {
        killsToOpenHatch = Random.Range(3, 7);
        BossScript.bossDeathDelegate += bossDeathHandler;
        BossScript.bossWokeUpDelegate += bossWakeUpHandler;
        StageHandler.stageChangedDelegate += stageChangedHandler;
    }

    protected void OnDestroy()
    {
        BossScript.bossDeathDelegate -= bossDeathHandler;
        StageHandler.stageChangedDelegate -= stageChangedHandler;
        BossScript.bossWokeUpDelegate -= bossWakeUpHandler;
    }

    /// <summary>
    /// With a threshold of 4, the first two kills do nothing, the third fades in the green light as
    /// a warning, and the fourth resets the count and starts the opening sequence.
    /// </summary>
    protected void bossDeathHandler(bool iIsDramaticKill, BossID iBossID, WeaponID iWeaponID, BodyPart iBodyPart)
    {
        killCounts++;

        if  (killCounts >= killsToOpenHatch)
        {
            killCounts = 0;
            killsToOpenHatch = Random.Range(3, 7);
            StartCoroutine(PrepareToOpenHatch());
        }
        else if  (killCounts == killsToOpenHatch - 1  &&  greenLight != null)
        {
            GHTool.FadeTo(greenLight.gameObject, 1.0f, 1.0f);
        }
    }


    protected void stageChangedHandler(StageID iStageID)
    {
        if  (currentBoss != null)
        {
            currentBoss.MakeBossKinematic(false);
        }
    }


    /// <summary>
    /// This fires only for the boss currently tracked here, and only once its body is below the
    /// stage floor, meaning it was already dragged through the hatch.
    /// </summary>
    protected void bossWakeUpHandler(BossID iBossID)
    {
        if (currentBoss != null  &&  currentBoss.bossID == iBossID  &&
            currentBoss.body.transform.position.y < PlayScene.instance.getStageFloorY())
        {
            currentBoss.MakeBossKinematic(false);
            shouldSpawnNewBoss = false;
            spawnNewBoss();
        }
    }


    /// <summary>
    /// The sequence waits 2 seconds, then blinks through 6 cycles of 0.8 seconds, so the hatch
    /// opens about 6.8 seconds after the kill.
    /// </summary>
    IEnumerator PrepareToOpenHatch()
    {
        yield return new WaitForSeconds(2.0f);

        // The alarm plays only at a game volume of exactly 1.0.
        if  (GameModel.gameVolume == 1.0f  &&  alarmAS != null)
        {
            alarmAS.Play();
        }

        if (greenLight != null)
        {
            for (int counter = 0; counter < 6; counter++)
            {
                GHTool.FadeTo(greenLight.gameObject, 0.0f, 0.25f);
                yield return new WaitForSeconds(0.4f);
                GHTool.FadeTo(greenLight.gameObject, 1.0f, 0.25f);
                yield return new WaitForSeconds(0.4f);
            }

            // The alpha is set to 0 directly after the blinking, so the last fade-in does not
            // leave the light showing.
            greenLight.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        }

        if (alarmAS != null)
        {
            alarmAS.Stop();
        }

        OpenHatch();
    }


    protected void OpenHatch()
    {
        hatchIsOpen = true;

        if (hatchOpenSound != null)
        {
            GHTool.PlaySound(hatchOpenSound, transform.position);
        }

        if (smokePS != null)
        {
            smokePS.enableEmission = true;
        }

        if (bottomWall != null)
        {
            bottomWall.isTrigger = true;
        }

        if (leftWall != null)
        {
            leftWall.isTrigger = false;
        }

        if (rightWall != null)
        {
            rightWall.isTrigger = false;
        }


        if (redLight != null)
        {
            redLight.color = Color.white;
        }

        if (GameModel.gameVolume == 1.0f  &&  vaccumAS != null)
        {
            vaccumAS.Play();
        }

        if (hatchSprite != null)
        {
            hatchSprite.color = Color.white;
        }

        if (glow != null)
        {
            GHTool.FadeTo(glow.gameObject, 1.0f, 1.0f);
        }

        // Both coroutines watch hatchIsOpen. The pull stops and the auto-close does nothing once
        // the hatch has been shut some other way.
        StartCoroutine(HatchOpened());
        StartCoroutine(autoCloseHatch());
    }


    /// <summary>
    /// Uses the same sound as opening. Unlike OpenHatch, it stops the vacuum whatever the volume.
    /// </summary>
    protected void CloseHatch()
    {
        hatchIsOpen = false;

        if (hatchOpenSound != null)
        {
            GHTool.PlaySound(hatchOpenSound, transform.position);
        }

        if (smokePS != null)
        {
            smokePS.enableEmission = false;
        }

        if (bottomWall != null)
        {
            bottomWall.isTrigger = false;
        }

        if (leftWall != null)
        {
            leftWall.isTrigger = true;
        }

        if (rightWall != null)
        {
            rightWall.isTrigger = true;
        }


        if (redLight != null)
        {
            redLight.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        }

        if (vaccumAS != null)
        {
            vaccumAS.Stop();
        }

        if (hatchSprite != null)
        {
            hatchSprite.color = Color.clear;
        }

        if (glow != null)
        {
            GHTool.FadeTo(glow.gameObject, 0.0f, 1.0f);
        }
    }


    /// <summary>
    /// The boss is looked up again whenever none is held, and the loop ends if there is still none.
    /// </summary>
    IEnumerator HatchOpened()
    {
        currentBoss = PlayScene.instance.GetBoss();

        while  (hatchIsOpen)
        {
            if (currentBoss == null)
            {
                currentBoss = PlayScene.instance.GetBoss();
            }

            if (currentBoss == null)
            {
                yield break;
            }

            // An acceleration of 100 toward the hatch is added once per 0.1-second tick. AddForce
            // acts for a single physics step, so this gives repeated nudges rather than a steady
            // pull.
            Vector3 forceDirection = (transform.position - currentBoss.head.transform.position).normalized * 100.0f;
            currentBoss.head.rigidbody.AddForce(forceDirection, ForceMode.Acceleration);

            yield return new WaitForSeconds(0.1f);
        }

        yield break;
    }


    IEnumerator  autoCloseHatch()
    {
        yield return new WaitForSeconds(10.0f);

        if  (hatchIsOpen)
        {
            CloseHatch();
        }
    }


    protected void OnTriggerEnter(Collider iCollider)
    {
        // Only a collider tagged as a body part whose name contains "head" counts, and only while
        // the hatch is open.
        if (hatchIsOpen  &&  iCollider.tag == GHConst.TAG_BODY_PART  &&
            iCollider.name.Contains("head"))
        {
            StartCoroutine("bossEnteredHatch");
        }
    }

    /// <summary>
    /// Each wait below is followed by a null check because the boss can be removed in the meantime.
    /// </summary>
    IEnumerator bossEnteredHatch()
    {
        currentBoss = PlayScene.instance.GetCurrentBoss();
        if (currentBoss == null)
        {
            yield break;
        }

        shouldSpawnNewBoss = true;
        GHTool.MoveBy(currentBoss.head.gameObject, new Vector3(0.0f, -3.0f, 0.0f), 1.0f);

        yield return new WaitForSeconds(1.0f);

        if (currentBoss == null)
        {
            yield break;
        }

        GHTool.StopAnimation(currentBoss.head.gameObject);
        // Placing the boss 3 below the floor puts its body under getStageFloorY, which is the
        // condition bossWakeUpHandler checks.
        currentBoss.MoveBossTo(new Vector3(0.0f, PlayScene.instance.getStageFloorY() - 3.0f, currentBoss.transform.position.z));
        if (hatchIsOpen)
        {
            CloseHatch();
        }

        // The boss is frozen below the floor for one second before it is released.
        currentBoss.MakeBossKinematic(true);

        yield return new WaitForSeconds(1.0f);

        if (currentBoss == null)
        {
            yield break;
        }

        currentBoss.MakeBossKinematic(false);

        // The flag may already have been cleared by bossWakeUpHandler, which would have spawned
        // the replacement itself.
        if  (shouldSpawnNewBoss  &&  currentBoss != null  &&  !currentBoss.IsBossDead())
        {
            spawnNewBoss();
        }
    }

    protected void spawnNewBoss()
    {
        StartCoroutine(spawnNewBossEnum());
    }

    /// <summary>
    /// The only yield is a break, so the work runs to the end as soon as it is started.
    /// </summary>
    IEnumerator spawnNewBossEnum()
    {
        if (currentBoss == null)
        {
            yield break;
        }

        int newBossIdx = (int)currentBoss.bossID;
        BossInfo newBossInfo = null;

        // Find a valid, unlocked boss to eject with
        while  (true)
        {
            // Indices wrap within 0 to BOSS_ID_COUNT - 2. With a count of 5 and a current boss at
            // 3, the next one tried is (3+1)%4 = 0. BossEdit is skipped even when unlocked.
            newBossIdx = (newBossIdx + 1) % (GHConst.BOSS_ID_COUNT - 1);
            newBossInfo = GameModel.instance.GetBossInfo((BossID)newBossIdx);
            if  (newBossInfo != null  &&
                 newBossInfo.bossPurchaseState == BossPurchaseState.Unlocked)
            {
                if  (newBossInfo.bossID == BossID.BossEdit)
                {
                    continue;
                }
                break;
            }
        }


        // Spawn new boss
        BossScript newBoss = PlayScene.instance.SpawnBoss((BossID)newBossIdx,
                                                          PlayScene.instance.GetCurrentStage().defaultSpawnPos);


        // Transfer ejected boss (Reverse order hierarchy)
        currentBoss.transform.parent = transform;
        currentBoss.RescaleBoss(0.6f);
        currentBoss.SetBossExpressionWithText(BossExpression.Surprised,
                                              BossTextID.None,
                                              1.0f);
        // The old boss is given the eject animation and removed from the scene's boss list.
        // Destroy is then called on its BossScript component only, so its GameObject stays alive
        // under the hatch.
        currentBoss.gameObject.AddComponent<SpaceshipEjectBossScript>();
        PlayScene.instance.RemoveBoss(currentBoss, false);
        Destroy(currentBoss);

        currentBoss = newBoss;
    }
}
