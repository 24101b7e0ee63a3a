/*
 * Holds one stage's catalogue data and progress state, with public getters and private setters,
 * and moves that state through its unlock rules. MakeStageAvailable takes a stage from Unavailable
 * to Locked, and building with coins takes it from Locked to Constructing. It becomes Unlocked by
 * diamonds (from Locked or Unavailable), by a speed-up during construction, or when
 * UnlockAfterConstruction finds the build time has passed. Every unlock logs a stat, bumps the
 * player's unlock count and saves the game. Calls from any other state only log a warning.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StageInfo {
	public StageInfo(StageID iStageID, StageState iStageState, float iCostCoins, float iCostDiamonds, float iCostSpeedUp, List<WeaponID> iReqWeapons, int iReqLevel, StageID iReqStage, WeaponPartID[] iFindableWeaponParts, DateTime iConstructionStartTime, TimeSpan iConstructionDuration, string[] iTitle, int[] iStageSavedVars) {
		stageID = iStageID;
		stageState = iStageState;
		costCoins = iCostCoins;
		costDiamonds = iCostDiamonds;
		costSpeedUp = iCostSpeedUp;
		reqWeapons = iReqWeapons;
		reqLevel = iReqLevel;
		reqStage = iReqStage;
		findableWeaponParts = iFindableWeaponParts;
		constructionStartTime = iConstructionStartTime;
		constructionDuration = iConstructionDuration;
		title = iTitle;
		// description is not taken from the constructor; it is a new array with one null entry per
		// language.
		description = new string[GHConst.LANGUAGE_COUNT];
		stageSavedVars = iStageSavedVars;
	}
	
	#region fields
	public StageID stageID {
		get;
		private set;
	}
	
	public StageState stageState {
		get;
		private set;
	}
	
	public float costCoins {
		get;
		private set;
	}
	
	public float costDiamonds {
		get;
		private set;
	}	
	
	public float costSpeedUp {
		get;
		private set;
	}
	
	public List<WeaponID> reqWeapons {
		get;
		private set;
	}
	
	public int reqLevel {
		get;
		private set;
	}
	
	public StageID reqStage {
		get;
		private set;
	}
	
	public WeaponPartID[] findableWeaponParts {
		get;
		private set;
	}
	
	public DateTime constructionStartTime {
		get;
		private set;
	}	
	
	public TimeSpan constructionDuration {
		get;
		private set;
	}	

	public string[] title {
		get;
		private set;
	}
	
	public string[] description {
		get;
		private set;
	}
	
	public int[] stageSavedVars {
		get;
		private set;
	}
	


	#endregion
	public void MakeStageAvailable() {
		if (stageState == StageState.Unavailable) {
			stageState = StageState.Locked;
		}
		else {
			Debug.LogWarning("Stage:" + stageID + " is not unavailable");
		}
	}	
	
	public void ConstructStageWithCoins() {
		if (stageState == StageState.Locked) {
			stageState = StageState.Constructing;
			// No cost is charged here. This only records the start time, registers the stage as
			// constructing and preloads it.
			constructionStartTime = GameModel.instance.GetCurrentDateTime();
			GameModel.instance.addToConstructingStages(this);
			PlayScene.instance.PreLoadStage(stageID);
		}
		else {
			Debug.LogWarning("Stage:" + stageID + " cannot be purchased with coins");
		}
	}
	
	public void UnlockStageWithDiamonds() {
		if (stageState == StageState.Locked || stageState == StageState.Unavailable) {
			UnlockStage();
			PlayScene.instance.PreLoadStage(stageID);
		}
		else {
			Debug.LogWarning("Stage:" + stageID + " cannot be purchased with diamonds");
		}
	}
	
	public void UnlockStageWithSpeedUp() {
			if (stageState == StageState.Constructing) {
			UnlockStage();
		}
		else {
			Debug.LogWarning("Stage:" + stageID + " cannot be purchased with diamonds");
		}
	}	
	
	// used to check when the player load the game
	public void UnlockAfterConstruction() {
		if (stageState == StageState.Constructing) {
			// percent is elapsed time over duration. A start 30 minutes ago with a 1-hour duration
			// gives 0.5 and the stage stays constructing, while 90 minutes gives 1.5 and unlocks
			// it.
			double percent = (GameModel.instance.GetCurrentDateTime() - constructionStartTime).TotalSeconds / constructionDuration.TotalSeconds;
			if (percent >= 1) {
				UnlockStage();
				return;
			}
		}
		// Reached both when the stage is not constructing and when construction is still under
		// way.
		Debug.LogWarning("Stage:" + stageID + " cannot be purchased with diamonds");
	}
	
	private void UnlockStage() {
		stageState = StageState.Unlocked;
		GHTool.Log("Unlock stage:" + stageID + ". Also notify whoever needs to display the animation");
		
		// log
		GameModel.instance.statsHandler.LogFlurryUnlockStage(stageID);
		GameModel.instance.playerInfo.IncrementStageUnlockCount();
		GameModel.instance.SaveGame();
	}
	
	public string GetStageName() {
		// title needs an entry for every language index.
		return title[(int)GameModel.language];
	}		
	
	public string GetStageDescription() {
		return string.Empty;
	}	
}
