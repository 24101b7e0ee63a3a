using UnityEngine;
using Xunit;

/// <summary>
/// The weapons as the start joins them: each picked through PlayScene (WeaponManagerHandler loads
/// its manager from the start's placeholder) and used on the boss by a tap, swipe or hold; and the
/// rules that the weapon managers rest on.
/// </summary>
public class WeaponTests : GameTestBase
{
	// The permanent pool's slots (WeaponManagerHandler.MAX_PERMANENT_GO_COUNT).
	private const int PERMANENT_POOL_SIZE = 15;

	private PlayScene scene
	{
		get { return PlayScene.instance; }
	}

	private BossScript boss
	{
		get { return scene.GetCurrentBoss(); }
	}

	private WeaponManager Select(WeaponID iWeaponID)
	{
		scene.SelectWeapon(iWeaponID);
		EngineHost.RunFor(0.1f);
		Assert.Equal(iWeaponID, scene.GetCurrentWeaponID());
		WeaponManager manager = Object.FindObjectOfType(typeof(WeaponManager)) as WeaponManager;
		Assert.NotNull(manager);
		return manager;
	}

	// Runs the game after a use of the weapon until the boss has lost HP and the hit has paid
	// coins, or iSeconds have passed.
	private bool HurtsBoss(float iHPBefore, float iCoinsBefore, float iSeconds)
	{
		for (float t = 0f; t <= iSeconds; t += EngineHost.FixedStep)
		{
			if (boss.currentHP < iHPBefore && GameModel.instance.playerInfo.coins > iCoinsBefore)
			{
				return true;
			}
			EngineHost.Step(EngineHost.FixedStep);
		}
		return false;
	}

	private void AssertUseHurtsBoss(WeaponID iWeaponID, System.Action<Vector3, Vector3> iUse)
	{
		Select(iWeaponID);
		float hp = boss.currentHP;
		float coins = GameModel.instance.playerInfo.coins;

		iUse(ScreenPos(boss.headTransform.position), ScreenPos(boss.bodyTransform.position));

		Assert.True(HurtsBoss(hp, coins, 2f), iWeaponID + " did not hurt the boss");
		Assert.Equal(iWeaponID, boss.LastAttack);
	}

	// A swipe that ends on the boss throws the dart from there along the swipe.
	[Fact]
	public void AThrownDartSwipedAtTheBossHurtsIt()
	{
		AssertUseHurtsBoss(WeaponID.Dart, (head, body) => GameStart.Swipe(body.x - 100f, body.y + 20f, body.x, body.y));
	}

	// A finger held and drawn back from beside the boss fires the gun at it once the auto-fire
	// wait is over: a spinning disc (first, as each bullet lying on the boss that it meets is a
	// bounce), bullets, a shotgun's pellets.
	[Fact]
	public void AGunHeldAndDrawnBackBesideTheBossShootsIt()
	{
		foreach (WeaponID gun in new WeaponID[] { WeaponID.Spinfuser, WeaponID.AK47, WeaponID.AA12 })
		{
			AssertUseHurtsBoss(gun, (head, body) => GameStart.Swipe(body.x - 60f, body.y, body.x - 150f, body.y, 1.5f));
		}
	}

	// The mirrored guns stand in the middle of the field and fire from their clip towards a finger
	// held high, down through the boss below them.
	[Fact]
	public void MirroredGunsFiringAtAFingerHeldHighShootTheBoss()
	{
		AssertUseHurtsBoss(WeaponID.MirroredGun, (head, body) => GameStart.Swipe(body.x + 150f, 240f, body.x + 160f, 245f, 2f));
	}

	// A tap drops the axe on the floor beside the boss; a quick drag swings it into the boss. Let
	// go and flying into him, it hits once for a tenth of its coins.
	[Fact]
	public void AMeleeAxeDraggedIntoTheBossHurtsIt()
	{
		AssertUseHurtsBoss(WeaponID.HandAxe, (head, body) => DragOnceLanded<HandAxeWeaponScript>(body));

		Vector3 body = ScreenPos(boss.bodyTransform.position);
		GameStart.Tap(body.x - 100f, body.y);
		GameStart.Wait(1.5f);
		HandAxeWeaponScript axe = Object.FindObjectOfType(typeof(HandAxeWeaponScript)) as HandAxeWeaponScript;
		float coins = player.coins;
		axe.rigidbody.velocity = (boss.bodyTransform.position - axe.transform.position).normalized * 8f;
		EngineHost.RunFor(0.5f);
		Assert.Equal(coins + axe.coinsPerHit[0] * 0.1f * player.GetMultiplierAsInt() / 100f, player.coins, 3);
	}

	// A mine dropped onto the boss's head goes off and its blast hurts the boss, as does a bomb
	// whose fuse burns down on it.
	[Fact]
	public void AnExplosiveMineDroppedOnTheBossHurtsIt()
	{
		AssertUseHurtsBoss(WeaponID.Landmine, (head, body) => GameStart.Tap(head.x, head.y + 60f));
		AssertUseHurtsBoss(WeaponID.BombBomb, (head, body) => GameStart.Tap(head.x, head.y + 60f));
	}

	// The slash weapon, made off the screen by the first touch, waits for the next finger swept
	// across the boss and hits it on the way.
	[Fact]
	public void ASlashWeaponSweptAcrossTheBossHurtsIt()
	{
		AssertUseHurtsBoss(WeaponID.FoamFinger, (head, body) =>
		{
			GameStart.Swipe(head.x - 200f, head.y, head.x + 200f, head.y, 0.2f);
			GameStart.Wait(1f);
			GameStart.Swipe(head.x - 200f, head.y, head.x + 200f, head.y, 0.2f);
		});
	}

	// The FPS weapon attacks what lies under the end of the swipe.
	[Fact]
	public void AnFPSWeaponSwipedAtTheBossHurtsIt()
	{
		AssertUseHurtsBoss(WeaponID.CerebralBore, (head, body) => GameStart.Swipe(body.x - 100f, body.y + 20f, body.x, body.y));
	}

	// A tap above the boss makes the earth fist that punches up under it, or the hammer of dawn's
	// beam that falls on it; a tap beside it the turret that shoots it; a tap on the naughty
	// button the coal that drops on it.
	[Fact]
	public void AWeaponPlacedByATapHurtsTheBoss()
	{
		AssertUseHurtsBoss(WeaponID.EarthSpell, (head, body) => GameStart.Tap(head.x, head.y + 60f));
		AssertUseHurtsBoss(WeaponID.HammerOfDawn, (head, body) => GameStart.Tap(head.x, head.y + 60f));
		AssertUseHurtsBoss(WeaponID.NaughtyNice, (head, body) =>
		{
			Vector3 naughty = ScreenPos((Object.FindObjectOfType(typeof(NaughtyNiceWeaponManager)) as NaughtyNiceWeaponManager).naughty.bounds.center);
			// A coal falls up to 0.4 to the side of the head, so one may miss him.
			GameStart.Tap(naughty.x, naughty.y);
			GameStart.Tap(naughty.x, naughty.y);
		});
		// The turret last, as it stays and shoots on.
		AssertUseHurtsBoss(WeaponID.AutoTurret, (head, body) =>
		{
			GameStart.Tap(body.x + 100f, body.y);
			GameStart.Wait(3f);
		});
	}

	// A tap calls the tank in; once in place it fires at a finger held over the boss.
	[Fact]
	public void ATankCalledInShootsAtAFingerOverTheBoss()
	{
		AssertUseHurtsBoss(WeaponID.Cannon, (head, body) =>
		{
			GameStart.Tap(head.x, head.y + 40f);
			GameStart.Wait(2f);
			GameStart.Hold(head.x, head.y + 40f, 4f);
		});
	}

	// Sent away while it drives in, the tank drives out; picked again, a tap calls it back in.
	[Fact]
	public void ATankSentAwayWhileItDrivesInComesBackInWhenPickedAgain()
	{
		Select(WeaponID.Cannon);
		Vector3 head = ScreenPos(boss.headTransform.position);
		GameStart.Tap(head.x, head.y + 40f);
		CannonWeaponScript tank = Find<CannonWeaponScript>();
		Select(WeaponID.Thumbtack);
		GameStart.Wait(4f);

		Select(WeaponID.Cannon);
		GameStart.Tap(head.x, head.y + 40f);
		GameStart.Wait(3f);
		Assert.Equal(1.1f, Mathf.Abs(tank.transform.position.x - scene.mainCamera.transform.position.x), 1);
	}

	// A blade whose pause-hit combo is over hits the boss as a plain blade does.
	[Fact]
	public void ABladeHitsThePlainWayOnceItsComboIsOver()
	{
		WeaponManager manager = Select(WeaponID.BladesOfChaos);
		BladeOfChaosWeaponScript blade = (Object.Instantiate(manager.weaponPrefab) as GameObject).GetComponent<BladeOfChaosWeaponScript>();
		// Away from the boss, so that only the hits given here reach him.
		blade.InitWeaponScript(boss.bodyTransform.position + Vector3.up * 3f, 0);
		blade.doShinku = true;
		blade.shinkuHits = 1;
		blade.registerBladeHit = () => true;
		blade.OnTriggerEnter(boss.body.collider);
		EngineHost.RunFor(1f);

		float coins = GameModel.instance.playerInfo.coins;
		blade.OnTriggerEnter(boss.body.collider);
		Assert.True(GameModel.instance.playerInfo.coins > coins);
	}

	// The spinning turret, dragged a little where it stands beside the boss, spins up and shoots him from its
	// muzzles; the spinning torch, dragged onto him, burns him with its flames.
	[Fact]
	public void ASpinningWeaponDraggedSpinsUpAndHurtsTheBoss()
	{
		AssertUseHurtsBoss(WeaponID.SpinningTurret, (head, body) =>
		{
			GameStart.Tap(body.x - 100f, body.y);
			GameStart.Wait(1.5f);
			Vector3 turret = ScreenPos((Object.FindObjectOfType(typeof(SpinningTurretWeaponScript)) as SpinningTurretWeaponScript).transform.position);
			GameStart.Swipe(turret.x, turret.y, turret.x + 5f, turret.y, 5f);
		});
		// The torch on the other side, away from the turret, which stops shooting once it has
		// spun down.
		GameStart.Wait(6f);
		AssertUseHurtsBoss(WeaponID.SpinningTorch, (head, body) =>
		{
			GameStart.Tap(body.x + 100f, body.y);
			GameStart.Wait(1.5f);
			Vector3 torch = ScreenPos((Object.FindObjectOfType(typeof(SpinningTorchWeaponScript)) as SpinningTorchWeaponScript).transform.position);
			GameStart.Swipe(torch.x, torch.y, body.x, body.y + 20f, 2f);
		});
	}

	// The boss punched by the BGE comes to rest near where he was hit, where a thumbtack swiped as
	// before still hurts him.
	[Fact]
	public void TheBossPunchedByTheBGEStaysInReachOfAThumbtack()
	{
		Select(WeaponID.BGE);
		GameStart.Hold(150f, 120f, 2f);
		GameStart.Swipe(150f, 120f, 152f, 120f, 2f);
		Assert.Equal(WeaponID.BGE, boss.LastAttack);
		AssertUseHurtsBoss(WeaponID.Thumbtack, (head, body) => GameStart.Swipe(140f, 88f, 240f, 68f));
	}

	// The boss pressed against the top wall touches it once: the wall's hit box pays one hit, not
	// one a frame.
	[Fact]
	public void TheBossPressedOnAWallIsHitByItOnce()
	{
		float coins = GameModel.instance.playerInfo.coins;

		for (float t = 0f; t < 1.7f; t += EngineHost.FixedStep)
		{
			boss.body.rigidbody.velocity = new Vector3(0f, 6f, 0f);
			EngineHost.Step(EngineHost.FixedStep);
		}

		Assert.Equal(WeaponID.None, boss.LastAttack);
		Assert.Equal(coins + 0.1f * GameModel.instance.playerInfo.GetMultiplierAsInt() / 100f, GameModel.instance.playerInfo.coins, 3);
	}

	// The weapons that fly in with the main camera, tapped once they are there: the UFO beams
	// down on the boss, the cupid shoots an arrow that sticks in it.
	[Fact]
	public void ACameraParentedWeaponTappedShootsTheBoss()
	{
		AssertUseHurtsBoss(WeaponID.UFO, (head, body) => TapOnceArrived<UFOWeaponScript>());
		// The boss heals from the beam's hit first, as an arrow takes less than he heals while the
		// cupid flies in.
		GameStart.Wait(5f);
		AssertUseHurtsBoss(WeaponID.Cupid, (head, body) => TapOnceArrived<CupidWeaponScript>());
	}

	// A tap away from the boss, wherever the last weapon flung it.
	private void TapOnceArrived<T>() where T : WeaponScript
	{
		GameStart.Tap(440f, 280f);
		GameStart.Wait(1.5f);
		Vector3 weapon = ScreenPos((Object.FindObjectOfType(typeof(T)) as T).transform.position);
		GameStart.Tap(weapon.x, weapon.y);
	}

	// Weapons that meet the boss through a trigger: the badger leg and the flying sleigh swiped
	// at it, the fist and the falling buddha tapped beside and above it.
	[Fact]
	public void AWeaponThatMeetsTheBossThroughATriggerHurtsIt()
	{
		AssertUseHurtsBoss(WeaponID.BadgerLeg, (head, body) => GameStart.Swipe(body.x - 100f, body.y + 20f, body.x, body.y));
		AssertUseHurtsBoss(WeaponID.SantaSleigh, (head, body) => GameStart.Swipe(body.x - 100f, body.y + 20f, body.x, body.y));
		AssertUseHurtsBoss(WeaponID.NemeanCestus, (head, body) => GameStart.Tap(body.x - 100f, body.y + 30f));
		AssertUseHurtsBoss(WeaponID.GiantBuddha, (head, body) => GameStart.Tap(head.x, head.y + 80f));
	}

	// A finger held beside the boss, then drawn back: the blizzard blows, the dragon that has flown
	// in breathes at the finger, the hive sends its bees.
	[Fact]
	public void AWeaponHeldBesideTheBossThenDrawnBackHurtsIt()
	{
		AssertUseHurtsBoss(WeaponID.Blizzard, (head, body) => GameStart.Hold(head.x, head.y + 80f, 0.5f));
		// The boss heals from each use before the next, which may hit him for less than he heals
		// meanwhile.
		GameStart.Wait(2f);
		AssertUseHurtsBoss(WeaponID.Dragon, (head, body) =>
		{
			GameStart.Wait(4f);
			GameStart.Hold(head.x, head.y + 80f, 0.5f, body.x, body.y, 0.3f);
		});
		GameStart.Wait(2f);
		// The bees swarm a second before they sting, and die on meeting each other: a longer draw
		// sends more of them.
		AssertUseHurtsBoss(WeaponID.Bee, (head, body) => GameStart.Hold(body.x - 80f, body.y + 30f, 0.7f, body.x - 140f, body.y + 30f, 2f));
	}

	// The hammer that drops in and the speaker that plays once dragged, each dragged at the boss.
	[Fact]
	public void AHammerOrSpeakerDraggedAtTheBossHurtsIt()
	{
		AssertUseHurtsBoss(WeaponID.ThorsHammer, (head, body) => DragOnceLanded<ThorsHammerWeaponScript>(body));
		AssertUseHurtsBoss(WeaponID.Speakers, (head, body) => DragOnceLanded<SpeakersWeaponScript>(body));
	}

	private void DragOnceLanded<T>(Vector3 iBody) where T : WeaponScript
	{
		// Beside the boss, below the HighSchool's chalk brush, which takes a tap.
		GameStart.Tap(iBody.x - 100f, iBody.y);
		GameStart.Wait(1.5f);
		Vector3 weapon = ScreenPos((Object.FindObjectOfType(typeof(T)) as T).transform.position);
		GameStart.Swipe(weapon.x, weapon.y, iBody.x + 60f, iBody.y, 0.2f);
	}

	// The FPS weapons that throw or slash across the play field: the balls are thrown at the boss,
	// the blades sweep through it.
	[Fact]
	public void AnFPSWeaponThatThrowsOrSlashesAcrossThePlayFieldHurtsTheBoss()
	{
		AssertUseHurtsBoss(WeaponID.SportBalls, (head, body) => GameStart.Swipe(body.x - 100f, body.y + 20f, body.x, body.y));
		AssertUseHurtsBoss(WeaponID.BagOfBalls, (head, body) => GameStart.Swipe(body.x - 100f, body.y + 20f, body.x, body.y));
		AssertUseHurtsBoss(WeaponID.BladesOfChaos, (head, body) => GameStart.Tap(head.x, head.y + 80f));
	}

	[Fact]
	public void AFullWeaponPoolDestroysItsOldestWeapon()
	{
		GameObject prefab = EngineHost.CreateAsset("LastingWeaponPrefab");
		prefab.AddComponent<WeaponScript>().destroyTime = 0f;
		GameObject[] weapons = new GameObject[PERMANENT_POOL_SIZE + 1];
		for (int i = 0; i < weapons.Length; i++)
		{
			weapons[i] = WeaponManagerHandler.InstantiateWeapon(prefab);
		}
		EngineHost.Step(EngineHost.FixedStep);

		Assert.True(weapons[0] == null);
		for (int i = 1; i < weapons.Length; i++)
		{
			Assert.True(weapons[i] != null);
		}
	}

	// A hit of a maxed dart pays its second coinsPerHit.
	[Fact]
	public void AMaxedWeaponUsesItsSecondLevelsValues()
	{
		GameModel.instance.GetWeaponInfo(WeaponID.Dart).UpgradeWeapon();
		WeaponManager manager = Select(WeaponID.Dart);
		float[] coinsPerHit = manager.weaponPrefab.GetComponent<WeaponScript>().coinsPerHit;
		Assert.NotEqual(coinsPerHit[0], coinsPerHit[1]);
		float coins = GameModel.instance.playerInfo.coins;
		Vector3 body = ScreenPos(boss.bodyTransform.position);

		GameStart.Swipe(body.x - 100f, body.y + 20f, body.x, body.y);

		Assert.Equal(coins + coinsPerHit[1] * GameModel.instance.playerInfo.GetMultiplierAsInt() / 100f, GameModel.instance.playerInfo.coins, 3);
	}

	// Mines placed away from the boss lie on the floor; the second tap places none, where a manager
	// without the flag would replace the first.
	[Fact]
	public void AManagerAtItsMaximumCountThatPreventsCreationMakesNoMore()
	{
		WeaponManager manager = Select(WeaponID.Landmine);
		manager.maximumCount = new int[] { 1, 1 };
		manager.maxCountPreventsCreation = true;

		GameStart.Tap(60f, 100f);
		LandmineWeaponScript first = Object.FindObjectOfType(typeof(LandmineWeaponScript)) as LandmineWeaponScript;
		GameStart.Tap(420f, 100f);
		GameStart.Wait(1f);

		Assert.True(first != null);
		Assert.Equal(1, manager.GetWeaponCount());
		Assert.Equal(1, CountInScene<LandmineWeaponScript>());
	}
}
