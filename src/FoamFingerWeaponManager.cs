/*
 * When a touch ends and a slash weapon exists, the base handling runs first and then the foam
 * finger rerolls its colour and sprite.
 */
using UnityEngine;

public class FoamFingerWeaponManager : SlashWeaponManager {

	#region PUBLIC METHODS

	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType){
		base.WeaponManagerAction(iTouchedGO,iBeganPos,iEndedPos,iTouchType);
		if (iTouchType == TouchType.OnEnded && slashWeaponScript != null){
			(slashWeaponScript as FoamFingerWeaponScript).changeColour();
		}
	}

	#endregion
}
