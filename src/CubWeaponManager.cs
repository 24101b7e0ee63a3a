/*
 * Passes initialisation and each touch action straight to the base WeaponManager, adding no
 * behaviour of its own.
 */
using UnityEngine;

public class CubWeaponManager : WeaponManager{
	

		
	
	public override void InitWeaponManager (WeaponID iWeaponID)
	{
		base.InitWeaponManager (iWeaponID);
	}
	
	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		base.WeaponManagerAction(iTouchedGO, iBeganPos, iEndedPos, iTouchType);

	}
}
