/// <summary>
/// Five screen-shape values: three iPhone kinds, then iPad and Narrow.
/// </summary>
public enum ScreenRatio
{
	iPhone,
	iPhone35,
	iPhoneWide,
	iPad,
	Narrow,
}
