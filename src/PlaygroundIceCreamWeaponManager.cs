/*
 * Changes the banana manager's weapon-destroyed handler so it only unsubscribes from that weapon
 * and lowers the live count.
 */
using UnityEngine;

public class PlaygroundIceCreamWeaponManager : BananaWeaponManager 
{
	protected override void DestroyWeaponHandler(WeaponScript iWeaponScript) 
    {
		iWeaponScript.destroyWeaponDelegate -= DestroyWeaponHandler;
        --currentWeaponCount;
	}
}
