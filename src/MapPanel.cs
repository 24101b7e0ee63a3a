using UnityEngine;

/// <summary>
/// The map that the HUD's map button opens over the play scene. Each stage button
/// (a MapStageScript with a tk2dButton) opens the panel for its stage's state; an Unlocked stage
/// is chosen at once and the map closes. The close button brings back the stage the map was
/// opened from.
/// </summary>
public class MapPanel : MonoBehaviour
{
	public GameObject lockedPanelPrefab;
	public GameObject unavailablePanelPrefab;
	/// <summary>
	/// Also used by MapStageLockedPanelScript once a build with coins has started.
	/// </summary>
	public GameObject constructionPanel;
	public GameObject pirateShip;
	public tk2dButton closeButton;
	/// <summary>
	/// Where the pirate ship waits, relative to its place on the map, until the chest game unlocks.
	/// </summary>
	public Vector3 pirateShipOutOffset = new Vector3(3f, 0f, 0f);

	private StageID previousStageID = StageID.None;
	private Vector3 pirateShipInPos;
	private GameObject currentPanel;

	void Awake()
	{
		// The narrator finds the map by this name.
		gameObject.name = "Map Panel";
		// The stage that was showing, which the close button brings back.
		previousStageID = PlayScene.instance.GetCurrentStageID();
	}

	void Start()
	{
		MapStageScript[] stages = GetComponentsInChildren<MapStageScript>();
		for (int i = 0; i < stages.Length; i++)
		{
			tk2dButton stageButton = stages[i].GetComponent<tk2dButton>();
			if (stageButton != null)
			{
				stageButton.ButtonPressedEvent += StageButtonHandler;
				stageButton.viewCamera = PlayScene.instance.HUDCamera;
			}
		}
		if (closeButton != null)
		{
			closeButton.ButtonPressedEvent += CloseButtonHandler;
			closeButton.viewCamera = PlayScene.instance.HUDCamera;
		}
		if (pirateShip != null)
		{
			pirateShipInPos = pirateShip.transform.localPosition;
			tk2dButton shipButton = pirateShip.GetComponent<tk2dButton>();
			if (shipButton != null)
			{
				shipButton.ButtonPressedEvent += PirateShipButtonHandler;
				shipButton.viewCamera = PlayScene.instance.HUDCamera;
			}
			// Below the chest game level the ship stays off the map; the narrator sails it in when
			// the level is reached.
			if (GameModel.instance.playerInfo.level < GHConst.LEVEL_TO_UNLOCK_CHEST_GAME)
			{
				pirateShip.transform.localPosition = pirateShipInPos + pirateShipOutOffset;
			}
		}
	}

	public void MovePirateShipIn(float iDuration)
	{
		if (pirateShip != null)
		{
			pirateShip.transform.localPosition = pirateShipInPos + pirateShipOutOffset;
			GHTool.MoveTo(pirateShip, pirateShipInPos, iDuration);
		}
	}

	private void StageButtonHandler(tk2dButton iSender)
	{
		MapStageScript mapStage = iSender.GetComponent<MapStageScript>();
		StageInfo stageInfo = GameModel.instance.GetStageInfo(mapStage.stageID);
		if (stageInfo == null)
		{
			return;
		}
		GHTool.PlaySound(Sound.soundButtonClick);
		switch (stageInfo.stageState)
		{
		case StageState.Unlocked:
			CloseMap(mapStage.stageID);
			break;
		case StageState.Locked:
			ShowStagePanel(lockedPanelPrefab, mapStage);
			break;
		case StageState.Constructing:
			ShowStagePanel(constructionPanel, mapStage);
			break;
		case StageState.Unavailable:
			ShowStagePanel(unavailablePanelPrefab, mapStage);
			break;
		}
	}

	/// <summary>
	/// One stage panel at a time, placed like the construction panel, 0.7 units nearer the camera.
	/// The panel's script may sit below the panel's root.
	/// </summary>
	private void ShowStagePanel(GameObject iPanelPrefab, MapStageScript iMapStage)
	{
		if (iPanelPrefab == null)
		{
			return;
		}
		if (currentPanel != null)
		{
			Destroy(currentPanel);
		}
		currentPanel = Instantiate(iPanelPrefab) as GameObject;
		currentPanel.transform.parent = transform;
		currentPanel.transform.localPosition = Vector3.zero + Vector3.back * 0.7f;
		MapStagePanelScript panelScript = currentPanel.GetComponentInChildren<MapStagePanelScript>();
		if (panelScript != null)
		{
			panelScript.InitializePanel(iMapStage.stageID, iMapStage);
		}
	}

	private void CloseButtonHandler(tk2dButton iSender)
	{
		GHTool.PlaySound(Sound.soundButtonClick);
		CloseMap(previousStageID);
	}

	private void PirateShipButtonHandler(tk2dButton iSender)
	{
		if (GameModel.instance.playerInfo.level >= GHConst.LEVEL_TO_UNLOCK_CHEST_GAME)
		{
			GHTool.PlaySound(Sound.soundButtonClick);
			CloseMap(previousStageID);
			PlayScene.instance.InstantiateChestGame();
		}
	}

	/// <summary>
	/// Loads the stage through the stage handler; the play scene brings the boss back once the
	/// stage is in.
	/// </summary>
	private void CloseMap(StageID iStageID)
	{
		GameModel.instance.playerInfo.lastSelectedMap = false;
		if (iStageID == StageID.None)
		{
			PlayScene.instance.LoadDefaultStage();
		}
		else
		{
			PlayScene.instance.SelectStage(iStageID);
		}
		Destroy(gameObject);
	}
}
