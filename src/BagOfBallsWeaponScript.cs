/*
 * Launches one thrown ball toward the point in BagOfBallsWeaponManager.throwtowards. The ball
 * starts with its collider off and is scaled back down from an enlarged size during the throw.
 * After throwSpeed seconds, DelayAddTorqueAndForce turns the collider on and sets doneMoveTo, and
 * only then do the two collision handlers act. The first body-part hit in either handler damages
 * the boss and sets hitTheFloor, so later contacts are ignored. Separately, after DestroyTime
 * seconds the collider is removed, and two seconds later the weapon is destroyed; DestroyWeapon
 * cancels this chain by coroutine name.
 */
using UnityEngine;
using System.Collections;

//---------------------------------------------------------
// CLASS: BagOfBallsWeaponScript
//---------------------------------------------------------
public class BagOfBallsWeaponScript : FPSWeaponScript 
{
	/// <summary>
	/// Set when the throw delay ends; both collision handlers do nothing until then.
	/// </summary>
	protected bool				doneMoveTo;
	/// <summary>
	/// Once true, no further collision handling happens; it is set by touching BottomWall or a body
	/// part.
	/// </summary>
	protected bool				hitTheFloor;
	protected bool				firstStayHit;
	protected Vector3			finalLocation;
	protected Vector3			startingScale;
	
	public GameObject           BrushPS;
    public float scaleMultiplier = 1.0f;
	public float				rndForceMultiplier = 100.0f;
	public float				moreTorqueMultiplier = 0.5f;
	public float				throwSpeed = 0.5f;
	public float				throwForceX = 180.0f;
	public float				throwForceY = 800.0f;
	public float				throwBaseY = 700.0f;
	protected float				DestroyTime		= 25.0f;

	//--------------------------------------------------------
	// Start
	//--------------------------------------------------------
	protected override void Start ()
	{
		doneMoveTo		= false;
		hitTheFloor		= false;
		firstStayHit	= true;
		finalLocation	= BagOfBallsWeaponManager.throwtowards;
        // The integer Random.Range excludes its upper bound, so this yields -1 or 0 and zoffset is
        // -0.05 or 0.
        float zoffset = (float)Random.Range(-1, 1) * 0.05f;
        finalLocation.z = -0.54f +zoffset;

        Vector3 temppos = this.transform.position;
        // The ball is moved to the same z as the target, so the force computed below has no z
        // part.
        temppos.z = -0.54f + zoffset;
        this.transform.position = temppos;
		gameObject.collider.enabled = false;

        // Worked example: a difference of (3, 2) halves y to 1, turns x into 2 and then 360, and
        // sets y to 1 × 800 + 700 = 1500, giving a push of (360, 1500, 0). throwBaseY keeps an
        // upward push even when the target is level with the ball.
        Vector3 force = finalLocation - this.transform.position;
		force.y *= 0.5f;
        force.x /= 1.5f;
		force.x *= throwForceX;
		force.y = (Mathf.Abs(force.y) * throwForceY) + throwBaseY;
        
		rigidbody.AddForce(force);
		StartCoroutine(DelayAddTorqueAndForce(throwSpeed));

		startingScale				= this.transform.localScale;
        // The ball starts scaleMultiplier times larger, and GHTool.ScaleTo is given the original
        // scale and throwSpeed, the same span as the delay that enables the collider.
        Vector3 scaled = transform.localScale * scaleMultiplier;
        transform.localScale = scaled;
        GHTool.ScaleTo(gameObject, startingScale, throwSpeed);
		
		Vector3 directionToHead = new Vector3((Random.value * 100.0f), (Random.value * 100.0f), (Random.value * 100.0f));
		rigidbody.AddTorque(directionToHead);
		GHTool.PlaySound(this.creationSounds, this.transform.position);
		
		// Started by name so DestroyWeapon can stop it with StopCoroutine using the same string.
		StartCoroutine("DelayDropOff", DestroyTime);
	}

	//--------------------------------------------------------
	// OnCollisionEnter
	//--------------------------------------------------------
	protected override void OnCollisionEnter(Collision iCollision) 
	{
		if (doneMoveTo && !hitTheFloor)
		{
			if (iCollision.gameObject.name == "BottomWall")
			{
				hitTheFloor = true;
			}
			if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
			{
				// About ten percent of body hits take this branch, which passes false to
				// SendBossDamage and also plays the boss's dumb action.
				if (Random.value < 0.1f && !hitTheFloor)
				{
					SendBossDamage(iCollision, false);
                    PlayScene.instance.GetCurrentBoss().PlayDumbAction();
				}
				else
				{
					SendBossDamage(iCollision);
				}
				PlayScene.instance.InstantiateManagedGO(this.explosionPSOnBossPrefab[this.weaponLevelInInt], iCollision.contacts[0].point, Quaternion.identity );
				hitTheFloor = true;
			}
		}
	}
	
	//--------------------------------------------------------
	// OnCollisionStay
	//--------------------------------------------------------
	protected void OnCollisionStay(Collision iCollision) 
	{
		// Same body-part handling as OnCollisionEnter but without the ten percent branch, for
		// contacts reported while the ball keeps touching something.
		if (doneMoveTo && !hitTheFloor)
		{
			firstStayHit	= false;

			if (iCollision.gameObject.name == "BottomWall")
			{
				hitTheFloor = true;
			}
			if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
			{
                PlayScene.instance.InstantiateManagedGO(this.explosionPSOnBossPrefab[this.weaponLevelInInt], iCollision.contacts[0].point, Quaternion.identity );
				
				SendBossDamage(iCollision);
				hitTheFloor = true;
			}
		}
	}

    //--------------------------------------------------------
    // DestroyWeapon
    //--------------------------------------------------------
	public override void DestroyWeapon()
	{
		StopCoroutine("DelayDropOff");
		StopCoroutine("DelayDestroy");
		base.DestroyWeapon();
	}

    //--------------------------------------------------------
    // DelayDestroy
    //--------------------------------------------------------
	protected IEnumerator DelayDestroy(float iInterval)
	{
		yield return new WaitForSeconds(iInterval);
		DestroyWeapon();
	}
	
	//--------------------------------------------------------
	// DelayAddTorqueAndForce
	//--------------------------------------------------------
	protected IEnumerator DelayAddTorqueAndForce(float iInterval)
	{
		yield return new WaitForSeconds(iInterval);
		
		GHTool.PlaySound( this.collideWallSounds, this.transform.position );
		gameObject.collider.enabled	= true;
		doneMoveTo					= true;
		
		Vector3 moreTorgue = rigidbody.angularVelocity;
		moreTorgue.Normalize();
		moreTorgue *= moreTorqueMultiplier;
		rigidbody.AddTorque(moreTorgue);

		Vector3 rndForce = new Vector3(((Random.value - 0.5f) / 2.0f), 3.0f, 0.0f);
		rigidbody.AddForce(rndForce * rndForceMultiplier);
	}
	
	//--------------------------------------------------------
	// DelayDropOff
	//--------------------------------------------------------
	protected IEnumerator DelayDropOff(float iInterval)
	{
		yield return new WaitForSeconds(iInterval);
		Destroy(collider);
		StartCoroutine("DelayDestroy", 2.0f);
	}
}
