/*
 * Keeps one shared model that loads the newest save slot in Awake, fills its tables from it
 * through BuildTables and then rotates through the slots on every SaveGame, so most state changes
 * end with a save. Balances change only through the Add and Spend methods, which also update the
 * stats handler and raise the static delegates with the signed change. A throttled Update polls
 * weapon assembly and stage construction against GetCurrentDateTime, the server-corrected clock,
 * and autosaves on the server's interval. Objectives move from Hidden or Locked to Unlocked,
 * Showing, Completed and Collected, each step guarded by the state before it. The screen size sets
 * the static layout values before the load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The game's model: the player's balances and progress, the weapon, part, stage, boss, objective
/// and narrator tables, the settings, the clock and the save. The start's scene creates it; its
/// handlers live on the same GameObject.
/// </summary>
public partial class GameModel : MonoBehaviour
{
	/// <summary>
	/// Points at the model whose Awake ran last.
	/// </summary>
	public static GameModel instance;

#region build flags
	public static bool isTestMode = false;
	public static bool isWeaponBalaceMode = false;
	public static bool isPreReleaseBuild = false;
	public static bool isAmazonAppStore = false;
	public static bool needToLog = false;
	public static bool canDoFading = false;
	public static string appVersion = "1.0";

	public static bool IsRatedR()
	{
		return false;
	}
#endregion

#region settings
	/// <summary>
	/// Static, so they hold between scenes and can be read without the instance; LoadGame
	/// overwrites them from the save and SaveGame writes them back, but the static setters below do
	/// not save on their own.
	/// </summary>
	public static Language language = Language.USEnglish;
	public static float gameVolume = 1f;
	public static float bossVoiceVolume = GHConst.BOSS_SOUND_VOLUME;
	public static bool bossTalkBubbleIsOn = true;
	public static ScreenRatio screenRatio = ScreenRatio.iPhone35;
	public static ScreenRatioHUD screenRatioHUD = ScreenRatioHUD.iPhone;
#endregion

#region delegates
	/// <summary>
	/// The delegates receive the signed change, not the new balance: SpendCoins(30) sends -30 while
	/// AddCoins(30, ...) sends 30.
	/// </summary>
	public delegate void UpdateCoinsDelegate(float iCoins);
	public static UpdateCoinsDelegate updateCoinsDelegate;
	public delegate void UpdateDiamondsDelegate(float iDiamonds);
	public static UpdateDiamondsDelegate updateDiamondsDelegate;
	public delegate void UpdateHeartsDelegate(int iHearts);
	public static UpdateHeartsDelegate updateHeartsDelegate;
	public delegate void ChangedLanguageDelegate(Language iLanguage);
	public static ChangedLanguageDelegate changedLanguageDelegate;
	public delegate void AutoShowObjectiveDelegate(ObjectiveID iObjectiveID);
	public static AutoShowObjectiveDelegate autoShowObjectiveDelegate;
#endregion

#region handlers
	/// <summary>
	/// statsHandler, serverHandler and fontModel exist before LoadGame runs, playerInfo and
	/// serverVars are made by it, and adsHandler and iAPHandler come only after it, so those two
	/// are still null during the load.
	/// </summary>
	public PlayerInfo playerInfo { get; private set; }
	public ServerVars serverVars { get; private set; }
	public StatsHandler statsHandler { get; private set; }
	public ServerHandler serverHandler { get; private set; }
	public FontModel fontModel { get; private set; }
	public AdsHandler adsHandler { get; private set; }
	public IAPHandler iAPHandler { get; private set; }

	private Narrator theNarrator;
	/// <summary>
	/// The narrator belongs to the HUD's scene objects, so it is looked up when first asked for.
	/// </summary>
	public Narrator narrator
	{
		get
		{
			// Unity's overloaded null check also treats a destroyed Narrator as null, so a new
			// scene's narrator is found again; when none exists the lookup repeats on every call
			// and returns null.
			if(theNarrator == null)
			{
				theNarrator = FindObjectOfType(typeof(Narrator)) as Narrator;
			}
			return theNarrator;
		}
	}
#endregion

#region state
	/// <summary>
	/// True when no save slot held a file; Start then runs the narrator's intro.
	/// </summary>
	public bool isNewGame { get; private set; }
	public bool isGameLoaded { get; private set; }
	/// <summary>
	/// Starts at zero with each model and rises by one per boss death.
	/// </summary>
	public int sessionKillCount { get; private set; }
	public int objectiveExMarkCount { get; private set; }
	/// <summary>
	/// Anchor for UpdateTotalGameTime: each call adds the span since this moment to the player's
	/// total and moves the anchor to now.
	/// </summary>
	public System.DateTime lastTimeElapsedUpdateTime;

	/// <summary>
	/// Stages that CheckConstructingStages polls; a stage leaves the list when it finishes or is no
	/// longer Constructing.
	/// </summary>
	private List<StageInfo> constructingStages;
	/// <summary>
	/// Indexed by BossID; BossDeathHandler ignores IDs beyond its length.
	/// </summary>
	private int[] bossDieCount;
	/// <summary>
	/// Rises by one per SaveGame and is written into each file; LoadGame takes the slot with the
	/// highest count as the newest.
	/// </summary>
	private int saveCount;
	/// <summary>
	/// -1 means no slot was loaded, so the first SaveGame writes slot 0, since (-1 + 1) %
	/// SAVE_FILE_COUNT is 0.
	/// </summary>
	private int saveSlot = -1;
	private System.DateTime startDateTime;
	private float timerCheckTime;
	/// <summary>
	/// Realtime of the last save of any kind, so autosave counts from whichever save came last;
	/// after loading an existing game it stays 0, so the first autosave falls due autoSaveDuration
	/// seconds after startup.
	/// </summary>
	private float lastSaveTime;
	/// <summary>
	/// Seconds CheckGHServerEnum waits for a connection before asking the server anyway.
	/// </summary>
	private const float SERVER_CHECK_WAIT = 10f;
#endregion

#region Unity
	void Awake()
	{
		instance = this;
		// The clock runs from the device's time at start, so it follows Time.realtimeSinceStartup.
		startDateTime = System.DateTime.UtcNow.AddSeconds(-Time.realtimeSinceStartup);
		// Sets screenRatio and screenRatioHUD before the load, so IsIPhone and IsIPad answer for
		// this screen from here on.
		SetScreenRatio();

		// StatsHandler must exist before LoadGame, which hands it the save through InitScript, and
		// serverHandler must exist before LoadGame's GetCurrentDateTime so its offset is applied.
		statsHandler = gameObject.AddComponent<StatsHandler>();
		serverHandler = gameObject.AddComponent<ServerHandler>();
		fontModel = gameObject.AddComponent<FontModel>();

		LoadGame();

		adsHandler = gameObject.AddComponent<AdsHandler>();
		iAPHandler = gameObject.AddComponent<IAPHandler>();

		BossScript.bossDeathDelegate += BossDeathHandler;
	}

	void Start()
	{
		serverHandler.SetBaseServerURL();
		serverHandler.SetDeviceID();
		// Runs after serverHandler has its base address and device ID from the two calls above.
		StartCoroutine(CheckGHServerEnum());

		if(isNewGame && narrator != null)
		{
			narrator.DoIntroTutroialSequence();
		}
	}

	/// <summary>
	/// CheckGHServer loads the server vars only when the connection is already known, so the
	/// connection is checked first; without an answer the game goes on offline after the wait.
	/// </summary>
	IEnumerator CheckGHServerEnum()
	{
		serverHandler.CheckConnectionToGHServer();
		// waited adds each frame's Time.deltaTime, so the loop ends on the first frame HasInternet
		// is true or once about SERVER_CHECK_WAIT seconds have passed, whichever comes first.
		for(float waited = 0; !HasInternet() && waited < SERVER_CHECK_WAIT; waited += Time.deltaTime)
		{
			yield return null;
		}
		serverHandler.CheckGHServer();
	}

	void Update()
	{
		timerCheckTime += Time.deltaTime;
		// Polls once every GHConst.TIMER_CHECK_DUR seconds; the reset to 0 drops any overshoot, so
		// a slow frame does not bring the next check forward.
		if(timerCheckTime < GHConst.TIMER_CHECK_DUR)
		{
			return;
		}
		timerCheckTime = 0;

		CheckAssemblingWeapons();
		CheckConstructingStages();

		// An autoSaveDuration of 0 or less turns autosaving off.
		if(serverVars.autoSaveDuration > 0 && Time.realtimeSinceStartup - lastSaveTime >= serverVars.autoSaveDuration)
		{
			SaveGame();
		}
	}

	void OnApplicationPause(bool iPause)
	{
		// Saves only when the app goes into the background, not when it comes back.
		if(iPause)
		{
			SaveGame();
		}
	}

	void OnApplicationQuit()
	{
		SaveGame();
	}

	/// <summary>
	/// The model's listeners go with it, so a model made later starts without them.
	/// </summary>
	void OnDestroy()
	{
		BossScript.bossDeathDelegate -= BossDeathHandler;
		updateCoinsDelegate = null;
		updateDiamondsDelegate = null;
		updateHeartsDelegate = null;
		changedLanguageDelegate = null;
		autoShowObjectiveDelegate = null;
	}
#endregion

#region Save and load
	private static string SaveFileName(int iSlot)
	{
		// Slot 2 gives SAVE_FILE_NAME, then 2, then SAVE_FILE_NAME_EXTENSION.
		return GHConst.SAVE_FILE_NAME + iSlot + GHConst.SAVE_FILE_NAME_EXTENSION;
	}

	/// <summary>
	/// Loads the newest of the save slots (highest saveCount), or begins a new game and saves it.
	/// </summary>
	private void LoadGame()
	{
		SaveFile saveFile = null;
		// Slots are read in order; a missing or unreadable slot (null) is skipped, and the strict
		// > keeps the lower slot when two files share a saveCount.
		for(int i = 0; i < GHConst.SAVE_FILE_COUNT; i++)
		{
			SaveFile slotFile = SaveLoad.ReadSaveFile(SaveFileName(i)) as SaveFile;
			if(slotFile != null && (saveFile == null || slotFile.saveCount > saveFile.saveCount))
			{
				saveFile = slotFile;
				saveSlot = i;
			}
		}

		isNewGame = (saveFile == null);
		if(isNewGame)
		{
			print("GH: new game");
			saveFile = new SaveFile();
		}
		// Carries the loaded count forward so the next save outranks every file already on disk.
		saveCount = saveFile.saveCount;

		serverVars = new ServerVars(saveFile);
		statsHandler.InitScript(saveFile);
		// A save without a PlayerInfo gets a fresh one instead of null.
		playerInfo = saveFile.playerInfo != null ? saveFile.playerInfo : new PlayerInfo();

		language = (Language)saveFile.language;
		gameVolume = saveFile.gameVolume;
		bossVoiceVolume = saveFile.bossVoiceVolume;
		bossTalkBubbleIsOn = saveFile.bossTalkBubbleIsOn;
		objectiveExMarkCount = saveFile.objectiveExMarkCount;

		BuildTables(saveFile);

		// The play-time anchor starts at load, so time before loading is not counted.
		lastTimeElapsedUpdateTime = GetCurrentDateTime();
		// Must be true before a new game's first SaveGame, which returns early while it is false.
		isGameLoaded = true;
		if(isNewGame)
		{
			SaveGame();
		}
	}

	/// <summary>
	/// Writes the game into the next save slot, so the older slots stay as they were.
	/// </summary>
	public void SaveGame()
	{
		// Any call before LoadGame finishes does nothing, so a half-built model is never written.
		if(!isGameLoaded)
		{
			return;
		}
		// Play time is folded into playerInfo first, so the file carries it up to this moment.
		UpdateTotalGameTime();

		saveCount++;
		// Slots rotate: with three slots, slot 0 follows slot 2, so older files stay on disk and
		// LoadGame can fall back to the next newest if the newest cannot be read.
		saveSlot = (saveSlot + 1) % GHConst.SAVE_FILE_COUNT;

		SaveFile saveFile = new SaveFile(serverVars, statsHandler);
		saveFile.saveCount = saveCount;
		saveFile.playerInfo = playerInfo;
		saveFile.language = (int)language;
		saveFile.gameVolume = gameVolume;
		saveFile.bossVoiceVolume = bossVoiceVolume;
		saveFile.bossTalkBubbleIsOn = bossTalkBubbleIsOn;
		saveFile.objectiveExMarkCount = objectiveExMarkCount;
		WriteTables(saveFile);

		SaveLoad.WriteSaveFile(SaveFileName(saveSlot), saveFile);
		// Restarts the autosave interval after every save, whatever triggered it.
		lastSaveTime = Time.realtimeSinceStartup;
	}

	public string SaveAndPrintStats()
	{
		// Saving first means the count and slot printed are those of the file just written.
		SaveGame();
		string stats = "Save " + saveCount + " (slot " + saveSlot + ")"
			+ "\nLevel " + playerInfo.level + ", XP " + playerInfo.xp
			+ "\nCoins " + playerInfo.coins + ", diamonds " + playerInfo.diamonds + ", hearts " + playerInfo.revives
			+ "\nKills " + playerInfo.totalKillCount + " (session " + sessionKillCount + ")"
			+ "\nEarnt: coins " + statsHandler.totalCoinsEarnt + ", diamonds " + statsHandler.totalDiamondsEarnt + ", hearts " + statsHandler.totalHeartsEarnt
			+ "\nDiamonds spent " + statsHandler.diamondsSpentTotal
			+ "\nObjectives completed " + GetObjectiveCompletedCount() + ", collected " + GetObjectiveCollectedCount();
		print(stats);
		return stats;
	}
#endregion

#region Clock
	/// <summary>
	/// The server's time: the device's clock moved by the offset the server check measured.
	/// </summary>
	public System.DateTime GetCurrentDateTime()
	{
		// startDateTime is the UTC time at startup minus the realtime already passed, so adding
		// realtimeSinceStartup gives the current UTC without reading the device clock again;
		// changing the device clock while the game runs does not move it.
		System.DateTime now = startDateTime.AddSeconds(Time.realtimeSinceStartup);
		if(serverHandler != null)
		{
			// Without serverHandler the uncorrected device time is returned.
			now += serverHandler.GetDeviceTimeOffset();
		}
		return now;
	}

	public void UpdateTotalGameTime()
	{
		System.DateTime now = GetCurrentDateTime();
		// Adds the span since the anchor and then moves the anchor, so two calls never count the
		// same seconds.
		playerInfo.AddTotalGameTime(now - lastTimeElapsedUpdateTime);
		lastTimeElapsedUpdateTime = now;
	}

	private void CheckAssemblingWeapons()
	{
		for(int i = 0; i < weaponInfos.Length; i++)
		{
			// Null entries are skipped; GetAssembleSecondsLeft drops to zero or below once the
			// assemble time has passed.
			if(weaponInfos[i] != null && weaponInfos[i].weaponLevel == WeaponLevel.Assembling && GetAssembleSecondsLeft(weaponInfos[i]) <= 0)
			{
				weaponInfos[i].FinishAssembling();
				// Each finished weapon saves on its own, so two finishing on the same check save
				// twice.
				SaveGame();
			}
		}
	}

	private void CheckConstructingStages()
	{
		// Walks backward so RemoveAt does not shift an unvisited entry into the current index.
		for(int i = constructingStages.Count - 1; i >= 0; i--)
		{
			StageInfo stageInfo = constructingStages[i];
			if(stageInfo.stageState != StageState.Constructing)
			{
				// A stage that left Constructing any other way just drops out, unchanged.
				constructingStages.RemoveAt(i);
			}
			else if(GetCurrentDateTime() - stageInfo.constructionStartTime >= stageInfo.constructionDuration)
			{
				// Nothing in this method saves; the unlock is kept by the next SaveGame.
				constructingStages.RemoveAt(i);
				stageInfo.UnlockAfterConstruction();
			}
		}
	}
#endregion

#region Server
	public string TryGettingResponseData(Dictionary<string, object> iResponse, string iKey)
	{
		return ServerHandler.TryGettingResponseData(iResponse, iKey);
	}

	public bool HasInternet()
	{
		// False until serverHandler reports a connection to the game server, and false when
		// serverHandler is missing.
		return serverHandler != null && serverHandler.isConnectedToGHServer;
	}
#endregion

#region Economy
	public void AddCoins(float iAmount, IncomeType iIncomeType)
	{
		// Balances are plain floats; no upper or lower bound is checked here.
		playerInfo.coins += iAmount;
		statsHandler.IncrementCoinsEarnt(iIncomeType, iAmount);
		if(updateCoinsDelegate != null)
		{
			updateCoinsDelegate(iAmount);
		}
	}

	/// <summary>
	/// A reward that the boss pays out at once (a crown); the count of pieces shown is not used.
	/// </summary>
	public void AddCoins(float iAmount, float iPieceCount, IncomeType iIncomeType)
	{
		AddCoins(iAmount, iIncomeType);
	}

	/// <summary>
	/// Coins a weapon's hit earns, raised by the player's multiplier.
	/// </summary>
	public void AddCoinsViaWeapon(float iAmount)
	{
		// GetMultiplierAsInt is a percentage: 10 coins at a multiplier of 111 adds 11.1 coins,
		// logged with income type None.
		AddCoins(iAmount * playerInfo.GetMultiplierAsInt() / 100f, IncomeType.None);
	}

	public void AddDiamonds(float iAmount, IncomeType iIncomeType)
	{
		playerInfo.diamonds += iAmount;
		statsHandler.IncrementDiamondsEarnt(iIncomeType, iAmount);
		if(updateDiamondsDelegate != null)
		{
			updateDiamondsDelegate(iAmount);
		}
	}

	public void AddDiamonds(float iAmount, float iPieceCount, IncomeType iIncomeType)
	{
		AddDiamonds(iAmount, iIncomeType);
	}

	public void AddHearts(int iAmount, IncomeType iIncomeType)
	{
		playerInfo.revives += iAmount;
		statsHandler.IncrementHeartsEarnt(iIncomeType, iAmount);
		if(updateHeartsDelegate != null)
		{
			updateHeartsDelegate(iAmount);
		}
	}

	public void SpendCoins(float iAmount)
	{
		// No balance check here; callers confirm funds first, as BuyCoinWeapon does through
		// HasEnoughCoins. Unlike SpendDiamonds, nothing is recorded in the stats handler.
		playerInfo.coins -= iAmount;
		if(updateCoinsDelegate != null)
		{
			updateCoinsDelegate(-iAmount);
		}
	}

	public void SpendDiamonds(float iAmount)
	{
		playerInfo.diamonds -= iAmount;
		statsHandler.IncrementDiamondSpentTotal(iAmount);
		if(updateDiamondsDelegate != null)
		{
			updateDiamondsDelegate(-iAmount);
		}
	}

	public void SpendHearts(int iAmount)
	{
		playerInfo.revives -= iAmount;
		if(updateHeartsDelegate != null)
		{
			updateHeartsDelegate(-iAmount);
		}
	}

	/// <summary>
	/// Equal amounts pass: 100 coins cover a cost of 100.
	/// </summary>
	public bool HasEnoughCoins(float iAmount)
	{
		return playerInfo.coins >= iAmount;
	}

	/// <summary>
	/// Adds XP; crossing a level's total moves to the next level (up to the level cap), pays that
	/// level's diamonds and tells PlayerInfo's listeners whether the rank changed.
	/// </summary>
	public void AddXP(float iXP)
	{
		// The rank title is read before the XP changes, so the delegate can report whether it
		// changed.
		string oldRank = playerInfo.GetRankTitle();
		bool hasLeveledUp = false;
		playerInfo.xp += iXP;
		// Several levels can come in one call: at level 1 with 80 XP, needing 100 at level 1 and
		// 150 at level 2, adding 200 gives 280, then level 2 with 180, then level 3 with 30. At
		// MAX_LEVEL_CAP the loop stops and XP keeps accumulating.
		while(playerInfo.level < GHConst.MAX_LEVEL_CAP && playerInfo.xp >= GetRankInfo(playerInfo.level).xpToLevelUp)
		{
			playerInfo.xp -= GetRankInfo(playerInfo.level).xpToLevelUp;
			playerInfo.level++;
			hasLeveledUp = true;
			statsHandler.LogFlurryLevelUp(playerInfo.level);
			// The reward belongs to the level just reached, read after the increment.
			if(GetRankInfo(playerInfo.level).rewardDiamonds > 0)
			{
				AddDiamonds(GetRankInfo(playerInfo.level).rewardDiamonds, IncomeType.None);
			}
		}
		if(PlayerInfo.updateXPDelegate != null)
		{
			PlayerInfo.updateXPDelegate(playerInfo.xp, oldRank, hasLeveledUp, oldRank != playerInfo.GetRankTitle());
		}
		// Only a level-up saves; plain XP gains wait for the next SaveGame.
		if(hasLeveledUp)
		{
			SaveGame();
		}
	}

	public RankInfo GetRankInfo(int iLevel)
	{
		// Level 1 reads rankInfos[0]; levels below 1 read the first entry and levels past the
		// table read the last, so the index stays in range.
		return rankInfos[Mathf.Clamp(iLevel, 1, rankInfos.Length) - 1];
	}

	/// <summary>
	/// The coin multiplier grows with every weapon owned and again with every weapon upgraded.
	/// </summary>
	public void UpdateCoinsRate()
	{
		// Starts at 100 percent and counts only weapons with a coin cost: three at level None and
		// one Maxed give 100 + 3 x 2 + 5 = 111. Any other level adds nothing.
		int percentage = 100;
		for(int i = 0; i < weaponInfos.Length; i++)
		{
			if(weaponInfos[i] != null && weaponInfos[i].costCoin > 0)
			{
				if(weaponInfos[i].weaponLevel == WeaponLevel.None)
				{
					percentage += 2;
				}
				else if(weaponInfos[i].weaponLevel == WeaponLevel.Maxed)
				{
					percentage += 5;
				}
			}
		}
		playerInfo.SetMultiplier(percentage);
	}

	public Vector3 GetMenuCoinPositionInPlayScene()
	{
		return HUD.GetCoinPositionInPlayScene();
	}

	public void ShowNeedMoreCoinsPanel(float iAmount, IAPConvertType iIAPConvertType, string iNote)
	{
		ShowFundingPanel(true, iAmount, iIAPConvertType, iNote);
	}

	public void ShowNeedMoreDiamondsPanel(float iAmount, IAPConvertType iIAPConvertType, string iNote)
	{
		ShowFundingPanel(false, iAmount, iIAPConvertType, iNote);
	}

	/// <summary>
	/// Offers the smallest pack that covers the amount missing and the pack after it.
	/// </summary>
	private void ShowFundingPanel(bool iIsCoins, float iAmount, IAPConvertType iIAPConvertType, string iNote)
	{
		string currency = iIsCoins ? "coins" : "diamonds";
		string title = "Need more " + currency + "!";
		// The shortfall is rounded up: 2.3 missing diamonds reads as 3.
		string description = "You need " + Mathf.CeilToInt(iAmount) + " more " + currency + ".";
		// Without a HUD only a warning is logged; without the funding prefab a plain alert
		// replaces the pack offer.
		if(GHTool.hud == null)
		{
			Debug.LogWarning("GH: " + description);
			return;
		}
		if(GHTool.fundingPanelPrefab == null)
		{
			GHTool.CreateAlertPanel(title, description);
			return;
		}

		ServerVars sv = serverVars;
		// The pack, amount and price arrays line up by index, pack one to six, with amounts and
		// prices taken from serverVars.
		IAPItem[] packs = iIsCoins ? new IAPItem[] { IAPItem.Coins1, IAPItem.Coins2, IAPItem.Coins3, IAPItem.Coins4, IAPItem.Coins5, IAPItem.Coins6 }
			: new IAPItem[] { IAPItem.Diamonds1, IAPItem.Diamonds2, IAPItem.Diamonds3, IAPItem.Diamonds4, IAPItem.Diamonds5, IAPItem.Diamonds6 };
		int[] amounts = iIsCoins ? new int[] { sv.coins1Amount, sv.coins2Amount, sv.coins3Amount, sv.coins4Amount, sv.coins5Amount, sv.coins6Amount }
			: new int[] { sv.diamonds1Amount, sv.diamonds2Amount, sv.diamonds3Amount, sv.diamonds4Amount, sv.diamonds5Amount, sv.diamonds6Amount };
		float[] costs = iIsCoins ? new float[] { sv.defaultCoins1Cost, sv.defaultCoins2Cost, sv.defaultCoins3Cost, sv.defaultCoins4Cost, sv.defaultCoins5Cost, sv.defaultCoins6Cost }
			: new float[] { sv.defaultDiamonds1Cost, sv.defaultDiamonds2Cost, sv.defaultDiamonds3Cost, sv.defaultDiamonds4Cost, sv.defaultDiamonds5Cost, sv.defaultDiamonds6Cost };

		int cheap = 0;
		// Finds the first pack whose amount covers the shortfall: with amounts 100, 500, 1200 and
		// 300 missing, cheap stops at index 1 and the value offer is index 2. If no pack covers
		// it, cheap ends at the last pack.
		while(cheap < packs.Length - 1 && amounts[cheap] < iAmount)
		{
			cheap++;
		}
		// Capped at the last index, so when cheap is already the last pack both offers show the
		// same pack.
		int value = Mathf.Min(cheap + 1, packs.Length - 1);

		// Each button buys the pack stored on the panel and passes the convert type and note on to
		// iAPHandler.
		GHTool.CreateFundingPanel(
			null,
			delegate(FundingPanelScript iPanelScript) { iAPHandler.PurchaseIAP(iPanelScript.cheapPackage, iIAPConvertType, iNote); },
			delegate(FundingPanelScript iPanelScript) { iAPHandler.PurchaseIAP(iPanelScript.valuePackage, iIAPConvertType, iNote); },
			title,
			description,
			iIsCoins ? "coin" : "diamond",
			"Buy",
			amounts[cheap] + " " + currency, "$" + costs[cheap], "+" + amounts[cheap],
			amounts[value] + " " + currency, "$" + costs[value], "+" + amounts[value],
			packs[cheap],
			packs[value],
			false);
	}

	private void BossDeathHandler(bool iIsDramaticKill, BossID iBossID, WeaponID iWeaponID, BodyPart iBodyPart)
	{
		sessionKillCount++;
		// IDs past the array still count as kills, just not per boss.
		if((int)iBossID < bossDieCount.Length)
		{
			bossDieCount[(int)iBossID]++;
		}
		playerInfo.IncrementKillCount();
		statsHandler.LogFlurryKillCount(playerInfo.totalKillCount);
		// The boss may drop a part, in the drop item the narrator's tutorial uses; its part is picked on collection.
		if(Random.value < serverVars.bossWeaponPartDropChance)
		{
			// Random.value lies in [0, 1], so a bossWeaponPartDropChance of 0.25 drops on about a
			// quarter of kills; the item appears 0.4 units above the boss's head and is registered
			// with PlayScene, which must exist when a drop happens.
			GameObject dropItem = Instantiate(PlayScene.instance.gameDropItemPrefab, PlayScene.instance.GetBossHeadTransform().position + Vector3.up * 0.4f, Quaternion.identity) as GameObject;
			PlayScene.instance.AddDropItemToArray(dropItem.GetComponent<StageDropItemWeaponPartScript>());
		}
	}
#endregion

#region Objectives
	public ObjectiveInfo GetObjectiveInfo(ObjectiveID iObjectiveID)
	{
		return objectiveInfos[(int)iObjectiveID];
	}

	public void UnlockObjective(ObjectiveID iObjectiveID)
	{
		ObjectiveInfo info = GetObjectiveInfo(iObjectiveID);
		// Only Hidden or Locked objectives unlock; for any later state the call changes nothing
		// and does not save.
		if(info.objectiveState != ObjectiveState.Hidden && info.objectiveState != ObjectiveState.Locked)
		{
			return;
		}
		info.objectiveState = ObjectiveState.Unlocked;
		// Listeners hear of it before the save.
		if(autoShowObjectiveDelegate != null)
		{
			autoShowObjectiveDelegate(iObjectiveID);
		}
		SaveGame();
	}

	public void ShowObjective(ObjectiveID iObjectiveID)
	{
		ObjectiveInfo info = GetObjectiveInfo(iObjectiveID);
		// Moves Unlocked to Showing without saving; other states are left alone.
		if(info.objectiveState == ObjectiveState.Unlocked)
		{
			info.objectiveState = ObjectiveState.Showing;
		}
	}

	public void CompleteObjective(ObjectiveID iObjectiveID)
	{
		ObjectiveInfo info = GetObjectiveInfo(iObjectiveID);
		// Only a Showing objective completes, so an Unlocked one must be shown first.
		if(info.objectiveState != ObjectiveState.Showing)
		{
			return;
		}
		info.objectiveState = ObjectiveState.Completed;
		playerInfo.IncrementObjectivesCompleted();
		statsHandler.LogFlurryCompleteObjective(iObjectiveID);
		if(ObjectiveInfo.completeObjectiveDelegate != null)
		{
			ObjectiveInfo.completeObjectiveDelegate(iObjectiveID);
		}
		SaveGame();
	}

	/// <summary>
	/// Pays a completed objective's reward once; the objective is then Collected.
	/// </summary>
	public void CollectObjectiveReward(ObjectiveID iObjectiveID)
	{
		ObjectiveInfo info = GetObjectiveInfo(iObjectiveID);
		if(info.objectiveState != ObjectiveState.Completed)
		{
			return;
		}
		info.objectiveState = ObjectiveState.Collected;
		// Rewards go through AddCoins, AddDiamonds, AddHearts and AddXP, so balance listeners and
		// income stats fire for each; AddXP may already save on a level-up before the save at the
		// end.
		if(info.rewardCoin > 0)
		{
			AddCoins(info.rewardCoin, IncomeType.None);
		}
		if(info.rewardDiamond > 0)
		{
			AddDiamonds(info.rewardDiamond, IncomeType.None);
		}
		if(info.rewardHeart > 0)
		{
			AddHearts(info.rewardHeart, IncomeType.None);
		}
		if(info.rewardXP > 0)
		{
			AddXP(info.rewardXP);
		}
		if(ObjectiveInfo.collectRewardNowDelegate != null)
		{
			ObjectiveInfo.collectRewardNowDelegate(iObjectiveID);
		}
		SaveGame();
	}

	public ObjectiveID GetNextUnlockedObjective()
	{
		// Returns the first match in allObjectiveIDs order, or None when nothing is Unlocked.
		foreach(ObjectiveID id in allObjectiveIDs)
		{
			if(id != ObjectiveID.None && GetObjectiveInfo(id).objectiveState == ObjectiveState.Unlocked)
			{
				return id;
			}
		}
		return ObjectiveID.None;
	}

	public int GetObjectiveCompletedCount()
	{
		return CountObjectives(ObjectiveState.Completed);
	}

	public int GetObjectiveCollectedCount()
	{
		return CountObjectives(ObjectiveState.Collected);
	}

	private int CountObjectives(ObjectiveState iObjectiveState)
	{
		int count = 0;
		for(int i = 0; i < objectiveInfos.Length; i++)
		{
			if(objectiveInfos[i].objectiveState == iObjectiveState)
			{
				count++;
			}
		}
		return count;
	}

	public void IncrementObjectiveExMarkCount()
	{
		// Not saved on its own; the count goes into the file at the next SaveGame.
		objectiveExMarkCount++;
	}

	/// <summary>
	/// The HUD hides the mark when the objective panel closes, the player having seen everything in
	/// it, so nothing new is left (a start with something new shows the mark and counts it again).
	/// </summary>
	public void DecrementObjectiveExMarkCount()
	{
		objectiveExMarkCount = 0;
	}
#endregion

#region Weapons and parts
	public WeaponInfo GetWeaponInfo(WeaponID iWeaponID)
	{
		return weaponInfos[(int)iWeaponID];
	}

	public WeaponLevel GetWeaponLevel(WeaponID iWeaponID)
	{
		WeaponInfo info = GetWeaponInfo(iWeaponID);
		// A missing entry reports Locked.
		return info != null ? info.weaponLevel : WeaponLevel.Locked;
	}

	/// <summary>
	/// The category's weapons, cheapest first.
	/// </summary>
	public WeaponInfo[] GetWeaponList(WeaponCategory iWeaponCategory)
	{
		List<WeaponInfo> list = new List<WeaponInfo>();
		for(int i = 0; i < weaponInfos.Length; i++)
		{
			if(weaponInfos[i] != null && weaponInfos[i].weaponCategory == iWeaponCategory)
			{
				list.Add(weaponInfos[i]);
			}
		}
		// Ties on coin cost fall back to weaponID, so the order is the same on every call even
		// though List.Sort is unstable.
		list.Sort(delegate(WeaponInfo iA, WeaponInfo iB)
		{
			int result = iA.costCoin.CompareTo(iB.costCoin);
			return result != 0 ? result : ((int)iA.weaponID).CompareTo((int)iB.weaponID);
		});
		return list.ToArray();
	}

	/// <summary>
	/// Buys a locked coin weapon; false when it is not for coins or the coins are short.
	/// </summary>
	public bool BuyCoinWeapon(WeaponID iWeaponID)
	{
		WeaponInfo info = GetWeaponInfo(iWeaponID);
		// Weapons that need parts are refused here; they go through AssembleWeapon instead.
		if(info == null || info.weaponLevel != WeaponLevel.Locked || info.requiresParts || !HasEnoughCoins(info.costCoin))
		{
			return false;
		}
		// Coins are taken before the unlock, and SaveGame keeps both.
		SpendCoins(info.costCoin);
		info.UnlockWeapon();
		SaveGame();
		return true;
	}

	public bool UpgradeWeapon(WeaponID iWeaponID)
	{
		WeaponInfo info = GetWeaponInfo(iWeaponID);
		// Only a weapon at level None can be upgraded, so a Locked or Maxed weapon returns false.
		if(info == null || info.weaponLevel != WeaponLevel.None || !HasEnoughCoins(info.costUpgrade))
		{
			return false;
		}
		SpendCoins(info.costUpgrade);
		info.UpgradeWeapon();
		// Runs after the upgrade so the multiplier counts the new level.
		UpdateCoinsRate();
		SaveGame();
		return true;
	}

	public WeaponPartInfo GetWeaponPartInfo(WeaponPartID iWeaponPartID)
	{
		return weaponPartInfos[(int)iWeaponPartID];
	}

	public WeaponPartID GetWeaponPartID(WeaponID iWeaponID, int iIndex)
	{
		WeaponInfo info = GetWeaponInfo(iWeaponID);
		if(info == null || !info.requiresParts)
		{
			return WeaponPartID.None;
		}
		// iIndex must fall within the weapon's part array; a weapon without parts gives None for
		// any index.
		return info.GetWeaponParts()[iIndex];
	}

	/// <summary>
	/// The player takes a part: it counts as found and the count goes up (which saves).
	/// </summary>
	public void AddWeaponPart(WeaponPartID iWeaponPartID)
	{
		WeaponPartInfo info = GetWeaponPartInfo(iWeaponPartID);
		info.MakeWeaponPartFound();
		info.IncrementCount();
	}

	public void RewardPlayerWeaponPart(WeaponPartID iWeaponPartID)
	{
		AddWeaponPart(iWeaponPartID);
	}

	/// <summary>
	/// The callers check the diamonds first.
	/// </summary>
	public void BuyWeaponPart(WeaponPartID iWeaponPartID)
	{
		WeaponPartInfo info = GetWeaponPartInfo(iWeaponPartID);
		SpendDiamonds(info.costDiamond);
		// Any rareness other than Common is logged as unique spending.
		if(info.rareness == WeaponPartRareness.Common)
		{
			statsHandler.IncrementDiamondSpentWeaopnPartsCommon(info.costDiamond);
		}
		else
		{
			statsHandler.IncrementDiamondSpentWeaponPartsUnique(info.costDiamond);
		}
		AddWeaponPart(iWeaponPartID);
	}

	public void SellWeaponPart(WeaponPartID iWeaponPartID)
	{
		WeaponPartInfo info = GetWeaponPartInfo(iWeaponPartID);
		// A missing part or a count below 1 makes selling do nothing, so the count is never taken
		// below 0 here.
		if(info == null || info.count < 1)
		{
			return;
		}
		info.DecrementCount();
		AddCoins(info.sellPrice, IncomeType.None);
		SaveGame();
	}

	/// <summary>
	/// A part the boss may drop; common parts come up more often than rare ones.
	/// </summary>
	public WeaponPartID PickBossDroppedWeaponPart()
	{
		// Weighted pick: each droppable part weighs RARE_DROP_CHANCE or COMMON_DROP_CHANCE, and a
		// point is chosen along their sum.
		float total = 0;
		for(int i = 0; i < weaponPartInfos.Length; i++)
		{
			if(weaponPartInfos[i] != null && weaponPartInfos[i].canDropByBoss)
			{
				total += weaponPartInfos[i].isRare ? GHConst.RARE_DROP_CHANCE : GHConst.COMMON_DROP_CHANCE;
			}
		}
		// With weights 3, 3 and 1 (total 7) and a pick of 6.5, subtracting gives 3.5, 0.5, then
		// -0.5, so the third part is returned. With no droppable parts the total is 0 and None
		// comes back; a pick landing exactly on the total leaves the result at the last droppable
		// part.
		float pick = Random.Range(0f, total);
		WeaponPartID result = WeaponPartID.None;
		for(int i = 0; i < weaponPartInfos.Length; i++)
		{
			if(weaponPartInfos[i] != null && weaponPartInfos[i].canDropByBoss)
			{
				result = weaponPartInfos[i].weaponPartID;
				pick -= weaponPartInfos[i].isRare ? GHConst.RARE_DROP_CHANCE : GHConst.COMMON_DROP_CHANCE;
				if(pick < 0)
				{
					break;
				}
			}
		}
		return result;
	}

	public WeaponPartID PickChestGameWeaponPart(WeaponPartRareness iWeaponPartRareness)
	{
		List<WeaponPartID> parts = new List<WeaponPartID>();
		for(int i = 0; i < weaponPartInfos.Length; i++)
		{
			if(weaponPartInfos[i] != null && weaponPartInfos[i].rareness == iWeaponPartRareness)
			{
				parts.Add(weaponPartInfos[i].weaponPartID);
			}
		}
		// None when no part has this rareness.
		if(parts.Count == 0)
		{
			return WeaponPartID.None;
		}
		// The integer Random.Range excludes its upper bound, so each index from 0 to Count - 1 is
		// equally likely.
		return parts[Random.Range(0, parts.Count)];
	}

	public PowerUpInfo GetPowerUpInfo(PowerUpID iPowerUpID)
	{
		return powerUpInfos[(int)iPowerUpID];
	}
#endregion

#region Workshop assembling
	/// <summary>
	/// A locked workshop weapon whose parts are all held.
	/// </summary>
	public bool CanAssembleWeapon(WeaponID iWeaponID)
	{
		WeaponInfo info = GetWeaponInfo(iWeaponID);
		if(info == null || !info.requiresParts || info.weaponLevel != WeaponLevel.Locked)
		{
			return false;
		}
		foreach(WeaponPartID partID in info.GetWeaponParts())
		{
			// Empty slots (None) are skipped; each real part needs a count of at least 1.
			if(partID != WeaponPartID.None && GetWeaponPartInfo(partID).count < 1)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Spends the parts and the weapon's coins (the caller checks the coins) and starts the timer.
	/// </summary>
	public void AssembleWeapon(WeaponID iWeaponID)
	{
		// Rechecks the parts and the locked state, so a call that cannot assemble changes nothing.
		if(!CanAssembleWeapon(iWeaponID))
		{
			return;
		}
		WeaponInfo info = GetWeaponInfo(iWeaponID);
		foreach(WeaponPartID partID in info.GetWeaponParts())
		{
			if(partID != WeaponPartID.None)
			{
				GetWeaponPartInfo(partID).DecrementCount();
			}
		}
		SpendCoins(info.costCoin);
		info.StartAssembling();
		// Stamps the start with the same clock that CheckAssemblingWeapons and
		// GetAssembleSecondsLeft read.
		info.assembleStartTime = GetCurrentDateTime();
		SaveGame();
	}

	/// <summary>
	/// assembleTime is in minutes, with the 3 second floor the workshop's countdown uses.
	/// </summary>
	private double GetAssembleSecondsLeft(WeaponInfo iWeaponInfo)
	{
		// assembleTime 0.5 gives 30 seconds, and 0.02 gives 1.2, raised to 3; the result goes
		// negative once the time has passed.
		double totalSeconds = Mathf.Max(iWeaponInfo.assembleTime * 60, 3);
		return totalSeconds - (GetCurrentDateTime() - iWeaponInfo.assembleStartTime).TotalSeconds;
	}

	/// <summary>
	/// Diamonds to finish now: the minutes left times the server's ratio, at least one.
	/// </summary>
	public int GetDiamondCostToSpeedUpAssemble(WeaponID iWeaponID)
	{
		WeaponInfo info = GetWeaponInfo(iWeaponID);
		if(info == null || info.weaponLevel != WeaponLevel.Assembling)
		{
			return 0;
		}
		// Overdue weapons count as 0 minutes. With 90 seconds left and a ratio of 2, 1.5 x 2 = 3
		// diamonds; with 10 seconds left, 0.17 x 2 rounds up to 1.
		double minutesLeft = System.Math.Max(GetAssembleSecondsLeft(info), 0) / 60;
		return Mathf.Max(1, Mathf.CeilToInt((float)minutesLeft * serverVars.speedUpCostDiamondRatio));
	}

	/// <summary>
	/// -1: the workshop's bar runs over the weapon's full assemble time.
	/// </summary>
	public float getFastAssembleTime(WeaponID iWeaponID)
	{
		return -1;
	}

	public void SpeedUpAssemblingWeapon(WeaponID iWeaponID)
	{
		WeaponInfo info = GetWeaponInfo(iWeaponID);
		if(info == null || info.weaponLevel != WeaponLevel.Assembling)
		{
			return;
		}
		int cost = GetDiamondCostToSpeedUpAssemble(iWeaponID);
		// With a cost of 5 and 2 diamonds the panel asks for the 3 missing, noted with the
		// weapon's ID name.
		if(playerInfo.diamonds < cost)
		{
			ShowNeedMoreDiamondsPanel(cost - playerInfo.diamonds, IAPConvertType.WeaponAssemble, iWeaponID.ToString());
			return;
		}
		// The cost is spent and logged before the weapon finishes, so CheckAssemblingWeapons then
		// finds it no longer Assembling.
		SpendDiamonds(cost);
		statsHandler.IncrementDiamondSpentAssembleSpeedUp(cost);
		info.FinishAssembling();
		SaveGame();
	}

	/// <summary>
	/// Takes an assembled weapon into the weapon menu; the server may ask for a connection first.
	/// </summary>
	public bool CollectWeapon(WeaponID iWeaponID)
	{
		WeaponInfo info = GetWeaponInfo(iWeaponID);
		if(info == null || info.weaponLevel != WeaponLevel.ToBeCollected)
		{
			return false;
		}
		// Set by the server's needInternetToCollectWeapon; without a HUD the refusal shows
		// nothing.
		if(serverVars.needInternetToCollectWeapon && !HasInternet())
		{
			if(GHTool.hud != null)
			{
				GHTool.CreateAlertPanel("No connection", "Connect to the internet to collect this weapon.");
			}
			return false;
		}
		// The narrator line is skipped when no Narrator is in the scene.
		info.CollectWeapon();
		if(narrator != null)
		{
			narrator.PlayWeaponCollectedMessage(iWeaponID);
		}
		SaveGame();
		return true;
	}
#endregion

#region Stages and bosses
	public StageInfo GetStageInfo(StageID iStageID)
	{
		return stageInfos[(int)iStageID];
	}

	public int GetStageSavedVar(StageID iStageID, StageSavedVar iStageSavedVar)
	{
		return GetStageInfo(iStageID).stageSavedVars[(int)iStageSavedVar];
	}

	public void SetStageSavedVar(StageID iStageID, StageSavedVar iStageSavedVar, int iValue)
	{
		// Changes the value in memory only; it reaches the file at the next SaveGame.
		GetStageInfo(iStageID).stageSavedVars[(int)iStageSavedVar] = iValue;
	}

	public void addToConstructingStages(StageInfo iStageInfo)
	{
		// No duplicate is added, but the save happens either way.
		if(!constructingStages.Contains(iStageInfo))
		{
			constructingStages.Add(iStageInfo);
		}
		SaveGame();
	}

	public BossInfo GetBossInfo(BossID iBossID)
	{
		return bossInfos[(int)iBossID];
	}

	/// <summary>
	/// Every boss, cheapest first (coins, then diamonds).
	/// </summary>
	public BossInfo[] GetBossInfoSorted()
	{
		List<BossInfo> list = new List<BossInfo>();
		for(int i = 0; i < bossInfos.Length; i++)
		{
			if(bossInfos[i] != null)
			{
				list.Add(bossInfos[i]);
			}
		}
		list.Sort(delegate(BossInfo iA, BossInfo iB)
		{
			// Diamond cost decides first, then coin cost, then ID: a boss costing 0 diamonds and
			// 500 coins comes before one costing 10 diamonds and 0 coins.
			int result = iA.costDiamond.CompareTo(iB.costDiamond);
			if(result == 0)
			{
				result = iA.costCoin.CompareTo(iB.costCoin);
			}
			return result != 0 ? result : ((int)iA.bossID).CompareTo((int)iB.bossID);
		});
		return list.ToArray();
	}

	public bool BuyBoss(BossID iBossID)
	{
		BossInfo info = GetBossInfo(iBossID);
		// Both balances are checked before anything is spent, so a refused purchase takes nothing;
		// a cost of 0 skips that currency.
		if(info == null || info.bossPurchaseState != BossPurchaseState.Locked || playerInfo.coins < info.costCoin || playerInfo.diamonds < info.costDiamond)
		{
			return false;
		}
		if(info.costCoin > 0)
		{
			SpendCoins(info.costCoin);
		}
		if(info.costDiamond > 0)
		{
			SpendDiamonds(info.costDiamond);
			statsHandler.IncrementDiamondSpentBossBuy(info.costDiamond);
		}
		info.UnlockBoss();
		SaveGame();
		return true;
	}

	public int GetBossDieCount(BossID iBossID)
	{
		return bossDieCount[(int)iBossID];
	}

	/// <summary>
	/// The boss's lines carry no texts of their own, so each group says its name.
	/// </summary>
	public string GetRandomBossText(BossTextID iBossTextID)
	{
		return iBossTextID.ToString();
	}

	public NarratorMessageInfo GetNarratorMessageInfo(NarratorMessageID iNarratorMessageID)
	{
		return narratorMessageInfos[(int)iNarratorMessageID];
	}
#endregion

#region Settings
	public void ChangeLanguage(Language iLanguage)
	{
		// Listeners switch to the new language before the save.
		language = iLanguage;
		if(changedLanguageDelegate != null)
		{
			changedLanguageDelegate(iLanguage);
		}
		SaveGame();
	}

	public static void SetGameVolume(float iVolume)
	{
		// These static setters only change the value, which is written at the next SaveGame.
		gameVolume = iVolume;
	}

	public static void SetBossVoiceVolume(float iVolume)
	{
		bossVoiceVolume = iVolume;
	}

	public static void SetBossTalkBubble(bool iIsOn)
	{
		bossTalkBubbleIsOn = iIsOn;
	}

	public void ShowEvtaZoWebsite()
	{
		Application.OpenURL(GHConst.FACEBOOK_PAGE_ADDRESS);
	}
#endregion

#region Device
	public static RuntimePlatform deviceType
	{
		get { return Application.platform; }
	}

	public static bool IsAndroid()
	{
		return Application.platform == RuntimePlatform.Android;
	}

	public static bool IsIPhone()
	{
		// iPhone and iPad share RuntimePlatform.IPhonePlayer, so the HUD layout chosen by
		// SetScreenRatio tells them apart.
		return Application.platform == RuntimePlatform.IPhonePlayer && screenRatioHUD != ScreenRatioHUD.iPad;
	}

	public static bool IsIPad()
	{
		return Application.platform == RuntimePlatform.IPhonePlayer && screenRatioHUD == ScreenRatioHUD.iPad;
	}

	public static bool IsHudIPad()
	{
		return screenRatioHUD == ScreenRatioHUD.iPad;
	}

	/// <summary>
	/// Layouts by the screen's landscape aspect: 4:3 iPad, 3:2 iPhone 3.5", 16:10 iPhone, 16:9 wide,
	/// anything wider narrow.
	/// </summary>
	private static void SetScreenRatio()
	{
		// Dividing the longer side by the shorter gives the same ratio in portrait and landscape.
		float aspect = (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height);
		// 2048x1536 is 1.33, iPad; 960x640 is 1.5, iPhone35; 1136x640 is 1.78, iPhoneWide;
		// 2436x1125 is 2.17, Narrow.
		if(aspect < 1.4f)
		{
			screenRatio = ScreenRatio.iPad;
		}
		else if(aspect < 1.55f)
		{
			screenRatio = ScreenRatio.iPhone35;
		}
		else if(aspect < 1.7f)
		{
			screenRatio = ScreenRatio.iPhone;
		}
		else if(aspect < 1.8f)
		{
			screenRatio = ScreenRatio.iPhoneWide;
		}
		else
		{
			screenRatio = ScreenRatio.Narrow;
		}

		if(screenRatio == ScreenRatio.iPad)
		{
			screenRatioHUD = ScreenRatioHUD.iPad;
		}
		else if(Mathf.Max(Screen.width, Screen.height) >= 960)
		{
			// Non-iPad screens whose longer side is at least 960 pixels get the retina HUD:
			// 960x640 qualifies, while 480x320 falls to iPhone.
			screenRatioHUD = ScreenRatioHUD.iPhoneRetina;
		}
		else
		{
			screenRatioHUD = ScreenRatioHUD.iPhone;
		}
	}
#endregion
}
