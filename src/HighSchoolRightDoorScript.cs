/*
 * Opens and closes the right door and saves its state in the PlaygroundSeasawPartCollect stage
 * variable, where 1 means closed and 2 means open. Start reads that value and, for 2, reopens the
 * door without sound by raising changeFromSave around OpenDoor. Opening moves the door to z 0.7
 * and the collider center to doorOpenColTran. Closing restores both from values captured in Start,
 * so Start must run before CloseDoor.
 */
using UnityEngine;

public class HighSchoolRightDoorScript : StageObjectScript {
	
	public HighSchoolVPScript theVP;
	
	public AudioClip soundDoorOpen;
	public AudioClip soundDoorClose;
	public string openDoorImageName;
	public string closedDoorImageName;
	public Transform doorOpenColTran;
	
	protected Vector3 doorCloseColPos;
	protected Vector3 doorClosePos;
	protected bool doorOpen;
	
	/// <summary>
	/// True only while Start replays a saved open, so the door sound is skipped.
	/// </summary>
	private bool changeFromSave = false;

	public bool isDoorOpen() { return doorOpen; }

	protected override void Start () {
		base.Start();
		
		doorClosePos = this.transform.localPosition;
		if (GetComponent<BoxCollider>()) {
			doorCloseColPos = this.GetComponent<BoxCollider>().center;
		}
		
		if (GameModel.instance.GetStageSavedVar(StageID.HighSchool, StageSavedVar.PlaygroundSeasawPartCollect) == 1) {
			canClick = true;
		}
		else if (GameModel.instance.GetStageSavedVar(StageID.HighSchool, StageSavedVar.PlaygroundSeasawPartCollect) == 2) {
			canClick = true;
			changeFromSave = true;
			OpenDoor();
			changeFromSave = false;
		}
	}
	
	protected override void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos) {
		base.ClickAction(iBeganPos, iCurrentPos);
		if (doorOpen) {
			if (theVP != null) {
				theVP.resetTheVP();
			}
			CloseDoor();
		}
		else {
			OpenDoor();
		}
	}

	public void OpenDoor() {
		doorOpen = true;
		if (!changeFromSave) {
			GHTool.PlaySound(soundDoorOpen, transform.position);
		}
		GHTool.SwitchImageTo(gameObject, openDoorImageName);

		Vector3 newPos = theTransform.localPosition;
		newPos.z = 0.7f;
		theTransform.localPosition = newPos;
		
		if (GetComponent<BoxCollider>() && doorOpenColTran != null) {
			this.GetComponent<BoxCollider>().center = doorOpenColTran.localPosition;
		}
		
		canClick = true;

		// Every open writes 2, including the silent one from Start, and every close writes 1.
		GameModel.instance.SetStageSavedVar(StageID.HighSchool, StageSavedVar.PlaygroundSeasawPartCollect, 2);
		
		// Objective stuff
		if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective4).objectiveState == ObjectiveState.Showing) {
			// Objective9 is unlocked before Objective4 completes, and only while Objective4 is
			// showing, so later opens skip this block.
			if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective9).objectiveState == ObjectiveState.Locked) {
				GameModel.instance.UnlockObjective(ObjectiveID.Objective9);
			}
			GameModel.instance.CompleteObjective(ObjectiveID.Objective4);
		}
	}

	public void CloseDoor() {
		doorOpen = false;
		GHTool.PlaySound(soundDoorClose, transform.position);
		GHTool.SwitchImageTo(gameObject, closedDoorImageName);
		
		theTransform.localPosition = doorClosePos;
		if (GetComponent<BoxCollider>()) {
			this.GetComponent<BoxCollider>().center = doorCloseColPos;
		}
		
		GameModel.instance.SetStageSavedVar(StageID.HighSchool, StageSavedVar.PlaygroundSeasawPartCollect, 1);
	}
}
