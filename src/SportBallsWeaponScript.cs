/*
 * A ball that shrinks from scaleMultiplier times its size back to normal over 0.25 s with its
 * collider off, then gets extra spin and an upward push and can damage the boss once. A first boss
 * contact or a floor hit sets hitTheFloor, which ends further damage. After 25 s the collider is
 * removed and the ball is destroyed 2 s later, unless DestroyWeapon stops those coroutines first.
 */
using UnityEngine;
using System.Collections;

public class SportBallsWeaponScript : FPSWeaponScript
{
	public GameObject BrushPS;
	public float scaleMultiplier = 1f;
	public float rndForceMultiplier = 100f;
	public float moreTorqueMultiplier = 0.5f;				// Normal 0.5f
	protected bool doneMoveTo = false;
	protected bool hitTheFloor = false;
	protected bool firstStayHit = true;
	
	protected override void Start()
	{
		GHTool.PlaySound(creationSounds, transform.position);

		// Starts enlarged and scales back to the original size, so a multiplier of 2 starts at
		// double size.
		Vector3 scaleTo = transform.localScale * scaleMultiplier;
		transform.localScale = scaleTo;
		doneMoveTo = false;
		hitTheFloor = false;
		firstStayHit = true;
		gameObject.collider.enabled = false;
		GHTool.ScaleTo(gameObject, transform.localScale / scaleMultiplier, 0.25f);
		StartCoroutine(DelayAddTorqueAndForce(0.25f));
		// Started by name so that DestroyWeapon can stop it with StopCoroutine.
		StartCoroutine("DelayDropOff", 25f);
	}
	
	protected IEnumerator DelayAddTorqueAndForce(float iInterval)
	{
		yield return new WaitForSeconds(iInterval);
		GHTool.PlaySound(collideWallSounds, transform.position);
		gameObject.collider.enabled = true;

		doneMoveTo = true;
		
		// Adds torque along the current spin axis; a ball with no spin gets none, since a zero
		// vector normalizes to zero.
		Vector3 moreTorgue = rigidbody.angularVelocity.normalized * moreTorqueMultiplier;
		rigidbody.AddTorque(moreTorgue);

		// The sideways part is random in [-0.25, 0.25] against a fixed upward 3, so the ball pops
		// mostly upward.
		Vector3 rndForce = new Vector3(((Random.value - 0.5f) / 2f), 3f, 0f);
		rigidbody.AddForce(rndForce * rndForceMultiplier);
	}
	
	protected override void OnCollisionEnter(Collision iCollision)
	{
		if(doneMoveTo && !hitTheFloor)
		{
			if(iCollision.gameObject.name == "BottomWall")
			{
				hitTheFloor = true;
			}
			if(iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
			{
				hitTheFloor = true;
				SendBossDamage(iCollision);
				hitTheFloor = true;
			}
		}
	}
	
	protected void OnCollisionStay(Collision iCollision)
	{
		// Also handles a continuing contact, so a ball resting on a body part still deals its
		// single hit.
		if(doneMoveTo && !hitTheFloor)
		{
			firstStayHit = false;
			
			if(iCollision.gameObject.name == "BottomWall")
			{
				hitTheFloor = true;
			}
			if(iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
			{
				SendBossDamage(iCollision);
				hitTheFloor = true;
			}
		}
	}
	
	public override void DestroyWeapon()
	{
		StopCoroutine("DelayDropOff");
		StopCoroutine("DelayDestroy");
		base.DestroyWeapon();
	}
	
	protected IEnumerator DelayDropOff(float iInterval)
	{
		yield return new WaitForSeconds(iInterval);
		// Removing the collider lets the ball fall through everything before it is destroyed.
		Destroy(collider);
		StartCoroutine("DelayDestroy", 2f);
	}
	
	protected IEnumerator DelayDestroy(float iInterval)
	{
		yield return new WaitForSeconds(iInterval);
		DestroyWeapon();
	}
}
