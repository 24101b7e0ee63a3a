/*
 * A banana on the ground that makes the boss slip. It flips itself horizontally at random. When it
 * touches a boss body part while not being dragged, it launches the boss up and spins it unless a
 * slip is already in progress, then plays its effect and sound and destroys itself.
 */
using UnityEngine;

public class BananaGroundScript : WeaponScript 
{
	protected Transform		newBossTran;
	public float			bossForceUp = 100.0f;	// if they directly hit
	public float			bossTorqueZ = 100.0f;

	protected override void Start()
	{
		base.Start();
		newBossTran = PlayScene.instance.GetBossBodyTransform();
        if (Random.value > 0.5f)
        {
            Vector3 scale = gameObject.transform.localScale;
            scale.x = -scale.x;
            gameObject.transform.localScale = scale;
        }

	}

    public override void WeaponAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		base.WeaponAction(iTouchedGO, iBeganPos, iEndedPos, iTouchType);
	}
	
	protected override void OnCollisionEnter(Collision collision)
	{
		base.OnCollisionEnter(collision);
		if( collision.gameObject.tag == GHConst.TAG_BODY_PART && !gameObject.GetComponent<DraggableObject>().isBeingDragged )
		{
			// can slip again
			if (BananaWeaponManager.bossSlipping)
			{
				// already incurring pain
			}
			else
			{
                // The static flag blocks further slips until BananaWeaponManager.CanSlip clears
                // it.
                BananaWeaponManager.bossSlipping = true;
				// Force and torque scale with the boss's downward speed, clamped to at least 1.
				// Falling at 3 gives force 300 and torque 600, while rising or slower falls give
				// 100 and 200; the torque sign follows the current spin.
				float matchingVel = -newBossTran.rigidbody.velocity.y;
				if( matchingVel < 1.0f )
				{
					matchingVel = 1.0f;
				}
				float launchForce = bossForceUp * matchingVel;
				float launchTorqueZ = bossTorqueZ * (2.0f * matchingVel);
				if( newBossTran.rigidbody.angularVelocity.z < 0 )
				{
					launchTorqueZ = -launchTorqueZ;
				}
				
				SendBossDamage(collision);
				newBossTran.rigidbody.AddForce(0,launchForce,0);
				newBossTran.rigidbody.AddTorque(0,0,launchTorqueZ);
			}
            
            GameObject thePS = null;
            thePS = explosionPSOnBossPrefab[this.weaponLevelInInt];

            Vector3 pos = theTransform.position;
            pos.z = -0.7f;
			if( thePS != null )
			{
                PlayScene.instance.InstantiateManagedGO(thePS, pos, Quaternion.identity);
			}
			
			GHTool.PlaySound( this.collideBossSounds, newBossTran.position );
			DestroyWeapon();
		}
	}
}
