/*
 * Runs the workshop screen, which lists every weapon that needs parts in a scroll list, shows a
 * pop-up bar for buying and selling single parts, and handles assembling, speeding up and
 * collecting weapons. Start adjusts the frame layout to the HUD ratio and hides the pop-up. It
 * then builds or reuses one WorkshopItemScript per weapon in LoadWorkshop, wires the button
 * delegates and subscribes to language changes. Rows call back into AssembleButtonHandler,
 * WeaponPartButtonHandler and WeaponBarClickedHandler, while the pop-up buttons act on
 * currentPopUpWeaponPartID, which UpdatePopUpBarGUI sets. Every purchase and state change goes
 * through GameModel.instance, and closing is reported through the static closedWorkshopDelegate
 * once canCloseWorkshop has turned true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorkshopHandler : MonoBehaviour {
	
	// *** scripts on GUI ***
	public GameObject workshopItemPrefab; 
	public GameObject popUpPanel;
	public SpriteText panelTitle;
	public UIScrollList scrollList;
	public UIButton popUpDiamondBuyButton;
	public UIButton popUpSellButton;
	public UIButton popUpPiratePlayButton;
	public SpriteText popUpPiratePlayText;
	public tk2dSprite popUpBarWeaponPartThumbnail;
	public SpriteText popUpBarBuyPrice;
	public SpriteText popUpBarBuyText;
	public tk2dSprite popUpRarenessSprite;
	public SpriteText popUpRarenessText;
	public tk2dSprite sellSprite;
	public tk2dSprite pirateSprite;
	public SpriteText sellLabel;
	public SpriteText sellAmountLabel;
	public SpriteText popUpWeaponPartName;
	public UIButton closeButton;
	public UIButton panelClickArea;
	public UIButton smallCloseButton;
	public GameObject assembleButtonPSPrefab;
	public tk2dSprite quickBuyWeaponImage;
	public GameObject workshopAnchor;
	public GameObject frameBottom;
	public GameObject frameLeft;
	public GameObject frameRight;
	public GameObject frameCenter;
	// ---------- weapon ui
	public WorkshopItemScript[] allWorkshopItems;
	
	// *** privates ***
	private WeaponPartID currentPopUpWeaponPartID;
	/// <summary>
	/// Set at the end of LoadWorkshop. Until then ScrollToWeapon retries itself every 0.1 seconds
	/// instead of touching allWorkshopItems.
	/// </summary>
	private bool weaponsLoaded = false;
	private GameObject legendaryPartPanelPrefab;
	/// <summary>
	/// Stays false for one second after LoadWorkshop, and during that time CloseWorkshop does
	/// nothing, so a close tap in that window is silently dropped.
	/// </summary>
	private bool canCloseWorkshop = false;
	private GameObject assembleButtonPS;
	/// <summary>
	/// Copied from POPUP_IN_POS and POPUP_OUT_POS by SetPopUpPositions. The pop-up is shown or
	/// hidden only by moving popUpPanel between these two local positions; the out position keeps
	/// the same x and z but sits 100 units higher.
	/// </summary>
	private Vector3 popUpInPosition;
	private Vector3 popUpOutPosition;
	
	// Differing parameters from iPhone
	private Vector3 WORKSHOP_POS = new Vector3(0.0f, 0.0f, 0.0f);
	/// <summary>
	/// These values are the defaults, used as they stand for any ratio other than iPad. Start
	/// overwrites some of them for iPad and iPhoneRetina before applying them.
	/// </summary>
	private Vector3 FRAME_BOTTOM_POS = new Vector3(0.0f, -0.9588f, -0.23f);			// iPhone
	private Vector3 FRAME_LEFT_SCALE = new Vector3(1.0f, 1.0f, 1.0f);				// iPhone
	private Vector3 FRAME_RIGHT_SCALE = new Vector3(1.0f, 1.0f, 1.0f);				// iPhone
	private Vector3 FRAME_CENTER_SCALE = new Vector3(430.0f, 270.0f, 1.0f);			// iPhone
	private Vector3 FRAME_CENTER_POS = new Vector3(0.0f, -0.082f, 0.304f);			// iPhone
	private Vector3 POPUP_IN_POS = new Vector3(1.0100f, -0.4f, -0.4f);				// iPhone
	private Vector3 POPUP_OUT_POS = new Vector3(1.0100f, 100.0f, -0.4f);			// iPhone

	// *** public properties ***
	public static ClosedWorkshopDelegate closedWorkshopDelegate;
	
	/// <summary>
	/// Filled by ShowBuyAllPartsPanel with the parts still missing and read later by
	/// QuickBuyYesAction. If another quick-buy panel opens in between, it replaces this array
	/// before the first panel is answered.
	/// </summary>
	WeaponPartID[] quickBuyRequiredParts;
	/// <summary>
	/// CloseButtonHandler reads this to close the pop-up first, so one tap closes the pop-up and a
	/// second tap closes the workshop.
	/// </summary>
	private bool isPopUpPanelOpened;
	
	// Use this for initialization
	void Start () {
		// iPad moves the anchor up by 0.33, stretches the side frames to a y scale of 1.427 and
		// the center from 270 to 380, and places the pop-up lower. iPhoneRetina only moves the
		// pop-up's x to 0.88.
		if (GameModel.screenRatioHUD == ScreenRatioHUD.iPad)
		{
			WORKSHOP_POS = new Vector3(0.0f, 0.330f, 0.0f);
			FRAME_BOTTOM_POS = new Vector3(0.0f, -1.615f, -0.225f);
			FRAME_LEFT_SCALE = new Vector3(1.0f, 1.427f, 1.0f);
			FRAME_RIGHT_SCALE = new Vector3(1.0f, 1.427f, 1.0f);
			FRAME_CENTER_SCALE = new Vector3(430.0f, 380.0f, 1.0f);
			FRAME_CENTER_POS = new Vector3(0.0f, -0.420f, 0.304f);
			POPUP_IN_POS = new Vector3(1.1535f, -1.09f, -0.4f);
			POPUP_OUT_POS = new Vector3(1.1535f, 100.0f, -0.4f);
		}
		else if (GameModel.screenRatioHUD == ScreenRatioHUD.iPhoneRetina)
		{
			POPUP_IN_POS = new Vector3(0.8800f, -0.42f, -0.4f);
			POPUP_OUT_POS = new Vector3(0.8800f, 100.0f, -0.4f);
		}
		
		// Applied after the ratio branches, so the layout uses whichever values those branches
		// left in place.
		workshopAnchor.transform.localPosition = WORKSHOP_POS;
		frameBottom.transform.localPosition = FRAME_BOTTOM_POS;
		frameLeft.transform.localScale = FRAME_LEFT_SCALE;
		frameRight.transform.localScale = FRAME_RIGHT_SCALE;
		frameCenter.transform.localPosition = FRAME_CENTER_POS;
		frameCenter.transform.localScale = FRAME_CENTER_SCALE;
		
		// The positions must be copied before ClosePopUpBar runs; otherwise popUpOutPosition would
		// still be its default zero vector and the panel would be moved there. ClosePopUpBar also
		// plays the click sound during startup.
		SetPopUpPositions();
		ClosePopUpBar();
		
		LoadWorkshop();
		
		// The handler is removed again in OnDestroy. SetLanguage is also called once directly, so
		// the texts and fonts match the current language without waiting for a change.
		GameModel.changedLanguageDelegate += new GameModel.ChangedLanguageDelegate(SetLanguageHandler);
		SetLanguage(GameModel.language);
	}
	
	private void Update() 
	{
		
	}
	
	// *** private methods ***
	public void LoadWorkshop() {
		// If the array was already filled, its entries are reused and a missing one is logged as
		// an error. If it is empty, a new array of WEAPON_ID_COUNT slots is made and every row is
		// instantiated from the prefab without logging.
		bool needToCreateNewArray = false;
		
		//instantiate weapon items
		if(allWorkshopItems.Length == 0)
		{
			needToCreateNewArray = true;
			// The array is indexed by (int)WeaponID rather than by row order, so slots for weapons
			// without parts stay null.
			allWorkshopItems = new WorkshopItemScript[GHConst.WEAPON_ID_COUNT];
		}
		GameModel gameModel = GameModel.instance;
			
		WeaponID[] allWeaponIDs = gameModel.allWeaponIDs;
		
		// Counts only the rows actually added, so skipped weapons leave no gaps. For example, if
		// the weapons at positions 0 and 2 need parts and the one at 1 does not, they get yIndex 0
		// and 1.
		int yIndex = 0;
		for(int i = 0; i < allWeaponIDs.Length; i++)
		{
			if(allWeaponIDs[i] == WeaponID.None)
			{
				continue;
			}
			
			WeaponInfo info = gameModel.GetWeaponInfo(allWeaponIDs[i]);
			if(info != null && info.requiresParts)
			{
				// An entry that already exists for this weapon ID is re-added to the scroll list
				// and re-initialised with the current handlers and row index.
				if(i < allWorkshopItems.Length && allWorkshopItems[(int)allWeaponIDs[i]] != null)
				{
					WorkshopItemScript workshopItemScript = allWorkshopItems[(int)allWeaponIDs[i]];
					scrollList.AddItem(workshopItemScript.gameObject);
					workshopItemScript.InitScript(allWeaponIDs[i],AssembleButtonHandler, WeaponPartButtonHandler, WeaponBarClickedHandler
						, yIndex /*x,y indices*/);
					yIndex++;
				}
				else {
					if (!needToCreateNewArray)
					{
						// Logs the loop position i cast to a WeaponID, not allWeaponIDs[i].
						Debug.LogError("missing weapon in workshop:" + (WeaponID)i);
					}
					// The new row is parented under the scroll list and reset to its local origin
					// before AddItem is called.
					GameObject weaponItemGameObj = (GameObject)Instantiate(workshopItemPrefab);
					weaponItemGameObj.transform.parent = scrollList.transform;
					weaponItemGameObj.transform.localPosition = new Vector3(0,0,0);
					
					if(weaponItemGameObj != null)
					{	
						weaponItemGameObj.name = info.weaponID + "";

						weaponItemGameObj.GetComponent<WorkshopItemScript>().InitScript(allWeaponIDs[i],AssembleButtonHandler, 
							WeaponPartButtonHandler, WeaponBarClickedHandler,
							yIndex /*x,y indices*/);
						yIndex++;
					}
					
					// Stored by weapon ID so that ScrollToWeapon, TryToAssemble and
					// UpdateAllWeaponPartCount can find the row later.
					allWorkshopItems[(int)allWeaponIDs[i]] = weaponItemGameObj.GetComponent<WorkshopItemScript>();
					scrollList.AddItem(weaponItemGameObj);
				}
			}
		}
		
		//Make GUI interactive
		popUpDiamondBuyButton.AddInputDelegate(BuyWeaponPartButtonHandler);
		// These delegates are added on every call of LoadWorkshop, and rows are added to the
		// scroll list each time as well.
		popUpPiratePlayButton.AddInputDelegate(popUpPiratePlayButtonHandler);
		closeButton.AddInputDelegate(CloseButtonHandler);
		smallCloseButton.AddInputDelegate(SmallCloseButtonHandler);
		popUpSellButton.AddInputDelegate(popUpSellButtonHandler);
		// A tap on the panel area outside the rows closes the pop-up.
		panelClickArea.AddInputDelegate(ClosePopUpBarHandler);
		
		weaponsLoaded = true;
		
		// Starts the one-second wait that unlocks CloseWorkshop.
		StartCoroutine(SetCanCloseWorkshopSoon());
	}
	
	IEnumerator SetCanCloseWorkshopSoon()
	{
		yield return new WaitForSeconds(1.0f);
		canCloseWorkshop = true;
	}
	
	private void SetPopUpPositions()
	{
		popUpInPosition = POPUP_IN_POS;
		popUpOutPosition = POPUP_OUT_POS;
	}
	
	#region button handler
	/// <summary>
	/// Acts on the part shown in the pop-up. With more than one copy it sells at once; with exactly
	/// one it asks for confirmation first; with zero nothing happens. For example, a count of 3
	/// sells straight away, while a count of 1 opens the panel.
	/// </summary>
	private void popUpSellButtonHandler(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			WeaponPartInfo info = GameModel.instance.GetWeaponPartInfo(currentPopUpWeaponPartID);
			if(info.count > 1)
			{
				//no confirmation needed
				SellWeaponPartAction();
			}
			else if(info.count > 0)
			{
				// Yes sells and then destroys the panel. The No handler is passed for both
				// remaining callbacks and only destroys the panel.
				GHTool.CreateConfirmationPanel(
					YesButtonClicked,
					NoButtonClicked,
					NoButtonClicked,
					string.Empty,
					Localization.GetLocalizedString(67) + " " + info.GetWeaponPartName() + Localization.GetLocalizedString(68)
					);
			}
		}
	}
	
	private void popUpPiratePlayButtonHandler(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Below the unlock level only an alert is shown. Otherwise the chest game is created
			// and the workshop asked to close, which is ignored if the first second has not yet
			// passed.
			if(GameModel.instance.playerInfo.level < GHConst.LEVEL_TO_UNLOCK_CHEST_GAME)
			{
				ShowChestGameNotUnlockedMessage();
			}
			else
			{
				PlayScene.instance.InstantiateChestGame();
				CloseWorkshop();
			}
		}		
	}
	
	private void CloseButtonHandler(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if(isPopUpPanelOpened == true)
			{
				ClosePopUpBar();
			}
			else
			{
				CloseWorkshop();
			}
		}
	}
	
	/// <summary>
	/// Skips the pop-up check and always tries to close the workshop. It plays a click itself, and
	/// CloseWorkshop plays another one.
	/// </summary>
	private void SmallCloseButtonHandler(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			GHTool.PlaySound(Sound.soundButtonClick);
			CloseWorkshop();
		}
	}
	
	private void ClosePopUpBarHandler(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			ClosePopUpBar();
			GHTool.PlaySound(Sound.soundButtonClick);
		}
	}
	
	/// <summary>
	/// Pirate-only parts can never be bought with diamonds here; they lead to the legendary panel
	/// or the level alert instead. All other parts are bought if the player has enough diamonds.
	/// </summary>
	private void BuyWeaponPartButtonHandler(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			print("diamond buy pressed");
			WeaponPartInfo info = GameModel.instance.GetWeaponPartInfo(currentPopUpWeaponPartID);
			if(info.isPirateOnly)
			{
				if(GameModel.instance.playerInfo.level >= GHConst.LEVEL_TO_UNLOCK_CHEST_GAME)
				{
					ShowLegendaryPartPanelPrefab();
					GHTool.PlaySound(Sound.soundButtonClick);
				}
				else
				{
					ShowChestGameNotUnlockedMessage();
				}
			}
			else if(GameModel.instance.playerInfo.diamonds >= info.costDiamond)
			{
				// After buying, both the pop-up and every row are refreshed, because a part count
				// change can enable an assemble button.
				GameModel.instance.BuyWeaponPart(currentPopUpWeaponPartID);
				UpdatePopUpBarGUI(currentPopUpWeaponPartID);
				UpdateAllWeaponPartCount();
				GHTool.PlaySound(Sound.soundPurchase);
			}
			else
			{
				// Passes the full part cost, whereas QuickBuyYesAction passes only the shortfall.
				GameModel.instance.ShowNeedMoreDiamondsPanel(info.costDiamond,
					IAPConvertType.WeaponPartBuy, currentPopUpWeaponPartID + "");
				GHTool.PlaySound(Sound.soundFail);
			}
		}
	}
	
	/// <summary>
	/// The prefab is loaded from Resources once and cached. Each call creates a new panel and hooks
	/// its yes button to LegendaryPartPanelYesHandler.
	/// </summary>
	private void ShowLegendaryPartPanelPrefab()
	{
		if(legendaryPartPanelPrefab == null)
		{
			legendaryPartPanelPrefab = Resources.Load("HUD/LegendaryPartPanelPrefab") as GameObject;	
		}
		
		PanelScript panelScript = GHTool.CreatePanel(legendaryPartPanelPrefab).GetComponent<PanelScript>();
		if(panelScript != null)
		{
			panelScript.yesButtonDelegate += LegendaryPartPanelYesHandler;
		}	
	}
	
	private void ShowChestGameNotUnlockedMessage()
	{
		GHTool.PlaySound(Sound.soundFail);
		GHTool.CreateAlertPanel(
			null,
			null,
			Localization.GetLocalizedString(69),
			Localization.GetLocalizedString(70) + " " + GHConst.LEVEL_TO_UNLOCK_CHEST_GAME + Localization.GetLocalizedString(71)
			);
	}
	
	/// <summary>
	/// The level is checked again at the moment Yes is pressed. Unlike
	/// popUpPiratePlayButtonHandler, this handler opens the chest game without closing the
	/// workshop.
	/// </summary>
	private void LegendaryPartPanelYesHandler(PanelScript iPanelScript)
	{
		if(GameModel.instance.playerInfo.level < GHConst.LEVEL_TO_UNLOCK_CHEST_GAME)
		{
			ShowChestGameNotUnlockedMessage();
		}
		else
		{
			PlayScene.instance.InstantiateChestGame();
		}
	}
	
	/// <summary>
	/// An ID outside the array falls back to slot 0. Nothing happens if that slot is null, for
	/// example for a weapon that needs no parts.
	/// </summary>
	public void ScrollToWeapon(WeaponID iWeaponID)
	{
		if(weaponsLoaded == true)
		{
			int weaponIDValue = (int)iWeaponID;
			if(weaponIDValue < 0 || weaponIDValue >= allWorkshopItems.Length)
			{
				weaponIDValue = 0;
			}
			
			// The same duration is passed to the scroll animation and to the assemble button
			// animation.
			float animationAfterDur = 2.0f;
			if(allWorkshopItems[weaponIDValue] != null)
			{
				scrollList.ScrollToItem(allWorkshopItems[weaponIDValue].indexInScrollList, animationAfterDur);
				allWorkshopItems[weaponIDValue].ShakeWeaponIcon();
				WeaponLevel level = GameModel.instance.GetWeaponLevel(iWeaponID);
				// The button animates only when the weapon is neither Locked nor Maxed and the row
				// has an assemble button.
				if(level != WeaponLevel.Locked && level != WeaponLevel.Maxed && allWorkshopItems[weaponIDValue].assembleButtonScript != null)
				{
					allWorkshopItems[weaponIDValue].assembleButtonScript.startAnimation(animationAfterDur);
				}
			}
		}
		else
		{
			// Keeps polling every 0.1 seconds until LoadWorkshop has finished.
			StartCoroutine(ScrollToWeaponSoon(iWeaponID));
		}
		
	}
	
	IEnumerator ScrollToWeaponSoon(WeaponID iWeaponID)
	{
		yield return new WaitForSeconds(0.1f);
		ScrollToWeapon(iWeaponID);
	}
	#endregion 
	
	#region sell weapon part
	private void YesButtonClicked(PanelScript iPanelScript)
	{
		SellWeaponPartAction();
		Destroy(iPanelScript.gameObject);
	}
	
	private void NoButtonClicked(PanelScript iPanelScript)
	{
		Destroy(iPanelScript.gameObject);
	}
		
	/// <summary>
	/// Refreshes all rows and the sell button, which greys out once the count reaches 0. The
	/// pop-up's price text is not updated here.
	/// </summary>
	private void SellWeaponPartAction() {
		
		GameModel.instance.SellWeaponPart(currentPopUpWeaponPartID);
		UpdateAllWeaponPartCount();
		UpdateSellButton();
		GHTool.PlaySound(Sound.soundPurchase);
	}
	
	/// <summary>
	/// Skips the null slots for weapons that have no row.
	/// </summary>
	public void UpdateAllWeaponPartCount()
	{
		for(int i = 0; i < allWorkshopItems.Length; i++)
		{
			if(allWorkshopItems[i] != null)
			{
				allWorkshopItems[i].UpdateCount();
				allWorkshopItems[i].UpdateAssembleButton();
			}
		}
	}
	#endregion 
	
	#region Assemble buy
	/// <summary>
	/// Chooses by weapon level. Locked assembles if possible and otherwise offers to buy all
	/// missing parts; Assembling offers a speed-up; ToBeCollected collects the weapon; any other
	/// level only logs. The pop-up is closed at the end in every case.
	/// </summary>
	private void AssembleButtonHandler(WorkshopItemScript iWorkshopItemScript)
	{
		GHTool.PlaySound(Sound.soundButtonClick);
		if(iWorkshopItemScript.weaponInfo.weaponLevel == WeaponLevel.Locked)
		{
			if(GameModel.instance.CanAssembleWeapon(iWorkshopItemScript.weaponID))
			{
				TryToAssemble(iWorkshopItemScript.weaponID);
			}
			else
			{
				ShowBuyAllPartsPanel(iWorkshopItemScript.weaponInfo);
			}
		}
		else if(iWorkshopItemScript.weaponInfo.weaponLevel == WeaponLevel.Assembling)
		{
			SpeedUpAction(iWorkshopItemScript);
		}
		else if(iWorkshopItemScript.weaponInfo.weaponLevel == WeaponLevel.ToBeCollected)
		{
			// The boss line, workshop close and HUD icon change happen only when CollectWeapon
			// returns true.
			bool isShown = GameModel.instance.CollectWeapon(iWorkshopItemScript.weaponInfo.weaponID);
			if(isShown)
			{
				PlayScene.instance.GetCurrentBoss().SayRandomBossTextWeaponBought();
				iWorkshopItemScript.UpdateAssembleButton();
				CloseWorkshop();
				
				if(GHTool.hud != null) {
					HUD hud = GHTool.hud.GetComponent<HUD>();
					
					if(hud != null) {
						hud.ChangeRandomButtonIcon(iWorkshopItemScript.weaponInfo.weaponID);
					}
				}
			}
		}	
		else {
			print("weapon level is:" + iWorkshopItemScript.weaponInfo.weaponLevel + ", don't need to assemble");
		}
		ClosePopUpBar();
	}
	
	private void CloseWorkshop()
	{	
		// Within the first second this does nothing at all, with no sound and no delegate call.
		if(canCloseWorkshop == true)
		{
			if(isPopUpPanelOpened == true)
			{
				ClosePopUpBar();
			}
			
			GHTool.PlaySound(Sound.soundButtonClick);
			
			// The delegate is static, so it is shared by every instance and survives this object.
			if(closedWorkshopDelegate != null)
			{
				closedWorkshopDelegate();
			}
		}
	}
	
	/// <summary>
	/// The body is empty.
	/// </summary>
	private void DestoryWorkshopSoon(float iDur)
	{
	}
	
	/// <summary>
	/// Builds the quick-buy offer from the parts the player owns none of and sums their diamond
	/// costs. Example: if part A is owned and B (5 diamonds) and C (8 diamonds) are missing, the
	/// array becomes [None, B, C] and the price is 13.
	/// </summary>
	private void ShowBuyAllPartsPanel(WeaponInfo iWeaponInfo)
	{
		// Three slots are always used, so requiredParts must hold at least three entries.
		quickBuyRequiredParts = new WeaponPartID[3];
		WeaponPartID[] requiredParts = iWeaponInfo.GetWeaponParts();
		
		int price= 0;
		
		GameModel gModel = GameModel.instance;
		for(int i = 0; i < quickBuyRequiredParts.Length; i++)
		{
			if(requiredParts[i] != WeaponPartID.None)
			{
				WeaponPartInfo partInfo = gModel.GetWeaponPartInfo(requiredParts[i]);
				if(partInfo.count < 1)
				{	
					quickBuyRequiredParts[i] = requiredParts[i];
					// Any missing pirate-only part stops the offer with an alert. No confirmation
					// panel is created and the weapon image is not moved.
					if(partInfo.isPirateOnly)
					{
						GHTool.CreateAlertPanel(
							PirateShipOnlyOkAction,
							null,
							Localization.GetLocalizedString(72),
							Localization.GetLocalizedString(120) + iWeaponInfo.GetWeaponName() + Localization.GetLocalizedString(73)
							);
						return;
					}
	
					price += (int)partInfo.costDiamond;
				}
				else
				{
					quickBuyRequiredParts[i] = WeaponPartID.None;
				}
			}
		}
		
		PanelScript panelScript = null;
		// The Chinese languages use a different sentence order, with a line break before the
		// coloured price.
		if(GameModel.language == Language.ChineseSimp || GameModel.language == Language.ChineseTrad)
		{
			panelScript = GHTool.CreateConfirmationPanel(
				QuickBuyYesAction, 
				QuickBuyNoAction,
				QuickBuyNoAction,
				string.Empty,
				Localization.GetLocalizedString(129) + "\n" + GHConst.EZ_TEXT_COLOR_DIAMOND_BLUE + price + " " + Localization.GetDiamondString(price) + GHConst.EZ_TEXT_PANEL_DESCRIPTION + Localization.GetLocalizedString(130)
				);
		} 
		else
		{
			panelScript = GHTool.CreateConfirmationPanel(
				QuickBuyYesAction, 
				QuickBuyNoAction,
				QuickBuyNoAction,
				string.Empty,
				Localization.GetLocalizedString(75) + iWeaponInfo.GetWeaponName() + Localization.GetLocalizedString(76) + GHConst.EZ_TEXT_COLOR_DIAMOND_BLUE + " (" + price + Localization.GetDiamondString(price) + ")"
				);
		}

		// The shared weapon image is reparented under the new panel, and
		// MoveQuickBuyWeaponImageOut takes it back on either answer.
		GHTool.ChangeSprite(quickBuyWeaponImage, "iconWeapon" + iWeaponInfo.weaponID);
		quickBuyWeaponImage.transform.parent = panelScript.transform;
		quickBuyWeaponImage.transform.localPosition = new Vector3(0.0f, 0.353f, -0.1f);
		
		// These parameters carry the price and weapon into QuickBuyYesAction, because the panel
		// callbacks receive only the PanelScript.
		panelScript.parameter1 = price;
		panelScript.parameter2 = iWeaponInfo;
	}
	
	private void QuickBuyYesAction(PanelScript iPanelScript)
	{
		MoveQuickBuyWeaponImageOut();
		int price = (int)iPanelScript.parameter1;
		WeaponInfo weaponInfo = (WeaponInfo)iPanelScript.parameter2;
		// Each missing part is bought and then TryToAssemble runs. That step can still stop at the
		// coin check, leaving the parts bought but the weapon not assembled.
		if(GameModel.instance.playerInfo.diamonds >= price)
		{
			for(int i = 0; i < quickBuyRequiredParts.Length; i++)
			{
				WeaponPartID requiredPart = quickBuyRequiredParts[i];
				if(requiredPart != WeaponPartID.None)
				{
					GameModel.instance.BuyWeaponPart(quickBuyRequiredParts[i]);
				}
			}
			TryToAssemble(weaponInfo.weaponID);
			UpdateAllWeaponPartCount();
		}
		else
		{
			// Asks only for the shortfall. For example, a price of 13 with 5 diamonds owned
			// requests 8.
			GameModel.instance.ShowNeedMoreDiamondsPanel(price - GameModel.instance.playerInfo.diamonds,
				IAPConvertType.WeaponPartBuy, "WS_QuickBuy_" + weaponInfo.weaponID);
		}
	}
	
	private void QuickBuyNoAction(PanelScript iPanelScript)
	{
		MoveQuickBuyWeaponImageOut();
	}
	
	private void MoveQuickBuyWeaponImageOut()
	{
		quickBuyWeaponImage.transform.parent = this.transform;
		quickBuyWeaponImage.transform.position = GHConst.OUT_OF_SCREEN_POS;
	}
	
	/// <summary>
	/// Checks coins first; a shortfall opens the coin panel with the missing amount. Otherwise it
	/// assembles the weapon, plays the coin animation, flags the row as assembling for
	/// showAssemblingDur, and refreshes all rows.
	/// </summary>
	private void TryToAssemble(WeaponID iWeaponID)
	{
		WeaponInfo info = GameModel.instance.GetWeaponInfo(iWeaponID);
		if(GameModel.instance.playerInfo.coins < info.costCoin)
		{
			GameModel.instance.ShowNeedMoreCoinsPanel(info.costCoin - GameModel.instance.playerInfo.coins, IAPConvertType.WeaponAssemble, iWeaponID + "");
		}
		else
		{
			GameModel.instance.AssembleWeapon(iWeaponID);
			allWorkshopItems[(int)iWeaponID].FlyCoinAway();
			StartCoroutine(ShowAssembling(allWorkshopItems[(int)iWeaponID]));
			allWorkshopItems[(int)iWeaponID].UpdateAssembleButton();
			GHTool.PlaySound(Sound.soundPurchase);
			UpdateAllWeaponPartCount();
		}
	}
	
	/// <summary>
	/// After the flag is cleared, the button is refreshed again so that it shows the row's state
	/// without the assembling display.
	/// </summary>
	IEnumerator ShowAssembling(WorkshopItemScript iWorkshopItemScript)
	{
		iWorkshopItemScript.needToShowAssembling = true;
		yield return new WaitForSeconds(iWorkshopItemScript.showAssemblingDur);
		iWorkshopItemScript.needToShowAssembling = false;
		iWorkshopItemScript.UpdateAssembleButton();
	}
	
	private void PirateShipOnlyOkAction(PanelScript iPanelScript)
	{
		if(GameModel.instance.playerInfo.level >= GHConst.LEVEL_TO_UNLOCK_CHEST_GAME)
		{
			PlayScene.instance.InstantiateChestGame();
			CloseWorkshop();
		}
		else
		{
			ShowChestGameNotUnlockedMessage();
		}
	}
	#endregion 
	
	#region weaponbar and popup
	private void WeaponBarClickedHandler(WorkshopItemScript iWorkshopItemScript)
	{
		ClosePopUpBar();
	}
	
	private void WeaponPartButtonHandler(WeaponPartID weaponPartID)
	{
		OpenPopUpBar(weaponPartID);
	}
	
	/// <summary>
	/// The price is read only to build the message. SpeedUpYesHanlder asks GameModel to speed up
	/// without checking this value.
	/// </summary>
	private void SpeedUpAction(WorkshopItemScript iWorkshopItemScript)
	{
		int price = GameModel.instance.GetDiamondCostToSpeedUpAssemble(iWorkshopItemScript.weaponID);
		
		print("speedup pressed:" + iWorkshopItemScript.weaponID);
		PanelScript panelScript = GHTool.CreateConfirmationPanel(
			SpeedUpYesHanlder,
			null,
			null,
			Localization.GetLocalizedString(78),
			Localization.GetLocalizedString(79) + price + " " + Localization.GetDiamondString(price) + Localization.GetLocalizedString(80)
			); 
		
		// The row travels in parameter1 so the yes handler knows which weapon to speed up.
		panelScript.parameter1 = iWorkshopItemScript;
	}
	
	private void SpeedUpYesHanlder(PanelScript iPanelScript)
	{
		WorkshopItemScript weaponItem = (WorkshopItemScript)iPanelScript.parameter1;
		GameModel.instance.SpeedUpAssemblingWeapon(weaponItem.weaponID);
		weaponItem.UpdateAssembleButton();
		GHTool.PlaySound(Sound.soundPurchase);
	}
	
	/// <summary>
	/// The content is filled in before the panel moves into view.
	/// </summary>
	public void OpenPopUpBar(WeaponPartID iWeaponPartID)
	{
		isPopUpPanelOpened = true;
		print("opening popup bar for:" + iWeaponPartID);
		UpdatePopUpBarGUI(iWeaponPartID);
		popUpPanel.transform.localPosition = popUpInPosition;
		GHTool.PlaySound(Sound.soundButtonClick);
	}
	
	public void ClosePopUpBar()
	{
		GHTool.PlaySound(Sound.soundButtonClick);
		isPopUpPanelOpened = false;
		popUpPanel.transform.localPosition = popUpOutPosition;
	}
	
	private void SpeedUpWithDiamonds()
	{
	}
	#endregion
	
	/// <summary>
	/// Bails out with an error log if the sender is null or has no WorkshopWeaponPartItemScript;
	/// otherwise the pop-up shows that part.
	/// </summary>
	public void SelectPopUpBarWeaponPartDelegate(GameObject iSender)
	{
		if(iSender == null)
		{
			Debug.LogError("SelectWeaponPartDelegate.iSender is NULL");
			return;
		}
		
		WorkshopWeaponPartItemScript weaponPartScript = iSender.GetComponent<WorkshopWeaponPartItemScript>();
		if(weaponPartScript == null)
		{
			Debug.LogError("SelectWeaponPartDelegate.iSender's GameObject doesn't contain the WeaponPartItemScript component!");
			return;
		}
		
		UpdatePopUpBarGUI(weaponPartScript.weaponPartID);
		
	}
	
	#region GUI
	/// <summary>
	/// currentPopUpWeaponPartID is set before the null check, so the buy and sell buttons act on
	/// the new ID even when its info is missing and the display is left unchanged.
	/// </summary>
	private void UpdatePopUpBarGUI(WeaponPartID iWeaponPartID)
	{
		currentPopUpWeaponPartID = iWeaponPartID;
		WeaponPartInfo info = GameModel.instance.GetWeaponPartInfo(iWeaponPartID);
		
		if(info == null)
		{
			Debug.LogWarning("Pop up bar GUI didn't get updated because the WeaponInfo is not found.");
			return;
		}
		
		GHTool.ChangeSprite(popUpBarWeaponPartThumbnail, "iconWeaponPart" + currentPopUpWeaponPartID);
		print("spirte name:iconWeaponPart" + currentPopUpWeaponPartID);
		popUpWeaponPartName.Text = info.GetWeaponPartName();
		
		if(info != null)
		{
			print("info.rareness:" + info.rareness);
			// Rare uses its own sprite. Legendary and pirate-only parts share the legendary
			// sprite. The last case changes only the text, so the sprite left over from the
			// previous part stays visible.
			if(info.rareness == WeaponPartRareness.Rare)
			{
				GHTool.ChangeSprite(popUpRarenessSprite, "workshopWeaponPartRarenessRare");
				popUpRarenessText.Text = Localization.GetLocalizedString(81);
			}
			else if(info.rareness == WeaponPartRareness.Legendary || info.isPirateOnly)
			{
				GHTool.ChangeSprite(popUpRarenessSprite, "workshopWeaponPartRarenessLegendary");
				popUpRarenessText.Text = Localization.GetLocalizedString(82);
			}
			else
			{
				popUpRarenessText.Text = Localization.GetLocalizedString(83);
			}
		}
		
		// Pirate-only parts show "?" because they cannot be bought with diamonds.
		if(info.isPirateOnly)
		{
			popUpBarBuyPrice.Text = "?";
		}
		else
		{
			popUpBarBuyPrice.Text = "" + info.costDiamond;	
		}
		
		UpdateSellButton();
	}
	
	/// <summary>
	/// Greys out the sell sprite and labels when none are owned, but the sell price is still
	/// written.
	/// </summary>
	private void UpdateSellButton()
	{
		WeaponPartInfo info = GameModel.instance.GetWeaponPartInfo(currentPopUpWeaponPartID);
		Color color;
		if(info.count > 0)
		{
			color = GHConst.COLOR_REGULAR;
		}
		else
		{
			color = GHConst.COLOR_DISABLED; 
		}
		
		sellSprite.color = color;
		sellLabel.color = color;
		sellAmountLabel.color = color;
		
		sellAmountLabel.Text = "" + info.sellPrice;
	}
	
	private void OnDestroy()
	{
		// Removes the handler added in Start so the static event no longer calls this destroyed
		// object.
		GameModel.changedLanguageDelegate -= SetLanguageHandler;
	}
	#endregion
	
	// *** Languge Settings ***
	private void SetLanguageHandler(Language iLanguage)
	{
		SetLanguage(iLanguage);
	}

	/// <summary>
	/// Fonts are set before the text, so the new strings are drawn in the font for the new
	/// language.
	/// </summary>
	private void SetLanguage(Language iLanguage)
	{
		// Set Fonts
		SetFonts();
		
		// Set Text
		popUpBarBuyText.Text = Localization.GetLocalizedString(106); // "Buy:"
		sellLabel.Text = Localization.GetLocalizedString(107); // "Sell:"
		popUpPiratePlayText.Text = Localization.GetLocalizedString(34); // "Play"
		panelTitle.Text = Localization.GetLocalizedString(125); // "Workshop"
	}

	private void SetFonts()
	{
		// Each call hands one label to the font model, which chooses the font for the current
		// language.
		FontModel fontModel = GameModel.instance.fontModel;
		print ("Langage --- " + GameModel.language);
		
		fontModel.SetWorkshopPanelTitleFont(panelTitle);
		fontModel.SetWorkshopPopupBuyFont(popUpBarBuyText);
		fontModel.SetWorkshopPopupRarenessFont(popUpRarenessText);
		fontModel.SetWorkshopPopupSellFont(sellLabel);
		fontModel.SetWorkshopPopupWeaponPartNameFont(popUpWeaponPartName);
		fontModel.SetWorkshopPopupChestGamePlayFont(popUpPiratePlayText);
	}

	// *** delegates ***
	public delegate void ClosedWorkshopDelegate();
}
