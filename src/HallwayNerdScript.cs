/*
 * Nerd that, when clicked while its locker is not closed, thanks the player, fades out and is
 * destroyed, detaches from its locker and raises the saved-nerd count stored in the
 * PlaygroundTestPylonFlicked stage var.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HallwayNerdScript : StageObjectScript
{
    public HallwayLockerScript parentLocker{get; set;}
	public AudioClip[] soundNerdThanks = new AudioClip[3];

	public static int savedNerds;
	
    protected override void Start()
    {
        base.Start();

        canClick = true;

		// Each nerd reloads the stored count on Start, so the static counter follows the saved
		// value.
		savedNerds = GameModel.instance.GetStageSavedVar(StageID.Hallway, StageSavedVar.PlaygroundTestPylonFlicked);
    }

    protected override void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos)
    {
        if(parentLocker.state != HallwayLockerScript.LockerState.LOCKER_CLOSED)
        {
			GHTool.PlaySound(soundNerdThanks[Random.Range (0, soundNerdThanks.Length)], theTransform.position);
			
            // Clearing these stops the locker's greetings and lets a later Open spawn another nerd
            // there.
            parentLocker.nerd = null;
            parentLocker.nerdLocker = false;

            GHTool.FadeTo(gameObject, 0, 0.25f);

            StartCoroutine(DestroyAfterFade());

			savedNerds++;
			print ("Nerd Saved: " + savedNerds);
			GameModel.instance.SetStageSavedVar(StageID.Hallway, StageSavedVar.PlaygroundTestPylonFlicked, savedNerds);

            if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective24).objectiveState == ObjectiveState.Showing)
			{
				GameModel.instance.CompleteObjective(  ObjectiveID.Objective24  );
			}
        }
    }

    protected IEnumerator DestroyAfterFade()
    {
        // Destroys after MAX_SWIPE_TIME, not after the fade's own 0.25 seconds.
        yield return new WaitForSeconds(MAX_SWIPE_TIME);

        Destroy(gameObject);
    }
}
