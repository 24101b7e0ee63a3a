/*
 * Drives a dropped nuke: it falls 0.04 units per frame until its y goes below explodeYPos, then
 * records that impact point and parks itself off screen. From then on, each time cooldownTimer
 * runs out it damages the boss again. The first round adds the explosion effect and a white flash
 * at the impact point. Later rounds damage at random points that alternate between x -4..0 and x
 * 0..4. The object is destroyed once it has detonated and explodeTimer has reached explodeTime.
 */
using UnityEngine;
using System.Collections;

public class NuclearWeaponScript : RPGWeaponScript
{
	public float explodeYPos = -.75f;
	
	/// <summary>
	/// Counted from the first Update, not from detonation. If the fall takes 2 s, explosions go on
	/// for about 4 s more, which is some 8 rounds at 0.5 s apart.
	/// </summary>
	private float explodeTimer = 0.0f;
	protected float explodeTime = 6.0f;
	public GameObject explosionInitial;
	protected int dmgCount = 0;
	
	protected Vector3 animationPos;
	
	private bool madeBossBlack;
	
	//Nuclear explosion behaviour
	private bool detonated;
	protected bool firstEx = true;
	private Vector3 impactPOS;
	protected float timeBetweenExplosions = 0.5f;
	private float cooldownTimer;
	private bool flipExplosion;
	private Vector3 randExPos;
	
	protected override void Update()
	{
		base.Update();
		
		//decreases cooldownTimer between explosions
		if(cooldownTimer > 0f)
		{
			cooldownTimer -= Time.deltaTime;
		}
		
		//Step 1, fall till explodeYPos then detonate
		if(!detonated)
		{
			// This is the only detonation trigger, since collisions are ignored below.
			if(theTransform.position.y < explodeYPos)
			{
				detonated = true;
				impactPOS = theTransform.position;
				//take off screen
				theTransform.position = GHConst.POS_OFF_SCREEN;
			}
		}
		
		// destroy once the explosion time has passed after detonation
        if (explodeTimer >= explodeTime && detonated)
		{
			DestroyWeapon();
		}
		else
		{
			explodeTimer += Time.deltaTime;
		}
		
		//Step 2, run the function that does explosions
		if ( detonated && cooldownTimer <= 0 )
		{
			if(flipExplosion)
			{
				// Points alternate sides each round. Their y spans impactPOS.y - 1.6 to + 0.6; for
				// an impact at y -0.8 that is -2.4 to -0.2.
				randExPos = new Vector3(Random.Range(	-4f,	0f ),
										Random.Range(	impactPOS.y - 1.6f,	impactPOS.y + 0.6f),
										0					 );
				flipExplosion = false;
			}
			else
			{
				randExPos = new Vector3(Random.Range(	0f,							4f ),
										Random.Range(	impactPOS.y - 1.6f,		impactPOS.y + 0.6f),
										0					);
				flipExplosion = true;
			}
			
			//runs the first explosionwithdamage, then makes random ones
			if(firstEx)
			{
				// The first round shows the explosion prefab and flash; later rounds only call
				// DoDamage, so they add damage and force with no particle effect.
				DoExplosionWithDamage(explosionRadius, explosionForce,	explosionUpwardMult, impactPOS);
				StartCoroutine(createFlash(.5f));
				firstEx = false;
			}
			else
			{
				DoDamage(explosionRadius, explosionForce, explosionUpwardMult, randExPos);
			}
			
			cooldownTimer = timeBetweenExplosions;
		}
		//rocket still flying down
		else
		{
			theTransform.position += new Vector3(0, -0.04f, 0);
		}

	}
	
	/// <summary>
	/// Empty so that hitting anything neither detonates nor stops the nuke.
	/// </summary>
	protected override void OnCollisionEnter( Collision iCollision )
	{
	}
	
	//takes the input and set the values for the individual damange types
	public override void DoExplosionWithDamage (float iRadius, float iPower, float iUpwardMult, Vector3 iPosition)
	{
		animationPos = iPosition;
		// Only the effect position is pulled in front of the boss; the damage below still uses the
		// unmodified iPosition.
		if (explosionPSInFrontOfBoss)
		{	
			animationPos.z = -0.54f;
		}
		
		DoExplosion(explosionPrefab[weaponLevelInInt], iPower, 0, iRadius, iUpwardMult, animationPos);
		DoDamage(iRadius, iPower, iUpwardMult, iPosition);
	}
	
	public void DoDamage(float iRadius, float iPower, float iUpwardMult, Vector3 iPosition)
	{
		// Zero or negative power applies neither damage nor force.
		if (iPower > 0)
		{
			//for nuke, explodes boss instead of body part
			BodyPart b = PlayScene.instance.GetBoss().body;
			SendBossDamage(b);
			
			AddForceAndTorque(iPower, 0, iRadius, iUpwardMult, iPosition);
		}

	}
	
    protected IEnumerator createFlash(float waitTime) 
    {
		PlayScene.instance.whiteLightController.SetPositionFront();
        PlayScene.instance.whiteLightController.SetAlpha(1.0f, .3f);
        yield return new WaitForSeconds(waitTime * 0.8f);
		
        // With waitTime .5 the boss darkens at 0.4 s, and only once per nuke and only at level 1;
        // shake and fade-out follow at 0.5 s.
        if (weaponLevelInInt == 1 && !madeBossBlack)
		{
			madeBossBlack = true;
            float darkness = .2f;
            PlayScene.instance.GetBoss().changeEntireBossColour(new Color(darkness, darkness, darkness,1), .2f, true, true, 20f);
        }
		
        yield return new WaitForSeconds(waitTime * 0.2f);
		
		PlayScene.instance.mainCameraScript.shakeCamera(0.1f, 0.00029f);
        PlayScene.instance.whiteLightController.SetAlpha(0, 1.0f);
    }

}
