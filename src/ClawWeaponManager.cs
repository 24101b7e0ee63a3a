/*
 * Turns touch phases into a reusable claw slash: one weapon object is created on the first touch,
 * moved to each later touch, slashed on drag and parked off screen on release, with a looping
 * sound running during the touch.
 */
using UnityEngine;

public class ClawWeaponManager : SlashWeaponManager {
	
	public float[] audioGapByLevel;
	
	static GameObject weaponClaw=null;
	
	
	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		if(iTouchType==TouchType.OnBegan)
		{
			if(slashWeaponScript==null)
			{
				slashWeaponScript = CreateWeapon(iTouchedGO, iBeganPos, iEndedPos, launchForce, iTouchType) as SlashWeaponScript;
			}else if(slashWeaponScript!=null)
			{
				GHTool.PlaySound(slashWeaponScript.creationSounds,iEndedPos);
				slashWeaponScript.gameObject.transform.position=iEndedPos;
			}
			
			
			///start the audio
			AudioRepeatScript newAudioScript = gameObject.GetComponent<AudioRepeatScript>();
			// audioGapByLevel is indexed directly, so it needs an entry for every weapon level.
			newAudioScript.repeateGap = audioGapByLevel[GetWeaponLevel()];
			newAudioScript.StartLoop();
		}
		else if(iTouchType==TouchType.OnMoved)
		{
			if(slashWeaponScript!=null)
			{
				slashWeaponScript.DoSlash(iTouchedGO, iBeganPos, iEndedPos);
			}
		}else if(iTouchType==TouchType.OnEnded)
		{
			if(slashWeaponScript!=null)
			{
				// Parked rather than destroyed, so the next touch can reuse it.
				slashWeaponScript.gameObject.transform.position =GHConst.POS_OFF_SCREEN;
			}			
			
			//stop the audio
			AudioRepeatScript newAudioScript = gameObject.GetComponent<AudioRepeatScript>();
			newAudioScript.StopLoop();
		}		
		
	}
}
