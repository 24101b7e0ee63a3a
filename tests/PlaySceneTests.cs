using UnityEngine;
using Xunit;

/// <summary>
/// The play field as the start joins it: touches through PlayScene's touch loop, the boss it
/// spawns, and the items it drops.
/// </summary>
public class PlaySceneTests : GameTestBase
{
	private PlayScene scene
	{
		get { return PlayScene.instance; }
	}

	// Selects the dart; its manager takes touches that land on the boss, as an aimed weapon, and
	// its darts say they are darts, as the dart prefab does.
	private WeaponManager SelectDart()
	{
		scene.SelectWeapon(WeaponID.Dart);
		EngineHost.RunFor(0.1f);
		WeaponManager manager = Object.FindObjectOfType(typeof(WeaponManager)) as WeaponManager;
		Assert.NotNull(manager);
		manager.disablePlaySceneDragging = true;
		manager.weaponPrefab.GetComponent<WeaponScript>().weaponID = WeaponID.Dart;
		return manager;
	}

	[Fact]
	public void ATapWhileTouchIsDisabledDoesNothing()
	{
		BossScript boss = scene.GetCurrentBoss();
		SelectDart();
		int weaponsBefore = CountInScene<WeaponScript>();

		PlaySceneController.SetTouchEnabled(false);
		TapAt(boss.headTransform.position);
		EngineHost.RunFor(0.5f);

		Assert.Equal(weaponsBefore, CountInScene<WeaponScript>());
		Assert.NotEqual(WeaponID.Dart, boss.LastAttack);
		Assert.False(boss.IsBeingDragged());

		float hp = boss.currentHP;
		PlaySceneController.SetTouchEnabled(true);
		TapAt(boss.headTransform.position);
		EngineHost.RunFor(0.5f);

		Assert.Equal(WeaponID.Dart, boss.LastAttack);
		Assert.True(boss.currentHP < hp);
	}

	[Fact]
	public void DraggingTheBossMovesItAndLetsItGo()
	{
		BossScript boss = scene.GetCurrentBoss();
		Vector3 bodyBefore = boss.bodyTransform.position;
		Vector3 from = ScreenPos(boss.headTransform.position);

		GameStart.Swipe(from.x, from.y, from.x + 100f, from.y + 50f);

		Assert.True(boss.bodyTransform.position.x > bodyBefore.x + 0.5f);
		Assert.False(boss.IsBeingDragged());
	}

	[Fact]
	public void TheBossFlungAgainstAWallIsHurt()
	{
		BossScript boss = scene.GetCurrentBoss();
		Vector3 from = ScreenPos(boss.headTransform.position);

		GameStart.Swipe(from.x, from.y, 5f, from.y, 0.1f);

		Assert.True(boss.currentHP < 200f);
	}

	[Fact]
	public void AKillPaysAndTheBossWakesAgain()
	{
		BossScript boss = scene.GetCurrentBoss();
		PlayerInfo player = GameModel.instance.playerInfo;
		int levelBefore = player.level;
		float xpBefore = player.xp;
		int coinsOnGroundBefore = CountInScene<CoinScript>();

		boss.AttackBoss(1000f, 0f, WoundID.NoWound, WeaponID.Dart, boss.body);
		EngineHost.RunFor(0.2f);

		Assert.True(boss.IsBossDead());
		Assert.True(player.level > levelBefore || player.xp >= xpBefore + 25f);
		if (GameModel.instance.serverVars.bossKillCoins > 0 || GameModel.instance.serverVars.bossKillDramaticCoins > 0)
		{
			Assert.True(CountInScene<CoinScript>() > coinsOnGroundBefore);
		}

		// The wake-up wait is 15 to 25 seconds, then the boss heals to full and stands.
		EngineHost.RunFor(40f);

		BossScript current = scene.GetCurrentBoss();
		Assert.NotNull(current);
		Assert.False(current.IsBossDead());
	}

	// The blast throws the boss up under the zoomed camera; it lands inside the view, wakes and a
	// tap there hits it.
	[Fact]
	public void AfterADramaticKillTheBossLandsInViewAndIsHitAgain()
	{
		GameModel.instance.serverVars.dramaticKillChance = 1f;
		BossScript boss = scene.GetCurrentBoss();
		SelectDart();

		boss.AttackBoss(1000f, 0f, WoundID.NoWound, WeaponID.None, boss.body);
		EngineHost.RunFor(40f);

		Assert.False(boss.IsBossDead());
		Vector3 head = ScreenPos(boss.headTransform.position);
		Assert.InRange(head.x, 0f, GameStart.SCREEN_WIDTH);
		Assert.InRange(head.y, 0f, GameStart.SCREEN_HEIGHT);
		TapAt(boss.headTransform.position);
		EngineHost.RunFor(0.5f);
		Assert.Equal(WeaponID.Dart, boss.LastAttack);
	}

	[Fact]
	public void PickingADroppedCoinAddsIt()
	{
		float coinsBefore = GameModel.instance.playerInfo.coins;
		scene.DropCoinsOnGround(1f);
		CoinScript coin = Object.FindObjectOfType(typeof(CoinScript)) as CoinScript;
		Assert.NotNull(coin);
		Assert.Equal(1f, coin.coinAmount);

		TapAt(coin.transform.position);
		EngineHost.RunFor(1.5f);

		Assert.Equal(coinsBefore + 1f, GameModel.instance.playerInfo.coins);
	}

	[Fact]
	public void PickingDroppedXPAddsIt()
	{
		PlayerInfo player = GameModel.instance.playerInfo;
		int levelBefore = player.level;
		float xpBefore = player.xp;
		scene.DropXPOnGround(1);
		StageDropItemScript item = Object.FindObjectOfType(typeof(StageDropItemScript)) as StageDropItemScript;
		Assert.NotNull(item);

		TapAt(item.transform.position);
		EngineHost.RunFor(1.5f);

		Assert.True(player.level > levelBefore || player.xp >= xpBefore + 1f);
	}
}
