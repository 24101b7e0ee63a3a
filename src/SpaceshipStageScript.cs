/*
 * Turns off gravity and boss standing on the Spaceship stage 0.1 seconds after Start and after
 * every boss spawn, giving the boss head a downward push each time. OnDestroy restores gravity to
 * 9.8 and lets bosses stand again, and the space background turns slowly for as long as the stage
 * is active.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Custom stage modules for the Spaceship stage.
/// </summary>
public class SpaceshipStageScript : StageScript
{
    /// <summary>
    /// Used only on the iPad screen ratio, where it shifts the stage down by 0.33.
    /// </summary>
    private Vector3          STAGE_POS = new Vector3(0.0f, -0.33f, 0.0f);
    public GameObject        BackgroundSpace  = null;

    // Custom initialization function
    protected override void Start()
    {
        // The handler is hooked before base.Start runs.
        BossHandler.spawnBossDelegate += SpawnBossHandler;
        base.Start();

        if (GameModel.screenRatio == ScreenRatio.iPad)
        {
            gameObject.transform.localPosition = STAGE_POS;
        }

        StartCoroutine(rotateSpaceBackground());
        StartCoroutine(DelayedStart());
    }

    protected void OnDestroy()
    {
        BossHandler.spawnBossDelegate -= SpawnBossHandler;
        PlaySceneController.SetGravity(9.8f);
        BossScript.SetBossStandable(true);
    }

    protected void SpawnBossHandler(BossID iBossID)
    {
        StartCoroutine(DelayedStart());
    }

    protected IEnumerator DelayedStart()
    {
        yield return new WaitForSeconds(0.1f);

        PlaySceneController.SetGravity(0.0f);
        BossScript.SetBossStandable(false);

        // The push of 100 down is a single AddForce on the head, applied after gravity is already
        // off.
        BossScript boss = PlayScene.instance.GetBoss();
        if (boss != null  &&  boss.head != null)
        {
            boss.head.rigidbody.AddForce(0.0f, -100.0f, 0.0f);
        }
    }

    IEnumerator rotateSpaceBackground()
    {
        while (gameObject.activeSelf  &&  BackgroundSpace != null)
        {
            // 30 degrees every 60 seconds, one full turn every 12 minutes.
            GHTool.RotateBy(BackgroundSpace, new Vector3(0.0f, 0.0f, 30.0f), 60.0f);
            yield return new WaitForSeconds(60.0f);
        }
    }
}
