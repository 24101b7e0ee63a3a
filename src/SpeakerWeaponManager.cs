/*
 * Instead of throwing, places the speaker upright at height 2 at its current x, with depth from
 * its front-of-boss flag, parents it to the current stage, and on the Spaceship stage gives it a
 * downward velocity of 4; the launch vector and force go unused.
 */
using UnityEngine;

public class SpeakerWeaponManager : WeaponManager 
{
	protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim)
	{
		iWeaponScript.gameObject.transform.rotation = Quaternion.identity; 
		
		Vector3 finPos = Vector3.up*2f;
		finPos.x = iWeaponScript.transform.position.x;
		finPos.z = (iWeaponScript.weaponInFrontOfBoss) ? -0.54f : -0.48f;
		iWeaponScript.gameObject.transform.position = finPos;
		iWeaponScript.transform.parent = PlayScene.instance.GetCurrentStage().transform;
		if(PlayScene.instance.GetCurrentStageID()==StageID.Spaceship && iWeaponScript.gameObject.rigidbody!=null)
		{
			iWeaponScript.gameObject.rigidbody.velocity = new Vector3(0, -4f, 0);
		}
	}
}
