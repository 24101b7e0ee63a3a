/// <summary>
/// HUD has five category buttons and scroll lists in this order; each name also forms the sprite names
/// "hudMenuCategoryWeapon" + name + "Selected" / "Unselected".
/// </summary>
public enum WeaponCategory
{
	Office,
	Gun,
	Melee,
	Slash,
	Grenade,
}
