using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The play field: holds the cameras and the stage, bundle, weapon and boss handlers, and passes
/// their members on to the rest of the game through PlayScene.instance.
/// </summary>
public class PlayScene : MonoBehaviour
{
	public static PlayScene instance;

	public Camera mainCamera;
	public Camera HUDCamera;
	public Camera FPSCamera;
	public CameraScript mainCameraScript;
	public ComboScript comboController;
	public WhiteLightController whiteLightController;

	public GameObject coinPrefab;
	public GameObject stageDropItemPrefab;
	public GameObject gameDropItemPrefab;
	public GameObject chestGamePrefab;
	public GameObject customBossImageCropperPrefab;
	public GameObject draggingDotPrefab;

	private StageHandler stageHandler;
	private BundleHandler bundleHandler;
	private WeaponManagerHandler weaponManagerHandler;
	private BossHandler bossHandler;
	private PlaySceneController playSceneController;

	private List<StageDropItemScript> dropItems = new List<StageDropItemScript>();
	private List<PlaySceneCover> playSceneCovers = new List<PlaySceneCover>();

	private float alterTimeEnd = -1f;

	private bool isDraggingDots = false;
	private bool isDraggingGoldDots = false;
	private Vector3 draggingDotsStartPos;
	private GameObject[] draggingDots;
	private bool isInsertingCoin = false;
	private float insertCoinTime;
	private string pickedPhotoPath;

	// Items dropped at once are capped; their amounts are split among them.
	private const int MAX_DROP_ITEM_COUNT = 10;
	private const float DROP_ITEM_Z = -0.54f;
	private const int DRAGGING_DOT_COUNT = 8;

	private void Awake()
	{
		instance = this;

		stageHandler = AddHandler<StageHandler>();
		bundleHandler = AddHandler<BundleHandler>();
		weaponManagerHandler = AddHandler<WeaponManagerHandler>();
		bossHandler = AddHandler<BossHandler>();
		playSceneController = AddHandler<PlaySceneController>();

		StageHandler.stageChangedDelegate += StageChangedHandler;
		GHPluginHandler.photoChooserSucceededEvent += PhotoChooserSucceededHandler;
		GHPluginHandler.cameraPhotoSucceededEvent += CameraPhotoSucceededHandler;
	}

	private T AddHandler<T>() where T : Component
	{
		T handler = GetComponent<T>();
		if (handler == null)
		{
			handler = gameObject.AddComponent<T>();
		}
		return handler;
	}

	private void Start()
	{
		stageHandler.LoadDefaultStage();
	}

	private void Update()
	{
		// AlterTime's duration is counted in real time, so slow motion does not stretch it.
		if (alterTimeEnd > 0 && Time.realtimeSinceStartup >= alterTimeEnd)
		{
			alterTimeEnd = -1f;
			Time.timeScale = 1f;
		}

		if (isDraggingDots)
		{
			UpdateDraggingDots();
		}
	}

	private void OnDestroy()
	{
		StageHandler.stageChangedDelegate -= StageChangedHandler;
		GHPluginHandler.photoChooserSucceededEvent -= PhotoChooserSucceededHandler;
		GHPluginHandler.cameraPhotoSucceededEvent -= CameraPhotoSucceededHandler;
		if (instance == this)
		{
			instance = null;
		}
	}

	// A stage that loads with no boss on the field gets one at its spawn point.
	private void StageChangedHandler(StageID iStageID)
	{
		if (instance == this && bossHandler.GetCurrentBoss() == null)
		{
			bossHandler.SpawnBoss(bossHandler.lastBossID, GetBossSpawnPos());
		}
	}

	private Vector3 GetBossSpawnPos()
	{
		StageScript stage = GetCurrentStage();
		if (stage != null)
		{
			return stage.defaultSpawnPos;
		}
		return new Vector3(0, 0, GHConst.BOSS_Z);
	}

	#region Stage

	public StageScript GetCurrentStage()
	{
		return stageHandler.GetCurrentStage();
	}

	public StageID GetCurrentStageID()
	{
		return stageHandler.GetCurrentStageID();
	}

	public bool IsBackWall(Vector3 iPos)
	{
		return stageHandler.IsBackWall(iPos);
	}

	public void SelectStage(StageID iStageID)
	{
		stageHandler.SelectStage(iStageID);
	}

	public void LoadDefaultStage()
	{
		stageHandler.LoadDefaultStage();
	}

	public void LoadStageFromAssetBundleRequested(AssetBundleRequest iAssetBundleRequested, StageID iStageID)
	{
		stageHandler.LoadStageFromAssetBundleRequested(iAssetBundleRequested, iStageID);
	}

	public float getStageFloorY()
	{
		StageScript stage = GetCurrentStage();
		if (stage == null)
		{
			return 0f;
		}
		return stage.floorY;
	}

	public float getStageRoofY()
	{
		StageScript stage = GetCurrentStage();
		if (stage == null)
		{
			return 0f;
		}
		return stage.roofY;
	}

	public bool IsStageBundled(StageID iStageID)
	{
		return bundleHandler.IsStageBundled(iStageID);
	}

	public bool IsStageLoadable(StageID iStageID)
	{
		return bundleHandler.IsStageLoadable(iStageID);
	}

	public void RequestStageFromBundle(StageID iStageID)
	{
		bundleHandler.RequestStageFromBundle(iStageID);
	}

	public void PreLoadStage(StageID iStageID)
	{
		bundleHandler.InitStagePreload(iStageID);
	}

	public void CreateLoadingScreen()
	{
		bundleHandler.CreateLoadingScreen();
	}

	#endregion

	#region Weapons and touch

	public void SelectWeapon(WeaponID iWeaponID)
	{
		weaponManagerHandler.SelectWeapon(iWeaponID);
	}

	public void SwapPreviousWeapon()
	{
		weaponManagerHandler.SwapPreviousWeapon();
	}

	public void RemovePermanentWeapon(WeaponID iWeaponID)
	{
		weaponManagerHandler.RemovePermanentWeapon(iWeaponID);
	}

	public WeaponID GetCurrentWeaponID()
	{
		return weaponManagerHandler.GetCurrentWeaponID();
	}

	public GameObject InstantiateManagedGO(GameObject iPrefab, Vector3 iPosition, Quaternion iRotation)
	{
		GameObject go = WeaponManagerHandler.InstantiateWeapon(iPrefab, iPosition);
		if (go != null)
		{
			go.transform.rotation = iRotation;
		}
		return go;
	}

	public void WeaponAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		weaponManagerHandler.WeaponAction(iTouchedGO, iBeganPos, iEndedPos, iTouchType);
	}

	public bool IsPlaySceneDraggingDisabled()
	{
		return weaponManagerHandler.IsPlaySceneDraggingDisabled();
	}

	/// <summary>
	/// The object under a screen point, seen through the main camera. HUD, map, untouchable and
	/// wall layers are looked through.
	/// </summary>
	public GameObject PickGameObject(Vector3 iScreenPos)
	{
		Ray ray = mainCamera.ScreenPointToRay(iScreenPos);
		int ignoredLayers = (1 << GHConst.LAYER_HUD) | (1 << GHConst.LAYER_MAP) | (1 << GHConst.LAYER_NON_TOUCHABLE)
			| (1 << GHConst.LAYER_WALL) | (1 << GHConst.LAYER_WALL_FOR_EFFECTS) | (1 << (int)Layer.BackWall);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, ~ignoredLayers))
		{
			return hit.collider.gameObject;
		}
		return null;
	}

	public void swapDraggableObject(DraggableObject iOldObject, DraggableObject iNewObject)
	{
		playSceneController.SwapDraggableObject(iOldObject, iNewObject);
	}

	public void TouchEnded(int iTouchIndex, Vector3 iBeganPos, Vector3 iEndedPos)
	{
		playSceneController.TouchEnded(iTouchIndex, iBeganPos, iEndedPos);
	}

	#endregion

	#region Boss

	public BossScript GetBoss()
	{
		return bossHandler.GetCurrentBoss();
	}

	public BossScript GetCurrentBoss()
	{
		return bossHandler.GetCurrentBoss();
	}

	public Transform GetBossBodyTransform()
	{
		BossScript boss = GetCurrentBoss();
		if (boss == null)
		{
			return null;
		}
		return boss.bodyTransform;
	}

	public Transform GetBossHeadTransform()
	{
		BossScript boss = GetCurrentBoss();
		if (boss == null)
		{
			return null;
		}
		return boss.headTransform;
	}

	public BossScript SpawnBoss(BossID iBossID, Vector3 iPosition)
	{
		return bossHandler.SpawnBoss(iBossID, iPosition);
	}

	public void SwitchBoss(BossID iBossID)
	{
		// The custom boss is the costume boss wearing the saved face; the costume switches the boss.
		if (iBossID == BossID.BossCustom && CustomBossImageCropperScript.WearSavedFace())
		{
			return;
		}
		bossHandler.SwitchBoss(iBossID, GetBossSpawnPos());
	}

	public void SwitchBoss(BossID iBossID, Vector3 iPosition)
	{
		bossHandler.SwitchBoss(iBossID, iPosition);
	}

	public void RemoveBoss(BossScript iBossScript, bool iDestroy)
	{
		bossHandler.RemoveBoss(iBossScript, iDestroy);
	}

	public void ReviveBoss()
	{
		BossScript boss = GetCurrentBoss();
		if (boss != null)
		{
			boss.ReviveBoss();
		}
	}

	#endregion

	#region Screen effects

	/// <summary>
	/// Slow motion: iTimeScale for iDuration seconds of real time.
	/// </summary>
	public void AlterTime(float iTimeScale, float iDuration)
	{
		Time.timeScale = iTimeScale;
		alterTimeEnd = Time.realtimeSinceStartup + iDuration;
	}

	public bool isPlaySceneBlocked
	{
		get { return playSceneCovers.Count > 0; }
	}

	public void UpdatePlaySceneCovers(PlaySceneCover iPlaySceneCover, bool iIsCovered)
	{
		if (iIsCovered)
		{
			if (!playSceneCovers.Contains(iPlaySceneCover))
			{
				playSceneCovers.Add(iPlaySceneCover);
			}
		}
		else
		{
			playSceneCovers.Remove(iPlaySceneCover);
		}
	}

	#endregion

	#region Drops

	public void DropCoinsOnGround(float iAmount)
	{
		DropItemsOnGround(RewardType.Coins, iAmount);
	}

	public void DropDiamondsOnGround(int iAmount)
	{
		DropItemsOnGround(RewardType.Diamonds, iAmount);
	}

	public void DropHeartsOnGround(int iAmount)
	{
		DropItemsOnGround(RewardType.Heart, iAmount);
	}

	public void DropXPOnGround(int iAmount)
	{
		DropItemsOnGround(RewardType.Xp, iAmount);
	}

	/// <summary>
	/// Coins and diamonds are CoinScript pick-ups, which read the touches themselves; hearts and
	/// XP are StageDropItemScript pick-ups, which this scene touches.
	/// </summary>
	private void DropItemsOnGround(RewardType iRewardType, float iAmount)
	{
		if (iAmount <= 0)
		{
			return;
		}
		bool isCoin = iRewardType == RewardType.Coins || iRewardType == RewardType.Diamonds;
		GameObject prefab = isCoin ? coinPrefab : stageDropItemPrefab;
		if (prefab == null)
		{
			Debug.LogError("No prefab to drop " + iRewardType);
			return;
		}

		// Whole amounts drop one item each, up to the cap; a fraction drops as a single item.
		int count = Mathf.Clamp(Mathf.FloorToInt(iAmount), 1, MAX_DROP_ITEM_COUNT);
		float amountEach = iAmount / count;

		Vector3 dropPos = GetBossSpawnPos();
		Transform bossBody = GetBossBodyTransform();
		if (bossBody != null)
		{
			dropPos = bossBody.position;
		}
		dropPos.z = DROP_ITEM_Z;

		for (int i = 0; i < count; i++)
		{
			Vector3 pos = dropPos + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(0f, 0.2f), 0);
			GameObject item = Instantiate(prefab, pos, Quaternion.identity) as GameObject;

			CoinScript coinScript = item.GetComponent<CoinScript>();
			if (coinScript != null)
			{
				coinScript.coinAmount = amountEach;
				coinScript.isDiamond = iRewardType == RewardType.Diamonds;
			}
			StageDropItemScript dropItemScript = item.GetComponent<StageDropItemScript>();
			if (dropItemScript != null)
			{
				dropItemScript.iRewardType = iRewardType;
				dropItemScript.amount = amountEach;
				AddDropItemToArray(dropItemScript);
			}

			item.rigidbody.AddForce(new Vector3(Random.Range(-60f, 60f), Random.Range(120f, 200f), 0), ForceMode.Acceleration);
		}
	}

	public void AddDropItemToArray(StageDropItemScript iDropItem)
	{
		dropItems.Add(iDropItem);
	}

	/// <summary>
	/// A new touch offers itself to every dropped item still lying on the field.
	/// </summary>
	public void TouchDropItems(Vector3 iTouchPos)
	{
		dropItems.RemoveAll(item => item == null);
		foreach (StageDropItemScript item in dropItems.ToArray())
		{
			item.TouchBegan(iTouchPos);
		}
	}

	#endregion

	#region Dragging dots and coins

	/// <summary>
	/// Dots run from iStartPos to the finger while it is down; gold dots carry a coin.
	/// </summary>
	public void StartDraggingDots(Vector3 iStartPos, bool iShouldRewardGold)
	{
		StopDraggingDots();
		isDraggingDots = true;
		isDraggingGoldDots = iShouldRewardGold;
		draggingDotsStartPos = iStartPos;
		draggingDotsStartPos.z = GHConst.PLAYSCENE_DOT_Z;

		if (draggingDotPrefab != null)
		{
			draggingDots = new GameObject[DRAGGING_DOT_COUNT];
			for (int i = 0; i < DRAGGING_DOT_COUNT; i++)
			{
				draggingDots[i] = Instantiate(draggingDotPrefab, draggingDotsStartPos, Quaternion.identity) as GameObject;
				tk2dSprite dotSprite = draggingDots[i].GetComponent<tk2dSprite>();
				if (dotSprite != null)
				{
					dotSprite.color = isDraggingGoldDots ? Color.yellow : Color.white;
				}
			}
		}
	}

	public void StopDraggingDots()
	{
		isDraggingDots = false;
		if (draggingDots != null)
		{
			foreach (GameObject dot in draggingDots)
			{
				if (dot != null)
				{
					Destroy(dot);
				}
			}
			draggingDots = null;
		}
	}

	private void UpdateDraggingDots()
	{
		Vector3 fingerPos;
		if (draggingDots == null || !playSceneController.GetFirstTouchPos(out fingerPos))
		{
			return;
		}
		fingerPos.z = GHConst.PLAYSCENE_DOT_Z;
		for (int i = 0; i < draggingDots.Length; i++)
		{
			if (draggingDots[i] != null)
			{
				draggingDots[i].transform.position = Vector3.Lerp(draggingDotsStartPos, fingerPos, (float)(i + 1) / draggingDots.Length);
			}
		}
	}

	/// <summary>
	/// The coin goes into the machine that the finger is lifted on.
	/// </summary>
	public void InsertCoin()
	{
		isInsertingCoin = true;
		insertCoinTime = Time.time;
	}

	/// <summary>
	/// Called by the touch loop when a finger is lifted: ends the dots and hands a coin being
	/// inserted to the InsertCoinScript under the finger, if any.
	/// </summary>
	public void DraggingTouchEnded(GameObject iReleasedOnGO)
	{
		// A touch lifted in the frame the coin was taken is the tap on the coin icon itself.
		if (isInsertingCoin && Time.time == insertCoinTime)
		{
			return;
		}
		StopDraggingDots();
		if (!isInsertingCoin)
		{
			return;
		}
		isInsertingCoin = false;
		for (Transform t = iReleasedOnGO != null ? iReleasedOnGO.transform : null; t != null; t = t.parent)
		{
			InsertCoinScript insertCoinScript = t.GetComponent<InsertCoinScript>();
			if (insertCoinScript != null)
			{
				insertCoinScript.InsertCoinAction();
				return;
			}
		}
	}

	#endregion

	#region Scene lifecycle

	/// <summary>
	/// Clears the weapons, rebuilds the stage and stands a living boss up again at its spawn point.
	/// </summary>
	public void ResetPlayScene()
	{
		weaponManagerHandler.ResetWeapons();
		BossScript boss = GetCurrentBoss();
		if (boss != null && !boss.IsBossDead())
		{
			bossHandler.RemoveBoss(boss, true);
		}
		stageHandler.ResetStage();
	}

	/// <summary>
	/// Clears the weapons before the map opens. The boss stays, as the game's code asks for it
	/// while the map shows, and so does the stage under it, until the stage chosen replaces it.
	/// </summary>
	public void UnloadPlayScene()
	{
		weaponManagerHandler.ResetWeapons();
		StopDraggingDots();
		isInsertingCoin = false;
	}

	public void InstantiateChestGame()
	{
		GameObject chestGameGO = Instantiate(chestGamePrefab) as GameObject;
		if (GHTool.hud != null)
		{
			chestGameGO.transform.parent = GHTool.hud.transform;
		}
		chestGameGO.transform.localPosition = new Vector3(0f, 0f, GHConst.CHEST_GAME_Z);
	}

	private void PhotoChooserSucceededHandler(string iPath)
	{
		pickedPhotoPath = iPath;
		StartCoroutine(GotImageAndroidEnum(true));
	}

	private void CameraPhotoSucceededHandler(string iPath)
	{
		pickedPhotoPath = iPath;
		StartCoroutine(GotImageAndroidEnum(false));
	}

	/// <summary>
	/// Opens the face cropper on the photo just picked, or else on the saved boss face.
	/// </summary>
	public IEnumerator GotImageAndroidEnum(bool iFromLibrary)
	{
		// One frame for the loading screen to show.
		yield return null;

		string path = pickedPhotoPath;
		pickedPhotoPath = null;
		if (string.IsNullOrEmpty(path))
		{
			path = GameModel.instance.playerInfo.CUSTOM_FACE_PATH;
		}
		if (!File.Exists(path))
		{
			Debug.LogWarning("No boss face image at " + path);
			yield break;
		}

		Texture2D image = new Texture2D(2, 2);
		image.LoadImage(File.ReadAllBytes(path));

		GameObject cropperGO = Instantiate(customBossImageCropperPrefab) as GameObject;
		if (GHTool.hud != null)
		{
			cropperGO.transform.parent = GHTool.hud.transform;
		}
		cropperGO.GetComponent<CustomBossImageCropperScript>().SetImage(image, iFromLibrary);
	}

	#endregion
}
