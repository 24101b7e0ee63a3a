/*
 * Runs a nine-chest prize mini-game on the HUD: the player pays with a pirate token or diamonds,
 * the chests drop in, and touching one grants a reward drawn at random, weighted toward low
 * values. After each win the remaining rewards are reshuffled and shown. A countdown then offers a
 * continue, which closes the chests, shuffles their positions and starts another pick. gameState
 * gates every touch and button handler, and allChestContents shrinks by one entry per pick, which
 * also sets the continue price. Start must finish its setup before the first ResetGame, which
 * reads the templates, the chests and the labels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class ChestGame : MonoBehaviour
{
    /// <summary>
    /// Sizes allTempaltes and bounds the InitTemplates loop; the literal weight array in
    /// InitTemplates has six entries, so the two must change together.
    /// </summary>
    public static int TEMPLATE_COUNT = 6;
	public static int CONTINUE_COUNT = 8;
	/// <summary>
	/// Start and every chest loop index allChests from 0 up to this count, so the
	/// inspector-assigned array must hold at least this many chests.
	/// </summary>
	private const int NUM_CHESTS = 9;

	/// <summary>
	/// Applied to the HUD camera only for the iPad ratio; OnDestroy sets the size back to 1.333 for
	/// that ratio.
	/// </summary>
	private const float CAMERA_SIZE_HUD_IPAD_CHEST_GAME = 1.18f;


	#region Assetts
	#region UI
	public SpriteText playLabel;
	public SpriteText freePlayLabel;
	public SpriteText playButtonDiamondCount;
	public SpriteText tokenLabel;
	public tk2dSprite playButtonBackground;
	public tk2dSprite playButtonDiamondSprite;

	public SpriteText continueButtonDiamondCount;
	public SpriteText continueButtonLabel;
	public SpriteText continueButtonTimer;
	public tk2dSprite continueButtonBackground;
	public GameObject continueSpeedUpButton;
	
	public SpriteText coinLabel;
	public SpriteText diamondLabel;

	public SpriteText bubbleLabel;

	public tk2dButton playButton;
	public tk2dButton continueButton;

	public tk2dButton closeButton;

	public SpriteText freeTokenLabel;
	#endregion
	#region object
	public GameObject pirateJoeGO;
	public GameObject coinDiamondGO;
	public GameObject speechBubbleGO;
	#endregion
	#region sounds
	public AudioClip buttonFlySound;
	public AudioClip itemCollectingSound;
	public AudioClip chestOpenSound;
	public AudioClip shuffleChestSound;
	public AudioClip coundDownSound;
	#endregion
	#endregion


	#region Variables
	/// <summary>
	/// Round flow driven by the handlers below: PressPlayToBegin, then ChestPicking, ItemRevealing,
	/// ItemCollecting and ItemCollected, then either ContinueCountDown followed by Shuffling and
	/// back to ChestPicking, or ResetGame back to PressPlayToBegin.
	/// </summary>
	private GameState gameState;

	private int currentTemplateIndex;
	/// <summary>
	/// Holds running totals in the same form PickRandomChestInfo builds by hand, the form that
	/// GHTool.GetRandomIndexFromIncrementalArray reads.
	/// </summary>
	private float[] templateWeights;

	/// <summary>
	/// Rewards not yet won in the current round. Every template yields nine entries and each pick
	/// removes one, so 9 minus Count is the number of picks so far.
	/// </summary>
	private List<ChestContentInfo> allChestContents = new List<ChestContentInfo>();

	/// <summary>
	/// ShuffleChests swaps entries together with their originalPosition values, so each array index
	/// stays tied to the same on-screen slot while the chest objects move.
	/// </summary>
	public ChestScript[] allChests = new ChestScript[NUM_CHESTS];

	/// <summary>
	/// Records whether the play button is slid in. ShowPlayButton animates only when this changes,
	/// so it must match the button's real offset; it starts true because the button starts on
	/// screen.
	/// </summary>
	private bool playButtonEnabled = true;

	/// <summary>
	/// Starts true so that the hide call in Start actually moves the button off by
	/// MOVE_CONTINUE_BUTTON_X; with false the first hide would be skipped.
	/// </summary>
	private bool isContinueButtonVisible = true;
	private float MOVE_CHEST_DUR = 0.5f;
	private float MOVE_CONTINUE_BUTTON_X = 2f;
	private float MOVE_CONTINUE_BUTTON_DUR = 0.5f;
	/// <summary>
	/// A hidden chest sits this far above its originalPosition; MoveChests uses it for hiding and
	/// CollectItem for lifting a won chest away.
	/// </summary>
	private float MOVE_CHEST_Y = 6f;

	/// <summary>
	/// Defaults for the iPhone ratio; InitChestGameScreenRatio replaces them for iPad before
	/// applying them.
	/// </summary>
	private Vector3 PIRATE_JOE_POS = new Vector3(0.89f, -0.702f, -5.96f);
	private Vector3 SPEECH_BUBBLE_POS = new Vector3(0.574f, -0.856f, 0f);
	private Vector3 COIN_DIAMOND_POS = new Vector3(-1.202f, -0.782f, 0f);

	private ChestGameTemplate[] allTempaltes = new ChestGameTemplate[TEMPLATE_COUNT];

	public delegate void CloseChestGameDelegate ();
	/// <summary>
	/// Static, so other code can subscribe without a reference to this instance; it is invoked once
	/// from the close handler just before the object is destroyed.
	/// </summary>
	public static CloseChestGameDelegate closeChestGameDelegate;

	/// <summary>
	/// Seconds left on the continue countdown; TickContinueButton clamps it at zero.
	/// </summary>
	private int continueTimer;
	/// <summary>
	/// Set while the need-more-diamonds panel is open so ticks stop counting down; only
	/// SpeedUpContinueButton clears it.
	/// </summary>
	private bool isContinueButtonPaused;

	private bool hasRewardedFreeToken;

	/// <summary>
	/// Read by RewardChest to choose between the free-play and paid-play income types for coins,
	/// diamonds and hearts.
	/// </summary>
	private bool isFreePlay = true; //is current play diamond or free token

	/// <summary>
	/// Continue price indexed by how many continues were bought this round; GetContinueDiamondCost
	/// maps out-of-range counts to the first entry.
	/// </summary>
	private int[] chestGameReplayCost = new int[8];
	#endregion


	/// <summary>
	/// Setup order matters. Fonts and labels come first because UpdatePlayButton colours them,
	/// templates must exist before ResetGame draws one, and the chests and continue button are
	/// snapped into their hidden positions with zero duration before the round opens.
	/// </summary>
	void Start ()
	{
		//Objective No.71
		if (GameModel.instance.GetObjectiveInfo (ObjectiveID.Objective71).objectiveState == ObjectiveState.Showing) {
			GameModel.instance.CompleteObjective(ObjectiveID.Objective71);
		}

		SetFont ();
		// Marks the chest-game cover as shown; OnDestroy clears it again.
		PlayScene.instance.UpdatePlaySceneCovers (PlaySceneCover.ChestGame, true);
		InitChestGameScreenRatio ();

		InitTemplates ();

		//initialize chest game replay cost
		ServerVars serverVar = GameModel.instance.serverVars;
		// Copies the eight server continue prices once. Later changes to serverVars are not seen
		// until the component starts again.
		chestGameReplayCost [0] = serverVar.pirateContinueCost1;
		chestGameReplayCost [1] = serverVar.pirateContinueCost2;
		chestGameReplayCost [2] = serverVar.pirateContinueCost3;
		chestGameReplayCost [3] = serverVar.pirateContinueCost4;
		chestGameReplayCost [4] = serverVar.pirateContinueCost5;
		chestGameReplayCost [5] = serverVar.pirateContinueCost6;
		chestGameReplayCost [6] = serverVar.pirateContinueCost7;
		chestGameReplayCost [7] = serverVar.pirateContinueCost8;
		
		for (int i = 0; i < NUM_CHESTS; i++) {
			// chestIndex keeps the original array slot; the touch handler receives the ChestScript
			// itself, so the later reordering in ShuffleChests does not touch this value.
			allChests [i].chestIndex = i;
			allChests [i].chestTouchedDelegate += ChestTouchedDelegate;
		}
		
		playButton.ButtonPressedEvent += PlayButtontk2dDelegate;
		continueButton.ButtonPressedEvent += ContinueButtontk2dDelegate;
		closeButton.ButtonPressedEvent += CloseButtonTK2DDelegate;
		
		MoveChests (false, 0f);
		ShowContinueButton (false, 0f);
		
		// The play price is read once here; PlayButtontk2dDelegate reads the current server value
		// again when charging.
		playButtonDiamondCount.Text = "x" + GameModel.instance.serverVars.chestGamePlayCost;
		
		// ShowPlayButton(true) inside ResetGame does not move the button here, because
		// playButtonEnabled is already true.
		ResetGame ();

		// Polls the token state once a second for the life of this component; Unity stops the
		// coroutine when the object is destroyed.
		StartCoroutine(StartFreeTokenTimer());

		 //Assign HUD Camera to all the tk2dButtons in children
		tk2dButton[] hudButtons = this.GetComponentsInChildren<tk2dButton>();
		
		foreach (tk2dButton hudButton in hudButtons)
		{
			// Hit tests for each child button go through the HUD camera rather than the button's
			// default camera.
			hudButton.viewCamera = PlayScene.instance.HUDCamera;
		}
	}


	/// <summary>
	/// Only the iPad ratio changes anything: it moves the pirate, bubble and coin panel and resizes
	/// the HUD camera. Any other ratio keeps the field defaults.
	/// </summary>
	private void InitChestGameScreenRatio() {
		ScreenRatioHUD screenRatioHUD = GameModel.screenRatioHUD;

		if (screenRatioHUD == ScreenRatioHUD.iPhone)
		{
			//dosen't need chages

		} else if (screenRatioHUD == ScreenRatioHUD.iPad) {
			PIRATE_JOE_POS = new Vector3( 0.89f, -0.886f, -5.96f);
			SPEECH_BUBBLE_POS = new Vector3(0.574f, -0.975f, 0f);
			COIN_DIAMOND_POS = new Vector3(-0.932f, -0.782f, 0f);

			PlayScene.instance.HUDCamera.orthographicSize = CAMERA_SIZE_HUD_IPAD_CHEST_GAME;
			print ("----------Setting HUD camera size to 1.333----------");

		} else if (screenRatioHUD == ScreenRatioHUD.iPad) {


		}

		// Applied for every ratio, so these transforms always take the values chosen above.
		pirateJoeGO.transform.localPosition = PIRATE_JOE_POS;
		speechBubbleGO.transform.localPosition = SPEECH_BUBBLE_POS;
		coinDiamondGO.transform.localPosition = COIN_DIAMOND_POS;
	}


	//Initialize 6 different preset templates.
	private void InitTemplates ()
	{
		// Equal weights give each of the six templates a one-in-six chance in CreateChestContents.
		templateWeights = new float[] {1f, 1f, 1f, 1f, 1f, 1f};
		templateWeights = GHTool.GetIncrementalArray (templateWeights);

		for (int i=0; i< TEMPLATE_COUNT; i++) {
			int[] _coinChests;
			int[] _heartChests;
			int[] _diamondChests;
			WeaponPartRareness[] _weapPartChests;

			// Each template lists 2 coin, 3 heart, 2 diamond and 2 weapon-part entries, nine in
			// all to fill NUM_CHESTS exactly. A plain new WeaponPartRareness[2] holds the enum's
			// default value twice.
			if (i == 0) {
				_coinChests = new int[]{2, 3};
				_heartChests = new int[]{130, 250, 400};
				_diamondChests = new int[]{20, 150};
				_weapPartChests = new WeaponPartRareness[2];
			} else if (i == 1) {
				_coinChests = new int[]{3, 5};
				_heartChests = new int[]{125, 380, 500};
				_diamondChests = new int[]{15, 50};
				_weapPartChests = new WeaponPartRareness[2];
			} else if (i == 2) {
				_coinChests = new int[]{2, 3};
				_heartChests = new int[]{125, 250, 340};
				_diamondChests = new int[]{20, 100};
				_weapPartChests = new WeaponPartRareness[]{WeaponPartRareness.Common, WeaponPartRareness.Rare};
			} else if (i == 3) {
				_coinChests = new int[]{3, 5};
				_heartChests = new int[]{125, 250, 320};
				_diamondChests = new int[]{15, 50};
				_weapPartChests = new WeaponPartRareness[]{WeaponPartRareness.Common, WeaponPartRareness.Rare};
			} else if (i == 4) {
				_coinChests = new int[]{2, 3};
				_heartChests = new int[]{125, 250, 340};
				_diamondChests = new int[]{40, 110};
				_weapPartChests = new WeaponPartRareness[]{WeaponPartRareness.Common, WeaponPartRareness.Legendary};
			} else if (i == 5) {
				_coinChests = new int[]{3, 5};
				_heartChests = new int[]{120, 400, 500};
				_diamondChests = new int[]{15, 75};
				_weapPartChests = new WeaponPartRareness[2];
			} else {
				// Reached only if TEMPLATE_COUNT grows past six; it logs the error and reuses the
				// first template's values.
				Debug.LogError("Unexpected chest game template number:" + i);
				_coinChests = new int[]{2, 3};
				_heartChests = new int[]{130, 250, 400};
				_diamondChests = new int[]{20, 150};
				_weapPartChests = new WeaponPartRareness[2];
			}
			
			ChestGameTemplate template = new ChestGameTemplate(i, _coinChests, _heartChests, _diamondChests, _weapPartChests);
			allTempaltes[i] = template;
		}
	}

	/// <summary>
	/// Gives each unpicked entry weight 1/chestValue and stores running totals, so lower values are
	/// more likely. For example, values 2 and 20 give totals [0.5, 0.55], and the first entry wins
	/// about 91% of the time. Picked entries add nothing and get a zero-width span.
	/// </summary>
	private ChestContentInfo PickRandomChestInfo ()
	{
		float[] weightArray = new float[allChestContents.Count];
		ChestContentInfo pickedContentInfo = null;
		float totalWeight = 0;
		for (int i=0; i<allChestContents.Count; i++) {
			if (!allChestContents[i].isPicked) {
				totalWeight += 1f/(allChestContents[i].chestValue);
			}
			weightArray[i] = totalWeight;
		}
			
		// Only logs; execution continues to the index lookup even when nothing is left to pick.
		if (totalWeight <= 0) {
			Debug.LogError("Shouldn't pick any more no chest left!");
		}
		
		//For debugging purpose, printing the weight
		StringBuilder sb = new StringBuilder();
		sb.Append("Printing all chest weights:\n");
		for (int i=0; i<allChestContents.Count; i++) {
			if (i==0) sb.Append(allChestContents[i].ToString()+"("+weightArray[i]+")" + "\t");
			else sb.Append(allChestContents[i].ToString()+"("+(weightArray[i] - weightArray[i-1])+")" + "\t");
		}
		
		// The weight dump is built every call but printed only in test mode.
		if (GameModel.isTestMode)
			print (sb);

		// Returns a position in allChestContents, since weightArray lines up one-to-one with the
		// list.
		int index = GHTool.GetRandomIndexFromIncrementalArray(weightArray);

		if (GameModel.isTestMode)
			print ("Picked:" + index + "(" + allChestContents[index].ToString() +")");

		pickedContentInfo = allChestContents[index];
		return pickedContentInfo;
	}

	/// <summary>
	/// Slides the play button out, enables chest touches, drops the unopened chests into place and
	/// refreshes the button's colours.
	/// </summary>
	private void BeginGame ()
	{
		ShowPlayButton(false, MOVE_CONTINUE_BUTTON_DUR);
		gameState = GameState.ChestPicking;
		MoveChests (true, MOVE_CHEST_DUR);
		PirateSays (Localization.GetLocalizedString (31));
		UpdatePlayButton ();
	}

	/// <summary>
	/// Order matters here. Chests are reset before DistributeChestContents, which skips picked
	/// chests, and contents are created from a freshly drawn template before being distributed.
	/// </summary>
	private void ResetGame ()
	{
		ShowPlayButton (true, MOVE_CONTINUE_BUTTON_DUR);
		gameState = GameState.PressPlayToBegin;
		MoveChests (false, MOVE_CHEST_DUR);
		ResetAllChests ();
		PirateSays (Localization.GetLocalizedString (32) + "\n" + Localization.GetLocalizedString (33) + GHConst.EZ_TEXT_COLOR_RED + Localization.GetLocalizedString (34) + GHConst.EZ_TEXT_PIRATE_TEXT + Localization.GetLocalizedString (35));
		CreateChestContents ();
		DistributeChestContents ();
		UpdatePlayButton ();
	}

	private void ResetAllChests ()
	{
		for (int i=0; i<NUM_CHESTS; i++) {
			allChests[i].ResetChest();
		}
	}

	/// <summary>
	/// Hands out list entries in order to unpicked chests only. This needs at least one entry per
	/// unpicked chest: after k picks there are 9-k entries for the remaining chests.
	/// </summary>
	private void DistributeChestContents ()
	{
		int rewardInfoIndex = 0;
		for (int i=0; i<NUM_CHESTS; i++) {
			if (!allChests[i].isPicked) {
				allChests[i].SetChestContentInfo(allChestContents[rewardInfoIndex]);
				rewardInfoIndex++;
			}
		}
	}

	/// <summary>
	/// Builds the round's reward list from one randomly drawn template. Each category loop stops
	/// once NUM_CHESTS entries exist.
	/// </summary>
	private void CreateChestContents ()
	{
		allChestContents.Clear();
		
		//Choose a random template
		currentTemplateIndex = GHTool.GetRandomIndexFromIncrementalArray(templateWeights);
		
		print("using templateIndex:" + currentTemplateIndex);
		ChestGameTemplate template = allTempaltes[currentTemplateIndex];

		for (int i=0; i< template.coinChests.Length; i++) {
			if (allChestContents.Count >= NUM_CHESTS) {
				break;
			}
			ChestContentInfo contentInfo = new ChestContentInfo();
			contentInfo.SetChestContent(RewardType.Coins, template.coinChests[i]);
			allChestContents.Add(contentInfo);
		}
		
		for (int i=0; i< template.heartChests.Length; i++) {
			if (allChestContents.Count >= NUM_CHESTS) {
				break;
			}
			ChestContentInfo contentInfo = new ChestContentInfo();
			contentInfo.SetChestContent(RewardType.Heart, template.heartChests[i]);
			allChestContents.Add(contentInfo);
		}
		
		for (int i=0; i< template.diamondChests.Length; i++) {
			if (allChestContents.Count >= NUM_CHESTS) {
				break;
			}
			ChestContentInfo contentInfo = new ChestContentInfo();
			contentInfo.SetChestContent(RewardType.Diamonds, template.diamondChests[i]);
			allChestContents.Add(contentInfo);
		}
		
		for (int i=0; i< template.weaponPartChests.Length; i++) {
			if (allChestContents.Count >= NUM_CHESTS) {
				break;
			}
			ChestContentInfo contentInfo = new ChestContentInfo();
			WeaponPartRareness rareness = template.weaponPartChests[i];
			// The concrete weapon part is chosen by GameModel when the round is built, not when
			// the chest is opened.
			contentInfo.SetChestContent(RewardType.WeaponPart, GameModel.instance.PickChestGameWeaponPart(rareness));
			allChestContents.Add(contentInfo);
		}
		
		//Randomize the order of all chests
		RandomizeChestContents ();

	}

	/// <summary>
	/// Each pass swaps entry 0 with a random index, which can be 0 itself; the number of passes
	/// equals the list's Count.
	/// </summary>
	private void RandomizeChestContents ()
	{
		int numChests = allChestContents.Count;
		
		for (int i=0; i<allChestContents.Count; i++) {
			int randomChestInfoIndex = Random.Range(0, numChests);
			ChestContentInfo temp = allChestContents[0];
			allChestContents[0] = allChestContents[randomChestInfoIndex];
			allChestContents[randomChestInfoIndex] = temp;
		}
	}

	/// <summary>
	/// With tokens left, the button shows the free-play and token labels and hides the diamond
	/// price; with none it does the reverse. Visible parts use the disabled colour whenever the
	/// button is slid out.
	/// </summary>
	private void UpdatePlayButton() {
		if (GameModel.instance.playerInfo.pirateTokens > 0) {
			if (playButtonEnabled) {
				tokenLabel.Color = GHConst.COLOR_REGULAR;
				freePlayLabel.Color = GHConst.COLOR_REGULAR;
				playButtonBackground.color = GHConst.COLOR_REGULAR;
			}
			else {
				tokenLabel.Color = GHConst.COLOR_DISABLED;
				freePlayLabel.Color = GHConst.COLOR_DISABLED;
				playButtonBackground.color = GHConst.COLOR_DISABLED;
			}		
			playLabel.Color = GHConst.COLOR_HIDDEN;
			playButtonDiamondCount.Color = GHConst.COLOR_HIDDEN;
			UpdatePirateTokensLabel();
		}
		else {
			if (playButtonEnabled) {
				playLabel.Color = GHConst.COLOR_REGULAR;
				playButtonDiamondCount.Color = GHConst.COLOR_REGULAR;
				playButtonDiamondSprite.color = GHConst.COLOR_REGULAR;
				playButtonBackground.color = GHConst.COLOR_REGULAR;
			}
			else {
				playLabel.color = GHConst.COLOR_DISABLED;
				playButtonDiamondCount.Color = GHConst.COLOR_DISABLED;
				playButtonDiamondSprite.color = GHConst.COLOR_DISABLED;
				playButtonBackground.color = GHConst.COLOR_DISABLED;
			}
			tokenLabel.Color = GHConst.COLOR_HIDDEN;
			freePlayLabel.Color = GHConst.COLOR_HIDDEN;
		}
	}



	/// <summary>
	/// The continue index is 9 - Count - 1. After the first win Count is 8, giving index 0; after
	/// the second win it gives index 1. A negative or too-large index falls back to entry 0.
	/// </summary>
	private int GetContinueDiamondCost() {
		int continueDiamondCost = 0;

		int continueTime = NUM_CHESTS - allChestContents.Count - 1;
		if (continueTime < 0 || continueTime >= chestGameReplayCost.Length) {
			continueDiamondCost = chestGameReplayCost[0];
		}
		else {
			continueDiamondCost = chestGameReplayCost[continueTime];
		}
		return continueDiamondCost;
	}

	/// <summary>
	/// The short delay lets the slide animation start before the sound plays.
	/// </summary>
	private IEnumerator PlayFlyButtonSoundSoon() {
		yield return new WaitForSeconds(0.1f);

		GHTool.PlaySound (buttonFlySound);
	}

	/// <summary>
	/// Slides and recolours the button only when visibility actually changes, but the fly sound
	/// starts on every show call. When shown, it labels a free continue if the player has any left,
	/// otherwise the diamond price.
	/// </summary>
	private void ShowContinueButton (bool iShow, float iDuration)
	{
		if (iShow) {
			StartCoroutine(PlayFlyButtonSoundSoon());

			if (!isContinueButtonVisible) {
				print ("showing continue button");
				continueSpeedUpButton.collider.enabled = true;
				if (GameModel.instance.playerInfo.freePirateContinueLeft > 0) {
					continueButtonLabel.Text = Localization.GetLocalizedString (36);
					continueButtonDiamondCount.Text = string.Empty;
				}
				else {
					continueButtonDiamondCount.Text = "x" + GetContinueDiamondCost();
					continueButtonLabel.Text = Localization.GetLocalizedString (37);
				}
				continueButtonDiamondCount.Color = GHConst.COLOR_REGULAR;
				continueButtonLabel.Color = GHConst.COLOR_REGULAR;
				continueButtonTimer.Color = GHConst.COLOR_REGULAR;
				
				continueButtonBackground.color = GHConst.COLOR_REGULAR;
				
				GHTool.MoveBy (continueButton.gameObject, new Vector3(-MOVE_CONTINUE_BUTTON_X, 0, 0), iDuration, 0f, EZAnimation.EASING_TYPE.BounceOut);
				// Started by name so StopCoroutine("StartContinueButtonTimer") in the handlers can
				// cancel it.
				StartCoroutine ("StartContinueButtonTimer");
			}

		}
		else
		{
			if (isContinueButtonVisible) {
				print ("hiding continue button");
				continueSpeedUpButton.collider.enabled = false;
				continueButtonDiamondCount.Color = GHConst.COLOR_DISABLED;
				continueButtonLabel.Color = GHConst.COLOR_DISABLED;
				continueButtonTimer.Color = GHConst.COLOR_DISABLED;
				
				continueButtonBackground.color = GHConst.COLOR_DISABLED;
				
				GHTool.MoveBy (continueButton.gameObject, new Vector3(MOVE_CONTINUE_BUTTON_X, 0, 0), iDuration, 0f, EZAnimation.EASING_TYPE.BounceOut);
			}
		}
		
		isContinueButtonVisible = iShow;
	}

	/// <summary>
	/// Called once a second by the timer and by the speed-up path. While paused it only redraws the
	/// current value; otherwise it beeps while above zero, then decrements and clamps at 0.
	/// </summary>
	private void TickContinueButton ()
	{
		if (!isContinueButtonPaused) {
			if (continueTimer > 0)
				GHTool.PlaySound (coundDownSound, 0.5f);
			continueTimer--;
			if (continueTimer < 0) {
				continueTimer = 0;
			}
		}
		continueButtonTimer.Text = continueTimer.ToString();
	}

	/// <summary>
	/// Waits 1.5 s, then ticks once per second. With a server maximum of 10, the fail path runs
	/// after roughly 11.5 s unless a handler stops the coroutine first. While paused the value
	/// never reaches zero, so the loop keeps waiting.
	/// </summary>
	private IEnumerator StartContinueButtonTimer ()
	{
		continueTimer = GameModel.instance.serverVars.chestGameContinueMaxTime;
		continueButtonTimer.Text = continueTimer.ToString();
		yield return new WaitForSeconds(1.5f);
		while (continueTimer > 0) {
			TickContinueButton();
			yield return new WaitForSeconds (1f);
		}
		GHTool.PlaySound (Sound.soundFail);
		PirateSays (Localization.GetLocalizedString (38));

		yield return new WaitForSeconds (0.5f);

		ShowContinueButton (false, MOVE_CONTINUE_BUTTON_DUR);

		yield return new WaitForSeconds (1.5f);

		// Ends the round as if the player declined: the chests are hidden and a new round is
		// prepared.
		ResetGame ();
		MoveChests (false, MOVE_CHEST_DUR);
	}

	/// <summary>
	/// Opened chests are left where they are. A duration of 0.01 s or less places the chest
	/// instantly instead of animating. Moving out lifts a chest MOVE_CHEST_Y above its slot; moving
	/// in returns it to originalPosition.
	/// </summary>
	private void MoveChests (bool iMoveIn, float iDur)
	{
		for (int i=0; i<NUM_CHESTS; i++) {
			ChestScript cs = allChests[i];
			if (cs.isOpened) {
				continue;
			}
			if (!iMoveIn) {
				Vector3 movePos = cs.originalPosition;
				movePos.y += MOVE_CHEST_Y;
				if (iDur > 0.01f) {
					GHTool.MoveTo (cs.gameObject, movePos, iDur, 0f, EZAnimation.EASING_TYPE.BounceOut);
				}
				else {
					cs.transform.position = movePos;
				}
			}
			else {
				Vector3 movePos = cs.originalPosition;
				if (iDur > 0.01f) {
					GHTool.MoveTo (cs.gameObject, movePos, iDur, 0f, EZAnimation.EASING_TYPE.BounceIn);
				}
				else {
					cs.transform.position = movePos;
				}
			}
		}
	}

	/// <summary>
	/// Reveals the contents of the chests still in play so the player sees what a continue could
	/// win; picked chests are left alone.
	/// </summary>
	private void OpenAllChests ()
	{
		for (int i=0; i<NUM_CHESTS; i++) {
			if (!allChests[i].isPicked) {
				allChests[i].OpenChest();
			}
		}
	}

	private void CloseAllChests ()
	{
		for (int i=0; i<NUM_CHESTS; i++) {
			if (!allChests[i].isPicked) {
				allChests[i].CloseChest();
			}
		}
	}

	private void UpdatePirateTokensLabel ()
	{
		tokenLabel.Text = "x" + GameModel.instance.playerInfo.pirateTokens;
	}
	#region tk2d delegates

	/// <summary>
	/// Ignored while the button is slid out. During the countdown it acts as giving up: it hides
	/// the continue button, starts a new round and stops the timer. Before a round it spends a
	/// token first, otherwise diamonds, and opens the purchase panel when diamonds are short.
	/// </summary>
	private void PlayButtontk2dDelegate( tk2dButton iSender )
	{
		if (!playButtonEnabled) {
			return;
		}
		GHTool.PlaySound (Sound.soundButtonClick);

		if (gameState == GameState.ContinueCountDown) {
			//Hide the continue button
			ShowContinueButton (false, MOVE_CONTINUE_BUTTON_DUR);
			
			ResetGame ();
			MoveChests (false, MOVE_CHEST_DUR);					
			StopCoroutine ("StartContinueButtonTimer");
		}
		else if (gameState == GameState.PressPlayToBegin) {
			bool isPay = false;
			if (GameModel.instance.playerInfo.pirateTokens > 0) {
				GameModel.instance.playerInfo.DecrementPirateTokens();
				UpdatePirateTokensLabel();
				isPay = true;
				isFreePlay = true;
			}
			else {
				if (GameModel.instance.playerInfo.diamonds < GameModel.instance.serverVars.chestGamePlayCost) {
					GameModel.instance.ShowNeedMoreDiamondsPanel(GameModel.instance.serverVars.chestGamePlayCost - GameModel.instance.playerInfo.diamonds, IAPConvertType.ChestGamePlay, string.Empty);
				}
				else {
					GameModel.instance.SpendDiamonds(GameModel.instance.serverVars.chestGamePlayCost);
					isFreePlay = false;
					isPay = true;
					//Stats
					GameModel.instance.statsHandler.IncrementDiamondSpentChestGamePlay(GameModel.instance.serverVars.chestGamePlayCost);
				}
			}
			if (isPay) {
				BeginGame ();
				// currentTemplateIndex was already drawn by the ResetGame that prepared this
				// round.
				GameModel.instance.statsHandler.IncrementChestGameTemplatePlay(currentTemplateIndex);			
			}
		}
		else// game state == chestpicking || rewardshowing || collecting
		{
			
		}
	}

	/// <summary>
	/// A free continue is consumed before any affordability check and costs 0 diamonds, which
	/// always passes the comparison. A paid continue that cannot be afforded pauses the countdown
	/// and opens the purchase panel instead.
	/// </summary>
	private void ContinueButtontk2dDelegate( tk2dButton iSender )
	{
		GHTool.PlaySound (Sound.soundButtonClick);
		if (gameState == GameState.ContinueCountDown) {
			int continueCost = 0;
			if (GameModel.instance.playerInfo.freePirateContinueLeft >= 1) {
				GameModel.instance.playerInfo.DecrementFreePirateContinueLeft();
			}
			else {
				continueCost = GetContinueDiamondCost();
			}
			if (GameModel.instance.playerInfo.diamonds >= continueCost)
			{
				if (continueCost == 0) {
					isFreePlay = true;
				}
				else {
					isFreePlay = false;
				}

				GameModel.instance.SpendDiamonds(continueCost);
				// Same count GetContinueDiamondCost uses: after one pick Count is 8, which gives 0
				// previous continues.
				int continueTime = 9 - allChestContents.Count - 1; //how many continue has been spent so far
				GameModel.instance.statsHandler.IncrementChestGameTemplateDiamondSpending(currentTemplateIndex, continueCost);
				GameModel.instance.statsHandler.IncrementDiamondSpentChestGameContinue(continueCost, continueTime);
				
				StopCoroutine ("StartContinueButtonTimer");
				
				PirateSays (Localization.GetLocalizedString (39));
				
				if (gameState != GameState.Shuffling) {
					StartCoroutine(ShuffleChests());
				}
				
				gameState = GameState.Shuffling;
				ShowContinueButton (false, MOVE_CONTINUE_BUTTON_DUR);
			}
			else {		
				// Keeps the countdown from expiring while the purchase panel is open.
				isContinueButtonPaused = true;
				GameModel.instance.ShowNeedMoreDiamondsPanel(continueCost - GameModel.instance.playerInfo.diamonds, IAPConvertType.ChestGameContinue, currentTemplateIndex.ToString());
			}
		}
	}

	private void ContinueSpeedUpButtonDelegate ()
	{
		SpeedUpContinueButton();
	}
	#endregion

	/// <summary>
	/// Resumes a paused countdown and ticks immediately, taking one second off the timer each time
	/// it is called.
	/// </summary>
	private void SpeedUpContinueButton ()
	{
		if (gameState == GameState.ContinueCountDown) {
			isContinueButtonPaused = false;
			TickContinueButton();
		}
	}

	/// <summary>
	/// Runs three animation phases over the unopened chests, then starts the next pick. With n such
	/// chests there are 1+n swaps, then (1+n)/2 jump rounds, then n/2 more swaps. Durations scale
	/// by n/9 and shrink after each step. For example, n=8 gives 9 swaps starting at 0.444 s and 4
	/// jump rounds starting at 0.222 s.
	/// </summary>
	private IEnumerator ShuffleChests ()
	{
		CloseAllChests ();
		yield return new WaitForSeconds (1f);
		
		float totalChestTime = MOVE_CHEST_DUR;
		int iterations = 10;
		
		//Get a list of valid indices
		List<int> validIndexList = new List<int>();
		for (int i=0; i<NUM_CHESTS; i++) {
			if (!allChests[i].isOpened) {
				validIndexList.Add(i);
			}
		}
		
		int[] validIndices = validIndexList.ToArray();
		// The do-while loops that pick a second, different index need at least two candidates, so
		// with one or zero valid chests the method goes straight to BeginGame.
		if (validIndices.Length > 1) {//Only need to animate when there are more than 1 valid chest
			iterations = 1 + validIndices.Length;
			totalChestTime *= ((float)validIndices.Length/NUM_CHESTS);
			
			//Lets shuffle the chests
			for (int i=0; i<iterations; i++) {
				int chestIndex = 0;
				ChestScript chestToSwap;
				//Get a valid Index
				do {
					chestIndex = validIndices[Random.Range(0, validIndices.Length)];
					chestToSwap = allChests[chestIndex];
				} while (chestToSwap.isOpened);
				
				int chestSwapIndex = 4; //Initizing to middle chest
				//Get a second valid Index thats not same as the first one
				do {
					chestSwapIndex = validIndices[Random.Range(0, validIndices.Length)];
				} while (chestSwapIndex == chestIndex);
				
				GHTool.MoveTo(allChests[chestIndex].gameObject, allChests[chestSwapIndex].originalPosition, totalChestTime);
				if (!allChests[chestSwapIndex].isOpened) {
					GHTool.MoveTo(allChests[chestSwapIndex].gameObject, allChests[chestIndex].originalPosition, totalChestTime);
				}
				
				//Swap positions
				Vector3 tempPos = allChests[chestIndex].originalPosition;
				// Swaps both the stored slot positions and the array entries, so allChests[k]
				// stays the chest sitting at slot k's position.
				allChests[chestIndex].originalPosition = allChests[chestSwapIndex].originalPosition;
				allChests[chestSwapIndex].originalPosition = tempPos;
				allChests[chestIndex] = allChests[chestSwapIndex];
				allChests[chestSwapIndex] = chestToSwap;
				
				GHTool.PlaySound (shuffleChestSound);
				yield return new WaitForSeconds (totalChestTime);
				
				totalChestTime *= 0.9f;
			}
			
			//Start Jumping!!!
			float moveChestTime = MOVE_CHEST_DUR*0.5f;
			iterations = 5;
			iterations = (1+validIndices.Length)/2;
			moveChestTime *= ((float)validIndices.Length/NUM_CHESTS);
			for (int m=0; m<iterations; m++) {
				//Move up
				for (int i=0; i<allChests.Length; i++) {
					// Each unopened chest heads toward a random valid slot and then returns to its
					// own slot in the next loop, which gives the jumping look.
					int moveToChest = validIndices[Random.Range(0, validIndices.Length)];
					if (!allChests[i].isOpened) {
						GHTool.MoveTo(allChests[i].gameObject, allChests[moveToChest].originalPosition, moveChestTime);
					}
				}
				GHTool.PlaySound (shuffleChestSound);
				yield return new WaitForSeconds(moveChestTime);
				
				for (int i=0; i<allChests.Length; i++) {
					if (!allChests[i].isOpened) {
						GHTool.MoveTo(allChests[i].gameObject, allChests[i].originalPosition, moveChestTime);
					}
				}
				
				GHTool.PlaySound (shuffleChestSound);
				yield return new WaitForSeconds(moveChestTime);
				moveChestTime *= 0.8f;
				
			}
			
			
			//Lets do some more shuffling
			iterations = 9;
			iterations = validIndices.Length/2;
			for (int i=0; i<iterations; i++) {
				int chestIndex = 0;
				ChestScript chestToSwap;
				//Get a valid Index
				do {
					chestIndex = validIndices[Random.Range(0, validIndices.Length)];
					chestToSwap = allChests[chestIndex];
				} while (chestToSwap.isOpened);
				
				int chestSwapIndex = 4; //Initizing to middle chest
				//Get a second valid Index thats not same as the first one
				do {
					chestSwapIndex = validIndices[Random.Range(0, validIndices.Length)];
				} while (chestSwapIndex == chestIndex);
				
				GHTool.MoveTo(allChests[chestIndex].gameObject, allChests[chestSwapIndex].originalPosition, totalChestTime);
				if (!allChests[chestSwapIndex].isOpened) {
					GHTool.MoveTo(allChests[chestSwapIndex].gameObject, allChests[chestIndex].originalPosition, totalChestTime);
				}
				
				//Swap positions
				Vector3 tempPos = allChests[chestIndex].originalPosition;
				allChests[chestIndex].originalPosition = allChests[chestSwapIndex].originalPosition;
				allChests[chestSwapIndex].originalPosition = tempPos;
				allChests[chestIndex] = allChests[chestSwapIndex];
				allChests[chestSwapIndex] = chestToSwap;
				
				GHTool.PlaySound (shuffleChestSound);
				yield return new WaitForSeconds (totalChestTime);
				
				// Continues from the duration where the first swap phase stopped, shrinking more
				// slowly here.
				totalChestTime *= 0.98f;
			}
		}
		
		BeginGame ();
	}

	#region tk2d delegate
	/// <summary>
	/// Refuses to close while a round is in progress, answering with a pirate line instead. Closing
	/// works only before play or during the continue countdown.
	/// </summary>
	private void CloseButtonTK2DDelegate( tk2dButton iSender )
	{
		GHTool.PlaySound (Sound.soundButtonClick);
		Debug.Log ("Chest Game close button pressed");

		//Make sure a chest has not been picked before
		if (gameState == GameState.ChestPicking || gameState == GameState.ItemRevealing || gameState == GameState.ItemCollecting || 
				gameState == GameState.ItemCollected || gameState == GameState.Shuffling) {
			PirateSays(Localization.GetLocalizedString (134));
		}
		else {
			if (closeChestGameDelegate != null) 
			{
				closeChestGameDelegate();
			}

			GameModel.instance.narrator.PlayMessage(NarratorMessageID.FreePlayMessage);

			Destroy(this.gameObject);
		}
	}
	#endregion
	/// <summary>
	/// Undoes Start's scene changes: clears the cover flag and, on iPad, sets the HUD camera back
	/// to 1.333.
	/// </summary>
	protected virtual void OnDestroy()
	{
		PlayScene.instance.UpdatePlaySceneCovers (PlaySceneCover.ChestGame, false);

		if (GameModel.screenRatioHUD == ScreenRatioHUD.iPad) {
			PlayScene.instance.HUDCamera.orthographicSize = 1.333f;
			print ("----------Setting HUD camera size to 1.333----------");
		}
	}

	/// <summary>
	/// In the picking phase the touched chest's reward is drawn at this moment by
	/// PickRandomChestInfo, replacing whatever DistributeChestContents gave it, and that entry
	/// leaves the list. In the collecting phase only the picked chest responds.
	/// </summary>
	private void ChestTouchedDelegate (ChestScript iChestScript)
	{
		if (gameState == GameState.ChestPicking) {
			gameState = GameState.ItemRevealing;
			
			float jumpUpDuration = 0.25f;
			
			//Pick a random chest
			ChestContentInfo pickedChestInfo = PickRandomChestInfo();
			iChestScript.SetChestContentInfo(pickedChestInfo);
			iChestScript.PickChest (jumpUpDuration);
			allChestContents.Remove(iChestScript.chestContentInfo);
			
			StartCoroutine (ShowOpenChestBubbleText (iChestScript, jumpUpDuration));
			
			GHTool.PlaySound (Sound.soundButtonClick);
		}
		else if (gameState == GameState.ItemCollecting && iChestScript.isPicked) {
			gameState = GameState.ItemCollected;
			StartCoroutine (CollectItem(iChestScript));
			GHTool.PlaySound(Sound.soundGetItem);
		}
	}

	/// <summary>
	/// If rewards remain, it reshuffles them over the unpicked chests, reveals them and opens the
	/// continue countdown. Otherwise it waits 1.5 s and starts a new round.
	/// </summary>
	private IEnumerator CollectItem (ChestScript iChestScript)
	{
		//Move the chest up
		GHTool.MoveBy (iChestScript.gameObject, new Vector3(0, MOVE_CHEST_Y, 0), 2f);
		if (allChestContents.Count > 0) {
			PirateSays(Localization.GetLocalizedString (40) + " " + Localization.GetLocalizedString (41));
		}
		else {
			PirateSays(Localization.GetLocalizedString (40));
		}
		
		if (allChestContents.Count > 0) {
			RandomizeChestContents();
			DistributeChestContents();
			
			yield return new WaitForSeconds (1.5f);
			OpenAllChests();
			gameState = GameState.ContinueCountDown;
			ShowContinueButton(true, MOVE_CONTINUE_BUTTON_DUR);
			
			yield return new WaitForSeconds(2.5f);
			// Rechecked after the wait because the player may have continued or given up within
			// those 2.5 s.
			if (gameState == GameState.ContinueCountDown) {
				PirateSays(Localization.GetLocalizedString (42));
			}
		}
		else {//All chests are now collected
			yield return new WaitForSeconds (1.5f);
			PirateSays(Localization.GetLocalizedString (43));
			ResetGame();
		}
	}

	/// <summary>
	/// Slides the play button by MOVE_CONTINUE_BUTTON_X only when its state changes, then always
	/// refreshes its colours.
	/// </summary>
	private void ShowPlayButton (bool iShow, float iDuration)
	{
		if (iShow) {
			if (!playButtonEnabled) {
				StartCoroutine(PlayFlyButtonSoundSoon());
				GHTool.MoveBy (playButton.gameObject, new Vector3(-MOVE_CONTINUE_BUTTON_X, 0, 0), iDuration, 0f, EZAnimation.EASING_TYPE.BounceOut);
			}
		}
		else
		{
			if (playButtonEnabled) {
				GHTool.MoveBy (playButton.gameObject, new Vector3(MOVE_CONTINUE_BUTTON_X, 0, 0), iDuration, 0f, EZAnimation.EASING_TYPE.BounceOut);
			}
		}
		
		playButtonEnabled = iShow;
		UpdatePlayButton();
	}

	/// <summary>
	/// The wait is three times the jump duration, 0.75 s for 0.25. The reward is granted before the
	/// state allows collecting, so a touch cannot collect before the reward is paid.
	/// </summary>
	private IEnumerator ShowOpenChestBubbleText (ChestScript iChestScript, float iJumpDur)
	{
		//Wait for the chest jump before showing the text about what the chest contained
		yield return new WaitForSeconds(iJumpDur*3);
		
		RewardChest(iChestScript.chestContentInfo);
		PirateSays (Localization.GetLocalizedString (44) + " " + GHConst.EZ_TEXT_COLOR_RED + iChestScript.chestContentInfo.ToString() + GHConst.EZ_TEXT_PIRATE_TEXT + " " + Localization.GetLocalizedString (45) + ".");
		UpdatePlayButton();
		
		gameState = GameState.ItemCollecting;
		yield return new WaitForSeconds(0.2f);
		GHTool.PlaySound (chestOpenSound);
	}

	
	//Update Player Info depending on the type of reward
	private void RewardChest (ChestContentInfo iChestContentInfo)
	{
		// Coins, diamonds and hearts are booked under the free or paid income type depending on
		// isFreePlay; weapon parts are granted by ID and use neither.
		RewardType rewardType = iChestContentInfo.rewardType;
		
		if (rewardType == RewardType.Coins) {
			if (isFreePlay) {
				GameModel.instance.AddCoins((float)iChestContentInfo.count,IncomeType.ChestGameFreePlay);
			}
			else {
				GameModel.instance.AddCoins((float)iChestContentInfo.count,IncomeType.ChestGamePaidPlay);
			}
		} else if (rewardType == RewardType.Diamonds) {
			if (isFreePlay) {
				GameModel.instance.AddDiamonds((float)iChestContentInfo.count,IncomeType.ChestGameFreePlay);
			}
			else {
				GameModel.instance.AddDiamonds((float)iChestContentInfo.count,IncomeType.ChestGamePaidPlay);
			}

		} else if (rewardType == RewardType.WeaponPart) {
			GameModel.instance.RewardPlayerWeaponPart(iChestContentInfo.weaponPartID);
		} else if (rewardType == RewardType.Heart) {
			if (isFreePlay) {
				GameModel.instance.AddHearts(iChestContentInfo.count,IncomeType.ChestGameFreePlay);
			}
			else {
				GameModel.instance.AddHearts(iChestContentInfo.count,IncomeType.ChestGamePaidPlay);
			}
		} else {
			Debug.LogError("GH: The reward type:" + rewardType + " is not handled!");
		}
	}

	/// <summary>
	/// Checks once a second. With no tokens it clears the reward flag and refreshes the countdown
	/// label; with tokens and the flag still clear it calls CheckAndRewardedFreeToken.
	/// </summary>
	private IEnumerator StartFreeTokenTimer ()
	{
		while (true) {
			yield return new WaitForSeconds(1f);
			
			if (GameModel.instance.playerInfo.pirateTokens == 0) {
				hasRewardedFreeToken = false;
				UpdateFreeTokenTimerLabel();
			}
			else if (!hasRewardedFreeToken) {
				CheckAndRewardedFreeToken();
			}
		}
	}

	private void UpdateFreeTokenTimerLabel ()
	{
			if (GameModel.instance.playerInfo.pirateTokens == 0) {
				// Time left = server interval + (time of last free token use - now). With a 4-hour
				// interval and the last use an hour ago, this gives 3 hours. Zero or less shows
				// either nothing or a localized string, depending on the server connection.
				System.TimeSpan timeSpan = System.TimeSpan.FromHours(GameModel.instance.serverVars.hoursToNextFreePirateToken) + (GameModel.instance.playerInfo.freePirateTokenUsedTime - GameModel.instance.GetCurrentDateTime());
				if (timeSpan.TotalSeconds <= 0) {

					if (GameModel.instance.serverHandler.isConnectedToGHServer) {
						freeTokenLabel.Text = string.Empty;
					} else {
						freeTokenLabel.Text = Localization.GetLocalizedString (46);
					}
				} else {
					freeTokenLabel.Text = Localization.GetLocalizedString (47) + "\n" + GHTool.GetTimeSpanInString(timeSpan);
				}
			}
			else {
				freeTokenLabel.Text = string.Empty;
			}
	}

	/// <summary>
	/// Sets the flag only while connected to the server, so a disconnected check is retried on the
	/// next one-second poll.
	/// </summary>
	private void CheckAndRewardedFreeToken ()
	{
		if (GameModel.instance.serverHandler.isConnectedToGHServer) {
			hasRewardedFreeToken = true;
			UpdatePlayButton();
		}
	}

	private void PirateSays (string iString)
	{
		StartCoroutine (PirateSaysEnum (iString));
	}
		
	/// <summary>
	/// Types the message one more character per step, starting from the empty prefix and ending
	/// with the full string. Each step waits at least 0.01 s.
	/// </summary>
	private IEnumerator PirateSaysEnum (string iString)
	{
		bubbleLabel.Text = string.Empty;
		int currentIndex = 0;
		bool doneDisplaying = false;
		while (!doneDisplaying) {
			bubbleLabel.Text = GHConst.EZ_TEXT_PIRATE_TEXT + iString.Substring(0, currentIndex);
			if (currentIndex == iString.Length) {
				doneDisplaying = true;
			}
			currentIndex ++;
			yield return new WaitForSeconds(0.01f);
		}
	}

	/// <summary>
	/// Fonts are assigned before texts are set, and UpdatePlayButton then colours the freshly set
	/// labels.
	/// </summary>
	private void SetFont ()
	{
		FontModel fm = GameModel.instance.fontModel;
		fm.SetChestGameSpeechBubbleFont (bubbleLabel);
		fm.SetChestGamePlayButtonFont (playLabel);
		fm.SetChestGamePlayButtonFont (freePlayLabel);
		fm.SetChestGameContinueReplayButtonFont (continueButtonLabel);
		fm.SetChestGameFreeTokenLabelFont (freeTokenLabel);

		playLabel.Text = Localization.GetLocalizedString (34);
		freePlayLabel.Text = Localization.GetLocalizedString (126) + "\n" + Localization.GetLocalizedString (127);
		UpdatePlayButton ();

	}
		
}
