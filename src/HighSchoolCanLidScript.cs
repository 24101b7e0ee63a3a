/*
 * Passes each click on to the parent's HighSchoolCanScript, if there is one, so clicking the lid
 * toggles the can.
 */
using UnityEngine;

public class HighSchoolCanLidScript : StageObjectScript {
	protected override void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos) {
		base.ClickAction(iBeganPos, iCurrentPos);
		
		if (this.transform.parent.gameObject.GetComponent<HighSchoolCanScript>() != null) {
			this.transform.parent.gameObject.GetComponent<HighSchoolCanScript>().clickCan();
		}
	}

}
