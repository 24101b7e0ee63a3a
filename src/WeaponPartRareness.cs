/// <summary>
/// Three rareness levels: Common is zero, Rare one and Legendary two.
/// </summary>
public enum WeaponPartRareness
{
	Common,
	Rare,
	Legendary,
}
