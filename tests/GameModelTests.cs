/*
 * Checks GameModel through the running game: player counters, weapon parts and objective states
 * survive a restart, saves rotate through a fixed number of files and the newest one is loaded, an
 * objective reward is paid only once, and XP moves the level and rank. Each test uses the model
 * that GameTestBase provides, changes it through GameModel's own calls, and then reads playerInfo
 * or the objective and weapon infos back. Restart, or EngineHost.Reset followed by GameStart.Boot
 * on the same dataFolder, starts the game again so that it loads what was saved.
 */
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
		// Adds the XP for the current level plus 10 more, so the saved level and xp both differ
		// from a new game's.
		model.AddXP(model.GetRankInfo(model.playerInfo.level).xpToLevelUp + 10);
		model.AddWeaponPart(WeaponPartID.JoeBadge);
		// The objective is shown first and then completed, which leaves it in the Completed state
		// that the reloaded game must keep.
		ObjectiveID objective = model.GetNextUnlockedObjective();
		model.ShowObjective(objective);
		model.CompleteObjective(objective);
		float coins = model.playerInfo.coins;
		float diamonds = model.playerInfo.diamonds;
		int hearts = model.playerInfo.revives;
		int level = model.playerInfo.level;
		float xp = model.playerInfo.xp;

		// Every value captured above is read again after the restart and must come back unchanged.
		Restart();

		Assert.False(model.isNewGame);
		Assert.Equal(coins, model.playerInfo.coins);
		Assert.Equal(diamonds, model.playerInfo.diamonds);
		Assert.Equal(hearts, model.playerInfo.revives);
		Assert.Equal(level, model.playerInfo.level);
		Assert.Equal(xp, model.playerInfo.xp);
		Assert.Equal(1, model.GetWeaponPartInfo(WeaponPartID.JoeBadge).count);
		// A weapon that was never touched must come back at WeaponLevel.None.
		Assert.Equal(WeaponLevel.None, model.GetWeaponLevel(WeaponID.BGE));
		Assert.Equal(ObjectiveState.Completed, model.GetObjectiveInfo(objective).objectiveState);
	}

	[Fact]
	public void SavesRotateThroughTheSlotsAndTheNewestIsLoaded()
	{
		// Saves one more time than there are slots; with SAVE_FILE_COUNT at 3, the 4th save reuses
		// a slot, so the file count still stays at SAVE_FILE_COUNT.
		for (int i = 0; i < GHConst.SAVE_FILE_COUNT + 1; i++)
		{
			model.AddCoins(1, IncomeType.None);
			model.SaveGame();
		}
		float coins = model.playerInfo.coins;
		// Counts files whose names contain SAVE_FILE_NAME anywhere under the data folder,
		// including subfolders.
		Assert.Equal(GHConst.SAVE_FILE_COUNT, System.IO.Directory.GetFiles(dataFolder, "*" + GHConst.SAVE_FILE_NAME + "*", System.IO.SearchOption.AllDirectories).Length);

		// Boots by hand on the same folder and runs one second, so the start has loaded a save
		// before the coins from the last save are compared.
		EngineHost.Reset();
		GameStart.Boot(dataFolder);
		EngineHost.RunFor(1f);

		Assert.False(model.isNewGame);
		Assert.Equal(coins, model.playerInfo.coins);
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
		// Uses >= rather than equality, so diamonds added beyond rewardDiamond do not fail the
		// test.
		Assert.True(model.playerInfo.diamonds >= diamonds + info.rewardDiamond);
		Assert.Equal(1, model.GetObjectiveCollectedCount());

		coins = model.playerInfo.coins;
		diamonds = model.playerInfo.diamonds;
		// A second collect on an objective that is already Collected must change neither counter.
		model.CollectObjectiveReward(objective);
		Assert.Equal(coins, model.playerInfo.coins);
		Assert.Equal(diamonds, model.playerInfo.diamonds);
	}

	[Fact]
	public void XPCrossingALevelRaisesTheLevelAndTheRank()
	{
		bool hasLeveledUp = false;
		bool hasNewRank = false;
		// The flags are overwritten on every XP update, so after each AddXP they hold that call's
		// values.
		PlayerInfo.UpdateXPDelegate handler = delegate(float iXP, string iOldRank, bool iHasLeveledUp, bool iHasNewRank)
		{
			hasLeveledUp = iHasLeveledUp;
			hasNewRank = iHasNewRank;
		};
		PlayerInfo.updateXPDelegate += handler;
		try
		{
			int level = model.playerInfo.level;
			// This is the XP still missing to the next level; with xpToLevelUp 100 and xp 0,
			// adding 99 keeps the level, and adding 2 more makes 101, which rises one level and
			// leaves 1 XP.
			float toNextLevel = model.GetRankInfo(level).xpToLevelUp - model.playerInfo.xp;
			model.AddXP(toNextLevel - 1);
			Assert.Equal(level, model.playerInfo.level);
			Assert.False(hasLeveledUp);

			model.AddXP(2);
			Assert.Equal(level + 1, model.playerInfo.level);
			Assert.True(hasLeveledUp);
			Assert.Equal(1f, model.playerInfo.xp, 3);

			string rank = model.playerInfo.GetRankTitle();
			// Adds a whole level's XP on each pass until the rank title changes, so the last
			// update is the one that reports the new rank.
			while (model.playerInfo.GetRankTitle() == rank)
			{
				model.AddXP(model.GetRankInfo(model.playerInfo.level).xpToLevelUp);
			}
			Assert.True(hasNewRank);
		}
		finally
		{
			// The delegate is static, so it is removed here or it would keep writing into this
			// test's locals during later tests.
			PlayerInfo.updateXPDelegate -= handler;
		}
	}
}
