/*
 * A projectile that enters from one screen edge, picked at random, and travels horizontally at the
 * boss body's height until it first touches a boss body part. Start parents it to the current
 * stage and may roll a stronger variant that doubles its speed. It then picks a flip of +1 or -1,
 * which mirrors the sprite, picks the start side and sets the direction of travel and knockback. A
 * normal hit knocks the boss, spawns effects, damages it and adds 3 arcade score. A variant hit
 * pins the projectile to the boss body for six smaller hits, then knocks the boss and adds 10.
 */
using UnityEngine;
using System.Collections;

public class ArcadeHadokenScript : MonoBehaviour
{

	protected Transform theTransform;
	/// <summary>
	/// Set on the first body-part contact so that later trigger entries do nothing; nothing resets
	/// it.
	/// </summary>
	protected bool collidedWithBoss = false;
	
	public float HadokenSpeed = 5.0f;
	/// <summary>
	/// Holds +1 or -1 once Start has run; travel and knockback both use -flip, so the projectile
	/// moves away from the side it spawned on.
	/// </summary>
	protected float flip = 1.0f;
	
	public float shinkuChance = 0.10f;
	protected bool doShinku = false;
	protected bool shinkuActive = false;
	
	public GameObject collisionPS;
	public AudioClip collisionSound;
	public AudioClip creationSound;
	
	protected virtual void Start ()
	{
		transform.parent =  ((StageScript) PlayScene.instance.GetCurrentStage()).transform;
		// Random.Range over floats returns a value in [0, .999], so a chance of 0 never picks the
		// variant and 1 or more always does.
		if( shinkuChance > Random.Range( 0.0f, .999f ) ) 
		{
			doShinku = true;
			HadokenSpeed *= 2.0f;
		}
		if( creationSound != null )
		{
			GHTool.PlaySound( creationSound, transform.position );
		}
		
		theTransform = transform;
		float aspectRatio = PlayScene.instance.mainCamera.aspect;
		// The int overload of Random.Range excludes its maximum, so this yields 0 or 1, and flip
		// becomes 1 or -1.
		flip = 1 - Random.Range( 0, 2 ) * 2;
		
		theTransform.localScale = new Vector3( theTransform.localScale.x * flip, theTransform.localScale.y, theTransform.localScale.z );
		// x is ±aspect ratio: with flip 1 and aspect 1.5 the projectile starts at x = 1.5 and
		// Update moves it toward negative x.
		theTransform.position = new Vector3( flip * aspectRatio, PlayScene.instance.GetBossBodyTransform().position.y, transform.position.z );
		
	}
	
	protected virtual void Update ()
	{
		// Position is left alone while the variant's coroutine runs, because the joint and the
		// coroutine's own moves drive it then.
		if( !shinkuActive )
		{
			float deltaTime = Time.deltaTime;
			// At speed 5 and a 0.02 s frame this moves 0.1 units per frame; the variant's doubled
			// speed gives 0.2.
			theTransform.position += new Vector3( HadokenSpeed * -flip * deltaTime, 0.0f, 0.0f );
		}
	}
	
	protected virtual void OnTriggerEnter ( Collider iCollider )
	{
		if( !collidedWithBoss )
		{
			if( iCollider.tag == GHConst.TAG_BODY_PART )
			{
				collidedWithBoss = true;
				if( !doShinku )
				{
					PlayScene.instance.GetBossBodyTransform().rigidbody.AddForce( new Vector3( 10.0f * -flip, 10.0f, 0.0f ), ForceMode.VelocityChange );
					PlayScene.instance.GetBossBodyTransform().rigidbody.AddTorque( new Vector3( 0.0f, 0.0f, flip * 1000.0f ), ForceMode.VelocityChange );
					if( collisionPS != null )
					{
						PlayScene.instance.InstantiateManagedGO( collisionPS, iCollider.transform.position + new Vector3( 0.0f, 0.0f, -0.1f ), Quaternion.identity );
					}
					if( collisionSound != null )
					{
						GHTool.PlaySound( collisionSound, iCollider.transform.position );
					}
					PlayScene.instance.GetBoss().AttackBoss( 10.0f, 3.0f, WoundID.Burn, WeaponID.None, iCollider.GetComponent<BodyPart>() );
					if( ((StageScript) PlayScene.instance.GetCurrentStage()).gameObject.GetComponent<ArcadeStageScript>() != null )
					{
						((StageScript) PlayScene.instance.GetCurrentStage()).gameObject.GetComponent<ArcadeStageScript>().arcadeUpdateScore( 3 );	
					}
				}
				else
				{
					StartCoroutine( shinku( iCollider ) );
					shinkuActive = true;
				}
				
			}
		}	
	}
	
	private IEnumerator shinku( Collider iCollider )
	{
		// The joint ties this object to the boss body's rigidbody so that they move together
		// during the repeated hits.
		gameObject.AddComponent( "FixedJoint" );
		( (FixedJoint)gameObject.GetComponent( typeof(FixedJoint) ) ).connectedBody = PlayScene.instance.GetBossBodyTransform().rigidbody;
		
		int hits = 6;
		// Captured once, so each pass nudges the projectile 0.05 right over 0.2 s and then snaps
		// it back, which makes it shake in place.
		Vector3 orgPos = transform.position;
		BossScript boss = PlayScene.instance.GetBoss();
		
		while( hits > 0 )
		{
			GHTool.MoveBy( gameObject, new Vector3( 0.05f, 0.0f, 0.0f ), 0.2f );
			PlayScene.instance.GetBossBodyTransform().rigidbody.AddForce( new Vector3( 10.0f * -flip, 0.0f, 0.0f ), ForceMode.VelocityChange );
			if( collisionPS != null )
			{
				PlayScene.instance.InstantiateManagedGO( collisionPS, iCollider.transform.position + new Vector3( 0.0f, 0.0f, -0.1f ), Quaternion.identity );
			}
			if( collisionSound != null )
			{
				GHTool.PlaySound( collisionSound, iCollider.transform.position );
			}
			boss.AttackBoss( 5.0f, 2.0f, WoundID.Burn, WeaponID.None, iCollider.GetComponent<BodyPart>() );
			yield return new WaitForSeconds( 0.2f );
			transform.position = orgPos;
			hits--;
		}
		// The joint is removed before the final force so that the knockback moves only the boss
		// body.
		Destroy( gameObject.GetComponent( typeof(FixedJoint) ) as FixedJoint );
		boss.body.rigidbody.AddForce( new Vector3( 10.0f * -flip, 10.0f, 0.0f ), ForceMode.VelocityChange );
		boss.body.rigidbody.AddTorque( new Vector3( 0.0f, 0.0f, flip * 1000.0f ), ForceMode.VelocityChange );
		// Clearing the flag lets Update resume moving the projectile. Nothing here destroys it.
		shinkuActive = false;
		if( ((StageScript) PlayScene.instance.GetCurrentStage()).gameObject.GetComponent<ArcadeStageScript>() != null )
		{
			((StageScript) PlayScene.instance.GetCurrentStage()).gameObject.GetComponent<ArcadeStageScript>().arcadeUpdateScore( 10 );	
		}
        yield return null;
	}
	
}
