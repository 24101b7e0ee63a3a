/*
 * Gives a thrown explosive its timed explosion and its blast. Start blocks dragging on any
 * DraggableObject for DRAG_WAIT_TIME seconds and, when explosionTime is positive, schedules an
 * explosion after that many seconds. The explosion spawns the effect for the current level and
 * plays sounds. When explosionForce is above 1 it then damages, severs, pushes and may detonate
 * what lies in the blast sphere. In every case it ends by destroying the weapon. Collisions only
 * play a sound chosen by the tag of what was hit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Velbevan.Reflection;

public class GrenadeWeaponScript : WeaponScript
{
	protected float explosionTimer;
	/// <summary>
	/// Zero or below means Start schedules no timed explosion, so the grenade waits for an outside
	/// DoExplosion call.
	/// </summary>
	public float explosionTime = -1.0f;
	/// <summary>
	/// Both per-level arrays are indexed with weaponLevelInInt, so each needs an entry for every
	/// level index in use.
	/// </summary>
	public GameObject[] explosionPrefab = new GameObject[2];
	public float[] chanceToSeverLimbsOnHit = new float[2];
	
	protected float DRAG_WAIT_TIME = 0.8f;
	
	protected override void Start() 
	{
		base.Start();
		DraggableObject dragScript = gameObject.GetComponent<DraggableObject>();
		if(dragScript != null)
		{
			dragScript.isDraggable = false;
			StartCoroutine(WaitAndEnableDragging(DRAG_WAIT_TIME, dragScript));
		}
		if( explosionTime > 0.0f )
		{
			StartCoroutine( WaitAndExplode( explosionTime ) );
		}
	}
	
	protected IEnumerator WaitAndEnableDragging(float seconds, DraggableObject dragScript) 
	{
        yield return new WaitForSeconds(seconds);
		dragScript.isDraggable = true;
	}

	protected virtual IEnumerator WaitAndExplode( float seconds )
	{
		yield return new WaitForSeconds( seconds );
		DoExplosionWithDamage( explosionRadius, explosionForce, explosionUpwardMult, gameObject.transform.position );
	}
	
    /// <summary>
    /// iPosition is not used: the blast is always centred on this object's current position.
    /// </summary>
    public override void DoExplosion(Vector3 iPosition)
	{
		DoExplosionWithDamage( explosionRadius, explosionForce, explosionUpwardMult, gameObject.transform.position );
	}
	
	public virtual void DoExplosionWithDamage( float iRadius, float iPower, float iUpwardMult, Vector3 iPosition )
	{
		Vector3 modifiedPos = iPosition;
		// Only the effect's depth is changed; the overlap sphere and the force below still use the
		// unmodified iPosition.
		if(explosionPSInFrontOfBoss)
			modifiedPos.z = -0.54f;
		if(explosionPrefab[weaponLevelInInt] != null)
			Instantiate(explosionPrefab[weaponLevelInInt], modifiedPos, Quaternion.identity);
		if(explosionSounds.Length > 0)
			GHTool.PlaySound(explosionSounds, transform.position);
		// explosives with very low force tend to have a push-back attribute for the grenades, so we do not want to 
		//   apply force to surrounding targets
		if(explosionForce > 1.0f)
		{
			Collider[] explodeColliders = Physics.OverlapSphere(iPosition, iRadius);
			foreach (Collider closebyColliders in explodeColliders)
			{
				// Unity's bool conversion also treats colliders destroyed earlier in this loop as
				// false.
				if(closebyColliders)
				{
					BodyPart bPartScript = closebyColliders.gameObject.GetComponent<BodyPart>();
					if(bPartScript != null)
					{
						if(bPartScript.bodyPartType == BodyPartType.Body)
						{
							SendBossDamage(bPartScript);
						}
						else if(GameModel.IsRatedR())
						{
							// Random.value lies in 0..1, so a chance of 0 never severs and larger
							// chances sever more often.
							if(UnityEngine.Random.value < chanceToSeverLimbsOnHit[weaponLevelInInt])
							{
								PlayScene.instance.GetBoss().SeverBossLimb(bPartScript.gameObject);
							}
						}
					}
					
					if(closebyColliders.rigidbody)
					{
						closebyColliders.rigidbody.AddExplosionForce(iPower, iPosition, iRadius, iUpwardMult);
					}
					// some explosives blow up entire weapons like gas bottles
					if(canDetonateOtherObject)
						DetonateObject(closebyColliders.gameObject);
				}
			}
		}
		// auto destroy grenade
		DestroyWeapon();
	}
	
	/// <summary>
	/// Base collision handling is not called, so a grenade only plays sounds on contact and does
	/// not explode on impact.
	/// </summary>
	protected override void OnCollisionEnter(Collision iCollision)
	{
		if( iCollision.gameObject.tag == GHConst.TAG_BODY_PART )
		{
			GHTool.PlaySound( collideBossSounds, iCollision.transform.position );
		}
		else if( iCollision.gameObject.tag == GHConst.TAG_WALL )
		{
			GHTool.PlaySound( collideWallSounds, iCollision.transform.position );
		}
	}
}
