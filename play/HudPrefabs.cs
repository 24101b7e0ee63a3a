using UnityEngine;

/// <summary>
/// What the HUD's scene holds beyond the placeholders its fields get: the tab buttons say their
/// tab, the weapon lists carry the names the narrator finds them by, the coin, diamond and heart
/// texts have the display that follows GameModel, the narrator's bubble and icon sit on it, and
/// the option panel's flags say their language. The click areas of the menu items are named after
/// what they sell (AA12Item, BossEllaItem, Coins1Item), so that the start taps one by name.
/// </summary>
public static class HudPrefabs
{
	// Called for each behaviour once its fields are filled, before its Awake.
	public static void Dress(MonoBehaviour iBehaviour)
	{
		if (iBehaviour is HUD)
		{
			DressHUD((HUD)iBehaviour);
		}
		else if (iBehaviour is Narrator)
		{
			DressNarrator((Narrator)iBehaviour);
		}
		else if (iBehaviour is ObjectivePanelScript)
		{
			// The panel's texts and list sit on it, where HUD.ShowObjectivePanel moves it in; its
			// title says what the scene's does, which the panel sets only on a change of language.
			ObjectivePanelScript panel = (ObjectivePanelScript)iBehaviour;
			Nest(panel.gameObject, true, panel.panelTitle, panel.playerCompletedCount, panel.totalCount, panel.scrollList);
			panel.panelTitle.text = Localization.GetLocalizedString(100);
		}
		else if (iBehaviour is OptionPanelScript)
		{
			SetFlags((OptionPanelScript)iBehaviour);
		}
		else if (iBehaviour is WeaponMenuItemScript || iBehaviour is BossMenuItemScript)
		{
			iBehaviour.gameObject.AddComponent<ItemName>();
		}
		else if (iBehaviour is BossMenuBannerScript)
		{
			// The banner's label says its boss, as a menu item's name does.
			((BossMenuBannerScript)iBehaviour).bannerLabel.Text = BossID.BossCustom.ToString();
		}
		else if (iBehaviour is IAPPromotionPanelScript)
		{
			// The store's offer shows in the HUD camera's view, below the counters.
			((IAPPromotionPanelScript)iBehaviour).showPos = new Vector3(0f, 0.5f, -1f);
		}
	}

	private static void DressHUD(HUD iHUD)
	{
		SetTab(iHUD.weaponTab, HUDTab.Weapon);
		SetTab(iHUD.bossTab, HUDTab.Boss);
		SetTab(iHUD.storeTab, HUDTab.Store);
		// List i holds category i (HUD.SelectWeaponCategory): "WeaponListOffice" for the first.
		for (int i = 0; i < iHUD.weaponScrollList.Length; i++)
		{
			if (iHUD.weaponScrollList[i] != null)
			{
				iHUD.weaponScrollList[i].name = "WeaponList" + (WeaponCategory)i;
			}
		}
		for (int i = 0; i < iHUD.bankMenuItems.Length; i++)
		{
			if (iHUD.bankMenuItems[i] != null && iHUD.bankMenuItems[i].clickArea != null)
			{
				iHUD.bankMenuItems[i].clickArea.name = (BankItemID)i + "Item";
			}
			// The packs are the bank list's items, their labels on them.
			BankMenuItemScript item = iHUD.bankMenuItems[i];
			if (item != null)
			{
				iHUD.bankScrollList.AddItem(item.gameObject);
				Hold(item.gameObject, item.clickArea, item.amountLabel, item.priceLabel, item.bonusLabel);
			}
		}
		AddCounters(iHUD);
		// The menu's parts move with it: its tabs, labels and buttons on the main menu panel (where
		// the HUD's code sets no place, in its middle), each tab's list on the tab's panel.
		Nest(iHUD.mainMenuPanel, true, iHUD.weaponTab, iHUD.bossTab, iHUD.storeTab, iHUD.tabButtonHighlight, iHUD.weaponTabLabel, iHUD.bossTabLabel, iHUD.storeTabLabel, iHUD.infoStageThumb, iHUD.infoStageName, iHUD.workshopMenuButton, iHUD.workshopLabel, iHUD.mapButton, iHUD.mapButtonBackground);
		Nest(iHUD.mainMenuPanel, false, iHUD.weaponPanel, iHUD.bossPanel, iHUD.storePanel);
		Nest(iHUD.weaponPanel, false, iHUD.weaponScrollList);
		Nest(iHUD.bossPanel, false, iHUD.bossScrollList);
		Nest(iHUD.storePanel, false, iHUD.bankScrollList);
		// The HUD's code moves in only the weapon lists (HUD.SelectWeaponCategory); the boss and
		// bank lists stand where it puts them.
		iHUD.bossScrollList.transform.localPosition = iHUD.bankScrollList.transform.localPosition = new Vector3(0f, -0.135f, 0f);
		// The map button starts as HUD.OpenMenu leaves it below the map's level: off and clear.
		iHUD.mapButton.enabled = false;
		iHUD.mapButton.GetComponent<tk2dSprite>().color = Vector4.zero;
		iHUD.mapButtonBackground.color = Vector4.zero;
	}

	private static void Nest(GameObject iPanel, bool iInMiddle, params Object[] iParts)
	{
		foreach (Object part in iParts)
		{
			Transform t = part is GameObject ? ((GameObject)part).transform : ((Component)part).transform;
			Vector3 localPosition = iInMiddle ? Vector3.zero : t.localPosition;
			t.parent = iPanel.transform;
			t.localPosition = localPosition;
		}
	}

	// Narrator.Start keeps these positions as where it shows the bubble and the icon; the bubble's
	// sprite, button and text, and the icon's sprite and button, move with them. The bubble shows
	// near the top of the HUD camera's view, as Narrator.Start puts it on an iPad.
	private static void DressNarrator(Narrator iNarrator)
	{
		Hold(iNarrator.bubbleGO, iNarrator.bubbleSprite, iNarrator.bubbleButton, iNarrator.bubbleText);
		Hold(iNarrator.iconGO, iNarrator.iconSprite, iNarrator.iconButton);
		iNarrator.normalY = 0.86f;
	}

	private static void Hold(GameObject iHolder, params Component[] iParts)
	{
		if (iHolder == null)
		{
			return;
		}
		iHolder.transform.localPosition = Vector3.zero;
		foreach (Component part in iParts)
		{
			if (part != null)
			{
				part.transform.parent = iHolder.transform;
				part.transform.localPosition = Vector3.zero;
			}
		}
	}

	private static void SetFlags(OptionPanelScript iOptions)
	{
		SetFlag(iOptions.flagUSAButton, Language.USEnglish);
		SetFlag(iOptions.flagChinaButton, Language.ChineseSimp);
		SetFlag(iOptions.flagHongKongButton, Language.ChineseTrad);
		SetFlag(iOptions.flagFranceButton, Language.French);
		SetFlag(iOptions.flagJapanButton, Language.Japanese);
		SetFlag(iOptions.flagKoreaButton, Language.Korean);
		SetFlag(iOptions.flagSpainButton, Language.Spanish);
		SetFlag(iOptions.flagGermanyButton, Language.German);
		SetFlag(iOptions.flagSwedenButton, Language.Swedish);
		SetFlag(iOptions.flagTurkeyButton, Language.Turkish);
		SetFlag(iOptions.flagRussiaButton, Language.Russian);
		SetFlag(iOptions.flagDutchButton, Language.Dutch);
		SetFlag(iOptions.flagItalyButton, Language.Italian);
		SetFlag(iOptions.flagNorwayButton, Language.Norwegian);
		SetFlag(iOptions.flagDenmarkButton, Language.Danish);
	}

	private static void SetFlag(tk2dButton iButton, Language iLanguage)
	{
		if (iButton == null)
		{
			return;
		}
		EnumLanguage flag = iButton.GetComponent<EnumLanguage>();
		if (flag == null)
		{
			flag = iButton.gameObject.AddComponent<EnumLanguage>();
		}
		flag.language = iLanguage;
	}

	private static void SetTab(tk2dButton iButton, HUDTab iHUDTab)
	{
		if (iButton == null)
		{
			return;
		}
		EnumHUDTab tab = iButton.GetComponent<EnumHUDTab>();
		if (tab == null)
		{
			tab = iButton.gameObject.AddComponent<EnumHUDTab>();
		}
		tab.hudTab = iHUDTab;
	}

	// The display is made as a prefab with its texts set and then put in the scene, so that no
	// placeholder texts are made for its fields.
	private static void AddCounters(HUD iHUD)
	{
		GameObject prefab = EngineHost.CreateAsset("CoinDiamondDisplay");
		CoinDiamondDisplayScript display = prefab.AddComponent<CoinDiamondDisplayScript>();
		display.coinText = iHUD.coinText;
		display.diamondText = iHUD.diamondText;
		display.reviveText = iHUD.heartText;
		GameObject counters = (GameObject)Object.Instantiate(prefab);
		counters.name = "CoinDiamondDisplay";
		counters.layer = iHUD.gameObject.layer;
		counters.transform.parent = iHUD.transform;
		counters.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Names a weapon or boss menu item's click area once HUD has set it up: its icon is named
	/// after the weapon or boss ("iconWeaponAA12" gives AA12Item).
	/// </summary>
	public class ItemName : MonoBehaviour
	{
		private void Start()
		{
			WeaponMenuItemScript weapon = GetComponent<WeaponMenuItemScript>();
			if (weapon != null)
			{
				Rename(weapon.clickArea, weapon.weaponIcon, "iconWeapon");
			}
			BossMenuItemScript boss = GetComponent<BossMenuItemScript>();
			if (boss != null)
			{
				Rename(boss.clickArea, boss.bossIcon, "iconBoss");
			}
		}

		private static void Rename(UIButton iClickArea, tk2dSprite iIcon, string iPrefix)
		{
			string icon = iIcon != null ? iIcon.CurrentSprite.name : string.Empty;
			if (iClickArea != null && icon.StartsWith(iPrefix))
			{
				iClickArea.name = icon.Substring(iPrefix.Length) + "Item";
			}
		}
	}
}
