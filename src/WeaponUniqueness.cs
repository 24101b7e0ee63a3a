/// <summary>
/// Two values, with None at zero, so fields of this type default to None.
/// </summary>
public enum WeaponUniqueness
{
	None,
	Unique,
}
