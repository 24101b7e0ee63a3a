/*
 * Carries one full save: a counter, the PlayerInfo, GameModel's table state as enum-indexed
 * arrays, settings, the server-tunable values and the running stats. The second constructor takes
 * the server vars and stats from live objects, and Save hands the whole object to SaveLoad. On
 * load the flow reverses: GameModel's BuildTables reads the table arrays, while ServerVars and
 * StatsHandler read their own fields. Adding a server var or a stat means touching this class's
 * field, its copy method here and the reader on the other side.
 */
using System;

/// <summary>
/// One save slot, written and read whole by SaveLoad with BinaryFormatter. new ServerVars(SaveFile)
/// and StatsHandler.InitScript(SaveFile) read their fields from it; CopyServerVars and CopyStats
/// write them back before a save. A new SaveFile holds the values of a new game.
/// </summary>
[Serializable]
public class SaveFile {
	
	/// <summary>
	/// SaveLoad takes the slot with the highest saveCount as the newest.
	/// </summary>
	public int saveCount;
	public bool promptCopyRegularSaveFiles;
	/// <summary>
	/// A new save starts with BossJoeTeacher selected, the same boss PlayerInfo uses as its default
	/// costume.
	/// </summary>
	public BossID lastSelectedBoss = BossID.BossJoeTeacher;
	
	/// <summary>
	/// A new save gets a fresh PlayerInfo at level 1 with a multiplier of 1.0. BinaryFormatter
	/// writes it along with this object, so the types of its saved fields must be serializable too.
	/// </summary>
	public PlayerInfo playerInfo = new PlayerInfo();
	
	// Game state, written by GameModel. A null array means the new-game values.
	/// <summary>
	/// WeaponLevel values as int, indexed by (int)WeaponID.
	/// </summary>
	public int[] weaponLevel;
	/// <summary>
	/// Uses the same indexing as weaponLevel. Slots that WriteTables leaves empty hold
	/// DateTime.MinValue.
	/// </summary>
	public DateTime[] weaponAssembleStartTime;
	public bool[] weaponIsNew;
	/// <summary>
	/// weaponPartCount and weaponPartFound are indexed by (int)WeaponPartID.
	/// </summary>
	public int[] weaponPartCount;
	public bool[] weaponPartFound;
	/// <summary>
	/// objectiveState, stageState and bossPurchaseState store enum values as ints, so reordering
	/// ObjectiveState, StageState or BossPurchaseState changes what existing saves mean.
	/// </summary>
	public int[] objectiveState;
	public int[] stageState;
	public DateTime[] stageConstructionStartTime;
	/// <summary>
	/// A flat array with MAX_STAGE_SAVE_VAR_COUNT ints per stage; stage i's block starts at i *
	/// MAX_STAGE_SAVE_VAR_COUNT.
	/// </summary>
	public int[] stageSavedVars;
	public int[] bossPurchaseState;
	/// <summary>
	/// Written as a clone of GameModel's bossDieCount, with one slot per BossID, None included.
	/// </summary>
	public int[] bossDieCount;
	public int[] narratorMessageTimesShown;
	public DateTime[] powerUpStartTime;
	public int objectiveExMarkCount;
	
	// Settings
	public int language;
	public float gameVolume = 1.0f;
	/// <summary>
	/// Takes its default from GHConst, so changing that constant alters new saves only; a loaded
	/// save keeps its stored value.
	/// </summary>
	public float bossVoiceVolume = GHConst.BOSS_SOUND_VOLUME;
	public bool bossTalkBubbleIsOn = true;
	
	// Server vars: new ServerVars(SaveFile) copies these; the values here are the new-game values
	// used until the server sends its own.
	public int defaultInGameFreeRewardAmount = 10;
	public bool showFreeDiamondButton = true;
	public bool canCutLimbsAndBulletHoles = true;
	public bool canDoPhoto = true;
	public float bossRecoverWaitTime = 5.0f;
	public float bossRecoverWaitTimeMin = 2.0f;
	public float dramaticKillChance = 0.1f;
	public float bossDeathAdsWait = 60.0f;
	public float bossKillCoins = 50.0f;
	public float bossKillDramaticCoins = 100.0f;
	public float bossGroanChance = 0.5f;
	public float bossSayMessageChance = 0.3f;
	public float bossRandomActionWait = 10.0f;
	public float bossDefaultHealRate = 1.0f;
	public float bossFastRecoverPowerUpRate = 2.0f;
	public float bossDeathHealRate = 10.0f;
	public float boosDefaultHP = 100.0f;
	public float bossWeaponPartDropChance = 0.1f;
	public float freeCoinTaskRewardAmount = 10.0f;
	public float freeDiamondTaskRewardAmount = 1.0f;
	public int defaultCoinsOnGround = GHConst.DEFAULT_COINS_ON_GROUND;
	public int defaultDiamondsOnGround = GHConst.DEFAULT_DIAMONDS_ON_GROUND;
	public int chestGamePlayCost = 5;
	public int chestGameContinueMaxTime = 10;
	public float chestGameHeartValue = 1.0f;
	public float chestGameDiamondValue = 1.0f;
	public float chestGameCoinValue = 1.0f;
	/// <summary>
	/// Eight separate cost fields, 1 to 8 by default, each copied on its own in CopyServerVars.
	/// </summary>
	public int pirateContinueCost1 = 1;
	public int pirateContinueCost2 = 2;
	public int pirateContinueCost3 = 3;
	public int pirateContinueCost4 = 4;
	public int pirateContinueCost5 = 5;
	public int pirateContinueCost6 = 6;
	public int pirateContinueCost7 = 7;
	public int pirateContinueCost8 = 8;
	public int initialBoostWeaponsUnlocked = 0;
	public float initialBoostRate = 1.0f;
	public int numCoinsPerDiamondSell = 10;
	public float timeToShowSpeedUpButton = 0.0f;
	public float maxDropItemTime = 60.0f;
	public float timeDecreasedByKill = 5.0f;
	public int maxDropItemKillCount = 10;
	
	// IAP
	public DateTime iapPromotionStartTime;
	public float iapPromotionDurationInHours = 24.0f;
	public float iapPromotionPercentage;
	public int iapPromotionMaxCount = 1;
	public float firstTimeBonusPercentage;
	/// <summary>
	/// Both ad-level thresholds start from the same GHConst value.
	/// </summary>
	public int levelToStartShowingAds = GHConst.LEVEL_TO_BE_SHOWN_ADS;
	public int levelToStartShowingGHAds = GHConst.LEVEL_TO_BE_SHOWN_ADS;
	public float secondsToRewardFreeCoinTask = 30.0f;
	public float bossDeathShowAdsPercentage;
	public float bossDeathShowGHMessagePercentage;
	public int dailyCheckOutGameFreeCoinCount;
	public int dailyCheckOutGameFreeDiamondCount;
	
	// Ad networks
	public bool enableTapjoy;
	public bool enableKiip;
	public bool enablePlayHaven;
	public bool enableChartboost;
	public bool enableFlurry;
	public float bossDeathAdsTapjoyPercentage;
	public float bossDeathAdsKiipPercentage;
	public float bossDeathAdsPlayHavenPercentage;
	public float bossDeathAdsChartboostPercentage;
	public float bossDeathAdsFlurryPercentage;
	public float freeCoinsTapjoyPercentage;
	public float freeCoinsKiipPercentage;
	public float freeCoinsPlayHavenPercentage;
	public float freeCoinsChartboostPercentage;
	public float freeCoinsFlurryPercentage;
	public float freeDiamondsTapjoyPercentage;
	public float freeDiamondsKiipPercentage;
	public float freeDiamondsPlayHavenPercentage;
	public float freeDiamondsChartboostPercentage;
	public float freeDiamondsFlurryPercentage;
	public float moreGamesTapjoyPercentage;
	public float moreGamesKiipPercentage;
	public float moreGamesPlayHavenPercentage;
	public float moreGamesChartboostPercentage;
	public float moreGamesFlurryPercentage;
	
	// IAP packs
	public int coins1Amount = 1000;
	public int coins2Amount = 2500;
	public int coins3Amount = 6000;
	public int coins4Amount = 14000;
	public int coins5Amount = 40000;
	public int coins6Amount = 100000;
	public int diamonds1Amount = 10;
	public int diamonds2Amount = 25;
	public int diamonds3Amount = 60;
	public int diamonds4Amount = 140;
	public int diamonds5Amount = 400;
	public int diamonds6Amount = 1000;
	/// <summary>
	/// Only packs 5 and 6 have a flag to show or hide them.
	/// </summary>
	public bool showCoinPack5 = true;
	public bool showCoinPack6 = true;
	public bool showDiamondPack5 = true;
	public bool showDiamondPack6 = true;
	public float defaultCoins1Cost = 0.99f;
	public float defaultCoins2Cost = 1.99f;
	public float defaultCoins3Cost = 4.99f;
	public float defaultCoins4Cost = 9.99f;
	public float defaultCoins5Cost = 19.99f;
	public float defaultCoins6Cost = 49.99f;
	public float defaultDiamonds1Cost = 0.99f;
	public float defaultDiamonds2Cost = 1.99f;
	public float defaultDiamonds3Cost = 4.99f;
	public float defaultDiamonds4Cost = 9.99f;
	public float defaultDiamonds5Cost = 19.99f;
	public float defaultDiamonds6Cost = 49.99f;
	
	// Save, notification and stats vars
	public string latestVersion = string.Empty;
	public float autoSaveDuration = 60.0f;
	public float serverVarsCheckWait = 30.0f;
	public float minutesToShowAnnouncement = 60.0f;
	/// <summary>
	/// PlayerInfo.pirateTokens waits this many hours through model.serverVars; with 24, a used free
	/// token returns a day later.
	/// </summary>
	public float hoursToNextFreePirateToken = 24.0f;
	public bool needInternetToCollectWeapon;
	public float speedUpCostDiamondRatio = 1.0f;
	public int hoursToShowNotification1 = 24;
	public int hoursToShowNotification2 = 72;
	public int iAPStatsTrackCount = 3;
	
	// Stats, read by StatsHandler.InitScript, which keeps these arrays
	public int[] chestGameTemplatePlayCount = new int[ChestGame.TEMPLATE_COUNT];
	public int[] chestGameTemplateDiamondSpent = new int[ChestGame.TEMPLATE_COUNT];
	public float diamondsSpentTotal;
	public float diamondsSpentWeaponPartsCommon;
	public float diamondsSpentWeaponPartsUnique;
	public float diamondsSpentWeaponAssembleSpeedUp;
	public float diamondsSpentStageBuy;
	public float diamondsSpentStageSpeedUp;
	public float diamondsSpentRevive;
	public float diamondsSpentChestGamePlay;
	public float diamondsSpentBossBuy;
	public float[] diamondsSpentChestGameContinue = new float[ChestGame.CONTINUE_COUNT];
	public int totalIAPConvert;
	/// <summary>
	/// Filled with empty strings so that every slot holds text instead of null.
	/// </summary>
	public string[] iapConvertTypeAndNote = NewEmptyStrings(StatsHandler.MAX_IAP_TRACK_COUNT);
	public float totalCoinsEarnt;
	public float totalDiamondsEarnt;
	public float totalHeartsEarnt;
	public float[] coinsEarntType = new float[StatsHandler.INCOME_TYPE_COUNT];
	public float[] diamondsEarntType = new float[StatsHandler.INCOME_TYPE_COUNT];
	public float[] heartsEarntType = new float[StatsHandler.INCOME_TYPE_COUNT];
	public int lastLoggedPlayTimeMinute;
	
	/// <summary>
	/// Only field initializers run here, giving a new game's values. BinaryFormatter does not call
	/// this constructor when loading.
	/// </summary>
	public SaveFile()
	{
	}
	
	/// <summary>
	/// A save file holding the given server vars and stats.
	/// </summary>
	public SaveFile(ServerVars iServerVars, StatsHandler iStatsHandler)
	{
		// Field initializers have already run, so every value not copied keeps its new-game
		// default. That includes a fresh PlayerInfo and the table arrays, which stay null unless
		// WriteTables fills them.
		CopyServerVars(iServerVars);
		CopyStats(iStatsHandler);
	}
	
	public void Save(string iFileName)
	{
		// Writes this whole object, playerInfo included, under the given name.
		SaveLoad.WriteSaveFile(iFileName, this);
	}
	
	/// <summary>
	/// The reverse of new ServerVars(SaveFile).
	/// </summary>
	public void CopyServerVars(ServerVars iServerVars)
	{
		// Copies every server var field by field. A field left out here keeps whatever this save
		// held, so a new server var must be added here as well as in new ServerVars(SaveFile).
		defaultInGameFreeRewardAmount = iServerVars.defaultInGameFreeRewardAmount;
		showFreeDiamondButton = iServerVars.showFreeDiamondButton;
		canCutLimbsAndBulletHoles = iServerVars.canCutLimbsAndBulletHoles;
		canDoPhoto = iServerVars.canDoPhoto;
		bossRecoverWaitTime = iServerVars.bossRecoverWaitTime;
		bossRecoverWaitTimeMin = iServerVars.bossRecoverWaitTimeMin;
		dramaticKillChance = iServerVars.dramaticKillChance;
		bossDeathAdsWait = iServerVars.bossDeathAdsWait;
		bossKillCoins = iServerVars.bossKillCoins;
		bossKillDramaticCoins = iServerVars.bossKillDramaticCoins;
		bossGroanChance = iServerVars.bossGroanChance;
		bossSayMessageChance = iServerVars.bossSayMessageChance;
		bossRandomActionWait = iServerVars.bossRandomActionWait;
		bossDefaultHealRate = iServerVars.bossDefaultHealRate;
		bossFastRecoverPowerUpRate = iServerVars.bossFastRecoverPowerUpRate;
		bossDeathHealRate = iServerVars.bossDeathHealRate;
		boosDefaultHP = iServerVars.boosDefaultHP;
		bossWeaponPartDropChance = iServerVars.bossWeaponPartDropChance;
		freeCoinTaskRewardAmount = iServerVars.freeCoinTaskRewardAmount;
		freeDiamondTaskRewardAmount = iServerVars.freeDiamondTaskRewardAmount;
		defaultCoinsOnGround = iServerVars.defaultCoinsOnGround;
		defaultDiamondsOnGround = iServerVars.defaultDiamondsOnGround;
		chestGamePlayCost = iServerVars.chestGamePlayCost;
		chestGameContinueMaxTime = iServerVars.chestGameContinueMaxTime;
		chestGameHeartValue = iServerVars.chestGameHeartValue;
		chestGameDiamondValue = iServerVars.chestGameDiamondValue;
		chestGameCoinValue = iServerVars.chestGameCoinValue;
		// The eight continue costs are copied one by one, in the same order as their fields.
		pirateContinueCost1 = iServerVars.pirateContinueCost1;
		pirateContinueCost2 = iServerVars.pirateContinueCost2;
		pirateContinueCost3 = iServerVars.pirateContinueCost3;
		pirateContinueCost4 = iServerVars.pirateContinueCost4;
		pirateContinueCost5 = iServerVars.pirateContinueCost5;
		pirateContinueCost6 = iServerVars.pirateContinueCost6;
		pirateContinueCost7 = iServerVars.pirateContinueCost7;
		pirateContinueCost8 = iServerVars.pirateContinueCost8;
		initialBoostWeaponsUnlocked = iServerVars.initialBoostWeaponsUnlocked;
		initialBoostRate = iServerVars.initialBoostRate;
		numCoinsPerDiamondSell = iServerVars.numCoinsPerDiamondSell;
		timeToShowSpeedUpButton = iServerVars.timeToShowSpeedUpButton;
		maxDropItemTime = iServerVars.maxDropItemTime;
		timeDecreasedByKill = iServerVars.timeDecreasedByKill;
		maxDropItemKillCount = iServerVars.maxDropItemKillCount;
		iapPromotionStartTime = iServerVars.iapPromotionStartTime;
		iapPromotionDurationInHours = iServerVars.iapPromotionDurationInHours;
		iapPromotionPercentage = iServerVars.iapPromotionPercentage;
		iapPromotionMaxCount = iServerVars.iapPromotionMaxCount;
		firstTimeBonusPercentage = iServerVars.firstTimeBonusPercentage;
		levelToStartShowingAds = iServerVars.levelToStartShowingAds;
		levelToStartShowingGHAds = iServerVars.levelToStartShowingGHAds;
		secondsToRewardFreeCoinTask = iServerVars.secondsToRewardFreeCoinTask;
		bossDeathShowAdsPercentage = iServerVars.bossDeathShowAdsPercentage;
		bossDeathShowGHMessagePercentage = iServerVars.bossDeathShowGHMessagePercentage;
		dailyCheckOutGameFreeCoinCount = iServerVars.dailyCheckOutGameFreeCoinCount;
		dailyCheckOutGameFreeDiamondCount = iServerVars.dailyCheckOutGameFreeDiamondCount;
		enableTapjoy = iServerVars.enableTapjoy;
		enableKiip = iServerVars.enableKiip;
		enablePlayHaven = iServerVars.enablePlayHaven;
		enableChartboost = iServerVars.enableChartboost;
		enableFlurry = iServerVars.enableFlurry;
		bossDeathAdsTapjoyPercentage = iServerVars.bossDeathAdsTapjoyPercentage;
		bossDeathAdsKiipPercentage = iServerVars.bossDeathAdsKiipPercentage;
		bossDeathAdsPlayHavenPercentage = iServerVars.bossDeathAdsPlayHavenPercentage;
		bossDeathAdsChartboostPercentage = iServerVars.bossDeathAdsChartboostPercentage;
		bossDeathAdsFlurryPercentage = iServerVars.bossDeathAdsFlurryPercentage;
		freeCoinsTapjoyPercentage = iServerVars.freeCoinsTapjoyPercentage;
		freeCoinsKiipPercentage = iServerVars.freeCoinsKiipPercentage;
		freeCoinsPlayHavenPercentage = iServerVars.freeCoinsPlayHavenPercentage;
		freeCoinsChartboostPercentage = iServerVars.freeCoinsChartboostPercentage;
		freeCoinsFlurryPercentage = iServerVars.freeCoinsFlurryPercentage;
		freeDiamondsTapjoyPercentage = iServerVars.freeDiamondsTapjoyPercentage;
		freeDiamondsKiipPercentage = iServerVars.freeDiamondsKiipPercentage;
		freeDiamondsPlayHavenPercentage = iServerVars.freeDiamondsPlayHavenPercentage;
		freeDiamondsChartboostPercentage = iServerVars.freeDiamondsChartboostPercentage;
		freeDiamondsFlurryPercentage = iServerVars.freeDiamondsFlurryPercentage;
		moreGamesTapjoyPercentage = iServerVars.moreGamesTapjoyPercentage;
		moreGamesKiipPercentage = iServerVars.moreGamesKiipPercentage;
		moreGamesPlayHavenPercentage = iServerVars.moreGamesPlayHavenPercentage;
		moreGamesChartboostPercentage = iServerVars.moreGamesChartboostPercentage;
		moreGamesFlurryPercentage = iServerVars.moreGamesFlurryPercentage;
		// Pack sizes and show flags come first, then default costs, in the same order as the
		// fields.
		coins1Amount = iServerVars.coins1Amount;
		coins2Amount = iServerVars.coins2Amount;
		coins3Amount = iServerVars.coins3Amount;
		coins4Amount = iServerVars.coins4Amount;
		coins5Amount = iServerVars.coins5Amount;
		coins6Amount = iServerVars.coins6Amount;
		diamonds1Amount = iServerVars.diamonds1Amount;
		diamonds2Amount = iServerVars.diamonds2Amount;
		diamonds3Amount = iServerVars.diamonds3Amount;
		diamonds4Amount = iServerVars.diamonds4Amount;
		diamonds5Amount = iServerVars.diamonds5Amount;
		diamonds6Amount = iServerVars.diamonds6Amount;
		showCoinPack5 = iServerVars.showCoinPack5;
		showCoinPack6 = iServerVars.showCoinPack6;
		showDiamondPack5 = iServerVars.showDiamondPack5;
		showDiamondPack6 = iServerVars.showDiamondPack6;
		defaultCoins1Cost = iServerVars.defaultCoins1Cost;
		defaultCoins2Cost = iServerVars.defaultCoins2Cost;
		defaultCoins3Cost = iServerVars.defaultCoins3Cost;
		defaultCoins4Cost = iServerVars.defaultCoins4Cost;
		defaultCoins5Cost = iServerVars.defaultCoins5Cost;
		defaultCoins6Cost = iServerVars.defaultCoins6Cost;
		defaultDiamonds1Cost = iServerVars.defaultDiamonds1Cost;
		defaultDiamonds2Cost = iServerVars.defaultDiamonds2Cost;
		defaultDiamonds3Cost = iServerVars.defaultDiamonds3Cost;
		defaultDiamonds4Cost = iServerVars.defaultDiamonds4Cost;
		defaultDiamonds5Cost = iServerVars.defaultDiamonds5Cost;
		defaultDiamonds6Cost = iServerVars.defaultDiamonds6Cost;
		latestVersion = iServerVars.latestVersion;
		autoSaveDuration = iServerVars.autoSaveDuration;
		serverVarsCheckWait = iServerVars.serverVarsCheckWait;
		minutesToShowAnnouncement = iServerVars.minutesToShowAnnouncement;
		// PlayerInfo reads this value through serverVars while the game runs; a new value reaches
		// the next load only through this copy.
		hoursToNextFreePirateToken = iServerVars.hoursToNextFreePirateToken;
		needInternetToCollectWeapon = iServerVars.needInternetToCollectWeapon;
		speedUpCostDiamondRatio = iServerVars.speedUpCostDiamondRatio;
		hoursToShowNotification1 = iServerVars.hoursToShowNotification1;
		hoursToShowNotification2 = iServerVars.hoursToShowNotification2;
		iAPStatsTrackCount = iServerVars.iAPStatsTrackCount;
	}
	
	/// <summary>
	/// The reverse of StatsHandler.InitScript(SaveFile).
	/// </summary>
	public void CopyStats(StatsHandler iStatsHandler)
	{
		// The array fields take whatever arrays StatsHandler's members return, with no copy made
		// here; the sums are plain values.
		chestGameTemplateDiamondSpent = iStatsHandler.chestGameTemplateDiamondSpent;
		chestGameTemplatePlayCount = iStatsHandler.chestGameTemplatePlayCount;
		diamondsSpentTotal = iStatsHandler.diamondsSpentTotal;
		diamondsSpentWeaponPartsCommon = iStatsHandler.diamondsSpentWeaponPartsCommon;
		diamondsSpentWeaponPartsUnique = iStatsHandler.diamondsSpentWeaponPartsUnique;
		diamondsSpentWeaponAssembleSpeedUp = iStatsHandler.diamondsSpentWeaponAssembleSpeedUp;
		diamondsSpentStageBuy = iStatsHandler.diamondsSpentStageBuy;
		diamondsSpentStageSpeedUp = iStatsHandler.diamondsSpentStageSpeedUp;
		diamondsSpentRevive = iStatsHandler.diamondsSpentRevive;
		diamondsSpentChestGamePlay = iStatsHandler.diamondsSpentChestGamePlay;
		diamondsSpentBossBuy = iStatsHandler.diamondsSpentBossBuy;
		diamondsSpentChestGameContinue = iStatsHandler.diamondsSpentChestGameContinue;
		totalIAPConvert = iStatsHandler.totalIAPConvert;
		// This replaces the empty-string array built at construction, so its length then follows
		// StatsHandler.
		iapConvertTypeAndNote = iStatsHandler.iapConvertTypeAndNote;
		totalCoinsEarnt = iStatsHandler.totalCoinsEarnt;
		totalDiamondsEarnt = iStatsHandler.totalDiamondsEarnt;
		totalHeartsEarnt = iStatsHandler.totalHeartsEarnt;
		coinsEarntType = iStatsHandler.coinsEarntType;
		diamondsEarntType = iStatsHandler.diamondsEarntType;
		heartsEarntType = iStatsHandler.heartsEarntType;
		lastLoggedPlayTimeMinute = iStatsHandler.lastLoggedPlayTimeMinute;
	}
	
	/// <summary>
	/// Called from a field initializer, so it must stay static. A count of 0 gives an empty array.
	/// </summary>
	private static string[] NewEmptyStrings(int iCount)
	{
		string[] strings = new string[iCount];
		for(int i = 0; i < iCount; i++)
		{
			strings[i] = string.Empty;
		}
		return strings;
	}
}
