/*
 * Returns user interface text: numbered strings come from per-language tables with a USEnglish
 * fallback, and a few more come from two small fixed tables keyed by enum. The numbered lookup
 * reads the static GameModel.language on every call, so a language change shows at the next call.
 * The enum lookups and the plural helpers ignore the language.
 */
using System.Collections.Generic;

/// <summary>
/// The game's user interface strings, looked up by number. Each language has its own table; a
/// string missing from the current language's table is taken from USEnglish.
/// </summary>
public static class Localization {
	
	public enum StringKey
	{
		YES,
		NO,
	}
	
	/// <summary>
	/// Keys are sparse and shared by every language. Only USEnglish has a table here, so every
	/// other language falls through to it. Some keys hold only punctuation that is joined around
	/// other text.
	/// </summary>
	private static Dictionary<Language, Dictionary<int, string>> strings = new Dictionary<Language, Dictionary<int, string>>()
	{
		{ Language.USEnglish, new Dictionary<int, string>()
			{
				{ 28, "Congratulations!" },
				{ 29, "You are now" },
				{ 30, "You are" },
				{ 31, "Pick a chest, matey!" },
				{ 32, "Ahoy, matey!" },
				{ 33, "Press " },
				{ 34, "Play" },
				{ 35, " to find me treasure!" },
				{ 36, "Free Continue" },
				{ 37, "Continue" },
				{ 38, "Too slow! The treasure be gone." },
				{ 39, "Arr, pick again!" },
				{ 40, "Well done!" },
				{ 41, "Pick another chest!" },
				{ 42, "Continue to keep pickin'?" },
				{ 43, "Ye took all me treasure!" },
				{ 44, "Ye found" },
				{ 45, "in the chest" },
				{ 46, "Connect to the internet to get a free token" },
				{ 47, "Next free token in" },
				{ 51, "No Internet" },
				{ 63, "Workshop Locked" },
				{ 64, "The workshop opens" },
				{ 65, "at level" },
				{ 66, "That weapon is already maxed!" },
				{ 67, "Sell" },
				{ 68, "?" },
				{ 69, "Chest Game Locked" },
				{ 70, "The chest game opens at level" },
				{ 71, "." },
				{ 72, "Chest Game Only" },
				{ 73, " has a part that is only found in the chest game." },
				{ 75, "Buy the missing parts of " },
				{ 76, "?" },
				{ 78, "Speed Up!" },
				{ 79, "Finish now for " },
				{ 80, "?" },
				{ 81, "Rare" },
				{ 82, "Legendary" },
				{ 83, "Common" },
				{ 84, "Start Building!" },
				{ 85, "Collect Now!" },
				{ 86, "ASSEMBLE!" },
				{ 87, "Collect More Parts" },
				{ 88, "Assembling" },
				{ 94, "Locked" },
				{ 95, "Requirements" },
				{ 96, "Level required" },
				{ 97, "Buy Now" },
				{ 98, "Build Now" },
				{ 100, "QUESTS" },
				{ 101, "Weapons" },
				{ 102, "Bosses" },
				{ 103, "Store" },
				{ 105, "Connect to the internet to use the bank." },
				{ 106, "Buy:" },
				{ 107, "Sell:" },
				{ 111, "SETTINGS" },
				{ 112, "Coin Multiplier" },
				{ 119, "!" },
				{ 120, "The " },
				{ 125, "Workshop" },
				{ 126, "Free" },
				{ 127, "Play" },
				{ 128, "Rate Us!" },
				{ 129, "Buy the missing parts for" },
				{ 130, "?" },
				{ 134, "Ye already picked a chest!" },
			}
		},
	};
	
	private static Dictionary<LocalizedStringID, string> localizedStrings = new Dictionary<LocalizedStringID, string>()
	{
		{ LocalizedStringID.CantLoad, "Can't Load" },
		{ LocalizedStringID.NeedInternetToLoadArea, "Connect to the internet to load this area." },
	};
	
	private static Dictionary<StringKey, string> keyStrings = new Dictionary<StringKey, string>()
	{
		{ StringKey.YES, "Yes" },
		{ StringKey.NO, "No" },
	};
	
	public static string GetLocalizedString(int iKey)
	{
		string result;
		Dictionary<int, string> table;
		// A missing table for the language and a missing key within that table both fall through
		// to USEnglish.
		if(strings.TryGetValue(GameModel.language, out table) && table.TryGetValue(iKey, out result))
		{
			return result;
		}
		// Indexing USEnglish directly assumes its table exists. A key absent there too gives an
		// empty string; key 48, for example, is held by no table.
		if(strings[Language.USEnglish].TryGetValue(iKey, out result))
		{
			return result;
		}
		return string.Empty;
	}
	
	public static string GetLocalizedString(LocalizedStringID iStringID)
	{
		// This is an indexer lookup, so an ID without an entry throws KeyNotFoundException instead
		// of returning empty text; the same holds for the StringKey overload.
		return localizedStrings[iStringID];
	}
	
	public static string GetLocalizedString(StringKey iKey)
	{
		return keyStrings[iKey];
	}
	
	public static string GetCoinString(int iCount)
	{
		// Only exactly 1 is singular; 0 and any other count take the plural. The diamond and heart
		// helpers follow the same rule.
		return iCount == 1 ? "coin" : "coins";
	}
	
	public static string GetDiamondString(int iCount)
	{
		return iCount == 1 ? "diamond" : "diamonds";
	}
	
	public static string GetHeartString(int iCount)
	{
		return iCount == 1 ? "heart" : "hearts";
	}
}
