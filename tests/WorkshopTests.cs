using UnityEngine;
using Xunit;

/// <summary>
/// The workshop, the weapon parts and the chest game as the start joins them: the HUD's workshop
/// button, the workshop's and the chest game's buttons tapped by name, parts tapped where they lie.
/// </summary>
public class WorkshopTests : GameTestBase
{
	// The narrator's workshop tutorial unlocks the workshop; then its HUD button opens it (made
	// after 0.2 s, its close buttons live after a second).
	private WorkshopHandler OpenWorkshop()
	{
		player.workshopUnlocked = true;
		Tap("WorkshopMenuButton");
		GameStart.Wait(1.5f);
		Assert.True(HUD.IsCurrentlyShowingWorkshop());
		WorkshopHandler workshop = Find<WorkshopHandler>();
		Assert.NotNull(workshop);
		return workshop;
	}

	private PanelScript Panel(string iPrefabName)
	{
		return Find<PanelScript>(p => p.name == iPrefabName + "(Clone)");
	}

	#region workshop

	[Fact]
	public void APartIsBoughtWithDiamondsFromItsPopUpAndSoldForCoinsTheLastOneAfterAYes()
	{
		WeaponPartInfo part = model.GetWeaponPartInfo(WeaponPartID.JoeBadge);
		model.AddDiamonds(2 * part.costDiamond, IncomeType.None);
		WorkshopHandler workshop = OpenWorkshop();
		Vector3 popUpOut = workshop.popUpPanel.transform.localPosition;

		// The water gun's first part slot holds the badge.
		Tap("WaterGun/WeaponPart0/WeaponPartClickButton");
		Assert.NotEqual(popUpOut, workshop.popUpPanel.transform.localPosition);
		Assert.Equal(part.GetWeaponPartName(), workshop.popUpWeaponPartName.Text);
		Assert.Equal(part.costDiamond.ToString(), workshop.popUpBarBuyPrice.Text);

		Tap("PopUpDiamondBuyButton");
		Tap("PopUpDiamondBuyButton");
		Assert.Equal(2, part.count);
		Assert.Equal(0f, player.diamonds);
		Assert.Equal("2", workshop.allWorkshopItems[(int)WeaponID.WaterGun].weaponPart0.count.Text);

		// One of two sells at once.
		Tap("PopUpSellButton");
		Assert.Equal(1, part.count);
		Assert.Equal(part.sellPrice, player.coins);
		Assert.Null(Panel("ConfirmationPanelPrefab"));

		// The last one asks first.
		Tap("PopUpSellButton");
		Assert.Equal(1, part.count);
		Assert.NotNull(Panel("ConfirmationPanelPrefab"));
		Tap("ConfirmationPanelPrefab(Clone)/YesButton");
		Assert.Equal(0, part.count);
		Assert.Equal(2 * part.sellPrice, player.coins);
		Assert.Null(Panel("ConfirmationPanelPrefab"));

		// With no diamonds left the buy button shows the need-more panel.
		Tap("PopUpDiamondBuyButton");
		Assert.Equal(0, part.count);
		Assert.NotNull(Find<FundingPanelScript>());
	}

	[Fact]
	public void AWeaponWhosePartsAreHeldIsAssembledSpedUpAndCollectedIntoTheWeaponMenu()
	{
		WeaponInfo weapon = model.GetWeaponInfo(WeaponID.WaterGun);
		foreach (WeaponPartID part in weapon.GetWeaponParts())
		{
			model.AddWeaponPart(part);
		}
		model.AddCoins(weapon.costCoin, IncomeType.None);
		model.AddDiamonds(10, IncomeType.None);
		model.serverVars.needInternetToCollectWeapon = false;
		WorkshopHandler workshop = OpenWorkshop();
		WorkshopItemScript item = workshop.allWorkshopItems[(int)WeaponID.WaterGun];
		Assert.Equal("ASSEMBLE!", item.assembleLabel.Text);

		Tap("WaterGun/AssembleButton");
		Assert.Equal(WeaponLevel.Assembling, weapon.weaponLevel);
		Assert.Equal(0f, player.coins);
		foreach (WeaponPartID part in weapon.GetWeaponParts())
		{
			Assert.Equal(0, model.GetWeaponPartInfo(part).count);
		}

		// The countdown runs in game time: a minute, five seconds of it gone (it ticks each second).
		GameStart.Wait(5f);
		Assert.InRange(System.TimeSpan.Parse(item.timer.Text).TotalSeconds, 54, 55);
		Assert.Equal("Speed Up!", item.assembleLabel.Text);

		int cost = model.GetDiamondCostToSpeedUpAssemble(WeaponID.WaterGun);
		Tap("WaterGun/AssembleButton");
		PanelScript speedUp = Panel("ConfirmationPanelPrefab");
		Assert.NotNull(speedUp);
		Assert.Contains("Finish now for " + cost + " ", speedUp.description.Text);
		Tap("ConfirmationPanelPrefab(Clone)/YesButton");
		Assert.Equal(WeaponLevel.ToBeCollected, weapon.weaponLevel);
		Assert.Equal(10f - cost, player.diamonds);
		Assert.Equal("Collect Now!", item.assembleLabel.Text);

		Tap("WaterGun/AssembleButton");
		Assert.Equal(WeaponLevel.None, weapon.weaponLevel);
		Assert.False(HUD.IsCurrentlyShowingWorkshop());

		// The weapon menu's gun list now selects it.
		Tap("OpenMenuButton");
		Tap("WeaponCategoryButton" + (int)WeaponCategory.Gun);
		WeaponMenuItemScript menuItem = Find<WeaponMenuItemScript>(m => m.weaponIcon.CurrentSprite.name == "iconWeapon" + WeaponID.WaterGun);
		Assert.NotNull(menuItem);
		menuItem.clickArea.SimulateTap();
		GameStart.Wait(GameStart.SETTLE_TIME);
		Assert.Equal(WeaponID.WaterGun, PlayScene.instance.GetCurrentWeaponID());
	}

	[Fact]
	public void APirateOnlyPartOffersTheLegendaryPanelWhoseYesOpensTheChestGame()
	{
		ReachLevel(GHConst.LEVEL_TO_UNLOCK_CHEST_GAME);
		WeaponPartInfo part = model.GetWeaponPartInfo(WeaponPartID.BlunderbussHammer);
		Assert.True(part.isPirateOnly);
		model.AddDiamonds(part.costDiamond, IncomeType.None);
		float diamonds = player.diamonds;
		WorkshopHandler workshop = OpenWorkshop();

		Tap("Blunderbuss/WeaponPart0/WeaponPartClickButton");
		Assert.Equal("?", workshop.popUpBarBuyPrice.Text);
		Assert.Equal("Legendary", workshop.popUpRarenessText.Text);

		Tap("PopUpDiamondBuyButton");
		Assert.Equal(0, part.count);
		Assert.Equal(diamonds, player.diamonds);
		Assert.NotNull(Panel("LegendaryPartPanelPrefab"));
		Assert.Null(Find<ChestGame>());

		Tap("LegendaryPartPanelPrefab(Clone)/YesButton");
		GameStart.Wait(0.5f);
		Assert.Null(Panel("LegendaryPartPanelPrefab"));
		Assert.NotNull(Find<ChestGame>());
	}

	[Fact]
	public void TheCloseButtonClosesAnOpenPopUpFirstThenTheWorkshopWhichTheHUDButtonReopens()
	{
		WorkshopHandler workshop = OpenWorkshop();
		Vector3 popUpOut = workshop.popUpPanel.transform.localPosition;
		Tap("WaterGun/WeaponPart1/WeaponPartClickButton");
		Assert.NotEqual(popUpOut, workshop.popUpPanel.transform.localPosition);

		Tap("WorkshopPrefab(Clone)/CloseButton");
		Assert.Equal(popUpOut, workshop.popUpPanel.transform.localPosition);
		Assert.True(HUD.IsCurrentlyShowingWorkshop());
		Tap("WorkshopPrefab(Clone)/CloseButton");
		Assert.False(HUD.IsCurrentlyShowingWorkshop());
		Assert.Equal(GHConst.OUT_OF_SCREEN_POS, workshop.transform.position);

		Tap("WorkshopMenuButton");
		Assert.True(HUD.IsCurrentlyShowingWorkshop());
		Assert.Same(workshop, Find<WorkshopHandler>());
		Assert.Equal(new Vector3(0f, 0f, -4f), workshop.transform.localPosition);
	}

	// The rule the workshop row shows: the countdown is the weapon's assemble time (minutes) less
	// the game time since it began, the bar fills with it, and the diamonds to finish now are the
	// minutes left times the server's ratio, rounded up.
	[Fact]
	public void TheAssembleCountdownRunsInGameTimeAndTheSpeedUpCostFallsWithIt()
	{
		WeaponInfo weapon = model.GetWeaponInfo(WeaponID.WaterGun);
		Assert.Equal(1f, weapon.assembleTime);
		foreach (WeaponPartID part in weapon.GetWeaponParts())
		{
			model.AddWeaponPart(part);
		}
		model.AddCoins(weapon.costCoin, IncomeType.None);
		model.serverVars.speedUpCostDiamondRatio = 10f;
		WorkshopHandler workshop = OpenWorkshop();
		WorkshopItemScript item = workshop.allWorkshopItems[(int)WeaponID.WaterGun];

		Tap("WaterGun/AssembleButton");
		Assert.Equal(10, model.GetDiamondCostToSpeedUpAssemble(WeaponID.WaterGun));

		GameStart.Wait(30f);
		double elapsed = (model.GetCurrentDateTime() - weapon.assembleStartTime).TotalSeconds;
		Assert.InRange(elapsed, 30, 31);
		// The timer ticks once a second, so it shows the time left at its last tick.
		double shown = System.TimeSpan.Parse(item.timer.Text).TotalSeconds;
		Assert.InRange(shown, 60 - elapsed - 1, 60 - elapsed + 1);
		// The bar: the full width 3.63 times the share gone, a second ahead.
		Assert.InRange(item.speedUpButtonSlider.scale.x, 3.63f * (60 - (float)shown) / 60 - 0.01f, 3.63f * (61 - (float)shown) / 60 + 0.01f);
		Assert.Equal(5, model.GetDiamondCostToSpeedUpAssemble(WeaponID.WaterGun));

		GameStart.Wait(15f);
		Assert.Equal(3, model.GetDiamondCostToSpeedUpAssemble(WeaponID.WaterGun));
		Assert.Equal(WeaponLevel.Assembling, weapon.weaponLevel);

		GameStart.Wait(16f);
		Assert.Equal(WeaponLevel.ToBeCollected, weapon.weaponLevel);
		Assert.Equal("Collect Now!", item.assembleLabel.Text);
		Assert.Equal(string.Empty, item.timer.Text);
		Assert.Equal(0, model.GetDiamondCostToSpeedUpAssemble(WeaponID.WaterGun));
	}

	#endregion

	#region weapon parts

	// The part box that a dropped part opens into: it flies in, the first tap opens it and shows
	// the part, the second takes it.
	private void OpenAndTakePartBox(WeaponPartID iWeaponPartID, int iCountBefore)
	{
		WeaponPartItemScript box = Find<WeaponPartItemScript>();
		Assert.NotNull(box);
		GameStart.Wait(1.5f);
		Tap(box.name);
		Assert.Equal("iconWeaponPart" + iWeaponPartID, box.icon.CurrentSprite.name);
		Assert.Equal(iCountBefore, model.GetWeaponPartInfo(iWeaponPartID).count);
		Tap(box.name);
		Assert.Equal(iCountBefore + 1, model.GetWeaponPartInfo(iWeaponPartID).count);
		GameStart.Wait(2f);
		Assert.Null(Find<WeaponPartItemScript>());
	}

	// At the server's chance of 1 every kill drops a part above the boss's head; the part is
	// picked when it is collected.
	[Fact]
	public void APartTheBossDropsIsOpenedByTheFirstTapAndTakenAndSavedByTheSecond()
	{
		PlayScene scene = PlayScene.instance;
		model.serverVars.bossWeaponPartDropChance = 1f;
		scene.GetCurrentBoss().KillBoss();
		GameStart.Wait(1f);
		GameObject drop = Find<StageDropItemWeaponPartScript>().gameObject;

		Vector3 screenPos = scene.mainCamera.WorldToScreenPoint(drop.transform.position);
		GameStart.Tap(screenPos.x, screenPos.y);
		GameStart.Wait(0.5f);
		Assert.True(drop == null);
		WeaponPartID part = Find<WeaponPartItemScript>().weaponPartID;
		OpenAndTakePartBox(part, 0);

		Restart();
		Assert.Equal(1, model.GetWeaponPartInfo(part).count);
	}

	[Fact]
	public void APartHiddenInTheStageIsFoundByATapAndTakenAndSaved()
	{
		// The HighSchool stage's findable part, hidden where the start's stage tables put it.
		Assert.Equal(new WeaponPartID[] { WeaponPartID.JoeBadge }, model.GetStageInfo(StageID.HighSchool).findableWeaponParts);
		GameObject hidden = Find<WeaponPartStageObjectScript>(p => p.weaponPartID == WeaponPartID.JoeBadge).gameObject;
		WeaponPartInfo part = model.GetWeaponPartInfo(WeaponPartID.JoeBadge);
		Assert.False(part.hasFound);

		Vector3 screenPos = PlayScene.instance.mainCamera.WorldToScreenPoint(hidden.transform.position);
		GameStart.Tap(screenPos.x, screenPos.y);
		Assert.True(hidden == null);
		Assert.True(part.hasFound);
		OpenAndTakePartBox(WeaponPartID.JoeBadge, 0);

		Restart();
		part = model.GetWeaponPartInfo(WeaponPartID.JoeBadge);
		Assert.Equal(1, part.count);
		Assert.True(part.hasFound);
	}

	#endregion

	#region chest game

	private ChestGame OpenChestGameFromTheWorkshop()
	{
		ReachLevel(GHConst.LEVEL_TO_UNLOCK_CHEST_GAME);
		OpenWorkshop();
		Tap("WaterGun/WeaponPart0/WeaponPartClickButton");
		Tap("PopUpPiratePlayButton");
		GameStart.Wait(0.5f);
		Assert.False(HUD.IsCurrentlyShowingWorkshop());
		ChestGame chestGame = Find<ChestGame>();
		Assert.NotNull(chestGame);
		return chestGame;
	}

	private float PrizeHeld(RewardType iRewardType, WeaponPartID iWeaponPartID)
	{
		switch (iRewardType)
		{
		case RewardType.Coins:
			return player.coins;
		case RewardType.Diamonds:
			return player.diamonds;
		case RewardType.Heart:
			return player.revives;
		case RewardType.WeaponPart:
			return model.GetWeaponPartInfo(iWeaponPartID).count;
		}
		return 0;
	}

	// Taps a closed chest until the pirate takes the pick (while the chests shuffle he does not),
	// then checks that the prize it shows is paid.
	private ChestScript PickAChestAndCheckItsPrize(ChestGame iChestGame)
	{
		ChestScript chest = System.Array.Find(iChestGame.allChests, c => !c.isPicked && !c.isOpened);
		Assert.NotNull(chest);
		float coins = player.coins;
		float diamonds = player.diamonds;
		int hearts = player.revives;
		int[] parts = new int[GHConst.WEAPON_PART_ID_COUNT];
		for (int i = 1; i < parts.Length; i++)
		{
			parts[i] = model.GetWeaponPartInfo((WeaponPartID)i).count;
		}
		for (int i = 0; i < 40 && (chest.chestContentInfo == null || !chest.chestContentInfo.isPicked); i++)
		{
			Tap(chest.name);
			GameStart.Wait(0.3f);
		}
		GameStart.Wait(1f);
		Assert.True(chest.isPicked);
		Assert.True(chest.isOpened);
		ChestContentInfo prize = chest.chestContentInfo;
		Assert.Equal(coins + (prize.rewardType == RewardType.Coins ? prize.count : 0), player.coins);
		Assert.Equal(diamonds + (prize.rewardType == RewardType.Diamonds ? prize.count : 0), player.diamonds);
		Assert.Equal(hearts + (prize.rewardType == RewardType.Heart ? prize.count : 0), player.revives);
		for (int i = 1; i < parts.Length; i++)
		{
			int won = prize.rewardType == RewardType.WeaponPart && prize.weaponPartID == (WeaponPartID)i ? 1 : 0;
			Assert.Equal(parts[i] + won, model.GetWeaponPartInfo((WeaponPartID)i).count);
		}
		return chest;
	}

	[Fact]
	public void APirateTokenPlaysAPickedChestPaysItsPrizeAndAContinueShufflesTheRestForAnotherPick()
	{
		Random.seed = 11;
		player.pirateTokens = 1;
		ChestGame chestGame = OpenChestGameFromTheWorkshop();
		Assert.Contains("TokenLabel x1", GameStart.ScreenTexts());
		int continueCost = model.serverVars.pirateContinueCost1;
		model.AddDiamonds(continueCost - player.diamonds, IncomeType.None);

		Tap(chestGame.name + "/PlayButton");
		Assert.Equal(0, player.pirateTokens);
		Assert.Equal((float)continueCost, player.diamonds);
		ChestScript first = PickAChestAndCheckItsPrize(chestGame);

		// A second tap on the picked chest takes it; the others open and the continue is offered.
		Vector3 continueOut = chestGame.continueButton.transform.localPosition;
		Tap(first.name);
		GameStart.Wait(2.5f);
		Assert.True(System.Array.TrueForAll(chestGame.allChests, c => c.isOpened));
		Assert.NotEqual(continueOut, chestGame.continueButton.transform.localPosition);
		Assert.Equal("x" + continueCost, chestGame.continueButtonDiamondCount.Text);

		string[] order = System.Array.ConvertAll(chestGame.allChests, c => c.name);
		float diamonds = player.diamonds;
		Tap(chestGame.name + "/ContinueButton");
		Assert.Equal(diamonds - continueCost, player.diamonds);
		GameStart.Wait(1f);
		Assert.True(System.Array.TrueForAll(chestGame.allChests, c => c.isOpened == (c == first)));

		ChestScript second = PickAChestAndCheckItsPrize(chestGame);
		Assert.NotSame(first, second);
		Assert.NotEqual(order, System.Array.ConvertAll(chestGame.allChests, c => c.name));
	}

	[Fact]
	public void WithoutATokenAPlayCostsDiamondsAndTooFewShowTheNeedMorePanel()
	{
		Random.seed = 12;
		player.pirateTokens = 0;
		ChestGame chestGame = OpenChestGameFromTheWorkshop();
		int playCost = model.serverVars.chestGamePlayCost;
		model.AddDiamonds(playCost - 1 - player.diamonds, IncomeType.None);

		Tap(chestGame.name + "/PlayButton");
		Assert.NotNull(Find<FundingPanelScript>());
		Assert.Equal(playCost - 1f, player.diamonds);
		// No round has begun: a chest tap is not taken.
		ChestScript chest = chestGame.allChests[0];
		Tap(chest.name);
		GameStart.Wait(1f);
		Assert.False(chest.isPicked);

		model.AddDiamonds(1, IncomeType.None);
		Tap(chestGame.name + "/PlayButton");
		Assert.Equal(0f, player.diamonds);
		PickAChestAndCheckItsPrize(chestGame);
	}

	#endregion
}
