using UnityEngine;

/// <summary>
/// Free rewards through the ad networks: the free coin (offer wall) and free diamond (video)
/// buttons of the store, the in-game free reward button after a kill, and the rate-the-game prompt.
/// A reward that waits for an ad is paid only when the ad network says it was completed. The daily
/// reward is the game's own: while the server's promotion runs it pays its bonus once a day.
/// </summary>
public class AdsHandler : MonoBehaviour
{
	/// <summary>
	/// Set once the offer wall was shown; the HUD then asks for the earned balance when the menu
	/// closes.
	/// </summary>
	public bool needToCheckTapjoy = false;
	/// <summary>
	/// Videos shown whose reward has not been checked yet.
	/// </summary>
	public int checkFlurryCount = 0;
	public int lastIGFRShownKillCount = 0;

	private float pendingVideoCoins = 0f;
	private float pendingVideoDiamonds = 0f;

	public bool isFlurryVideoFetched
	{
		get { return AdServices.IsVideoReady(); }
	}

	#region Daily reward

	/// <summary>
	/// Called when the server connects, so the clock is the server's.
	/// </summary>
	public void CheckDailyReward()
	{
		GameModel model = GameModel.instance;
		ServerVars sv = model.serverVars;
		PlayerInfo playerInfo = model.playerInfo;
		System.DateTime now = model.GetCurrentDateTime();
		if (now < sv.promotionStartTime || now > sv.promotionEndTime)
		{
			return;
		}
		if (playerInfo.lastDailyRewardTime.Date >= now.Date)
		{
			return;
		}
		if (sv.promotionBonusCoins <= 0 && sv.promotionBonusDiamonds <= 0 && sv.promotionBonusHearts <= 0)
		{
			return;
		}
		playerInfo.lastDailyRewardTime = now;
		if (sv.promotionBonusCoins > 0)
		{
			model.AddCoins(sv.promotionBonusCoins, IncomeType.None);
		}
		if (sv.promotionBonusDiamonds > 0)
		{
			model.AddDiamonds(sv.promotionBonusDiamonds, IncomeType.None);
		}
		if (sv.promotionBonusHearts > 0)
		{
			model.AddHearts(sv.promotionBonusHearts, IncomeType.None);
		}
		GHTool.PlaySound(Sound.soundGetItem);
		model.SaveGame();
	}

	#endregion

	#region Store free rewards

	public void FreeCoinButtonAction()
	{
		if (AdServices.ShowOfferWall())
		{
			needToCheckTapjoy = true;
		}
		else
		{
			print("GH: no free coin offer available");
		}
	}

	/// <summary>
	/// A completed video pays freeDiamondTaskRewardAmount diamonds.
	/// </summary>
	public void FreeDiamondButtonAction()
	{
		float reward = GameModel.instance.serverVars.freeDiamondTaskRewardAmount;
		if (AdServices.ShowVideo("FreeDiamond", delegate { pendingVideoDiamonds += reward; }))
		{
			checkFlurryCount++;
		}
		else
		{
			print("GH: no free diamond video available");
		}
	}

	/// <summary>
	/// Pays what the completed videos have earned.
	/// </summary>
	public void CheckFlurryRewards()
	{
		GameModel model = GameModel.instance;
		if (pendingVideoCoins > 0f)
		{
			model.AddCoins(pendingVideoCoins, IncomeType.None);
			pendingVideoCoins = 0f;
		}
		if (pendingVideoDiamonds > 0f)
		{
			model.AddDiamonds(pendingVideoDiamonds, IncomeType.None);
			pendingVideoDiamonds = 0f;
		}
		checkFlurryCount = 0;
	}

	public void UpdateTapjoyUserBalance()
	{
		needToCheckTapjoy = false;
		int earned = AdServices.TakeOfferWallCurrency();
		if (earned > 0)
		{
			GameModel.instance.AddCoins(earned, IncomeType.None);
		}
	}

	public void TapjoyDoneActionKillBoss()
	{
		AdServices.ReportAction("KillBoss");
	}

	#endregion

	#region In-game free reward

	/// <summary>
	/// The button is offered from levelToStartShowingAds on, at most once for the same kill.
	/// </summary>
	public bool IfCanDoInGameFreeReward()
	{
		GameModel model = GameModel.instance;
		return model.playerInfo.level >= model.serverVars.levelToStartShowingAds
			&& model.sessionKillCount > lastIGFRShownKillCount;
	}

	/// <summary>
	/// The reward, defaultInGameFreeRewardAmount coins, is paid when the video completes.
	/// </summary>
	public void DoInGameFreeReward()
	{
		float reward = GameModel.instance.serverVars.defaultInGameFreeRewardAmount;
		if (AdServices.ShowVideo("InGameFreeReward", delegate { pendingVideoCoins += reward; }))
		{
			checkFlurryCount++;
		}
		else
		{
			print("GH: no in-game free reward video available");
		}
	}

	#endregion

	public void PromptRateGamePanel()
	{
		AdServices.ShowRatePrompt(delegate { GameModel.instance.serverHandler.UpdatePlayerLastRatedVersion(); });
	}
}
