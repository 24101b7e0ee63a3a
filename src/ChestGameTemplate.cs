/*
 * Stores one chest game layout through read-only properties: its index and arrays of heart, coin
 * and diamond amounts and weapon part rarities, as passed in.
 */
using UnityEngine;

public class ChestGameTemplate {
	
	public ChestGameTemplate(int iIndex, int[] iHeartChests, int[] iCoinChests, int[] iDiamondChests, WeaponPartRareness[] iWeaponPartChests)
	{
		templateIndex = iIndex;
		heartChests = iHeartChests;
		coinChests = iCoinChests;
		diamondChests = iDiamondChests;
		weaponPartChests = iWeaponPartChests;
	}
	
	public int templateIndex {get; private set;}
	
	public int[] heartChests {get; private set;}
	public int[] coinChests {get; private set;}
	public int[] diamondChests {get; private set;}
	public WeaponPartRareness[] weaponPartChests {get; private set;}
}
