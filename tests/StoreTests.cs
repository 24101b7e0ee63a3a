/*
 * Checks IAPHandler's crediting rules by switching AppStoreBilling between paid and unpaid answers
 * around single purchases. An unpaid answer must leave balances and every purchase counter
 * unchanged. A paid one credits the pack once and records the item, the spending, and the
 * conversion type and note.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The store's rules through IAPHandler as the start joins it: the app-store stand-in answers
/// unpaid, so nothing is credited, unless the test itself makes it answer paid.
/// </summary>
public class StoreTests : GameTestBase
{
	/// <summary>
	/// Resets the answer to unpaid, so a test that fails while it is paid cannot make later tests'
	/// purchases succeed.
	/// </summary>
	public override void Dispose()
	{
		AppStoreBilling.SetAnswerPaidForTest(false);
		base.Dispose();
	}

	[Fact]
	public void AnUnpaidPurchaseCreditsNothing()
	{
		float coins = model.playerInfo.coins;
		float diamonds = model.playerInfo.diamonds;

		model.iAPHandler.PurchaseIAP(IAPItem.Coins1, IAPConvertType.Bank, string.Empty);
		EngineHost.RunFor(0.5f);
		model.iAPHandler.PurchaseIAP(IAPItem.Diamonds6, IAPConvertType.Bank, string.Empty);
		EngineHost.RunFor(0.5f);

		Assert.Equal(coins, model.playerInfo.coins);
		Assert.Equal(diamonds, model.playerInfo.diamonds);
		Assert.Equal(0, model.playerInfo.totalIAPBought);
		Assert.Equal(string.Empty, model.playerInfo.purchasedIAPType[0]);
		Assert.Equal(0, model.statsHandler.totalIAPConvert);
	}

	[Fact]
	public void APurchaseTheStoreAnswersPaidCreditsThePackOnce()
	{
		float coins = model.playerInfo.coins;
		float diamonds = model.playerInfo.diamonds;
		int pack = model.serverVars.coins1Amount;
		Assert.True(pack > 0);
		Assert.Equal(0f, model.iAPHandler.GetBonusPercentage());

		// The paid answer is switched off right after the call and before any engine time, so only
		// this one purchase is answered paid.
		AppStoreBilling.SetAnswerPaidForTest(true);
		model.iAPHandler.PurchaseIAP(IAPItem.Coins1, IAPConvertType.WeaopnBuy, "Dart");
		AppStoreBilling.SetAnswerPaidForTest(false);
		EngineHost.RunFor(1f);

		Assert.Equal(coins + pack, model.playerInfo.coins);
		Assert.Equal(diamonds, model.playerInfo.diamonds);
		Assert.Equal(1, model.playerInfo.totalIAPBought);
		Assert.Equal("Coins1", model.playerInfo.purchasedIAPType[0]);
		Assert.Equal(model.serverVars.defaultCoins1Cost, model.playerInfo.totalIAPSpendingInUSD);
		Assert.Equal(1, model.statsHandler.totalIAPConvert);
		// The conversion is recorded as type and note joined by an underscore.
		Assert.Equal("WeaopnBuy_Dart", model.statsHandler.iapConvertTypeAndNote[0]);

		// The next purchase is answered unpaid again and credits nothing more.
		model.iAPHandler.PurchaseIAP(IAPItem.Coins1, IAPConvertType.Bank, string.Empty);
		EngineHost.RunFor(1f);

		Assert.Equal(coins + pack, model.playerInfo.coins);
		Assert.Equal(1, model.playerInfo.totalIAPBought);
		Assert.Equal(1, model.statsHandler.totalIAPConvert);
	}

	[Fact]
	public void FromItsLevelOpeningTheStoreShowsTheFirstTimeBonusThatAPaidPurchasePays()
	{
		RestartWithServerAt(GameServerStandIn.Start(0));
		// One level short of the bonus level, the store shows only the plain pack amount. At the
		// level, leaving and reopening the store tab starts the bonus and shows its percentage,
		// e.g. 0.25 as +25%.
		ReachLevel(GHConst.LEVEL_TO_SHOW_FIRST_TIME_PURCHASE - 1);
		Tap("OpenMenuButton");
		Tap("StoreTab");
		Assert.False(model.iAPHandler.isDoingFirstTimeBonus);
		int pack = model.serverVars.coins1Amount;
		Assert.Contains("AmountLabel " + pack, GameStart.ScreenTexts());

		ReachLevel(GHConst.LEVEL_TO_SHOW_FIRST_TIME_PURCHASE);
		Tap("WeaponTab");
		Tap("StoreTab");

		Assert.True(model.iAPHandler.isDoingFirstTimeBonus);
		Assert.NotNull(Find<IAPPromotionPanelScript>());
		float bonus = model.serverVars.firstTimeBonusPercentage;
		Assert.True(bonus > 0f);
		Assert.Contains("DescriptionText +" + Mathf.RoundToInt(bonus * 100f) + "%", GameStart.ScreenTexts());

		float coins = player.coins;
		AppStoreBilling.SetAnswerPaidForTest(true);
		Tap("Coins1Item");
		AppStoreBilling.SetAnswerPaidForTest(false);
		EngineHost.RunFor(1f);

		// The bonus is truncated to an int: a pack of 1000 with bonus 0.25 pays 1000 + 250, and
		// the bonus then ends.
		Assert.Equal(coins + pack + (int)(pack * bonus), player.coins);
		Assert.False(model.iAPHandler.isDoingFirstTimeBonus);
	}
}
