/*
 * Each SpriteText label gets a font description and a matching material chosen from
 * GameModel.language, and some labels also get a character size, character spacing or line
 * spacing. Pairs of getters load each font's TextAsset and Material from Resources under one
 * shared path and cache them in private fields, so later calls reuse the first load that
 * succeeded. Every Set...Font method follows the same steps. It reads the language once, then
 * picks the Korean font for Korean, the Heitic font for either Chinese or Japanese, and a Latin
 * font chosen per label for everything else. It then overrides the size or spacing for listed
 * languages, and applies the result only when the text asset, the material and the target are all
 * non-null. The language is read at call time, so a label keeps its old font after a language
 * change until its setter is called again.
 */
using UnityEngine;

public class FontModel : MonoBehaviour 
{
	/// <summary>
	/// Lazy caches, all null until their getter first runs. Each font has one TextAsset and one
	/// Material field, and both are filled from the same Resources path with a different type
	/// filter.
	/// </summary>
	private TextAsset calibriFont;
	private Material calibriMaterial;
	private TextAsset cooperFont;
	private Material cooperMaterial;
	private TextAsset myriadFont;
	private Material myriadMaterial;
	private TextAsset myriadBlueFont;
	private Material myriadBlueMaterial;
	private TextAsset myriadBrownOutlineFont;
	private Material myriadBrownOutlineMaterial;
	private TextAsset freePlayFont;
	private Material freePlayMaterial;
	private TextAsset continueReplayFont;
	private Material continueReplayMaterial;
	private TextAsset heiticFont;
	private Material heiticMaterial;
	private TextAsset ninjaFont;
	private Material ninjaMaterial;
	private TextAsset koreanFont;
	private Material koreanMaterial;
	
	/// <summary>
	/// Unlike the cached pairs above, these pairs are public. Unity serializes them, so their
	/// values come from what is assigned on the component rather than from a lazy getter.
	/// </summary>
	public TextAsset diamondFont;
	public Material diamondMaterial;
		
	public TextAsset diamondFatFont;
	public Material diamondFatMaterial;
	
	public TextAsset coinFont;
	public Material coinMaterial;
	
	public TextAsset coinFatFont;
	public Material coinFatMaterial;

    public TextAsset heartFont;
    public Material heartMaterial;
	
	private void Start()
	{	
	}
	
	public TextAsset GetCalibriFont()
	{
		// Unity's overloaded null check also treats a destroyed asset as null, so this condition
		// reloads in that case as well as on first use. If Resources.Load finds nothing it returns
		// null, the field stays null, and every later call tries the load again instead of caching
		// the failure.
		if (calibriFont == null)
		{
			// The path is relative to a Resources folder and has no file extension. The
			// typeof(TextAsset) filter picks the font description out of the assets that share
			// this path with the material of the same name.
			calibriFont = Resources.Load("Font/Full/FontCalibriWhite", typeof(TextAsset)) as TextAsset;
		}
		return calibriFont;
	}
	
	/// <summary>
	/// The material is loaded separately from its TextAsset, so one can succeed while the other
	/// fails. The Set methods therefore check both before applying anything.
	/// </summary>
	public Material GetCalibriMaterial()
	{
		if (calibriMaterial == null)
		{
			// Same path as GetCalibriFont, but the Material type filter selects the texture
			// material instead of the description.
			calibriMaterial = Resources.Load("Font/Full/FontCalibriWhite", typeof(Material)) as Material;
		}
		return calibriMaterial;
	}
	
	/// <summary>
	/// Cooper pair, used by the Latin branch of the boss talk bubble and the workshop "got it"
	/// label.
	/// </summary>
	public TextAsset GetCooperFont()
	{
		if (cooperFont == null)
		{
			cooperFont = Resources.Load("Font/Full/FontCooper", typeof(TextAsset)) as TextAsset;
		}
		return cooperFont;
	}
	
	public Material GetCooperMaterial()
	{
		if (cooperMaterial == null)
		{
			cooperMaterial = Resources.Load("Font/Full/FontCooper", typeof(Material)) as Material;
		}
		return cooperMaterial;
	}
	
	/// <summary>
	/// Myriad pair, the most common Latin choice among the Set methods below. The loading text, the
	/// chest game play and continue buttons, and many panel titles fall back to it.
	/// </summary>
	public TextAsset GetMyriadFont()
	{
		if (myriadFont == null)
		{
			myriadFont = Resources.Load("Font/Full/FontMyriadWhite", typeof(TextAsset)) as TextAsset;
		}
		return myriadFont;
	}
	
	public Material GetMyriadMaterial()
	{
		if (myriadMaterial == null)
		{
			myriadMaterial = Resources.Load("Font/Full/FontMyriadWhite", typeof(Material)) as Material;
		}
		return myriadMaterial;
	}
	
	/// <summary>
	/// This getter and its material twin back the names GetMyriadBlueOutline... while caching into
	/// the myriadBlue fields and loading the FontMyriadBlue path. The map, multiplier and level-up
	/// labels call them for Latin languages.
	/// </summary>
	public TextAsset GetMyriadBlueOutlineFont()
	{
		if (myriadBlueFont == null)
		{
			myriadBlueFont = Resources.Load("Font/Full/FontMyriadBlue", typeof(TextAsset)) as TextAsset;
		}
		return myriadBlueFont;
	}
	
	public Material GetMyriadBlueOutlineMaterial()
	{
		if (myriadBlueMaterial == null)
		{
			myriadBlueMaterial = Resources.Load("Font/Full/FontMyriadBlue", typeof(Material)) as Material;
		}
		return myriadBlueMaterial;
	}
	
	/// <summary>
	/// Brown outline Myriad pair. Only the HUD rank and unique-weapon-locked labels use it, and
	/// only for Latin languages.
	/// </summary>
	public TextAsset GetMyriadBrownOutlineFont()
	{
		if (myriadBrownOutlineFont == null)
		{
			myriadBrownOutlineFont = Resources.Load("Font/Full/FontMyriadBrownOutline", typeof(TextAsset)) as TextAsset;
		}
		return myriadBrownOutlineFont;
	}
	
	public Material GetMyriadBrownOutlineMaterial()
	{
		if (myriadBrownOutlineMaterial == null)
		{
			myriadBrownOutlineMaterial = Resources.Load("Font/Full/FontMyriadBrownOutline", typeof(Material)) as Material;
		}
		return myriadBrownOutlineMaterial;
	}
	
	/// <summary>
	/// Loads from Font/Partial rather than Font/Full. In this class the free-play pair is reached
	/// only when the language is USEnglish, through SetChestGamePlayButtonFont.
	/// </summary>
	public TextAsset GetFreePlayFont()
	{
		if (freePlayFont == null)
		{
			freePlayFont = Resources.Load("Font/Partial/FontFreePlay", typeof(TextAsset)) as TextAsset;
		}
		return freePlayFont;
	}
	
	public Material GetFreePlayMaterial()
	{
		if (freePlayMaterial == null)
		{
			freePlayMaterial = Resources.Load("Font/Partial/FontFreePlay", typeof(Material)) as Material;
		}
		return freePlayMaterial;
	}
	
	/// <summary>
	/// Also a Font/Partial asset. It is reached only for USEnglish, through
	/// SetChestGameContinueReplayButtonFont.
	/// </summary>
	public TextAsset GetContinueReplayFont()
	{
		if (continueReplayFont == null)
		{
			continueReplayFont = Resources.Load("Font/Partial/FontContinueReplay", typeof(TextAsset)) as TextAsset;
		}
		return continueReplayFont;
	}
	
	public Material GetContinueReplayMaterial()
	{
		if (continueReplayMaterial == null)
		{
			continueReplayMaterial = Resources.Load("Font/Partial/FontContinueReplay", typeof(Material)) as Material;
		}
		return continueReplayMaterial;
	}
	
	/// <summary>
	/// Heitic pair, chosen by every Set method whenever the language is ChineseTrad, ChineseSimp or
	/// Japanese.
	/// </summary>
	public TextAsset GetHeiticFont()
	{
		if (heiticFont == null)
		{
			heiticFont = Resources.Load("Font/Full/STHeitic", typeof(TextAsset)) as TextAsset;
      	}
		return heiticFont;
	}
	
	public Material GetHeiticMaterial()
	{
		if (heiticMaterial == null)
		{
			heiticMaterial = Resources.Load("Font/Full/STHeitic", typeof(Material)) as Material;
		}
		return heiticMaterial;
	}

    /// <summary>
    /// FruitNinja pair. Only SetNinjaKillFont uses it, and only for Latin languages other than
    /// Russian and Turkish.
    /// </summary>
    public TextAsset GetNinjaFont()
	{
		if (ninjaFont == null)
		{
			ninjaFont = Resources.Load("Font/Full/FruitNinja", typeof(TextAsset)) as TextAsset;
      	}
		return ninjaFont;
	}
	
	public Material GetNinjaMaterial()
	{
		if (ninjaMaterial == null)
		{
			ninjaMaterial = Resources.Load("Font/Full/FruitNinja", typeof(Material)) as Material;
		}
		return ninjaMaterial;
	}
	
	/// <summary>
	/// Korean pair, chosen by every Set method whenever the language is Korean. Korean is always
	/// tested first, ahead of the Chinese and Japanese branch.
	/// </summary>
	public TextAsset GetKoreanFont()
	{
		if (koreanFont == null)
		{
			koreanFont = Resources.Load("Font/Full/FontKorean", typeof(TextAsset)) as TextAsset;
      	}
		return koreanFont;
	}
	
	public Material GetKoreanMaterial()
	{
		if (koreanMaterial == null)
		{
			koreanMaterial = Resources.Load("Font/Full/FontKorean", typeof(Material)) as Material;
		}
		return koreanMaterial;
	}
	
	
	// ********** HUD ********** //
	
	public void SetHUDTabFont(SpriteText iText)
	{
		// HUD tab label. The Latin fallback is Calibri, and only the font is changed, so the label
		// keeps whatever character size it already has.
		Language language = GameModel.language;
		// Both locals start null. If none of the branches leaves them set, the guard below skips
		// the whole update.
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetCalibriFont();
			material = GetCalibriMaterial();
		}
		
		// A missing TextAsset or Material, or a null target, makes the whole call a silent no-op.
		// The label then keeps its previous font, and nothing reports the failure.
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetHUDWorkshopButtonLabelFont(SpriteText iText)
	{
		// Uses the same mapping as the HUD tab label: Korean, Heitic for Chinese and Japanese, and
		// Calibri for the rest.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetCalibriFont();
			material = GetCalibriMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetHUDRankFont(SpriteText iText)
	{
		// HUD rank label. Latin languages get the brown outline Myriad, and Korean, Chinese and
		// Japanese get their usual fonts with no size change.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadBrownOutlineFont();
			material = GetMyriadBrownOutlineMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetHUDStageNameFont(SpriteText iText)
	{
		// HUD stage name. Latin languages use plain Myriad, and only the font is replaced.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetHUDWeaponIconFont(SpriteText iText)
	{
		// Weapon icon label, with Calibri as the Latin fallback. The boss icon setter below
		// repeats the same mapping.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetCalibriFont();
			material = GetCalibriMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetHUDBossIconFont(SpriteText iText)
	{
		// Same mapping as the weapon icon label. For example, Turkish lands in the final else
		// branch and gets Calibri.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetCalibriFont();
			material = GetCalibriMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetHUDStoreIconFont(SpriteText iText)
	{
		// Store icon label, with plain Myriad for Latin languages.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetHUDUniqueWeaponLockedFont(SpriteText iText)
	{
		// Unique weapon locked label. Its size is 0.075 for every language. Spacing is 0.8 by
		// default and is raised to 1 for Korean, Chinese and Japanese, so French ends up with
		// 0.075 and 0.8 while Korean ends up with 0.075 and 1.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		float charSize = 0.075f;
		float charSpace = 0.8f;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
			// Korean glyphs get unit spacing instead of the tighter 0.8 that Latin text keeps.
			charSpace = 1f;
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
			charSpace = 1f;
		}
		else
		{
			textAsset = GetMyriadBrownOutlineFont();
			material = GetMyriadBrownOutlineMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			// Size and spacing are set only inside the guard, so when a resource fails to load,
			// the previous size and spacing also stay in place.
			iText.SetFont(textAsset, material);
			iText.SetCharacterSize(charSize);
			iText.CharacterSpacing = charSpace;
		}
	}
	
	public void SetHUDMultiplierDescriptionFont(SpriteText iText)
	{
		// Multiplier description, fixed at size 0.07 for every language. The Latin fallback is the
		// blue outline Myriad.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		float charSize = 0.07f;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadBlueOutlineFont();
			material = GetMyriadBlueOutlineMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
			iText.SetCharacterSize(charSize);
		}
	}
	
	public void SetHUDInGameFreeRewardButtonFont(SpriteText iText)
	{
		// In-game free reward button. Its size starts at 0.14, and the later check leaves that
		// only for USEnglish. For example, USEnglish gets Calibri at 0.14, German gets Calibri at
		// 0.09, and Japanese gets Heitic at 0.09.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		float charSize = 0.14f;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
			charSize = 0.09f;
		}
		else
		{
			textAsset = GetCalibriFont();
			material = GetCalibriMaterial();
		}
		
		// Every clause except the last also satisfies language != USEnglish, so this test is true
		// for any language other than USEnglish. It runs after the font choice and overrides
		// whatever size that branch left.
		if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese || language == Language.Korean || language != Language.USEnglish)
		{
			charSize = 0.09f;
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
			iText.SetCharacterSize(charSize);
		}
	}
	
	public void SetBossTalkBubbleFont(SpriteText iText)
	{
		// Boss talk bubble. Latin languages default to Cooper at 0.065, and Russian and Turkish
		// are routed to Calibri at 0.07. Korean, Chinese and Japanese keep 0.065 with their own
		// fonts.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		float charSize = 0.065f;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else if (language == Language.Russian || language == Language.Turkish)
		{
			// Russian and Turkish are tested before the final else, so they never reach the Cooper
			// font.
			textAsset = GetCalibriFont();
			material = GetCalibriMaterial();
			charSize = 0.07f;
		}
		else
		{
			textAsset = GetCooperFont();
			material = GetCooperMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
			iText.SetCharacterSize(charSize);
		}
	}
	
	public void SetLoadingTextFont(SpriteText iText)
	{
		// Loading text, at size 0.12 in every branch. Russian and Turkish use Calibri, other Latin
		// languages use Myriad, and the Korean, Chinese and Japanese fonts keep 0.12 too.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		float charSize = 0.12f;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else if (language == Language.Russian || language == Language.Turkish)
		{
			textAsset = GetCalibriFont();
			material = GetCalibriMaterial();
			charSize = 0.12f;
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
			iText.SetCharacterSize(charSize);
		}
	}
	
	
	// ********** Objective Panel ********** //
	
	public void SetObjectivePanelTitleFont(SpriteText iText)
	{
		// Objective panel title, with Myriad for Latin languages. The two objective item setters
		// below repeat this mapping.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetObjectiveItemTitleFont(SpriteText iText)
	{
		// Objective item title, mapped the same way as the panel title, with only the font
		// changed.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetObjectiveItemDescriptionFont(SpriteText iText)
	{
		// Objective item description, using the same three-way mapping and leaving size untouched.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetObjectiveItemCollectNowFont(SpriteText iText)
	{
		// "Collect now" label. The size defaults to 0.07 and is shrunk afterwards for some Latin
		// languages: German and French get 0.064, and Dutch gets 0.06. Korean, Chinese, Japanese
		// and the remaining Latin languages stay at 0.07.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		float charSize = 0.07f;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();
		}
		
		// This size check is a chain separate from the font choice. Changing one chain does not
		// affect the other, and both must be updated if a language moves between groups.
		if (language == Language.German || language == Language.French)
		{
			charSize = 0.064f;
		}
		else if (language == Language.Dutch)
		{
			charSize = 0.06f;
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
			iText.SetCharacterSize(charSize);
		}
	}
	
	// ********** Objective Panel End ********** //
	
	
	// ********** Option Panel ********** //
	
	public void SetOptionPanelTitleFont(SpriteText iText)
	{
		// Option panel title, with Myriad for Latin languages and no size change.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetOptionPanelRateTextFont(SpriteText iText)
	{
		// Rate text. USEnglish keeps 0.15, Korean, Chinese and Japanese get 0.09, and every other
		// language gets 0.11. For example, Spanish ends up with Calibri at 0.11.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		float charSize = 0.15f;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetCalibriFont();
			material = GetCalibriMaterial();
		}
		
		// The Korean, Chinese and Japanese test comes first, so those languages get 0.09 rather
		// than falling through to the 0.11 branch meant for non-English Latin languages.
		if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese || language == Language.Korean)
		{
			charSize = 0.09f;
		}
		else if (language != Language.USEnglish)
		{
			charSize = 0.11f;
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
			iText.SetCharacterSize(charSize);
		}
	}
	
	// ********** Option Panel End ********** //
	
	
	// ********** Workshop Panel ********** //
	
	public void SetWorkshopPanelTitleFont(SpriteText iText)
	{
		// Workshop panel title, with plain Myriad for Latin languages.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetWorkshopPopupBuyFont(SpriteText iText)
	{
		// Workshop buy popup, with the same Myriad fallback and no size change.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetWorkshopPopupSellFont(SpriteText iText)
	{
		// Workshop sell popup, mapped exactly like the buy popup.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetWorkshopPopupRarenessFont(SpriteText iText)
	{
		// Rareness label in the workshop popup, with Calibri for Latin languages.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetCalibriFont();
			material = GetCalibriMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetWorkshopPopupWeaponPartNameFont(SpriteText iText)
	{
		// Weapon part name, with the same Calibri fallback as the rareness label.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetCalibriFont();
			material = GetCalibriMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetWorkshopPopupChestGamePlayFont(SpriteText iText)
	{
		// Chest game play text inside the workshop popup, with Calibri for Latin languages.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetCalibriFont();
			material = GetCalibriMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetWorkshopItemWeaponNameFont(SpriteText iText)
	{
		// Workshop item weapon name, with Myriad for Latin languages.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetWorkshopItemAssembleLabelFont(SpriteText iText)
	{
		// Assemble label, at size 0.09 for every language except German, which drops to 0.072.
		// German still uses Myriad, so German ends up with Myriad at 0.072.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		float charSize = 0.09f;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();
		}
		
		if (language == Language.German)
		{
			charSize = 0.072f;
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
			iText.SetCharacterSize(charSize);
		}
	}
	
	public void SetWorkshopItemGotItLabelFont(SpriteText iText)
	{
		// "Got it" label, whose Latin fallback is Cooper, shared only with the boss talk bubble.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetCooperFont();
			material = GetCooperMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	// ********** Workshop Panel End ********** //
	
	
	// ********** Chest Game Panel ********** //
	
	public void SetNarratorFont(SpriteText iText)
	{
		// Chest game narrator, with Calibri for Latin languages.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetCalibriFont();
			material = GetCalibriMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetChestGameSpeechBubbleFont(SpriteText iText)
	{
		// Chest game speech bubble, with Myriad for Latin languages.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetChestGamePlayButtonFont(SpriteText iText)
	{
		// Play button, the one mapping with a separate USEnglish branch. USEnglish gets the
		// partial free-play font, and other Latin languages fall back to Myriad.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
			// Only the Chinese and Japanese branch sets line spacing, and it does so before the
			// null guard runs. Every other language keeps the line spacing the label already had.
			iText.SetLineSpacing(1f);
		}
		else if (language == Language.USEnglish)
		{
			// USEnglish is tested after the Korean, Chinese and Japanese branches and before the
			// Myriad fallback. It is the only case that reaches the Font/Partial free-play pair.
			textAsset = GetFreePlayFont();
			material = GetFreePlayMaterial();
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetChestGameContinueReplayButtonFont(SpriteText iText)
	{
		// Continue/replay button. The charOffset value is written to CharacterSpacing: 0.8 for
		// USEnglish with the partial font, 1 for Korean, Chinese and Japanese, and 0.93 for other
		// Latin languages, which use Myriad.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		float charOffset = 0.8f;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
			charOffset = 1f;
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
			charOffset = 1f;
		}
		else if (language == Language.USEnglish)
		{
			textAsset = GetContinueReplayFont();
			material = GetContinueReplayMaterial();
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();
			// Latin languages other than USEnglish switch to Myriad and widen spacing from 0.8 to
			// 0.93.
			charOffset = 0.93f;
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
			iText.CharacterSpacing = charOffset;
		}
	}
	
	public void SetChestGameFreeTokenLabelFont(SpriteText iText)
	{
		// Free token label in the chest game, with Myriad for Latin languages.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	// ********** Chest Game Panel End ********** //
	
	
	// ********** Map Panel ********** //
	
	public void SetMapComingSoonLabelFont(SpriteText iText)
	{
		// "Coming soon" label on the map, with Myriad for Latin languages.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetMapSpeedUpFont(SpriteText iText)
	{
		// Map speed-up label, with the blue outline Myriad for Latin languages and no size change.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadBlueOutlineFont();
			material = GetMyriadBlueOutlineMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetMapBuyNowFont(SpriteText iText)
	{
		// Map "buy now" label, at size 0.09 by default. Italian and Turkish shrink to 0.08.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		float charSize = 0.09f;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadBlueOutlineFont();
			material = GetMyriadBlueOutlineMaterial();
		}
		
		if (language == Language.Italian || language == Language.Turkish)
		{
			charSize = 0.08f;
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
			iText.SetCharacterSize(charSize);
		}
	}

	public void SetMapBuildNowFont(SpriteText iText)
	{
		// Map "build now" label, also at 0.09. Unlike "buy now", only Italian shrinks to 0.08
		// here, so Turkish keeps 0.09.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		float charSize = 0.09f;
				
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadBlueOutlineFont();
			material = GetMyriadBlueOutlineMaterial();
		}		


		if (language == Language.Italian)
		{
			charSize = 0.08f;
		}

		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
			iText.SetCharacterSize(charSize);
		}
	}
	
	public void SetMapLockedLabelFont(SpriteText iText)
	{
		// Map locked label, with Myriad for Latin languages.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();	
		}

		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetMapRequirementLevelFont(SpriteText iText)
	{
		// Map requirement level. The default size is 0.08, Italian and Turkish get 0.064, and
		// French gets 0.06. The Korean, Chinese and Japanese fonts keep 0.08.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		float charSize = 0.08f;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();
		}
		
		if (language == Language.Italian || language == Language.Turkish)
		{
			charSize = 0.064f;
		}
		else if (language == Language.French)
		{
			charSize = 0.06f;
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
			iText.SetCharacterSize(charSize);
		}
	}
	
	public void SetMapRequirementsLabelFont(SpriteText iText)
	{
		// Map requirements heading, with Myriad for Latin languages and only the font changed.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();	
		}

		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}	
	}
	
	public void SetMapStageNameFont(SpriteText iText)
	{
		// Map stage name, with the blue outline Myriad for Latin languages.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadBlueOutlineFont();
			material = GetMyriadBlueOutlineMaterial();	
		}

		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetMapPulsateBuildNowFont(SpriteText iText)
	{
		// Pulsating "build now" label. Its size is 0.062, raised to 0.07 for Italian, French,
		// Russian, Dutch, Spanish and Turkish.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		float charSize = 0.062f;
		// Despite its name, charOffset is passed to SetLineSpacing below, so every language gets
		// 0.8 line spacing here.
		float charOffset = 0.8f;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadBlueOutlineFont();
			material = GetMyriadBlueOutlineMaterial();
		}
		
		if (language == Language.Italian || language == Language.French || language == Language.Russian || language == Language.Dutch || language == Language.Spanish || language == Language.Turkish)
		{
			charSize = 0.07f;
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
			iText.SetCharacterSize(charSize);
			iText.SetLineSpacing(charOffset);
		}
	}
	
	// ********** Map Panel End ********** //
	
	
	// ********** Alert Panel ********** //
	
	public void SetAlertPanelTitleFont(SpriteText iText)
	{
		// Alert panel title, with Myriad for Latin languages.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetAlertPanelDescriptionFont(SpriteText iText)
	{
		// Alert description. Line spacing is 0.9 for Latin Myriad text and 1.2 for Korean, Chinese
		// and Japanese.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		float spacing = 0.9f;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
			spacing = 1.2f;
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
			spacing = 1.2f;
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
			iText.SetLineSpacing(spacing);
		}
	}

	public void SetAlertPanelOkayFont(SpriteText iText)
	{
		// Alert "okay" button, with Calibri for Latin languages. The cancel button below uses the
		// same mapping.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetCalibriFont();
			material = GetCalibriMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetAlertPanelCancelFont(SpriteText iText)
	{
		// Alert cancel button, mapped the same way as the okay button.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetCalibriFont();
			material = GetCalibriMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	// ********** Alert Panel End ********** //
	
	
	// ********** Funding Panel ********** //
	
    public void SetFundingPanelBuyButtonFont(SpriteText iText)
	{
		// Funding panel buy button. The default size of 0.2 survives only for languages not listed
		// below, such as USEnglish. German and Dutch get 0.13, the listed European languages 0.11,
		// Chinese and Korean 0.11, and Japanese 0.09.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		float charSize = 0.2f;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();
		}
		
		// The first matching branch wins, and the lists do not overlap, so each language gets
		// exactly one size. For example, Japanese gets Heitic from the font chain and 0.09 from
		// this chain.
		if (language == Language.German || language == Language.Dutch)
		{
			charSize = 0.13f;
		}
		else if (language == Language.Danish || language == Language.Italian || language == Language.Spanish || language == Language.Norwegian || language == Language.Russian || language == Language.Swedish || language == Language.French || language == Language.Turkish)
		{
			charSize = 0.11f;
		}
		else if (language == Language.ChineseSimp || language == Language.ChineseTrad || language == Language.Korean)
		{
			charSize = 0.11f;	
		}
		else if (language == Language.Japanese)
		{
			charSize = 0.09f;	
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
			iText.SetCharacterSize(charSize);
		}
	}
	
	public void SetFundingPanelCheapestBuyDescriptionFont(SpriteText iText)
	{
		// Cheapest-buy description. The default size is 0.12, and the ten listed European
		// languages get 0.09. USEnglish, Korean, Chinese and Japanese all keep 0.12.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		float charSize = 0.12f;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();
		}
		

		if (language == Language.German || language == Language.Dutch || language == Language.Danish || language == Language.Italian || language == Language.Spanish || language == Language.Norwegian || language == Language.Russian || language == Language.Swedish || language == Language.French || language == Language.Turkish)
		{
			charSize = 0.09f;	
		}

		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
			iText.SetCharacterSize(charSize);
		}
	}
	
	public void SetFundingPanelValueBuyDescriptionFont(SpriteText iText)
	{
		// Value-buy description, matching the cheapest-buy description except that the European
		// override is 0.085 instead of 0.09.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		float charSize = 0.12f;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();
		}
		

		if (language == Language.German || language == Language.Dutch || language == Language.Danish || language == Language.Italian || language == Language.Spanish || language == Language.Norwegian || language == Language.Russian || language == Language.Swedish || language == Language.French || language == Language.Turkish)
		{
			charSize = 0.085f;	
		}

		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
			iText.SetCharacterSize(charSize);
		}
	}

	// ********** Funding Panel End ********** //
	
	
	// ********** Level up Panel ********** //
	
	public void SetLevelUpPanelRankFont(SpriteText iText)
	{
		// Level-up rank label, with Calibri for Latin languages.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetCalibriFont();
			material = GetCalibriMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetLevelUpPanelCongratulationFont(SpriteText iText)
	{
		// Level-up congratulation, with the blue outline Myriad for Latin languages.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadBlueOutlineFont();
			material = GetMyriadBlueOutlineMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetLevelUpPanelBonusLabelFont(SpriteText iText)
	{
		// Level-up bonus label, with Myriad for Latin languages.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	// ********** Level up Panel End ********** //
	
	
	// ********** Promo Panel ********** //
	
	public void SetPromoPanelTitleFont(SpriteText iText)
	{
		// Promo panel title, with Myriad for Latin languages and the font only.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	public void SetPromoPanelDescriptionFont(SpriteText iText)
	{
		// Promo description. The size is 0.11, dropped to 0.1 for six European languages and to
		// 0.09 for Japanese. Line spacing is 0.9 for Latin text, 1 for Korean, and 1.2 for Chinese
		// and Japanese. For example, Japanese ends up with Heitic, 0.09 and 1.2.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		float charSize = 0.11f;
		float spacing = 0.9f;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
			// Korean gets unit line spacing, while the Heitic branch below uses 1.2. The two Asian
			// font groups differ in this one setting.
			spacing = 1f;
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
			spacing = 1.2f;
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();
		}
		
		if (language == Language.German || language == Language.French || language == Language.Russian || language == Language.Spanish || language == Language.Turkish || language == Language.Swedish)
		{
			charSize = 0.1f;
		}
		else if (language == Language.Japanese)
		{
			charSize = 0.09f;	
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
			iText.SetCharacterSize(charSize);
			iText.SetLineSpacing(spacing);
		}
	}
	
	public void SetPromoPanelActQuickTextFont(SpriteText iText)
	{
		// Promo "act quick" text. The size is 0.085, cut to 0.06 for Japanese and six European
		// languages. Korean and both Chinese variants keep 0.085 even though Japanese shares their
		// Heitic font.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		float charSize = 0.085f;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();
		}
		
		if (language == Language.Japanese || language == Language.German || language == Language.French || language == Language.Russian || language == Language.Spanish || language == Language.Turkish || language == Language.Swedish)
		{
			charSize = 0.06f;
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
			iText.SetCharacterSize(charSize);
		}
	}
	
	public void SetPromoPanelTimerFont(SpriteText iText)
	{
		// Promo timer, with Myriad for Latin languages and no size change.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetMyriadFont();
			material = GetMyriadMaterial();
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
		}
	}
	
	// ********** Promo Panel End ********** //
	
	
	// ********** Tutorial Game ********** //
	
	public void SetNinjaKillFont(SpriteText iText)
	{
		// Tutorial ninja kill text. The default size is 0.2 and applies to the FruitNinja font and
		// to the Korean and Heitic fonts. Russian and Turkish are routed to Calibri at 0.07 by the
		// nested check.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		float charSize = 0.2f;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			// This nested check sits inside the Latin branch, so Korean, Chinese and Japanese
			// never reach it. Russian or Turkish swaps both the font and the size.
			if (language == Language.Russian || language == Language.Turkish)
			{
				textAsset = GetCalibriFont();
				material = GetCalibriMaterial();
				charSize = 0.07f;
			}
			else
			{
			textAsset = GetNinjaFont();
			material = GetNinjaMaterial();
			}
		}
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
			iText.SetCharacterSize(charSize);
		}
	}
	
		
	// ********** Custom Boss Banner Start ********** //

	public void SetCustomBossBannerFont(SpriteText iText)
	{
		// Custom boss banner, with Calibri for Latin languages at 0.07.
		Language language = GameModel.language;
		TextAsset textAsset = null;
		Material material = null;
		float charSize = 0.07f;
		
		if (language == Language.Korean)
		{
			textAsset = GetKoreanFont();
			material = GetKoreanMaterial();
		}
		else if (language == Language.ChineseTrad || language == Language.ChineseSimp || language == Language.Japanese)
		{
			textAsset = GetHeiticFont();
			material = GetHeiticMaterial();
		}
		else
		{
			textAsset = GetCalibriFont();
			material = GetCalibriMaterial();
		}

		// Two separate checks each drop the size to 0.05. A language matches at most one of them,
		// so German and Russian both end up with Calibri at 0.05.
		if (language == Language.German) { charSize = 0.05f; }
		if (language == Language.Russian) { charSize = 0.05f; }
		
		if (textAsset != null && material != null && iText != null)
		{
			iText.SetFont(textAsset, material);
			iText.SetCharacterSize(charSize);
		}
	}


}
