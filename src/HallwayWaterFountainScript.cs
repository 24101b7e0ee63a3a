/*
 * Fountain that, when clicked, fires its water gun at the object named head from the fountain's
 * position with the gun manager's launch force; with no head it logs and does nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HallwayWaterFountainScript : StageObjectScript
{
	public AudioClip soundWater;
	public GameObject waterPS;
	
	public GameObject waterGunShot;
	public Transform muzzle;
	public GameObject waterGun;
	public GameObject waterGunInstantiated;	  
        
	protected WaterGunWeaponManager shooter;
    protected override void Start()
    {
		base.Start ();
		canClick = true;

		// Lines the gun up with the fountain in x and y, keeps its own depth, and makes shots
		// leave from muzzle.
		waterGun.transform.position = new Vector3(theTransform.position.x, theTransform.position.y, waterGun.transform.position.z);
		shooter = waterGun.GetComponent<WaterGunWeaponManager>();
		shooter.muzzleTransform = muzzle;
	}

  	protected override void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos)
    {
		NeedToFire ();
	}
	
	protected void NeedToFire()
	{
		GameObject bodyPart = GameObject.Find ("head");
		if(bodyPart == null)
		{
			print ("NO HEAD");
			return;
		}
		shooter.PublicCreateWeapon(null, bodyPart.transform.position, 
		                        theTransform.position, shooter.launchForce, TouchType.OnMoved);
	}

    /// <summary>
    /// After six seconds, turns off waterPS emission if waterPS is set.
    /// </summary>
    protected IEnumerator TurnWaterOff()
    {
        yield return new WaitForSeconds(6);

        if ( waterPS != null )
        {
            waterPS.transform.particleSystem.enableEmission = false; 
        }
    }
}
