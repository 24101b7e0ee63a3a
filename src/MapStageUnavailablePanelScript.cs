/*
 * Fills in the map panel for a stage whose required stage is not yet unlocked: both prices, a
 * build-now control that is always dimmed, and the required stage's thumbnail. Only the diamond
 * purchase is wired. It unlocks the stage, plays the map button's animation and removes the
 * panel's enclosing object.
 */
using UnityEngine;

public class MapStageUnavailablePanelScript : MapStagePanelScript {

	public SpriteText buyNowLabel;
	public SpriteText buildNowLabel;
	public tk2dSprite buildNowSprite;
	public tk2dSprite requiredStageSprite;
	public tk2dButton instantBuyButton;
	
	public override void InitializePanel(StageID theStageID, MapStageScript iCallingButton)
	{
		base.InitializePanel(theStageID, iCallingButton);
		buildNowLabel.Text = "" + (int)myInfo.costCoins;
		buyNowLabel.Text = "" + (int)myInfo.costDiamonds;
		
		buildNowSprite.color = GHConst.COLOR_DISABLED;
		buildNowLabel.Color = GHConst.COLOR_DISABLED;

		// The thumbnail name is built the same way as the base preview, from reqStage instead of
		// this stage.
		requiredStageSprite.spriteId = requiredStageSprite.GetSpriteIdByName("stageThumb" + myInfo.reqStage.ToString());
		instantBuyButton.ButtonPressedEvent += InstantBuyDelegate;
		instantBuyButton.viewCamera = PlayScene.instance.HUDCamera;
		initialized = true;
	}

	public void InstantBuyDelegate(tk2dButton iSender)
	{
		if(initialized)
		{
			if(GameModel.instance.playerInfo.diamonds >= myInfo.costDiamonds)
			{	
				GHTool.PlaySound(Sound.soundPurchase);
				GameModel.instance.statsHandler.IncrementDiamondSpentStageBuy(myInfo.costDiamonds);
				GameModel.instance.SpendDiamonds(myInfo.costDiamonds);	
				GameModel.instance.GetStageInfo(stageID).UnlockStageWithDiamonds();
				callingButton.doInstantBuyAnimation();
				// Destroys the object three levels above this one, so the panel must sit that deep
				// under the object that holds it.
				Destroy(gameObject.transform.parent.parent.parent.gameObject);
			}
			else
			{
				GHTool.PlaySound(Sound.soundFail);
				GameModel.instance.ShowNeedMoreDiamondsPanel(myInfo.costDiamonds - GameModel.instance.playerInfo.diamonds, IAPConvertType.StageDiamonBuy, stageID.ToString());
			}
		}
		else
		{
			Debug.LogWarning("Trying to do things on uninitialized panel");
		}
	}
}
