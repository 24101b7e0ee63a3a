/*
 * Implements a launch step that does nothing: each action creates the weapon with zero force and
 * parks it at GHConst.POS_OFF_SCREEN.
 */
using UnityEngine;

public class MultiRocketWeaponManager : WeaponManager
{
	protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim)
	{
		// nothin
	}

    public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
    {
        WeaponScript theWeapon =  CreateWeapon(iTouchedGO, iBeganPos, iEndedPos, 0, iTouchType);
        if(theWeapon != null)
        {
            theWeapon.gameObject.transform.position = GHConst.POS_OFF_SCREEN;
        }
    }
}
