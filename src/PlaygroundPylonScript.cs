/*
 * A pylon that shakes with a sound when clicked and, when swiped upward, flies up and starts the
 * linked truck. Awake looks up PlaygroundTruckScript on the assigned object. If none is assigned
 * it logs an error and truckScript stays null. An upward swipe also completes Objective8 if it is
 * showing, after first unlocking Objective11 if that one is hidden.
 */
using UnityEngine;

public class PlaygroundPylonScript : StageObjectScript 
{
	public GameObject truckScriptGO;
	protected PlaygroundTruckScript truckScript;
	
	public float pylonMoveDuration;
	
	public AudioClip shakeSound;
	public AudioClip flyAwaySound;
	
	protected override void Awake()
    {
        base.Awake();
		if (truckScriptGO == null)
		{
			Debug.LogError("Drag in PlaygroundTruckScript GO. It is null!");
			return;
		}
		truckScript = truckScriptGO.GetComponent<PlaygroundTruckScript>();
    }

	protected override void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos) 
	{
		Vector3 shakePosAmount = new Vector3(10,10,10);
		float shakeDuration = 4;
		float shakeDelay = 0.7f;
		float shakeMultiplier = 0;
		GHTool.Shake(gameObject, shakePosAmount, shakeDuration, shakeDelay, shakeMultiplier);
		GHTool.PlaySound(shakeSound, gameObject.transform.position);
	}
	
	protected override void SwipeAction(Vector2 iSwipeNormalizedDirection, float iSwipeForce)
	{		
		float minNormAngleForPullingTruck = -0.7f;
		float maxNormAngleFotPullingTruck = 0.7f;
		
		float minNormYForPullingTruck = 0f;
		
		// Accepts a swipe only if normalized x is strictly between -0.7 and 0.7 and y is positive,
		// so within about 44 degrees of straight up. For example (0.6, 0.8) passes and (0.8, 0.6)
		// fails.
		if (minNormAngleForPullingTruck < iSwipeNormalizedDirection.x && iSwipeNormalizedDirection.x < maxNormAngleFotPullingTruck &&
			iSwipeNormalizedDirection.y > minNormYForPullingTruck)
		{
			truckScript.StartMovingTruck();
			print ("swipe normalize dir: " + iSwipeNormalizedDirection + "   force:" + iSwipeForce);
			// Each qualifying swipe moves the pylon up another 2 units and calls StartMovingTruck
			// again.
			GHTool.MoveBy(gameObject, new Vector3(0, 2, 0), pylonMoveDuration);
			GHTool.PlaySound(flyAwaySound, gameObject.transform.position);
			
			if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective8).objectiveState == ObjectiveState.Showing)
			{
				// Objective11 is only considered while Objective8 is showing, and it is unlocked
				// before Objective8 is completed.
				if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective11).objectiveState == ObjectiveState.Hidden)
				{
					GameModel.instance.UnlockObjective(ObjectiveID.Objective11);
				}
				GameModel.instance.CompleteObjective(ObjectiveID.Objective8);
			}
		}
	}
}
