/// <summary>
/// The HUD's three tabs: weapons, bosses and the store.
/// </summary>
public enum HUDTab
{
	Weapon,
	Boss,
	Store,
}
