/*
 * Fills in the map panel shown for a locked stage: its coin and diamond prices, a player-level
 * requirement and up to two weapon requirements, dimming each unmet one. InitializePanel runs the
 * base setup first, which loads myInfo. It then records in requirementsMet whether every
 * requirement holds and wires the two buttons. The diamond button unlocks the stage at once,
 * unlocks the bosses tied to it and removes the panel. The coin button acts only while
 * requirementsMet stays true and coins suffice, starting construction and swapping this panel for
 * a construction panel.
 */
using UnityEngine;

public class MapStageLockedPanelScript : MapStagePanelScript
{
	public SpriteText buyNowLabel;
	public tk2dButton instantBuyButton;
	public SpriteText buyNowDescription;
	public SpriteText buildNowLabel;
	public tk2dSprite buildNowSprite;
	public tk2dSlicedSprite buildNowBackground;
	public tk2dButton buildNowButton;
	public SpriteText buildNowDescription;
	public SpriteText levelRequireementLabel;
	public SpriteText levelRequirementDescriptionLabel;
	public SpriteText lockedLabel;
	public SpriteText requirementsLabel;
	public tk2dSprite levelRequirementBackground;
	public tk2dSprite weaponRequierment1Sprite;
	public tk2dSprite weaponRequirement1Background;
	public tk2dSprite weaponRequirement2Sprite;
	public tk2dSprite weaponRequirement2Background;
	public GameObject levelRequirementPanel;
	public GameObject weapon1RequirementPanel;
	public GameObject weapon2RequirementPanel;
	
	/// <summary>
	/// Starts true and is only cleared inside InitializePanel; BuildNowDelegate does nothing while
	/// it is false.
	/// </summary>
	private bool requirementsMet = true;

	public override void InitializePanel(StageID theStageID, MapStageScript iCallingButton)
	{
		// Must run first, because it sets stageID, callingButton and myInfo, which every later
		// line reads. The base class runs its own private SetFont there; the call below runs this
		// class's one.
		base.InitializePanel(theStageID, iCallingButton);
		SetFont();
		// Prices are cast to int for display, so a fractional price shows truncated, e.g. 12.9
		// shows as 12.
		buildNowLabel.Text = "" + (int)myInfo.costCoins;
		buyNowLabel.Text = "" + (int)myInfo.costDiamonds;
		buyNowDescription.Text = Localization.GetLocalizedString(97);
		buildNowDescription.Text = Localization.GetLocalizedString(98);
		lockedLabel.Text = Localization.GetLocalizedString(94).ToUpper();
		requirementsLabel.Text = Localization.GetLocalizedString(95).ToUpper();
		levelRequirementDescriptionLabel.Text = Localization.GetLocalizedString(96).ToUpper();
		instantBuyButton.ButtonPressedEvent += InstantBuyDelegate;
		instantBuyButton.viewCamera = PlayScene.instance.HUDCamera;
		buildNowButton.ButtonPressedEvent += BuildNowDelegate;
		buildNowButton.viewCamera = PlayScene.instance.HUDCamera;

		levelRequireementLabel.Text = "" + myInfo.reqLevel;
		// Only a player level below reqLevel fails this requirement; an equal level counts as met.
		if(GameModel.instance.playerInfo.level < myInfo.reqLevel)
		{
			requirementsMet = false;
			levelRequirementBackground.color = GHConst.COLOR_DISABLED;
		}
		

		WeaponID[] weaponsreqpls = myInfo.reqWeapons.ToArray();
		// A single None entry means the stage needs no weapon, so both weapon slots are hidden and
		// the level panel moves to the second weapon slot's position.
		if(weaponsreqpls.Length == 1 && weaponsreqpls[0] == WeaponID.None)//one off 
		{
			//hide both
			weaponRequierment1Sprite.color = GHConst.COLOR_HIDDEN;
			weaponRequirement1Background.color = GHConst.COLOR_HIDDEN;
			weaponRequirement2Sprite.color = GHConst.COLOR_HIDDEN;
			weaponRequirement2Background.color = GHConst.COLOR_HIDDEN;
			levelRequirementPanel.transform.position = weapon2RequirementPanel.transform.position;
		}
		else
		{
			if(weaponsreqpls.Length == 1 && weaponsreqpls[0] != WeaponID.None)//only one weapon req
			{
				//hide second one
				weaponRequirement2Sprite.color = GHConst.COLOR_HIDDEN;
				weaponRequirement2Background.color = GHConst.COLOR_HIDDEN;
				// A weapon requirement counts as met when that weapon's level is None or Maxed;
				// any other level clears requirementsMet and dims slot 1.
				if(GameModel.instance.GetWeaponInfo(weaponsreqpls[0]).weaponLevel == WeaponLevel.None || GameModel.instance.GetWeaponInfo(weaponsreqpls[0]).weaponLevel == WeaponLevel.Maxed)
				{
					//do nothing
				}
				else
				{
					requirementsMet = false;
					weaponRequierment1Sprite.color = GHConst.COLOR_DISABLED;
					weaponRequirement1Background.color = GHConst.COLOR_DISABLED;
					
				}
				// Moves the weapon 1 panel halfway toward the weapon 2 panel, e.g. from x 0 toward
				// x 2 it ends at x 1; the next line moves the level panel halfway toward the same
				// point.
				weapon1RequirementPanel.transform.position += (weapon2RequirementPanel.transform.position - weapon1RequirementPanel.transform.position) * 0.5f;
				levelRequirementPanel.transform.position += (weapon2RequirementPanel.transform.position - levelRequirementPanel.transform.position) * 0.5f;
			}
			else
			{
				//they're both valid
				
				if(GameModel.instance.GetWeaponInfo(weaponsreqpls[0]).weaponLevel == WeaponLevel.None || GameModel.instance.GetWeaponInfo(weaponsreqpls[0]).weaponLevel == WeaponLevel.Maxed)
				{
					//do nothing
				}
				else
				{
					requirementsMet = false;
					weaponRequierment1Sprite.color = GHConst.COLOR_DISABLED;
					weaponRequirement1Background.color = GHConst.COLOR_DISABLED;
					
				}
				// This branch is reached whenever the count is not one; entries 0 and 1 are
				// checked by the same rule, each dimming only its own slot.
				if(GameModel.instance.GetWeaponInfo(weaponsreqpls[1]).weaponLevel == WeaponLevel.None || GameModel.instance.GetWeaponInfo(weaponsreqpls[1]).weaponLevel == WeaponLevel.Maxed)
				{
					//do nothing
				}
				else
				{
					requirementsMet = false;
					weaponRequirement2Sprite.color = GHConst.COLOR_DISABLED;
					weaponRequirement2Background.color = GHConst.COLOR_DISABLED;
				}
			}
		}

		// Dims the whole build-now control when any requirement failed; the button stays wired,
		// but BuildNowDelegate ignores it in that case.
		if(!requirementsMet)
		{
			buildNowSprite.color = GHConst.COLOR_DISABLED;
			buildNowDescription.Color = GHConst.COLOR_DISABLED;
			buildNowLabel.Color = GHConst.COLOR_DISABLED;
			buildNowBackground.color = GHConst.COLOR_DISABLED;
		}

		// Set last, after the buttons are wired; both handlers check it before acting.
		initialized = true;
	}
	private void SetFont()
	{
		FontModel fm = GameModel.instance.fontModel;
		fm.SetMapBuyNowFont(buyNowDescription);
		fm.SetMapBuildNowFont(buildNowDescription);
		fm.SetMapLockedLabelFont(lockedLabel);
		fm.SetMapRequirementsLabelFont(requirementsLabel);
		fm.SetMapRequirementLevelFont(levelRequirementDescriptionLabel);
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
				// After the stage unlock, every boss whose reqStage is this stage is unlocked as
				// well; null boss entries are skipped.
				GameModel.instance.GetStageInfo(stageID).UnlockStageWithDiamonds();
				BossID[] bossIDs = GameModel.instance.allBossIDs;
				for(int i = 0; i < bossIDs.Length; i++)
				{
					BossInfo bossInfo = GameModel.instance.GetBossInfo(bossIDs[i]);
					if(bossInfo != null)
					{
						if(bossInfo.reqStage == stageID)
						{
							bossInfo.UnlockBoss();
						}
					}
				}
				// The map button starts its animation before this panel destroys itself, since the
				// button outlives the panel.
				callingButton.doInstantBuyAnimation();
				Destroy(gameObject);
			}
			else
			{
				GHTool.PlaySound(Sound.soundFail);
				// Passes the shortfall, e.g. a price of 50 with 30 diamonds held gives 20.
				GameModel.instance.ShowNeedMoreDiamondsPanel(myInfo.costDiamonds - GameModel.instance.playerInfo.diamonds, IAPConvertType.StageDiamonBuy, stageID.ToString());
			}
		}
		else
		{
			Debug.LogWarning("Trying to do things on uninitialized panel");
		}
	}
	public void BuildNowDelegate(tk2dButton iSender)
	{
		if(initialized)
		{
			if(requirementsMet)
			{
				if(GameModel.instance.playerInfo.coins >= myInfo.costCoins)
				{
					GHTool.PlaySound(Sound.soundButtonClick);
					GameModel.instance.SpendCoins(myInfo.costCoins);
					GameModel.instance.GetStageInfo(stageID).ConstructStageWithCoins();
					// The construction panel prefab comes from the MapPanel on this panel's
					// parent. It is placed under the same parent, 0.7 units back on z, and
					// initialized for the same stage and button before this panel is destroyed.
					GameObject panel = Instantiate(transform.parent.gameObject.GetComponent<MapPanel>().constructionPanel) as GameObject;
					panel.transform.parent = transform.parent;
					panel.transform.localPosition = Vector3.zero + Vector3.back * 0.7f;
					panel.GetComponent<MapStagePanelScript>().InitializePanel(stageID, callingButton);
					// Lets the map button redraw from the stage's current state.
					callingButton.updateStageState();
					Destroy(gameObject);
				}
				else
				{
					// Opens the coin shortfall panel with the missing amount, e.g. a price of 500
					// with 320 coins held gives 180.
					GameModel.instance.ShowNeedMoreCoinsPanel(myInfo.costCoins - GameModel.instance.playerInfo.coins, IAPConvertType.StageCoinBuy, myInfo.stageID.ToString());
				}
			}
		}
		else
		{
			Debug.LogWarning("Trying to do things on uninitialized panel");
		}
	}
}
