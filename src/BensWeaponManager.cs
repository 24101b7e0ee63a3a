/*
 * Passes initialisation and touch actions unchanged to the WeaponManager base.
 */
using UnityEngine;

public class BensWeaponManager : WeaponManager {
	
	public override void InitWeaponManager(WeaponID iWeaponID) {
		base.InitWeaponManager(iWeaponID);
	}
	
	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos,
											 Vector3 iEndedPos, TouchType iTouchType) {
		base.WeaponManagerAction(iTouchedGO, iBeganPos, iEndedPos, iTouchType);
	}
	
}
