/*
 * Turns one touch gesture into a dragged slash effect followed by a thrown shuriken. On press, a
 * single slash object is created once and reused on later presses, and a looping sound starts with
 * a gap that depends on the weapon level. On drag, the slash object eases toward the finger. On
 * release, the slash object is parked off screen and the sound stops. Unless the release lands on
 * an object tagged as a body part, SpawnShuriken then launches a new projectile. iLastPos carries
 * the latest touch point between calls, so OnBegan must run before OnMoved or OnEnded for the
 * throw direction to be meaningful.
 */
using UnityEngine;

//==============================================
//==============================================
//==============================================

public class ShurikenWeaponManagerScript : ClawWeaponManager {

//==============================================
//==============================================

public GameObject prefabToSpawn;
/// <summary>
/// Updated on press and on every move but not on release, so on release it holds the previous touch
/// point.
/// </summary>
private Vector3 iLastPos;

//==============================================
//==============================================

public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
{
	if(iTouchType == TouchType.OnBegan)
	{
		iLastPos = iEndedPos;
		
		if( slashWeaponScript == null)
		{
			slashWeaponScript = CreateWeapon(iTouchedGO, iBeganPos, iEndedPos, launchForce, iTouchType) as ShurikenSlashWeaponScript;
		}
		else if(slashWeaponScript != null)
		{
			GHTool.PlaySound(slashWeaponScript.creationSounds, iEndedPos);
			slashWeaponScript.gameObject.transform.position = iEndedPos;
		}
		
		AudioRepeatScript tAudioRepeatScript = this.gameObject.GetComponent<AudioRepeatScript>();
		// audioGapByLevel is indexed by the integer weapon level, so it needs an entry for every
		// level GetWeaponLevel can return.
		tAudioRepeatScript.repeateGap = (float) audioGapByLevel[(int)GetWeaponLevel()];
		tAudioRepeatScript.StartLoop();
	
	}
	else if(iTouchType == TouchType.OnMoved)
	{
		iLastPos = iEndedPos;
		
		Vector3 dragPos = iEndedPos;
		dragPos.x += slashWeaponScript.dragOffset.x; dragPos.y += slashWeaponScript.dragOffset.y;
		// The depth depends only on weaponInFrontOfBoss, which places the slash in front of or
		// behind the boss layer.
		dragPos.z = slashWeaponScript.weaponInFrontOfBoss == true? -0.54f: -0.48f;
		// Moves halfway to the target on each event: from x 0 toward x 4 it goes to 2, then 3.
		slashWeaponScript.gameObject.transform.position = Vector3.Lerp(slashWeaponScript.gameObject.transform.position, dragPos, 0.5f);
	}
	else if(iTouchType == TouchType.OnEnded)
	{
		if( slashWeaponScript != null)
		{
			// Parked instead of destroyed, so the next press reuses it.
			slashWeaponScript.gameObject.transform.position = GHConst.POS_OFF_SCREEN;
		}
		
		AudioRepeatScript tAudioRepeatScript = this.gameObject.GetComponent<AudioRepeatScript>();			
		tAudioRepeatScript.StopLoop();
				
		if(iTouchedGO == null || iTouchedGO.tag == null || iTouchedGO.tag != GHConst.TAG_BODY_PART)
		{
			// Passing iLastPos makes the throw run from the last moved point to the release point:
			// last (2,1,0) and release (5,5,0) give direction (3,4,0). If there was no move during
			// this touch, iLastPos holds the press point.
			SpawnShuriken(iTouchedGO, iLastPos, iEndedPos, launchForce, iTouchType);
		}
	}// if(iTouchType == TouchType.OnBegan)
}

//==============================================
//==============================================
protected WeaponScript SpawnShuriken(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
{
	WeaponScript tWeaponScript = null;
	
	int tWeaponLevel = GetWeaponLevel();
	
	if(prefabToSpawn != null)
	{
		bool canCreate = false;
		// A negative maximum means unlimited, and clearing maxCountPreventsCreation allows
		// creation even at the cap.
		if(currentWeaponCount < maximumCount[tWeaponLevel] || maximumCount[tWeaponLevel] < 0 ||  !maxCountPreventsCreation)
		{
			canCreate = true;
		}
	
		// At or over a positive cap with creation still allowed, an existing weapon is queued for
		// removal to make room.
		if(canCreate == true && maximumCount[tWeaponLevel] > 0 && currentWeaponCount >= maximumCount[tWeaponLevel] && !maxCountPreventsCreation)
		{
			if(weaponPrefab.GetComponent<WeaponScript>() != null)
			{
				WeaponManagerHandler.RemoveWeaponGO( weaponID, prefabToSpawn.GetComponent<WeaponScript>().destroyTime );
			}
		}
	
		if(canCreate == true)
		{
			GameObject tWeaponGO = null;
			if(registerWeapon == true)
			{
				tWeaponGO = WeaponManagerHandler.InstantiateWeapon(prefabToSpawn);
			}
			else
			{
				tWeaponGO = Object.Instantiate(prefabToSpawn) as GameObject;
			}
		
			if(tWeaponGO != null)
			{
			
				tWeaponScript = tWeaponGO.GetComponent<WeaponScript>();
				tWeaponScript.destroyWeaponDelegate += DestroyWeaponHandler;
			
				currentWeaponCount ++;
		
				Vector3 tVec = iEndedPos;
				tWeaponScript.InitWeaponScript(iTouchedGO, tVec, (WeaponLevel)tWeaponLevel);
			
				// launch the weapon
				LaunchWeapon(tWeaponScript, iEndedPos -iBeganPos, iLaunchForce, true);	// use directional force
			}
		}//	if(canCreate == true)
	}

	// Null when there is no prefab, creation is blocked, or instantiation returned nothing.
	return tWeaponScript;	
}

//==============================================
//==============================================	
}
