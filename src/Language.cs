/// <summary>
/// The languages that Localization's text tables are keyed by.
/// </summary>
public enum Language
{
	USEnglish,
	ChineseSimp,
	ChineseTrad,
	Japanese,
	Korean,
	French,
	German,
	Italian,
	Spanish,
	Russian,
	Turkish,
	Dutch,
	Danish,
	Norwegian,
	Swedish,
}
