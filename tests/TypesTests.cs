/*
 * Checks SaveLoad, GHTool's time-span text and ServerHandler's response lookup without a scene.
 * Each test gets its own temporary data folder and restores EngineHost's folder and log
 * afterwards.
 */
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

	/// <summary>
	/// xUnit builds a new instance for each test, so each test writes its save files into a fresh
	/// folder named by a new GUID.
	/// </summary>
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

		// Two save slots are written, slot 1 with the higher saveCount. The update must rewrite
		// only that newest slot: it clears the copy prompt, resets the last boss to BossJoeTeacher
		// and sets the six listed weapon levels to Locked. Slot 0 keeps its level of 0.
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
		// Hours, minutes and seconds always take two digits. Days come first, as Day for one and
		// Days otherwise, and a negative span gives all zeros.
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

		// Values come back as strings, e.g. the long 3 as "3". A missing key, a null value and a
		// null dictionary all give the empty string, and the missing key is logged.
		Assert.Equal("abc", ServerHandler.TryGettingResponseData(response, "GHID"));
		Assert.Equal("3", ServerHandler.TryGettingResponseData(response, "count"));
		Assert.Equal(string.Empty, ServerHandler.TryGettingResponseData(response, "missing"));
		Assert.Equal(string.Empty, ServerHandler.TryGettingResponseData(response, "empty"));
		Assert.Equal(string.Empty, ServerHandler.TryGettingResponseData(null, "GHID"));
		Assert.Contains(log, line => line.Contains("Dictionary does not contain:missing"));
	}
}
