/// <summary>
/// Keys for the fixed texts that Localization returns without a language lookup.
/// </summary>
public enum LocalizedStringID
{
	CantLoad,
	NeedInternetToLoadArea,
}
