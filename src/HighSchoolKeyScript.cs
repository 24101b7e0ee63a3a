/*
 * A key that starts hidden and that the desk shows and hides. A nonzero saved seesaw-part value
 * marks it as used. Touching the right door also marks it used, opens the door and hides the key,
 * after which Show no longer reveals it.
 */
using UnityEngine;

public class HighSchoolKeyScript : StageObjectScript {

	public GameObject rightDoorPrefab;

	protected bool keyUsed;

	protected override void Start () {
		base.Start();
		gameObject.active = false;
		collider.enabled = false;

		if (GameModel.instance.GetStageSavedVar(StageID.HighSchool, StageSavedVar.PlaygroundSeasawPartCollect) != 0)
		{
			keyUsed = true;
		}
		else
		{
			keyUsed = false;
		}
	}

	public void Hide() {
		gameObject.active = false;
	}
	
	public void Show() {
		if (!keyUsed) {
			gameObject.active = true;
		}
	}

	protected override void ApplyStageObjectAction(GameObject iTouchedStageObject) {
		if (iTouchedStageObject != null) {
			base.ApplyStageObjectAction(iTouchedStageObject);
			
			if (iTouchedStageObject == rightDoorPrefab) {
				rightDoorPrefab.GetComponent<HighSchoolRightDoorScript>().OpenDoor();
				
				keyUsed = true;
				collider.enabled = false;
				Hide();
			}
		}
	}
}
