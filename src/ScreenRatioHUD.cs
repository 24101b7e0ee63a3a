/// <summary>
/// Three HUD screen values, iPhone, iPhoneRetina and iPad, numbered zero to two.
/// </summary>
public enum ScreenRatioHUD
{
	iPhone,
	iPhoneRetina,
	iPad,
}
