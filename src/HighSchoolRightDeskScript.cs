/*
 * Toggles the desk open and shut on each click. It swaps the sprite, shows or hides the key and
 * enables or disables the key's collider to match, and plays the opening sound in both directions.
 */
using UnityEngine;

public class HighSchoolRightDeskScript : StageObjectScript {

	public string openImageName;
	public string closedImageName;
	public AudioClip soundOpening;

	public HighSchoolKeyScript theKey;

	protected bool deskOpen;

	protected override void Start () {
		base.Start();
		deskOpen = false;
	}
	
	protected override void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos) {
		base.ClickAction(iBeganPos, iCurrentPos);
		if (deskOpen) {
			GHTool.SwitchImageTo(gameObject, closedImageName);
			theKey.Hide();
			theKey.gameObject.collider.enabled = false;
		}
		else {
			GHTool.SwitchImageTo(gameObject, openImageName);
			theKey.Show();
			theKey.gameObject.collider.enabled = true;
		}
		GHTool.PlaySound(soundOpening, transform.position);
		deskOpen = !deskOpen;
	}
	
}
