public enum WeaponCategory
{
	Office,
}
