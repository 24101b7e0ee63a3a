using UnityEngine;
using System.Collections;

/// <summary>
/// In-app purchases of the coin and diamond packs through the app store's billing service. A pack
/// is credited only when the store answers paid. It also runs the two store promotions: the
/// first-time bonus for a player who has never bought, and the server's timed IAP promotion; while
/// either is on, every pack pays its bonus percentage on top.
/// </summary>
public class IAPHandler : MonoBehaviour
{
	public delegate void IAPPromotionStateChangeDelegate(bool iIsOn);
	public static IAPPromotionStateChangeDelegate iAPPromotionStateChangeDelegate;

	public bool isDoingFirstTimeBonus { get; private set; }
	public bool isDoingIAPPromotion { get; private set; }

	private bool isPurchasing = false;
	private int iapPromotionPurchaseCount = 0;
	private System.DateTime iapPromotionEndTime;

	#region Purchase

	/// <summary>
	/// One purchase at a time; a tap while the store is answering is ignored. iNote tells where the
	/// purchase came from and goes to the stats with iIAPConvertType.
	/// </summary>
	public void PurchaseIAP(IAPItem iIAPItem, IAPConvertType iIAPConvertType, string iNote)
	{
		if (isPurchasing)
		{
			return;
		}
		isPurchasing = true;
		print("GH: purchasing " + iIAPItem);
		AppStoreBilling.Purchase(GetProductID(iIAPItem), delegate(string iProductID, bool iIsPaid)
		{
			PurchaseAnsweredHandler(iIAPItem, iIAPConvertType, iNote, iIsPaid);
		});
	}

	private void PurchaseAnsweredHandler(IAPItem iIAPItem, IAPConvertType iIAPConvertType, string iNote, bool iIsPaid)
	{
		isPurchasing = false;
		GameModel model = GameModel.instance;
		if (!iIsPaid)
		{
			print("GH: purchase of " + iIAPItem + " not paid");
			// A failed purchase is logged but not counted as a conversion.
			model.statsHandler.LogIAPConvert(IAPConvertType.itunesFail, iIAPItem.ToString());
			return;
		}

		float amount = GetPackAmount(iIAPItem) + GetBonusAmount(iIAPItem);
		if (IsCoinPack(iIAPItem))
		{
			model.AddCoins(amount, IncomeType.IAP);
		}
		else
		{
			model.AddDiamonds(amount, IncomeType.IAP);
		}
		GHTool.PlaySound(Sound.soundPurchase);
		RecordPurchase(iIAPItem);
		model.statsHandler.LogIAPConvert(iIAPConvertType, iNote);

		// The first-time bonus ends with the first purchase; the timed promotion after its
		// maximum count.
		if (isDoingFirstTimeBonus)
		{
			isDoingFirstTimeBonus = false;
			SendPromotionStateChange(false);
		}
		else if (isDoingIAPPromotion)
		{
			iapPromotionPurchaseCount++;
			if (iapPromotionPurchaseCount >= model.serverVars.iapPromotionMaxCount)
			{
				StopIAPPromotion();
			}
		}
		model.SaveGame();
	}

	/// <summary>
	/// The first three purchases are kept with the play time (minutes) and level they came at.
	/// </summary>
	private void RecordPurchase(IAPItem iIAPItem)
	{
		PlayerInfo playerInfo = GameModel.instance.playerInfo;
		int index = playerInfo.totalIAPBought;
		if (index < playerInfo.purchasedIAPType.Length)
		{
			playerInfo.purchasedIAPType[index] = iIAPItem.ToString();
			playerInfo.purchasedIAPPlayTime[index] = (float)playerInfo.UpdateAndGetTotalGameTime().TotalMinutes;
			playerInfo.purchasedIAPLevel[index] = playerInfo.level;
		}
		playerInfo.totalIAPBought++;
		playerInfo.totalIAPSpending += GetPackCost(iIAPItem);
		playerInfo.totalIAPSpendingInUSD += GetPackCost(iIAPItem);
	}

	private string GetProductID(IAPItem iIAPItem)
	{
		return iIAPItem.ToString().ToLower();
	}

	#endregion

	#region Packs

	public bool IsCoinPack(IAPItem iIAPItem)
	{
		return iIAPItem <= IAPItem.Coins6;
	}

	public int GetPackAmount(IAPItem iIAPItem)
	{
		ServerVars sv = GameModel.instance.serverVars;
		switch (iIAPItem)
		{
		case IAPItem.Coins1: return sv.coins1Amount;
		case IAPItem.Coins2: return sv.coins2Amount;
		case IAPItem.Coins3: return sv.coins3Amount;
		case IAPItem.Coins4: return sv.coins4Amount;
		case IAPItem.Coins5: return sv.coins5Amount;
		case IAPItem.Coins6: return sv.coins6Amount;
		case IAPItem.Diamonds1: return sv.diamonds1Amount;
		case IAPItem.Diamonds2: return sv.diamonds2Amount;
		case IAPItem.Diamonds3: return sv.diamonds3Amount;
		case IAPItem.Diamonds4: return sv.diamonds4Amount;
		case IAPItem.Diamonds5: return sv.diamonds5Amount;
		case IAPItem.Diamonds6: return sv.diamonds6Amount;
		}
		return 0;
	}

	/// <summary>
	/// The price in US dollars, as the server sets it.
	/// </summary>
	public float GetPackCost(IAPItem iIAPItem)
	{
		ServerVars sv = GameModel.instance.serverVars;
		switch (iIAPItem)
		{
		case IAPItem.Coins1: return sv.defaultCoins1Cost;
		case IAPItem.Coins2: return sv.defaultCoins2Cost;
		case IAPItem.Coins3: return sv.defaultCoins3Cost;
		case IAPItem.Coins4: return sv.defaultCoins4Cost;
		case IAPItem.Coins5: return sv.defaultCoins5Cost;
		case IAPItem.Coins6: return sv.defaultCoins6Cost;
		case IAPItem.Diamonds1: return sv.defaultDiamonds1Cost;
		case IAPItem.Diamonds2: return sv.defaultDiamonds2Cost;
		case IAPItem.Diamonds3: return sv.defaultDiamonds3Cost;
		case IAPItem.Diamonds4: return sv.defaultDiamonds4Cost;
		case IAPItem.Diamonds5: return sv.defaultDiamonds5Cost;
		case IAPItem.Diamonds6: return sv.defaultDiamonds6Cost;
		}
		return 0f;
	}

	/// <summary>
	/// The extra amount a pack pays while a promotion is on; the percentage is a fraction (0.5 is
	/// half as much again).
	/// </summary>
	public int GetBonusAmount(IAPItem iIAPItem)
	{
		return (int)(GetPackAmount(iIAPItem) * GetBonusPercentage());
	}

	public float GetBonusPercentage()
	{
		ServerVars sv = GameModel.instance.serverVars;
		if (isDoingFirstTimeBonus)
		{
			return sv.firstTimeBonusPercentage;
		}
		if (isDoingIAPPromotion)
		{
			return sv.iapPromotionPercentage;
		}
		return 0f;
	}

	#endregion

	#region Promotions

	/// <summary>
	/// Opening the store from LEVEL_TO_SHOW_FIRST_TIME_PURCHASE starts the first-time bonus for a
	/// player who has never bought anything, unless the timed promotion is already on. The server
	/// vars, which read its percentage while it is on, are asked for then; it shows once they answer.
	/// </summary>
	public void StartFirstTimeIAPPromotion()
	{
		GameModel model = GameModel.instance;
		if (isDoingFirstTimeBonus || isDoingIAPPromotion)
		{
			return;
		}
		if (model.playerInfo.totalIAPBought == 0 && model.playerInfo.level >= GHConst.LEVEL_TO_SHOW_FIRST_TIME_PURCHASE)
		{
			isDoingFirstTimeBonus = true;
			model.serverHandler.LoadServerVarsFromServer();
		}
	}

	/// <summary>
	/// After the server vars load (or fail to): a first-time bonus shows with the percentage they
	/// gave; else the timed promotion runs from iapPromotionStartTime for
	/// iapPromotionDurationInHours, for at most iapPromotionMaxCount purchases.
	/// </summary>
	public void CheckAndStartRunningIAPPromotionTimer()
	{
		GameModel model = GameModel.instance;
		ServerVars sv = model.serverVars;
		if (isDoingFirstTimeBonus)
		{
			SendPromotionStateChange(true);
		}
		if (isDoingFirstTimeBonus || isDoingIAPPromotion)
		{
			return;
		}
		if (sv.iapPromotionDurationInHours <= 0f || sv.iapPromotionPercentage <= 0f || iapPromotionPurchaseCount >= sv.iapPromotionMaxCount)
		{
			return;
		}
		System.DateTime now = model.GetCurrentDateTime();
		System.DateTime endTime = sv.iapPromotionStartTime.AddHours(sv.iapPromotionDurationInHours);
		if (now >= sv.iapPromotionStartTime && now < endTime)
		{
			iapPromotionEndTime = endTime;
			isDoingIAPPromotion = true;
			SendPromotionStateChange(true);
			StopCoroutine("RunIAPPromotionTimer");
			StartCoroutine("RunIAPPromotionTimer");
		}
	}

	private IEnumerator RunIAPPromotionTimer()
	{
		while (isDoingIAPPromotion && GetPromotionTimeLeft() > System.TimeSpan.Zero)
		{
			yield return new WaitForSeconds(1f);
		}
		if (isDoingIAPPromotion)
		{
			StopIAPPromotion();
		}
	}

	private void StopIAPPromotion()
	{
		isDoingIAPPromotion = false;
		StopCoroutine("RunIAPPromotionTimer");
		SendPromotionStateChange(false);
	}

	/// <summary>
	/// Time left of the timed promotion; the first-time bonus has no end time and gives zero.
	/// </summary>
	public System.TimeSpan GetPromotionTimeLeft()
	{
		if (!isDoingIAPPromotion)
		{
			return System.TimeSpan.Zero;
		}
		return iapPromotionEndTime - GameModel.instance.GetCurrentDateTime();
	}

	private void SendPromotionStateChange(bool iIsOn)
	{
		if (iAPPromotionStateChangeDelegate != null)
		{
			iAPPromotionStateChangeDelegate(iIsOn);
		}
	}

	#endregion
}
