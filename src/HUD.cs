/*
 * Runs the in-game heads-up display: a slide-in menu with weapon, boss and store tabs, the coin,
 * diamond and heart readouts, upgrade mode, the workshop, objective markers and a row of kill
 * counters. Awake hooks the buttons and a set of static game and model delegates. Start lays out
 * the pieces for the current screen, fills the three tabs and closes the menu. OnDestroy detaches
 * the static delegates. Menu items are kept in arrays indexed by WeaponID, BankItemID and BossID,
 * so callbacks and model events find their item by ID. Most show and hide actions tween a piece
 * between an in and an out position, and the static isMenuOpen flag and the upgrade-mode flag
 * decide which path a click or event takes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HUD : MonoBehaviour
{
	/// <summary>
	/// Static, so every HUD instance shares it, and it is read through IsCurrentlyShowingWorkshop.
	/// ShowWorkshop sets it as soon as a workshop is requested, even while the first instance is
	/// still being created, and only ClosedWorkshopHandler clears it. Callers test it so that a
	/// second tap does not open the workshop again.
	/// </summary>
	private static bool isShowingWorkshop;

	/// <summary>
	/// The confirmation, alert, ad, funding and check-box prefabs go to GHTool.InitPanels in Awake.
	/// Most of the other prefabs are instantiated here when a panel, list item, icon or the map is
	/// needed.
	/// </summary>
	public GameObject prefabConfirmationPanel;

	public GameObject prefabAlertPanel;

	public GameObject prefabBattleRunAdPanel;

	public GameObject prefabFundingPanel;

	public GameObject prefabCheckBoxPanel;

	public GameObject prefabDimScreen;

	public GameObject prefabMap;

	public GameObject prefabWorkshopPanel;

	public GameObject prefabPowerUpPanel;

	public GameObject prefabWeaponMenuItem;

	public GameObject prefabBossMenuItem;

	public GameObject prefabBossMenuBanner;

	public GameObject prefabLevelUpPanel;

	public GameObject prefabOptionPanel;

	public GameObject prefabStoreItemHot;

	public GameObject prefabStoreItemBoss;

	/// <summary>
	/// OpenMenu slides this panel to MAIN_MENU_IN_POS and CloseMenu slides it to MAIN_MENU_OUT_POS.
	/// </summary>
	public GameObject mainMenuPanel;

	public tk2dButton openMenuButton;

	public tk2dButton closeMenuButton;

	public tk2dButton heartMenuButton;

	public tk2dButton objectiveMenuButton;

	public tk2dButton optionButton;

	public tk2dButton randomWeaponButton;

	public tk2dSprite randomWeaponIcon;

	public tk2dButton swapWeaponButton;

	public tk2dButton resetButton;

	public tk2dButton upgradeWeaponButton;

	public tk2dButton mapButton;

	public tk2dSprite mapButtonBackground;

	/// <summary>
	/// Its collider is on only while the menu is open. EnableHitBox places it in world space beside
	/// the camera view.
	/// </summary>
	public GameObject hitBossBox;

	public GameObject hitBossBoxJoint;

	public GameObject hudSideLeft;

	public GameObject hudSideRight;

	public GameObject hudBottom;

	public GameObject hudCenter;

	public GameObject statsBarBG;

	public GameObject multiplierBar;

	/// <summary>
	/// SetBlackBoxPosition moves these four bars only on Android. On other platforms they keep
	/// their scene positions.
	/// </summary>
	public Transform blackBarTop;

	public Transform blackBarBottom;

	public Transform blackBarLeft;

	public Transform blackBarRight;

	public tk2dButton coinButton;

	public SpriteText coinText;

	public SpriteText diamondText;

	public SpriteText heartText;

	/// <summary>
	/// Trades 25 diamonds for 15 hearts in HeartBuyingButtonHandler. Start writes the same two
	/// numbers into the two labels below.
	/// </summary>
	public tk2dButton heartBuyingButton;

	public SpriteText heartBuyingButtonHeartText;

	public SpriteText heartBuyingButtonDiamondText;

	public GameObject playerRankGO;

	public SpriteText rankText;

	public SpriteText levelText;

	/// <summary>
	/// LoadHudXPInfo and UpdateXPHandler set its x scale to the XP percentage, from 0 to 100.
	/// </summary>
	public tk2dSprite XPBar;

	/// <summary>
	/// The last tab passed to SelectHUDTab. UpdateIAPPromotionPanelPos, EnterUpgradeMode and
	/// ExitUpgradeMode read it.
	/// </summary>
	private HUDTab currentHUDTab;

	public tk2dButton weaponTab;

	public tk2dButton bossTab;

	public tk2dButton storeTab;

	public tk2dSprite tabButtonHighlight;

	public SpriteText weaponTabLabel;

	public SpriteText bossTabLabel;

	public SpriteText storeTabLabel;

	public GameObject weaponPanel;

	public GameObject storePanel;

	public GameObject bossPanel;

	/// <summary>
	/// Set by SelectWeaponCategory. It is the index of the scroll list that sits at
	/// SCROLL_LIST_IN_POS.
	/// </summary>
	private WeaponCategory currentWeaponCategory;

	/// <summary>
	/// While true, ClickWeaponAction sends weapon taps to UpgradeWeapon instead of SelectWeapon.
	/// EnterUpgradeMode sets it only when some weapon qualified, and ExitUpgradeMode clears it.
	/// </summary>
	private bool isInUpgradeMode;

	private StoreCategory currentStoreCategory;

	public UIScrollList bankScrollList;

	public UIScrollList bossScrollList;

	public tk2dSprite infoStageThumb;

	public SpriteText infoStageName;

	public GameObject objectivePanel;

	public tk2dSprite objectiveMenuExMark;

	/// <summary>
	/// ShowNextFnKillCounter lights these one at a time and indexes up to element 7, so the array
	/// needs at least eight entries.
	/// </summary>
	public GameObject[] fnKillCounters;

	private int showNextCounter;

	public tk2dButton workshopMenuButton;

	public SpriteText workshopLabel;

	/// <summary>
	/// InstantiateWorkshop creates it on first use, and later calls reuse it. ClosedWorkshopHandler
	/// parks it off screen. SetFont destroys it, so the next ShowWorkshop builds a new one.
	/// </summary>
	private WorkshopHandler workshopHandler;

	/// <summary>
	/// Built from a Resources prefab when a promotion turns on, and destroyed two seconds after it
	/// turns off.
	/// </summary>
	private IAPPromotionPanelScript iAPPromotionPanel;

	public tk2dButton inGameFreeRewardButton;

	public tk2dSprite inGameFreeRewardIcon;

	public SpriteText inGameFreeRewardLabel;

	public SpriteText inGameFreeRewardAmount;

	/// <summary>
	/// Whether the free-reward button is in view. It stops the button from being shown twice and
	/// lets BossWokeUpHandler count an offer that went untouched.
	/// </summary>
	private bool isIGFRShowing;

	/// <summary>
	/// Its collider is switched on to block touches, either for a set time through
	/// BlockTouchForTime or on demand through BlockTouch.
	/// </summary>
	public GameObject blockTouchBox;

	/// <summary>
	/// Holds the list row being built in LoadBossTab or LoadBanner. After LoadBossTab it refers to
	/// the last row added.
	/// </summary>
	private GameObject bossContainer;

	/// <summary>
	/// Set once the custom-boss banner row exists, so UpdateXPHandler adds the banner only when
	/// LoadBossTab did not.
	/// </summary>
	public bool showingBanner;

	/// <summary>
	/// Static, so IsMenuOpen and all instances share it. OpenMenu and CloseMenu set it before their
	/// tweens start, so handlers that run during a tween already see the new state.
	/// </summary>
	private static bool isMenuOpen;

	/// <summary>
	/// Static fields are initialized before instance fields, so the out positions below that copy
	/// OFF_SCREEN receive its value.
	/// </summary>
	private static Vector3 OFF_SCREEN = GHConst.POS_OFF_SCREEN;

	/// <summary>
	/// Public and static, yet InitHUDPosition overwrites both open-button positions for the current
	/// screen. A reader therefore sees the layout value only after a HUD has started.
	/// </summary>
	public static Vector3 OPEN_BUTTON_IN_POS = new Vector3(1.57f, 0.84f, 0.1f);

	public static Vector3 OPEN_BUTTON_OUT_POS = new Vector3(100.57f, 0.84f, 0.1f);

	/// <summary>
	/// These are the default layout. InitHUDPosition overwrites many of them per platform and
	/// screen ratio before placing the pieces, so change them together with its branches.
	/// </summary>
	private Vector3 MAIN_MENU_IN_POS = new Vector3(1.099f, 0f, 0f);

	private Vector3 MAIN_MENU_OUT_POS = new Vector3(4f, 0f, 0f);

	private Vector3 CLOSE_BUTTON_IN_POS = new Vector3(-0.692f, 0f, 0.5f);

	private Vector3 CLOSE_BUTTON_OUT_POS = new Vector3(-0.692f, 4f, 0.5f);

	private Vector3 CLOSE_BUTTON_SCALE = new Vector3(1f, 1f, 1f);

	private Vector3 HEART_BUTTON_IN_POS = new Vector3(-1.313f, 0.834f, -0.4f);

	private Vector3 HEART_BUTTON_OUT_POS = new Vector3(-1.313f, 1.4f, -0.4f);

	private Vector3 OPTION_BUTTON_IN_POS = new Vector3(-1.03f, 0.834f, -0.4f);

	private Vector3 OPTION_BUTTON_OUT_POS = new Vector3(-1.03f, 1.4f, -0.4f);

	private Vector3 OBJECTIVE_BUTTON_IN_POS = new Vector3(-1.6f, 0.834f, -0.4f);

	private Vector3 OBJECTIVE_EX_MARK_POS = new Vector3(-1.53f, 0.91f, -0.42f);

	private Vector3 RANDOM_WEAPON_BUTTON_IN_POS = new Vector3(-1.313f, 0.834f, -0.3f);

	private Vector3 RANDOM_WEAPON_BUTTON_OUT_POS = new Vector3(-1.313f, 1.4f, -0.3f);

	private Vector3 SWAP_WEAPON_BUTTON_IN_POS = new Vector3(-1.313f, 0.834f, -0.4f);

	private Vector3 SWAP_WEAPON_BUTTON_OUT_POS = new Vector3(-1.313f, 1.4f, -0.4f);

	private Vector3 COIN_HIDE_POS = new Vector3(1.2f, 1.4f, -0.4f);

	private Vector3 COIN_IN_POS = new Vector3(0.213f, 0.853f, -0.4f);

	private Vector3 COIN_OUT_POS = new Vector3(1.2f, 0.853f, -0.4f);

	private Vector3 DIAMOND_IN_POS = new Vector3(0.214f, 0.683f, -0.4f);

	private Vector3 DIAMOND_FLY_IN_POS = new Vector3(1.2f, 0.683f, -0.4f);

	private Vector3 DIAMOND_OUT_POS = new Vector3(3.1f, 0.683f, -0.4f);

	private Vector3 MULTIPLIER_BAR_IN_POS = new Vector3(-1.35f, 0.634f, -0.4f);

	private Vector3 MULTIPLIER_BAR_OUT_POS = new Vector3(-5.03f, 0.634f, -0.4f);

	private Vector3 IN_GAME_FREE_REWARD_BUTTON_IN_POS = new Vector3(0f, 0.86f, -0.4f);

	private Vector3 IN_GAME_FREE_REWARD_BUTTON_OUT_POS = new Vector3(0f, 2f, -0.4f);

	private Vector3 MAP_IN_POS = new Vector3(0f, 3.111f, -5f);

	private Vector3 OBJECTIVE_PANEL_IN_POS = new Vector3(0f, 0f, -2f);

	private Vector3 OBJECTIVE_PANEL_OUT_POS = OFF_SCREEN;

	private Vector3 OPTION_PANEL_IN_POS = new Vector3(0f, 0f, -3f);

	private Vector3 TAB_PANEL_IN_POS = new Vector3(0f, 0f, 0f);

	private Vector3 TAB_PANEL_OUT_POS = OFF_SCREEN;

	private Vector3 SCROLL_LIST_IN_POS = new Vector3(0f, -0.135f, 0f);

	private Vector3 SCROLL_LIST_OUT_POS = OFF_SCREEN;

	private Vector3 MAP_BUTTON_IN_POS = new Vector3(-0.875f, 0.4f, -1.2f);

	private Vector3 PLAYER_RANK_BAR_POS = new Vector3(0f, 0f, 0f);

	private Vector3 HUD_RESET_BUTTON_POS = new Vector3(-0.57f, -0.91f, -1.2f);

	private Vector3 HUD_UPGRADE_BUTTON_POS = new Vector3(0.578f, -0.91f, -1.2f);

	private Vector3 HUD_SIDE_LEFT_POS = new Vector3(-0.639f, -0.13f, -1f);

	private Vector3 HUD_SIDE_RIGHT_POS = new Vector3(0.652f, -0.13f, -1f);

	private Vector3 HUD_BOTTOM_POS = new Vector3(0.005f, -0.907f, -1f);

	private Vector3 HUD_CENTER_POS = new Vector3(0f, -0.149f, 0.5f);

	private Vector3 HUD_CENTER_SCALE = new Vector3(1f, 4f, 1f);

	private Vector3 HUD_SIDE_LEFT_SCALE = new Vector3(1f, 1f, 1f);

	private Vector3 HUD_SIDE_RIGHT_SCALE = new Vector3(1f, 1f, 1f);

	private Vector3 HUD_STATS_BAR_BG_POS = OFF_SCREEN;

	/// <summary>
	/// Label color for the two unselected tabs. COLOR_REGULAR marks the selected tab.
	/// </summary>
	private Color COLOR_BROWN = new Color(0.4f, 0.23f, 0.15f, 1f);

	private Color COLOR_REGULAR = new Color(1f, 1f, 1f, 1f);

	/// <summary>
	/// Fully transparent. UpdateCategoryIconHandler uses it to hide a category's assemble icon.
	/// </summary>
	private Color COLOR_INVISIBLE = new Color(1f, 1f, 1f, 0f);

	private static float MIN_COIN_ANIMATION = 4f;

	private static float TOTAL_ANIMATION_TIME = 0.2f;

	private static float DELAY_PER_INCREMENT = 0.02f;

	/// <summary>
	/// 0.2 divided by 0.02, so about 10 steps.
	/// </summary>
	private static float TOTAL_INCREMENTS = TOTAL_ANIMATION_TIME / DELAY_PER_INCREMENT;

	/// <summary>
	/// Indexed by (int)WeaponCategory. SelectWeaponCategory pairs entry i with the i-th name of the
	/// WeaponCategory enum, so this array and weaponScrollList must follow the enum order and hold
	/// one entry per name.
	/// </summary>
	public tk2dButton[] weaponCategoryButton = new tk2dButton[GHConst.WEAPON_CATEGORY_COUNT];

	public UIScrollList[] weaponScrollList = new UIScrollList[GHConst.WEAPON_CATEGORY_COUNT];

	/// <summary>
	/// Indexed by (int)WeaponID and filled by LoadWeaponTab. The slot stays null for any ID that
	/// gets no menu item, including the one weapon ID that LoadWeaponTab always skips.
	/// </summary>
	private WeaponMenuItemScript[] weaponMenuItems = new WeaponMenuItemScript[GHConst.WEAPON_ID_COUNT];

	/// <summary>
	/// Indexed by (int)BankItemID, with the entries assigned in the inspector.
	/// DoneLoadingServerVarsHandler may destroy some of them, and after that Unity's null
	/// comparison treats those slots as null.
	/// </summary>
	public BankMenuItemScript[] bankMenuItems = new BankMenuItemScript[GHConst.BANK_ITEM_ID_COUNT];

	/// <summary>
	/// Indexed by (int)BossID and filled by LoadBossTab. BossCustom has no entry here because it
	/// uses the banner instead.
	/// </summary>
	private BossMenuItemScript[] bossMenuItems = new BossMenuItemScript[GHConst.BOSS_ID_COUNT];

	/// <summary>
	/// The custom-boss banner object. LoadBanner repoints it to the list item that the scroll list
	/// creates.
	/// </summary>
	public GameObject bannerGO
	{
		get;
		private set;
	}

	/// <summary>
	/// The last count passed to ShowNextFnKillCounter. This includes values above 8, which change
	/// nothing on screen.
	/// </summary>
	public int KillCounter
	{
		get;
		private set;
	}

	/// <summary>
	/// Unity runs this before Start, so every handler is attached before LoadWeaponTab invokes
	/// updateCategoryIconDelegate. The three tab buttons share one handler, and so do the five
	/// category buttons. Each handler reads an enum component on the pressed button, so the order
	/// in which the buttons are subscribed does not matter.
	/// </summary>
	private void Awake()
	{
		// Hands the shared dialog prefabs and this HUD's object to GHTool before any panel can be
		// requested.
		GHTool.InitPanels(prefabConfirmationPanel, prefabAlertPanel, prefabBattleRunAdPanel, prefabFundingPanel, base.gameObject, prefabCheckBoxPanel);
		weaponTab.ButtonPressedEvent += TabButtonHandler;
		storeTab.ButtonPressedEvent += TabButtonHandler;
		bossTab.ButtonPressedEvent += TabButtonHandler;
		weaponCategoryButton[0].ButtonPressedEvent += WeaponCategoryButtonHandler;
		weaponCategoryButton[2].ButtonPressedEvent += WeaponCategoryButtonHandler;
		weaponCategoryButton[3].ButtonPressedEvent += WeaponCategoryButtonHandler;
		weaponCategoryButton[1].ButtonPressedEvent += WeaponCategoryButtonHandler;
		weaponCategoryButton[4].ButtonPressedEvent += WeaponCategoryButtonHandler;
		// Bound to the press-down event, unlike the other buttons here, which react to a completed
		// press.
		coinButton.ButtonDownEvent += TouchCoinIconHandler;
		mapButton.ButtonPressedEvent += MapButtonHandler;
		// The map button hit-tests through the HUD camera.
		mapButton.viewCamera = PlayScene.instance.HUDCamera;
		openMenuButton.ButtonPressedEvent += OpenMenuButtonHandler;
		closeMenuButton.ButtonPressedEvent += CloseMenuButtonHandler;
		heartMenuButton.ButtonPressedEvent += HeartMenuButtonHandler;
		objectiveMenuButton.ButtonPressedEvent += ObjectiveMenuButtonButtonHandler;
		optionButton.ButtonPressedEvent += OptionButtonHandler;
		randomWeaponButton.ButtonPressedEvent += RandomWeaponButtonHandler;
		swapWeaponButton.ButtonPressedEvent += SwapWeaponButtonHandler;
		upgradeWeaponButton.ButtonPressedEvent += UpgradeWeaponButtonHandler;
		resetButton.ButtonPressedEvent += ResetButtonHandler;
		heartBuyingButton.ButtonPressedEvent += HeartBuyingButtonHandler;
		workshopMenuButton.ButtonPressedEvent += WorkshopMenuButtonHandler;
		inGameFreeRewardButton.ButtonPressedEvent += InGameFreeRewardButtonHandler;
		// These are static delegates, so the handlers stay attached after this component is gone
		// unless OnDestroy removes them.
		WeaponMenuItemScript.updateCategoryIconDelegate += UpdateCategoryIconHandler;
		WorkshopHandler.closedWorkshopDelegate += ClosedWorkshopHandler;
		BossScript.bossDeathDelegate += BossDeathHandler;
		BossScript.bossWokeUpDelegate += BossWokeUpHandler;
		BossScript.fnKillCountDelegate += ShowNextFnKillCounter;
		BossScript.fnCountDownDelegate += StartFnCountDown;
		BossInfo.bossUnlockedDelegate += BossUnlockedHandler;
		GameModel.updateDiamondsDelegate += UpdateDiamondsHandler2;
		GameModel.updateHeartsDelegate += UpdateHeartsHandler2;
		PlayerInfo.updateXPDelegate += UpdateXPHandler;
		StageHandler.stageChangedDelegate += StageChangedHandler;
		ObjectiveInfo.completeObjectiveDelegate += CompleteObjectiveHandler;
		ObjectivePanelScript.newEventInObjectivePanelDelegate += NewEventInObjectivePanelHandler;
		ObjectivePanelScript.closedObjectivePanelDelegate += ClosedObjectivePanelHandler;
		GameModel.instance.serverHandler.doneLoadingServerVarsDelegate += DoneLoadingServerVarsHandler;
		GameModel.changedLanguageDelegate += ChangedLanguageHandler;
		IAPHandler.iAPPromotionStateChangeDelegate += IAPPromotionStateChangeHandler;
		Narrator.unlockedWorkshopTutorialDelegate += UnlockedWorkshopTutorialHandler;
		SetBlackBoxPosition();
	}

	/// <summary>
	/// The order matters. Positions are set first. Then the tabs are filled, so weaponMenuItems and
	/// bankMenuItems exist before SelectHUDTab and CloseMenu walk those arrays through
	/// StartPulsatingIconHelper.
	/// </summary>
	private void Start()
	{
		InitHUDPosition();
		LoadWeaponTab();
		LoadBossTab();
		LoadStoreTab();
		isInUpgradeMode = false;
		SelectHUDTab(HUDTab.Weapon);
		SelectWeaponCategory(WeaponCategory.Office);
		// ShowObjectiveCompletedCount also raises the stored mark count by one, and
		// HideObjectiveCompletedCount lowers it by one.
		if (GameModel.instance.objectiveExMarkCount > 0)
		{
			ShowObjectiveCompletedCount();
		}
		else
		{
			HideObjectiveCompletedCount();
		}
		// Built the same way as in ChangeRandomButtonIcon: "iconWeapon" followed by the weapon
		// ID's name.
		string iSpriteName = "iconWeapon" + PlayScene.instance.GetCurrentWeaponID();
		GHTool.ChangeSprite(randomWeaponIcon, iSpriteName);
		// 15 hearts for 25 diamonds, the same amounts HeartBuyingButtonHandler uses.
		heartBuyingButtonHeartText.Text = "x" + 15;
		heartBuyingButtonDiamondText.Text = "x" + 25;
		// InitHUDPosition left the menu at MAIN_MENU_IN_POS. CloseMenu tweens it out and puts the
		// side buttons in their closed-menu places.
		CloseMenu();
		bool isTestMode = GameModel.isTestMode;
		if (isTestMode)
		{
			LoadTestButtons();
		}
		// Below the unlock level the objective button is made transparent and its collider is
		// switched off. ShowObjectiveButton later restores the root sprite and the collider.
		if (GameModel.instance.playerInfo.level < GHConst.LEVEL_TO_UNLOCK_OBJECTIVES)
		{
			objectiveMenuButton.gameObject.GetComponent<tk2dSprite>().color = Vector4.zero;
			objectiveMenuButton.gameObject.GetComponentInChildren<tk2dSprite>().color = Vector4.zero;
			objectiveMenuButton.gameObject.collider.enabled = false;
		}
		HideAllFnKillCounter();
	}

	private void Update()
	{
	}

	/// <summary>
	/// Detaches the handlers listed here from the static delegates Awake attached them to, so
	/// events raised after this object is destroyed do not call into it.
	/// </summary>
	private void OnDestroy()
	{
		WorkshopHandler.closedWorkshopDelegate -= ClosedWorkshopHandler;
		BossScript.bossDeathDelegate -= BossDeathHandler;
		BossScript.bossWokeUpDelegate -= BossWokeUpHandler;
		BossScript.fnKillCountDelegate -= ShowNextFnKillCounter;
		BossScript.fnCountDownDelegate -= StartFnCountDown;
		BossInfo.bossUnlockedDelegate -= BossUnlockedHandler;
		GameModel.updateDiamondsDelegate -= UpdateDiamondsHandler2;
		GameModel.updateHeartsDelegate -= UpdateHeartsHandler2;
		PlayerInfo.updateXPDelegate -= UpdateXPHandler;
		StageHandler.stageChangedDelegate -= StageChangedHandler;
		ObjectiveInfo.completeObjectiveDelegate -= CompleteObjectiveHandler;
		ObjectivePanelScript.newEventInObjectivePanelDelegate -= NewEventInObjectivePanelHandler;
		ObjectivePanelScript.closedObjectivePanelDelegate -= ClosedObjectivePanelHandler;
		GameModel.instance.serverHandler.doneLoadingServerVarsDelegate -= DoneLoadingServerVarsHandler;
		GameModel.changedLanguageDelegate -= ChangedLanguageHandler;
		workshopMenuButton.ButtonPressedEvent -= WorkshopMenuButtonHandler;
		IAPHandler.iAPPromotionStateChangeDelegate -= IAPPromotionStateChangeHandler;
		WeaponMenuItemScript.updateCategoryIconDelegate -= UpdateCategoryIconHandler;
	}

	/// <summary>
	/// Picks one layout, then places each piece once. Android screens up to 16:9 (aspect 1.7777778
	/// or less) get x positions computed from the camera aspect. Otherwise GameModel.screenRatioHUD
	/// selects one of two fixed layouts, and any other case keeps the field defaults. An Android
	/// screen wider than 16:9 falls through to the screenRatioHUD checks.
	/// </summary>
	private void InitHUDPosition()
	{
		float aspect = PlayScene.instance.mainCamera.aspect;
		if (GameModel.IsAndroid() && aspect <= 1.7777778f)
		{
			// Right-side pieces sit at aspect minus a margin, and left-side pieces at a margin
			// minus aspect. At aspect 1.5 this puts the open button at 1.29 and the heart, option
			// and objective buttons at -1.04, -0.75 and -1.33, the same values as the fixed branch
			// that follows.
			MAIN_MENU_IN_POS = new Vector3(aspect - 0.68f, 0f, 0f);
			OPEN_BUTTON_IN_POS = new Vector3(aspect - 0.21f, 0.86f, -0.4f);
			OPEN_BUTTON_OUT_POS = new Vector3(100f, 0.86f, -0.4f);
			CLOSE_BUTTON_IN_POS = new Vector3(aspect - 2.45f, 0f, 0.1f);
			CLOSE_BUTTON_OUT_POS = new Vector3(aspect - 2.45f, 4f, 0.1f);
			COIN_HIDE_POS = new Vector3(aspect - 1.53f, 1.4f, -0.4f);
			COIN_IN_POS = new Vector3(aspect - 1.53f, 0.853f, -0.4f);
			COIN_OUT_POS = new Vector3(aspect - 0.58f, 0.853f, -0.4f);
			DIAMOND_IN_POS = new Vector3(aspect - 1.53f, 0.683f, -0.4f);
			DIAMOND_FLY_IN_POS = new Vector3(aspect - 0.58f, 0.683f, -0.4f);
			DIAMOND_OUT_POS = new Vector3(aspect + 1f, 0.683f, -0.4f);
			HEART_BUTTON_IN_POS = new Vector3(0.46f - aspect, 0.82f, -0.4f);
			HEART_BUTTON_OUT_POS = new Vector3(0.46f - aspect, 1.4f, -0.4f);
			OPTION_BUTTON_IN_POS = new Vector3(0.75f - aspect, 0.82f, -0.4f);
			OPTION_BUTTON_OUT_POS = new Vector3(0.75f - aspect, 1.4f, -0.4f);
			OBJECTIVE_BUTTON_IN_POS = new Vector3(0.17f - aspect, 0.82f, -0.4f);
			OBJECTIVE_EX_MARK_POS = new Vector3(0.24f - aspect, 0.91f, -0.42f);
			OBJECTIVE_PANEL_OUT_POS = OFF_SCREEN;
			OPTION_PANEL_IN_POS = new Vector3(0f, 0f, -3f);
			MAP_IN_POS = new Vector3(0f, 3.111f, -5f);
			SWAP_WEAPON_BUTTON_IN_POS = new Vector3(0.46f - aspect, 0.82f, -0.4f);
			SWAP_WEAPON_BUTTON_OUT_POS = new Vector3(0.46f - aspect, 1.4f, -0.4f);
			RANDOM_WEAPON_BUTTON_IN_POS = new Vector3(0.46f - aspect, 0.82f, -0.3f);
			RANDOM_WEAPON_BUTTON_OUT_POS = new Vector3(0.46f - aspect, 1.4f, -0.3f);
			MULTIPLIER_BAR_IN_POS = new Vector3(0.43f - aspect, 0.634f, -0.4f);
			MULTIPLIER_BAR_OUT_POS = new Vector3(-3.5f - aspect, 0.634f, -0.4f);
		}
		else if (GameModel.screenRatioHUD == ScreenRatioHUD.iPhone)
		{
			MAIN_MENU_IN_POS = new Vector3(0.827f, 0f, 0f);
			OPEN_BUTTON_IN_POS = new Vector3(1.29f, 0.86f, -0.4f);
			OPEN_BUTTON_OUT_POS = new Vector3(100.3f, 0.86f, -0.4f);
			CLOSE_BUTTON_IN_POS = new Vector3(-0.692f, 0f, 0.1f);
			CLOSE_BUTTON_OUT_POS = new Vector3(-0.692f, 4f, 0.1f);
			COIN_HIDE_POS = new Vector3(-0.041f, 1.4f, -0.4f);
			COIN_IN_POS = new Vector3(-0.041f, 0.853f, -0.4f);
			COIN_OUT_POS = new Vector3(0.922f, 0.853f, -0.4f);
			DIAMOND_IN_POS = new Vector3(-0.041f, 0.683f, -0.4f);
			DIAMOND_FLY_IN_POS = new Vector3(0.922f, 0.683f, -0.4f);
			DIAMOND_OUT_POS = new Vector3(2.8f, 0.683f, -0.4f);
			HEART_BUTTON_IN_POS = new Vector3(-1.04f, 0.82f, -0.4f);
			HEART_BUTTON_OUT_POS = new Vector3(-1.04f, 1.4f, -0.4f);
			OPTION_BUTTON_IN_POS = new Vector3(-0.75f, 0.82f, -0.4f);
			OPTION_BUTTON_OUT_POS = new Vector3(-0.75f, 1.4f, -0.4f);
			OBJECTIVE_BUTTON_IN_POS = new Vector3(-1.33f, 0.82f, -0.4f);
			OBJECTIVE_EX_MARK_POS = new Vector3(-1.262f, 0.91f, -0.42f);
			OBJECTIVE_PANEL_OUT_POS = OFF_SCREEN;
			OPTION_PANEL_IN_POS = new Vector3(0f, 0f, -3f);
			MAP_IN_POS = new Vector3(0f, 3.111f, -5f);
			SWAP_WEAPON_BUTTON_IN_POS = new Vector3(-1.04f, 0.82f, -0.4f);
			SWAP_WEAPON_BUTTON_OUT_POS = new Vector3(-1.04f, 1.4f, -0.4f);
			RANDOM_WEAPON_BUTTON_IN_POS = new Vector3(-1.04f, 0.82f, -0.3f);
			RANDOM_WEAPON_BUTTON_OUT_POS = new Vector3(-1.04f, 1.4f, -0.3f);
			MULTIPLIER_BAR_IN_POS = new Vector3(-1.07f, 0.634f, -0.4f);
			MULTIPLIER_BAR_OUT_POS = new Vector3(-5.03f, 0.634f, -0.4f);
		}
		else if (GameModel.screenRatioHUD == ScreenRatioHUD.iPad)
		{
			// In this layout several in and out positions are equal: the open, heart, option and
			// random-weapon buttons, and the coin and diamond text. Their show and hide tweens
			// therefore leave them in place. This branch also moves the stats bar, rank bar and
			// side panels, and stretches the side panels and close button vertically.
			MAIN_MENU_IN_POS = new Vector3(1.099f, 0.099f, 0f);
			MAIN_MENU_OUT_POS = new Vector3(4f, 0f, 0.099f);
			OPEN_BUTTON_IN_POS = new Vector3(1.57f, 1.217f, -0.4f);
			OPEN_BUTTON_OUT_POS = new Vector3(1.57f, 1.217f, -0.4f);
			CLOSE_BUTTON_IN_POS = new Vector3(-0.692f, 0f, 0.5f);
			CLOSE_BUTTON_OUT_POS = new Vector3(-0.692f, 4f, 0.5f);
			HEART_BUTTON_IN_POS = new Vector3(-1.248f, 1.19f, -0.4f);
			HEART_BUTTON_OUT_POS = new Vector3(-1.248f, 1.19f, -0.4f);
			OPTION_BUTTON_IN_POS = new Vector3(-0.938f, 1.19f, -0.4f);
			OPTION_BUTTON_OUT_POS = new Vector3(-0.938f, 1.19f, -0.4f);
			OBJECTIVE_BUTTON_IN_POS = new Vector3(-1.558f, 1.19f, -0.4f);
			OBJECTIVE_EX_MARK_POS = new Vector3(-1.485f, 1.264f, -0.42f);
			RANDOM_WEAPON_BUTTON_IN_POS = new Vector3(-0.6f, 1.19f, -0.4f);
			RANDOM_WEAPON_BUTTON_OUT_POS = new Vector3(-0.6f, 1.19f, -0.4f);
			SWAP_WEAPON_BUTTON_IN_POS = new Vector3(-0.28f, 0.834f, -0.4f);
			SWAP_WEAPON_BUTTON_OUT_POS = new Vector3(-0.28f, 1.4f, -0.4f);
			COIN_HIDE_POS = new Vector3(1.182f, 1.19f, -0.4f);
			COIN_IN_POS = new Vector3(1.182f, 1.205f, -0.4f);
			COIN_OUT_POS = new Vector3(1.182f, 1.205f, -0.4f);
			DIAMOND_IN_POS = new Vector3(0.412f, 1.205f, -0.4f);
			DIAMOND_FLY_IN_POS = new Vector3(0.412f, 1.205f, -0.4f);
			DIAMOND_OUT_POS = new Vector3(0.412f, 1.205f, -0.4f);
			OBJECTIVE_PANEL_IN_POS = new Vector3(0f, 0.33f, -2f);
			OBJECTIVE_PANEL_OUT_POS = OFF_SCREEN;
			OPTION_PANEL_IN_POS = new Vector3(0f, 0f, -3f);
			TAB_PANEL_IN_POS = new Vector3(0f, 0f, 0f);
			TAB_PANEL_OUT_POS = OFF_SCREEN;
			SCROLL_LIST_IN_POS = new Vector3(0f, -0.135f, 0f);
			SCROLL_LIST_OUT_POS = OFF_SCREEN;
			MAP_IN_POS = new Vector3(0f, 2.82f, -5f);
			MULTIPLIER_BAR_IN_POS = new Vector3(-1.35f, 0.934f, -0.4f);
			MULTIPLIER_BAR_OUT_POS = new Vector3(-5.03f, 0.934f, -0.4f);
			HUD_STATS_BAR_BG_POS = new Vector3(0f, 1.258317f, -0.36f);
			MAP_BUTTON_IN_POS = new Vector3(-0.875f, 0.715f, -1.2f);
			PLAYER_RANK_BAR_POS = new Vector3(0f, -0.43f, 0f);
			HUD_RESET_BUTTON_POS = new Vector3(-0.57f, -1.34f, -1.2f);
			HUD_UPGRADE_BUTTON_POS = new Vector3(0.578f, -1.34f, -1.2f);
			HUD_SIDE_LEFT_POS = new Vector3(-0.639f, -0.346f, -1f);
			HUD_SIDE_RIGHT_POS = new Vector3(0.652f, -0.346f, -1f);
			HUD_BOTTOM_POS = new Vector3(0.005f, -1.34f, -1.01f);
			HUD_CENTER_POS = new Vector3(0f, -0.364f, 0.5f);
			HUD_CENTER_SCALE = new Vector3(1f, 1.3f, 1f);
			HUD_SIDE_LEFT_SCALE = new Vector3(1f, 1.323f, 1f);
			HUD_SIDE_RIGHT_SCALE = new Vector3(1f, 1.323f, 1f);
			CLOSE_BUTTON_SCALE = new Vector3(1f, 1.333f, 1f);
		}
		// Initial placement. The diamond text, close button, heart, option, random and swap
		// buttons, the objective panel and the multiplier bar start at their out positions.
		// Start's CloseMenu then tweens the menu and the text.
		coinText.transform.localPosition = COIN_IN_POS;
		diamondText.transform.localPosition = DIAMOND_OUT_POS;
		mainMenuPanel.transform.localPosition = MAIN_MENU_IN_POS;
		openMenuButton.transform.localPosition = OPEN_BUTTON_IN_POS;
		closeMenuButton.transform.localPosition = CLOSE_BUTTON_OUT_POS;
		heartMenuButton.transform.localPosition = HEART_BUTTON_OUT_POS;
		optionButton.transform.localPosition = OPTION_BUTTON_OUT_POS;
		randomWeaponButton.transform.localPosition = RANDOM_WEAPON_BUTTON_OUT_POS;
		swapWeaponButton.transform.localPosition = SWAP_WEAPON_BUTTON_OUT_POS;
		objectiveMenuButton.transform.localPosition = OBJECTIVE_BUTTON_IN_POS;
		objectiveMenuExMark.transform.localPosition = OBJECTIVE_EX_MARK_POS;
		objectivePanel.transform.localPosition = OBJECTIVE_PANEL_OUT_POS;
		mapButton.transform.localPosition = MAP_BUTTON_IN_POS;
		closeMenuButton.transform.localScale = CLOSE_BUTTON_SCALE;
		playerRankGO.transform.localPosition = PLAYER_RANK_BAR_POS;
		resetButton.transform.localPosition = HUD_RESET_BUTTON_POS;
		upgradeWeaponButton.transform.localPosition = HUD_UPGRADE_BUTTON_POS;
		hudSideLeft.transform.localPosition = HUD_SIDE_LEFT_POS;
		hudSideRight.transform.localPosition = HUD_SIDE_RIGHT_POS;
		hudBottom.transform.localPosition = HUD_BOTTOM_POS;
		hudCenter.transform.localPosition = HUD_CENTER_POS;
		hudCenter.transform.localScale = HUD_CENTER_SCALE;
		hudSideLeft.transform.localScale = HUD_SIDE_LEFT_SCALE;
		hudSideRight.transform.localScale = HUD_SIDE_RIGHT_SCALE;
		statsBarBG.transform.localPosition = HUD_STATS_BAR_BG_POS;
		multiplierBar.transform.localPosition = MULTIPLIER_BAR_OUT_POS;
	}

	private void SetBlackBoxPosition()
	{
		if (GameModel.IsAndroid())
		{
			// Only Android moves these bars. Other platforms keep the positions set in the scene.
			blackBarLeft.localPosition = new Vector3(-5.53f, 0f, 0f);
			blackBarRight.localPosition = new Vector3(5.53f, 0f, 0f);
			blackBarTop.localPosition = new Vector3(0f, 4.748f, 0f);
			blackBarBottom.localPosition = new Vector3(0f, -4.748f, 0f);
		}
	}

	/// <summary>
	/// Overlapping calls each run their own coroutine, so the first one to finish turns the blocker
	/// off, even if a later call asked for a longer time.
	/// </summary>
	private void BlockTouchForTime(float time)
	{
		if (blockTouchBox == null)
		{
			Debug.LogError("HUD Touch Blocker is null");
		}
		else
		{
			StartCoroutine(blockThenEnableTouch(time));
		}
	}

	private IEnumerator blockThenEnableTouch(float time)
	{
		blockTouchBox.collider.enabled = true;
		yield return new WaitForSeconds(time);
		blockTouchBox.collider.enabled = false;
	}

	/// <summary>
	/// A blockThenEnableTouch coroutine that is still waiting turns the collider off when its wait
	/// ends, whatever value is set here.
	/// </summary>
	public void BlockTouch(bool enabled)
	{
		blockTouchBox.collider.enabled = enabled;
	}

	/// <summary>
	/// isMenuOpen is set first, so UpdateIAPPromotionPanelPos at the end and any diamond or heart
	/// update during the tweens see the menu as open.
	/// </summary>
	private void OpenMenu()
	{
		isMenuOpen = true;
		EnableHitBox();
		GHTool.MoveTo(mainMenuPanel, MAIN_MENU_IN_POS, 0.3f, 0f, EZAnimation.EASING_TYPE.Spring);
		GHTool.MoveTo(coinText.gameObject, COIN_IN_POS, 0.3f, 0f, EZAnimation.EASING_TYPE.Spring);
		GHTool.MoveTo(diamondText.gameObject, DIAMOND_IN_POS, 0.3f, 0f, EZAnimation.EASING_TYPE.Spring);
		// The close button jumps into place instead of tweening, and CloseMenu moves it back the
		// same way.
		closeMenuButton.transform.localPosition = CLOSE_BUTTON_IN_POS;
		ShowOptionButton();
		ShowMultiplierBar();
		ShowHeartButton();
		HideRandomWeaponButton();
		HideSwapWeaponButton();
		// Restarts the bank hot-icon pulses and the new-weapon pulses. CloseMenu calls this too.
		StartPulsatingIconHelper();
		// Below the map unlock level the button is disabled and made transparent on every opening.
		// ShowMapButton enables it without checking the level.
		if (GameModel.instance.playerInfo.level < GHConst.LEVEL_TO_UNLOCK_MAP)
		{
			mapButton.enabled = false;
			mapButton.gameObject.GetComponent<tk2dSprite>().color = Vector4.zero;
			mapButtonBackground.color = Vector4.zero;
		}
		else
		{
			mapButton.enabled = true;
			mapButton.gameObject.GetComponent<tk2dSprite>().color = Color.white;
			mapButtonBackground.color = Color.white;
		}
		// Once the workshop tutorial has started, the next opening jumps to the Office category
		// and clears the flag, so later openings keep whatever category the player chose.
		if (GameModel.instance.narrator.hasStartedWorkshopTutorial)
		{
			SelectWeaponCategory(WeaponCategory.Office);
			GameModel.instance.narrator.hasStartedWorkshopTutorial = false;
		}
		UpdateIAPPromotionPanelPos(iWithAnimation: true);
	}

	/// <summary>
	/// Start also calls this, so it must work before the player has touched anything. isMenuOpen is
	/// cleared first, which has two effects. ExitUpgradeMode sees a closed menu and does not enter
	/// upgrade mode again, and UpdateIAPPromotionPanelPos hides the promotion panel.
	/// </summary>
	public void CloseMenu()
	{
		isMenuOpen = false;
		DisableHitBox();
		StartPulsatingIconHelper();
		GHTool.MoveTo(mainMenuPanel, MAIN_MENU_OUT_POS, 0.35f, 0f, EZAnimation.EASING_TYPE.Spring);
		GHTool.MoveTo(coinText.gameObject, COIN_OUT_POS, 0.3f, 0f, EZAnimation.EASING_TYPE.Spring);
		GHTool.MoveTo(diamondText.gameObject, DIAMOND_OUT_POS, 0.3f, 0f, EZAnimation.EASING_TYPE.Spring);
		closeMenuButton.transform.localPosition = CLOSE_BUTTON_OUT_POS;
		HideOptionButton();
		HideMultiplierBar();
		ShowRandomWeaponButton();
		ShowSwapWeaponButton();
		// The heart button stays only while a current boss exists and is dead. With no boss, or a
		// living boss, it is hidden.
		if (PlayScene.instance.GetCurrentBoss() != null && PlayScene.instance.GetCurrentBoss().IsBossDead())
		{
			ShowHeartButton();
		}
		else
		{
			HideHeartButton();
		}
		if (isInUpgradeMode)
		{
			ExitUpgradeMode();
		}
		UpdateIAPPromotionPanelPos(iWithAnimation: true);
		// The ads handler may be null. When it exists, each closing of the menu runs its pending
		// balance check and reward check.
		if (GameModel.instance.adsHandler != null)
		{
			if (GameModel.instance.adsHandler.needToCheckTapjoy)
			{
				GameModel.instance.adsHandler.UpdateTapjoyUserBalance();
			}
			if (GameModel.instance.adsHandler.checkFlurryCount > 0)
			{
				GameModel.instance.adsHandler.CheckFlurryRewards();
			}
		}
	}

	/// <summary>
	/// Moves the chosen panel to TAB_PANEL_IN_POS and the other two to TAB_PANEL_OUT_POS, then
	/// recolors the labels. currentHUDTab is stored before UpdateIAPPromotionPanelPos runs, so the
	/// promotion panel reacts to the new tab.
	/// </summary>
	private void SelectHUDTab(HUDTab iHUDTab)
	{
		switch (iHUDTab)
		{
		case HUDTab.Weapon:
			// The highlight takes the chosen tab's position, 0.05 lower in z.
			tabButtonHighlight.transform.localPosition = weaponTab.transform.localPosition + new Vector3(0f, 0f, -0.05f);
			weaponPanel.transform.localPosition = TAB_PANEL_IN_POS;
			storePanel.transform.localPosition = TAB_PANEL_OUT_POS;
			bossPanel.transform.localPosition = TAB_PANEL_OUT_POS;
			weaponTabLabel.Color = COLOR_REGULAR;
			bossTabLabel.Color = COLOR_BROWN;
			storeTabLabel.Color = COLOR_BROWN;
			break;
		case HUDTab.Boss:
			tabButtonHighlight.transform.localPosition = bossTab.transform.localPosition + new Vector3(0f, 0f, -0.05f);
			weaponPanel.transform.localPosition = TAB_PANEL_OUT_POS;
			storePanel.transform.localPosition = TAB_PANEL_OUT_POS;
			bossPanel.transform.localPosition = TAB_PANEL_IN_POS;
			weaponTabLabel.Color = COLOR_BROWN;
			bossTabLabel.Color = COLOR_REGULAR;
			storeTabLabel.Color = COLOR_BROWN;
			break;
		case HUDTab.Store:
			tabButtonHighlight.transform.localPosition = storeTab.transform.localPosition + new Vector3(0f, 0f, -0.05f);
			weaponPanel.transform.localPosition = TAB_PANEL_OUT_POS;
			storePanel.transform.localPosition = TAB_PANEL_IN_POS;
			bossPanel.transform.localPosition = TAB_PANEL_OUT_POS;
			weaponTabLabel.Color = COLOR_BROWN;
			bossTabLabel.Color = COLOR_BROWN;
			storeTabLabel.Color = COLOR_REGULAR;
			// Every visit to the store tab calls this IAP handler method.
			GameModel.instance.iAPHandler.StartFirstTimeIAPPromotion();
			break;
		}
		currentHUDTab = iHUDTab;
		// The option, multiplier and heart buttons are brought in on every tab change, whichever
		// tab was chosen.
		ShowOptionButton();
		ShowMultiplierBar();
		ShowHeartButton();
		UpdateIAPPromotionPanelPos(iWithAnimation: true);
	}

	/// <summary>
	/// Resets every category button to its Unselected sprite and moves every scroll list out, then
	/// marks the chosen one. Sprite names come from the enum names: for WeaponCategory.Office the
	/// selected sprite is "hudMenuCategoryWeaponOfficeSelected", and the loop sets
	/// "hudMenuCategoryWeaponOfficeUnselected".
	/// </summary>
	private void SelectWeaponCategory(WeaponCategory iCategory)
	{
		string[] names = Enum.GetNames(typeof(WeaponCategory));
		for (int i = 0; i < names.Length; i++)
		{
			string iSpriteName = "hudMenuCategoryWeapon" + names[i].ToString() + "Unselected";
			GHTool.ChangeSprite(weaponCategoryButton[i].gameObject, iSpriteName);
			weaponScrollList[i].transform.localPosition = SCROLL_LIST_OUT_POS;
		}
		string iSpriteName2 = "hudMenuCategoryWeapon" + iCategory.ToString() + "Selected";
		GHTool.ChangeSprite(weaponCategoryButton[(int)iCategory].gameObject, iSpriteName2);
		currentWeaponCategory = iCategory;
		weaponScrollList[(int)iCategory].transform.localPosition = SCROLL_LIST_IN_POS;
	}

	/// <summary>
	/// On the first call, InstantiateWorkshop creates the workshop after 0.2 s and scrolls it
	/// itself. workshopHandler is therefore still null at the second check, and the scroll there
	/// applies only to a reused instance. The 0.5 s touch block covers the creation delay.
	/// </summary>
	private void ShowWorkshop(WeaponID iWeaponID)
	{
		GHTool.PlaySound(Sound.soundButtonClick);
		isShowingWorkshop = true;
		if (workshopHandler == null)
		{
			StartCoroutine(InstantiateWorkshop(iWeaponID));
		}
		else
		{
			// A reused workshop returns to the same z = -4 used on creation and refreshes its part
			// counts.
			workshopHandler.transform.localPosition = new Vector3(0f, 0f, -4f);
			workshopHandler.UpdateAllWeaponPartCount();
		}
		if (workshopHandler != null)
		{
			workshopHandler.ScrollToWeapon(iWeaponID);
		}
		BlockTouchForTime(0.5f);
		// CloseMenu also leaves upgrade mode if it was on.
		CloseMenu();
	}

	private IEnumerator InstantiateWorkshop(WeaponID iWeaponID)
	{
		yield return new WaitForSeconds(0.2f);
		// Parented to the HUD, so the local position (0, 0, -4) is relative to this object.
		workshopHandler = (UnityEngine.Object.Instantiate(prefabWorkshopPanel) as GameObject).GetComponent<WorkshopHandler>();
		workshopHandler.transform.parent = base.transform;
		Vector3 newPos = new Vector3(0f, 0f, -4f);
		workshopHandler.transform.localPosition = newPos;
		workshopHandler.ScrollToWeapon(iWeaponID);
	}

	public void ShowOptionButton()
	{
		GHTool.MoveTo(optionButton.gameObject, OPTION_BUTTON_IN_POS, 0.3f, 0f, EZAnimation.EASING_TYPE.Spring);
	}

	/// <summary>
	/// Below LEVEL_TO_BE_SHOWN_MULTIPLIER the bar does not move. After Start it sits at
	/// MULTIPLIER_BAR_OUT_POS.
	/// </summary>
	public void ShowMultiplierBar()
	{
		if (GameModel.instance.playerInfo.level < GHConst.LEVEL_TO_BE_SHOWN_MULTIPLIER)
		{
			return;
		}
		GHTool.MoveTo(multiplierBar, MULTIPLIER_BAR_IN_POS, 0.3f, 0f, EZAnimation.EASING_TYPE.Spring);
	}

	public void ShowHeartButton()
	{
		GHTool.MoveTo(heartMenuButton.gameObject, HEART_BUTTON_IN_POS, 0.3f, 0f, EZAnimation.EASING_TYPE.Spring);
	}

	public void ShowMenuButton()
	{
		GHTool.MoveTo(openMenuButton.gameObject, OPEN_BUTTON_IN_POS, 0.3f, 0f, EZAnimation.EASING_TYPE.Spring);
	}

	public void ShowCoinText()
	{
		GHTool.MoveTo(coinText.gameObject, COIN_OUT_POS, 0.3f, 0f, EZAnimation.EASING_TYPE.Spring);
	}

	/// <summary>
	/// Below the level gate the button is snapped to (0, 20, 0), far from every layout position,
	/// instead of tweening. HideRandomWeaponButton does the same.
	/// </summary>
	public void ShowRandomWeaponButton()
	{
		if (GameModel.instance.playerInfo.level >= GHConst.LEVEL_TO_BE_SHOWN_RANDOM_WEAPON_BUTTON)
		{
			GHTool.MoveTo(randomWeaponButton.gameObject, RANDOM_WEAPON_BUTTON_IN_POS, 0.3f, 0f, EZAnimation.EASING_TYPE.Spring);
		}
		else
		{
			randomWeaponButton.transform.localPosition = new Vector3(0f, 20f, 0f);
		}
	}

	/// <summary>
	/// Places the random-weapon button at its in x and y, with z 0.3 below the heart button's in z
	/// (-0.7 with the default -0.4). This skips the level gate. The heart button, which shares that
	/// x and y in the default layout, is moved out.
	/// </summary>
	public void NarratorUseOnlyShowRandomWeaponButton()
	{
		HideHeartButton();
		randomWeaponButton.transform.localPosition = new Vector3(RANDOM_WEAPON_BUTTON_IN_POS.x, RANDOM_WEAPON_BUTTON_IN_POS.y, HEART_BUTTON_IN_POS.z + -0.3f);
	}

	public void ShowSwapWeaponButton()
	{
		// Stops any running animation on the button before starting the new move, so only one
		// tween drives it. The hide methods below do the same.
		GHTool.StopAnimation(swapWeaponButton.gameObject);
		GHTool.MoveTo(swapWeaponButton.gameObject, SWAP_WEAPON_BUTTON_IN_POS, 0.3f, 0f, EZAnimation.EASING_TYPE.Spring);
	}

	public void HideOptionButton()
	{
		GHTool.StopAnimation(optionButton.gameObject);
		GHTool.MoveTo(optionButton.gameObject, OPTION_BUTTON_OUT_POS, 0.2f);
	}

	public void HideCoinText()
	{
		GHTool.StopAnimation(coinText.gameObject);
		GHTool.MoveTo(coinText.gameObject, COIN_HIDE_POS, 0.3f);
	}

	public void HideHeartButton()
	{
		GHTool.StopAnimation(heartMenuButton.gameObject);
		GHTool.MoveTo(heartMenuButton.gameObject, HEART_BUTTON_OUT_POS, 0.3f);
	}

	public void HideRandomWeaponButton()
	{
		if (GameModel.instance.playerInfo.level >= GHConst.LEVEL_TO_BE_SHOWN_RANDOM_WEAPON_BUTTON)
		{
			GHTool.StopAnimation(randomWeaponButton.gameObject);
			GHTool.MoveTo(randomWeaponButton.gameObject, RANDOM_WEAPON_BUTTON_OUT_POS, 0.3f);
		}
		else
		{
			randomWeaponButton.transform.localPosition = new Vector3(0f, 20f, 0f);
		}
	}

	public void HideMenuButton()
	{
		GHTool.StopAnimation(openMenuButton.gameObject);
		GHTool.MoveTo(openMenuButton.gameObject, OPEN_BUTTON_OUT_POS, 0.3f);
	}

	public void HideSwapWeaponButton()
	{
		GHTool.StopAnimation(swapWeaponButton.gameObject);
		GHTool.MoveTo(swapWeaponButton.gameObject, SWAP_WEAPON_BUTTON_OUT_POS, 0.3f);
	}

	private void HideMultiplierBar()
	{
		GHTool.StopAnimation(multiplierBar);
		GHTool.MoveTo(multiplierBar, MULTIPLIER_BAR_OUT_POS, 0.2f);
	}

	/// <summary>
	/// Places the box in world space. Its x is the camera x, plus half the camera's normalized
	/// viewport width, plus half the box width, plus MAIN_MENU_OUT_POS.x, minus 1.41. With the
	/// camera at x 0, a full-screen viewport (width 1), a box 2 wide and the default out x of 4,
	/// that gives 0 + 0.5 + 1 + 4 - 1.41 = 4.09.
	/// </summary>
	private void EnableHitBox()
	{
		// The collider is enabled before its bounds are read below, because a disabled collider in
		// Unity reports empty bounds.
		hitBossBox.collider.enabled = true;
		Camera camera = PlayScene.instance.mainCamera;
		Vector3 position = camera.transform.position;
		float width = camera.rect.width;
		float xpos = position.x + width / 2f + hitBossBox.collider.bounds.size.x / 2f + MAIN_MENU_OUT_POS.x - 1.41f;
		float ypos = position.y;
		hitBossBox.transform.position = new Vector3(xpos, ypos, -0.25f);
	}

	private void DisableHitBox()
	{
		hitBossBox.collider.enabled = false;
	}

	/// <summary>
	/// Bank slots 9, 8, 13 and 12 are the ones LoadStoreTab gives an extra icon. They are
	/// null-checked because DoneLoadingServerVarsHandler may destroy 12 or 13. The weapon loop
	/// indexes weaponMenuItems with no null check, so it needs LoadWeaponTab to have made an item
	/// for every listed weapon except the skipped ID.
	/// </summary>
	private void StartPulsatingIconHelper()
	{
		if (bankMenuItems[9] != null)
		{
			bankMenuItems[9].StartPulsateHotIcon();
		}
		if (bankMenuItems[8] != null)
		{
			bankMenuItems[8].StartPulsateHotIcon();
		}
		if (bankMenuItems[13] != null)
		{
			bankMenuItems[13].StartPulsateHotIcon();
		}
		if (bankMenuItems[12] != null)
		{
			bankMenuItems[12].StartPulsateHotIcon();
		}
		for (int i = 0; i < weaponScrollList.Length; i++)
		{
			WeaponCategory iWeaponCategory = (WeaponCategory)i;
			WeaponInfo[] weaponList = GameModel.instance.GetWeaponList(iWeaponCategory);
			for (int j = 0; j < weaponList.Length; j++)
			{
				if (weaponList[j].weaponID != WeaponID.FruitNinja)
				{
					weaponMenuItems[(int)weaponList[j].weaponID].StartPulsateNewWeaponIcon();
				}
			}
		}
	}

	/// <summary>
	/// Stops only the four bank-item pulses. Weapon icons are not touched.
	/// </summary>
	private void StopPulsatingIconHelper()
	{
		if (bankMenuItems[9] != null)
		{
			bankMenuItems[9].StopPulsateHotIcon();
		}
		if (bankMenuItems[8] != null)
		{
			bankMenuItems[8].StopPulsateHotIcon();
		}
		if (bankMenuItems[13] != null)
		{
			bankMenuItems[13].StopPulsateHotIcon();
		}
		if (bankMenuItems[12] != null)
		{
			bankMenuItems[12].StopPulsateHotIcon();
		}
	}

	/// <summary>
	/// Asks the ads handler whether an offer is due. BossDeathHandler calls this after each boss
	/// death.
	/// </summary>
	public void CheckAndShowInGameFreeRewardButton()
	{
		if (GameModel.instance.adsHandler.IfCanDoInGameFreeReward())
		{
			ShowInGameFreeRewardButton();
		}
	}

	/// <summary>
	/// Needs either a fetched video or test mode. The amount comes from server vars, and the
	/// session kill count is stored in the ads handler when the button appears. The 20 s hide timer
	/// is started by name so that the StopCoroutine call just before it can cancel an earlier
	/// timer, because Unity stops string-started coroutines only by name.
	/// </summary>
	private void ShowInGameFreeRewardButton()
	{
		if (isIGFRShowing)
		{
			return;
		}
		if (GameModel.instance.adsHandler.isFlurryVideoFetched || GameModel.isTestMode)
		{
			inGameFreeRewardAmount.Text = GameModel.instance.serverVars.defaultInGameFreeRewardAmount.ToString();
			GHTool.StopAnimation(inGameFreeRewardButton.gameObject);
			GHTool.MoveTo(inGameFreeRewardButton.gameObject, IN_GAME_FREE_REWARD_BUTTON_IN_POS, 0.2f);
			isIGFRShowing = true;
			GameModel.instance.adsHandler.lastIGFRShownKillCount = GameModel.instance.sessionKillCount;
			StopCoroutine("HideInGameFreeRewardButtonSoon");
			StartCoroutine("HideInGameFreeRewardButtonSoon");
		}
		else
		{
			print("GH: No more ads to be fetched, can't show IGFR button");
		}
	}

	/// <summary>
	/// After 20 s the button leaves even if the player never touched it.
	/// </summary>
	private IEnumerator HideInGameFreeRewardButtonSoon()
	{
		yield return new WaitForSeconds(20f);
		HideInGameFreeRewardButton();
	}

	/// <summary>
	/// Does nothing when the button is already out, so the timer, the button handler and
	/// BossWokeUpHandler can each call it.
	/// </summary>
	private void HideInGameFreeRewardButton()
	{
		if (isIGFRShowing)
		{
			GHTool.StopAnimation(inGameFreeRewardButton.gameObject);
			GHTool.MoveTo(inGameFreeRewardButton.gameObject, IN_GAME_FREE_REWARD_BUTTON_OUT_POS, 0.2f);
			isIGFRShowing = false;
		}
	}

	public void ChangeRandomButtonIcon(WeaponID iWeaponID)
	{
		string iSpriteName = "iconWeapon" + iWeaponID.ToString();
		GHTool.ChangeSprite(randomWeaponIcon, iSpriteName);
	}

	/// <summary>
	/// Builds one scroll list per category with two weapons per row. The left item sits at x -0.31
	/// and the right at +0.31, and rows are named WeaponContainer0, WeaponContainer2 and so on.
	/// With five weapons, rows start at j = 0, 2 and 4, and the last row has only a left item. Each
	/// item is stored in weaponMenuItems under its ID.
	/// </summary>
	private void LoadWeaponTab()
	{
		GameModel model = GameModel.instance;
		for (int i = 0; i < weaponScrollList.Length; i++)
		{
			WeaponCategory iWeaponCategory = (WeaponCategory)i;
			WeaponInfo[] weaponList = model.GetWeaponList(iWeaponCategory);
			for (int j = 0; j < weaponList.Length; j += 2)
			{
				GameObject rowContainer = new GameObject().AddComponent<UIListItemContainer>().gameObject;
				rowContainer.name = "WeaponContainer" + j;
				// The boss rows in LoadBossTab and LoadBanner use the same layer 8.
				rowContainer.layer = 8;
				WeaponID iWeaponID;
				if (weaponList[j].weaponID != WeaponID.FruitNinja)
				{
					iWeaponID = weaponList[j].weaponID;
					GameObject leftItemGO = UnityEngine.Object.Instantiate(prefabWeaponMenuItem) as GameObject;
					WeaponMenuItemScript leftItem = leftItemGO.GetComponent<WeaponMenuItemScript>();
					leftItem.transform.parent = rowContainer.transform;
					leftItem.InitScript(iWeaponID, WeaponMenuItemClickedHandler);
					leftItemGO.transform.localPosition = new Vector3(-0.31f, 0f, 0f);
					weaponMenuItems[(int)iWeaponID] = leftItem;
				}
				// j + 1 < weaponList.Length guards the right slot of the last row when the count
				// is odd. A row whose two slots both hold the skipped ID is still added, empty.
				if (j + 1 < weaponList.Length && weaponList[j + 1].weaponID != WeaponID.FruitNinja)
				{
					iWeaponID = weaponList[j + 1].weaponID;
					GameObject rightItemGO = UnityEngine.Object.Instantiate(prefabWeaponMenuItem) as GameObject;
					WeaponMenuItemScript rightItem = rightItemGO.GetComponent<WeaponMenuItemScript>();
					rightItem.transform.parent = rowContainer.transform;
					rightItem.InitScript(iWeaponID, WeaponMenuItemClickedHandler);
					rightItemGO.transform.localPosition = new Vector3(0.31f, 0f, 0f);
					weaponMenuItems[(int)iWeaponID] = rightItem;
				}
				weaponScrollList[i].AddItem(rowContainer);
			}
			// Invokes the static delegate directly. Awake has already attached
			// UpdateCategoryIconHandler, which sets this category's assemble icon from the items
			// just built.
			WeaponMenuItemScript.updateCategoryIconDelegate(iWeaponCategory);
		}
	}

	/// <summary>
	/// In upgrade mode a tap upgrades or buys. Otherwise it equips.
	/// </summary>
	public void ClickWeaponAction(WeaponID iWeaponID)
	{
		if (isInUpgradeMode)
		{
			UpgradeWeapon(iWeaponID);
		}
		else
		{
			SelectWeapon(iWeaponID);
		}
	}

	/// <summary>
	/// Acts on the weapon's level. A Locked coin weapon is bought. A Locked part-built weapon opens
	/// the workshop once it is unlocked. Assembling or ToBeCollected weapons open the workshop, and
	/// None or Maxed weapons are equipped. Only the equip path closes the menu.
	/// </summary>
	public void SelectWeapon(WeaponID iWeaponID)
	{
		bool shouldCloseMenu = false;
		GameModel model = GameModel.instance;
		WeaponInfo weaponInfo = model.GetWeaponInfo(iWeaponID);
		WeaponLevel weaponLevel = weaponInfo.weaponLevel;
		if (weaponLevel == WeaponLevel.Locked)
		{
			if (!weaponInfo.requiresParts)
			{
				bool bought = model.BuyCoinWeapon(iWeaponID);
				if (bought)
				{
					PlayScene.instance.SelectWeapon(iWeaponID);
					PlayScene.instance.GetCurrentBoss().SayRandomBossTextWeaponBought();
					// A weapon bought during upgrade mode shows its upgrade cost at once.
					if (isInUpgradeMode)
					{
						weaponMenuItems[(int)iWeaponID].ShowUpgradeCost();
					}
				}
				else
				{
					// Asks for the shortfall: a 500-coin weapon with 320 coins held requests 180.
					model.ShowNeedMoreCoinsPanel(weaponInfo.costCoin - model.playerInfo.coins, IAPConvertType.WeaopnBuy, iWeaponID.ToString());
					PlayScene.instance.GetCurrentBoss().PlayNeedCashAction();
					GHTool.PlaySound(Sound.soundFail);
				}
			}
			else if (GameModel.instance.playerInfo.workshopUnlocked)
			{
				if (!isShowingWorkshop)
				{
					ShowWorkshop(iWeaponID);
				}
				GHTool.PlaySound(Sound.soundButtonClick);
			}
			else
			{
				GHTool.PlaySound(Sound.soundFail);
				// The message names LEVEL_TO_UNLOCK_WORKSHOP + 1. WorkshopMenuButtonHandler builds
				// the same text.
				GHTool.CreateAlertPanel(null, null, Localization.GetLocalizedString(63), Localization.GetLocalizedString(64) + "\n" + Localization.GetLocalizedString(65) + " " + (GHConst.LEVEL_TO_UNLOCK_WORKSHOP + 1) + "!");
			}
		}
		else if (weaponLevel == WeaponLevel.Assembling || weaponLevel == WeaponLevel.ToBeCollected)
		{
			if (!isShowingWorkshop)
			{
				ShowWorkshop(iWeaponID);
			}
		}
		else if (weaponLevel == WeaponLevel.Maxed || weaponLevel == WeaponLevel.None)
		{
			PlayScene.instance.SelectWeapon(iWeaponID);
			shouldCloseMenu = true;
			GHTool.PlaySound(Sound.soundButtonClick);
			string iSpriteName = "iconWeapon" + iWeaponID.ToString();
			GHTool.ChangeSprite(randomWeaponIcon, iSpriteName);
		}
		// This runs after every branch, including a failed purchase or a refused workshop, so any
		// tap on a new weapon clears its marker.
		if (weaponInfo.isWeaponNew)
		{
			weaponInfo.ClearNewWeaponStatus();
			if (weaponMenuItems[(int)iWeaponID] != null)
			{
				weaponMenuItems[(int)iWeaponID].HideNewWeaponIcon();
			}
		}
		if (shouldCloseMenu)
		{
			CloseMenu();
		}
	}

	/// <summary>
	/// Locked weapons go to SelectWeapon's buy path. Assembling or ToBeCollected weapons open the
	/// workshop. None weapons are upgraded. Maxed weapons make the boss say an angry line. A
	/// successful upgrade equips the weapon and leaves upgrade mode, so each entry into the mode
	/// allows one upgrade.
	/// </summary>
	public void UpgradeWeapon(WeaponID iWeaponID)
	{
		GameModel model = GameModel.instance;
		WeaponInfo weaponInfo = model.GetWeaponInfo(iWeaponID);
		WeaponLevel weaponLevel = weaponInfo.weaponLevel;
		if (weaponLevel == WeaponLevel.Locked)
		{
			SelectWeapon(iWeaponID);
		}
		else if (weaponLevel == WeaponLevel.Assembling || weaponLevel == WeaponLevel.ToBeCollected)
		{
			if (!isShowingWorkshop)
			{
				ShowWorkshop(iWeaponID);
			}
		}
		else if (weaponLevel == WeaponLevel.None)
		{
			bool upgraded = GameModel.instance.UpgradeWeapon(iWeaponID);
			if (upgraded)
			{
				PlayScene.instance.RemovePermanentWeapon(iWeaponID);
				weaponMenuItems[(int)iWeaponID].PlayWeaponUpgradedAnimation();
				// A single random draw picks the boss reaction: below 0.1 it plays Hmm, from 0.1
				// to 0.2 Surprise, and otherwise nothing. Each reaction has about a 10 percent
				// chance.
				float value = UnityEngine.Random.value;
				if (value < 0.1f)
				{
					PlayScene.instance.GetBoss().PlayHmmAction();
				}
				else if (value < 0.2f)
				{
					PlayScene.instance.GetBoss().PlaySurpriseAction();
				}
				PlayScene.instance.SelectWeapon(iWeaponID);
				if (model.playerInfo.level >= GHConst.LEVEL_TO_BE_SHOWN_MULTIPLIER)
				{
					model.narrator.PlayMessage(NarratorMessageID.IntroUpgradeMoreMoney);
				}
				ExitUpgradeMode();
			}
			else
			{
				// The shortfall is costUpgrade minus the coins held, as in SelectWeapon's buy
				// path.
				model.ShowNeedMoreCoinsPanel(weaponInfo.costUpgrade - model.playerInfo.coins, IAPConvertType.WeaopnUpgrade, iWeaponID.ToString());
				PlayScene.instance.GetCurrentBoss().PlayNeedCashAction();
				GHTool.PlaySound(Sound.soundFail);
			}
		}
		else if (weaponLevel == WeaponLevel.Maxed)
		{
			PlayScene.instance.GetBoss().SetBossExpressionWithText(BossExpression.Angry, Localization.GetLocalizedString(66), 0.2f);
		}
	}

	/// <summary>
	/// Marks Locked weapons with the upgrade icon, and None weapons with the icon and their cost.
	/// The mode flag is set only when at least one weapon qualified, but the weapon tab is selected
	/// either way.
	/// </summary>
	public void EnterUpgradeMode()
	{
		bool hasUpgradableWeapon = false;
		for (int i = 0; i < weaponMenuItems.Length; i++)
		{
			if (weaponMenuItems[i] == null)
			{
				continue;
			}
			WeaponInfo weaponInfo = GameModel.instance.GetWeaponInfo((WeaponID)i);
			if (weaponInfo == null)
			{
				continue;
			}
			if (weaponInfo.weaponLevel == WeaponLevel.Locked)
			{
				weaponMenuItems[i].ShowUpgradeIcon();
				hasUpgradableWeapon = true;
			}
			else if (weaponInfo.weaponLevel == WeaponLevel.None)
			{
				weaponMenuItems[i].ShowUpgradeIcon();
				hasUpgradableWeapon = true;
				weaponMenuItems[i].ShowUpgradeCost();
			}
		}
		if (hasUpgradableWeapon)
		{
			print("in upgrade mode");
			isInUpgradeMode = true;
		}
		else
		{
			Debug.Log("Trying to enter upgrade mode but ALL weapons has been upgraded!");
		}
		if (currentHUDTab != HUDTab.Weapon)
		{
			SelectHUDTab(HUDTab.Weapon);
		}
	}

	/// <summary>
	/// Removes the icons and costs that EnterUpgradeMode added. If the menu is open on a tab other
	/// than Weapon, it enters upgrade mode again, and EnterUpgradeMode then switches to the weapon
	/// tab. CloseMenu does not trigger this because it clears isMenuOpen first.
	/// </summary>
	public void ExitUpgradeMode()
	{
		for (int i = 0; i < weaponMenuItems.Length; i++)
		{
			if (weaponMenuItems[i] == null)
			{
				continue;
			}
			WeaponInfo weaponInfo = GameModel.instance.GetWeaponInfo((WeaponID)i);
			if (weaponInfo != null)
			{
				if (weaponInfo.weaponLevel == WeaponLevel.None)
				{
					weaponMenuItems[i].HideUpgradeCost();
				}
				weaponMenuItems[i].HideUpgradeIcon();
			}
		}
		isInUpgradeMode = false;
		if (IsMenuOpen() && currentHUDTab != HUDTab.Weapon)
		{
			EnterUpgradeMode();
		}
	}

	/// <summary>
	/// From level 8, when server vars allow photos, the first row is the custom-boss banner and
	/// showingBanner is set. Bosses then fill rows of two, with the left at x -0.3 and the right at
	/// +0.3, skipping BossCustom. The method ends by filling the level, rank and XP bar.
	/// </summary>
	protected void LoadBossTab()
	{
		GameModel model = GameModel.instance;
		BossInfo[] bossInfoSorted = model.GetBossInfoSorted();
		if (GameModel.instance.playerInfo.level >= 8 && GameModel.instance.serverVars.canDoPhoto)
		{
			bossContainer = new GameObject().AddComponent<UIListItemContainer>().gameObject;
			// Boss rows are named by their start index (BossContainer0, BossContainer2, and so
			// on), while the banner row uses 99.
			bossContainer.name = "BossContainer" + 99;
			bossContainer.layer = 8;
			showingBanner = true;
			bannerGO = UnityEngine.Object.Instantiate(prefabBossMenuBanner) as GameObject;
			bannerGO.transform.parent = bossContainer.transform;
			bannerGO.transform.localPosition = new Vector3(0f, 0f, 0f);
			BossMenuBannerScript bannerScript = bannerGO.GetComponent<BossMenuBannerScript>();
			bannerScript.InitScript(BossID.BossCustom, BossMenuItemClickedHandler);
			bossScrollList.AddItem(bossContainer);
		}
		for (int i = 0; i < bossInfoSorted.Length; i += 2)
		{
			bossContainer = new GameObject().AddComponent<UIListItemContainer>().gameObject;
			bossContainer.name = "BossContainer" + i;
			bossContainer.layer = 8;
			if (i < bossInfoSorted.Length && bossInfoSorted[i].bossID != BossID.BossCustom)
			{
				GameObject leftItemGO = UnityEngine.Object.Instantiate(prefabBossMenuItem) as GameObject;
				leftItemGO.transform.parent = bossContainer.transform;
				leftItemGO.transform.localPosition = new Vector3(-0.3f, 0f, 0f);
				bossMenuItems[(int)bossInfoSorted[i].bossID] = leftItemGO.GetComponent<BossMenuItemScript>();
				bossMenuItems[(int)bossInfoSorted[i].bossID].InitScript(bossInfoSorted[i].bossID, BossMenuItemClickedHandler);
			}
			if (i + 1 < bossInfoSorted.Length && bossInfoSorted[i + 1].bossID != BossID.BossCustom)
			{
				GameObject rightItemGO = UnityEngine.Object.Instantiate(prefabBossMenuItem) as GameObject;
				rightItemGO.transform.parent = bossContainer.transform;
				rightItemGO.transform.localPosition = new Vector3(0.3f, 0f, 0f);
				bossMenuItems[(int)bossInfoSorted[i + 1].bossID] = rightItemGO.GetComponent<BossMenuItemScript>();
				bossMenuItems[(int)bossInfoSorted[i + 1].bossID].InitScript(bossInfoSorted[i + 1].bossID, BossMenuItemClickedHandler);
			}
			bossScrollList.AddItem(bossContainer);
		}
		LoadHudXPInfo();
	}

	/// <summary>
	/// Adds the banner during play at index 0 of the boss list. The container built here is handed
	/// to CreateItem and then destroyed. For that reason the banner script is looked up in the
	/// returned list item, and bannerGO is repointed to that item.
	/// </summary>
	public void LoadBanner()
	{
		print("LOAD BANNER");
		showingBanner = true;
		bossContainer = new GameObject().AddComponent<UIListItemContainer>().gameObject;
		bossContainer.name = "BossContainer" + 99;
		bossContainer.layer = 8;
		bannerGO = UnityEngine.Object.Instantiate(prefabBossMenuBanner) as GameObject;
		bannerGO.transform.parent = bossContainer.transform;
		bannerGO.transform.localPosition = new Vector3(0f, 0f, 0f);
		IUIListObject listItem = bossScrollList.CreateItem(bossContainer, 0);
		bannerGO = listItem.gameObject;
		UnityEngine.Object.Destroy(bossContainer);
		BossMenuBannerScript bannerScript = listItem.gameObject.GetComponentInChildren<BossMenuBannerScript>();
		if (bannerScript)
		{
			bannerScript.InitScript(BossID.BossCustom, BossMenuItemClickedHandler);
		}
		else
		{
			print("BANNER SCRIPT = NULL");
		}
		print("LOADED BANNER");
	}

	/// <summary>
	/// Refuses with a ReviveMeFirst line while the boss is dead. Otherwise it closes the menu. If a
	/// custom face is stored, it starts PlayScene's image coroutine with iFromLibrary true. With no
	/// face, it shows a loading screen and asks the plugin for the photo album path.
	/// </summary>
	protected void SelectEditBoss()
	{
		print("EDIT");
		BossScript boss = PlayScene.instance.GetBoss();
		if (boss != null && boss.IsBossDead())
		{
			GHTool.PlaySound(Sound.soundFail);
			boss.SetBossExpressionWithText(BossExpression.Dead, BossTextID.ReviveMeFirst, 3f);
			return;
		}
		CloseMenu();
		if (GameModel.instance.playerInfo.customBossFace != null)
		{
			StartCoroutine(PlayScene.instance.GotImageAndroidEnum(iFromLibrary: true));
		}
		else
		{
			PlayScene.instance.CreateLoadingScreen();
			GHPlugin.GetPhotoAlbumPath();
		}
	}

	/// <summary>
	/// The dead-boss line here does not end the call. SelectBossItem then refuses to switch to an
	/// unlocked custom boss with a fail sound, or SelectEditBoss shows the line again and returns.
	/// </summary>
	protected void SelectBossCustom()
	{
		print("PLAY");
		BossScript currentBoss = PlayScene.instance.GetCurrentBoss();
		if (currentBoss != null && currentBoss.IsBossDead())
		{
			currentBoss.SetBossExpressionWithText(BossExpression.Dead, BossTextID.ReviveMeFirst, 3f);
		}
		if (GameModel.instance.playerInfo.customBossFace != null)
		{
			SelectBossItem(BossID.BossCustom);
		}
		else
		{
			SelectEditBoss();
		}
	}

	/// <summary>
	/// Shows the stage that PlayScene reports as current, not iStageID. The thumbnail sprite name
	/// is "hudStageThumb" followed by the stage ID's name.
	/// </summary>
	public void UpdateStageInfo(StageID iStageID)
	{
		GameModel model = GameModel.instance;
		StageID currentStageID = PlayScene.instance.GetCurrentStageID();
		StageInfo stageInfo = model.GetStageInfo(currentStageID);
		if (stageInfo != null)
		{
			infoStageName.Text = stageInfo.GetStageName();
			GHTool.ChangeSprite(infoStageThumb.gameObject, "hudStageThumb" + currentStageID);
		}
	}

	/// <summary>
	/// A Locked boss is bought. On success the unlock animation plays and the boss spawns, but only
	/// when it has a menu item, and the menu stays open. An Unlocked boss spawns and closes the
	/// menu, unless the current boss is dead.
	/// </summary>
	protected void SelectBossItem(BossID iBossID)
	{
		bool shouldCloseMenu = false;
		GameModel model = GameModel.instance;
		BossInfo bossInfo = model.GetBossInfo(iBossID);
		BossPurchaseState bossPurchaseState = bossInfo.bossPurchaseState;
		if (bossPurchaseState == BossPurchaseState.Locked)
		{
			bool bought = model.BuyBoss(iBossID);
			if (bought)
			{
				if (bossMenuItems[(int)iBossID] != null)
				{
					bossMenuItems[(int)iBossID].PlayUnlockBossAnimation();
					SpawnBoss(iBossID);
				}
			}
			else
			{
				// Bosses that cost 5 or more diamonds ask for diamonds, and others ask for coins.
				// A 10-diamond boss with 4 diamonds held asks for 6 diamonds. A 1000-coin boss
				// with no diamond cost and 250 coins held asks for 750 coins.
				float value = bossInfo.costCoin - model.playerInfo.coins;
				bool useCoinShortfall = true;
				if (bossInfo.costDiamond >= 5f)
				{
					value = bossInfo.costDiamond - model.playerInfo.diamonds;
					useCoinShortfall = false;
				}
				if (useCoinShortfall)
				{
					model.ShowNeedMoreCoinsPanel(value, IAPConvertType.Boss, iBossID.ToString());
				}
				else
				{
					model.ShowNeedMoreDiamondsPanel(value, IAPConvertType.Boss, iBossID.ToString());
				}
			}
		}
		else if (bossPurchaseState == BossPurchaseState.Unlocked)
		{
			BossScript currentBoss = PlayScene.instance.GetCurrentBoss();
			bool canSwitchBoss = true;
			if (currentBoss != null && currentBoss.IsBossDead())
			{
				canSwitchBoss = false;
			}
			if (canSwitchBoss)
			{
				SpawnBoss(iBossID);
				shouldCloseMenu = true;
			}
			else
			{
				GHTool.PlaySound(Sound.soundFail);
			}
		}
		if (shouldCloseMenu)
		{
			CloseMenu();
		}
	}

	private void SpawnBoss(BossID iBossID)
	{
		// Spawning the custom boss completes Objective78 when it is showing.
		// BossMenuItemClickedHandler does the same on any boss tap.
		if (iBossID == BossID.BossCustom && GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective78).objectiveState == ObjectiveState.Showing)
		{
			GameModel.instance.CompleteObjective(ObjectiveID.Objective78);
		}
		PlayScene.instance.SwitchBoss(iBossID);
		GHTool.PlaySound(Sound.soundButtonClick);
	}

	/// <summary>
	/// Creates a dim screen under the HUD at z -1.4 in every case, even with no connection. Each
	/// coin or diamond pack ID maps to the IAP item of the same name, and the two free IDs go to
	/// the ads handler. Any other ID gets only the dim screen.
	/// </summary>
	protected void SelectBankItem(BankItemID iBankItemID)
	{
		print("Bank Item Selected:" + iBankItemID);
		GameObject dimScreen = UnityEngine.Object.Instantiate(prefabDimScreen) as GameObject;
		dimScreen.transform.parent = base.transform;
		dimScreen.transform.localPosition = new Vector3(0f, 0f, -1.4f);
		if (!GameModel.instance.HasInternet())
		{
			GHTool.CreateAlertPanel(Localization.GetLocalizedString(51), Localization.GetLocalizedString(105));
		}
		else if (iBankItemID == BankItemID.FreeCoin)
		{
			GameModel.instance.adsHandler.FreeCoinButtonAction();
		}
		else if (iBankItemID == BankItemID.FreeDiamond)
		{
			GameModel.instance.adsHandler.FreeDiamondButtonAction();
		}
		else if (iBankItemID == BankItemID.Coins1)
		{
			GameModel.instance.iAPHandler.PurchaseIAP(IAPItem.Coins1, IAPConvertType.Bank, string.Empty);
		}
		else if (iBankItemID == BankItemID.Diamonds1)
		{
			GameModel.instance.iAPHandler.PurchaseIAP(IAPItem.Diamonds1, IAPConvertType.Bank, string.Empty);
		}
		else if (iBankItemID == BankItemID.Coins2)
		{
			GameModel.instance.iAPHandler.PurchaseIAP(IAPItem.Coins2, IAPConvertType.Bank, string.Empty);
		}
		else if (iBankItemID == BankItemID.Diamonds2)
		{
			GameModel.instance.iAPHandler.PurchaseIAP(IAPItem.Diamonds2, IAPConvertType.Bank, string.Empty);
		}
		else if (iBankItemID == BankItemID.Coins3)
		{
			GameModel.instance.iAPHandler.PurchaseIAP(IAPItem.Coins3, IAPConvertType.Bank, string.Empty);
		}
		else if (iBankItemID == BankItemID.Diamonds3)
		{
			GameModel.instance.iAPHandler.PurchaseIAP(IAPItem.Diamonds3, IAPConvertType.Bank, string.Empty);
		}
		else if (iBankItemID == BankItemID.Coins4)
		{
			GameModel.instance.iAPHandler.PurchaseIAP(IAPItem.Coins4, IAPConvertType.Bank, string.Empty);
		}
		else if (iBankItemID == BankItemID.Diamonds4)
		{
			GameModel.instance.iAPHandler.PurchaseIAP(IAPItem.Diamonds4, IAPConvertType.Bank, string.Empty);
		}
		else if (iBankItemID == BankItemID.Coins5)
		{
			GameModel.instance.iAPHandler.PurchaseIAP(IAPItem.Coins5, IAPConvertType.Bank, string.Empty);
		}
		else if (iBankItemID == BankItemID.Diamonds5)
		{
			GameModel.instance.iAPHandler.PurchaseIAP(IAPItem.Diamonds5, IAPConvertType.Bank, string.Empty);
		}
		else if (iBankItemID == BankItemID.Coins6)
		{
			GameModel.instance.iAPHandler.PurchaseIAP(IAPItem.Coins6, IAPConvertType.Bank, string.Empty);
		}
		else if (iBankItemID == BankItemID.Diamonds6)
		{
			GameModel.instance.iAPHandler.PurchaseIAP(IAPItem.Diamonds6, IAPConvertType.Bank, string.Empty);
		}
	}

	/// <summary>
	/// Calls InitScript on every slot with no null check, so each slot must be assigned in the
	/// inspector. Slots 9 and 8 get the hot icon, and slots 13 and 12 get the boss icon prefab.
	/// StartPulsatingIconHelper pulses these same four.
	/// </summary>
	protected void LoadStoreTab()
	{
		for (int i = 0; i < bankMenuItems.Length; i++)
		{
			bankMenuItems[i].InitScript((BankItemID)i, BankMenuItemClickedHandler);
		}
		GameObject hotIcon9 = UnityEngine.Object.Instantiate(prefabStoreItemHot) as GameObject;
		GameObject hotIcon8 = UnityEngine.Object.Instantiate(prefabStoreItemHot) as GameObject;
		if (bankMenuItems[9] != null)
		{
			bankMenuItems[9].AddHotIcon(hotIcon9);
		}
		if (bankMenuItems[8] != null)
		{
			bankMenuItems[8].AddHotIcon(hotIcon8);
		}
		GameObject bossIcon13 = UnityEngine.Object.Instantiate(prefabStoreItemBoss) as GameObject;
		GameObject bossIcon12 = UnityEngine.Object.Instantiate(prefabStoreItemBoss) as GameObject;
		bankMenuItems[13].AddHotIcon(bossIcon13);
		bankMenuItems[12].AddHotIcon(bossIcon12);
	}

	private void ShowObjectivePanel()
	{
		objectivePanel.transform.localPosition = OBJECTIVE_PANEL_IN_POS;
	}

	/// <summary>
	/// Spins the objective button, shows objectiveMenuExMark and raises the stored mark count.
	/// HideObjectiveCompletedCount hides the mark and lowers the count, and it runs when the
	/// objective panel closes.
	/// </summary>
	private void ShowObjectiveCompletedCount()
	{
		StartCoroutine(RotateObjectiveButton());
		objectiveMenuExMark.color = GHConst.COLOR_REGULAR;
		GameModel.instance.IncrementObjectiveExMarkCount();
	}

	private void HideObjectiveCompletedCount()
	{
		objectiveMenuExMark.color = GHConst.COLOR_HIDDEN;
		GameModel.instance.DecrementObjectiveExMarkCount();
	}

	/// <summary>
	/// Turns the button to 179 degrees over 0.8 s, holds for 1.3 s (0.8 plus 0.5), then turns back
	/// to 0 over 0.8 s, about 2.1 s in all.
	/// </summary>
	private IEnumerator RotateObjectiveButton()
	{
		float DUR = 0.8f;
		GHTool.RotateTo(objectiveMenuButton.gameObject, new Vector3(0f, 0f, 179f), DUR);
		yield return new WaitForSeconds(DUR + 0.5f);
		GHTool.RotateTo(objectiveMenuButton.gameObject, new Vector3(0f, 0f, 0f), DUR);
	}

	/// <summary>
	/// Stops the pulse by name, which works because ShowNextFnKillCounter starts it by name. The
	/// button's scale is reset because the pulse can be stopped partway through a scale.
	/// </summary>
	private void HideAllFnKillCounter()
	{
		StopCoroutine("PlayFnKillCounterAnim");
		objectiveMenuButton.gameObject.transform.localScale = Vector3.one;
		for (int i = 0; i < fnKillCounters.Length; i++)
		{
			// Only alpha changes, so each sprite keeps its own tint.
			Color color = fnKillCounters[i].GetComponent<tk2dSprite>().color;
			color.a = 0f;
			fnKillCounters[i].GetComponent<tk2dSprite>().color = color;
		}
	}

	/// <summary>
	/// Lights only the counter for this count: 3 makes fnKillCounters[2] opaque, and earlier
	/// counters stay lit from earlier calls. A count of 0 clears all counters, counts above 8
	/// change nothing shown, and reaching 8 starts the button pulse.
	/// </summary>
	private void ShowNextFnKillCounter(int iKillCounter)
	{
		KillCounter = iKillCounter;
		if (KillCounter > 8)
		{
			return;
		}
		if (KillCounter == 0)
		{
			HideAllFnKillCounter();
			return;
		}
		Color color = fnKillCounters[KillCounter - 1].GetComponent<tk2dSprite>().color;
		color.a = 1f;
		fnKillCounters[KillCounter - 1].GetComponent<tk2dSprite>().color = color;
		if (KillCounter == 8)
		{
			StartCoroutine("PlayFnKillCounterAnim");
		}
	}

	private void StartFnCountDown(float countDownTime)
	{
		// Started by name, which lets it be stopped by name. The countdown length is passed
		// through as the argument.
		StartCoroutine("PlayFnCountDownAnim", countDownTime);
	}

	private void TurnOnAll()
	{
		for (int i = 0; i < fnKillCounters.Length; i++)
		{
			Color color = fnKillCounters[i].GetComponent<tk2dSprite>().color;
			color.a = 1f;
			fnKillCounters[i].GetComponent<tk2dSprite>().color = color;
		}
	}

	/// <summary>
	/// Stops the pulse and lights every counter. It then turns them off in array order, one per
	/// step of countDownTime divided by the counter count. With 4 s and 8 counters, one goes dark
	/// every 0.5 s and the last at 4 s.
	/// </summary>
	private IEnumerator PlayFnCountDownAnim(float countDownTime)
	{
		StopCoroutine("PlayFnKillCounterAnim");
		TurnOnAll();
		for (int j = 0; j < fnKillCounters.Length; j++)
		{
			yield return new WaitForSeconds(countDownTime / (float)fnKillCounters.Length);
			Color alphaZero = fnKillCounters[j].GetComponent<tk2dSprite>().color;
			alphaZero.a = 0f;
			fnKillCounters[j].GetComponent<tk2dSprite>().color = alphaZero;
		}
	}

	/// <summary>
	/// Lights all counters once, then loops until stopped by name. Each beat scales the objective
	/// button to 1.2 in 0.1 s and down to 1.1 in 0.1 s, then back to 1. The return takes 0.1 s on
	/// odd beats and 0.3 s on even beats, so beats alternate between 0.3 s and 0.5 s.
	/// </summary>
	private IEnumerator PlayFnKillCounterAnim()
	{
		Vector3 SCALE_UP = Vector3.one * 1.2f;
		Vector3 SCALE_DOWN = Vector3.one * 1.1f;
		Vector3 SCALE_ORIGINAL = Vector3.one;
		float DUR_UP = 0.1f;
		float DUR_DOWN = 0.1f;
		float DUR_ORIGINAL = 0.3f;
		int counter = 0;
		TurnOnAll();
		while (true)
		{
			GHTool.ScaleTo(objectiveMenuButton.gameObject, SCALE_UP, DUR_UP);
			yield return new WaitForSeconds(DUR_UP);
			GHTool.ScaleTo(objectiveMenuButton.gameObject, SCALE_DOWN, DUR_DOWN);
			yield return new WaitForSeconds(DUR_DOWN);
			counter = (counter + 1) % 2;
			if (counter == 0)
			{
				GHTool.ScaleTo(objectiveMenuButton.gameObject, SCALE_ORIGINAL, DUR_ORIGINAL);
				yield return new WaitForSeconds(DUR_ORIGINAL);
			}
			else
			{
				GHTool.ScaleTo(objectiveMenuButton.gameObject, SCALE_ORIGINAL, DUR_DOWN);
				yield return new WaitForSeconds(DUR_DOWN);
			}
		}
	}

	public void _LoadMap(GameObject iSender)
	{
		StartCoroutine(LoadMap(iSender));
	}

	/// <summary>
	/// All the work runs before the single yield, so StartCoroutine finishes the load in the
	/// calling frame. The map is parented to the HUD at z -3, or 0.34 lower when
	/// GameModel.IsHudIPad() returns true, and lastSelectedMap is stored.
	/// </summary>
	private IEnumerator LoadMap(GameObject iSender)
	{
		PlayScene.instance.UnloadPlayScene();
		CloseMenu();
		GHTool.Log("loading map...");
		Debug.Log("Loading complete");
		GameModel.instance.playerInfo.lastSelectedMap = true;
		GameObject mapGO = UnityEngine.Object.Instantiate(prefabMap) as GameObject;
		mapGO.transform.parent = base.transform;
		Vector3 newPos = new Vector3(0f, 0f, -3f);
		if (GameModel.IsHudIPad())
		{
			newPos = new Vector3(0f, -0.34f, -3f);
		}
		mapGO.transform.localPosition = newPos;
		yield return new WaitForSeconds(0f);
	}

	/// <summary>
	/// With no boss it logs a warning and returns. A dead boss is revived only while revives is
	/// above 0, which spends one heart and completes Objective27 when it is showing. With 0 revives
	/// nothing happens. A living boss answers with a NotDead line.
	/// </summary>
	public void ReviveBoss()
	{
		BossScript currentBoss = PlayScene.instance.GetCurrentBoss();
		if (currentBoss == null)
		{
			Debug.LogWarning("Boss is NULL when trying to revive. Maybe he is just being recreated");
			return;
		}
		if (currentBoss != null && currentBoss.IsBossDead())
		{
			if (GameModel.instance.playerInfo.revives > 0)
			{
				print("GH: HUD reviving boss");
				currentBoss.ReviveBoss();
				GameModel.instance.SpendHearts(1);
				if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective27).objectiveState == ObjectiveState.Showing)
				{
					GameModel.instance.CompleteObjective(ObjectiveID.Objective27);
				}
			}
		}
		else
		{
			currentBoss.SetBossExpressionWithText(BossExpression.Surprised, BossTextID.NotDead, 0.3f);
		}
	}

	public static bool IsMenuOpen()
	{
		return isMenuOpen;
	}

	/// <summary>
	/// Opening first means SelectHUDTab runs with the menu open, so choosing the store tab here
	/// shows the promotion panel.
	/// </summary>
	public void OpenMenuToTab(HUDTab iHudTab)
	{
		if (!isMenuOpen)
		{
			OpenMenu();
		}
		SelectHUDTab(iHudTab);
	}

	/// <summary>
	/// Two screenRatioHUD values get fixed points. Otherwise x follows the camera aspect: at
	/// 1.7777778 it is 1.2777778, with y at 0.86.
	/// </summary>
	public static Vector2 GetCoinPositionInPlayScene()
	{
		ScreenRatioHUD screenRatioHUD = GameModel.screenRatioHUD;
		if (screenRatioHUD == ScreenRatioHUD.iPad)
		{
			return new Vector2(1.3f, 1.31f);
		}
		if (screenRatioHUD == ScreenRatioHUD.iPhone)
		{
			return new Vector2(1f, 0.85f);
		}
		return new Vector2(PlayScene.instance.mainCamera.aspect - 0.5f, 0.86f);
	}

	/// <summary>
	/// The test buttons are parented under the map button, so they move with it.
	/// </summary>
	private void LoadTestButtons()
	{
		GameObject testButtons = UnityEngine.Object.Instantiate(Resources.Load("MISC/TestButtonsPrefab")) as GameObject;
		testButtons.transform.parent = mapButton.transform;
		testButtons.transform.localPosition = new Vector3(-0.36f, -0.55f, -1f);
	}

	/// <summary>
	/// Reverses Start's level gate by restoring the sprite color and enabling the collider.
	/// </summary>
	public void ShowObjectiveButton()
	{
		objectiveMenuButton.gameObject.GetComponent<tk2dSprite>().color = Color.white;
		objectiveMenuButton.gameObject.collider.enabled = true;
	}

	public void ShowMapButton()
	{
		mapButton.enabled = true;
		mapButton.gameObject.GetComponent<tk2dSprite>().color = Color.white;
		mapButtonBackground.color = Color.white;
	}

	public static bool IsCurrentlyShowingWorkshop()
	{
		return isShowingWorkshop;
	}

	/// <summary>
	/// The three tab buttons share this handler. The tab comes from the EnumHUDTab component on the
	/// pressed button, and a button without one only logs an error.
	/// </summary>
	private void TabButtonHandler(tk2dButton iButton)
	{
		EnumHUDTab hudTabScript = iButton.gameObject.GetComponent<EnumHUDTab>();
		if (hudTabScript != null)
		{
			GHTool.PlaySound(Sound.soundButtonClick);
			SelectHUDTab(hudTabScript.hudTab);
		}
		else
		{
			Debug.LogError("Need HUDTabScript for this button: " + iButton.name);
		}
	}

	private void WeaponCategoryButtonHandler(tk2dButton iButton)
	{
		EnumWeaponCategory weaponCategoryScript = iButton.gameObject.GetComponent<EnumWeaponCategory>();
		if (weaponCategoryScript != null)
		{
			GHTool.PlaySound(Sound.soundButtonClick);
			SelectWeaponCategory(weaponCategoryScript.weaponCategory);
		}
		else
		{
			Debug.LogError("Need EnumWeaponCategory script for this button: " + iButton.name);
		}
	}

	private void MapButtonHandler(tk2dButton iButton)
	{
		GHTool.PlaySound(Sound.soundButtonClick);
		StartCoroutine(LoadMap(base.gameObject));
	}

	/// <summary>
	/// Ignored while the current boss's flag tested here is set. A current boss must exist, because
	/// it is read directly.
	/// </summary>
	private void OpenMenuButtonHandler(tk2dButton iButton)
	{
		if (!PlayScene.instance.GetCurrentBoss().isFruitNinjaKill)
		{
			GHTool.PlaySound(Sound.soundButtonClick);
			OpenMenu();
		}
	}

	private void CloseMenuButtonHandler(tk2dButton iButton)
	{
		GHTool.PlaySound(Sound.soundButtonClick);
		CloseMenu();
	}

	private void HeartMenuButtonHandler(tk2dButton iButton)
	{
		GHTool.PlaySound(Sound.soundButtonClick);
		ReviveBoss();
	}

	/// <summary>
	/// Same gate as OpenMenuButtonHandler, and it also needs a current boss.
	/// </summary>
	private void ObjectiveMenuButtonButtonHandler(tk2dButton iButton)
	{
		if (!PlayScene.instance.GetCurrentBoss().isFruitNinjaKill)
		{
			GHTool.PlaySound(Sound.soundButtonClick);
			ShowObjectivePanel();
		}
	}

	/// <summary>
	/// Each press builds a new option panel under the HUD at OPTION_PANEL_IN_POS.
	/// </summary>
	private void OptionButtonHandler(tk2dButton iButton)
	{
		GameObject optionPanel = UnityEngine.Object.Instantiate(prefabOptionPanel) as GameObject;
		optionPanel.transform.parent = base.gameObject.transform;
		optionPanel.transform.localPosition = OPTION_PANEL_IN_POS;
		GHTool.PlaySound(Sound.soundButtonClick);
	}

	/// <summary>
	/// Makes up to WEAPON_ID_COUNT random draws with replacement. Random.Range with int arguments
	/// excludes the upper bound, so each draw is between 0 and WEAPON_ID_COUNT - 1. The first drawn
	/// weapon at level None or Maxed is equipped through SelectWeapon, which also closes the menu.
	/// If no draw hits one, nothing happens.
	/// </summary>
	private void RandomWeaponButtonHandler(tk2dButton iButton)
	{
		GHTool.PlaySound(Sound.soundButtonClick);
		GameModel model = GameModel.instance;
		for (int i = 0; i < GHConst.WEAPON_ID_COUNT; i++)
		{
			int randomIndex = UnityEngine.Random.Range(0, GHConst.WEAPON_ID_COUNT);
			WeaponInfo weaponInfo = model.GetWeaponInfo((WeaponID)randomIndex);
			if (weaponInfo != null && (weaponInfo.weaponLevel == WeaponLevel.None || weaponInfo.weaponLevel == WeaponLevel.Maxed))
			{
				SelectWeapon((WeaponID)randomIndex);
				break;
			}
		}
	}

	private void SwapWeaponButtonHandler(tk2dButton iButton)
	{
		GHTool.PlaySound(Sound.soundButtonClick);
		PlayScene.instance.SwapPreviousWeapon();
	}

	/// <summary>
	/// Resetting completes Objective25 when it is showing.
	/// </summary>
	private void ResetButtonHandler(tk2dButton iButton)
	{
		PlayScene.instance.ResetPlayScene();
		GHTool.PlaySound(Sound.soundButtonClick);
		CloseMenu();
		if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective25).objectiveState == ObjectiveState.Showing)
		{
			GameModel.instance.CompleteObjective(ObjectiveID.Objective25);
		}
	}

	/// <summary>
	/// Passes WeaponID.None on to ShowWorkshop and ScrollToWeapon when the workshop is unlocked.
	/// </summary>
	private void WorkshopMenuButtonHandler(tk2dButton iButton)
	{
		GHTool.PlaySound(Sound.soundButtonClick);
		if (GameModel.instance.playerInfo.workshopUnlocked)
		{
			if (!isShowingWorkshop)
			{
				ShowWorkshop(WeaponID.None);
			}
		}
		else
		{
			GHTool.CreateAlertPanel(null, null, Localization.GetLocalizedString(63), Localization.GetLocalizedString(64) + "\n" + Localization.GetLocalizedString(65) + " " + (GHConst.LEVEL_TO_UNLOCK_WORKSHOP + 1) + "!");
		}
	}

	/// <summary>
	/// Setting inGameFreeRewardIgnoreCount to 0 resets the count that BossWokeUpHandler raises for
	/// untouched offers.
	/// </summary>
	private void InGameFreeRewardButtonHandler(tk2dButton iButton)
	{
		GameModel.instance.adsHandler.DoInGameFreeReward();
		HideInGameFreeRewardButton();
		GameModel.instance.playerInfo.inGameFreeRewardIgnoreCount = 0;
	}

	/// <summary>
	/// Fires on press down. It starts dragging dots from the menu coin position with a gold reward,
	/// then inserts a coin.
	/// </summary>
	private void TouchCoinIconHandler(tk2dButton iButton)
	{
		PlayScene.instance.StartDraggingDots(GameModel.instance.GetMenuCoinPositionInPlayScene(), iShouldRewardGold: true);
		PlayScene.instance.InsertCoin();
	}

	/// <summary>
	/// Refreshes every price, then destroys the store items that server vars turn off. Slots 11 and
	/// 10 are the fifth coin and diamond packs, 13 and 12 the sixth, and 0 the free-diamond button.
	/// The array keeps the references, and Unity's null comparison reports destroyed ones as null
	/// in later checks.
	/// </summary>
	private void DoneLoadingServerVarsHandler()
	{
		for (int i = 0; i < bankMenuItems.Length; i++)
		{
			bankMenuItems[i].UpdatePrice();
		}
		ServerVars serverVars = GameModel.instance.serverVars;
		if (!serverVars.showCoinPack5 && bankMenuItems[11] != null)
		{
			UnityEngine.Object.Destroy(bankMenuItems[11].gameObject);
		}
		if (!serverVars.showDiamondPack5 && bankMenuItems[10] != null)
		{
			UnityEngine.Object.Destroy(bankMenuItems[10].gameObject);
		}
		if (!serverVars.showCoinPack6 && bankMenuItems[13] != null)
		{
			UnityEngine.Object.Destroy(bankMenuItems[13].gameObject);
		}
		if (!serverVars.showDiamondPack6 && bankMenuItems[12] != null)
		{
			UnityEngine.Object.Destroy(bankMenuItems[12].gameObject);
		}
		if (!serverVars.showFreeDiamondButton && bankMenuItems[0] != null)
		{
			UnityEngine.Object.Destroy(bankMenuItems[0].gameObject);
		}
	}

	private void UpgradeWeaponButtonHandler(tk2dButton iButton)
	{
		if (!isInUpgradeMode)
		{
			EnterUpgradeMode();
		}
		else
		{
			ExitUpgradeMode();
		}
		GHTool.PlaySound(Sound.soundButtonClick);
	}

	private void WeaponMenuItemClickedHandler(WeaponID iWeaponID)
	{
		ClickWeaponAction(iWeaponID);
	}

	/// <summary>
	/// Hides the category's assemble icon, then shows it if any weapon in the category has its
	/// canAssembleIcon at COLOR_REGULAR (opaque white). The loop stops at the first match and
	/// passes over the skipped weapon ID, which has no item.
	/// </summary>
	private void UpdateCategoryIconHandler(WeaponCategory iWeaponCategory)
	{
		WeaponInfo[] weaponList = GameModel.instance.GetWeaponList(iWeaponCategory);
		weaponCategoryButton[(int)iWeaponCategory].GetComponent<EnumWeaponCategory>().AssembleIcon.color = COLOR_INVISIBLE;
		for (int i = 0; i < weaponList.Length; i++)
		{
			if (weaponList[i].weaponID != WeaponID.FruitNinja && weaponMenuItems[(int)weaponList[i].weaponID].canAssembleIcon.color == COLOR_REGULAR)
			{
				weaponCategoryButton[(int)iWeaponCategory].GetComponent<EnumWeaponCategory>().AssembleIcon.color = COLOR_REGULAR;
				break;
			}
		}
	}

	/// <summary>
	/// A boss death brings in the heart button, whose handler revives, and may offer the free
	/// reward.
	/// </summary>
	private void BossDeathHandler(bool iIsDramaticKill, BossID iBossID, WeaponID iWeaponID, BodyPart iBodyPart)
	{
		ShowHeartButton();
		CheckAndShowInGameFreeRewardButton();
	}

	/// <summary>
	/// Any boss tap completes Objective78 when it is showing. BossEdit and BossCustom go to their
	/// own flows, and every other ID goes to SelectBossItem.
	/// </summary>
	private void BossMenuItemClickedHandler(BossID iBossID)
	{
		if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective78).objectiveState == ObjectiveState.Showing)
		{
			GameModel.instance.CompleteObjective(ObjectiveID.Objective78);
		}
		if (iBossID == BossID.BossEdit)
		{
			SelectEditBoss();
		}
		else if (iBossID == BossID.BossCustom)
		{
			SelectBossCustom();
		}
		else
		{
			SelectBossItem(iBossID);
		}
	}

	/// <summary>
	/// An offer still on screen when the boss wakes counts as ignored and is moved out.
	/// </summary>
	private void BossWokeUpHandler(BossID iBossID)
	{
		HideHeartButton();
		if (isIGFRShowing)
		{
			GameModel.instance.playerInfo.inGameFreeRewardIgnoreCount++;
			HideInGameFreeRewardButton();
		}
	}

	/// <summary>
	/// IDs beyond the array, or without a menu item, are ignored.
	/// </summary>
	private void BossUnlockedHandler(BossID iBossID)
	{
		print("unlock the boss " + iBossID);
		int bossIndex = (int)iBossID;
		if (bossIndex < bossMenuItems.Length && bossMenuItems[bossIndex] != null)
		{
			bossMenuItems[bossIndex].UnlockBossMenuIcon();
		}
	}

	private void BankMenuItemClickedHandler(BankItemID iBankItemID)
	{
		SelectBankItem(iBankItemID);
	}

	/// <summary>
	/// With the menu closed and the game loaded, the diamond text slides in over 0.1 s and the 2 s
	/// fly-out timer restarts by name. A second change 1.5 s after the first therefore keeps the
	/// text in until 3.5 s. With the menu open, the text is already at DIAMOND_IN_POS from
	/// OpenMenu.
	/// </summary>
	private void UpdateDiamondsHandler2(float iDiamonds)
	{
		if (!isMenuOpen && GameModel.instance.isGameLoaded)
		{
			GHTool.MoveTo(diamondText.gameObject, DIAMOND_FLY_IN_POS, 0.1f);
			StopCoroutine("WaitAndFlyOutDiamond");
			StartCoroutine("WaitAndFlyOutDiamond");
		}
	}

	/// <summary>
	/// Checks the menu again after the wait, so if the menu opened meanwhile the text stays in.
	/// </summary>
	private IEnumerator WaitAndFlyOutDiamond()
	{
		yield return new WaitForSeconds(2f);
		if (!isMenuOpen)
		{
			GHTool.MoveTo(diamondText.gameObject, DIAMOND_OUT_POS, 0.3f);
		}
	}

	/// <summary>
	/// Same pattern as the diamond handler, applied to the heart button, without the isGameLoaded
	/// check.
	/// </summary>
	private void UpdateHeartsHandler2(int iHearts)
	{
		if (!isMenuOpen)
		{
			GHTool.MoveTo(heartMenuButton.gameObject, HEART_BUTTON_IN_POS, 0.1f);
			StopCoroutine("WaitAndFlyOutHeart");
			StartCoroutine("WaitAndFlyOutHeart");
		}
	}

	private IEnumerator WaitAndFlyOutHeart()
	{
		yield return new WaitForSeconds(2f);
		if (!isMenuOpen)
		{
			GHTool.MoveTo(heartMenuButton.gameObject, HEART_BUTTON_OUT_POS, 0.3f);
		}
	}

	/// <summary>
	/// Sets the XP bar's x scale to the XP percentage: 30 XP of a 120 total gives 30 / 120 * 100 =
	/// 25. A new rank opens the level-up panel. A level-up without a new rank plays a sound and has
	/// the boss say its rank.
	/// </summary>
	private void UpdateXPHandler(float iXP, string oldRank, bool iHasLeveledUp, bool iHasNewRank)
	{
		PlayerInfo playerInfo = GameModel.instance.playerInfo;
		levelText.Text = playerInfo.level.ToString();
		rankText.Text = playerInfo.GetRankTitle();
		float xpPercent = iXP / (float)playerInfo.GetCurrentXPTotal() * 100f;
		XPBar.transform.localScale = new Vector3(xpPercent, 1f, 1f);
		// Reaching level 8 in play adds the custom boss banner that LoadBossTab adds at start.
		if (!showingBanner && playerInfo.level >= 8 && GameModel.instance.serverVars.canDoPhoto)
		{
			LoadBanner();
		}
		if (iHasNewRank)
		{
			// All four ways of closing the panel call LevelUpOkayDelegate, so the boss says its
			// rank however the player dismisses it.
			Vector3 iPos = new Vector3(0f, 0f, 0.975f);
			GameObject levelUpPanel = GHTool.CreatePanel(prefabLevelUpPanel, iPos);
			PanelScript panelScript = levelUpPanel.GetComponent<PanelScript>();
			panelScript.closeButtonDelegate += LevelUpOkayDelegate;
			panelScript.yesButtonDelegate += LevelUpOkayDelegate;
			panelScript.noButtonDelegate += LevelUpOkayDelegate;
			panelScript.backgroundCloseButtonDelegate += LevelUpOkayDelegate;
			LevelUpPanelScript levelUpPanelScript = levelUpPanel.GetComponent<LevelUpPanelScript>();
			levelUpPanelScript.InitLevelUpPanel(playerInfo.level);
		}
		else if (iHasLeveledUp)
		{
			BossScript boss = PlayScene.instance.GetCurrentBoss();
			if (boss != null)
			{
				GHTool.PlaySound(Sound.soundGetItem);
				boss.SayCurrentRank(iFromLevelUp: true);
			}
		}
	}

	private void LevelUpOkayDelegate(PanelScript iPanelScript)
	{
		PlayScene.instance.GetCurrentBoss().SayCurrentRank(iFromLevelUp: false);
	}

	/// <summary>
	/// Same display as UpdateXPHandler, using the stored playerInfo.xp. LoadBossTab calls it at
	/// start.
	/// </summary>
	private void LoadHudXPInfo()
	{
		PlayerInfo playerInfo = GameModel.instance.playerInfo;
		levelText.Text = playerInfo.level.ToString();
		rankText.Text = playerInfo.GetRankTitle();
		XPBar.transform.localScale = new Vector3(playerInfo.xp / (float)playerInfo.GetCurrentXPTotal() * 100f, 1f, 1f);
	}

	/// <summary>
	/// Needs more than 25 diamonds, so exactly 25 is refused. On refusal the panel is asked for 25,
	/// the full price, with the 15-heart amount passed as text.
	/// </summary>
	private void HeartBuyingButtonHandler(tk2dButton iButton)
	{
		if (GameModel.instance.playerInfo.diamonds > 25f)
		{
			if (PlayScene.instance.GetCurrentBoss() != null)
			{
				PlayScene.instance.GetCurrentBoss().SetBossExpressionWithText(BossExpression.Laugh, BossTextID.BuyHeart, 6f);
			}
			GameModel.instance.AddHearts(15, IncomeType.IAP);
			GameModel.instance.SpendDiamonds(25f);
			GHTool.PlaySound(Sound.soundPurchase);
			GameModel.instance.statsHandler.IncrementDiamondSpentRevive(25f);
		}
		else
		{
			GameModel.instance.ShowNeedMoreDiamondsPanel(25f, IAPConvertType.Revive, 15.ToString());
		}
	}

	private void StageChangedHandler(StageID iStageID)
	{
		UpdateStageInfo(iStageID);
	}

	private void CompleteObjectiveHandler(ObjectiveID iObjectiveID)
	{
		GHTool.PlaySound(Sound.soundGetItem);
		ShowObjectiveCompletedCount();
	}

	private void NewEventInObjectivePanelHandler(ObjectiveID iObjectiveID)
	{
		ShowObjectiveCompletedCount();
	}

	private void ClosedObjectivePanelHandler()
	{
		HideObjectiveCompletedCount();
	}

	/// <summary>
	/// When turned on and no panel exists, it builds the panel from the Resources prefab and adds
	/// the bonus to every bank item. The bonus is added only in that case, so a repeated on-event
	/// does not add it twice. When turned off and a panel exists, it flies the panel out, destroys
	/// it 2 s later and removes the bonuses.
	/// </summary>
	private void IAPPromotionStateChangeHandler(bool iIsOn)
	{
		if (iIsOn)
		{
			if (iAPPromotionPanel == null)
			{
				GameObject original = Resources.Load("HUD/IAPPromoPanelPrefab") as GameObject;
				if (original != null)
				{
					GameObject promoPanelGO = UnityEngine.Object.Instantiate(original) as GameObject;
					promoPanelGO.transform.parent = base.transform;
					iAPPromotionPanel = promoPanelGO.GetComponent<IAPPromotionPanelScript>();
					// Placed without animation, so it starts in the state that matches the current
					// tab and menu.
					UpdateIAPPromotionPanelPos(iWithAnimation: false);
				}
				for (int i = 0; i < bankMenuItems.Length; i++)
				{
					if (bankMenuItems[i] != null)
					{
						bankMenuItems[i].AddBonusAmount();
					}
				}
			}
		}
		else if (iAPPromotionPanel != null)
		{
			StartCoroutine(FlyIAPPromoThenDestroy());
			for (int j = 0; j < bankMenuItems.Length; j++)
			{
				if (bankMenuItems[j] != null)
				{
					bankMenuItems[j].RemoveBonusAmount();
				}
			}
		}
	}

	/// <summary>
	/// The panel is shown only while the menu is open on the store tab.
	/// </summary>
	private void UpdateIAPPromotionPanelPos(bool iWithAnimation)
	{
		if (iAPPromotionPanel != null)
		{
			if (currentHUDTab == HUDTab.Store && isMenuOpen)
			{
				iAPPromotionPanel.ShowPanel(true, iWithAnimation);
			}
			else
			{
				iAPPromotionPanel.ShowPanel(false, iWithAnimation);
			}
		}
	}

	private IEnumerator FlyIAPPromoThenDestroy()
	{
		iAPPromotionPanel.ShowPanel(false, iWithAnimation: true);
		yield return new WaitForSeconds(2f);
		// After this, Unity's null comparison reports iAPPromotionPanel as null, so the next
		// on-event builds a new panel.
		UnityEngine.Object.Destroy(iAPPromotionPanel.gameObject);
	}

	/// <summary>
	/// The instance is kept for reuse and moved off screen in world space (position, not
	/// localPosition). The flag is cleared so ShowWorkshop can open it again.
	/// </summary>
	private void ClosedWorkshopHandler()
	{
		isShowingWorkshop = false;
		workshopHandler.transform.position = GHConst.OUT_OF_SCREEN_POS;
	}

	/// <summary>
	/// Removes the locked label from every part-built weapon once the player reaches
	/// LEVEL_TO_UNLOCK_WORKSHOP. weaponMenuItems is indexed with no null check, so each such weapon
	/// needs a menu item.
	/// </summary>
	private void UnlockedWorkshopTutorialHandler()
	{
		WeaponID[] allWeaponIDs = GameModel.instance.allWeaponIDs;
		PlayerInfo playerInfo = GameModel.instance.playerInfo;
		WeaponInfo weaponInfo = null;
		for (int i = 0; i < allWeaponIDs.Length; i++)
		{
			weaponInfo = GameModel.instance.GetWeaponInfo(allWeaponIDs[i]);
			if (weaponInfo != null && weaponInfo.requiresParts && playerInfo.level >= GHConst.LEVEL_TO_UNLOCK_WORKSHOP)
			{
				weaponMenuItems[(int)allWeaponIDs[i]].RemoveLockedLabel();
				print("weapon :" + weaponMenuItems[(int)allWeaponIDs[i]].name);
			}
		}
	}

	private void ChangedLanguageHandler(Language iLanguage)
	{
		SetFont(iLanguage);
	}

	/// <summary>
	/// Empties the labels, swaps their fonts for the new language, then refills them from localized
	/// strings, upper-casing the tab labels. Menu items refresh their own text and prices. The
	/// workshop is destroyed, and Unity's null comparison then treats workshopHandler as null, so
	/// the next ShowWorkshop builds a new one.
	/// </summary>
	private void SetFont(Language iLanguage)
	{
		weaponTabLabel.Text = string.Empty;
		bossTabLabel.Text = string.Empty;
		storeTabLabel.Text = string.Empty;
		workshopLabel.Text = string.Empty;
		rankText.Text = string.Empty;
		infoStageName.Text = string.Empty;
		inGameFreeRewardLabel.Text = string.Empty;
		FontModel fontModel = GameModel.instance.fontModel;
		fontModel.SetHUDRankFont(rankText);
		fontModel.SetHUDStageNameFont(infoStageName);
		fontModel.SetHUDTabFont(weaponTabLabel);
		fontModel.SetHUDTabFont(bossTabLabel);
		fontModel.SetHUDTabFont(storeTabLabel);
		fontModel.SetHUDWorkshopButtonLabelFont(workshopLabel);
		fontModel.SetHUDInGameFreeRewardButtonFont(inGameFreeRewardLabel);
		weaponTabLabel.Text = Localization.GetLocalizedString(101).ToUpper();
		bossTabLabel.Text = Localization.GetLocalizedString(102).ToUpper();
		storeTabLabel.Text = Localization.GetLocalizedString(103).ToUpper();
		workshopLabel.Text = Localization.GetLocalizedString(125);
		rankText.Text = GameModel.instance.playerInfo.GetRankTitle();
		inGameFreeRewardLabel.Text = Localization.GetLocalizedString(126);
		// The stage name comes from the stage PlayScene reports as current, and is left empty when
		// there is no stage info.
		StageInfo stageInfo = GameModel.instance.GetStageInfo(PlayScene.instance.GetCurrentStageID());
		if (stageInfo != null)
		{
			infoStageName.Text = stageInfo.GetStageName();
		}
		for (int i = 0; i < weaponMenuItems.Length; i++)
		{
			if (!(weaponMenuItems[i] == null))
			{
				weaponMenuItems[i].UpdateLanguage();
			}
		}
		for (int j = 0; j < bankMenuItems.Length; j++)
		{
			if (!(bankMenuItems[j] == null))
			{
				bankMenuItems[j].UpdatePrice();
			}
		}
		for (int k = 0; k < bossMenuItems.Length; k++)
		{
			if (!(bossMenuItems[k] == null))
			{
				bossMenuItems[k].UpdateLanguage();
			}
		}
		if (workshopHandler != null)
		{
			UnityEngine.Object.Destroy(workshopHandler.gameObject);
		}
	}
}
