/*
 * Gathers the game's shared settings in one static class: tuning numbers, render depths, physics
 * layer numbers, colours, text colour tags, resource paths and unlock levels. Most are
 * compile-time constants. Values that need a Vector3, a Color or a method call cannot be const in
 * C#, so they are plain static fields. These are set once when GHConst is first touched and can
 * still be reassigned at runtime. The depth values give a fixed relative order between sprite
 * groups.
 */
using System;
using System.IO;
using UnityEngine;
public static class GHConst
{

	//	Save Slot Consts
	public const string SAVE_FILE_NAME = "KICK_THE_BOSS_2_SAVE_";
    public const string SAVE_FILE_NAME_EXTENSION = ".sav";
    public const int SAVE_FILE_COUNT = 3;

    //	Camera Size Consts
    public const float CAMERA_SIZE_HUD_NORMAL = 1.0f;
    public const float CAMERA_SIZE_MAIN_NORMAL = 1.0f;
    /// <summary>
    /// 1.333 is 4/3 rounded to three places, a third larger than the normal 1.0. HUD and main
    /// camera use the same factor for each screen class.
    /// </summary>
    public const float CAMERA_SIZE_HUD_IPAD = 1.333f;
    public const float CAMERA_SIZE_MAIN_IPAD = 1.333f;

    //  Drop Chance
    public const float COMMON_DROP_CHANCE = 100.0f;
    public const int WEAPON_PARTS_PER_WEAPON = 3;

    //  HeartPackDefines
    public const int HEARTS_PER_PACK = 15;
    public const int HEART_PACK_COST = 25;

    public const float CLICK_DURATION = 0.2f;
    public const float RARE_DROP_CHANCE = 40.0f;
    public const float TIMER_CHECK_DUR = 1.0f;

    public const int DEFAULT_COINS_ON_GROUND = 15;
    public const int DEFAULT_DIAMONDS_ON_GROUND = 8;

    public const int MAX_STAGE_SAVE_VAR_COUNT = 30;

    public const float VELOCITY_TO_HIT_WALL = 70.0f;

    public const int MAX_RATE_GAME_COUNT = 3;

    public const float DRAMATIC_KILL_DURATION = 5.0f;

    public const float BOSS_SOUND_VOLUME = 0.25f;


    public const float LOW_HEAL_RATE = 1.0f;
    public const float LOW_HEAL_RATE_DMG_MULTIPLIER = 0.8f;

    public const int MAX_LEVEL_CAP = 60;
	
	/// <summary>
	/// Each count is the number of declared names from Enum.GetNames, so two names sharing one
	/// value both count. They cannot be const because a method call computes them. They are
	/// evaluated when GHConst is first used, so they follow the enums without manual edits.
	/// </summary>
	public static int POWER_UP_ID_COUNT = Enum.GetNames( typeof( PowerUpID ) ).Length;
	public static int WEAPON_ID_COUNT = Enum.GetNames( typeof( WeaponID ) ).Length;
	public static int WEAPON_PART_ID_COUNT = Enum.GetNames( typeof( WeaponPartID ) ).Length;
	public static int WEAPON_CATEGORY_COUNT = Enum.GetNames( typeof( WeaponCategory ) ).Length;
	public static int STORE_CATEGORY_COUNT = Enum.GetNames( typeof( StoreCategory ) ).Length;
	public static int BANK_ITEM_ID_COUNT = Enum.GetNames( typeof( BankItemID ) ).Length;
	public static int STAGE_ID_COUNT = Enum.GetNames( typeof( StageID ) ).Length;
	public static int STAGE_STATE_COUNT = Enum.GetNames( typeof( StageState ) ).Length;
	public static int OBJECTIVE_ID_COUNT = Enum.GetNames( typeof( ObjectiveID ) ).Length;
	public static int OBJECTIVE_SET_ID_COUNT = Enum.GetNames( typeof( ObjectiveSetID ) ).Length;
	public static int LANGUAGE_COUNT = Enum.GetNames( typeof( Language ) ).Length;
	public static int BOSS_ID_COUNT = Enum.GetNames( typeof( BossID ) ).Length;
	public static int WOUND_ID_COUNT = Enum.GetNames( typeof( WoundID ) ).Length;
    public static int BODY_PART_TYPE_COUNT = Enum.GetNames(typeof(BodyPartType)).Length;
    public static int IAP_ITEM_COUNT = Enum.GetNames(typeof(IAPItem)).Length;
    public static int NARRATOR_EVENT_COUNT = Enum.GetNames( typeof( NarratorEvent ) ).Length;
    public static int NARRATOR_MESSAGE_ID_COUNT = Enum.GetNames( typeof( NarratorMessageID ) ).Length;
    public static int FREE_COINT_TASK_TYPE_COUNT = Enum.GetNames( typeof( FreeCoinsTaskType ) ).Length;
    public static int BOSS_EXPRESSION_COUNT = Enum.GetNames(typeof(BossExpression)).Length;


	/// <summary>
	/// As mutable static structs, assigning to one changes it for every later reader. The two
	/// points differ: 1000 on x and y with z 0, versus 999999 on all three axes.
	/// </summary>
	public static Vector3 POS_OFF_SCREEN = new Vector3( 1000.0f, 1000.0f, 0.0f );
	public static Vector3 OUT_OF_SCREEN_POS = new Vector3( 999999.0f, 999999.0f, 999999.0f );
	
	/// <summary>
	/// Tag strings must match the tags defined in the Unity editor's tag list character for
	/// character, or tag comparisons stop matching.
	/// </summary>
	public static string TAG_BODY_PART = "BodyPart";
	public static string TAG_WALL = "Wall";
    public static string TAG_REMAINS = "Remains";
	
	//
	//	Global Layer and Sort Order Values
	//
	
	//
	//	Z Distance
	//
	
	//	z = 1
	public const float BACK_WALL_Z = 1.0f;
	//	z = 0
	public const float DARK_BACKGROUND_Z = -0.3f;
	/// <summary>
	/// Same -0.3 as DARK_BACKGROUND_Z above, so depth alone does not separate the two backgrounds.
	/// </summary>
	public const float BACKGROUND_Z = -0.3f;
	public const float STAGE_BACK_WEAPONS = -0.46f;
	public const float WEAPON_Z = -0.48f;
	//	z = -0.5
	public const float BOSS_LIMBS_Z = -0.49f;
    /// <summary>
    /// Boss depths step by thousandths around -0.5: limbs -0.49, limb wounds -0.492, body -0.5,
    /// body wounds -0.506, head -0.51, hair -0.5105, hair wounds -0.5107, head wounds -0.512, crown
    /// -0.52, expression -0.53. Each wound depth lies between its part and the next layer, so a new
    /// value must fit into that order.
    /// </summary>
    public const float BOSS_LIMBS_WOUND_Z = -0.492f;
	public const float BOSS_Z = -0.5f;
    public const float BOSS_BETWEEN_LIMB_HEAD_Z = -0.5f;
	public const float BOSS_HEAD_Z = -0.51f;
	public const float BOSS_HAIR_Z = -0.5105f;
    public const float BOSS_WOUND_Z = -0.506f;
    public const float BOSS_HAIR_WOUND_Z = -0.5107f;
    public const float BOSS_HEAD_WOUND_Z = -0.512f;
	public const float BOSS_HEAD_CROWN_Z = -0.52f;
    public const float BOSS_HEAD_EXPRESSION = -0.53f;
	public const float WEAPON_FRONT_Z = -0.54f;
	public const float WEAPON_FRONT_PS_Z = -0.7f;
	public const float STAGE_FRONT_WEAPONS = -0.8f;
	//	z = -3
	public const float BRIGHT_FOREGROUND_Z = -3.0f;

	public const float PLAYSCENE_DOT_Z = -3.2f;

	/// <summary>
	/// All scene depths above, from 1.0 down to -3.2, are far greater than this value, so they sit
	/// on one side of a camera placed at this z.
	/// </summary>
	public const float CAMERA_Z = -12.32508f;
	
	//	Sort Order
	public const float WOUND_Z = -0.006f;
    public const float HEAD_BULLET_HOLE_Z = -0.03f;
    public const float BUBBLE_Z = -2.0f;
	
	/// <summary>
	/// The front and back offsets are equal and opposite. Adding each to one base z puts the two
	/// results 0.06 apart.
	/// </summary>
	public const float WEAPON_FRONT_OFFSET_Z = -0.03f;
	public const float WEAPON_BACK_OFFSET_Z = 0.03f;
	
	
	//	z = -3
	public const float MAP_Z = -3.0f;
	//	z = -4
	public const float WORKSHOP_Z = -4.0f;
	//	z = -6
	public const float CHEST_GAME_Z = -6.0f;
	//	z = -7
	public const float NARRATOR_Z = -7.0f;
	//	z = -9
	public const float PANEL_BASE_Z = -9.0f;
	//	z = -15
	public const float BLACK_BOX_Z = -15.0f;
	
	/// <summary>
	/// 0.001 is tiny next to the whole-unit gaps between the screen depths above. For example, 100
	/// steps from PANEL_BASE_Z -9.0 reach only -9.1 or -8.9, well clear of -7 and -15.
	/// </summary>
	public const float PANEL_DELTA_Z = 0.001f;
	
	//
	//	Layer Names and Value Constants
	//
	
	public const int LAYER_HUD = 8;
	/// <summary>
	/// Layer numbers index Unity's 32 layers (0 to 31) and must match the names in the project's
	/// layer settings. This block starts at 8, Unity's first user layer, and runs without gaps to
	/// 21, while LAYER_FPS_GUN stands apart at 30.
	/// </summary>
	public const int LAYER_MAP = 9;
	public const int LAYER_NON_TOUCHABLE = 10;
	public const int LAYER_BODY_PART = 11;
	public const int LAYER_WALL = 12;
    public const int LAYER_DRAGGING_COLLIDERS = 13;

    public const int LAYER_NO_WALL_COLLIDING = 14;
    public const int LAYER_NO_BOSS_COLLIDING = 15;
	public const int LAYER_WALL_FOR_EFFECTS = 16;
    public const int LAYER_HAND_LAYER = 17;
	
	public const int LAYER_ONLY_BOSS_COLLIDING = 18;
	public const int LAYER_NO_COLLIDE_SELF = 19;
	public const int LAYER_ONLY_COLLIDE_BOSS_WALL = 20;
    public const int LAYER_ONLY_COLLIDE_WALL = 21;

	public const int LAYER_FPS_GUN = 30;

	
	/// <summary>
	/// All four are white or black with only alpha changed. A multiplicative tint with disabled
	/// halves opacity and hidden makes it zero, without shifting hue.
	/// </summary>
	public static Color COLOR_REGULAR = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
	public static Color COLOR_DISABLED = new Color( 1.0f, 1.0f, 1.0f, 0.5f );
	public static Color COLOR_HIDDEN = new Color( 1.0f, 1.0f, 1.0f, 0.0f );
	public static Color COLOR_BLACK = new Color( 0.0f, 0.0f, 0.0f, 1.0f );
    public static Color COLOR_COIN = new Color( 0.93f, 0.67f, 0.13f, 1.00f );
    public static Color COLOR_DIAMOND = new Color( 0.33f, 0.65f, 0.77f, 1.00f );
    public static Color COLOR_HEART = new Color( 0.66f, 0.00f, 0.17f, 1.00f );
    public static Color COLOR_XP = new Color( 0.27f, 0.64f, 0.33f, 1.00f );
	
	public const string MSG_ADD_COIN = "MSG_ADD_COIN";
	public const string MSG_UPDATE_ACTIVE_CAMERA = "MSG_UPDATE_ACTIVE_CAMERA";
	public const string MSG_LOAD_MAP = "MSG_LOAD_MAP";
	
	
	/// <summary>
	/// Each tag wraps a hex colour in square brackets for inline text colouring. The COLOR_HEX_
	/// fields further down use the same form.
	/// </summary>
	public static string EZ_TEXT_COLOR_RED = "[#fa0d0d]";
	public static string EZ_TEXT_COLOR_DIAMOND_BLUE = "[#42a8d6]";
	public static string EZ_TEXT_PIRATE_TEXT = "[#6d6d6d]";
	public static string EZ_TEXT_BOSS_TEXT = "[#000000]";
	public static string EZ_TEXT_PANEL_DESCRIPTION = "[#ce905d]";
	
	public static string KiipLbBossTerminator = "KiipLbBossTerminator";
	
	public static string CHARTBOOST_BOSS_DEATH = "CHARTBOOST_BOSS_DEATH";
	public static string CHARTBOOST_FREE_COIN = "CHARTBOOST_FREE_COIN";
	public static string CHARTBOOST_FREE_DIAMOND = "CHARTBOOST_FREE_DIAMOND";
	public static string CHARTBOOST_MORE_GAMES = "CHARTBOOST_MORE_GAMES";
	public static string CHARTBOOST_ANNOUNCEMENT = "CHARTBOOST_ANNOUNCEMENT";
    public static string CHARTBOOST_UPDATE_ANNOUNCEMENT = "CHARTBOOST_UPDATE_ANNOUNCEMENT";

    public static string CHARTBOOST_ANNOUNCEMENT_ADS = "CHARTBOOST_ANNOUNCEMENT_ADS";
    public static string CHARTBOOST_UNKNOWN = "CHARTBOOST_UNKNOWN";

	//
	//	NOTE: ANY NEW UNLOCK LEVEL MUST GO BELOW A LEVELS-UNLOCK-DURING STORY LINE
	//	slightly confusing i know
	//	but the titles only dismiss after one has acquired enough xp to complete
	//	all the icon unlocks on that level
	//
	public static int LEVEL_TO_UNLOCK_MAP = 4;
	/// <summary>
	/// Unlock levels run 4 to 9 in declaration order, then 30 and 11. The first-time purchase and
	/// the rate panel both appear at level 8.
	/// </summary>
	public static int LEVEL_TO_UNLOCK_WORKSHOP = 5;
	public static int LEVEL_TO_UNLOCK_OBJECTIVES = 6;
	public static int LEVEL_TO_UNLOCK_CHEST_GAME = 7;
	public static int LEVEL_TO_SHOW_FIRST_TIME_PURCHASE = 8;
    public static int LEVEL_TO_BE_SHOWN_RATE_PANEL = 8;
	public static int LEVEL_TO_BE_SHOWN_ADS = 9;
	public static int LEVEL_TO_BE_SHOWN_RANDOM_WEAPON_BUTTON = 30;
	public static int LEVEL_TO_BE_SHOWN_MULTIPLIER = 11;
	
	public const int WEAPON_MAX_LEVEL = 2;

	//
	//	modifies the initial coins on ground to more entice hazard use
	//
	public const float INITIAL_COIN_RATE = 1.5f;


    //
    //	Web URL
    //
    public const string GH_PAGE_GET_SERVER_UTC_TIME = "GetServerUTCTime";
    public const string GH_PAGE_GET_FLURRY_REWARD = "FlurryGetRewards";
    public const string GH_PAGE_SERVER_VARS = "ServerVars/KTB2_Vars";
	
    
    
	//
	//	Resource strings
	//
	public const string RES_MAP = "Map/";
	/// <summary>
	/// Every folder prefix ends in '/', so it joins straight onto a name: RES_WEAPONS plus a name
	/// gives Weapons/ followed by that name.
	/// </summary>
	public const string RES_HUD = "HUD/";
	public const string RES_MISC = "MISC/";
	public const string RES_STAGES = "Stages/";
	public const string RES_STAGES_IPAD = "StagesIPAD/";
	public const string RES_WEAPONS = "Weapons/";
	public const string RES_BOSS = "Boss/";
	public const string RES_AUDIO = "Audio/";
	public const string RES_WOUNDS = "Wounds/";
	public const string RES_FONT_FULL = "Font/Full/";	
	public const string RES_FONT_PARTIAL = "Font/Partial/";
	
	/// <summary>
	/// The weapon-part prefix begins with the weapon prefix. A match on iconWeapon alone therefore
	/// also catches part icons.
	/// </summary>
	public const string WEAPON_PART_ICON_PREFIX = "iconWeaponPart";
	public const string WEAPON_ICON_PREFIX = "iconWeapon";
	public const string WOUND_PREFIX = "Wound";
	
    //
	//	File resources
	//	
	
	public const string WEAPON_INFO_FILE = "Documents/WeaponInfo";
	/// <summary>
	/// These paths carry no extension and no leading slash, the form Unity's Resources.Load takes
	/// relative to a Resources folder.
	/// </summary>
	public const string WEAPON_PART_INFO_FILE = "Documents/WeaponPartInfo";
	public const string STORE_INFO_FILE = "Documents/StoreInfo";
	public const string OBJECTIVES_INFO_FILE = "Documents/objectives";
	public const string HINT_FILE = "Documents/hints";
	public const string MISC_FILE = "Documents/misc";
	public const string LOCALIZATION_FILE = "Documents/Localization";
	public const string POWER_UP_INFO_FILE = "Documents/PowerUpInfo";
	public const string STAGE_INFO_FILE = "Documents/StageInfo";
	public const string BOSS_INFO_FILE = "Documents/BossInfo";	
	public const string BOSS_TEXT_FILE = "Documents/BossText";	
	public const string OBJECTIVE_INFO_FILE = "Documents/ObjectiveInfo";
	public const string NARRATOR_MESSAGE_INFO_FILE = "Documents/NarratorMessagesInfo";
	public const string RANK_INFO_FILE = "Documents/RankInfo";
	
	public static string COLOR_HEX_BLUE = "[#4D9A87]";
	public static string COLOR_HEX_BROWN = "[#5d3923]";
	public static string COLOR_HEX_RED = "[#ff3923]";
	
	public static string Bundle_URL_Home = "https://s3.amazonaws.com/KTB2_AssetStream/";
	public static string Bundle_URL_HauntedHouse = "StageHauntedHouseListing_iPhone.unity3d";
	public static string Bundle_Prefab_HauntedHouse = "StageHauntedHouse";
	
	public static string Bundle_URL_Garage = "StageGarageListing_iPhone.unity3d";
	public static string Bundle_Prefab_Garage = "StageGarage";
	
	public static string Bundle_URL_Arcade = "StageArcadeListing_iPhone.unity3d";
	public static string Bundle_Prefab_Arcade = "StageArcade";
	
	public static string Bundle_URL_Spaceship = "StageSpaceshipListing_iPhone.unity3d";
	public static string Bundle_Prefab_Spaceship = "StageSpaceship";
	
	public static string Bundle_URL_Hallway = "StageHallwayListing_iPhone.unity3d";
	public static string Bundle_Prefab_Hallway = "StageHallway";
	
	public static string BundleVersionURL = "http://assets.example/KTB2_AssetStreamPHP/StageVersions.php";
	
	
	/// <summary>
	/// Versions are kept per stage, so one stage's number can change without touching the others.
	/// All five are 17 as declared.
	/// </summary>
	public static int Bundle_Version_HauntedHouse = 17;
	public static int Bundle_Version_Garage = 17;
	public static int Bundle_Version_Arcade = 17;
	public static int Bundle_Version_Spaceship = 17;
	public static int Bundle_Version_Hallway = 17;

	
	public static string FACEBOOK_PAGE_ADDRESS = "http://social.example/page";
	



}
