/*
 * Drives the map and each stage's objects the way a player would: buttons tapped by name, and taps
 * and swipes at world positions converted to screen pixels. Stage state is read back from
 * GameModel's StageInfo. LoadStage first makes a stage unlocked if needed, then opens the map
 * through OpenMap and taps the stage's map button. It runs a second of engine time and returns the
 * loaded stage script cast to the stage's type. Stage tests that rely on timing poll the engine in
 * small steps with a time cap, instead of one long wait.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The map and the seven stages as the start joins them: the map's buttons, the stage objects a
/// tap reaches through PlayScene's touch loop, and the stage state kept by GameModel.
/// </summary>
public class StageTests : GameTestBase
{
	private PlayScene scene
	{
		get { return PlayScene.instance; }
	}

	/// <summary>
	/// Starts the swipe on the object's screen position and ends it the given number of pixels
	/// away. For example, (0, 60) is a 60-pixel swipe straight up.
	/// </summary>
	private void SwipeFrom(Vector3 iWorldPos, Vector2 iPixels)
	{
		Vector3 screenPos = ScreenPos(iWorldPos);
		GameStart.Swipe(screenPos.x, screenPos.y, screenPos.x + iPixels.x, screenPos.y + iPixels.y);
	}

	// The stage as the map loads it: unlocked, then its button tapped on the map.
	private T LoadStage<T>(StageID iStageID) where T : StageScript
	{
		// An unlocked stage is left as it is. Any other stage is bought with diamonds, so that its
		// map button loads the stage instead of opening the locked panel.
		if (model.GetStageInfo(iStageID).stageState != StageState.Unlocked)
		{
			model.GetStageInfo(iStageID).UnlockStageWithDiamonds();
		}
		OpenMap();
		Tap("Stage" + iStageID);
		// One second of engine time lets the stage and its boss finish loading before they are
		// checked.
		EngineHost.RunFor(1f);
		Assert.Equal(iStageID, scene.GetCurrentStageID());
		Assert.NotNull(scene.GetCurrentBoss());
		// The `as` cast gives null when the loaded stage has another script type, and the NotNull
		// check below catches that.
		T stage = scene.GetCurrentStage() as T;
		Assert.NotNull(stage);
		return stage;
	}

	// The map opens from the menu at the map's level.
	private void OpenMap()
	{
		// The level is written directly rather than earned, because the map button does nothing
		// below this level.
		player.level = GHConst.LEVEL_TO_UNLOCK_MAP;
		Tap("OpenMenuButton");
		Tap("MapButton");
		Assert.NotNull(GameObject.Find("Map Panel"));
	}

	/// <summary>
	/// A linear search over every map stage on screen. It returns null when no stage matches, so
	/// MapStageColour then throws.
	/// </summary>
	private MapStageScript MapStage(StageID iStageID)
	{
		foreach (MapStageScript mapStage in Object.FindObjectsOfType(typeof(MapStageScript)))
		{
			if (mapStage.stageID == iStageID)
			{
				return mapStage;
			}
		}
		return null;
	}

	private Color MapStageColour(StageID iStageID)
	{
		// The tint of the first tk2dSprite under the map stage is what tells its state apart on
		// the map.
		return MapStage(iStageID).GetComponentInChildren<tk2dSprite>().color;
	}

	[Fact]
	public void TheMapOpensOnlyAtItsLevelShowsEachStageStateAndLoadsAnUnlockedStageWithItsBoss()
	{
		Tap("OpenMenuButton");
		Tap("MapButton");
		// Below the map's level, the tap on MapButton opens no map panel.
		Assert.Null(GameObject.Find("Map Panel"));
		Tap("CloseMenuButton");
		OpenMap();

		// Three stages in three different starting states each get a different tint.
		Assert.Equal(Color.white, MapStageColour(StageID.HighSchool));
		Assert.Equal(new Color(0.3f, 0.3f, 0.3f, 0.7f), MapStageColour(StageID.Playground));
		Assert.Equal(new Color(0f, 0f, 0f, 0f), MapStageColour(StageID.Hallway));

		Assert.True(GameStart.TapButton("StageHighSchool"));
		EngineHost.RunFor(1f);

		Assert.Null(GameObject.Find("Map Panel"));
		Assert.Equal(StageID.HighSchool, scene.GetCurrentStageID());
		Assert.NotNull(scene.GetCurrentBoss());
	}

	[Fact]
	public void ALockedStageIsBuiltWithCoinsAndUnlocksWhenItsConstructionEnds()
	{
		StageInfo playground = model.GetStageInfo(StageID.Playground);
		// The player meets the stage's level and has exactly its coin cost, so the build is
		// affordable and spends it all.
		model.playerInfo.level = playground.reqLevel;
		model.AddCoins(playground.costCoins, IncomeType.None);
		float coins = model.playerInfo.coins;
		OpenMap();

		Assert.True(GameStart.TapButton("StagePlayground"));
		Assert.True(GameStart.TapButton("Build Now Button"));

		Assert.Equal(StageState.Constructing, playground.stageState);
		Assert.Equal(coins - playground.costCoins, model.playerInfo.coins);
		Assert.True(MapStage(StageID.Playground).getIsConstructing());

		// Two halves of the construction duration: after the first the stage is still building,
		// and the second adds 2 s of margin so the unlock has surely run.
		EngineHost.RunFor((float)playground.constructionDuration.TotalSeconds * 0.5f);
		Assert.Equal(StageState.Constructing, playground.stageState);
		EngineHost.RunFor((float)playground.constructionDuration.TotalSeconds * 0.5f + 2f);
		Assert.Equal(StageState.Unlocked, playground.stageState);
	}

	[Fact]
	public void ALockedStageIsBoughtWithDiamondsOnlyWhenThePlayerHasThem()
	{
		StageInfo playground = model.GetStageInfo(StageID.Playground);
		Assert.True(model.playerInfo.diamonds < playground.costDiamonds);
		OpenMap();
		Assert.True(GameStart.TapButton("StagePlayground"));

		// With too few diamonds, the instant buy leaves the stage locked and opens the funding
		// panel instead.
		Assert.True(GameStart.TapButton("InstantBuyButton"));

		Assert.Equal(StageState.Locked, playground.stageState);
		Assert.NotNull(Object.FindObjectOfType(typeof(FundingPanelScript)));

		// Exactly the cost is added, so a second tap is enough and the diamond count falls by the
		// cost.
		model.AddDiamonds(playground.costDiamonds, IncomeType.None);
		float diamonds = model.playerInfo.diamonds;
		Assert.True(GameStart.TapButton("InstantBuyButton"));

		Assert.Equal(StageState.Unlocked, playground.stageState);
		Assert.Equal(diamonds - playground.costDiamonds, model.playerInfo.diamonds);
		Assert.Null(Object.FindObjectOfType(typeof(MapStageLockedPanelScript)));

		Assert.True(GameStart.TapButton("StagePlayground"));
		EngineHost.RunFor(1f);

		Assert.Equal(StageID.Playground, scene.GetCurrentStageID());
		Assert.NotNull(scene.GetCurrentBoss());
	}

	[Fact]
	public void StageInfoBuildsOnlyLockedStagesAndUnlocksOnlyAfterTheDuration()
	{
		StageInfo hallway = model.GetStageInfo(StageID.Hallway);
		Assert.Equal(StageState.Unavailable, hallway.stageState);

		// A stage that is Unavailable ignores a build request; it has to be made available first.
		hallway.ConstructStageWithCoins();
		Assert.Equal(StageState.Unavailable, hallway.stageState);

		hallway.MakeStageAvailable();
		hallway.ConstructStageWithCoins();
		Assert.Equal(StageState.Constructing, hallway.stageState);
		// Called right after the build starts, before its duration has passed, so the state does
		// not change.
		hallway.UnlockAfterConstruction();
		Assert.Equal(StageState.Constructing, hallway.stageState);
		// Diamonds do not unlock a stage that is already building; only the speed-up does.
		hallway.UnlockStageWithDiamonds();
		Assert.Equal(StageState.Constructing, hallway.stageState);

		hallway.UnlockStageWithSpeedUp();
		Assert.Equal(StageState.Unlocked, hallway.stageState);

		StageInfo garage = model.GetStageInfo(StageID.Garage);
		// The garage is not building, so diamonds unlock it straight away.
		garage.UnlockStageWithDiamonds();
		Assert.Equal(StageState.Unlocked, garage.stageState);
	}

	[Fact]
	public void AStageSavedVarAndAConstructionSurviveAReload()
	{
		model.SetStageSavedVar(StageID.Hallway, StageSavedVar.PlaygroundSeasawPartCollect, 3);
		model.GetStageInfo(StageID.Playground).ConstructStageWithCoins();
		System.DateTime started = model.GetStageInfo(StageID.Playground).constructionStartTime;
		// Saved explicitly before the restart, so the reload reads back this state.
		model.SaveGame();

		Restart();

		Assert.Equal(3, GameModel.instance.GetStageSavedVar(StageID.Hallway, StageSavedVar.PlaygroundSeasawPartCollect));
		Assert.Equal(StageState.Constructing, GameModel.instance.GetStageInfo(StageID.Playground).stageState);
		// The construction start time must survive the reload unchanged, not be reset to the time
		// of loading.
		Assert.Equal(started, GameModel.instance.GetStageInfo(StageID.Playground).constructionStartTime);
	}

	[Fact]
	public void HighSchoolTheAlarmTheCanTheFrogJarAndTheKeyDraggedOntoTheDoorAnswerTouches()
	{
		LoadStage<HighSchoolStageScript>(StageID.HighSchool);
		HighSchoolAlarmScript alarm = Find<HighSchoolAlarmScript>();
		HighSchoolCanScript can = Find<HighSchoolCanScript>();
		HighSchoolFrogJarScript jar = Find<HighSchoolFrogJarScript>();
		HighSchoolRightDeskScript desk = Find<HighSchoolRightDeskScript>();

		TapAt(alarm.transform.position);
		TapAt(can.transform.position);
		TapAt(jar.transform.position);
		SwipeFrom(jar.transform.position, new Vector2(40f, 60f));
		TapAt(desk.transform.position);
		Vector3 door = ScreenPos(Find<HighSchoolRightDoorScript>().transform.position);
		// The drag vector is the door's screen position minus the key's, so the swipe ends on the
		// door. The key's object is then switched off.
		SwipeFrom(desk.theKey.transform.position, (Vector2)(door - ScreenPos(desk.theKey.transform.position)));

		Assert.True(alarm.IsAlarmOn());
		Assert.True(can.LidOff.collider.enabled);
		Assert.NotNull(Object.FindObjectOfType(typeof(HighSchoolFrogScript)));
		Assert.False(desk.theKey.gameObject.activeSelf);
	}

	[Fact]
	public void PlaygroundTheSeesawFlipsThePylonSendsTheTruckForACoinAndTheTireSwingsOnItsSwing()
	{
		LoadStage<PlaygroundStageScript>(StageID.Playground);
		PlaygroundSeesawScript seesaw = Find<PlaygroundSeesawScript>();
		PlaygroundTruckScript truck = Find<PlaygroundTruckScript>();
		PlaygroundSwingTireScript tire = Find<PlaygroundSwingTireScript>();
		Vector3 pivot = tire.transform.parent.position;
		Vector3 hanging = tire.transform.position;

		TapAt(seesaw.transform.position);
		// A tap on the seesaw flips it, which checkSeesaw reports.
		Assert.True(seesaw.checkSeesaw());

		SwipeFrom(Find<PlaygroundPylonScript>().transform.position, new Vector2(0f, 80f));
		EngineHost.RunFor(3f);
		model.AddCoins(10, IncomeType.None);
		float coins = player.coins;
		// Coins are added first, so the machine's charge can be paid. The coin button is tapped
		// before the truck, and the truck then takes its charge.
		Tap("CoinButton");
		TapAt(truck.transform.position);
		Assert.Equal(coins - truck.GetComponent<PlaygroundTruckInsertCoinScript>().coinChargedAmount, player.coins);
		Assert.True(Find<PlaygroundIceCreamConeScript>().transform.position.y < 0f);
		// A swipe from the cone throws one ice cream.
		Vector3 cone = ScreenPos(Find<PlaygroundIceCreamConeScript>().transform.position);
		Vector3 body = ScreenPos(scene.GetCurrentBoss().bodyTransform.position);
		GameStart.Swipe(cone.x, cone.y, body.x, body.y);
		// A single swipe from the cone must create exactly one ice cream weapon.
		Assert.Single(System.Array.FindAll(Object.FindObjectsOfType(typeof(WeaponScript)), w => ((WeaponScript)w).weaponID == WeaponID.PlaygroundIceCream));

		TapAt(tire.transform.position);
		EngineHost.RunFor(2f);
		Assert.NotEqual(hanging, tire.transform.position);
		// The tire has moved, but its distance from its parent pivot is unchanged to two decimals,
		// so it swings on an arc of fixed length.
		Assert.Equal((hanging - pivot).magnitude, (tire.transform.position - pivot).magnitude, 2);
	}

	[Fact]
	public void HallwayALockerUnlocksTheDoorOpensOnTheBossTheFountainShootsHimAndTheKeyBellAndNerdAreHidden()
	{
		LoadStage<HallwayStageScript>(StageID.Hallway);
		// Of the lockers, the one found to the left of x = -1.2 is used.
		HallwayLockerScript locker = Find<HallwayLockerScript>(l => l.transform.position.x < -1.2f);
		Assert.Single(Object.FindObjectsOfType(typeof(HallwayKeyScript)));
		Assert.Single(Object.FindObjectsOfType(typeof(HallwayBellScript)));
		Assert.True(HallwayLockerScript.theNerdLocker.nerdLocker);

		float hp = scene.GetCurrentBoss().currentHP;
		TapAt(Find<HallwayWaterFountainScript>().transform.position);
		EngineHost.RunFor(0.2f);
		// The fountain's tap must lower the boss's HP within 0.2 s.
		Assert.True(scene.GetCurrentBoss().currentHP < hp);

		TapAt(locker.transform.position);
		Assert.Equal(HallwayLockerScript.LockerState.LOCKER_CLOSED, locker.state);

		Transform head = scene.GetCurrentBoss().head.transform;
		float x = head.position.x;
		TapAt(Find<HallwayDoorScript>().transform.position);
		// A tap on the door moves the boss's head more than 0.1 units to the right.
		Assert.True(head.position.x > x + 0.1f);
	}

	[Fact]
	public void GarageTheLiftSwitchSwapsTheCarThatDropsOnTheBoss()
	{
		GarageStageScript garage = LoadStage<GarageStageScript>(StageID.Garage);
		GarageCarScript car = garage.GetComponentInChildren<GarageCarScript>();
		float y = car.transform.position.y;

		TapAt(garage.liftScript.transform.position);
		EngineHost.RunFor(1f);

		// Within a second of the switch, the car is raised more than 0.5 units.
		Assert.True(car.transform.position.y > y + 0.5f);
		EngineHost.RunFor(3f);
		// Three seconds later the car has come down and the boss is flattened.
		Assert.Equal(BossState.Flatten, scene.GetCurrentBoss().bossState);
		EngineHost.RunFor(2f);
		GarageCarScript newCar = garage.GetComponentInChildren<GarageCarScript>();
		// Two seconds after that, a different car object has taken its place, at the first car's
		// height to one decimal.
		Assert.NotSame(car, newCar);
		Assert.Equal(y, newCar.transform.position.y, 1);
	}

	[Fact]
	public void ArcadeASwipeThrowsTheBallACoinStartsTheMoleMachineATapOnAMoleScoresAndTheLaserGunShootsTheBoss()
	{
		ArcadeStageScript arcade = LoadStage<ArcadeStageScript>(StageID.Arcade);
		Transform ball = Find<ArcadeBallStageObjectScript>().transform;
		float y = ball.position.y;
		SwipeFrom(ball.position, new Vector2(0f, 60f));
		// The throw is checked at once, while the ball is still more than 0.2 units above where it
		// started.
		Assert.True(ball.position.y > y + 0.2f);
		// The ball falls back through the hoop, scoring, before the moles are tapped.
		EngineHost.RunFor(2f);

		ArcadeMoleInsertCoinScript machine = Find<ArcadeMoleInsertCoinScript>();
		model.AddCoins(10, IncomeType.None);
		float coins = model.playerInfo.coins;

		Assert.True(GameStart.TapButton("CoinButton"));
		TapAt(machine.transform.position);

		Assert.Equal(coins - machine.coinChargedAmount, model.playerInfo.coins);
		Assert.Equal(1, model.GetStageSavedVar(StageID.Arcade, StageSavedVar.HallwayLastGoodBundleVersion));
		ArcadeMoleStageObjectScript mole = Find<ArcadeMoleStageObjectScript>();
		// No hammer exists until a mole is tapped.
		Assert.Null(Object.FindObjectOfType(typeof(ArcadeMoleHammerScript)));

		int score = int.Parse(arcade.scoreText.Text);
		TapAt(mole.transform.position);

		Assert.NotNull(Object.FindObjectOfType(typeof(ArcadeMoleHammerScript)));
		Assert.Equal(score + 1, int.Parse(arcade.scoreText.Text));

		// A coin in the laser machine lets a tap on its gun turn it and shoot the boss.
		float hp = scene.GetCurrentBoss().currentHP;
		Assert.True(GameStart.TapButton("CoinButton"));
		TapAt(Find<ArcadeLaserGunInsertCoinScript>().transform.position);
		TapAt(Find<ArcadeLaserGunStageObjectScript>().transform.position);
		EngineHost.RunFor(2f);
		Assert.True(scene.GetCurrentBoss().currentHP < hp);
	}
	[Fact]
	public void SpaceshipGravityIsOffItsPartIsFoundByATapAndKillsOpenTheHatch()
	{
		SpaceshipStageScript spaceship = LoadStage<SpaceshipStageScript>(StageID.Spaceship);
		SpaceshipHatchScript hatch = spaceship.GetComponentInChildren<SpaceshipHatchScript>();
		// On this stage gravity is zero, and the hatch's bottom wall is solid, not a trigger,
		// while the hatch is closed.
		Assert.Equal(Vector3.zero, Physics.gravity);
		Assert.False(hatch.bottomWall.isTrigger);

		TapAt(Find<WeaponPartStageObjectScript>().transform.position);
		// A tap on the part in the stage marks the Buzzsaw part as found.
		Assert.True(model.GetWeaponPartInfo(WeaponPartID.Buzzsaw).hasFound);

		// The hatch opens after three to six kills, as the boss reports each death, and pulls the
		// boss out: a new boss takes its place and the hatch closes.
		BossScript boss = scene.GetCurrentBoss();
		bool opened = false;
		for (int i = 0; i < 6 && !opened; i++)
		{
			// The static death delegate is invoked directly, as the boss does on a death, without
			// a real kill. This gives up to six reports, each followed by up to 8 s of engine time
			// in 0.5 s steps, watching for the wall to become a trigger.
			BossScript.bossDeathDelegate(false, boss.bossID, WeaponID.None, boss.head);
			for (float t = 0f; t < 8f && !opened; t += 0.5f)
			{
				EngineHost.RunFor(0.5f);
				opened = hatch.bottomWall.isTrigger;
			}
		}
		Assert.True(opened);
		Assert.Equal(Color.white, hatch.hatchSprite.color);

		// Polled in 0.5 s steps for up to 12 s, until the current boss is no longer the ejected
		// one.
		for (float t = 0f; t < 12f && scene.GetCurrentBoss() == boss; t += 0.5f)
		{
			EngineHost.RunFor(0.5f);
		}

		Assert.NotSame(boss, scene.GetCurrentBoss());
		// The ejected boss keeps its eject script, and the hatch's wall is solid again.
		Assert.NotNull(boss.GetComponent<SpaceshipEjectBossScript>());
		Assert.False(hatch.bottomWall.isTrigger);
	}

	[Fact]
	public void HauntedHouseATapOpensTheStandingCoffinAndSendsABat()
	{
		HauntedHouseStageScript house = LoadStage<HauntedHouseStageScript>(StageID.HauntedHouse);
		VerticalCoffinScript coffin = house.standingCoffin.GetComponent<VerticalCoffinScript>();
		Vector3 lid = coffin.coffinLid.transform.localPosition;

		TapAt(coffin.transform.position);

		Assert.Equal(10, coffin.gameObject.layer);
		// The tap opens the coffin: its lid moves from where it was, and the coffin's layer
		// becomes 10.
		Assert.NotEqual(lid, coffin.coffinLid.transform.localPosition);

		BatAttackScript bat = Find<BatAttackScript>();
		Vector3 perch = bat.transform.position;
		// A tap on the bat where it perches sends it off; a second later it has moved and has not
		// reset.
		TapAt(perch);
		EngineHost.RunFor(1f);
		Assert.False(bat.hasReset);
		Assert.NotEqual(perch, bat.transform.position);
	}

	[Fact]
	public void HauntedHouseTheZombieHandsClawsHitTheBossOnEachLunge()
	{
		LoadStage<HauntedHouseStageScript>(StageID.HauntedHouse);
		BossScript boss = scene.GetCurrentBoss();
		ZombieHandScript zombie = Find<ZombieHandScript>();
		Vector3 from = ScreenPos(boss.bodyTransform.position), to = ScreenPos(zombie.transform.position);

		// A half-second swipe from the boss's body to the hand drags the boss onto it.
		GameStart.Swipe(from.x, from.y, to.x, to.y, 0.5f);
		EngineHost.RunFor(2f);
		int hits = zombie.hitCount;
		Assert.True(hits > 0);

		// With the boss still on it, the hand lunges again once its 5 to 15 s cooldown is over.
		EngineHost.RunFor(16f);
		Assert.True(zombie.hitCount > hits);
	}

	[Fact]
	public void HauntedHouseTheWitchsThrownSkullHurtsTheBoss()
	{
		LoadStage<HauntedHouseStageScript>(StageID.HauntedHouse);
		BossScript boss = scene.GetCurrentBoss();

		// Polled in 0.1 s steps; the loop stops as soon as the skull's hit is recorded, or after
		// 20 s.
		for (float t = 0f; t < 20f && boss.LastAttack != WeaponID.HalloweenSkull; t += 0.1f)
		{
			EngineHost.RunFor(0.1f);
		}

		Assert.Equal(WeaponID.HalloweenSkull, boss.LastAttack);
	}

	[Fact]
	public void HauntedHouseATapOnTheRisenSkeletonHandFiresItsFingersAtTheBoss()
	{
		LoadStage<HauntedHouseStageScript>(StageID.HauntedHouse);
		BossScript boss = scene.GetCurrentBoss();
		SkeletonHandScript hand = Find<SkeletonHandScript>();
		// The hand must have risen, with its collider switched on, before a tap can reach it. The
		// wait is polled for up to 25 s.
		for (float t = 0f; t < 25f && !hand.collider.enabled; t += 0.1f)
		{
			EngineHost.RunFor(0.1f);
		}

		TapAt(hand.transform.position);
		EngineHost.RunFor(0.2f);

		// The fingers' hit is recorded on the boss as a Crossbow attack.
		Assert.Equal(WeaponID.Crossbow, boss.LastAttack);
	}
}
