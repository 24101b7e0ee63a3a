/*
 * A bell item on the hallway stage that rings the scene bell for 3.4 seconds when dropped on it,
 * or when clicked after being collected. Once the ringing ends, it unlocks every locker not marked
 * nerdLocker and removes itself. Collection is saved under a stage variable, so later loads place
 * the bell at a fixed spot, ready to click.
 */
using UnityEngine;
using System.Collections;

public class HallwayBellScript : StageObjectScript
{
	public AudioClip bellSound;
	public GameObject dragToObject { get; set; }
	protected bool alreadyFound;

	protected override void Start ()
	{
		base.Start();
		alreadyFound = false;
		
		// Once saved, the bell starts at a fixed, smaller placement and works by clicking instead
		// of dragging.
		if (GameModel.instance.GetStageSavedVar(StageID.Hallway, StageSavedVar.PlaygroundSeasawPartCollect) == 1)
		{
			alreadyFound = true;
			theTransform.position = new Vector3(-2.861f, 0.7488f, 1.0f);
			GetComponent<tk2dSprite>().scale = new Vector3(0.75f, 0.75f, 0.75f);
			canClick = true;
			canApplyStageObject = false;
			
			print("Already Got the Bell");
		}
	}
	
	protected override void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos)
    {
		if (alreadyFound)
		{
			ApplyStageObjectAction(null);
		}
    }
	
	protected override void ApplyStageObjectAction(GameObject iTouchedStageObject)
	{
		if(dragToObject == null)
		{
			dragToObject = GameObject.Find("StageHighschoolBell");
		}
		if (iTouchedStageObject == dragToObject || alreadyFound)
		{
			// The bell is moved far away rather than removed so that WaitAndUnlock, which runs on
			// it, can finish.
			theTransform.position += new Vector3(0.0f, 30.0f, 30.0f);
			Transform top = dragToObject.transform.FindChild("StageHighschoolBellTop");
			GameObject knock = dragToObject.transform.FindChild("StageHighschoolBellHit").gameObject;
			knock.GetComponent<AutoShakeScript>().shakeFlag = true;
			top.localPosition = new Vector3(top.localPosition.x, top.localPosition.y, -0.01f);
			GetComponent<AudioRepeatScript>().StartLoop();
			StartCoroutine(WaitAndUnlock());

			if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective22).objectiveState == ObjectiveState.Showing)
			{
				GameModel.instance.CompleteObjective(ObjectiveID.Objective22);
			}
			
			// The saved flag is written only on first use.
			if (!alreadyFound)
			{
				GameModel.instance.SetStageSavedVar(StageID.Hallway, StageSavedVar.PlaygroundSeasawPartCollect, 1);
			}
		}
	}
	
	protected IEnumerator WaitAndUnlock()
	{
		yield return new WaitForSeconds(3.4f);
		GetComponent<AudioRepeatScript>().StopLoop();
		ArrayList lockList = HallwayLockerScript.lockers;
		for (int i = 0; i < lockList.Count; i++)
		{
			HallwayLockerScript locker = (HallwayLockerScript)lockList[i];
			
			// Lockers marked nerdLocker stay locked.
			if (!locker.nerdLocker)
			{
				locker.Unlock();
			}
		}
		
		GameObject top = dragToObject.transform.FindChild("StageHighschoolBellTop").gameObject;
		top.GetComponent<AutoShakeScript>().shakeFlag = false; 
		top.transform.localPosition = new Vector3(0.0f, 0.1559176f, -0.01f);
		top.GetComponentInChildren<ParticleEmitter>().emit = false;
		
		GameObject knock = dragToObject.transform.FindChild("StageHighschoolBellHit").gameObject;
		knock.GetComponent<AutoShakeScript>().stopShake();
		
		Destroy(gameObject);
	}
}
