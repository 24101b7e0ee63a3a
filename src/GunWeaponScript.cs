/*
 * Handles a bullet's hits. After base collision handling, a hit on a body part in rated-R mode can
 * put blood on the camera. While the boss lives it can also add bullet holes with probability
 * bulletChance. Non-head parts may lose a limb with the per-level chance. With destroyOnCollision
 * the bullet is then destroyed.
 */
using System;
using System.Linq;
using UnityEngine;
using Velbevan.Reflection;

public class GunWeaponScript : WeaponScript
{
	public bool destroyOnCollision;
	
	public bool bulletHoles = true;
	public float bulletChance = 0.3f;
	public bool bloodOnCamera = false;
	public float[] chanceToSeverLimbsOnHit = new float[2];
	
	
	protected Rigidbody thePhysics;
	
	protected override void Start()
	{
		base.Start();
		thePhysics = rigidbody;
	}
	
	protected override void OnCollisionEnter(Collision iCollision)
	{
		base.OnCollisionEnter(iCollision);
		if(bloodOnCamera && GameModel.IsRatedR() && iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
		{
			PlayScene.instance.mainCameraScript.AddScreenBlood();
		}
		
		if(GameModel.IsRatedR() && iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
		{
			BossScript ThisBoss = PlayScene.instance.GetCurrentBoss();
			if(GameModel.IsRatedR() && ThisBoss != null && !ThisBoss.IsBossDead())
			{
				if (bulletHoles && UnityEngine.Random.value < bulletChance)
				{
					ThisBoss.addBulletHole(iCollision.gameObject);
				}
			}
			
			// Matched by object name: any part whose name contains "head" is never severed.
			if(!iCollision.gameObject.name.Contains("head"))
            {
				if (UnityEngine.Random.value < chanceToSeverLimbsOnHit[weaponLevelInInt] && ThisBoss != null)
				{
	                if(iCollision.gameObject.name.Contains("body"))
	                {
	                    // The random value picks a limb by quarters: below 0.25 LeftHand, below
	                    // 0.5 RightFoot, below 0.75 RightHand, otherwise LeftFoot. Example: 0.6
	                    // gives RightHand.
	                    float random = UnityEngine.Random.value;
	                    BodyPartType randomBodyPart = BodyPartType.LeftFoot;
	                    if(random < 0.25f)
	                    {
	                        randomBodyPart = BodyPartType.LeftHand;   
	                    }
	                    else if(random < 0.5f)
	                    {
	                        randomBodyPart = BodyPartType.RightFoot;
	                    }
	                    else if(random < 0.75f)
	                    {
	                        randomBodyPart = BodyPartType.RightHand;
	                    }
	                     ThisBoss.SeverBossLimb(randomBodyPart);
	                }
	                else
	                {
	                	ThisBoss.SeverBossLimb(iCollision.gameObject);
	                }
				}
            }
		}
		
		if(destroyOnCollision)	
		{
			DestroyWeapon();
		}
	}
}
