/*
 * Repositions the haunted house scenery at start to fit the device screen ratio, after the base
 * stage setup has run. On iPhone screens only the two coffins move. On iPad the stage, the sky and
 * the tree backgrounds move, and the camera's vertical limits change on this same object. Any
 * other ratio keeps the editor layout.
 */
using UnityEngine;

public class HauntedHouseStageScript : StageScript
{
	public GameObject standingCoffin;
	public GameObject horizontalCoffin;
	
	public GameObject skyBG;
	public GameObject treesBG;

	/// <summary>
	/// These local positions are applied only in the iPad branch of Start.
	/// </summary>
	private Vector3 STAGE_POS = new Vector3(0,-0.297f,0);
	private Vector3 SKY_BG_POS = new Vector3(-0.0017f,0.754f,0);
	private Vector3 TREES_BG_POS = new Vector3(-0.415f,0.385f,-0.1f);
	
	/// <summary>
	/// The coffin positions are used only on iPhone screens.
	/// </summary>
	private Vector3 STANDING_COFFIN_POS = new Vector3(1.221f,-.499f,.3319903f);
	private Vector3 HORIZONTAL_COFFIN_POS = new Vector3 (.941f,-.705f,.994f);
	
	protected override void Awake ()
	{
		base.Awake ();
	}


	protected override void Start ()
	{
		base.Start ();
		
		//Check for missing bottom wall
		if (bottomWall == null) {
			Debug.LogError ("Bottom Wall Reference missing!");
		}
		
		// move coffins for iPhone
		if (GameModel.screenRatio == ScreenRatio.iPhone) {
			if(standingCoffin != null)
			standingCoffin.transform.localPosition = STANDING_COFFIN_POS;
			if(horizontalCoffin != null)
			horizontalCoffin.transform.localPosition = HORIZONTAL_COFFIN_POS;
		} else if (GameModel.screenRatio == ScreenRatio.iPad) {
			gameObject.transform.localPosition = STAGE_POS;
			skyBG.transform.localPosition = SKY_BG_POS;
			treesBG.transform.localPosition = TREES_BG_POS;
			
			// mod camera
			CameraFollowScript cam = gameObject.GetComponent<CameraFollowScript>();
			if(cam != null) {
				cam.minY *= 1.333f;
				cam.maxY = 1.333f;
				
			}
		}
	}
	
	protected override void Update ()
	{
		base.Update ();
	}
	
}
