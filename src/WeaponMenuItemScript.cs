/*
 * Drives one weapon tile in the weapon menu. InitScript must run first: it stores the weapon ID
 * and its WeaponInfo, sets icon, name, cost and badges from the weapon's uniqueness and level,
 * hooks the tap area, and subscribes to the weapon's level event and, for part-built weapons, to
 * each part's count event. OnDestroy removes those subscriptions. Later events and the menu's
 * public Show and Hide calls change visibility mostly by switching sprite colors between opaque
 * and fully transparent. The assemble badge's color doubles as its on/off state, and changes to it
 * are reported through the static updateCategoryIconDelegate.
 */
using UnityEngine;
using System.Collections;

public class WeaponMenuItemScript : MonoBehaviour {
    
    #region INSPECTOR VARIABLES
   
    public tk2dSprite weaponIcon;
    public tk2dSprite weaponLevelIcon;
    public SpriteText displayName;
    public tk2dSprite upgradeIcon;
    public tk2dSprite costIcon;
    public tk2dSprite canAssembleIcon;
    public GameObject newWeaponIcon;
    
    public SpriteText costLabel;
    public UIButton clickArea;
    public SpriteText lockedLabelPrefab;
    SpriteText lockedLabel;
    public AudioClip clickSound;
    public GameObject upgradeIconGO;
	
	
    #endregion

    #region PRIVATE VARIABLES

    /// <summary>
    /// Visibility is driven by alpha. UpdatedWeaponPartCountHandler compares canAssembleIcon.color
    /// for equality with COLOR_TRANSPARENT and COLOR_ORIGINAL, so that badge must only ever be
    /// given one of these two exact values.
    /// </summary>
    readonly Color COLOR_TRANSPARENT = new Color(1f,1f,1f,0f);
    readonly Color COLOR_ORIGINAL = new Color(1f,1f,1f,1f);
    readonly Color COLOR_SEMI_BLACK = new Color(0.4f,0.4f,0.4f,1f);

    readonly Vector3 UNIQUE_WEAPON_ICON_POS = new Vector3(0.184f, 0.17f, -0.05f);

    readonly Vector3 COIN_ICON_POS = new Vector3(-0.187f, -0.02f, -0.05f);
    /// <summary>
    /// Same x and y as UNIQUE_WEAPON_ICON_POS but z -0.06 against -0.05, so the new-weapon badge
    /// and the unique marker sit at different depths.
    /// </summary>
    readonly Vector3 NEW_WEAPON_ICON_POS = new Vector3(0.184f, 0.17f, -0.06f); 
    readonly Vector3 LOCKED_LABEL_POS = new Vector3(0f, 0f, -0.05f);
    
    string COIN_ICON = "gameCoin";
    string UPGRADE_ICON = "hudMenuWeaponMaxed";
    string UNIQUE_WEAPON_ICON = "hudWeaponUniqueIcon";
    
    /// <summary>
    /// Set at the start of InitScript even when the WeaponInfo lookup then fails; info is what
    /// tells the rest of the class that setup finished.
    /// </summary>
    WeaponID weaponID = WeaponID.None;
    WeaponInfo info;
    GameObject newWeaponIconGO = null;
    
    public delegate void WeaponMenuItemClickedDelegate(WeaponID iWeaponID);
    public WeaponMenuItemClickedDelegate weaponMenuItemClickedDelegate;

    public delegate void UpdateCategoryIconDelegate(WeaponCategory iWeaponCategory);
    /// <summary>
    /// Static, so one handler serves every tile; an assignment from anywhere replaces it for all of
    /// them.
    /// </summary>
    public static UpdateCategoryIconDelegate updateCategoryIconDelegate;
    
    #endregion

    #region INIT AND CLEANUP

    /// <summary>
    /// If the ID has no WeaponInfo it logs a warning and returns with info null: nothing is hooked,
    /// taps do nothing, and OnDestroy skips unsubscribing.
    /// </summary>
    public void InitScript(WeaponID iWeaponID, WeaponMenuItemClickedDelegate iWeaponMenuItemClickedDelegate) 
    {
        weaponID = iWeaponID;
        
        info = GameModel.instance.GetWeaponInfo(iWeaponID);
        if (info == null) {
            Debug.LogWarning("Cannot find WeaponID in WeaponInfo: " + iWeaponID);
            return;
        }

        PlayerInfo playerInfo = GameModel.instance.playerInfo;
        
		// The sprite name is iconWeapon followed by the WeaponID enum member name.
		string weaponIconName = "iconWeapon" + iWeaponID;
        GHTool.ChangeSprite(weaponIcon.gameObject, weaponIconName);
        weaponIcon.color = COLOR_ORIGINAL;
        
        displayName.Text = info.GetWeaponName();
        weaponLevelIcon.color = COLOR_TRANSPARENT;
        
        // Non-unique weapons: Locked grays the icon and shows the coin price, None shows full
        // color with no cost, Maxed shows the maxed badge; any other level leaves the cost sprite
        // and label as the prefab has them.
        if (info.weaponUniqueness == WeaponUniqueness.None) {
            if (info.weaponLevel == WeaponLevel.Locked) {
                weaponIcon.color = COLOR_SEMI_BLACK;
                costIcon.color = COLOR_ORIGINAL;
                costLabel.Text = info.costCoin.ToString();
            } else if (info.weaponLevel == WeaponLevel.None) {
                weaponIcon.color = COLOR_ORIGINAL;
                costIcon.color = COLOR_TRANSPARENT;
                costLabel.Text = string.Empty;
            } else if (info.weaponLevel == WeaponLevel.Maxed) {
                ShowWeaponMaxedIcon();
            }
		}
        else {
            if (info.weaponLevel == WeaponLevel.Locked) {
				// Below the workshop unlock level a locked label is added and the marker is moved
				// 2 units along z from UNIQUE_WEAPON_ICON_POS, e.g. z -0.05 becomes 1.95;
				// RemoveLockedLabel later restores the plain position.
				if (playerInfo.level < GHConst.LEVEL_TO_UNLOCK_WORKSHOP ) {
					AddLockedLabel();
					costIcon.transform.localPosition = new Vector3(UNIQUE_WEAPON_ICON_POS.x, UNIQUE_WEAPON_ICON_POS.y, UNIQUE_WEAPON_ICON_POS.z + 2f);
				}
				else {
					costIcon.transform.localPosition = UNIQUE_WEAPON_ICON_POS;
				}
                costLabel.Text = string.Empty;
                weaponIcon.color = COLOR_SEMI_BLACK;
                GHTool.ChangeSprite(costIcon.gameObject, UNIQUE_WEAPON_ICON);
            }
            else if (info.weaponLevel == WeaponLevel.Assembling) {
                costLabel.Text = string.Empty;
                weaponIcon.color = COLOR_SEMI_BLACK;
                GHTool.ChangeSprite(costIcon.gameObject, UNIQUE_WEAPON_ICON);
                costIcon.transform.localPosition = UNIQUE_WEAPON_ICON_POS;
            }
            else if (info.weaponLevel == WeaponLevel.None) {
                costLabel.Text = string.Empty;
                weaponIcon.color = COLOR_ORIGINAL;
                costIcon.color = COLOR_TRANSPARENT;
            }
            else if (info.weaponLevel == WeaponLevel.Maxed) {
                ShowWeaponMaxedIcon();
            }
        }
        // The upgrade icon always starts hidden; the menu shows it later with ShowUpgradeIcon.
        upgradeIcon.color = COLOR_TRANSPARENT;
        if (info.isWeaponNew) { ShowNewWeaponIcon(); }
		 
        canAssembleIcon.color = COLOR_TRANSPARENT;
        // Shown when the parts suffice to assemble or assembly is already under way.
        if (GameModel.instance.CanAssembleWeapon(weaponID) || info.weaponLevel == WeaponLevel.Assembling) {
            canAssembleIcon.color = COLOR_ORIGINAL;
        }
        
        clickArea.AddInputDelegate(WeaponMenuItemHandler);
        
        // Both subscriptions here use +=, so a second InitScript call on the same tile adds them
        // again and one tap then invokes the callback twice.
        weaponMenuItemClickedDelegate += iWeaponMenuItemClickedDelegate;
        
        // This subscription is removed in OnDestroy, along with the part-count delegates.
        info.updatedWeaponLevelDelegate += UpdatedWeaponLevelHandler;
        
        // One subscription per required part, so a count change in any of them re-checks the
        // assemble badge.
        if ( info.requiresParts ) {
            WeaponPartID[] weaponPartID = info.GetWeaponPartsID();
            foreach(WeaponPartID iWeaponPartID in weaponPartID) {
                WeaponPartInfo weaponPartInfo = GameModel.instance.GetWeaponPartInfo(iWeaponPartID);
                weaponPartInfo.updatedWeaponPartCountDelegate += UpdatedWeaponPartCountHandler;
            }
        }
    }

    /// <summary>
    /// Mirrors the subscriptions made in InitScript; info is null when InitScript was never called
    /// or failed its lookup.
    /// </summary>
    void OnDestroy() {
        if ( info != null ) {
            info.updatedWeaponLevelDelegate -= UpdatedWeaponLevelHandler;
        }
        if ( info != null && info.requiresParts ) {
            WeaponPartID[] weaponPartID = info.GetWeaponPartsID();
            foreach(WeaponPartID iWeaponPartID in weaponPartID) {
                WeaponPartInfo weaponPartInfo = GameModel.instance.GetWeaponPartInfo(iWeaponPartID);
                weaponPartInfo.updatedWeaponPartCountDelegate -= UpdatedWeaponPartCountHandler;
            }
        }
    }
    #endregion

    #region HANDLER FUNCTIONS

    void WeaponMenuItemHandler(ref POINTER_INFO ptr) {
        if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
            if ( weaponMenuItemClickedDelegate != null ) {
                weaponMenuItemClickedDelegate(weaponID);
            }
        }
    }

    /// <summary>
    /// None runs the bought effects and re-checks the assemble badge, Maxed runs the upgrade
    /// effects, and other levels are ignored; the part ID passed on is not read by the handler.
    /// </summary>
    void UpdatedWeaponLevelHandler(WeaponLevel iWeaponLevel) {
        if ( iWeaponLevel == WeaponLevel.None ) {
            PlayWeaponBoughtAnimation();
            UpdateAssemblingIcon(WeaponPartID.None);
        }
        else if ( iWeaponLevel == WeaponLevel.Maxed ) {
            PlayWeaponUpgradedAnimation();
        }
    }

    /// <summary>
    /// The badge changes, and the category delegate fires, only on a real transition: when the
    /// badge is already opaque and parts still suffice, nothing happens. ToBeCollected also counts
    /// toward showing the badge here.
    /// </summary>
    void UpdatedWeaponPartCountHandler(WeaponPartID iWeaponPartID) {
        if (canAssembleIcon == null) {
            return;
        }
    
        if (GameModel.instance.CanAssembleWeapon(weaponID) || 
            info.weaponLevel == WeaponLevel.Assembling || 
            info.weaponLevel == WeaponLevel.ToBeCollected) {
            
            if (canAssembleIcon.color == COLOR_TRANSPARENT) {
                canAssembleIcon.color = COLOR_ORIGINAL;
                if (updateCategoryIconDelegate != null) {
                    updateCategoryIconDelegate(info.weaponCategory);
                }
            }
        }
        else {
            if (canAssembleIcon.color == COLOR_ORIGINAL) {
                canAssembleIcon.color = COLOR_TRANSPARENT; 
                if (updateCategoryIconDelegate != null) {
                    updateCategoryIconDelegate(info.weaponCategory);
                }
            }
        }
    }
    #endregion

    #region PUBLIC FUNCTIONS
    
    /// <summary>
    /// Clears the name before applying the font, re-fetches the WeaponInfo by ID rather than using
    /// info, and refreshes the locked label only if AddLockedLabel created one.
    /// </summary>
    public void UpdateLanguage() {
        displayName.Text = string.Empty;
        
        FontModel f = GameModel.instance.fontModel;
        f.SetHUDWeaponIconFont(displayName);
        
        WeaponInfo weaponInfo = GameModel.instance.GetWeaponInfo(weaponID);
        if ( weaponInfo != null ) {
            displayName.Text = weaponInfo.GetWeaponName();

            if ( weaponInfo.weaponUniqueness != WeaponUniqueness.None ) {
                if ( weaponInfo.weaponLevel == WeaponLevel.Locked ) {
                    if ( GameModel.instance.playerInfo.level < GHConst.LEVEL_TO_UNLOCK_WORKSHOP ) {
                        if ( lockedLabel != null ) {
                            f.SetHUDUniqueWeaponLockedFont(lockedLabel);
                            // Same string and English upper-casing as AddLockedLabel, so both
                            // paths produce the same label text.
                            string str = Localization.GetLocalizedString(94);
                            if ( GameModel.language == Language.USEnglish ) {
                                lockedLabel.Text = str.ToUpper();
                            }
                            else {
                                lockedLabel.Text = str;
                            }
                        }
                    }
                }
            }
        }
    }
    
    public void UpdateAssemblingIcon(WeaponPartID iWeaponPartID) {
        UpdatedWeaponPartCountHandler(iWeaponPartID);
    }

    /// <summary>
    /// Creates a new label on each call and parents it to the tile before setting localPosition, so
    /// LOCKED_LABEL_POS is relative to the tile.
    /// </summary>
    void AddLockedLabel() {
        lockedLabel = Instantiate(lockedLabelPrefab) as SpriteText;
        lockedLabel.transform.parent = transform;
        string str = Localization.GetLocalizedString(94);
        if ( GameModel.language == Language.USEnglish ) {
            lockedLabel.Text = str.ToUpper();
        }
        else {
            lockedLabel.Text = str;
        }
        lockedLabel.transform.localPosition = LOCKED_LABEL_POS;
    }
    
    public void RemoveLockedLabel() {
        if (lockedLabel != null) {
            Destroy(lockedLabel);
        }
        costIcon.transform.localPosition = UNIQUE_WEAPON_ICON_POS;
    }
    
    /// <summary>
    /// Swaps the cost slot to the coin sprite at COIN_ICON_POS, moving it from wherever the unique
    /// marker put it; HideUpgradeCost leaves that position and only makes it transparent.
    /// </summary>
    public void ShowUpgradeCost() {
        WeaponInfo iWeaponInfo = GameModel.instance.GetWeaponInfo(weaponID);
        costLabel.Text = iWeaponInfo.costUpgrade.ToString();
        GHTool.ChangeSprite(costIcon.gameObject, COIN_ICON);
        costIcon.color = COLOR_ORIGINAL;
        costIcon.transform.localPosition = COIN_ICON_POS;
    }

    public void HideUpgradeCost() {
        costLabel.Text = string.Empty;
        GHTool.ChangeSprite(costIcon.gameObject, COIN_ICON);
        costIcon.color = COLOR_TRANSPARENT;                
    }
    
    public void ShowUpgradeIcon() {
        upgradeIcon.color = COLOR_ORIGINAL;
    }
    
    public void HideUpgradeIcon() {
        upgradeIcon.color = COLOR_TRANSPARENT;
    }
	
	/// <summary>
	/// Also clears the cost icon and label so only the badge remains.
	/// </summary>
	public void ShowWeaponMaxedIcon() {
        GHTool.ChangeSprite(weaponLevelIcon.gameObject, UPGRADE_ICON);
        weaponLevelIcon.color = COLOR_ORIGINAL;
        costIcon.color = COLOR_TRANSPARENT;
        costLabel.Text = string.Empty;
	}
    
    /// <summary>
    /// Creates at most one badge. newWeaponIconGO acts as the flag, and because Unity reports a
    /// destroyed object as null, the badge can be created again once the Destroy in
    /// HideNewWeaponIcon has taken effect.
    /// </summary>
    public void ShowNewWeaponIcon() {
        if ( newWeaponIconGO == null && newWeaponIcon != null ) {
            newWeaponIconGO = Instantiate(newWeaponIcon, transform.position, Quaternion.identity) as GameObject;
            if (newWeaponIconGO != null) {
                newWeaponIconGO.transform.parent = transform;
                newWeaponIconGO.transform.localPosition = NEW_WEAPON_ICON_POS;
            }
        }
    }
    
    public void HideNewWeaponIcon() {
        if ( newWeaponIconGO != null ) {
            Destroy(newWeaponIconGO);
        }
    }
    
    public void PlayWeaponBoughtAnimation() {
        WeaponInfo iWeaponInfo = GameModel.instance.GetWeaponInfo(weaponID);
        if ( iWeaponInfo == null ) { return; }
        
        weaponIcon.color = COLOR_ORIGINAL;
        costIcon.color = COLOR_TRANSPARENT;
        costLabel.Text = string.Empty;
        
        GHTool.PlaySound(Sound.soundPurchase);
    }
	
    public void PlayWeaponUpgradedAnimation() {
        HideUpgradeIcon();
        HideUpgradeCost();
        weaponLevelIcon.color = COLOR_ORIGINAL;
        GHTool.ChangeSprite(weaponLevelIcon.gameObject, UPGRADE_ICON);
        GHTool.PlaySound(Sound.soundPurchase);
        StartCoroutine(PlayUpgradeAnimation());
    }
    
    /// <summary>
    /// Timeline: at 0 s the icon starts scaling to 2x over 0.4 s and turning 90 degrees; further
    /// 90-degree turns start at 0.2, 0.4 and 0.6 s, and at 0.4 s it scales back, so by about 0.8 s
    /// it has turned 360 degrees at 1x.
    /// </summary>
    IEnumerator PlayUpgradeAnimation() {
        if ( upgradeIconGO != null )  {  
            GHTool.ScaleTo(upgradeIconGO, new Vector3(2f, 2f, 1f), 0.4f);
            GHTool.RotateBy(upgradeIconGO, new Vector3(0f, 0f, 90f), 0.2f);
            yield return new WaitForSeconds(0.2f);
            GHTool.RotateBy(upgradeIconGO, new Vector3(0f, 0f, 90f), 0.2f);
            yield return new WaitForSeconds(0.2f);
            GHTool.ScaleTo(upgradeIconGO, new Vector3(1f, 1f, 1f), 0.4f);
            GHTool.RotateBy(upgradeIconGO, new Vector3(0f, 0f, 90f), 0.2f);
            yield return new WaitForSeconds(0.2f);
            GHTool.RotateBy(upgradeIconGO, new Vector3(0f, 0f, 90f), 0.2f);
        }
        yield return null;
    }
    #endregion

#region PULSATE NEW WEAPON FUNCTIONS
    /// <summary>
    /// StopCoroutine with a string only stops coroutines started by name, which is why both calls
    /// use the name; this restarts the pulse instead of running two loops.
    /// </summary>
    public void StartPulsateNewWeaponIcon() {
        if ( newWeaponIconGO != null ) {
            StopCoroutine("PulsateNewWeaponIcon");
            StartCoroutine("PulsateNewWeaponIcon");
        }
    }
    
    /// <summary>
    /// One round is 3 pulses of 0.25 + 0.06 + 0.01 = 0.32 s, so 0.96 s, plus a 0.4 s pause, about
    /// 1.36 s. It loops while HUD.IsMenuOpen() is true and ends at once if the menu is closed or
    /// the badge is gone.
    /// </summary>
    IEnumerator PulsateNewWeaponIcon() {
        const float DUR_UP = 0.25f;
        const float DUR_DOWN = 0.06f;    
        const float DUR_ORIGINAL = 0.01f;
        const float WAIT_NEXT_OSCIL = 0.4f;
        const int OSCIL = 3;
        
        Vector3 SCALE_UP = new Vector3(1.1f, 1.1f, 1.1f);
        Vector3 SCALE_DOWN = new Vector3(0.93f, 0.93f, 0.93f);
        Vector3 SCALE_ORIGINAL = new Vector3(1f, 1f, 1f);

        while (HUD.IsMenuOpen()) {
            if (newWeaponIconGO != null) {
                for (int i = 0; i < OSCIL; ++i) {
                    GHTool.ScaleTo(newWeaponIconGO, SCALE_UP, DUR_UP);
                    yield return new WaitForSeconds(DUR_UP);
                    GHTool.ScaleTo(newWeaponIconGO, SCALE_DOWN, DUR_DOWN);
                    yield return new WaitForSeconds(DUR_DOWN);
                    GHTool.ScaleTo(newWeaponIconGO, SCALE_ORIGINAL, DUR_ORIGINAL);
                    yield return new WaitForSeconds(DUR_ORIGINAL);
                }
                yield return new WaitForSeconds(WAIT_NEXT_OSCIL);
            }
            else {
                yield break;
            }
        }
    }
#endregion
}
