using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class StatsHandler : MonoBehaviour {
#if Flurry_Enabled
	private string 	FLURRY_PARAM_CURRENT_LEVEL 	= "FLURRY_PARAM_CURRENT_LEVEL";
	private string 	FLURRY_PARAM_WEAPONS_BOUGHT = "FLURRY_PARAM_WEAPONS_BOUGHT";
	private string 	FLURRY_PARAM_STAGES_UNLOCKED = "FLURRY_PARAM_STAGES_UNLOCKED";
	private string 	FLURRY_PARAM_KILLS = "FLURRY_PARAM_KILLS";
	
	private string 	FLURRY_EVENT_WEAPON_USE_PREFIX = "WEAPON_USE_";
	private string 	FLURRY_EVENT_LEVEL_UP_PREFIX = "FLURRY_EVENT_LEVEL_UP_";
	private string 	FLURRY_EVENT_UNLOCK_STAGE_PREFIX = "FLURRY_EVENT_UNLOCK_STAGE";
	private string 	FLURRY_EVENT_COMPLETE_OBJECTIVE_PREFIX = "FLURRY_EVENT_COMPLETE_OBJECTIVE";
	private string	FLURRY_EVENT_PLAY_TIME_PREFIX = "FLURRY_EVENT_PlAY_TIME";
	private string	FLURRY_EVENT_KILL_COUNT_PREFIX = "FLURRY_EVENT_KILL_COUNT";
#endif
	public void InitScript(SaveFile iSaveFile)
	{
		chestGameTemplateDiamondSpent	= iSaveFile.chestGameTemplateDiamondSpent;
		chestGameTemplatePlayCount		= iSaveFile.chestGameTemplatePlayCount;
		diamondsSpentTotal				= iSaveFile.diamondsSpentTotal;
		diamondsSpentWeaponPartsCommon	= iSaveFile.diamondsSpentWeaponPartsCommon;
		diamondsSpentWeaponPartsUnique	= iSaveFile.diamondsSpentWeaponPartsUnique;
		diamondsSpentWeaponAssembleSpeedUp	= iSaveFile.diamondsSpentWeaponAssembleSpeedUp;
		diamondsSpentStageBuy			= iSaveFile.diamondsSpentStageBuy;
		diamondsSpentStageSpeedUp		= iSaveFile.diamondsSpentStageSpeedUp;
		diamondsSpentRevive				= iSaveFile.diamondsSpentRevive;
		diamondsSpentChestGamePlay		= iSaveFile.diamondsSpentChestGamePlay;
		diamondsSpentBossBuy			= iSaveFile.diamondsSpentBossBuy;
		diamondsSpentChestGameContinue	= iSaveFile.diamondsSpentChestGameContinue;
		totalIAPConvert					= iSaveFile.totalIAPConvert;
		iapConvertTypeAndNote			= iSaveFile.iapConvertTypeAndNote;
		totalCoinsEarnt					= iSaveFile.totalCoinsEarnt;
		totalDiamondsEarnt				= iSaveFile.totalDiamondsEarnt;
		totalHeartsEarnt				= iSaveFile.totalHeartsEarnt;
		coinsEarntType					= iSaveFile.coinsEarntType;
		diamondsEarntType				= iSaveFile.diamondsEarntType;
		heartsEarntType					= iSaveFile.heartsEarntType;
		lastLoggedPlayTimeMinute		= iSaveFile.lastLoggedPlayTimeMinute;
	}
	
	void Start()
	{
#if Flurry_Enabled
		FlurryAndroid.onStartSession(GetFlurryKey(),true,false,false);
#endif
	}

	void OnApplicationQuit()
	{
	}

	void OnApplicationPause(bool pause)
	{
		if(pause)
		{
		}
	}


	public static int 	MAX_IAP_TRACK_COUNT = 10;
	public static int	IAP_CONVERT_TYPE_COUNT = Enum.GetNames(typeof(IAPConvertType)).Length;	
	public static int	INCOME_TYPE_COUNT = Enum.GetNames(typeof(IncomeType)).Length;	
	// chest game
	public int[] 	chestGameTemplatePlayCount		{ get; private set; }
	public int[]	chestGameTemplateDiamondSpent	 { get; private set; }
	public float	diamondsSpentTotal					{ get; private set; }
	public float	diamondsSpentWeaponPartsCommon		{ get; private set; }
	public float	diamondsSpentWeaponPartsUnique		{ get; private set; }
	public float	diamondsSpentWeaponAssembleSpeedUp	{ get; private set; }
	public float	diamondsSpentStageBuy				{ get; private set; }
	public float	diamondsSpentStageSpeedUp			{ get; private set; }
	public float	diamondsSpentRevive					{ get; private set; }
	public float	diamondsSpentChestGamePlay			{ get; private set; }
	public float	diamondsSpentBossBuy				{ get; private set; }
	public float[]	diamondsSpentChestGameContinue		{ get; private set; }
	
	// IAP convert
	public int		totalIAPConvert			{ get; private set; }
	public string[]	iapConvertTypeAndNote	{ get; private set; }

	// income
	public float 	totalCoinsEarnt			{ get; private set; }
	public float 	totalDiamondsEarnt		{ get; private set; }
	public float 	totalHeartsEarnt		{ get; private set; }
	public float[]	coinsEarntType			{ get; private set; }
	public float[]	diamondsEarntType		{ get; private set; }
	public float[]	heartsEarntType			{ get; private set; }
	// chest game
	public void IncrementChestGameTemplatePlay(int iTemplate)
	{
		chestGameTemplatePlayCount[iTemplate]++;
	}
	public void IncrementChestGameTemplateDiamondSpending(int iTemplate, int iDiamonds)
	{
		chestGameTemplateDiamondSpent[iTemplate]+=iDiamonds;
	}
	
	// diamond spending
	public void IncrementDiamondSpentTotal(float iCount)
	{
		diamondsSpentTotal += iCount;
	}
	public void IncrementDiamondSpentWeaopnPartsCommon(float iCount)
	{
		diamondsSpentWeaponPartsCommon += iCount;
	}
	public void IncrementDiamondSpentWeaponPartsUnique(float iCount)
	{
		diamondsSpentWeaponPartsUnique += iCount;
	}
	public void IncrementDiamondSpentAssembleSpeedUp(float iCount)
	{
		diamondsSpentWeaponAssembleSpeedUp += iCount;
	}
	public void IncrementDiamondSpentStageBuy(float iCount)
	{
		diamondsSpentStageBuy += iCount;
	}
	public void IncrementDiamondSpentStageSpeedUp(float iCount)
	{
		diamondsSpentStageSpeedUp += iCount;
	}
	public void IncrementDiamondSpentRevive(float iCount)
	{
		diamondsSpentRevive += iCount;
	}
	public void IncrementDiamondSpentChestGamePlay(float iCount)
	{
		diamondsSpentChestGamePlay += iCount;
	}
	public void IncrementDiamondSpentBossBuy(float iCount)
	{
		diamondsSpentBossBuy += iCount;
	}
	public void IncrementDiamondSpentChestGameContinue(float iCount, int iContinueIndex)
	{
		if(iContinueIndex < diamondsSpentChestGameContinue.Length)
		{
			diamondsSpentChestGameContinue[iContinueIndex] += iCount;
		}
	}

	// IAP convert
	public void LogIAPConvert(IAPConvertType iIAPConvertType, string iConvertNote)
	{
		if(totalIAPConvert < iapConvertTypeAndNote.Length)
		{
			if(iConvertNote != null && iConvertNote != String.Empty)
			{
				iapConvertTypeAndNote[totalIAPConvert] = iIAPConvertType.ToString()+"_"+iConvertNote;
			}
			else
			{
				iapConvertTypeAndNote[totalIAPConvert] = iIAPConvertType.ToString();				
			}
		}
		if(iIAPConvertType != IAPConvertType.itunesFail)
		{
			totalIAPConvert++;
		}
		
		StopCoroutine("UpdatePlayerInfoSoon");
		StartCoroutine("UpdatePlayerInfoSoon");
	}
	IEnumerator UpdatePlayerInfoSoon()
	{
		yield return new WaitForSeconds(2);
		GameModel.instance.serverHandler.UpdatePlayerInfo();
	}
	
	// income
	public void IncrementCoinsEarnt(IncomeType iIncomeType, float iAmount)
	{
		if(iIncomeType != IncomeType.None)
		{
			totalCoinsEarnt += iAmount;
		}
		coinsEarntType[(int)iIncomeType] += iAmount;
	}
	public void IncrementDiamondsEarnt(IncomeType iIncomeType, float iAmount)
	{
		if(iIncomeType != IncomeType.None)
		{
			totalDiamondsEarnt += iAmount;
		}
		diamondsEarntType[(int)iIncomeType] += iAmount;
	}
	public void IncrementHeartsEarnt(IncomeType iIncomeType, float iAmount)
	{
		if(iIncomeType != IncomeType.None)
		{
			totalHeartsEarnt += iAmount;
		}
		heartsEarntType[(int)iIncomeType] += iAmount;
	}
	
#if Flurry_Enabled

	public string GetFlurryKey()
	{
		string apiKey = string.Empty;
		if(GameModel.IsIPhone())
		{
			if(GameModel.IsRatedR())
			{
				apiKey = "YOUR_FLURRY_API_KEY_IOS_RATED_R";     
			}
			else
			{
				apiKey = "YOUR_FLURRY_API_KEY_IOS";
			}
		}
		else if(GameModel.IsAndroid())
		{
			if(GameModel.isAmazonAppStore)
			{
				if(GameModel.IsRatedR())
				{
					apiKey = "YOUR_FLURRY_API_KEY_AMAZON_RATED_R";
				}
				else
				{
					apiKey = "YOUR_FLURRY_API_KEY_AMAZON"; 		// Amazon
				}
			}
			else
			{
				if(GameModel.IsRatedR())
				{
					apiKey = "YOUR_FLURRY_API_KEY_ANDROID_RATED_R";     
				}
				else
				{
					apiKey = "YOUR_FLURRY_API_KEY_ANDROID"; 		// Android
				}
			}
		}
		return apiKey;
	}
	
	void LogFlurryEvent(string iEvent, bool iIsTimed)
	{
		PlayerInfo playerInfo = GameModel.instance.playerInfo;
		Dictionary<string,string> articleParams = new Dictionary<string, string>();
		
		articleParams.Add(FLURRY_PARAM_CURRENT_LEVEL,playerInfo.level.ToString());
		articleParams.Add(FLURRY_PARAM_WEAPONS_BOUGHT,playerInfo.totalWeaponsBought.ToString());
		articleParams.Add(FLURRY_PARAM_STAGES_UNLOCKED,playerInfo.stagesUnlocked.ToString());
		articleParams.Add(FLURRY_PARAM_KILLS,playerInfo.totalKillCount.ToString());
		
		FlurryAndroid.logEvent(iEvent,articleParams,iIsTimed);
	}
#endif
	// level up
	public void LogFlurryLevelUp(int iLevel)
	{
#if Flurry_Enabled
		FlurryAndroid.endTimedEvent(FLURRY_EVENT_LEVEL_UP_PREFIX+(iLevel-1));
		LogFlurryEvent(FLURRY_EVENT_LEVEL_UP_PREFIX+iLevel, true);
#endif
	}
	
	// stage unlock
	public void LogFlurryUnlockStage(StageID iStageID)
	{
#if Flurry_Enabled
		LogFlurryEvent(FLURRY_EVENT_UNLOCK_STAGE_PREFIX+iStageID, false);
#endif
	}

	// objective complete
	public void LogFlurryCompleteObjective(ObjectiveID iObjectiveID)
	{
#if Flurry_Enabled
		LogFlurryEvent(FLURRY_EVENT_COMPLETE_OBJECTIVE_PREFIX+iObjectiveID, false);
#endif
	}
	
	public int lastLoggedPlayTimeMinute;
	public void LogFlurryPlayTime(int iMinutes)
	{
		if(iMinutes <= 180)
		{
			if(iMinutes == 3 || 
			   iMinutes == 5 ||
				iMinutes == 10 ||
				iMinutes == 15 ||
				iMinutes == 30 ||
				iMinutes == 45 ||
				iMinutes == 60 ||
				iMinutes == 90 ||
				iMinutes == 120 ||
				iMinutes == 180)
			{
#if Flurry_Enabled
				if(iMinutes > lastLoggedPlayTimeMinute)
				{
					lastLoggedPlayTimeMinute = iMinutes;
					LogFlurryEvent(FLURRY_EVENT_PLAY_TIME_PREFIX+iMinutes, false);
				}
#endif
			}
		}
	}
	
	// Kill count
	public void LogFlurryKillCount(int iCount)
	{
		
		if(iCount == 1 ||
			iCount == 2 ||
			iCount == 3 ||
			iCount == 4 ||
			iCount == 5 ||
			iCount == 6 ||
			iCount == 8 ||
			iCount == 10 ||
			iCount == 15 ||
			iCount == 30 ||
			iCount == 45 ||
			iCount == 60 ||
			iCount == 80 ||
			iCount == 100 ||
			iCount == 150 ||
			iCount == 250 ||
			iCount == 500 ||
			iCount == 750 ||
			iCount == 1000 ||
			iCount == 5000)
		{
#if Flurry_Enabled
			LogFlurryEvent(FLURRY_EVENT_KILL_COUNT_PREFIX+iCount, false);
#endif
		}
	}
	
	// weapons
	public void LogFlurryWeaponSelected(WeaponID iWeaponID)
	{
#if Flurry_Enabled
		LogFlurryEvent(FLURRY_EVENT_WEAPON_USE_PREFIX+iWeaponID.ToString(), true);
#endif
	}
	
	public void LogFlurryWeaponDeselected(WeaponID iWeaponID)
	{
#if Flurry_Enabled
		FlurryAndroid.endTimedEvent(FLURRY_EVENT_WEAPON_USE_PREFIX+iWeaponID.ToString());
#endif
	}
}
