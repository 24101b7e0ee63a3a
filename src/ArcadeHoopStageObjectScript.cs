/*
 * A hoop that traps the boss head. When an object named "head" enters the trigger, a timer starts,
 * and if the head is still touching when the timer runs out, Update attaches it to a FixedJoint
 * created in Start. Attaching saves the head's mass and raises it to 100, blocks dragging, shows
 * the front sprite and starts repeated crying. Detaching reverses these and clears the joint; it
 * runs on boss death, when the joint has lost its body, or when the detach collider calls it. The
 * static boss delegates are subscribed in Start and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class ArcadeHoopStageObjectScript : StageObjectScript
{
	
	public GameObject hoopFront;
	
	protected float timer = 0.0f;
	protected bool isBossTouchingHoop = false;
	protected bool isBossInHoop = false;
	
	public float timeNeededToTrap = 3.0f;
	
	protected float orgHeadMass;
	protected bool bossIsDead = false;
	
	protected FixedJoint swingBossJoint;
	
	protected override void Start ()
	{
		base.Start();
		BossScript.bossDeathDelegate += bossDeathHandler;
		BossScript.bossWokeUpDelegate += bossWokeUpHandler;
		gameObject.AddComponent( "FixedJoint" );
		swingBossJoint = ( (FixedJoint)gameObject.GetComponent( typeof(FixedJoint) ) );
	}
	
	protected override void Update ()
	{
		base.Update();
		// While the timer runs, the else branches are skipped. With timeNeededToTrap 3, the head
		// must still be touching 3 s after entering to be trapped.
		if( timer > 0.0f )
		{
			timer -= Time.deltaTime;
			
		}
		
		else if( isBossTouchingHoop && !bossIsDead && swingBossJoint != null )
		{
			AttachBossToHoop();
		}
		else if( isBossInHoop && swingBossJoint != null && swingBossJoint.connectedBody == null )
		{
			// Cleans up when the boss is still marked as trapped but the joint no longer has a
			// connected body.
			DetachBossFromHoop();
		}
	}
	
	protected void bossDeathHandler( bool iIsDramaticKill, BossID iBossID, WeaponID iWeaponID, BodyPart iBodyPart )
	{
		bossIsDead = true;
		if( isBossInHoop )
		{
			DetachBossFromHoop();
		}
	}
	protected void bossWokeUpHandler( BossID iBossID )
	{
		bossIsDead = false;
	}

	protected virtual void OnTriggerEnter ( Collider iCollider )
	{
		// The head is matched by object name, not by tag.
		if( iCollider.gameObject.name=="head" )
		{
			// Each new entry restarts the full countdown.
			timer = timeNeededToTrap;
			isBossTouchingHoop = true;
		}
	}
	
	protected virtual void OnTriggerExit ( Collider iCollider )
	{
		if( iCollider.gameObject.name=="head" )
		{
			isBossTouchingHoop = false;			
		}
	}
	
	
	public virtual void AttachBossToHoop()
	{
		orgHeadMass = PlayScene.instance.GetBossHeadTransform().rigidbody.mass;
		isBossTouchingHoop = false;
		isBossInHoop = true;
		if( hoopFront!=null && hoopFront.GetComponent<tk2dSprite>()!=null )
		{
			hoopFront.GetComponent<tk2dSprite>().color = new Color(1.0f,1.0f,1.0f,1.0f);
		}
		BossScript boss = PlayScene.instance.GetBoss();
		// The head is snapped 0.12 above the hoop's centre, keeping its z, with rotation cleared,
		// before the joint connects and holds it there.
		boss.head.transform.position = new Vector3( transform.position.x, transform.position.y + 0.12f, boss.head.transform.position.z );
		boss.head.transform.rotation = Quaternion.identity;
		if( boss.head.GetComponent<DraggableObject>() != null )
		{
			boss.head.GetComponent<DraggableObject>().isDraggable = false;
		}
		boss.head.rigidbody.mass = 100.0f;
		if( swingBossJoint != null )
		{
			swingBossJoint.connectedBody = boss.head.rigidbody;
		}
		boss.PlaySurpriseAction();
		// Each attach starts its own crying coroutine; that coroutine stops at its next check once
		// isBossInHoop is false.
		StartCoroutine( makeBossAngry() );
	}
	
	public virtual void DetachBossFromHoop()
	{
		isBossInHoop = false;
		BossScript boss = PlayScene.instance.GetBoss();
		boss.head.rigidbody.mass = orgHeadMass;
		if( boss.head.GetComponent<DraggableObject>() != null )
		{
			boss.head.GetComponent<DraggableObject>().isDraggable = true;
		}
		if( hoopFront!=null && hoopFront.GetComponent<tk2dSprite>()!=null )
		{
			// A zero-alpha colour hides the front sprite again.
			hoopFront.GetComponent<tk2dSprite>().color = new Color(0.0f,0.0f,0.0f,0.0f);
		}
		if( swingBossJoint != null )
		{
			swingBossJoint.connectedBody = null;
		}
	}
	
	public virtual bool checkBossInHoop()
	{
		return isBossInHoop;
	}
	
	protected void OnDestroy()
	{
		// The delegates are static, so without this they would keep calling the handlers after
		// this object is gone.
		BossScript.bossDeathDelegate -= bossDeathHandler;
		BossScript.bossWokeUpDelegate -= bossWokeUpHandler;
		
	}
	
	protected IEnumerator makeBossAngry()
	{
		// The first cry comes 10 s after trapping and then every 10 s; the flag is checked after
		// each wait, so crying stops within 10 s of release.
		yield return new WaitForSeconds( 10.0f );
		while( isBossInHoop )
		{
			PlayScene.instance.GetBoss().PlayBossCryAction();
			yield return new WaitForSeconds( 10.0f );
		}
		
		
	}
	
}
