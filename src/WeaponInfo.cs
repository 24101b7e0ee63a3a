/*
 * Holds one weapon's fixed catalogue data and moves its weaponLevel through states:
 * StartAssembling sets Assembling, FinishAssembling turns Locked or Assembling into ToBeCollected,
 * CollectWeapon unlocks it to None unless it is already Maxed, and UpgradeWeapon sets Maxed.
 * UnlockWeapon and UpgradeWeapon also report to GameModel's player info and notify the optional
 * level delegate. The display name is chosen by the current game language, and the weapon's parts
 * sit in a fixed three-slot array.
 */
using UnityEngine;

/// <summary>
/// every weapon has a weapon info that contains its category, weapon ID, actual object in the world and all data related to a weapon.
/// </summary>
public class WeaponInfo {
	
#region delegate
	/// <summary>
	/// Fired with the new level only by UnlockWeapon and UpgradeWeapon, after a null check;
	/// StartAssembling, FinishAssembling and REMOVE_LATER_SetLevel change the level without calling
	/// it.
	/// </summary>
	public 	delegate void UpdatedWeaponLevelDelegate(WeaponLevel iWeaponLevel);	
	public  UpdatedWeaponLevelDelegate updatedWeaponLevelDelegate;
#endregion
	
#region public variables
	public WeaponInfo(WeaponID iWeaponID, WeaponCategory iWeaponCategory, float iCostCoin, bool iIsRatedR, float iCostUpgrade, 
		WeaponLevel iWeaponLevel, WeaponUniqueness iWeaponUniqueness, float iAssembleTime, string[] iDisplayName, System.DateTime iAssembleStartTime, bool iIsNewWeapon)
	{
		weaponID 		= iWeaponID;
		weaponCategory 	= iWeaponCategory;
		costCoin 		= iCostCoin;
		isRatedR		= iIsRatedR;
		weaponLevel 	= iWeaponLevel;
		weaponUniqueness= iWeaponUniqueness;
		assembleTime	= iAssembleTime;
		costUpgrade		= iCostUpgrade;
		displayName		= iDisplayName;
		assembleStartTime = iAssembleStartTime;
		isWeaponNew		= iIsNewWeapon;
	}
	
	public WeaponID 	weaponID				{ get; private set; }
	public WeaponCategory weaponCategory		{ get; private set; }
	public float 		costCoin				{ get; private set; }
	public bool			isRatedR				{ get; private set; }
	
	public float		costUpgrade				{ get; private set; }
	public WeaponLevel 	weaponLevel				{ get; private set; }
	public bool 		isWeaponNew				{ get; private set; }
	
	public WeaponUniqueness weaponUniqueness	{ get; private set; }
    public bool         requiresParts			{ get; private set; }

	public float		assembleTime 			{ get; private set; }
	public System.DateTime	assembleStartTime	{ get; set; }
#endregion

#region private variables
	/// <summary>
	/// The constructor replaces this array with iDisplayName, so that array must have a slot for
	/// every value GameModel.language can take.
	/// </summary>
	private string[] displayName = new string[GHConst.LANGUAGE_COUNT];
	private WeaponPartID[] weaponParts = new WeaponPartID[3];
	                                                  
#endregion
	
#region Management
	public void REMOVE_LATER_SetLevel(WeaponLevel iWeaponLevel)
	{
		weaponLevel = iWeaponLevel;
	}

	// unlocks an initially bought weapon
	public void UnlockWeapon()
	{
		GHTool.Log("Unlocking weapon:" + weaponID);
		// A Maxed weapon keeps its level and fires no delegate, but the unlock count and coin rate
		// below are still updated on every call.
		if(weaponLevel != WeaponLevel.Maxed)
		{
			weaponLevel = WeaponLevel.None;
			if(updatedWeaponLevelDelegate != null)
			{
				updatedWeaponLevelDelegate(weaponLevel);
			}
		}
		GameModel.instance.playerInfo.IncrementWeaponUnlock(weaponID);
		GameModel.instance.UpdateCoinsRate();
	}

	// Upgrades the weapon level so that player can claim it
	public void FinishAssembling()
	{
		// Any other state, such as Maxed or None, is left unchanged.
		if(weaponLevel == WeaponLevel.Locked || weaponLevel == WeaponLevel.Assembling)
		{
			weaponLevel = WeaponLevel.ToBeCollected;
		}
	}
	public void CollectWeapon()
	{	
		UnlockWeapon();
	}

	// Starts the weapon assembling process
	public void StartAssembling()
	{
		weaponLevel = WeaponLevel.Assembling;
	}
			
	public void UpgradeWeapon()
	{
		if(weaponLevel != WeaponLevel.Maxed)
		{
			// Only an upgrade from a non-Maxed level records the cost; calling again on a Maxed
			// weapon still logs and fires the delegate.
			GameModel.instance.playerInfo.IncrementWeaponUpgrade(weaponID, costUpgrade);
		}
		
		GHTool.Log("Upgrading weapon:" + weaponID);
		weaponLevel = WeaponLevel.Maxed;
		if(updatedWeaponLevelDelegate != null)
		{
			updatedWeaponLevelDelegate(weaponLevel);
		}
	}
#endregion
	
#region Getters for strings
	public WeaponPartID[] GetWeaponPartsID()
	{
		// Returns the internal array itself, as GetWeaponParts does, so a caller writing into it
		// changes this weapon's parts.
		return weaponParts;
	}
	public string GetWeaponName()
	{
		// The language enum value is used directly as the index into displayName.
		return displayName[(int)GameModel.language];
	}
		
	public string GetWeaponHowToGet()
	{
		GHTool.Log ("return weapon how to get");
		return "weapon how to get";
	}
#endregion
	
	public void SetWeaponParts(WeaponPartID iWeaponPart0, WeaponPartID iWeaponPart1, WeaponPartID iWeaponPart2)
	{
		weaponParts[0] = iWeaponPart0;
		weaponParts[1] = iWeaponPart1;
		weaponParts[2] = iWeaponPart2;

		// WeaponPartID.None marks an empty slot. requiresParts is only ever set to true here,
		// never back to false.
		if(	iWeaponPart0 != WeaponPartID.None ||
			iWeaponPart1 != WeaponPartID.None ||
			iWeaponPart2 != WeaponPartID.None)
		{
			requiresParts = true;
		}
	}
	
	public WeaponPartID[] GetWeaponParts()
	{
		return weaponParts;
	}
	
	public void ClearNewWeaponStatus()
	{
		isWeaponNew = false;
	}
}
