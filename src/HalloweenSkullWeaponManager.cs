/*
 * Both overrides only call the base methods, so this manager acts exactly like WeaponManager.
 */
using Velbevan.Behavior;
using UnityEngine;
using Velbevan.Reflection;

public class HalloweenSkullWeaponManager : WeaponManager
{
	public override void InitWeaponManager(WeaponID iWeaponID)
	{
		base.InitWeaponManager(iWeaponID);
	}
	
	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		base.WeaponManagerAction(iTouchedGO, iBeganPos, iEndedPos, iTouchType);
	}
}
