/*
 * Base for the map stage panels: InitializePanel stores the stage and the calling map button,
 * shows the stage's thumbnail and name, and loads myInfo, which subclasses read after calling it
 * first.
 */
using UnityEngine;

public class MapStagePanelScript : MonoBehaviour 
{
	public tk2dSprite previewSprite;
	public SpriteText stageNameLabel;
	protected StageInfo myInfo;
	protected bool initialized = false;
	protected MapStageScript callingButton = null;
	protected StageID stageID = StageID.None;
	
	public virtual void InitializePanel(StageID theStageID, MapStageScript iCallingButton)
	{
		SetFont();
		stageID = theStageID;
		callingButton = iCallingButton;
		previewSprite.spriteId = previewSprite.GetSpriteIdByName("stageThumb" + stageID.ToString());
		myInfo = GameModel.instance.GetStageInfo(stageID);
		stageNameLabel.Text = myInfo.GetStageName();
		
	}
	private void SetFont()
	{
		FontModel fm = GameModel.instance.fontModel;
		fm.SetMapStageNameFont(stageNameLabel);
	}
}
