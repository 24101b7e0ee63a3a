/*
 * Keeps one Blunderbuss weapon at a time: a touch creates it with zero launch force only when none
 * is held. Subscribing in InitWeaponManager and unsubscribing in OnDestroy means every level
 * change destroys the current Blunderbuss.
 */
using UnityEngine;

public class BlunderBussWeaponManagerScript : WeaponManager 
{
	public WeaponScript Blunderbuss;
	
  	protected override void Start() 
	{
		base.Start();
	}
	
	public override void InitWeaponManager(WeaponID iWeaponID) 
	{
		base.InitWeaponManager(iWeaponID);
	
		WeaponInfo weaponInfo = GameModel.instance.GetWeaponInfo(iWeaponID);
		if (weaponInfo != null) {
			weaponInfo.updatedWeaponLevelDelegate += this.UpdatedWeaponLevelHandlerBlunderbuss;
		}
	}
	
	protected void UpdatedWeaponLevelHandlerBlunderbuss(WeaponLevel iWeaponLevel) 
	{

		if (Blunderbuss != null) 
		{
			Blunderbuss.DestroyWeapon();
		}
	
	}
	
	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, 
											 TouchType iTouchType) {
		// Unity's null check also treats a destroyed object as null, so a new one can be created
		// once the old one is gone.
		if ( Blunderbuss == null)
		{
			Blunderbuss = CreateWeapon(iTouchedGO, iBeganPos, iEndedPos, 0, iTouchType);	
		}
	
		
	}
	
	protected override void OnDestroy() {
		base.OnDestroy();
		
		WeaponInfo weaponInfo = GameModel.instance.GetWeaponInfo(this.weaponID);
		if (weaponInfo != null) {
			weaponInfo.updatedWeaponLevelDelegate -= this.UpdatedWeaponLevelHandlerBlunderbuss;
		}
	}
}
