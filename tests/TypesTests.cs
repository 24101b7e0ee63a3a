using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Xunit;

/// <summary>
/// Rules that the game's own data types carry: the save file round trip through SaveLoad, the
/// time-span text and the server response lookup. None of them needs a scene.
/// </summary>
public class TypesTests : System.IDisposable
{
	private string dataFolder;
	private string oldDataFolder;
	private System.Action<string> oldLog;

	public TypesTests()
	{
		EngineHost.Reset();
		oldDataFolder = EngineHost.DataFolder;
		oldLog = EngineHost.Log;
		dataFolder = Path.Combine(Path.GetTempPath(), "types-test-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataFolder);
		EngineHost.DataFolder = dataFolder;
	}

	public void Dispose()
	{
		EngineHost.Reset();
		EngineHost.DataFolder = oldDataFolder;
		EngineHost.Log = oldLog;
		if (Directory.Exists(dataFolder))
		{
			Directory.Delete(dataFolder, true);
		}
	}

	[Fact]
	public void SaveFileWrittenAndReadBackThroughSaveLoadKeepsItsValues()
	{
		SaveFile saveFile = new SaveFile();
		saveFile.saveCount = 7;
		saveFile.bossKillCoins = 123.5f;
		saveFile.chestGamePlayCost = 9;
		saveFile.latestVersion = "2.1";
		saveFile.iapPromotionStartTime = new System.DateTime(2013, 5, 6, 7, 8, 9);
		saveFile.weaponLevel = new int[GHConst.WEAPON_ID_COUNT];
		saveFile.weaponLevel[(int)WeaponID.Dart] = (int)WeaponLevel.Maxed;
		saveFile.coinsEarntType[(int)IncomeType.Crown] = 42f;
		saveFile.iapConvertTypeAndNote[0] = "Bank_x";
		saveFile.playerInfo.coins = 1500.5f;
		saveFile.playerInfo.diamonds = 12f;
		saveFile.playerInfo.revives = 3;
		saveFile.playerInfo.level = 9;
		saveFile.playerInfo.SetGHID("GH-1");
		saveFile.playerInfo.UpdateDeviceTimeOffset(System.TimeSpan.FromMinutes(-90));
		saveFile.playerInfo.AddTotalGameTime(System.TimeSpan.FromSeconds(75));

		saveFile.Save("slot.sav");
		SaveFile readBack = SaveLoad.ReadSaveFile("slot.sav") as SaveFile;

		Assert.NotNull(readBack);
		Assert.Equal(7, readBack.saveCount);
		Assert.Equal(123.5f, readBack.bossKillCoins);
		Assert.Equal(9, readBack.chestGamePlayCost);
		Assert.Equal("2.1", readBack.latestVersion);
		Assert.Equal(new System.DateTime(2013, 5, 6, 7, 8, 9), readBack.iapPromotionStartTime);
		Assert.Equal((int)WeaponLevel.Maxed, readBack.weaponLevel[(int)WeaponID.Dart]);
		Assert.Equal(42f, readBack.coinsEarntType[(int)IncomeType.Crown]);
		Assert.Equal("Bank_x", readBack.iapConvertTypeAndNote[0]);
		Assert.Equal(1500.5f, readBack.playerInfo.coins);
		Assert.Equal(12f, readBack.playerInfo.diamonds);
		Assert.Equal(3, readBack.playerInfo.revives);
		Assert.Equal(9, readBack.playerInfo.level);
		Assert.Equal("GH-1", readBack.playerInfo.GHID);
		Assert.Equal(System.TimeSpan.FromMinutes(-90), readBack.playerInfo.deviceTimeOffset);
		Assert.Equal(System.TimeSpan.FromSeconds(75), readBack.playerInfo.totalGameTime);

		ServerVars serverVars = new ServerVars(readBack);
		Assert.Equal(123.5f, serverVars.bossKillCoins);
		Assert.Equal(9, serverVars.chestGamePlayCost);
	}

	[Fact]
	public void CopiedRegularSaveRelocksItsSixWeaponsInTheNewestSlot()
	{
		SaveFile older = new SaveFile();
		older.saveCount = 2;
		older.weaponLevel = new int[GHConst.WEAPON_ID_COUNT];
		older.Save(GHConst.SAVE_FILE_NAME + 0 + GHConst.SAVE_FILE_NAME_EXTENSION);
		SaveFile newest = new SaveFile();
		newest.saveCount = 5;
		newest.promptCopyRegularSaveFiles = true;
		newest.lastSelectedBoss = BossID.BossElla;
		newest.weaponLevel = new int[GHConst.WEAPON_ID_COUNT];
		newest.weaponLevel[113] = (int)WeaponLevel.Maxed;
		newest.Save(GHConst.SAVE_FILE_NAME + 1 + GHConst.SAVE_FILE_NAME_EXTENSION);

		SaveLoad.UpdateRegularVerSaveFile();

		SaveFile readBack = SaveLoad.ReadSaveFile(GHConst.SAVE_FILE_NAME + 1 + GHConst.SAVE_FILE_NAME_EXTENSION) as SaveFile;
		Assert.False(readBack.promptCopyRegularSaveFiles);
		Assert.Equal(BossID.BossJoeTeacher, readBack.lastSelectedBoss);
		foreach (int index in new int[] { 72, 73, 76, 84, 94, 113 })
		{
			Assert.Equal(WeaponLevel.Locked, (WeaponLevel)readBack.weaponLevel[index]);
		}
		SaveFile olderReadBack = SaveLoad.ReadSaveFile(GHConst.SAVE_FILE_NAME + 0 + GHConst.SAVE_FILE_NAME_EXTENSION) as SaveFile;
		Assert.Equal(0, olderReadBack.weaponLevel[113]);
	}

	[Fact]
	public void TimeSpanTextPadsEachPartAndNamesTheDays()
	{
		Assert.Equal("00:00:05", GHTool.GetTimeSpanInString(System.TimeSpan.FromSeconds(5)));
		Assert.Equal("1Day 02:03:04", GHTool.GetTimeSpanInString(new System.TimeSpan(1, 2, 3, 4)));
		Assert.Equal("3Days 00:00:00", GHTool.GetTimeSpanInString(System.TimeSpan.FromDays(3)));
		Assert.Equal("12:34:56", GHTool.GetTimeSpanInString(new System.TimeSpan(12, 34, 56)));
		Assert.Equal("00:00:00", GHTool.GetTimeSpanInString(System.TimeSpan.FromSeconds(-30)));
	}

	[Fact]
	public void ResponseDataLookupGivesEmptyForAMissingKeyOrNullValue()
	{
		List<string> log = new List<string>();
		EngineHost.Log = log.Add;
		Dictionary<string, object> response = new Dictionary<string, object>();
		response["GHID"] = "abc";
		response["count"] = 3L;
		response["empty"] = null;

		Assert.Equal("abc", ServerHandler.TryGettingResponseData(response, "GHID"));
		Assert.Equal("3", ServerHandler.TryGettingResponseData(response, "count"));
		Assert.Equal(string.Empty, ServerHandler.TryGettingResponseData(response, "missing"));
		Assert.Equal(string.Empty, ServerHandler.TryGettingResponseData(response, "empty"));
		Assert.Equal(string.Empty, ServerHandler.TryGettingResponseData(null, "GHID"));
		Assert.Contains(log, line => line.Contains("Dictionary does not contain:missing"));
	}
}
