/// <summary>
/// Seven weapon parts numbered from one, with None as the zero default.
/// </summary>
public enum WeaponPartID
{
	None,
	BlunderbussHammer,
	Bombshell,
	Buzzsaw,
	ChaosAlloy,
	JoeBadge,
	TheFinger,
	Truck,
}
