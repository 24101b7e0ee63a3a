using UnityEngine;

/// <summary>
/// The Arcade stage: it keeps the score of its machines, lets one coin game at a time run, and
/// shows allMachinesPlayedObject once the player has played the hadoken, laser gun and mole
/// machines (each sets its Arcade saved var to 1 before calling checkAllMech).
/// </summary>
public class ArcadeStageScript : StageScript
{
	public SpriteText scoreText;
	public GameObject allMachinesPlayedObject;

	private int score = 0;
	private bool isMachineRunning = false;

	protected override void Start()
	{
		base.Start();
		UpdateScoreText();
		if (allMachinesPlayedObject != null)
		{
			allMachinesPlayedObject.SetActive(false);
		}
		checkAllMech();
	}

	public void arcadeUpdateScore(int iPoints)
	{
		score += iPoints;
		UpdateScoreText();
	}

	private void UpdateScoreText()
	{
		if (scoreText != null)
		{
			scoreText.Text = score.ToString();
		}
	}

	public bool canTurnOnMachine()
	{
		return !isMachineRunning;
	}

	public void disableMachine()
	{
		isMachineRunning = true;
	}

	public void enableMachine()
	{
		isMachineRunning = false;
	}

	public void checkAllMech()
	{
		GameModel model = GameModel.instance;
		bool playedHadoken = model.GetStageSavedVar(StageID.Arcade, StageSavedVar.PlaygroundTestPylonFlicked) != 0;
		bool playedLaserGun = model.GetStageSavedVar(StageID.Arcade, StageSavedVar.HallwayWeaponPart) != 0;
		bool playedMole = model.GetStageSavedVar(StageID.Arcade, StageSavedVar.HallwayLastGoodBundleVersion) != 0;
		if (playedHadoken && playedLaserGun && playedMole && allMachinesPlayedObject != null)
		{
			allMachinesPlayedObject.SetActive(true);
		}
	}
}
