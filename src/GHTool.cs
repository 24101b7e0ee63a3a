/*
 * Gathers static helpers the game calls for logging, time and text formatting, sprite swaps,
 * fades, tweens, range checks, sound playback and weighted random picks. The panel helpers share
 * state: InitPanels stores the panel prefabs and the HUD parent. The confirmation, check-box,
 * alert, ad and funding builders then instantiate under that HUD through CreatePanel, so
 * InitPanels must run first. CreatePanel records each panel in a list to give it its own depth and
 * prunes destroyed panels once the list grows large. Position tweens stop animations on the object
 * before starting, while scale and rotation tweens do not. Sound playback scales each volume by
 * GameModel.gameVolume and caches clips for the Sound enum after loading them from Resources.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System;

/*
 * Description:  Static class used to keep all common use methods throughout the entire project in
 * one place.
 */

public static class GHTool  {

    /// <summary>
    /// When allPanels holds more than this many entries after an add, CreatePanel prunes destroyed
    /// panels and restacks the rest.
    /// </summary>
    private const int PANEL_REMOVE_THRESHOLD = 50;
	/// <summary>
	/// Set by InitPanels; the panel builders below instantiate these prefabs, so they stay null
	/// until that call.
	/// </summary>
	public static GameObject confirmationPanelPrefab;
    public static GameObject alertPanelPrefab;
    public static GameObject battleRunAdPanelPrefab;
    public static GameObject fundingPanelPrefab;
	/// <summary>
	/// Parent for every object CreatePanel and CreateHUDPrefab make; both read it without a null
	/// check.
	/// </summary>
	public static GameObject hud;
	
	/// <summary>
	/// Panels made by CreatePanel, in creation order; an entry compares equal to null once its
	/// object is destroyed and stays in the list until the next pruning.
	/// </summary>
	private static List<GameObject> allPanels = new List<GameObject>();
	
	/// <summary>
	/// Only passed through CreatePanel's Vector2 parameter, so its z of -2 is dropped and just x
	/// and y, both 0, are used.
	/// </summary>
	private static Vector3 NOTIFICATION_PANEL_POS = new Vector3(0,0,-2);
	
	/// <summary>
	/// Clip cache indexed by the integer value of a Sound member and filled lazily by
	/// PlaySound(Sound), so a Sound value must lie between 0 and 99.
	/// </summary>
	public static AudioClip[] allClips = new AudioClip[100];
    public static GameObject checkBoxPanelPrefab;
	
	public static Vector3 RotatePointAboutOrigin(Vector3 point, Quaternion rotation)
	{
        return point;
	}
	
	/// <summary>
	/// Forwards to Debug.Log only while GameModel.needToLog is set; otherwise the message is
	/// dropped.
	/// </summary>
	public static void Log(string iString)
	{
		if(GameModel.needToLog)
		{
			Debug.Log(iString);
		}
	}
	
	/*
	 * Returns the timespan in string format: (00:00:05 or 5 days 00:00:05)
	 */
	public static string GetTimeSpanInString(TimeSpan iTime)
	{
		// Negative spans print as all zeros rather than with a minus sign.
		if(iTime < TimeSpan.Zero)
		{
			return "00:00:00";
		}
		StringBuilder timeLeftSB = new StringBuilder();
		// The day count has no space before the word and appears only for one day or more: 2 days,
		// 3 h, 4 min, 5 s gives "2Days 03:04:05", and 1 day gives "1Day 03:04:05".
		if(iTime.Days > 0)
		{
			if(iTime.Days > 1)
			{
				timeLeftSB.Append(iTime.Days + "Days ");
			}
			else
			{
				timeLeftSB.Append(iTime.Days + "Day ");
			}
		}
		// Hours, minutes and seconds are each padded to two digits by hand, so 7 minutes becomes
		// "07".
		if(iTime.Hours < 10)
		{
			timeLeftSB.Append("0");
		}
		timeLeftSB.Append(iTime.Hours + ":");
		if(iTime.Minutes < 10)
		{
			timeLeftSB.Append("0");
		}
		timeLeftSB.Append(iTime.Minutes + ":");
		if(iTime.Seconds < 10)
		{
			timeLeftSB.Append("0");
		}
		timeLeftSB.Append(iTime.Seconds);
		return timeLeftSB.ToString();
	}
	
	/// <summary>
	/// Returns the boxed enum member whose name matches value1 exactly (Enum.IsDefined is
	/// case-sensitive for names), or null when none does, so callers must null-check and cast the
	/// result.
	/// </summary>
	public static object GetEnum(Type enumType, string value1)
	{
		if (Enum.IsDefined(enumType, value1))
		{
			return Enum.Parse(enumType, value1);
		}
		return null;
	}
	
	/// <summary>
	/// Camera.main must exist; the z of iPosition sets the depth in front of the camera.
	/// </summary>
	public static Vector3 GetScreenToWorldPoint(Vector3 iPosition)
	{
		return Camera.main.ScreenToWorldPoint(iPosition);
	}

	public static string GetMacAddress()
	{
		string address = string.Empty;
		return address.Trim();
	}
	
	/// <summary>
	/// Splits the input into two-character groups joined by colons, so "A1B2C3" becomes "A1:B2:C3".
	/// With an odd length the last character is dropped, so "ABC" gives "AB".
	/// </summary>
	public static string PutColonsInMacAddress(string iMacAddress)
	{
		if(iMacAddress == null || iMacAddress == string.Empty)
		{
			return string.Empty;
		}
		StringBuilder returnString = new StringBuilder();
		for(int i = 0; i < iMacAddress.Length/2; i++)
		{
			returnString.Append(iMacAddress.Substring(i * 2, 2));
			if( i < iMacAddress.Length/2 - 1)
			{
				returnString.Append(":");
			}
		}
		return returnString.ToString();
	}
	
	/// <summary>
	/// Hashes the UTF-8 bytes of the input with SHA-1 and returns the digest as lowercase hex.
	/// </summary>
	public static string SHA1Sum(string strToEncrypt)
	{
    	UTF8Encoding ue = new UTF8Encoding();
    	byte[] bytes = ue.GetBytes(strToEncrypt);
     	
    	// hash bytes
    	SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
    	byte[] hashBytes = sha1.ComputeHash(bytes);
     	
    	// Convert the hash bytes to a string (base 16)
    	string hashString = "";
     	
    	for (int i = 0; i < hashBytes.Length; i++)
    	{
        	// Convert.ToString in base 16 gives one digit for bytes under 16, so PadLeft keeps two
        	// characters per byte: 0x0A becomes "0a", and the 20-byte digest yields 40 characters.
        	hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
    	}
     	
    	return hashString.PadLeft(32, '0');
	}
	
	// get a position in the world where when clicked on it matches the given screenpos
	// works with roundabout up and down angles
	public static Vector3 GetWorldPos(Vector2 screenPos)
	{
		// distance from camera
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y));
		
		// Solves origin.z + t * direction.z = 0 for t, so the point returned lies on the z = 0
		// plane; a ray from z = -10 with direction.z = 0.5 gives t = 20.
		float dist = -ray.origin.z / ray.direction.z;
		return ray.GetPoint(dist);
	}
	
	public static Vector3 GetScreenPos(Vector2 screenPos)
	{
        // The screen point gets z = 0, which ScreenToWorldPoint reads as zero distance in front of
        // the camera.
        return Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y));
	}
	
	public static void ChangeFont(GameObject iGameObject, string iNewSpriteName, string iFontCollection)
	{
	}
	
	/// <summary>
	/// Looks up the trimmed name on the object's tk2dSprite; an object without that component is
	/// left alone.
	/// </summary>
	public static void ChangeSprite(GameObject iGameObject, string iNewSpriteName)
	{
		tk2dSprite iSprite = iGameObject.GetComponent<tk2dSprite>();
		if(iSprite != null)
		{
			int spriteId = iSprite.GetSpriteIdByName(iNewSpriteName.Trim());
			// An ID of 0 counts as a failed lookup: the sprite keeps its image and a warning is
			// logged, so the sprite at ID 0 cannot be chosen through this method.
			if(spriteId == 0)
			{
				Debug.LogWarning(iNewSpriteName + " returns ID = 0. Therefore, sprite is not set to new sprite");
			}
			else
			{
				// The ID is written only when it differs from the current one.
				if(iSprite.spriteId != spriteId)
				{
					iSprite.spriteId = spriteId;
				}
			}
		}
	}
	
	/// <summary>
	/// Same rules as the GameObject overload, but the name is looked up untrimmed and a null sprite
	/// is ignored.
	/// </summary>
	public static void ChangeSprite(tk2dBaseSprite iSprite, string iNewSpriteName)
	{
		if(iSprite != null)
		{
			int spriteId = iSprite.GetSpriteIdByName(iNewSpriteName);
			if(spriteId == 0)
			{
				Debug.LogWarning(iNewSpriteName + " returns ID = 0. Therefore, sprite is not set to new sprite");
			}
			else
			{
				if(iSprite.spriteId != spriteId)
				{
					iSprite.spriteId = spriteId;
				}
			}
		}
	}
	
	/// <summary>
	/// Extension form of ChangeSprite that also skips null or blank names; the name is checked
	/// trimmed but looked up as given.
	/// </summary>
	public static void SwitchImageTo(this GameObject prefab, string name)
	{
		tk2dSprite iSprite = prefab.GetComponent<tk2dSprite>();
		if(iSprite != null)
		{
			if(name != null && name.Trim() != string.Empty){
				int spriteId = iSprite.GetSpriteIdByName(name);
				if(spriteId == 0)
				{
					Debug.LogWarning(name + " returns ID = 0. Therefore, sprite is not set to new sprite");
				}
				else
				{
					if(iSprite.spriteId != spriteId)
					{
						iSprite.spriteId = spriteId;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Removes any FadeScript already on the object and adds a fresh one before starting the fade;
	/// a null object is ignored.
	/// </summary>
	public static void FadeTo(GameObject iGameObject, float iOpacity, float iDuration)
	{
		if(iGameObject == null)
		{
			return;
		}
		FadeScript fadeScript = iGameObject.GetComponent<FadeScript>();
		if(fadeScript != null)
		{
			// Unity defers Destroy to the end of the frame, so the old component is removed after
			// the new one has been added.
			GameObject.Destroy(fadeScript);
		}
		fadeScript = iGameObject.AddComponent<FadeScript>();
		fadeScript.FadeObject(iOpacity, iDuration);
	}
	
	/// <summary>
	/// Same replacement of FadeScript as FadeTo, but passes the in, stay and out durations to the
	/// new component's four-argument FadeObject.
	/// </summary>
	public static void FadeObject(GameObject iGameObject, float iOpacity, float iInDuration, float iStayDuration, float iOutDuration)
	{
		if(iGameObject == null)
		{
			return;
		}
		FadeScript fadeScript = iGameObject.GetComponent<FadeScript>();
		if(fadeScript != null)
		{
			GameObject.Destroy(fadeScript);
		}
		fadeScript = iGameObject.AddComponent<FadeScript>();
		fadeScript.FadeObject(iOpacity, iInDuration, iStayDuration, iOutDuration);
	}
	
	/// <summary>
	/// Must run before any panel or HUD prefab is created, because those methods read these fields
	/// and hud without checks.
	/// </summary>
	public static void InitPanels(GameObject iConfirmationPanelPrefab, GameObject iAlertPanelPrefab, GameObject iBattleRunAdPanelPrefab, GameObject iFundingPanelPrefab, GameObject iHUD, GameObject iCheckBoxPanelPrefab)
	{
        confirmationPanelPrefab = iConfirmationPanelPrefab;
        alertPanelPrefab = iAlertPanelPrefab;
        battleRunAdPanelPrefab = iBattleRunAdPanelPrefab;
        fundingPanelPrefab = iFundingPanelPrefab;
		hud = iHUD;
        checkBoxPanelPrefab = iCheckBoxPanelPrefab;
	}
	
	/// <summary>
	/// The new object is parented to the HUD before its local position is set, so iPosition is
	/// relative to the HUD rather than world space.
	/// </summary>
	public static GameObject CreateHUDPrefab(GameObject iPrefab, Vector3 iPosition)
	{
		GameObject go = GameObject.Instantiate(iPrefab) as GameObject;
		go.transform.parent = hud.transform;
		go.transform.localPosition = iPosition;
		return go;
	}
	
	public static GameObject CreateHUDPrefab(GameObject iPrefab, Vector3 iPosition, Color iColor)
	{
		GameObject go = CreateHUDPrefab(iPrefab, iPosition);
		
		// The colour is applied only when the new object carries a WeaponPartItemScript; other
		// prefabs ignore iColor.
		if(go.GetComponent<WeaponPartItemScript>() != null)
		{
			go.GetComponent<WeaponPartItemScript>().setColor(iColor);
		}

		return go;
	}
	
	public static GameObject CreatePanel(GameObject iPanelPrefab, Vector2 iPosition)
	{
		GameObject go = GameObject.Instantiate(iPanelPrefab) as GameObject;
		go.transform.parent = hud.transform;
		// Each panel's local z is 0.001 below that of the one made before it, so panels get
		// distinct depths: the first gets -9, the third -9.002.
		go.transform.localPosition = new Vector3(iPosition.x, iPosition.y, -9f - allPanels.Count * 0.001f);
		allPanels.Add(go);
		
		// Once the list exceeds 50 entries, destroyed panels are removed back to front so the
		// indices still to visit stay valid, then survivors are renumbered from -9 in creation
		// order. If 3 of 51 remain, they get -9, -9.001 and -9.002. This runs on every call while
		// more than 50 live panels remain.
		if(allPanels.Count > PANEL_REMOVE_THRESHOLD)
		{//remove useless
			for(int i = allPanels.Count-1; i >= 0; i--)
			{
				if(allPanels[i] == null)
				{
					allPanels.RemoveAt(i);
				}
			}
			for(int i = 0; i < allPanels.Count; i++)
			{
				Vector3 position = allPanels[i].transform.localPosition;
				position.z = -9f - i * 0.001f;
				allPanels[i].transform.localPosition = position;
			}
		}
		
		return go;
	}
	
	/// <summary>
	/// Places the panel at the HUD's local origin in x and y.
	/// </summary>
	public static GameObject CreatePanel(GameObject iPanelPrefab)
	{
		return CreatePanel(iPanelPrefab, NOTIFICATION_PANEL_POS);
	}
	
	/// <summary>
	/// Both button labels are passed as null, so the panel shows the localized YES and NO texts.
	/// </summary>
	public static PanelScript CreateConfirmationPanel(
		PanelScript.YesButtonDelegate iYesButtonDelegate,
		PanelScript.NoButtonDelegate iNoButtonDelegate,
		PanelScript.CloseButtonDelegate iCloseButtonDelegate,
		string iTitle, 
		string iDescription)
	{
		return CreateConfirmationPanel(iYesButtonDelegate, iNoButtonDelegate, iCloseButtonDelegate, iTitle, iDescription, null, null);
	}
	
	public static PanelScript CreateConfirmationPanel(
		PanelScript.YesButtonDelegate iYesButtonDelegate,
		PanelScript.NoButtonDelegate iNoButtonDelegate,
		PanelScript.CloseButtonDelegate iCloseButtonDelegate,
		string iTitle, 
		string iDescription,
        string iYesButtonText,
        string iNoButtonText)
	{
		// Delegates are combined with +=, so a null argument leaves the panel's delegate as it
		// was.
		GameObject go = CreatePanel(confirmationPanelPrefab);
		PanelScript panelScript = go.GetComponent<PanelScript>();
		panelScript.yesButtonDelegate += iYesButtonDelegate;
		panelScript.noButtonDelegate += iNoButtonDelegate;
		panelScript.closeButtonDelegate += iCloseButtonDelegate;
		panelScript.SetTitle(iTitle, false);
		panelScript.SetDescription(iDescription, true);
        // A null or empty label falls back to the localized YES text; the no button below follows
        // the same rule.
        if (iYesButtonText != null && iYesButtonText != string.Empty)
        {
            panelScript.SetYesButtonText(iYesButtonText);
        }
        else
        {
            panelScript.SetYesButtonText(Localization.GetLocalizedString(Localization.StringKey.YES));
        }
        if (iNoButtonText != null && iNoButtonText != string.Empty)
        {
            panelScript.SetNoButtonText(iNoButtonText);
        }
        else
        {
            panelScript.SetNoButtonText(Localization.GetLocalizedString(Localization.StringKey.NO));
        }
		return panelScript;
	}

    /// <summary>
    /// Uses checkBoxPanelPrefab and the same steps as CreateConfirmationPanel, plus a check-box
    /// delegate and description.
    /// </summary>
    public static PanelScript CreateCheckBoxPanel(
        PanelScript.YesButtonDelegate iYesButtonDelegate,
        PanelScript.NoButtonDelegate iNoButtonDelegate,
        PanelScript.CloseButtonDelegate iCloseButtonDelegate,
        PanelScript.CheckBoxButtonDelegate iCheckBoxDelegate,
        string iTitle,
        string iDescription,
        string iCheckBoxDescription,
        string iYesButtonText,
        string iNoButtonText)
    {
        GameObject go = CreatePanel(checkBoxPanelPrefab);
        PanelScript panelScript = go.GetComponent<PanelScript>();
        panelScript.yesButtonDelegate += iYesButtonDelegate;
        panelScript.noButtonDelegate += iNoButtonDelegate;
        panelScript.closeButtonDelegate += iCloseButtonDelegate;
        panelScript.checkBoxButtonDelegate += iCheckBoxDelegate;
        panelScript.SetTitle(iTitle, false);
        panelScript.SetDescription(iDescription, true);
        panelScript.SetCheckBoxDescription(iCheckBoxDescription, true);
        if (iYesButtonText != null && iYesButtonText != string.Empty)
        {
            panelScript.SetYesButtonText(iYesButtonText);
        }
        else
        {
            panelScript.SetYesButtonText(Localization.GetLocalizedString(Localization.StringKey.YES));
        }
        if (iNoButtonText != null && iNoButtonText != string.Empty)
        {
            panelScript.SetNoButtonText(iNoButtonText);
        }
        else
        {
            panelScript.SetNoButtonText(Localization.GetLocalizedString(Localization.StringKey.NO));
        }
        return panelScript;
    }
	
	/// <summary>
	/// Alert panels take only a yes and a close delegate and keep the prefab's own button labels.
	/// </summary>
	public static PanelScript CreateAlertPanel(
		PanelScript.YesButtonDelegate iYesButtonDelegate,
		PanelScript.CloseButtonDelegate iCloseButtonDelegate,
		string iTitle, 
		string iDescription)
	{
		GameObject go = CreatePanel(alertPanelPrefab);
		PanelScript panelScript = go.GetComponent<PanelScript>();
		panelScript.yesButtonDelegate += iYesButtonDelegate;
		panelScript.closeButtonDelegate += iCloseButtonDelegate;
		panelScript.SetTitle(iTitle, false);
		panelScript.SetDescription(iDescription, true);
		return panelScript;
	}
	
	/// <summary>
	/// Sets only the yes delegate; title and text come from the prefab.
	/// </summary>
	public static PanelScript CreateBattleRunAdPanel(
		PanelScript.YesButtonDelegate iYesButtonDelegate)
	{
		GameObject go = CreatePanel(battleRunAdPanelPrefab);
		PanelScript panelScript = go.GetComponent<PanelScript>();
		panelScript.yesButtonDelegate += iYesButtonDelegate;
		return panelScript;
	}
	
	/// <summary>
	/// Creates an alert with no button handlers.
	/// </summary>
	public static PanelScript CreateAlertPanel(
		string iTitle, 
		string iDescription)
	{
		return CreateAlertPanel(null, null, iTitle, iDescription);
	}

    /// <summary>
    /// Copies each text, price and reward into the funding panel, stores both IAPItem packages on
    /// it, and starts its ads, keyed by iconType, only when ShowAds is true.
    /// </summary>
    public static FundingPanelScript CreateFundingPanel(
        FundingPanelScript.CloseButtonDelegate iCloseButtonDelegate,
        FundingPanelScript.CheapestButtonDelegate iCheapestButtonDelegate,
        FundingPanelScript.ValueButtonDelegate iValueButtonDelegate,
        string iTitle,
        string iDescription,
        string iconType,
        string buy,
        string iCheapestDescription,
        string iCheapestPrice,
        string iCheapestReward,
        string iValueDescription,
        string iValuePrice,
        string iValueReward,
        IAPItem iCheapPackage,
        IAPItem iValuePackage,
        bool ShowAds)
	{
		GameObject go = CreatePanel(fundingPanelPrefab);
		FundingPanelScript panelScript = go.GetComponent<FundingPanelScript>();
        panelScript.closeButtonDelegate += iCloseButtonDelegate;
        panelScript.cheapestButtonDelegate += iCheapestButtonDelegate;
        panelScript.valueButtonDelegate += iValueButtonDelegate;
        panelScript.SetTitle(iTitle, false);
        panelScript.SetDescription(iDescription, true);
        panelScript.SetBuy(buy);
        panelScript.SetIcon(iconType);
        panelScript.SetCheapestDescription(iCheapestDescription);
        panelScript.SetCheapestPrice(iCheapestPrice);
        panelScript.SetCheapestReward(iCheapestReward);
        panelScript.SetValueDescription(iValueDescription);
        panelScript.SetValuePrice(iValuePrice);
        panelScript.SetValueReward(iValueReward);
        panelScript.cheapPackage = iCheapPackage;
        panelScript.valuePackage = iValuePackage;
        if (ShowAds)
        {
            panelScript.ShowAds(iconType);
        }
		
		return panelScript;
	}
	
	public static GameObject CreateNotificationPanel(string iMessage)
	{
        return null;
	}
	
	public static GameObject CreateNotificationPanel(string iMessage, float iDelay)
	{
        return null;
	}
	
	/// <summary>
	/// Fades the SpriteText's GameObject through FadeTo, replacing any FadeScript already on it.
	/// </summary>
	public static void FadeText(SpriteText iSpriteText, float iOpacity, float iDuration)
	{
		FadeTo(iSpriteText.gameObject, iOpacity, iDuration);
	}
	
	/// <summary>
	/// The shorter MoveTo overloads fill in what is missing, with no delay, linear easing and no
	/// start or end delegates, then reach the full overload.
	/// </summary>
	public static void MoveTo(this GameObject iGameObject, Vector3 iPosition, float iDuration)
	{
		MoveTo(iGameObject, iPosition, iDuration, 0.0f, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	public static void MoveTo(GameObject iGameObject, Vector3 iPosition, float iDuration, float iDelay)
	{
		MoveTo(iGameObject, iPosition, iDuration, iDelay, EZAnimation.EASING_TYPE.Linear, null, null);
	}

	public static void MoveTo(GameObject iGameObject, Vector3 iPosition, float iDuration, float iDelay, EZAnimation.EASING_TYPE iEasing)
	{
		MoveTo(iGameObject, iPosition, iDuration, iDelay, iEasing, null, null);
	}
	
	public static void MoveTo(GameObject iGameObject, Vector3 iPosition, float iDuration, float iDelay, EZAnimation.EASING_TYPE iEasing, EZAnimation.CompletionDelegate iStartDel, EZAnimation.CompletionDelegate iEndDel)
	{
		// Stops EZAnimator animations on the object, passing false for iEnd, before starting a
		// move toward the absolute iPosition.
		StopAnimation(iGameObject);
		AnimatePosition.Do(
			iGameObject, 
			EZAnimation.ANIM_MODE.To, 
			iPosition, 
			EZAnimation.GetInterpolator(iEasing),
			iDuration,
			iDelay, 
			iStartDel,
			iEndDel);
	}
	
	
	/// <summary>
	/// The shorter MoveBy overloads default to no delay, linear easing and no delegates.
	/// </summary>
	public static void MoveBy(this GameObject iGameObject, Vector3 iPosition, float iDuration)
	{
		MoveBy(iGameObject, iPosition, iDuration, 0.0f, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	public static void MoveBy(GameObject iGameObject, Vector3 iPosition, float iDuration, float iDelay)
	{
		MoveBy(iGameObject, iPosition, iDuration, iDelay, EZAnimation.EASING_TYPE.Linear, null, null);
	}

	public static void MoveBy(GameObject iGameObject, Vector3 iPosition, float iDuration, float iDelay, EZAnimation.EASING_TYPE iEasing)
	{
		MoveBy(iGameObject, iPosition, iDuration, iDelay, iEasing, null, null);
	}
	
	public static void MoveBy(GameObject iGameObject, Vector3 iPosition, float iDuration, float iDelay, EZAnimation.EASING_TYPE iEasing, EZAnimation.CompletionDelegate iStartDel, EZAnimation.CompletionDelegate iEndDel)
	{
		// Animations are stopped first as in MoveTo; in By mode iPosition is an offset from the
		// current position.
		StopAnimation(iGameObject);
		AnimatePosition.Do(
			iGameObject, 
			EZAnimation.ANIM_MODE.By, 
			iPosition, 
			EZAnimation.GetInterpolator(iEasing),
			iDuration,
			iDelay, 
			iStartDel,
			iEndDel);
	}

	public static void Move(GameObject iGameObject, Vector3 iBegin, Vector3 iDestination, float iDuration)
	{
		Move(iGameObject, iBegin, iDestination, iDuration, 0.0f, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	public static void Move(GameObject iGameObject, Vector3 iBegin, Vector3 iDestination, float iDuration, float iDelay)
	{
		Move(iGameObject, iBegin, iDestination, iDuration, iDelay, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	public static void Move(GameObject iGameObject, Vector3 iBegin, Vector3 iDestination, float iDuration, float iDelay, EZAnimation.EASING_TYPE iEasing, EZAnimation.CompletionDelegate iStartDel, EZAnimation.CompletionDelegate iEndDel)
	{
		// Animations are stopped first as in MoveTo; FromTo mode runs from iBegin to iDestination.
		StopAnimation(iGameObject);
		AnimatePosition.Do(
			iGameObject, 
			EZAnimation.ANIM_MODE.FromTo, 
			iBegin, 
			iDestination, 
			EZAnimation.GetInterpolator(iEasing),
			iDuration,
			iDelay, 
			iStartDel,
			iEndDel);
	}
	
	public static void ScaleTo(this GameObject iGameObject, Vector3 iScale, float iDuration)
	{
		ScaleTo(iGameObject, iScale, iDuration, 0.0f, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	public static void ScaleTo(GameObject iGameObject, Vector3 iScale, float iDuration, EZAnimation.EASING_TYPE iEasingType)
	{
		ScaleTo(iGameObject, iScale, iDuration, 0.0f, iEasingType, null, null);
	}
	
	public static void ScaleTo(GameObject iGameObject, Vector3 iScale, float iDuration, float iDelay)
	{
		ScaleTo(iGameObject, iScale, iDuration, iDelay, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	public static void ScaleTo(GameObject iGameObject, Vector3 iScale, float iDuration, float iDelay, EZAnimation.EASING_TYPE iEasing, EZAnimation.CompletionDelegate iStartDel, EZAnimation.CompletionDelegate iEndDel)
	{
		// Unlike the position tweens, scale tweens start without stopping animations already on
		// the object.
		AnimateScale.Do(
			iGameObject, 
			EZAnimation.ANIM_MODE.To, 
			iScale, 
			EZAnimation.GetInterpolator(iEasing), 
			iDuration, 
			iDelay, 
			iStartDel,
			iEndDel);
	}
	
	public static void ScaleBy(GameObject iGameObject, Vector3 iScale, float iDuration)
	{
		ScaleBy(iGameObject, iScale, iDuration, 0.0f, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	public static void ScaleBy(GameObject iGameObject, Vector3 iScale, float iDuration, float iDelay)
	{
		ScaleBy(iGameObject, iScale, iDuration, iDelay, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	public static void ScaleBy(GameObject iGameObject, Vector3 iScale, float iDuration, float iDelay, EZAnimation.EASING_TYPE iEasing, EZAnimation.CompletionDelegate iStartDel, EZAnimation.CompletionDelegate iEndDel)
	{
		// In By mode iScale is handed to AnimateScale as a relative change rather than a target.
		AnimateScale.Do(
			iGameObject, 
			EZAnimation.ANIM_MODE.By, 
			iScale, 
			EZAnimation.GetInterpolator(iEasing), 
			iDuration, 
			iDelay, 
			iStartDel,
			iEndDel);
	}
	
	public static void Scale(GameObject iGameObject, Vector3 iBegin, Vector3 iDestination, float iDuration)
	{
		Scale(iGameObject, iBegin, iDestination, iDuration, 0.0f, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	public static void Scale(GameObject iGameObject, Vector3 iBegin, Vector3 iDestination, float iDuration, float iDelay)
	{
		Scale(iGameObject, iBegin, iDestination, iDuration, iDelay, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	public static void Scale(GameObject iGameObject, Vector3 iBegin, Vector3 iDestination, float iDuration, float iDelay, EZAnimation.EASING_TYPE iEasing, EZAnimation.CompletionDelegate iStartDel, EZAnimation.CompletionDelegate iEndDel)
	{
		AnimateScale.Do(
			iGameObject, 
			EZAnimation.ANIM_MODE.FromTo, 
			iBegin,
			iDestination,
			EZAnimation.GetInterpolator(iEasing), 
			iDuration, 
			iDelay, 
			iStartDel,
			iEndDel);
	}

	/// <summary>
	/// Splits one comma-separated line into fields, keeping commas inside double-quoted fields:
	/// a,"b,c",d gives a, b,c and d. The input is split at every comma, and pieces inside an open
	/// quote are joined again with the commas put back. The result always has 100 slots; unused
	/// slots stay null, while empty fields become empty strings.
	/// </summary>
	public static string[] ParseRow(string input)
	{
		string[] returnArray = new string[100];
		string[] inputSplit = input.Split(new char[]{','});
		
		bool isAfterDoubleQuote = false;
		string currentString = string.Empty;
		int index = 0;
		
		for(int i = 0; i < inputSplit.Length; i++ )
		{
			if(!isAfterDoubleQuote)
			{
				if(inputSplit[i].Equals(string.Empty))
				{
					currentString = string.Empty;
				}
				else if (inputSplit[i].Substring(0,1).Equals("\""))
				{
					// A piece that starts and ends with a quote is a whole quoted field, and only
					// the outer quotes are stripped.
					if(inputSplit[i].Substring(inputSplit[i].Length - 1, 1) == "\"")
					{
						currentString =inputSplit[i].Substring(1, inputSplit[i].Length - 2);
                    }
					else 
					{
						// A piece that starts with a quote but does not end with one opens a field
						// spanning several pieces, closed by the next piece ending in a quote.
						isAfterDoubleQuote = true;
						currentString =inputSplit[i].Substring(1);
					}
				}
				else
				{
					currentString = inputSplit[i];
				}
			}
			else
			{
                if (inputSplit[i].Equals(string.Empty))
                {
                }
                else if (inputSplit[i].Substring(inputSplit[i].Length - 1, 1) == "\"")
				{
					isAfterDoubleQuote = false;
                    currentString = currentString + "," + inputSplit[i].Substring(0, inputSplit[i].Length - 1);
				}
				else
				{
					currentString = currentString + "," + inputSplit[i];
				}
			}
			
			// A field is stored only when no quote is open, so each field takes one slot however
			// many pieces it spans.
			if(!isAfterDoubleQuote)
			{
				returnArray[index] = currentString;
				index++;
			}
		}
		return returnArray;
	}
	
	/// <summary>
	/// Adds another DestroyIfTooFarFromParentScript on every call and hands it the parent collider,
	/// the handler and the auto-destroy flag.
	/// </summary>
	public static void DestroyIfTooFar(GameObject iGO, Collider iParentCollider, DestroyIfTooFarFromParentScript.DestroyIfTooFarDelegate iDestroyIfTooFarHandler, bool iDestroyAutomatically)
	{
		DestroyIfTooFarFromParentScript script = iGO.AddComponent<DestroyIfTooFarFromParentScript>();
		script.InitScript(iParentCollider, iDestroyIfTooFarHandler, iDestroyAutomatically);
	}
	
	public static bool CheckMaxRange(GameObject Object1, GameObject Object2, double maxDistance)
	{
		return CheckRange(Object1, Object2, maxDistance, 999);
	}
	
	public static bool CheckMinRange(GameObject Object1, GameObject Object2, double minDistance)
	{
		return CheckRange(Object1, Object2, 0, minDistance);
	}
	
	/// <summary>
	/// Compares squared x-y distance with squared bounds, which avoids a square root and ignores z;
	/// both bounds are exclusive. Objects at (0,0) and (3,4) are 5 apart, 25 squared, so min 0 and
	/// max 6 gives true while max 5 gives false.
	/// </summary>
	public static bool CheckRange(GameObject Object1, GameObject Object2, double minDistance, double MaxDistance)
	{
		double xDistance = Object1.gameObject.transform.position.x - Object2.gameObject.transform.position.x;
		double yDistance = Object1.gameObject.transform.position.y - Object2.gameObject.transform.position.y;
		
		if( xDistance*xDistance+yDistance*yDistance > minDistance*minDistance && xDistance*xDistance+yDistance*yDistance < MaxDistance*MaxDistance )
		{
			return true;
		}
		return false;
	}

    /// <summary>
    /// Same exclusive squared-distance test on two points, again ignoring z.
    /// </summary>
    public static bool CheckRange(Vector3 Object1, Vector3 Object2, double minDistance, double MaxDistance)
    {
        double xDistance = Object1.x - Object2.x;
        double yDistance = Object1.y - Object2.y;

        if (xDistance * xDistance + yDistance * yDistance > minDistance * minDistance && xDistance * xDistance + yDistance * yDistance < MaxDistance * MaxDistance)
        {
            return true;
        }
        return false;
    }

	
	public static void RotateTo(GameObject iGameObject, Vector3 iPosition, float iDuration)
	{
		RotateTo(iGameObject, iPosition, iDuration, 0.0f, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	public static void RotateTo(GameObject iGameObject, Vector3 iPosition, float iDuration, float iDelay)
	{
		RotateTo(iGameObject, iPosition, iDuration, iDelay, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	public static void RotateTo(GameObject iGameObject, Vector3 iPosition, float iDuration, float iDelay, EZAnimation.EASING_TYPE iEasing, EZAnimation.CompletionDelegate iStartDel, EZAnimation.CompletionDelegate iEndDel)
	{
		// Rotation tweens, like scale tweens, do not stop animations already running on the
		// object.
		AnimateRotation.Do(
			iGameObject, 
			EZAnimation.ANIM_MODE.To, 
			iPosition, 
			EZAnimation.GetInterpolator(iEasing),
			iDuration,
			iDelay, 
			iStartDel,
			iEndDel);
	}
	
	
	public static void RotateBy(GameObject iGameObject, Vector3 iPosition, float iDuration)
	{
		RotateBy(iGameObject, iPosition, iDuration, 0.0f, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	public static void RotateBy(GameObject iGameObject, Vector3 iPosition, float iDuration, float iDelay)
	{
		RotateBy(iGameObject, iPosition, iDuration, iDelay, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	public static void RotateBy(GameObject iGameObject, Vector3 iPosition, float iDuration, float iDelay, EZAnimation.EASING_TYPE iEasing, EZAnimation.CompletionDelegate iStartDel, EZAnimation.CompletionDelegate iEndDel)
	{
		AnimateRotation.Do(
			iGameObject, 
			EZAnimation.ANIM_MODE.By, 
			iPosition, 
			EZAnimation.GetInterpolator(iEasing),
			iDuration,
			iDelay, 
			iStartDel,
			iEndDel);
	}

	public static void Rotate(GameObject iGameObject, Vector3 iBegin, Vector3 iDestination, float iDuration)
	{
		Rotate(iGameObject, iBegin, iDestination, iDuration, 0.0f, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	public static void Rotate(GameObject iGameObject, Vector3 iBegin, Vector3 iDestination, float iDuration, float iDelay)
	{
		Rotate(iGameObject, iBegin, iDestination, iDuration, iDelay, EZAnimation.EASING_TYPE.Linear, null, null);
	}
	
	public static void Rotate(GameObject iGameObject, Vector3 iBegin, Vector3 iDestination, float iDuration, float iDelay, EZAnimation.EASING_TYPE iEasing, EZAnimation.CompletionDelegate iStartDel, EZAnimation.CompletionDelegate iEndDel)
	{
		AnimateRotation.Do(
			iGameObject, 
			EZAnimation.ANIM_MODE.FromTo, 
			iBegin, 
			iDestination, 
			EZAnimation.GetInterpolator(iEasing),
			iDuration,
			iDelay, 
			iStartDel,
			iEndDel);
	}
	
	public static void Shake(GameObject iGameObject, Vector3 iMagnitude, float iOscillation, float iDuration, float iDelay)
	{		
		// The shake runs with no start or end delegates.
		ShakeRotation.Do(
			iGameObject,
			iMagnitude,
			iOscillation,
			iDuration,
			iDelay,
			null,
			null);
	}
	
	public static void StopAnimation(GameObject iGameObject) 
	{
		// Passes false for iEnd to EZAnimator.Stop.
		StopAnimation(iGameObject, false);
	}
	
	public static void StopAnimation(GameObject iGameObject, bool iEnd) 
	{
		EZAnimator.instance.Stop(iGameObject, iEnd);
	}
	
	public static void SetNewColor( tk2dBaseSprite iBaseSprite, Color iColor)
	{
		// A null sprite is ignored.
		if(iBaseSprite != null)
		{
			iBaseSprite.color = iColor;
		}
	}
	
	/****************************************************************		
		SOUND METHODS         
	****************************************************************/
	
	public static void PlaySound(AudioClip[] iArray, Vector3 iPosition, float iVolume)
	{
		// Picks a clip uniformly at random. Random.value can return 1.0, so sample*size can equal
		// size and is clamped: size 4 gives 4, then 3. Empty arrays and null slots play nothing.
		int size = iArray.Length;
		if(size>0)
		{
			float sample = UnityEngine.Random.value;
			int index = (int) (sample*size); 
			if(index >= size)
			{
				index = size - 1;
			}
			if(iArray[index] != null)
			{
				// Each clip plays at iPosition with its volume multiplied by GameModel.gameVolume.
				AudioSource.PlayClipAtPoint(iArray[index],iPosition,GameModel.gameVolume*iVolume);
			}
		}
	}
	
	public static void PlaySound(AudioClip[] iArray, Vector3 iPosition)
	{
		PlaySound(iArray, iPosition, 1.0f);
	}
	
	public static void PlaySound(AudioClip iAudioClip, Vector3 iPosition, float iVolume)
	{
		if(iAudioClip != null)
		{
			AudioSource.PlayClipAtPoint(iAudioClip, iPosition, GameModel.gameVolume*iVolume);
		}
	}
	
	public static void PlaySound(Sound iSound)
	{
		PlaySound(iSound, 1.0f);
	}
	
	public static void PlaySound(Sound iSound, float iVolume)
	{
		// Plays at the world origin.
		PlaySound(iSound, Vector3.zero, iVolume);
	}
	
	public static void PlaySound(Sound iSound, Vector3 iPosition, float iVolume)
	{
		// On first use the clip named after the enum member is loaded from an Audio folder under
		// Resources and cached; a failed load leaves the slot null, so the load is retried on the
		// next call and nothing plays.
		if(allClips[(int)iSound] == null)
		{
			AudioClip sound = Resources.Load("Audio/" + iSound.ToString()) as AudioClip;
			allClips[(int)iSound] = sound;
		}
		if(allClips[(int)iSound] != null)
		{
			AudioSource.PlayClipAtPoint(allClips[(int)iSound],iPosition,GameModel.gameVolume*iVolume);
		}
	}
	
	public static void PlaySound(AudioClip iAudioClip, Vector3 iPosition)
	{
		if(iAudioClip != null)
		{
			// Full volume is passed here, and the overload then scales it by gameVolume once.
			PlaySound(iAudioClip, iPosition, 1.0f);
		}
	}
	
	public static void PlaySound(AudioClip iAudioClip, float iVolume)
	{
		PlaySound(iAudioClip, new Vector3(0,0,0), iVolume);
	}
	
	public static void PlaySound(AudioClip iAudioClip)
	{
		// The clip plays at the world origin, with the game volume applied once as in the overload
		// above.
		PlaySound(iAudioClip, new Vector3(0,0,0), 1.0f);
	}
	
	/// <summary>
	/// Reads running totals from GetIncrementalArray, draws a float between 0 and the last total,
	/// and returns the first index whose total exceeds it. Weights [1,3,6] give [1,4,10]; a draw of
	/// 5.2 passes 1 and 4 and stops at index 2. A null array or one with fewer than two entries
	/// returns 0.
	/// </summary>
	public static int GetRandomIndexFromIncrementalArray(float[] iArray)
	{
		int randomIndex = 0;
		if(iArray != null && iArray.Length > 1)
		{
			float totalWeight = iArray[iArray.Length - 1];
			float beginNumber = 0;
			float randomNumber = UnityEngine.Random.Range(beginNumber, totalWeight);
			for(int i = 0; i < iArray.Length; i++)
			{
				if(randomNumber < iArray[i])
				{
					randomIndex = i;
					break;
				}
			}
		}
		return randomIndex;
	}
	
	public static float[] GetIncrementalArray(float[] iArray)
	{
		// Builds running sums of the weights, so [1,3,6] gives [1,4,10], the form
		// GetRandomIndexFromIncrementalArray reads.
		float[] incrementalArray = new float[iArray.Length];
		float totalWeight = 0;
		for(int i = 0; i < iArray.Length; i++)
		{
			totalWeight += iArray[i];
			incrementalArray[i] = totalWeight;
		}
		return incrementalArray;
	}
	
	public static string PrintArray(float[] iArray)
	{
		// Each value is followed by a comma, the last one included: [1,2] gives "1,2,", and an
		// empty array gives an empty string.
		StringBuilder sb = new StringBuilder();
		for(int i = 0; i < iArray.Length; i++)
		{
			sb.Append(iArray[i].ToString());
			sb.Append(",");
		}
		return sb.ToString();
	}
	
	public static string PrintArray(int[] iArray)
	{
		// Same comma-terminated format for integers.
		StringBuilder sb = new StringBuilder();
		for(int i = 0; i < iArray.Length; i++)
		{
			sb.Append(iArray[i].ToString());
			sb.Append(",");
		}
		return sb.ToString();
	}
}
