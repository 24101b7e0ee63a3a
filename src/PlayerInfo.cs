/*
 * Holds what the save keeps about the player: balances and level, chest game tokens, identity and
 * times, and running statistics. Most members are plain fields or one-line setters. The rest reach
 * GameModel.instance for the clock, the weapon and rank tables or the total game time, so they
 * need a live model. pirateTokens may refill itself when read, and SetMultiplier notifies
 * updateMultiplierDelegate.
 */
using UnityEngine;
using System;

/// <summary>
/// The player's progress, balances, identity and statistics. It is saved whole inside SaveFile, so
/// every field must stay serializable; the static delegates are not saved.
/// </summary>
[Serializable]
public class PlayerInfo {
	
#region delegate
	public delegate void UpdateXPDelegate(float iXP, string iOldRank, bool iHasLeveledUp, bool iHasNewRank);
	/// <summary>
	/// Static, so a listener is shared by every PlayerInfo and stays attached when a different one
	/// is loaded.
	/// </summary>
	public static UpdateXPDelegate updateXPDelegate;
	
	public delegate void UpdateMultiplierDelegate(double iMultiplier, int iPercentage);
	/// <summary>
	/// Called by SetMultiplier with the new multiplier and the percentage it came from.
	/// </summary>
	public static UpdateMultiplierDelegate updateMultiplierDelegate;
#endregion
	
#region balances and progress
	public float coins;
	public float diamonds;
	/// <summary>
	/// The hearts the player holds.
	/// </summary>
	public int revives;
	/// <summary>
	/// Starts at 1, the first level BuildRankTable makes an entry for.
	/// </summary>
	public int level = 1;
	public float xp;
	/// <summary>
	/// Coin multiplier; 1.0 shows as 100%.
	/// </summary>
	public double multiplier = 1.0;
	
	/// <summary>
	/// A free token is there again once serverVars.hoursToNextFreePirateToken have passed since one
	/// was last used (at once in a new game), while the game server is reached.
	/// </summary>
	public int pirateTokens
	{
		get
		{
			GameModel model = GameModel.instance;
			// The token refills only from zero, so this getter never raises a held count. Offline,
			// or with no model, a read just returns the stored count.
			if(pirateTokenCount == 0 && model != null && model.serverHandler != null && model.serverHandler.isConnectedToGHServer
				&& model.GetCurrentDateTime() - freePirateTokenUsedTime >= TimeSpan.FromHours(model.serverVars.hoursToNextFreePirateToken))
			{
				// With 24 hours set and the last token used at 10:00, a read at 10:00 the next day
				// sets the count to 1. The refill happens inside the getter, so merely reading
				// changes the state.
				pirateTokenCount = 1;
			}
			return pirateTokenCount;
		}
		set { pirateTokenCount = value; }
	}
	/// <summary>
	/// The backing field of pirateTokens. BinaryFormatter saves fields, so this is what the save
	/// holds.
	/// </summary>
	private int pirateTokenCount;
	public int freePirateContinueLeft;
	/// <summary>
	/// Stamped by every DecrementPirateTokens call, so spending any token, free or not, restarts
	/// the wait.
	/// </summary>
	public DateTime freePirateTokenUsedTime;
	
	public bool workshopUnlocked;
	public bool lastSelectedMap;
	public bool isLowHealingRate;
	public int inGameFreeRewardIgnoreCount;
	
	public BossID customBossCostume = BossID.BossJoeTeacher;
	public string customBossName = string.Empty;
	/// <summary>
	/// The saved custom face; null until the player has made one.
	/// </summary>
	public string customBossFace;
#endregion
	
#region identity and times
	public string GHID = string.Empty;
	public string deviceID = string.Empty;
	public string pushNotificationToken = string.Empty;
	public bool isHacker;
	public bool isJailBroken;
	
	public string installedVersion = string.Empty;
	/// <summary>
	/// Stamped with UTC when a PlayerInfo is constructed. A loaded PlayerInfo keeps its saved value
	/// instead, because BinaryFormatter runs no field initializers.
	/// </summary>
	public DateTime installedDateTime = DateTime.UtcNow;
	public bool needToUpdateInstalledDateTimeFromServer = true;
	public string lastSavedVersion = string.Empty;
	public DateTime lastSavedDateTime;
	public DateTime lastStatsSubmissionTime;
	public DateTime lastConnectToGHServerTime;
	public DateTime lastDailyRewardTime;
	
	/// <summary>
	/// Server time minus device time, added to the device clock by GameModel.GetCurrentDateTime.
	/// </summary>
	public TimeSpan deviceTimeOffset;
	public TimeSpan totalGameTime;
#endregion
	
#region statistics
	public int totalKillCount;
	public int objectivesCompleted;
	public int stagesUnlocked;
	public int totalWeaponPartCollected;
	
	public int totalWeaponsBought;
	public int uniqueWeaponsBought;
	public int totalWeaponsUpgraded;
	public int uniqueWeaponsUpgraded;
	public float coinsSpentCoinWeaponUpgrade;
	public float coinsSpentUniqueWeaponUpgrade;
	
	// The first three IAP purchases
	public string[] purchasedIAPType = new string[] { string.Empty, string.Empty, string.Empty };
	/// <summary>
	/// All three arrays have three slots, one per recorded purchase, in the same order.
	/// </summary>
	public float[] purchasedIAPPlayTime = new float[3];
	public int[] purchasedIAPLevel = new int[3];
	public int totalIAPBought;
	public float totalIAPSpending;
	public float totalIAPSpendingInUSD;
#endregion
	
	public string CUSTOM_FACE_PATH
	{
		// Built from Application.persistentDataPath on each read.
		get { return Application.persistentDataPath + "/CustomBossFace.png"; }
	}
	
#region setters
	public void SetDeviceID(string iDeviceID)
	{
		deviceID = iDeviceID;
	}
	
	public void SetGHID(string iGHID)
	{
		GHID = iGHID;
	}
	
	public void SetPushNotificationToken(string iToken)
	{
		pushNotificationToken = iToken;
	}
	
	public void setIsHacker(bool iIsHacker)
	{
		isHacker = iIsHacker;
	}
	
	public void SetInstalledDateTime(DateTime iDateTime)
	{
		installedDateTime = iDateTime;
	}
	
	public void SetLastConnectToGHServerTime(DateTime iDateTime)
	{
		lastConnectToGHServerTime = iDateTime;
	}
	
	public void SetLastStatsSubmissionTime(DateTime iDateTime)
	{
		lastStatsSubmissionTime = iDateTime;
	}
	
	public void UpdateDeviceTimeOffset(TimeSpan iTimeSpan)
	{
		deviceTimeOffset = iTimeSpan;
	}
	
	public void AddTotalGameTime(TimeSpan iTime)
	{
		totalGameTime += iTime;
	}
	
	public TimeSpan UpdateAndGetTotalGameTime()
	{
		// Asks the model to bring totalGameTime up to date before returning it.
		GameModel.instance.UpdateTotalGameTime();
		return totalGameTime;
	}
#endregion
	
#region chest game
	public void DecrementPirateTokens()
	{
		// The read goes through the getter, so a due free token is granted and spent in one call.
		// The used time is then set from the model's clock.
		pirateTokens--;
		freePirateTokenUsedTime = GameModel.instance.GetCurrentDateTime();
	}
	
	public void DecrementFreePirateContinueLeft()
	{
		freePirateContinueLeft--;
	}
#endregion
	
#region statistics
	public void IncrementKillCount()
	{
		totalKillCount++;
	}
	
	public void IncrementObjectivesCompleted()
	{
		objectivesCompleted++;
	}
	
	public void IncrementStageUnlockCount()
	{
		stagesUnlocked++;
	}
	
	public void IncrementTotalWeaponPartCollected()
	{
		totalWeaponPartCollected++;
	}
	
	public void IncrementWeaponUnlock(WeaponID iWeaponID)
	{
		totalWeaponsBought++;
		if(IsUniqueWeapon(iWeaponID))
		{
			uniqueWeaponsBought++;
		}
	}
	
	public void IncrementWeaponUpgrade(WeaponID iWeaponID, float iCost)
	{
		// Every upgrade counts in the total, and its cost goes to exactly one of the two coin
		// sums.
		totalWeaponsUpgraded++;
		if(IsUniqueWeapon(iWeaponID))
		{
			uniqueWeaponsUpgraded++;
			coinsSpentUniqueWeaponUpgrade += iCost;
		}
		else
		{
			coinsSpentCoinWeaponUpgrade += iCost;
		}
	}
	
	/// <summary>
	/// In GameModel's table only workshop weapons are Unique. A null info counts as not unique.
	/// </summary>
	private bool IsUniqueWeapon(WeaponID iWeaponID)
	{
		WeaponInfo weaponInfo = GameModel.instance.GetWeaponInfo(iWeaponID);
		return weaponInfo != null && weaponInfo.weaponUniqueness != WeaponUniqueness.None;
	}
#endregion
	
#region xp and rank
	/// <summary>
	/// XP needed to finish the current level.
	/// </summary>
	public float GetCurrentXPTotal()
	{
		// Reads the rank entry for the current level; GameModel's GetRankInfo maps the level to a
		// RankInfo.
		return GameModel.instance.GetRankInfo(level).xpToLevelUp;
	}
	
	public string GetRankTitle()
	{
		return GameModel.instance.GetRankInfo(level).GetRankTitle();
	}
	
	public string GetFullRankTitle()
	{
		return GameModel.instance.GetRankInfo(level).GetFullRankTitle();
	}
#endregion
	
#region multiplier
	public int GetMultiplierAsInt()
	{
		// For example, 1.25 gives 125. Math.Round sends a .5 result to the even neighbour, so
		// 0.125 gives 12.
		return (int)Math.Round(multiplier * 100.0);
	}
	
	public void SetMultiplier(int iPercentage)
	{
		// For example, 150 sets 1.5. Because the input is an int, the multiplier always lands on a
		// whole percent.
		multiplier = iPercentage / 100.0;
		if(updateMultiplierDelegate != null)
		{
			updateMultiplierDelegate(multiplier, iPercentage);
		}
	}
#endregion
}
