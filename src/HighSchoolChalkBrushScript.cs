/*
 * Removes a chalk brush pick-up on click and stores StageSavedVar.PlaygroundTestPylonFlicked as 1
 * for the HighSchool stage; Start hides the brush again whenever that value is already 1.
 */
using UnityEngine;

public class HighSchoolChalkBrushScript : StageObjectScript {
	
	protected override void Start() {
		base.Start();
		
		if (GameModel.instance.GetStageSavedVar(StageID.HighSchool, StageSavedVar.PlaygroundTestPylonFlicked) == 1) {
			gameObject.active = false;
		}
	}
	
	protected override void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos) {
		base.ClickAction(iBeganPos, iCurrentPos);
		
		gameObject.active = false;

		GameModel.instance.SetStageSavedVar(StageID.HighSchool, StageSavedVar.PlaygroundTestPylonFlicked, 1);

		print ("You Got The Chalk Brush");
	}
}
