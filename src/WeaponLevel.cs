/// <summary>
/// Stored as int in SaveFile.weaponLevel. None is a bought weapon at its base level; Locked is -3.
/// </summary>
public enum WeaponLevel
{
	Locked = -3,
	Assembling = -2,
	ToBeCollected = -1,
	None = 0,
	Maxed = 1,
}
