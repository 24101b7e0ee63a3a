/*
 * A one-shot switch. Clicking it while off lights its sprite and asks the garage stage to swap
 * cars. Further clicks do nothing until the stage calls resetSwitch, which hides the sprite again.
 */
using UnityEngine;

public class GarageLiftSwitchStageObjectScript : StageObjectScript
{
	#region Variables
	protected bool switchOn;

	private GarageStageScript stageScript;
	#endregion

	#region Mono Behaviour Functions
	protected override void Start()
	{
		base.Start();
		stageScript = PlayScene.instance.GetCurrentStage().GetComponent<GarageStageScript>();
	}
	#endregion

	#region StageObject Functions
	protected override void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos)
	{
		if (stageScript == null)
		{
			return;
		}
		if (!switchOn)
		{
			GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
			switchOn = true;
			stageScript.SwapNewCar();
		}
	}
	#endregion

	#region Switch Functions
	public void resetSwitch()
	{
		GetComponent<tk2dSprite>().color = new Color(0f, 0f, 0f, 0f);
		switchOn = false;
	}
	#endregion
}
