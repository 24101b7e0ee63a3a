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

	private void TapAt(Vector3 iWorldPos)
	{
		Vector3 screenPos = scene.mainCamera.WorldToScreenPoint(iWorldPos);
		GameStart.Tap(screenPos.x, screenPos.y);
	}

	private T LoadStage<T>(StageID iStageID) where T : StageScript
	{
		scene.SelectStage(iStageID);
		EngineHost.RunFor(1f);
		Assert.Equal(iStageID, scene.GetCurrentStageID());
		Assert.NotNull(scene.GetCurrentBoss());
		T stage = scene.GetCurrentStage() as T;
		Assert.NotNull(stage);
		return stage;
	}

	private T Find<T>() where T : Component
	{
		T found = Object.FindObjectOfType(typeof(T)) as T;
		Assert.NotNull(found);
		return found;
	}

	private void OpenMap()
	{
		Assert.True(GameStart.TapButton("MapButton"));
		Assert.NotNull(GameObject.Find("Map Panel"));
	}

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
		return MapStage(iStageID).GetComponentInChildren<tk2dSprite>().color;
	}

	[Fact]
	public void TheMapShowsEachStageStateAndLoadsAnUnlockedStageWithItsBoss()
	{
		OpenMap();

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
		model.playerInfo.level = playground.reqLevel;
		model.AddCoins(playground.costCoins, IncomeType.None);
		float coins = model.playerInfo.coins;
		OpenMap();

		Assert.True(GameStart.TapButton("StagePlayground"));
		Assert.True(GameStart.TapButton("Build Now Button"));

		Assert.Equal(StageState.Constructing, playground.stageState);
		Assert.Equal(coins - playground.costCoins, model.playerInfo.coins);
		Assert.True(MapStage(StageID.Playground).getIsConstructing());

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

		Assert.True(GameStart.TapButton("InstantBuyButton"));

		Assert.Equal(StageState.Locked, playground.stageState);
		Assert.NotNull(Object.FindObjectOfType(typeof(FundingPanelScript)));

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

		hallway.ConstructStageWithCoins();
		Assert.Equal(StageState.Unavailable, hallway.stageState);

		hallway.MakeStageAvailable();
		hallway.ConstructStageWithCoins();
		Assert.Equal(StageState.Constructing, hallway.stageState);
		hallway.UnlockAfterConstruction();
		Assert.Equal(StageState.Constructing, hallway.stageState);
		hallway.UnlockStageWithDiamonds();
		Assert.Equal(StageState.Constructing, hallway.stageState);

		hallway.UnlockStageWithSpeedUp();
		Assert.Equal(StageState.Unlocked, hallway.stageState);

		StageInfo garage = model.GetStageInfo(StageID.Garage);
		garage.UnlockStageWithDiamonds();
		Assert.Equal(StageState.Unlocked, garage.stageState);
	}

	[Fact]
	public void AStageSavedVarAndAConstructionSurviveAReload()
	{
		model.SetStageSavedVar(StageID.Hallway, StageSavedVar.PlaygroundSeasawPartCollect, 3);
		model.GetStageInfo(StageID.Playground).ConstructStageWithCoins();
		System.DateTime started = model.GetStageInfo(StageID.Playground).constructionStartTime;
		model.SaveGame();

		Restart();

		Assert.Equal(3, GameModel.instance.GetStageSavedVar(StageID.Hallway, StageSavedVar.PlaygroundSeasawPartCollect));
		Assert.Equal(StageState.Constructing, GameModel.instance.GetStageInfo(StageID.Playground).stageState);
		Assert.Equal(started, GameModel.instance.GetStageInfo(StageID.Playground).constructionStartTime);
	}

	[Fact]
	public void HighSchoolTheAlarmRingsAndCompletesItsObjective()
	{
		HighSchoolAlarmScript alarm = LoadStage<HighSchoolStageScript>(StageID.HighSchool).GetComponentInChildren<HighSchoolAlarmScript>();
		model.UnlockObjective(ObjectiveID.Objective5);
		model.ShowObjective(ObjectiveID.Objective5);

		TapAt(alarm.transform.position);

		Assert.True(alarm.IsAlarmOn());
		Assert.Equal(ObjectiveState.Completed, model.GetObjectiveInfo(ObjectiveID.Objective5).objectiveState);
		EngineHost.RunFor(alarm.alarmTime + 0.5f);
		Assert.False(alarm.IsAlarmOn());
	}

	[Fact]
	public void PlaygroundATapPushesTheSwingTire()
	{
		PlaygroundSwingTireScript tire = LoadStage<PlaygroundStageScript>(StageID.Playground).GetComponentInChildren<PlaygroundSwingTireScript>();
		float x = tire.transform.position.x;

		TapAt(tire.transform.position);

		Assert.True(tire.transform.position.x > x + 0.05f);
	}

	[Fact]
	public void HallwayATapUnlocksALocker()
	{
		LoadStage<HallwayStageScript>(StageID.Hallway);
		HallwayLockerScript locker = Find<HallwayLockerScript>();
		Assert.Equal(HallwayLockerScript.LockerState.LOCKER_LOCKED, locker.state);

		TapAt(locker.transform.position);

		Assert.Equal(HallwayLockerScript.LockerState.LOCKER_CLOSED, locker.state);
	}

	[Fact]
	public void GarageTheLiftSwitchSwapsTheCar()
	{
		GarageStageScript garage = LoadStage<GarageStageScript>(StageID.Garage);
		GarageCarScript car = garage.GetComponentInChildren<GarageCarScript>();
		float y = car.transform.position.y;

		TapAt(garage.liftScript.transform.position);
		EngineHost.RunFor(1f);

		Assert.True(car.transform.position.y > y + 0.5f);
		EngineHost.RunFor(5f);
		GarageCarScript newCar = garage.GetComponentInChildren<GarageCarScript>();
		Assert.NotSame(car, newCar);
		Assert.Equal(y, newCar.transform.position.y, 1);
	}

	[Fact]
	public void ArcadeACoinStartsTheMoleMachineAndATapOnAMoleSwingsTheHammer()
	{
		LoadStage<ArcadeStageScript>(StageID.Arcade);
		ArcadeMoleInsertCoinScript machine = Find<ArcadeMoleInsertCoinScript>();
		model.AddCoins(10, IncomeType.None);
		float coins = model.playerInfo.coins;

		Assert.True(GameStart.TapButton("CoinButton"));
		TapAt(machine.transform.position);

		Assert.Equal(coins - machine.coinChargedAmount, model.playerInfo.coins);
		Assert.Equal(1, model.GetStageSavedVar(StageID.Arcade, StageSavedVar.HallwayLastGoodBundleVersion));
		ArcadeMoleStageObjectScript mole = Find<ArcadeMoleStageObjectScript>();
		Assert.Null(Object.FindObjectOfType(typeof(ArcadeMoleHammerScript)));

		TapAt(mole.transform.position);

		Assert.NotNull(Object.FindObjectOfType(typeof(ArcadeMoleHammerScript)));
	}

	[Fact]
	public void SpaceshipGravityIsOffAndKillsOpenTheHatch()
	{
		SpaceshipStageScript spaceship = LoadStage<SpaceshipStageScript>(StageID.Spaceship);
		SpaceshipHatchScript hatch = spaceship.GetComponentInChildren<SpaceshipHatchScript>();
		Assert.Equal(Vector3.zero, Physics.gravity);
		Assert.False(hatch.bottomWall.isTrigger);

		// The hatch opens after three to six kills, as the boss reports each death, and pulls the
		// boss out: a new boss takes its place and the hatch closes.
		BossScript boss = scene.GetCurrentBoss();
		bool opened = false;
		for (int i = 0; i < 6 && !opened; i++)
		{
			BossScript.bossDeathDelegate(false, boss.bossID, WeaponID.None, boss.head);
			for (float t = 0f; t < 8f && !opened; t += 0.5f)
			{
				EngineHost.RunFor(0.5f);
				opened = hatch.bottomWall.isTrigger;
			}
		}
		Assert.True(opened);
		Assert.Equal(Color.white, hatch.hatchSprite.color);

		for (float t = 0f; t < 12f && scene.GetCurrentBoss() == boss; t += 0.5f)
		{
			EngineHost.RunFor(0.5f);
		}

		Assert.NotSame(boss, scene.GetCurrentBoss());
		Assert.NotNull(boss.GetComponent<SpaceshipEjectBossScript>());
		Assert.False(hatch.bottomWall.isTrigger);
	}

	[Fact]
	public void HauntedHouseATapOpensTheStandingCoffin()
	{
		HauntedHouseStageScript house = LoadStage<HauntedHouseStageScript>(StageID.HauntedHouse);
		VerticalCoffinScript coffin = house.standingCoffin.GetComponent<VerticalCoffinScript>();
		Vector3 lid = coffin.coffinLid.transform.localPosition;

		TapAt(coffin.transform.position);

		Assert.Equal(10, coffin.gameObject.layer);
		Assert.NotEqual(lid, coffin.coffinLid.transform.localPosition);
	}
}
