/*
 * Holds the game's tunable numbers, flags and prices as public fields that are filled from two
 * sources. The constructor copies each value it lists from the SaveFile field of the same name.
 * LoadServerVarsFromServer then overwrites most of those values. For each field it asks
 * GameModel.instance.TryGettingResponseData for text under a key spelled like the field, and
 * parses that text. The loader ignores every TryParse result, so text that fails to parse still
 * writes 0, false or DateTime.MinValue instead of keeping the earlier value. Which IAP promotion
 * values the loader refreshes depends on a flag read from GameModel.instance.iAPHandler.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One instance carries the settings, and readers use its public fields directly. Nothing in this
/// class checks ranges, so a negative cost or a percentage above 100 passes through unchanged from
/// either source.
/// </summary>
public class ServerVars {
	
	/// <summary>
	/// The loader reads this with int.TryParse, so text such as "2.5" or an empty string fails and
	/// stores 0. The constructor takes the saved int as it is.
	/// </summary>
	public int defaultInGameFreeRewardAmount;
	/// <summary>
	/// These four flags go through bool.TryParse in the loader. It accepts "true" or "false" in any
	/// letter case, with surrounding white space, but turns "1", "yes" or an empty string into
	/// false.
	/// </summary>
	public bool showFreeDiamondButton;
	public bool canCutLimbsAndBulletHoles;
	public bool canDoPhoto;
	
	//Boss animation vars
	public float bossRecoverWaitTime;
	/// <summary>
	/// The loader reads this right after bossRecoverWaitTime, from its own key. Nothing here checks
	/// that this minimum is smaller than bossRecoverWaitTime.
	/// </summary>
	public float bossRecoverWaitTimeMin;
	public float dramaticKillChance;
	public float bossDeathAdsWait;
	
	//Boss related vars
	public float bossKillCoins;
	public float bossKillDramaticCoins;
	public float bossGroanChance;
	public float bossSayMessageChance;
	public float bossRandomActionWait;
	/// <summary>
	/// The constructor copies this from the save file, but LoadServerVarsFromServer never reads it,
	/// so a server load leaves the saved value in place. Its neighbours bossDeathHealRate and
	/// bossFastRecoverPowerUpRate are refreshed from the server.
	/// </summary>
	public float bossDefaultHealRate;
	public float bossFastRecoverPowerUpRate;
	public float bossDeathHealRate;
	/// <summary>
	/// Like bossDefaultHealRate, this is set only from the save file, because the loader has no key
	/// for it.
	/// </summary>
	public float boosDefaultHP;
	public int maxLevelCap;
	public float bossWeaponPartDropChance;
	public float freeCoinTaskRewardAmount;
	public int defaultCoinsOnGround;
	public int defaultDiamondsOnGround;
	/// <summary>
	/// Stored as an int, so the server text for it must be a whole number. initialBoostRate next to
	/// it is a float and keeps fractions such as "1.5".
	/// </summary>
	public int initialBoostWeaponsUnlocked;
	public float initialBoostRate;
	public int numCoinsPerDiamondSell;
	public int chestGamePlayCost;
	public int chestGameContinueMaxTime;
	public float chestGameHeartValue;
	public float chestGameDiamondValue;
	public float chestGameCoinValue;
	/// <summary>
	/// There are eight separate fields, one per continue step, each with its own key,
	/// "pirateContinueCost1" to "pirateContinueCost8". There is no array, so a ninth step would
	/// need a new field, a constructor copy and a loader line.
	/// </summary>
	public int pirateContinueCost1;
	public int pirateContinueCost2;
	public int pirateContinueCost3;
	public int pirateContinueCost4;
	public int pirateContinueCost5;
	public int pirateContinueCost6;
	public int pirateContinueCost7;
	public int pirateContinueCost8;
	public float maxDropItemTime;
	public float timeDecreasedByKill;
	public int maxDropItemKillCount;
	public float timeToShowSpeedUpButton;
	/// <summary>
	/// The constructor copies none of the five promotion fields or needToShowBattleRunAds. They
	/// start at DateTime.MinValue, 0 or false and get values only from LoadServerVarsFromServer.
	/// </summary>
	public System.DateTime promotionStartTime;
	public System.DateTime promotionEndTime;
	public int promotionBonusCoins;
	public int promotionBonusDiamonds;
	public int promotionBonusHearts;
	public bool needToShowBattleRunAds;
	
	//IAP
	public System.DateTime iapPromotionStartTime;
	/// <summary>
	/// The server refreshes these only while iAPHandler.isDoingFirstTimeBonus is false. Otherwise
	/// the loader leaves iapPromotionStartTime and these three values as they were.
	/// </summary>
	public float iapPromotionDurationInHours;
	public float iapPromotionPercentage;
	public int iapPromotionMaxCount;
	/// <summary>
	/// This is the mirror case: the loader updates it only while isDoingFirstTimeBonus is true, and
	/// otherwise it keeps its save-file or earlier server value.
	/// </summary>
	public float firstTimeBonusPercentage;
	
	public int levelToStartShowingAds;
	public int levelToStartShowingGHAds;
	public float secondsToRewardFreeCoinTask;
	public float bossDeathShowAdsPercentage;
	public float bossDeathShowGHMessagePercentage;
	public int dailyCheckOutGameFreeCoinCount;
	public int dailyCheckOutGameFreeDiamondCount;
	public float freeDiamondTaskRewardAmount;
	
	//Ad Networks
	public bool enableTapjoy;
	/// <summary>
	/// Each network flag is parsed on its own. A flag that comes out false does not zero that
	/// network's percentages below, because the loader reads them regardless.
	/// </summary>
	public bool enableKiip;
	public bool enablePlayHaven;
	public bool enableChartboost;
	public bool enableFlurry;
	
	/// <summary>
	/// Five networks across four placements give twenty separate floats. Each comes from a key made
	/// of the placement, the network and "Percentage". Nothing here checks that a placement's five
	/// values add up to any total.
	/// </summary>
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
	
	//IAP Veriables
	public int coins1Amount;
	/// <summary>
	/// Pack sizes one to six, for coins here and diamonds below, are ints read with int.TryParse. A
	/// size sent as "100.0" therefore stores 0.
	/// </summary>
	public int coins2Amount;
	public int coins3Amount;
	public int coins4Amount;
	public int coins5Amount;
	public int coins6Amount;
	
	public int diamonds1Amount;
	public int diamonds2Amount;
	public int diamonds3Amount;
	public int diamonds4Amount;
	public int diamonds5Amount;
	public int diamonds6Amount;
	
	/// <summary>
	/// Only packs five and six have show flags. They are parsed with bool.TryParse, so text other
	/// than "true" or "false" stores false.
	/// </summary>
	public bool showCoinPack5;
	public bool showCoinPack6;
	public bool showDiamondPack5;
	public bool showDiamondPack6;
	
	/// <summary>
	/// Prices are floats and, like every float here, go through float.TryParse with the current
	/// culture. An empty or unreadable price therefore becomes 0.
	/// </summary>
	public float defaultCoins1Cost;
	public float defaultCoins2Cost;
	public float defaultCoins3Cost;
	public float defaultCoins4Cost;
	public float defaultCoins5Cost;
	public float defaultCoins6Cost;
	public float defaultDiamonds1Cost;
	public float defaultDiamonds2Cost;
	public float defaultDiamonds3Cost;
	public float defaultDiamonds4Cost;
	public float defaultDiamonds5Cost;
	public float defaultDiamonds6Cost;
	
	//Save Vars
	public string latestVersion;
	/// <summary>
	/// autoSaveDuration and the values below are floats, apart from needInternetToCollectWeapon.
	/// Nothing here converts their units, so the fields hold exactly the numbers parsed or saved.
	/// </summary>
	public float autoSaveDuration;
	public float serverVarsCheckWait;
	public float minutesToShowAnnouncement;
	public float hoursToNextFreePirateToken;
	/// <summary>
	/// This is a bool from bool.TryParse, so text other than "true" or "false" leaves it false
	/// after a server load.
	/// </summary>
	public bool needInternetToCollectWeapon;
	public float speedUpCostDiamondRatio;
	
	//Notification vars
	public int hoursToShowNotification1;
	/// <summary>
	/// These are whole hours held as ints. A server value such as "24.0" fails int.TryParse and
	/// gives 0.
	/// </summary>
	public int hoursToShowNotification2;
	
	/// <summary>
	/// This is an int read from its own key, and like every int field here, a failed parse stores
	/// 0.
	/// </summary>
	public int iAPStatsTrackCount;
	
	//Constructors
	public ServerVars(SaveFile iSaveFile) {
		
		// Copies each value from the save-file field of the same name, with no conversion or
		// checks. A null iSaveFile throws NullReferenceException on this first access, before any
		// field is set. Fields this constructor does not assign keep their C# defaults until a
		// server load writes them.
		defaultInGameFreeRewardAmount = iSaveFile.defaultInGameFreeRewardAmount;
		showFreeDiamondButton = iSaveFile.showFreeDiamondButton;
		canCutLimbsAndBulletHoles = iSaveFile.canCutLimbsAndBulletHoles;
		canDoPhoto = iSaveFile.canDoPhoto;
		
		//float animation variables
		bossRecoverWaitTime = iSaveFile.bossRecoverWaitTime;
		bossRecoverWaitTimeMin = iSaveFile.bossRecoverWaitTimeMin;
		dramaticKillChance = iSaveFile.dramaticKillChance;
		bossDeathAdsWait = iSaveFile.bossDeathAdsWait;
		
		//Boss related float variables
		bossKillCoins = iSaveFile.bossKillCoins;
		bossKillDramaticCoins = iSaveFile.bossKillDramaticCoins;
		bossGroanChance = iSaveFile.bossGroanChance;
		bossSayMessageChance = iSaveFile.bossSayMessageChance;
		bossRandomActionWait = iSaveFile.bossRandomActionWait;
		// This is the only place in this class that sets bossDefaultHealRate.
		bossDefaultHealRate = iSaveFile.bossDefaultHealRate;
		bossFastRecoverPowerUpRate = iSaveFile.bossFastRecoverPowerUpRate;
		bossDeathHealRate = iSaveFile.bossDeathHealRate;
		// boosDefaultHP, like bossDefaultHealRate, is set only here, because the loader has no
		// line for either.
		boosDefaultHP = iSaveFile.boosDefaultHP;
		bossWeaponPartDropChance = iSaveFile.bossWeaponPartDropChance;
		//Free Coin Task
		freeCoinTaskRewardAmount = iSaveFile.freeCoinTaskRewardAmount;
		
		//Free Diamond Task
		freeDiamondTaskRewardAmount = iSaveFile.freeDiamondTaskRewardAmount;
		
		//Other variables
		defaultCoinsOnGround = iSaveFile.defaultCoinsOnGround;
		defaultDiamondsOnGround = iSaveFile.defaultDiamondsOnGround;
		
		chestGamePlayCost = iSaveFile.chestGamePlayCost;
		chestGameContinueMaxTime = iSaveFile.chestGameContinueMaxTime;
		chestGameHeartValue = iSaveFile.chestGameHeartValue;
		chestGameDiamondValue = iSaveFile.chestGameDiamondValue;
		chestGameCoinValue = iSaveFile.chestGameCoinValue;
		
		// The eight continue costs are copied one by one, in the same order the loader later
		// parses them.
		pirateContinueCost1 = iSaveFile.pirateContinueCost1;
		pirateContinueCost2 = iSaveFile.pirateContinueCost2;
		pirateContinueCost3 = iSaveFile.pirateContinueCost3;
		pirateContinueCost4 = iSaveFile.pirateContinueCost4;
		pirateContinueCost5 = iSaveFile.pirateContinueCost5;
		pirateContinueCost6 = iSaveFile.pirateContinueCost6;
		pirateContinueCost7 = iSaveFile.pirateContinueCost7;
		pirateContinueCost8 = iSaveFile.pirateContinueCost8;
		
		initialBoostWeaponsUnlocked = iSaveFile.initialBoostWeaponsUnlocked;
		initialBoostRate = iSaveFile.initialBoostRate;
		numCoinsPerDiamondSell = iSaveFile.numCoinsPerDiamondSell;
		
		//Speed Up Task
		timeToShowSpeedUpButton = iSaveFile.timeToShowSpeedUpButton;
		
		//Drop Items
		maxDropItemTime = iSaveFile.maxDropItemTime;
		timeDecreasedByKill = iSaveFile.timeDecreasedByKill;
		maxDropItemKillCount = iSaveFile.maxDropItemKillCount;
		
		// Here all four IAP promotion values and firstTimeBonusPercentage are copied together. The
		// loader refreshes only one side, chosen by isDoingFirstTimeBonus.
		iapPromotionStartTime = iSaveFile.iapPromotionStartTime;
		iapPromotionDurationInHours = iSaveFile.iapPromotionDurationInHours;
		iapPromotionPercentage = iSaveFile.iapPromotionPercentage;
		iapPromotionMaxCount = iSaveFile.iapPromotionMaxCount;
		firstTimeBonusPercentage = iSaveFile.firstTimeBonusPercentage;
		
		levelToStartShowingAds = iSaveFile.levelToStartShowingAds;
		levelToStartShowingGHAds = iSaveFile.levelToStartShowingGHAds;
			secondsToRewardFreeCoinTask = iSaveFile.secondsToRewardFreeCoinTask;
		bossDeathShowAdsPercentage = iSaveFile.bossDeathShowAdsPercentage;
		bossDeathShowGHMessagePercentage = iSaveFile.bossDeathShowGHMessagePercentage;
		dailyCheckOutGameFreeCoinCount = iSaveFile.dailyCheckOutGameFreeCoinCount;
			dailyCheckOutGameFreeDiamondCount = iSaveFile.dailyCheckOutGameFreeDiamondCount;
		
		// The enable flags and the twenty percentages below come straight from the save file, with
		// no check that enabled networks have non-zero shares.
		enableTapjoy = iSaveFile.enableTapjoy;
		enableKiip = iSaveFile.enableKiip;
		enablePlayHaven = iSaveFile.enablePlayHaven;
		enableChartboost = iSaveFile.enableChartboost;
		enableFlurry = iSaveFile.enableFlurry;
		
		bossDeathAdsTapjoyPercentage = iSaveFile.bossDeathAdsTapjoyPercentage;
		bossDeathAdsKiipPercentage = iSaveFile.bossDeathAdsKiipPercentage;
		bossDeathAdsPlayHavenPercentage = iSaveFile.bossDeathAdsPlayHavenPercentage;
		bossDeathAdsChartboostPercentage = iSaveFile.bossDeathAdsChartboostPercentage;
		bossDeathAdsFlurryPercentage = iSaveFile.bossDeathAdsFlurryPercentage;
		
		freeCoinsTapjoyPercentage = iSaveFile.freeCoinsTapjoyPercentage;
		freeCoinsKiipPercentage = iSaveFile.freeCoinsKiipPercentage;
		freeCoinsPlayHavenPercentage = iSaveFile.freeCoinsPlayHavenPercentage;
		freeCoinsChartboostPercentage = iSaveFile.freeCoinsChartboostPercentage;
		freeCoinsFlurryPercentage = iSaveFile.freeCoinsFlurryPercentage;
		
		freeDiamondsTapjoyPercentage = iSaveFile.freeDiamondsTapjoyPercentage;
		freeDiamondsKiipPercentage = iSaveFile.freeDiamondsKiipPercentage;
		freeDiamondsPlayHavenPercentage = iSaveFile.freeDiamondsPlayHavenPercentage;
		freeDiamondsChartboostPercentage = iSaveFile.freeDiamondsChartboostPercentage;
		freeDiamondsFlurryPercentage = iSaveFile.freeDiamondsFlurryPercentage;
		
		moreGamesTapjoyPercentage = iSaveFile.moreGamesTapjoyPercentage;
		moreGamesKiipPercentage = iSaveFile.moreGamesKiipPercentage;
		moreGamesPlayHavenPercentage = iSaveFile.moreGamesPlayHavenPercentage;
		moreGamesChartboostPercentage = iSaveFile.moreGamesChartboostPercentage;
		moreGamesFlurryPercentage = iSaveFile.moreGamesFlurryPercentage;
		
		//IAP Veriables
		coins1Amount = iSaveFile.coins1Amount;
		coins2Amount = iSaveFile.coins2Amount;
		coins3Amount = iSaveFile.coins3Amount;
		coins4Amount = iSaveFile.coins4Amount;
		coins5Amount = iSaveFile.coins5Amount;
		coins6Amount = iSaveFile.coins6Amount;
		
		diamonds1Amount = iSaveFile.diamonds1Amount;
		diamonds2Amount = iSaveFile.diamonds2Amount;
		diamonds3Amount = iSaveFile.diamonds3Amount;
		diamonds4Amount = iSaveFile.diamonds4Amount;
		diamonds5Amount = iSaveFile.diamonds5Amount;
		diamonds6Amount = iSaveFile.diamonds6Amount;
		
		showCoinPack5 = iSaveFile.showCoinPack5;
		showCoinPack6 = iSaveFile.showCoinPack6;
		showDiamondPack5 = iSaveFile.showDiamondPack5;
		showDiamondPack6 = iSaveFile.showDiamondPack6;
		
		defaultCoins1Cost = iSaveFile.defaultCoins1Cost;
		defaultCoins2Cost = iSaveFile.defaultCoins2Cost;
		defaultCoins3Cost = iSaveFile.defaultCoins3Cost;
		defaultCoins4Cost = iSaveFile.defaultCoins4Cost;
		defaultCoins5Cost = iSaveFile.defaultCoins5Cost;
		defaultCoins6Cost = iSaveFile.defaultCoins6Cost;
		
		defaultDiamonds1Cost = iSaveFile.defaultDiamonds1Cost;
		defaultDiamonds2Cost = iSaveFile.defaultDiamonds2Cost;
		defaultDiamonds3Cost = iSaveFile.defaultDiamonds3Cost;
		defaultDiamonds4Cost = iSaveFile.defaultDiamonds4Cost;
		defaultDiamonds5Cost = iSaveFile.defaultDiamonds5Cost;
		defaultDiamonds6Cost = iSaveFile.defaultDiamonds6Cost;
		
		// latestVersion is a string, so this shares the save file's string instance. Strings are
		// immutable, so a later change on either side replaces the reference rather than altering
		// shared text.
		latestVersion = iSaveFile.latestVersion;
		autoSaveDuration = iSaveFile.autoSaveDuration;
		serverVarsCheckWait = iSaveFile.serverVarsCheckWait;
		minutesToShowAnnouncement = iSaveFile.minutesToShowAnnouncement;
		hoursToNextFreePirateToken = iSaveFile.hoursToNextFreePirateToken;
		needInternetToCollectWeapon = iSaveFile.needInternetToCollectWeapon;
		
		speedUpCostDiamondRatio = iSaveFile.speedUpCostDiamondRatio;
		
		hoursToShowNotification1 = iSaveFile.hoursToShowNotification1;
		hoursToShowNotification2 = iSaveFile.hoursToShowNotification2;
		
		// After this line, every field the constructor assigns mirrors the save file. A later
		// LoadServerVarsFromServer call overwrites most of them.
		iAPStatsTrackCount = iSaveFile.iAPStatsTrackCount;
	}
	
	/// <summary>
	/// Overwrites fields from a server response. For each field it fetches text through
	/// GameModel.instance.TryGettingResponseData, using a key spelled like the field, then parses
	/// it with the matching TryParse. The results are discarded, so a failed parse still writes 0,
	/// false or DateTime.MinValue over the earlier value. It uses GameModel.instance and its
	/// iAPHandler, so both must exist before the call.
	/// </summary>
	public void LoadServerVarsFromServer(Dictionary<string, object> responseData) {
		// For example, "3" stores 3, while "3.0" or "abc" fails and stores 0.
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "defaultInGameFreeRewardAmount"), out defaultInGameFreeRewardAmount);
		// For example, "True" or " false " parse, but "1" fails and sets the flag to false.
		bool.TryParse(GameModel.instance.TryGettingResponseData(responseData, "showFreeDiamondButton"), out showFreeDiamondButton);
		bool.TryParse(GameModel.instance.TryGettingResponseData(responseData, "canCutLimbsAndBulletHoles"), out canCutLimbsAndBulletHoles);
		bool.TryParse(GameModel.instance.TryGettingResponseData(responseData, "canDoPhoto"), out canDoPhoto);
		
		// This is stored as returned, without any parsing, so whatever TryGettingResponseData
		// yields for this key replaces the saved version string.
		latestVersion = GameModel.instance.TryGettingResponseData(responseData, "latestVersion");
		
		// float.TryParse with no culture argument uses the device's current culture, the one in
		// which TryGettingResponseData writes the server's JSON numbers back to text.
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "bossRecoverWaitTime"), out bossRecoverWaitTime);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "bossRecoverWaitTimeMin"), out bossRecoverWaitTimeMin);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "dramaticKillChance"), out dramaticKillChance);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "bossDeathAdsWait"), out bossDeathAdsWait);
		
		//Boss float variables
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "bossKillCoins"), out bossKillCoins);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "bossKillDramaticCoins"), out bossKillDramaticCoins);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "bossGroanChance"), out bossGroanChance);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "bossSayMessageChance"), out bossSayMessageChance);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "bossRandomActionWait"), out bossRandomActionWait);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "bossDeathHealRate"), out bossDeathHealRate);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "bossFastRecoverPowerUpRate"), out bossFastRecoverPowerUpRate);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "bossWeaponPartDropChance"), out bossWeaponPartDropChance);
		//Free Coin Task
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "freeCoinTaskRewardAmount"), out freeCoinTaskRewardAmount);
		
			//int variables
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "defaultCoinsOnGround"), out defaultCoinsOnGround);
		// The coin and diamond counts on the ground are ints. A value with a decimal point stores
		// 0, not a rounded number.
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "defaultDiamondsOnGround"), out defaultDiamondsOnGround);
		
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "initialBoostWeaponsUnlocked"), out initialBoostWeaponsUnlocked);
		// initialBoostRate is a float, so text such as "1.5" keeps its fraction, unlike the int
		// fields around it.
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "initialBoostRate"), out initialBoostRate);
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "initialBoostWeaponsUnlocked"), out initialBoostWeaponsUnlocked);
	
		// The number of coins per diamond is an int, so "10" stores 10 but "10.5" stores 0.
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "numCoinsPerDiamondSell"), out numCoinsPerDiamondSell);
		
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "chestGamePlayCost"), out chestGamePlayCost);
		// chestGameContinueMaxTime is an int, while the three chest value fields below are floats.
		// So "2.5" gives 0 here but 2.5 for chestGameHeartValue.
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "chestGameContinueMaxTime"), out chestGameContinueMaxTime);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "chestGameHeartValue"), out chestGameHeartValue);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "chestGameDiamondValue"), out chestGameDiamondValue);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "chestGameCoinValue"), out chestGameCoinValue);
		
		// The continue costs are parsed one by one. A step whose text fails gets cost 0 while the
		// other steps keep their parsed values.
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "pirateContinueCost1"), out pirateContinueCost1);
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "pirateContinueCost2"), out pirateContinueCost2);
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "pirateContinueCost3"), out pirateContinueCost3);
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "pirateContinueCost4"), out pirateContinueCost4);
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "pirateContinueCost5"), out pirateContinueCost5);
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "pirateContinueCost6"), out pirateContinueCost6);
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "pirateContinueCost7"), out pirateContinueCost7);
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "pirateContinueCost8"), out pirateContinueCost8);
		
		//Speed Up Task
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "timeToShowSpeedUpButton"), out timeToShowSpeedUpButton);
		
		// DateTime.TryParse here uses the current culture, and text that fails, such as an empty
		// string, sets the field to DateTime.MinValue. A string without a zone offset gives
		// DateTimeKind.Unspecified, while one with an offset is converted to local time.
		System.DateTime.TryParse(GameModel.instance.TryGettingResponseData(responseData, "promotionStartTime"), out promotionStartTime);
		System.DateTime.TryParse(GameModel.instance.TryGettingResponseData(responseData, "promotionEndTime"), out promotionEndTime);
		// These three bonus amounts and needToShowBattleRunAds are not set by the constructor, so
		// this block is their only source in this class.
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "promotionBonusCoins"), out promotionBonusCoins);
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "promotionBonusDiamonds"), out promotionBonusDiamonds);
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "promotionBonusHearts"), out promotionBonusHearts);
		bool.TryParse(GameModel.instance.TryGettingResponseData(responseData, "needToShowBattleRunAds"), out needToShowBattleRunAds);
		
		// Chooses which IAP values to refresh. While the first-time bonus is active, only
		// firstTimeBonusPercentage is read. Otherwise, only the four iapPromotion values are read.
		// The side not chosen keeps whatever it held from the save file or an earlier load.
		if(GameModel.instance.iAPHandler.isDoingFirstTimeBonus) {
			float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "firstTimeBonusPercentage"), out firstTimeBonusPercentage);
		} else {
			// The start time parses like promotionStartTime above. iapPromotionMaxCount needs a
			// whole number, while the duration in hours and the percentage accept fractions.
			System.DateTime.TryParse(GameModel.instance.TryGettingResponseData(responseData, "iapPromotionStartTime"), out iapPromotionStartTime);
			float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "iapPromotionDurationInHours"), out iapPromotionDurationInHours);
			float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "iapPromotionPercentage"), out iapPromotionPercentage);
			int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "iapPromotionMaxCount"), out iapPromotionMaxCount);
		}
		
		//Drop Items
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "maxDropItemTime"), out maxDropItemTime);
		// maxDropItemKillCount is the only int of these three drop values, and maxDropItemTime and
		// timeDecreasedByKill are floats.
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "timeDecreasedByKill"), out timeDecreasedByKill);
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "maxDropItemKillCount"), out maxDropItemKillCount);
		
		// Parsed as a float, so "30" and "30.5" are both kept. Unreadable text stores 0.
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "secondsToRewardFreeCoinTask"), out secondsToRewardFreeCoinTask);
		
		// The level thresholds are ints. Nothing here compares them with each other or with any
		// level count.
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "levelToStartShowingAds"), out levelToStartShowingAds);
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "levelToStartShowingGHAds"), out levelToStartShowingGHAds);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "bossDeathShowAdsPercentage"), out bossDeathShowAdsPercentage);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "bossDeathShowGHMessagePercentage"), out bossDeathShowGHMessagePercentage);
		
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "dailyCheckOutGameFreeCoinCount"), out dailyCheckOutGameFreeCoinCount);
		// The daily free counts for coins and diamonds are ints, parsed independently of each
		// other.
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "dailyCheckOutGameFreeDiamondCount"), out dailyCheckOutGameFreeDiamondCount);
		
		//Free diamond Task
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "freeDiamondTaskRewardAmount"), out freeDiamondTaskRewardAmount);
		
		// Each network flag is parsed independently of the others, so any combination of enabled
		// networks can result.
		bool.TryParse(GameModel.instance.TryGettingResponseData(responseData, "enableTapjoy"), out enableTapjoy);
		bool.TryParse(GameModel.instance.TryGettingResponseData(responseData, "enableKiip"), out enableKiip);
		bool.TryParse(GameModel.instance.TryGettingResponseData(responseData, "enablePlayHaven"), out enablePlayHaven);
		bool.TryParse(GameModel.instance.TryGettingResponseData(responseData, "enableChartboost"), out enableChartboost);
		bool.TryParse(GameModel.instance.TryGettingResponseData(responseData, "enableFlurry"), out enableFlurry);
		
		// The loader reads each percentage whether or not its network's enable flag parsed as
		// true.
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "bossDeathAdsTapjoyPercentage"), out bossDeathAdsTapjoyPercentage);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "bossDeathAdsKiipPercentage"), out bossDeathAdsKiipPercentage);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "bossDeathAdsPlayHavenPercentage"), out bossDeathAdsPlayHavenPercentage);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "bossDeathAdsChartboostPercentage"), out bossDeathAdsChartboostPercentage);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "bossDeathAdsFlurryPercentage"), out bossDeathAdsFlurryPercentage);
		
		// The free-coin shares follow the same five-network pattern, with no total enforced.
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "freeCoinsTapjoyPercentage"), out freeCoinsTapjoyPercentage);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "freeCoinsKiipPercentage"), out freeCoinsKiipPercentage);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "freeCoinsPlayHavenPercentage"), out freeCoinsPlayHavenPercentage);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "freeCoinsChartboostPercentage"), out freeCoinsChartboostPercentage);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "freeCoinsFlurryPercentage"), out freeCoinsFlurryPercentage);
		
		// The free-diamond shares are read the same way as the free-coin shares, one key per
		// network.
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "freeDiamondsTapjoyPercentage"), out freeDiamondsTapjoyPercentage);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "freeDiamondsKiipPercentage"), out freeDiamondsKiipPercentage);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "freeDiamondsPlayHavenPercentage"), out freeDiamondsPlayHavenPercentage);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "freeDiamondsChartboostPercentage"), out freeDiamondsChartboostPercentage);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "freeDiamondsFlurryPercentage"), out freeDiamondsFlurryPercentage);
		
		// The more-games shares complete the four placements, five floats each.
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "moreGamesTapjoyPercentage"), out moreGamesTapjoyPercentage);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "moreGamesKiipPercentage"), out moreGamesKiipPercentage);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "moreGamesPlayHavenPercentage"), out moreGamesPlayHavenPercentage);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "moreGamesChartboostPercentage"), out moreGamesChartboostPercentage);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "moreGamesFlurryPercentage"), out moreGamesFlurryPercentage);
		
		//IAP Veriables
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "coins1Amount"), out coins1Amount);
		// Pack sizes two to six follow coins1Amount, each from its own key and each 0 if its text
		// fails.
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "coins2Amount"), out coins2Amount);
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "coins3Amount"), out coins3Amount);
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "coins4Amount"), out coins4Amount);
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "coins5Amount"), out coins5Amount);
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "coins6Amount"), out coins6Amount);
		
		// The diamond pack sizes mirror the coin pack sizes, one int key per pack.
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "diamonds1Amount"), out diamonds1Amount);
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "diamonds2Amount"), out diamonds2Amount);
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "diamonds3Amount"), out diamonds3Amount);
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "diamonds4Amount"), out diamonds4Amount);
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "diamonds5Amount"), out diamonds5Amount);
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "diamonds6Amount"), out diamonds6Amount);
		
		// Only packs five and six have show flags, and each falls back to false on unreadable
		// text.
		bool.TryParse(GameModel.instance.TryGettingResponseData(responseData, "showCoinPack5"), out showCoinPack5);
		bool.TryParse(GameModel.instance.TryGettingResponseData(responseData, "showCoinPack6"), out showCoinPack6);
		bool.TryParse(GameModel.instance.TryGettingResponseData(responseData, "showDiamondPack5"), out showDiamondPack5);
		bool.TryParse(GameModel.instance.TryGettingResponseData(responseData, "showDiamondPack6"), out showDiamondPack6);
		
		
		// Coin pack prices are floats, read with the same culture rules as the other float fields.
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "defaultCoins1Cost"), out defaultCoins1Cost);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "defaultCoins2Cost"), out defaultCoins2Cost);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "defaultCoins3Cost"), out defaultCoins3Cost);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "defaultCoins4Cost"), out defaultCoins4Cost);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "defaultCoins5Cost"), out defaultCoins5Cost);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "defaultCoins6Cost"), out defaultCoins6Cost);
		
		// Diamond pack prices use the same float parsing as the coin prices above.
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "defaultDiamonds1Cost"), out defaultDiamonds1Cost);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "defaultDiamonds2Cost"), out defaultDiamonds2Cost);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "defaultDiamonds3Cost"), out defaultDiamonds3Cost);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "defaultDiamonds4Cost"), out defaultDiamonds4Cost);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "defaultDiamonds5Cost"), out defaultDiamonds5Cost);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "defaultDiamonds6Cost"), out defaultDiamonds6Cost);
		// autoSaveDuration and serverVarsCheckWait arrive here as floats. A failed parse stores 0
		// for them, as for any float in this method.
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "autoSaveDuration"), out autoSaveDuration);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "serverVarsCheckWait"), out serverVarsCheckWait);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "minutesToShowAnnouncement"), out minutesToShowAnnouncement);
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "hoursToNextFreePirateToken"), out hoursToNextFreePirateToken);
		// A bool from bool.TryParse, so text other than "true" or "false" stores false.
		bool.TryParse(GameModel.instance.TryGettingResponseData(responseData, "needInternetToCollectWeapon"), out needInternetToCollectWeapon);
		
		// This ratio is a float and accepts fractions such as "0.5". Unreadable text stores 0.
		float.TryParse(GameModel.instance.TryGettingResponseData(responseData, "speedUpCostDiamondRatio"), out speedUpCostDiamondRatio);
		
		// Both notification delays are whole hours, so a decimal value fails and stores 0.
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "hoursToShowNotification1"), out hoursToShowNotification1);
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "hoursToShowNotification2"), out hoursToShowNotification2);
		
		// This is the last key read. Once the method returns, each field it touched holds either
		// its parsed server value or its type's default.
		int.TryParse(GameModel.instance.TryGettingResponseData(responseData, "iAPStatsTrackCount"), out iAPStatsTrackCount);
	}
}
