using UnityEngine;
using Xunit;

/// <summary>
/// GameModel as the start joins it: each test boots the game in a fresh data folder.
/// </summary>
public class GameModelTests : GameTestBase
{
	[Fact]
	public void NewGameIsSavedAndTheNextStartLoadsIt()
	{
		Assert.NotNull(model);
		Assert.True(model.isNewGame);
		Assert.True(model.isGameLoaded);

		model.AddCoins(123, IncomeType.None);
		model.AddDiamonds(7, IncomeType.None);
		model.AddHearts(3, IncomeType.None);
		model.AddXP(model.GetRankInfo(model.playerInfo.level).xpToLevelUp + 10);
		model.AddWeaponPart(WeaponPartID.JoeBadge);
		ObjectiveID objective = model.GetNextUnlockedObjective();
		model.ShowObjective(objective);
		model.CompleteObjective(objective);
		float coins = model.playerInfo.coins;
		float diamonds = model.playerInfo.diamonds;
		int hearts = model.playerInfo.revives;
		int level = model.playerInfo.level;
		float xp = model.playerInfo.xp;

		Restart();

		Assert.False(model.isNewGame);
		Assert.Equal(coins, model.playerInfo.coins);
		Assert.Equal(diamonds, model.playerInfo.diamonds);
		Assert.Equal(hearts, model.playerInfo.revives);
		Assert.Equal(level, model.playerInfo.level);
		Assert.Equal(xp, model.playerInfo.xp);
		Assert.Equal(1, model.GetWeaponPartInfo(WeaponPartID.JoeBadge).count);
		Assert.Equal(WeaponLevel.None, model.GetWeaponLevel(WeaponID.BGE));
		Assert.Equal(ObjectiveState.Completed, model.GetObjectiveInfo(objective).objectiveState);
	}

	[Fact]
	public void SavesRotateThroughTheSlotsAndTheNewestIsLoaded()
	{
		for (int i = 0; i < GHConst.SAVE_FILE_COUNT + 1; i++)
		{
			model.AddCoins(1, IncomeType.None);
			model.SaveGame();
		}
		float coins = model.playerInfo.coins;
		Assert.Equal(GHConst.SAVE_FILE_COUNT, System.IO.Directory.GetFiles(dataFolder, "*" + GHConst.SAVE_FILE_NAME + "*", System.IO.SearchOption.AllDirectories).Length);

		EngineHost.Reset();
		GameStart.Boot(dataFolder);
		EngineHost.RunFor(1f);

		Assert.False(model.isNewGame);
		Assert.Equal(coins, model.playerInfo.coins);
	}

	[Fact]
	public void AWeaponThePlayerCannotAffordIsRefusedWithTheNeedMorePanel()
	{
		HUD hud = Object.FindObjectOfType(typeof(HUD)) as HUD;
		Assert.NotNull(hud);
		model.SpendCoins(model.playerInfo.coins);
		WeaponInfo weapon = null;
		foreach (WeaponInfo info in model.GetWeaponList(WeaponCategory.Office))
		{
			if (info.weaponLevel == WeaponLevel.Locked && !info.requiresParts)
			{
				weapon = info;
				break;
			}
		}
		Assert.NotNull(weapon);

		hud.SelectWeapon(weapon.weaponID);
		EngineHost.RunFor(0.2f);

		Assert.Equal(WeaponLevel.Locked, weapon.weaponLevel);
		Assert.Equal(0f, model.playerInfo.coins);
		Assert.NotNull(Object.FindObjectOfType(typeof(FundingPanelScript)));
	}

	[Fact]
	public void APartBoughtWithDiamondsSellsForCoins()
	{
		WeaponPartInfo part = model.GetWeaponPartInfo(WeaponPartID.JoeBadge);
		model.AddDiamonds(part.costDiamond, IncomeType.None);
		float diamonds = model.playerInfo.diamonds;
		float coins = model.playerInfo.coins;
		int count = part.count;

		model.BuyWeaponPart(WeaponPartID.JoeBadge);
		Assert.Equal(count + 1, part.count);
		Assert.Equal(diamonds - part.costDiamond, model.playerInfo.diamonds);

		model.SellWeaponPart(WeaponPartID.JoeBadge);
		Assert.Equal(count, part.count);
		Assert.Equal(coins + part.costDiamond * model.serverVars.numCoinsPerDiamondSell, model.playerInfo.coins);
	}

	[Fact]
	public void AWeaponIsAssembledSpedUpAndCollected()
	{
		WeaponInfo weapon = model.GetWeaponInfo(WeaponID.WaterGun);
		Assert.True(weapon.requiresParts);
		Assert.False(model.CanAssembleWeapon(WeaponID.WaterGun));
		foreach (WeaponPartID part in weapon.GetWeaponParts())
		{
			model.AddWeaponPart(part);
		}
		model.AddCoins(weapon.costCoin, IncomeType.None);
		Assert.True(model.CanAssembleWeapon(WeaponID.WaterGun));
		float coins = model.playerInfo.coins;

		model.AssembleWeapon(WeaponID.WaterGun);
		Assert.Equal(WeaponLevel.Assembling, weapon.weaponLevel);
		Assert.Equal(coins - weapon.costCoin, model.playerInfo.coins);
		foreach (WeaponPartID part in weapon.GetWeaponParts())
		{
			Assert.Equal(0, model.GetWeaponPartInfo(part).count);
		}

		int cost = model.GetDiamondCostToSpeedUpAssemble(WeaponID.WaterGun);
		Assert.True(cost > 0);
		model.AddDiamonds(cost, IncomeType.None);
		float diamonds = model.playerInfo.diamonds;
		model.SpeedUpAssemblingWeapon(WeaponID.WaterGun);
		Assert.Equal(WeaponLevel.ToBeCollected, weapon.weaponLevel);
		Assert.Equal(diamonds - cost, model.playerInfo.diamonds);

		model.serverVars.needInternetToCollectWeapon = false;
		Assert.True(model.CollectWeapon(WeaponID.WaterGun));
		Assert.Equal(WeaponLevel.None, weapon.weaponLevel);
		Assert.False(model.CollectWeapon(WeaponID.WaterGun));
	}

	[Fact]
	public void AnAssemblingWeaponIsReadyWhenItsTimeHasRun()
	{
		WeaponInfo weapon = model.GetWeaponInfo(WeaponID.WaterGun);
		foreach (WeaponPartID part in weapon.GetWeaponParts())
		{
			model.AddWeaponPart(part);
		}
		model.AddCoins(weapon.costCoin, IncomeType.None);
		model.AssembleWeapon(WeaponID.WaterGun);

		EngineHost.RunFor(weapon.assembleTime * 60 - 5);
		Assert.Equal(WeaponLevel.Assembling, weapon.weaponLevel);
		EngineHost.RunFor(7f);
		Assert.Equal(WeaponLevel.ToBeCollected, weapon.weaponLevel);
	}

	[Fact]
	public void ACompletedObjectivePaysItsRewardOnce()
	{
		ObjectiveID objective = model.GetNextUnlockedObjective();
		ObjectiveInfo info = model.GetObjectiveInfo(objective);
		model.ShowObjective(objective);
		Assert.Equal(ObjectiveState.Showing, info.objectiveState);
		model.CompleteObjective(objective);
		Assert.Equal(ObjectiveState.Completed, info.objectiveState);
		Assert.Equal(1, model.GetObjectiveCompletedCount());
		float coins = model.playerInfo.coins;
		float diamonds = model.playerInfo.diamonds;

		model.CollectObjectiveReward(objective);
		Assert.Equal(ObjectiveState.Collected, info.objectiveState);
		Assert.Equal(coins + info.rewardCoin, model.playerInfo.coins);
		Assert.True(model.playerInfo.diamonds >= diamonds + info.rewardDiamond);
		Assert.Equal(1, model.GetObjectiveCollectedCount());

		coins = model.playerInfo.coins;
		diamonds = model.playerInfo.diamonds;
		model.CollectObjectiveReward(objective);
		Assert.Equal(coins, model.playerInfo.coins);
		Assert.Equal(diamonds, model.playerInfo.diamonds);
	}

	[Fact]
	public void XPCrossingALevelRaisesTheLevelAndTheRank()
	{
		bool hasLeveledUp = false;
		bool hasNewRank = false;
		PlayerInfo.UpdateXPDelegate handler = delegate(float iXP, string iOldRank, bool iHasLeveledUp, bool iHasNewRank)
		{
			hasLeveledUp = iHasLeveledUp;
			hasNewRank = iHasNewRank;
		};
		PlayerInfo.updateXPDelegate += handler;
		try
		{
			int level = model.playerInfo.level;
			float toNextLevel = model.GetRankInfo(level).xpToLevelUp - model.playerInfo.xp;
			model.AddXP(toNextLevel - 1);
			Assert.Equal(level, model.playerInfo.level);
			Assert.False(hasLeveledUp);

			model.AddXP(2);
			Assert.Equal(level + 1, model.playerInfo.level);
			Assert.True(hasLeveledUp);
			Assert.Equal(1f, model.playerInfo.xp, 3);

			string rank = model.playerInfo.GetRankTitle();
			while (model.playerInfo.GetRankTitle() == rank)
			{
				model.AddXP(model.GetRankInfo(model.playerInfo.level).xpToLevelUp);
			}
			Assert.True(hasNewRank);
		}
		finally
		{
			PlayerInfo.updateXPDelegate -= handler;
		}
	}
}
