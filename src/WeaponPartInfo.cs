using UnityEngine;

//Tells us about broad information that could be collected for a WeaponPartID
public class WeaponPartInfo
{
	/// <summary>
	/// One name per language, indexed by GameModel.language.
	/// </summary>
	private string[] displayName = new string[GHConst.LANGUAGE_COUNT];
	
	public WeaponPartInfo(WeaponPartID iWeaponPartID, float iCostDiamond, int iCount, bool iHasFound, bool iIsRare, bool iIsPirateOnly, string[] iDisplayName)
	{
		this.weaponPartID = iWeaponPartID;
		this.costDiamond = iCostDiamond;
		this.count = iCount;
		this.hasFound = iHasFound;
		// Sale value in coins. Example: a cost of 3 diamonds at 10 coins per diamond gives a
		// sellPrice of 30. It is fixed here, so later server changes do not update it.
		this.sellPrice = iCostDiamond * GameModel.instance.serverVars.numCoinsPerDiamondSell;
		this.isRare = iIsRare; 
		this.isPirateOnly = iIsPirateOnly; 
		this.SetRareness();
		this.displayName = iDisplayName;
	}
	
	public WeaponPartID weaponPartID { get; private set; }
	public float costDiamond { get; private set; }
	public float sellPrice { get; private set; }
	public int count { get; private set; }
	public bool hasFound { get; private set; }
	public WeaponPartRareness rareness { get; private set; }
	public bool isRare { get; private set; }
	public bool isPirateOnly { get; private set; }
	public bool canDropByBoss { get; private set; }
	
	/// <summary>
	/// The checks run in order, so pirate-only overrides rare: pirate-only is always Legendary,
	/// even when it is also rare.
	/// </summary>
	private void SetRareness()
	{
		this.rareness = WeaponPartRareness.Common;
		
		if(this.isRare) 
		{
			this.rareness = WeaponPartRareness.Rare;
		}
		
		if(this.isPirateOnly)
		{
			this.rareness = WeaponPartRareness.Legendary;
		}
		
		if(!this.isPirateOnly)
		{
			this.canDropByBoss = true; //Bosses won't be dropping pirateOnly weaponparts, leaving it to Treasure Chests
		}
		else
		{
			this.canDropByBoss = false;
		}
	}
	
	//Called by WeaponPartItemScript when the player finally accepts the Weapon Part
	public void IncrementCount()
	{
		this.count++;
		
		//Also increment the total weapon parts collected counter
		GameModel.instance.playerInfo.IncrementTotalWeaponPartCollected();
		
		if(this.updatedWeaponPartCountDelegate != null)
		{
			this.updatedWeaponPartCountDelegate(this.weaponPartID);
		}
		
		// Saving happens only when a part is collected; decrements are not saved here.
		GameModel.instance.SaveGame();
	}
	
	//Called by WeaponPartItemScript when the player makes a purchase with the WeaponPart
	public void DecrementCount()
	{
		// There is no lower bound, so the count can go below zero.
		this.count--;
		
		if(this.updatedWeaponPartCountDelegate != null)
		{
			this.updatedWeaponPartCountDelegate(this.weaponPartID);
		}
	}
	
	//Called by a WeaponPartStageObjectScript when the player has found/touched a WeaponPart
	public void MakeWeaponPartFound()
	{
		this.hasFound = true;
	}
	
	public string GetWeaponPartName()
	{
		// Throws if the language index is outside the array that was passed in.
		return this.displayName[(int)GameModel.language];
	}
	
	public UpdatedWeaponPartCountDelegate updatedWeaponPartCountDelegate;
	public delegate void UpdatedWeaponPartCountDelegate(WeaponPartID iWeaponPartID);
}
