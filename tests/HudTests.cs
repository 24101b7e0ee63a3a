/*
 * Drives the HUD as a player would, through GameStart taps and game-time waits, after GameModel
 * calls have set up coins, diamonds, hearts and levels. The tests then read panel positions, label
 * texts and the model's state back. They cover the weapon and boss tabs, buying and upgrading,
 * random and swap selection, reviving with a heart, buying hearts, the counters, GHTool panels,
 * the list of texts on screen, and the level label with its XP bar. GameTestBase supplies model,
 * player, hud, Find, Tap and ReachLevel.
 */
using UnityEngine;
using System.Collections.Generic;
using Xunit;

/// <summary>
/// The HUD and its menus as the start joins them: buttons and menu items tapped by name, GameModel's
/// own calls for what a job needs.
/// </summary>
public class HudTests : GameTestBase
{
	// A menu item's click area is named after the weapon (play/HudPrefabs.cs).
	private void TapWeaponItem(WeaponID iWeaponID)
	{
		// The assert makes the test fail at the tap itself if the tap does not go through.
		Assert.True(GameStart.TapButton(iWeaponID + "Item"));
	}

	// The first weapon of the list that is bought with coins and not yet owned.
	private WeaponInfo CheapestLockedWeapon()
	{
		// Leaves out weapons that need parts and FruitNinja, which the menu never lists;
		// Array.Find returns the first match in list order, or null when there is none.
		WeaponInfo weapon = System.Array.Find(model.GetWeaponList(WeaponCategory.Office), w => w.weaponLevel == WeaponLevel.Locked && !w.requiresParts && w.weaponID != WeaponID.FruitNinja);
		Assert.NotNull(weapon);
		return weapon;
	}

	[Fact]
	public void OpeningTheMenuShowsTheWeaponTabWithAnItemForEachWeaponOfTheCategory()
	{
		Assert.True(GameStart.TapButton("OpenMenuButton"));
		// Half a second of game time lets the menu open before its panels' positions are read.
		GameStart.Wait(0.5f);

		Assert.True(HUD.IsMenuOpen());
		Assert.Equal(Vector3.zero, hud.weaponPanel.transform.localPosition);
		Assert.NotEqual(Vector3.zero, hud.bossPanel.transform.localPosition);
		// Compared by distance, with a tolerance of 0.05, instead of by equality.
		Assert.True(Vector3.Distance(new Vector3(PlayScene.instance.mainCamera.aspect - 0.68f, 0f, 0f), hud.mainMenuPanel.transform.localPosition) < 0.05f);
		UIScrollList list = hud.weaponScrollList[(int)WeaponCategory.Office];
		Assert.Equal(new Vector3(0f, -0.135f, 0f), list.transform.localPosition);
		List<string> shown = new List<string>();
		// Icons are collected in child order and compared with the model's Office list minus
		// FruitNinja, so both the order and the count must match.
		foreach (WeaponMenuItemScript item in list.GetComponentsInChildren<WeaponMenuItemScript>())
		{
			shown.Add(item.weaponIcon.CurrentSprite.name);
		}
		List<string> expected = new List<string>();
		foreach (WeaponInfo weapon in model.GetWeaponList(WeaponCategory.Office))
		{
			if (weapon.weaponID != WeaponID.FruitNinja)
			{
				expected.Add("iconWeapon" + weapon.weaponID);
			}
		}
		Assert.Equal(expected, shown);
	}

	[Fact]
	public void TappingALockedWeaponThatThePlayerCannotAffordShowsTheNeedMoreCoinsPanel()
	{
		WeaponInfo weapon = CheapestLockedWeapon();
		// Leaves the player 20 coins short, which the panel's description must mention; a cost of
		// 100 would give 80 coins.
		model.AddCoins(weapon.costCoin - 20f, IncomeType.IAP);
		GameStart.TapButton("OpenMenuButton");

		TapWeaponItem(weapon.weaponID);

		FundingPanelScript panel = Find<FundingPanelScript>(p => true);
		Assert.NotNull(panel);
		Assert.Contains("coins", panel.title.text);
		Assert.Contains("20", panel.description.text);
		// The failed purchase spends nothing and leaves the weapon locked.
		Assert.Equal(weapon.costCoin - 20f, player.coins);
		Assert.Equal(WeaponLevel.Locked, weapon.weaponLevel);
		// Its close button closes it.
		panel.closeButton.SimulateTap();
		// The settle time lets the close finish before the panel is searched for again.
		EngineHost.RunFor(GameStart.SETTLE_TIME);
		Assert.Null(Find<FundingPanelScript>(p => true));
	}

	[Fact]
	public void TheUpgradeButtonThenAnOwnedWeaponUpgradesIt()
	{
		WeaponInfo weapon = model.GetWeaponInfo(WeaponID.Thumbtack);
		Assert.Equal(WeaponLevel.None, weapon.weaponLevel);
		// Exactly the upgrade cost, so the coins end at 0.
		model.AddCoins(weapon.costUpgrade, IncomeType.IAP);
		GameStart.TapButton("OpenMenuButton");

		// In upgrade mode, a tap on the item upgrades Thumbtack from None to Maxed and also
		// selects it as the current weapon.
		GameStart.TapButton("UpgradeWeaponButton");
		TapWeaponItem(WeaponID.Thumbtack);

		Assert.Equal(WeaponLevel.Maxed, weapon.weaponLevel);
		Assert.Equal(0f, player.coins);
		Assert.Equal(WeaponID.Thumbtack, PlayScene.instance.GetCurrentWeaponID());
	}

	[Fact]
	public void TheRandomWeaponButtonSelectsAnOwnedWeapon()
	{
		ReachLevel(GHConst.LEVEL_TO_BE_SHOWN_RANDOM_WEAPON_BUTTON);
		// It tries so many weapons at random a tap; a tap that finds none owned selects nothing.
		for (int i = 0; i < 20 && PlayScene.instance.GetCurrentWeaponID() == WeaponID.Undefined; i++)
		{
			GameStart.TapButton("RandomWeaponButton");
		}

		WeaponID selected = PlayScene.instance.GetCurrentWeaponID();
		// Only BGE and Thumbtack are owned at this point; the message shows which id was picked if
		// the check fails.
		Assert.True(selected == WeaponID.BGE || selected == WeaponID.Thumbtack, selected.ToString());
	}

	[Fact]
	public void TheSwapButtonGoesBackToTheWeaponBefore()
	{
		GameStart.TapButton("OpenMenuButton");
		TapWeaponItem(WeaponID.Thumbtack);
		GameStart.TapButton("OpenMenuButton");
		TapWeaponItem(WeaponID.BGE);
		Assert.Equal(WeaponID.BGE, PlayScene.instance.GetCurrentWeaponID());

		// Swap returns to the weapon that was selected before the current one.
		GameStart.TapButton("SwapWeaponButton");

		Assert.Equal(WeaponID.Thumbtack, PlayScene.instance.GetCurrentWeaponID());
	}

	[Fact]
	public void TheBossTabBuysAndSwitchesTheBoss()
	{
		BossInfo ella = model.GetBossInfo(BossID.BossElla);
		Assert.Equal(BossPurchaseState.Locked, ella.bossPurchaseState);
		model.AddCoins(ella.costCoin, IncomeType.IAP);
		GameStart.TapButton("OpenMenuButton");

		GameStart.TapButton("BossTab");
		Assert.Equal(Vector3.zero, hud.bossPanel.transform.localPosition);
		// Each ScreenTexts entry is an object's name, a space and its text, as in DiamondText 0.
		Assert.Contains("DisplayName " + BossID.BossElla, GameStart.ScreenTexts());
		Assert.True(GameStart.TapButton(BossID.BossElla + "Item"));
		// One second lets the purchase and the boss switch finish.
		GameStart.Wait(1f);

		Assert.Equal(BossPurchaseState.Unlocked, ella.bossPurchaseState);
		Assert.Equal(0f, player.coins);
		Assert.Equal(BossID.BossElla, PlayScene.instance.GetCurrentBoss().bossID);
	}

	[Fact]
	public void ReachingLevel8InPlayAddsTheCustomBossBannerOnceToTheBossTab()
	{
		// Reaching 8 and then 9 checks that the banner is added once and not again at a later
		// level.
		ReachLevel(8);
		ReachLevel(9);
		GameStart.TapButton("OpenMenuButton");
		GameStart.TapButton("BossTab");

		Object[] banners = Object.FindObjectsOfType(typeof(BossMenuBannerScript));
		Assert.Single(banners);
		// The banner must sit inside the boss tab's scroll list.
		Assert.Same(hud.bossScrollList, ((BossMenuBannerScript)banners[0]).GetComponentInParent<UIScrollList>());
		Assert.Contains("BannerLabel " + BossID.BossCustom, GameStart.ScreenTexts());
	}

	[Fact]
	public void AHeartRevivesTheDeadBoss()
	{
		BossScript boss = PlayScene.instance.GetCurrentBoss();
		boss.KillBoss();
		// The settle time lets the death finish, so the boss is dead before the heart is used.
		EngineHost.RunFor(GameStart.SETTLE_TIME);
		Assert.True(boss.IsBossDead());
		model.AddHearts(1, IncomeType.IAP);

		GameStart.TapButton("HeartMenuButton");

		Assert.False(PlayScene.instance.GetCurrentBoss().IsBossDead());
		// Using the heart spends it, so revives go back to 0.
		Assert.Equal(0, player.revives);
	}

	[Fact]
	public void HeartsAreBoughtWithDiamonds()
	{
		model.AddDiamonds(30f, IncomeType.IAP);

		GameStart.TapButton("HeartBuyingButton");

		Assert.Equal(15, player.revives);
		// 30 diamonds in and 5 left means one tap spent 25 diamonds and gave 15 hearts.
		Assert.Equal(5f, player.diamonds);
	}

	[Fact]
	public void TheCountersFollowGameModel()
	{
		model.AddCoins(120f, IncomeType.IAP);
		model.AddDiamonds(7f, IncomeType.IAP);
		model.AddHearts(3, IncomeType.IAP);
		// The wait gives the HUD frames in which to refresh its labels.
		GameStart.Wait(0.5f);
		Assert.Equal("120", hud.coinText.Text);
		Assert.Equal("7", hud.diamondText.Text);
		Assert.Equal("3", hud.heartText.Text);

		model.SpendCoins(20f);
		GameStart.Wait(0.5f);
		Assert.Equal("100", hud.coinText.Text);
	}

	[Fact]
	public void GHToolPanelsCallBackTheirButtons()
	{
		string called = string.Empty;
		// Each callback appends to called, so the final string records which callbacks ran and in
		// what order.
		PanelScript confirmation = GHTool.CreateConfirmationPanel(p => called += "yes ", p => called += "no ", null, "Title", "Description");
		PanelScript checkBox = GHTool.CreateCheckBoxPanel(null, p => called += "no ", null, v => called += "ticked " + v, "Title", "Description", "Tick", null, null);
		EngineHost.RunFor(GameStart.SETTLE_TIME);
		Assert.Equal("Title", confirmation.title.text);

		confirmation.yesButton.SimulateTap();
		checkBox.CheckBox.SimulateTap();
		checkBox.noButton.SimulateTap();
		EngineHost.RunFor(GameStart.SETTLE_TIME);

		// The checkbox value comes after no even though the box was tapped first, so the value is
		// reported when the panel closes, not at the tap.
		Assert.Equal("yes no ticked True", called);
		// Comparing with null is the check that both panels were destroyed after their buttons
		// were tapped.
		Assert.True(confirmation == null && checkBox == null);
	}

	[Fact]
	public void TheScreenListsATextOnlyWhileItIsInView()
	{
		// The intro bubble is on screen at the start, while the diamond counter only shows while
		// the menu is open.
		Assert.Contains("BubbleText IntroDrag", GameStart.ScreenTexts());
		Assert.DoesNotContain("DiamondText 0", GameStart.ScreenTexts());

		Tap("OpenMenuButton");
		GameStart.Wait(0.5f);
		Assert.Contains("DiamondText 0", GameStart.ScreenTexts());

		Tap("CloseMenuButton");
		GameStart.Wait(0.5f);
		Assert.DoesNotContain("DiamondText 0", GameStart.ScreenTexts());
	}

	[Fact]
	public void TheLevelAndTheXPBarFollowGameModel()
	{
		float total = player.GetCurrentXPTotal();
		// A quarter of the level's XP total gives an x scale of 25, so the bar's x scale is the
		// percentage of the level's XP; at level 2 it starts again at 0.
		model.AddXP(total / 4f);
		Assert.Equal("1", hud.levelText.Text);
		Assert.Equal(25f, hud.XPBar.transform.localScale.x, 3);

		ReachLevel(2);
		Assert.Equal("2", hud.levelText.Text);
		Assert.Equal(0f, hud.XPBar.transform.localScale.x, 3);
	}
}
