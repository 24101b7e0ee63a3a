using UnityEngine;
using Xunit;

/// <summary>
/// The store's rules through IAPHandler as the start joins it: the app-store stand-in answers
/// unpaid, so nothing is credited, unless the test itself makes it answer paid.
/// </summary>
public class StoreTests : GameTestBase
{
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
		Assert.Equal("WeaopnBuy_Dart", model.statsHandler.iapConvertTypeAndNote[0]);

		// The next purchase is answered unpaid again and credits nothing more.
		model.iAPHandler.PurchaseIAP(IAPItem.Coins1, IAPConvertType.Bank, string.Empty);
		EngineHost.RunFor(1f);

		Assert.Equal(coins + pack, model.playerInfo.coins);
		Assert.Equal(1, model.playerInfo.totalIAPBought);
		Assert.Equal(1, model.statsHandler.totalIAPConvert);
	}

	[Fact]
	public void FromItsLevelOpeningTheStoreStartsTheFirstTimeBonus()
	{
		ReachLevel(GHConst.LEVEL_TO_SHOW_FIRST_TIME_PURCHASE - 1);
		Tap("OpenMenuButton");
		Tap("StoreTab");
		Assert.False(model.iAPHandler.isDoingFirstTimeBonus);

		ReachLevel(GHConst.LEVEL_TO_SHOW_FIRST_TIME_PURCHASE);
		Tap("WeaponTab");
		Tap("StoreTab");

		Assert.True(model.iAPHandler.isDoingFirstTimeBonus);
		Assert.NotNull(Find<IAPPromotionPanelScript>());
	}
}

/// <summary>
/// CropImage on a small picture whose every pixel tells where it came from.
/// </summary>
public class CropImageTests
{
	private static Color PixelAt(int iX, int iY)
	{
		return new Color(iX / 4f, iY / 4f, 0f, 1f);
	}

	private static Texture2D MakePicture(int iWidth, int iHeight)
	{
		Texture2D texture = new Texture2D(iWidth, iHeight);
		for (int y = 0; y < iHeight; y++)
		{
			for (int x = 0; x < iWidth; x++)
			{
				texture.SetPixel(x, y, PixelAt(x, y));
			}
		}
		texture.Apply();
		return texture;
	}

	[Fact]
	public void CropKeepsTheChosenBlock()
	{
		Texture2D texture = MakePicture(4, 3);

		CropImage.Crop(texture, 2, 2, 1, 1);

		Assert.Equal(2, texture.width);
		Assert.Equal(2, texture.height);
		Assert.Equal(PixelAt(1, 1), texture.GetPixel(0, 0));
		Assert.Equal(PixelAt(2, 1), texture.GetPixel(1, 0));
		Assert.Equal(PixelAt(1, 2), texture.GetPixel(0, 1));
		Assert.Equal(PixelAt(2, 2), texture.GetPixel(1, 1));
	}

	[Fact]
	public void CropOutsideThePictureLeavesItUnchanged()
	{
		Texture2D texture = MakePicture(4, 3);

		CropImage.Crop(texture, 3, 3, 2, 0);

		Assert.Equal(4, texture.width);
		Assert.Equal(3, texture.height);
		Assert.Equal(PixelAt(3, 2), texture.GetPixel(3, 2));
	}

	[Fact]
	public void RotateTurnsASquarePictureByQuarterTurns()
	{
		const int n = 3;
		Texture2D once = MakePicture(n, n);
		Texture2D twice = MakePicture(n, n);
		Texture2D fourTimes = MakePicture(n, n);

		CropImage.Rotate(once, 1);
		CropImage.Rotate(twice, 2);
		CropImage.Rotate(fourTimes, 4);

		for (int y = 0; y < n; y++)
		{
			for (int x = 0; x < n; x++)
			{
				Assert.Equal(PixelAt(n - 1 - y, x), once.GetPixel(x, y));
				Assert.Equal(PixelAt(n - 1 - x, n - 1 - y), twice.GetPixel(x, y));
				Assert.Equal(PixelAt(x, y), fourTimes.GetPixel(x, y));
			}
		}
	}
}
