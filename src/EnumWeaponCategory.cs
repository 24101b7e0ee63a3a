using UnityEngine;

/// <summary>
/// Names the weapon category of a category button, with the icon shown while a weapon of it can be
/// assembled.
/// </summary>
public class EnumWeaponCategory : MonoBehaviour {
	
	public WeaponCategory weaponCategory;
	public tk2dSprite AssembleIcon;
}
