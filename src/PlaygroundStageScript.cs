/*
 * Adjusts the playground stage layout for the iPad screen ratio.
 */
using UnityEngine;

public class PlaygroundStageScript : StageScript 
{

	public GameObject skyBG1;
	public GameObject skyBG2;
	
	Vector3 STAGE_POS = new Vector3(0, -0.297f, 0);
	Vector3 SKY_BG1_SCALE = new Vector3 (1, 1.3f, 1);
	Vector3 SKY_BG2_SCALE = new Vector3 (1, 1.3f, 1);
	
	protected override void Awake(){ 
		base.Awake();
	}
	
	protected override void Start() {
		base.Start();
		// On iPad the stage drops by 0.297 and both sky backgrounds stretch to 1.3 times their
		// height; other ratios keep the scene values.
		if (GameModel.screenRatio == ScreenRatio.iPad) {
			gameObject.transform.localPosition = STAGE_POS;
			skyBG1.transform.localScale = SKY_BG1_SCALE;
			skyBG2.transform.localScale = SKY_BG2_SCALE;
		}
	}
	
	protected override void Update() {
		base.Update();
	}

}
