/*
 * Runs the settings panel. It points every child button at the HUD camera and wires toggles for
 * game sound, boss voice and boss talk bubble, plus rate, language and close buttons. Each toggle
 * shows its state through an "off" sprite that is hidden while the setting is on. The evtaZo
 * button has two uses: a short press calls ShowEvtaZoWebsite, while holding it for GHID_HOLD_TIME
 * seconds calls PromptGHID and blocks the website call. Picking a flag changes the game language
 * and closes the panel, which is destroyed rather than hidden; the language sub-panel is shown and
 * hidden by moving it.
 */
using UnityEngine;

public class OptionPanelScript : MonoBehaviour {
	/// <summary>
	/// Seconds the evtaZo button must stay down before Update calls PromptGHID.
	/// </summary>
	private const float GHID_HOLD_TIME = 2f;
	
	public SpriteText panelTitle;
	public tk2dButton soundOnOffButton;
	public tk2dButton bossVoiceOnOffButton;
	public tk2dButton bossTalkBubbleOnOffButton;
	public tk2dButton rateButton;
	public tk2dButton evtaZoButton;
	public tk2dButton languageButton;
	public tk2dButton closeOptionButton;
	public tk2dButton darkScreen;
	
	public tk2dSprite soundOffSprite;
	public tk2dSprite bossVoiceOffSprite;
	public tk2dSprite bossTalkBubbleOffSprite;	
	
	public SpriteText rateButtonText;
	public SpriteText rateButtonText2;
	
	public GameObject languagePanel;
	public tk2dButton closeLanguageButton;
	public tk2dButton flagUSAButton;
	public tk2dButton flagChinaButton;
	public tk2dButton flagHongKongButton;
	public tk2dButton flagFranceButton;
	public tk2dButton flagJapanButton;
	public tk2dButton flagKoreaButton;
	public tk2dButton flagSpainButton;
	public tk2dButton flagGermanyButton;
	public tk2dButton flagSwedenButton;
	public tk2dButton flagTurkeyButton;
	public tk2dButton flagRussiaButton;
	public tk2dButton flagDutchButton;
	public tk2dButton flagItalyButton;
	public tk2dButton flagNorwayButton;
	public tk2dButton flagDenmarkButton;
	
	/// <summary>
	/// Hold state shared by the down and up handlers and Update. The timer counts down while
	/// isHeldDown is set. isShowingGHIDPanel stays true after the prompt fires until the next
	/// press, which blocks the website call.
	/// </summary>
	private float heldDownTimer = 0;
	private bool isHeldDown = false;
	private bool isShowingGHIDPanel = false;
	
	/// <summary>
	/// The language sub-panel switches between these positions; the out position is far along z.
	/// </summary>
	private static Vector3 LANGUAGE_PANEL_IN_POS = new Vector3(0f, 0f, -1f);
	private static Vector3 LANGUAGE_PANEL_OUT_POS = new Vector3(0f, 0f, 100f);
	
	private void Start() {
		Camera hudCamera = PlayScene.instance.HUDCamera;
		// Every tk2dButton under the panel, including all flags, gets the HUD camera as its view
		// camera.
		tk2dButton[] tk2dButtons = gameObject.GetComponentsInChildren<tk2dButton>();
		for (int i=0; i<tk2dButtons.Length; i++) {
			tk2dButtons[i].viewCamera = hudCamera;	
		}
		
		soundOnOffButton.ButtonPressedEvent += SoundOnOffHandler;
		bossVoiceOnOffButton.ButtonPressedEvent += BossVoiceOnOffHandler;
		bossTalkBubbleOnOffButton.ButtonPressedEvent += BossTalkBubbleOnOffHandler;
		rateButton.ButtonPressedEvent += RateButtonHandler;
		evtaZoButton.ButtonPressedEvent += EvtaZoButtonHandler;
		evtaZoButton.ButtonDownEvent += EvtaZoButtonDownHandler;
		evtaZoButton.ButtonUpEvent += EvtaZoButtonUpHandler;
		languageButton.ButtonPressedEvent += LanguageButtonHandler;
		closeOptionButton.ButtonPressedEvent += CloseOptionButtonHandler;
		closeLanguageButton.ButtonPressedEvent += CloseLanguageButtonHandler;
		darkScreen.ButtonPressedEvent += CloseOptionDarkScreenHandler;
		flagUSAButton.ButtonPressedEvent += FlagButtonHandler;
		flagChinaButton.ButtonPressedEvent += FlagButtonHandler;
		flagHongKongButton.ButtonPressedEvent += FlagButtonHandler;
		flagFranceButton.ButtonPressedEvent += FlagButtonHandler;
		flagJapanButton.ButtonPressedEvent += FlagButtonHandler;
		flagKoreaButton.ButtonPressedEvent += FlagButtonHandler;
		flagSpainButton.ButtonPressedEvent += FlagButtonHandler;
		flagGermanyButton.ButtonPressedEvent += FlagButtonHandler;
		flagSwedenButton.ButtonPressedEvent += FlagButtonHandler;
		flagTurkeyButton.ButtonPressedEvent += FlagButtonHandler;
		flagRussiaButton.ButtonPressedEvent += FlagButtonHandler;
		flagDenmarkButton.ButtonPressedEvent += FlagButtonHandler;
		flagNorwayButton.ButtonPressedEvent += FlagButtonHandler;
		flagItalyButton.ButtonPressedEvent += FlagButtonHandler;
		flagDutchButton.ButtonPressedEvent += FlagButtonHandler;
		
		UpdateLanguage();
		
		// A game volume of 1 or more counts as on, so a value such as 0.5 shows the off sprite.
		// Boss voice counts as on from 0.25.
		if (GameModel.gameVolume >= 1) {
			soundOffSprite.color = GHConst.COLOR_HIDDEN;	
		}
		else {
			soundOffSprite.color = GHConst.COLOR_REGULAR;	
		}
		
		if (GameModel.bossVoiceVolume >= 0.25f) {
			bossVoiceOffSprite.color = GHConst.COLOR_HIDDEN;	
		}
		else {
			bossVoiceOffSprite.color = GHConst.COLOR_REGULAR;	
		}
		
		if (GameModel.bossTalkBubbleIsOn) {
			bossTalkBubbleOffSprite.color = GHConst.COLOR_HIDDEN;	
		}
		else {
			bossTalkBubbleOffSprite.color = GHConst.COLOR_REGULAR;	
		}
		
		languagePanel.transform.localPosition = LANGUAGE_PANEL_OUT_POS;
	}
	
	/// <summary>
	/// The countdown runs only while the button is held. Once the timer is at zero or below, the
	/// next frame calls PromptGHID, ends the hold and sets isShowingGHIDPanel. An earlier release
	/// clears isHeldDown and sets the timer to -1, so nothing fires.
	/// </summary>
	private void Update() {
		if (isHeldDown) {
			if (heldDownTimer > 0) {
				heldDownTimer -= Time.deltaTime;	
			}
			else {
				GameModel.instance.serverHandler.PromptGHID();
				isHeldDown = false;
				isShowingGHIDPanel = true;
			}
		}
	}
	
	/// <summary>
	/// Toggles between exactly 0 and 1. A volume between them counts as off, so the first press
	/// sets it to 1.
	/// </summary>
	private void SoundOnOffHandler(tk2dButton iButton) {
		float currentGameVolume = GameModel.gameVolume;
		if (currentGameVolume >= 1f) {
			GameModel.SetGameVolume(0f);
			soundOffSprite.color = GHConst.COLOR_REGULAR;	
		}
		else {
			GameModel.SetGameVolume(1f);
			soundOffSprite.color = GHConst.COLOR_HIDDEN;
		}
		
		GHTool.PlaySound(Sound.soundButtonClick);
	}
	
	/// <summary>
	/// The same toggle, with 0 and 0.25 as its two levels.
	/// </summary>
	private void BossVoiceOnOffHandler(tk2dButton iButton) {
		float currentBossVoiceVolume = GameModel.bossVoiceVolume;
		if (currentBossVoiceVolume >= 0.25f) {
			GameModel.SetBossVoiceVolume(0f);
			bossVoiceOffSprite.color = GHConst.COLOR_REGULAR;	
		}
		else {
			GameModel.SetBossVoiceVolume(0.25f);
			bossVoiceOffSprite.color = GHConst.COLOR_HIDDEN;
		}
		
		GHTool.PlaySound(Sound.soundButtonClick);
	}
	
	private void BossTalkBubbleOnOffHandler(tk2dButton iButton) {
		bool bossTalkBubbleOn = GameModel.bossTalkBubbleIsOn;
		if (bossTalkBubbleOn) {
			GameModel.SetBossTalkBubble(false);
			bossTalkBubbleOffSprite.color = GHConst.COLOR_REGULAR;	
		}
		else {
			GameModel.SetBossTalkBubble(true);
			bossTalkBubbleOffSprite.color = GHConst.COLOR_HIDDEN;
		}
		
		GHTool.PlaySound(Sound.soundButtonClick);
	}
	
	private void RateButtonHandler(tk2dButton iButton) {
		GHTool.PlaySound(Sound.soundButtonClick);
		GameModel.instance.adsHandler.PromptRateGamePanel();
	}
	
	private void EvtaZoButtonHandler(tk2dButton iButton) {
		// Skipped when the hold already triggered PromptGHID, so a long press does not also call
		// the website.
		if (!isShowingGHIDPanel) {
			GHTool.PlaySound(Sound.soundButtonClick);
			GameModel.instance.ShowEvtaZoWebsite();
		}
	}
	
	/// <summary>
	/// Each press clears the flag and restarts the full hold time.
	/// </summary>
	private void EvtaZoButtonDownHandler(tk2dButton iButton) {
		isShowingGHIDPanel = false;
		isHeldDown = true;
		heldDownTimer = GHID_HOLD_TIME;
	}
	
	private void EvtaZoButtonUpHandler(tk2dButton iButton) {
		isHeldDown = false;
		heldDownTimer = -1;
	}
	
	private void CloseOptionButtonHandler(tk2dButton iButton) {
		GHTool.PlaySound(Sound.soundButtonClick);
		// The panel is destroyed, not hidden. The dark screen does the same without the click
		// sound.
		Destroy(gameObject);	
	}
	
	private void CloseOptionDarkScreenHandler(tk2dButton iButton) {
		Destroy(gameObject);	
	}
	
	private void LanguageButtonHandler(tk2dButton iButton) {
		GHTool.PlaySound(Sound.soundButtonClick);
		languagePanel.transform.localPosition = LANGUAGE_PANEL_IN_POS;
	}
	
	private void CloseLanguageButtonHandler(tk2dButton iButton) {
		languagePanel.transform.localPosition = LANGUAGE_PANEL_OUT_POS;
		GHTool.PlaySound(Sound.soundButtonClick);
	}
	
	/// <summary>
	/// Each flag button carries an EnumLanguage component that gives its language. After the change
	/// the whole panel closes through the close handler, which ignores its button argument, so
	/// passing null is fine.
	/// </summary>
	private void FlagButtonHandler(tk2dButton iButton) {
		EnumLanguage enumLanguage = iButton.GetComponent<EnumLanguage>();		
		GameModel.instance.ChangeLanguage(enumLanguage.language);
		CloseOptionButtonHandler(null);
	}
	
	/// <summary>
	/// Texts are cleared before the fonts are set and filled afterwards. Both rate labels get the
	/// same localized string.
	/// </summary>
	private void UpdateLanguage() {
		// init
		panelTitle.Text = string.Empty;
		rateButtonText.Text = string.Empty;		
		rateButtonText2.Text = string.Empty;		
		
		// set font
		FontModel fontModel = GameModel.instance.fontModel;
		fontModel.SetOptionPanelTitleFont(panelTitle);
		fontModel.SetOptionPanelRateTextFont(rateButtonText);
		fontModel.SetOptionPanelRateTextFont(rateButtonText2);
		
		// set texts
		panelTitle.Text = Localization.GetLocalizedString(111); // "SETTINGS";
		rateButtonText.Text = Localization.GetLocalizedString(128);
		rateButtonText2.Text = Localization.GetLocalizedString(128);
	}
}
