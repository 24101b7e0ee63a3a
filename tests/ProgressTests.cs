using UnityEngine;
using Xunit;
using System.Collections.Generic;

/// <summary>
/// Objectives, the narrator, rank and XP, the multiplier and the combo finale, the options and the
/// save, as the start joins them: the HUD's buttons tapped by name, the boss hit as the weapons hit
/// it, the result read from the objects on the screen and from GameModel.
/// </summary>
public class ProgressTests : GameTestBase
{
	// What the game logs (errors included, as the engine logs a handler's exception).
	private List<string> log = new List<string>();

	public ProgressTests()
	{
		EngineHost.Log = delegate(string iLine) { log.Add(iLine); };
	}

	private Narrator narrator
	{
		get { return GameModel.instance.narrator; }
	}

	private BossScript boss
	{
		get { return PlayScene.instance.GetCurrentBoss(); }
	}

	private void AssertNoErrors()
	{
		Assert.DoesNotContain(log, l => l.Contains("Exception"));
	}

	// A menu item's click area is named after the weapon (play/HudPrefabs.cs).
	private void TapWeaponItem(WeaponID iWeaponID)
	{
		Tap(iWeaponID + "Item");
	}

	private void SelectWeapon(WeaponID iWeaponID)
	{
		Tap("OpenMenuButton");
		TapWeaponItem(iWeaponID);
		Tap("CloseMenuButton");
	}

	// The message in the narrator's bubble, once it is typed out: GameModel's texts say their
	// message's name.
	private string Bubble()
	{
		GameStart.Wait(1f);
		if (narrator.bubbleGO.transform.localPosition == GHConst.POS_OFF_SCREEN)
		{
			return "(hidden)";
		}
		return narrator.bubbleText.Text.Replace(GHConst.COLOR_HEX_BROWN, string.Empty);
	}

	// The boss's speech bubble follows its head.
	private BubbleScript BossBubble()
	{
		return Find<BubbleScript>(b => b.bossTransform == boss.head.transform);
	}

	#region objectives

	// As a stage's or a weapon's script completes one: only while it shows in the panel.
	private void CompleteAsTheScriptsDo(ObjectiveID iObjectiveID)
	{
		if (model.GetObjectiveInfo(iObjectiveID).objectiveState == ObjectiveState.Showing)
		{
			model.CompleteObjective(iObjectiveID);
		}
		EngineHost.RunFor(GameStart.SETTLE_TIME);
	}

	// Below its level the objective button's collider is off and a tap does not reach it; at the
	// level the panel shows the kill's objective, which the next kill completes.
	[Fact]
	public void ACompletedObjectiveLightsTheMarkAndItsRowsCollectButtonPaysAndRefillsTheSlot()
	{
		ObjectivePanelScript panel = Find<ObjectivePanelScript>();
		Tap("ObjectiveMenuButton");
		Assert.NotEqual(Vector3.zero, new Vector3(panel.transform.localPosition.x, panel.transform.localPosition.y, 0f));
		ReachLevel(GHConst.LEVEL_TO_UNLOCK_OBJECTIVES);
		Tap("ObjectiveMenuButton");
		Assert.Equal(Vector3.zero, new Vector3(panel.transform.localPosition.x, panel.transform.localPosition.y, 0f));
		ObjectiveMenuItemScript row = Find<ObjectiveMenuItemScript>(r => r.objectiveID == ObjectiveID.Objective26);
		Assert.NotNull(row);
		Assert.Contains("PanelTitle QUESTS", GameStart.ScreenTexts());
		Assert.Contains("Title Objective26", GameStart.ScreenTexts());
		Assert.Equal(GHConst.COLOR_HIDDEN, row.collectNowButtonSprite.color);
		Assert.Equal(0, model.objectiveExMarkCount);

		boss.KillBoss();
		EngineHost.RunFor(GameStart.SETTLE_TIME);

		Assert.Equal(ObjectiveState.Completed, model.GetObjectiveInfo(ObjectiveID.Objective26).objectiveState);
		Assert.Equal(GHConst.COLOR_REGULAR, hud.objectiveMenuExMark.color);
		Assert.Equal(1, model.objectiveExMarkCount);
		Assert.Equal(GHConst.COLOR_REGULAR, row.collectNowButtonSprite.color);
		Assert.Equal("1", panel.playerCompletedCount.Text);

		ObjectiveInfo info = model.GetObjectiveInfo(ObjectiveID.Objective26);
		float coins = player.coins;
		Tap("Objective26/CollectNowButton");
		GameStart.Wait(1.5f);

		Assert.Equal(ObjectiveState.Collected, info.objectiveState);
		Assert.Equal(coins + info.rewardCoin, player.coins);
		Assert.True(row == null);
		ObjectiveMenuItemScript next = Find<ObjectiveMenuItemScript>(r => r.objectiveID == ObjectiveID.Objective70);
		Assert.NotNull(next);
		Assert.Equal(ObjectiveState.Showing, model.GetObjectiveInfo(ObjectiveID.Objective70).objectiveState);
		Assert.Equal("Objective70", next.title.Text);

		panel.closeButton.SimulateTap();
		EngineHost.RunFor(GameStart.SETTLE_TIME);
		Assert.Equal(GHConst.COLOR_HIDDEN, hud.objectiveMenuExMark.color);
		AssertNoErrors();
	}

	// The mark says that the panel holds something new: once the panel has been looked at and
	// closed it stays off, after a restart too.
	[Fact]
	public void OnceThePanelHasBeenClosedTheMarkStaysOffAfterARestart()
	{
		ReachLevel(GHConst.LEVEL_TO_UNLOCK_OBJECTIVES);
		Tap("ObjectiveMenuButton");
		CompleteAsTheScriptsDo(ObjectiveID.Objective25);
		Tap("Objective25/CollectNowButton");
		GameStart.Wait(1.5f);
		Assert.Equal(GHConst.COLOR_REGULAR, hud.objectiveMenuExMark.color);
		Find<ObjectivePanelScript>().closeButton.SimulateTap();
		EngineHost.RunFor(GameStart.SETTLE_TIME);
		Assert.Equal(GHConst.COLOR_HIDDEN, hud.objectiveMenuExMark.color);

		Restart();
		Assert.Equal(GHConst.COLOR_HIDDEN, hud.objectiveMenuExMark.color);

		CompleteAsTheScriptsDo(ObjectiveID.Objective27);
		Restart();
		Assert.Equal(GHConst.COLOR_REGULAR, hud.objectiveMenuExMark.color);
	}

	// A locked objective that a script unlocks shows in the panel at once, as one more row.
	[Fact]
	public void AnUnlockedObjectiveGetsItsOwnRowAtOnce()
	{
		Assert.Equal(ObjectiveState.Locked, model.GetObjectiveInfo(ObjectiveID.Objective9).objectiveState);
		int rows = Object.FindObjectsOfType(typeof(ObjectiveMenuItemScript)).Length;

		model.UnlockObjective(ObjectiveID.Objective9);
		EngineHost.RunFor(GameStart.SETTLE_TIME);
		model.UnlockObjective(ObjectiveID.Objective9);
		EngineHost.RunFor(GameStart.SETTLE_TIME);

		Assert.Equal(ObjectiveState.Showing, model.GetObjectiveInfo(ObjectiveID.Objective9).objectiveState);
		Assert.Equal(rows + 1, Object.FindObjectsOfType(typeof(ObjectiveMenuItemScript)).Length);
		Assert.NotNull(Find<ObjectiveMenuItemScript>(r => r.objectiveID == ObjectiveID.Objective9));
	}

	#endregion

	#region narrator

	[Fact]
	public void TheIntroTutorialLeadsToBGEAndAWeaponsHintWaitsItsTurn()
	{
		Assert.Equal("IntroDrag", Bubble());
		// The tutorial's tip stays until the player does what it asks.
		Tap("BubbleButton");
		Assert.Equal("IntroDrag", Bubble());

		Tap("OpenMenuButton");
		GameStart.Wait(3f);
		Assert.Equal("IntroChooseThumbtack", Bubble());
		TapWeaponItem(WeaponID.BGE);
		Assert.Equal(WeaponID.BGE, PlayScene.instance.GetCurrentWeaponID());
		Assert.Equal("IntroTutorialAimWeapon", Bubble());
		Tap("CloseMenuButton");

		// The thumbtack's hint waits behind the tip on display, then shows when it is closed.
		SelectWeapon(WeaponID.Thumbtack);
		Assert.Equal("IntroTutorialAimWeapon", Bubble());
		Tap("BubbleButton");
		Assert.Equal("IntroAimWeapon", Bubble());
		Tap("BubbleButton");
		Assert.Equal("(hidden)", Bubble());

		Assert.Equal(1, model.GetNarratorMessageInfo(NarratorMessageID.IntroDrag).timesHasShown);
		Assert.Equal(1, model.GetNarratorMessageInfo(NarratorMessageID.IntroTutorialAimWeapon).timesHasShown);
		Assert.Equal(1, model.GetNarratorMessageInfo(NarratorMessageID.IntroAimWeapon).timesHasShown);
		AssertNoErrors();
	}

	[Fact]
	public void AtTheWorkshopLevelTheNarratorDropsAPartGivesTheOtherTwoAndTheWeaponsCoins()
	{
		SelectWeapon(WeaponID.BGE);
		model.serverVars.dramaticKillChance = 0f;
		WeaponInfo waterGun = model.GetWeaponInfo(WeaponID.WaterGun);
		ReachLevel(GHConst.LEVEL_TO_UNLOCK_WORKSHOP);
		// The tutorial waits for the next kill.
		boss.KillBoss();
		GameStart.Wait(1f);
		Assert.Equal("PartsPickUp", Bubble());
		StageDropItemWeaponPartScript drop = Find<StageDropItemWeaponPartScript>();
		Assert.NotNull(drop);

		Vector3 dropPos = ScreenPos(drop.transform.position);
		GameStart.Tap(dropPos.x, dropPos.y);
		GameStart.Wait(0.5f);
		// The part's box flies in, the first tap opens it and the second takes the part.
		WeaponPartItemScript box = Find<WeaponPartItemScript>();
		Assert.NotNull(box);
		GameStart.Wait(1.5f);
		Tap(box.name);
		Tap(box.name);
		GameStart.Wait(2f);

		foreach (WeaponPartID part in waterGun.GetWeaponParts())
		{
			Assert.Equal(1, model.GetWeaponPartInfo(part).count);
		}
		Assert.True(player.workshopUnlocked);
		Assert.Equal("AssembleWeapon0", Bubble());

		float coins = player.coins;
		Tap("OpenMenuButton");
		Tap("WorkshopMenuButton");
		GameStart.Wait(2f);
		Assert.Equal("AssembleWeapon1", Bubble());
		Assert.Equal(coins + waterGun.costCoin, player.coins);
		AssertNoErrors();
	}

	[Fact]
	public void TheMapOpenedWhileTheWorkshopTipWaitsForAKillLeavesTheBossToKill()
	{
		SelectWeapon(WeaponID.BGE);
		model.serverVars.dramaticKillChance = 0f;
		ReachLevel(GHConst.LEVEL_TO_UNLOCK_WORKSHOP);
		Tap("OpenMenuButton");
		GameStart.Wait(0.5f);
		Tap("MapButton");
		GameStart.Wait(1f);
		Tap("Map Panel/CloseButton");

		boss.KillBoss();
		Assert.Equal("PartsPickUp", Bubble());
		AssertNoErrors();
	}

	[Fact]
	public void AtTheMapLevelTheNarratorLeadsThroughBuildingThePlayground()
	{
		Restart();
		StageInfo playground = model.GetStageInfo(StageID.Playground);
		ReachLevel(GHConst.LEVEL_TO_UNLOCK_MAP);
		GameStart.Wait(1f);
		Assert.Equal("IntroMap", Bubble());

		Tap("OpenMenuButton");
		// The narrator brings in the map button.
		GameStart.Wait(0.5f);
		Tap("MapButton");
		Assert.Equal("IntroMapBuy", Bubble());
		float coins = player.coins;
		Tap("StagePlayground");
		Assert.Equal("IntroMapBuild", Bubble());
		// The narrator pays for the build.
		Assert.Equal(coins + playground.costCoins, player.coins);
		Tap("Build Now Button");
		Assert.Equal(StageState.Constructing, playground.stageState);
		Assert.Equal(coins, player.coins);

		// Once built, the narrator asks the player in.
		GameStart.Wait((float)playground.constructionDuration.TotalSeconds - 2f);
		string said = Bubble();
		for (int i = 0; i < 10 && said != "IntroEnterPlayground"; i++)
		{
			said = Bubble();
		}
		Assert.Equal(StageState.Unlocked, playground.stageState);
		Assert.Equal("IntroEnterPlayground", said);
		AssertNoErrors();
	}

	// A tip goes ahead of the notifications that wait, but does not push aside the one on display.
	[Fact]
	public void ATipQueuedWhileANotificationShowsGoesAheadOfTheWaitingOnes()
	{
		Restart();
		narrator.PlayMessage("First notification", false);
		narrator.PlayMessage("Second notification", false);
		Assert.Equal("First notification", Bubble());

		narrator.PlayMessage(NarratorMessageID.IntroAimWeapon);
		Assert.Equal("First notification", Bubble());

		Tap("BubbleButton");
		Assert.Equal("IntroAimWeapon", Bubble());
		Tap("BubbleButton");
		Assert.Equal("Second notification", Bubble());
		Tap("BubbleButton");
		Assert.Equal("(hidden)", Bubble());
		AssertNoErrors();
	}

	// A message closed while it is still being typed stops typing: the next one is shown whole.
	[Fact]
	public void AMessageClosedWhileItIsTypedGivesWayToTheNextOne()
	{
		Restart();
		narrator.PlayMessage("A first notification, long enough to be typed out over more than a second of game time.", false);
		narrator.PlayMessage("Second notification", false);
		Tap("BubbleButton");
		Assert.Equal("Second notification", Bubble());
		AssertNoErrors();
	}

	// At the chest game's level the narrator points at the map, then at the pirate ship on it, once
	// however often XP comes in at that level.
	[Fact]
	public void AtTheChestGameLevelTheNarratorLeadsToThePirateShipOnce()
	{
		Restart();
		// The tutorials of the levels before are done.
		model.GetNarratorMessageInfo(NarratorMessageID.IntroObjective).SetTimesHasShownBySaveFile(1);
		model.GetNarratorMessageInfo(NarratorMessageID.PartsPickUp).SetTimesHasShownBySaveFile(1);
		ReachLevel(GHConst.LEVEL_TO_UNLOCK_CHEST_GAME);
		model.AddXP(1f);
		model.AddXP(1f);
		Assert.Equal("PirateShip", Bubble());

		Tap("OpenMenuButton");
		GameStart.Wait(0.5f);
		Tap("MapButton");
		Assert.Equal("EnterChestGame", Bubble());
		Tap("Map Panel/PirateShip");
		Assert.Equal(1, model.GetNarratorMessageInfo(NarratorMessageID.EnterChestGame).timesHasShown);
		AssertNoErrors();
	}

	#endregion

	#region rank, XP, multiplier and combo

	[Fact]
	public void AKillPaysXPAndALevelUpIntoANewRankOpensThePanelWithTheTitleThatTheBossThenSays()
	{
		SelectWeapon(WeaponID.BGE);
		model.serverVars.dramaticKillChance = 0f;
		// The last level of a rank, 10 XP short of the next.
		int level = 10;
		ReachLevel(level);
		model.AddXP(model.GetRankInfo(level).xpToLevelUp - 10f);
		string oldRank = player.GetRankTitle();
		float diamonds = player.diamonds;

		boss.KillBoss();
		EngineHost.RunFor(GameStart.SETTLE_TIME);

		Assert.Equal(level + 1, player.level);
		Assert.Equal(15f, player.xp);
		Assert.NotEqual(oldRank, player.GetRankTitle());
		Assert.Equal((level + 1).ToString(), hud.levelText.Text);
		Assert.Equal(player.GetRankTitle(), hud.rankText.Text);
		Assert.Equal(diamonds + model.GetRankInfo(level + 1).rewardDiamonds, player.diamonds);
		LevelUpPanelScript panel = Find<LevelUpPanelScript>(p => p.levelLabel.Text == (level + 1).ToString());
		Assert.NotNull(panel);
		Assert.Equal(player.GetFullRankTitle(), panel.rankLabel.Text);

		panel.GetComponent<PanelScript>().closeButton.SimulateTap();
		GameStart.Wait(1f);
		Assert.Contains(player.GetFullRankTitle(), BossBubble().bubbleText.Text);
		AssertNoErrors();
	}

	[Fact]
	public void BuyingACoinWeaponRaisesTheMultiplierThatTheMenusBarShows()
	{
		MultiplierBarScript bar = Find<MultiplierBarScript>();
		Assert.NotNull(bar);
		Assert.Equal("100%", bar.percentageText.Text);
		WeaponInfo weapon = System.Array.Find(model.GetWeaponList(WeaponCategory.Office), w => w.weaponLevel == WeaponLevel.Locked && !w.requiresParts && w.weaponID != WeaponID.FruitNinja);
		model.AddCoins(weapon.costCoin, IncomeType.IAP);

		Tap("OpenMenuButton");
		TapWeaponItem(weapon.weaponID);

		Assert.Equal(WeaponLevel.None, weapon.weaponLevel);
		Assert.Equal(weapon.weaponID, PlayScene.instance.GetCurrentWeaponID());
		Assert.Equal(102, player.GetMultiplierAsInt());
		Assert.Equal("102%", bar.percentageText.Text);
	}

	[Fact]
	public void AfterEightKillsAtLevel15ANearDeathStartsTheFinaleWhoseSlashesTheComboCounts()
	{
		SelectWeapon(WeaponID.Thumbtack);
		model.serverVars.dramaticKillChance = 0f;
		ReachLevel(15);
		model.AddHearts(8, IncomeType.None);
		for (int i = 1; i <= 8; i++)
		{
			boss.KillBoss();
			GameStart.Wait(0.5f);
			Tap("HeartMenuButton");
			Assert.Equal(i, hud.KillCounter);
		}
		Assert.True(boss.canFruitNinjaKill);
		Assert.False(boss.isFruitNinjaKill);
		float xp = player.xp;

		// A weapon's hit that leaves the boss a little life.
		boss.AttackBoss(boss.currentHP - 10f, 0f, WoundID.None, WeaponID.Thumbtack, boss.body);
		GameStart.Wait(0.5f);
		Assert.True(boss.isFruitNinjaKill);
		Assert.Equal(WeaponID.FruitNinja, PlayScene.instance.GetCurrentWeaponID());

		ComboScript combo = PlayScene.instance.comboController;
		for (int i = 0; i < 6 && boss.isFruitNinjaKill; i++)
		{
			Vector3 body = ScreenPos(boss.bodyTransform.position);
			GameStart.Swipe(body.x - 120f, body.y + 30f, body.x + 120f, body.y - 30f, 0.3f);
		}
		int count = combo.GetComboCount();
		Assert.True(count > 0);
		Assert.Contains(count.ToString(), System.Array.ConvertAll(combo.hitCounters, c => c.GetComponent<SpriteText>().Text));

		GameStart.Wait(20f);
		Assert.False(boss.isFruitNinjaKill);
		Assert.True(boss.IsBossDead());
		Assert.Equal(WeaponID.Thumbtack, PlayScene.instance.GetCurrentWeaponID());
		Assert.Equal(xp + 25f, player.xp);
		Assert.Equal(0, hud.KillCounter);
		AssertNoErrors();
	}

	#endregion

	#region options

	[Fact]
	public void TheOptionTogglesSwitchTheSettingsAndTheirOffMarksAndTheRateButtonRatesNothing()
	{
		Tap("OptionButton");
		OptionPanelScript options = Find<OptionPanelScript>();
		Assert.NotNull(options);
		Assert.Equal("SETTINGS", options.panelTitle.Text);
		Assert.Equal(GHConst.COLOR_HIDDEN, options.soundOffSprite.color);

		Tap("SoundOnOffButton");
		Tap("BossVoiceOnOffButton");
		Tap("BossTalkBubbleOnOffButton");
		Assert.Equal(0f, GameModel.gameVolume);
		Assert.Equal(0f, GameModel.bossVoiceVolume);
		Assert.False(GameModel.bossTalkBubbleIsOn);
		Assert.Equal(GHConst.COLOR_REGULAR, options.soundOffSprite.color);
		Assert.Equal(GHConst.COLOR_REGULAR, options.bossVoiceOffSprite.color);
		Assert.Equal(GHConst.COLOR_REGULAR, options.bossTalkBubbleOffSprite.color);

		Tap("SoundOnOffButton");
		Assert.Equal(1f, GameModel.gameVolume);
		Assert.Equal(GHConst.COLOR_HIDDEN, options.soundOffSprite.color);

		// The store's prompt never shows, so nothing is rated.
		Tap("RateButton");
		Assert.NotNull(Find<OptionPanelScript>());

		Tap("CloseOptionButton");
		Assert.Null(Find<OptionPanelScript>());
		AssertNoErrors();
	}

	// The player-ID button shows the first eight letters of the ID when held for two seconds; a tap
	// opens the maker's page instead.
	[Fact]
	public void HoldingThePlayerIDButtonShowsTheIDAndATapOpensThePage()
	{
		player.SetGHID("ABCDEFGH1234");
		Tap("OptionButton");

		Assert.True(GameStart.HoldButton("EvtaZoButton", 2.5f));
		PanelScript alert = Find<PanelScript>(p => p.title.text == "Player ID");
		Assert.NotNull(alert);
		Assert.EndsWith("]ABCDEFGH", alert.description.text);
		Assert.DoesNotContain(log, l => l.Contains("OpenURL"));

		Tap("EvtaZoButton");
		Assert.Contains(log, l => l.Contains("OpenURL"));
	}

	[Fact]
	public void AFlagRelabelsWhatIsOnTheScreenInTheFontOfItsLanguage()
	{
		ObjectivePanelScript objectives = Find<ObjectivePanelScript>();
		MultiplierBarScript bar = Find<MultiplierBarScript>();
		Assert.Null(objectives.panelTitle.font);

		Tap("OptionButton");
		Tap("LanguageButton");
		Tap("FlagKoreaButton");

		Assert.Equal(Language.Korean, GameModel.language);
		Assert.Equal("FontKorean", objectives.panelTitle.font.name);
		Assert.Equal("QUESTS", objectives.panelTitle.Text);
		Assert.Equal("FontKorean", bar.descriptionText.font.name);
		Assert.Equal("x Coin Multiplier", bar.descriptionText.Text);
		Assert.Equal("FontKorean", narrator.bubbleText.font.name);
		AssertNoErrors();
	}

	// With the bubbles off the boss's line is set but its bubble stays clear.
	[Fact]
	public void WithTheSpeechBubblesOffTheBossTalksWithoutItsBubble()
	{
		BubbleScript bubble = BossBubble();
		Tap("HeartMenuButton");
		GameStart.Wait(0.5f);
		Assert.Equal(1f, bubble.bubbleText.Color.a);
		Assert.Contains(BossLine(bubble), GameStart.ScreenTexts());
		GameStart.Wait(BossScript.DEFAULT_EXPRESSION_DUR + 1f);
		Assert.Equal(0f, bubble.bubbleText.Color.a);

		Tap("OptionButton");
		Tap("BossTalkBubbleOnOffButton");
		Tap("CloseOptionButton");
		Tap("HeartMenuButton");
		GameStart.Wait(0.5f);

		Assert.NotEqual(string.Empty, bubble.bubbleText.Text);
		Assert.Equal(0f, bubble.bubbleText.Color.a);
		Assert.DoesNotContain(BossLine(bubble), GameStart.ScreenTexts());
	}

	// The boss's line as the screen would list it.
	private string BossLine(BubbleScript iBubble)
	{
		return "BubbleText " + iBubble.bubbleText.Text.Replace(GHConst.EZ_TEXT_BOSS_TEXT, string.Empty);
	}

	#endregion

	#region pirate token

	// The chest game's free token: there once the game server is reached, used by a play, and
	// there again when its hours have passed.
	[Fact]
	public void AFreePirateTokenComesWhileTheServerIsReachedAndAgainAfterItsHours()
	{
		Assert.Equal(0, player.pirateTokens);
		RestartWithServerAt(GameServerStandIn.Start(0));
		Assert.True(model.HasInternet());
		Assert.Equal(1, player.pirateTokens);

		player.DecrementPirateTokens();
		model.serverVars.hoursToNextFreePirateToken = 10f / 3600f;
		GameStart.Wait(5f);
		Assert.Equal(0, player.pirateTokens);
		GameStart.Wait(6f);
		Assert.Equal(1, player.pirateTokens);
	}

	#endregion

	#region save

	[Fact]
	public void QuittingAndStartingAgainKeepsTheProgressTheSettingsAndWhatTheNarratorHasSaid()
	{
		model.serverVars.dramaticKillChance = 0f;
		SelectWeapon(WeaponID.BGE);
		WeaponInfo weapon = System.Array.Find(model.GetWeaponList(WeaponCategory.Office), w => w.weaponLevel == WeaponLevel.Locked && !w.requiresParts && w.weaponID != WeaponID.FruitNinja);
		model.AddCoins(weapon.costCoin + model.GetWeaponInfo(WeaponID.Thumbtack).costUpgrade + 7f, IncomeType.IAP);
		model.AddDiamonds(30f, IncomeType.IAP);
		Tap("OpenMenuButton");
		TapWeaponItem(weapon.weaponID);
		Tap("UpgradeWeaponButton");
		TapWeaponItem(WeaponID.Thumbtack);
		Tap("CloseMenuButton");
		// The tips that the intro and the weapons' hints put up close in turn, each after its time.
		for (int i = 0; i < 30 && model.GetNarratorMessageInfo(NarratorMessageID.IntroAimWeapon).timesHasShown == 0; i++)
		{
			GameStart.Wait(1f);
		}
		Assert.Equal(1, model.GetNarratorMessageInfo(NarratorMessageID.IntroAimWeapon).timesHasShown);
		Tap("HeartBuyingButton");
		boss.KillBoss();
		GameStart.Wait(0.5f);
		Tap("HeartMenuButton");
		model.AddWeaponPart(WeaponPartID.Truck);
		model.GetStageInfo(StageID.Playground).ConstructStageWithCoins();
		ReachLevel(GHConst.LEVEL_TO_UNLOCK_OBJECTIVES);
		Tap("ObjectiveMenuButton");
		CompleteAsTheScriptsDo(ObjectiveID.Objective25);
		Tap("Objective25/CollectNowButton");
		GameStart.Wait(1.5f);
		Tap("OptionButton");
		Tap("SoundOnOffButton");
		Tap("BossVoiceOnOffButton");
		Tap("BossTalkBubbleOnOffButton");
		Tap("LanguageButton");
		Tap("FlagGermanyButton");
		string state = GameStart.State();
		int revives = player.revives;
		int shownIntroDrag = model.GetNarratorMessageInfo(NarratorMessageID.IntroDrag).timesHasShown;
		StageState playground = model.GetStageInfo(StageID.Playground).stageState;
		Assert.Equal(1, shownIntroDrag);
		Assert.Equal(StageState.Constructing, playground);

		Restart();

		AssertNoErrors();
		Assert.Equal(state.Substring(0, state.IndexOf(" stage")), GameStart.State().Substring(0, state.IndexOf(" stage")));
		Assert.Equal(revives, player.revives);
		Assert.Equal(WeaponLevel.None, model.GetWeaponLevel(weapon.weaponID));
		Assert.Equal(WeaponLevel.Maxed, model.GetWeaponLevel(WeaponID.Thumbtack));
		Assert.Equal(1, model.GetWeaponPartInfo(WeaponPartID.Truck).count);
		Assert.Equal(playground, model.GetStageInfo(StageID.Playground).stageState);
		Assert.Equal(ObjectiveState.Collected, model.GetObjectiveInfo(ObjectiveID.Objective25).objectiveState);
		Assert.Equal(ObjectiveState.Showing, model.GetObjectiveInfo(ObjectiveID.Objective70).objectiveState);
		Assert.NotNull(Find<ObjectiveMenuItemScript>(r => r.objectiveID == ObjectiveID.Objective70));
		Assert.Equal(0f, GameModel.gameVolume);
		Assert.Equal(0f, GameModel.bossVoiceVolume);
		Assert.False(GameModel.bossTalkBubbleIsOn);
		Assert.Equal(Language.German, GameModel.language);
		Assert.Equal(shownIntroDrag, model.GetNarratorMessageInfo(NarratorMessageID.IntroDrag).timesHasShown);

		// No intro on a saved game, and a hint already seen is not said again.
		Assert.Equal("(hidden)", Bubble());
		SelectWeapon(WeaponID.Thumbtack);
		Assert.Equal("(hidden)", Bubble());
		Tap("OptionButton");
		Assert.Equal(GHConst.COLOR_REGULAR, Find<OptionPanelScript>().soundOffSprite.color);
		AssertNoErrors();
	}

	#endregion
}
