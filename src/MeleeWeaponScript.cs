/*
 * Base for dragged melee weapons: it reads the dragger's DraggableObject, disables the wall
 * collider while dragging, and returns a weapon that falls 2 units below the stage floor to the
 * stage position. Collisions spawn the boss or wall effect by speed and play sounds; a boss hit
 * blocks further boss hits until RunHitCoolDownTimer clears hasCollidedBoss after hitCoolDownTime.
 */
using UnityEngine;
using System.Collections;

public class MeleeWeaponScript : WeaponScript
{
	public GameObject dragger;
	public Collider wallCollider;
	public float hitCoolDownTime = 0.5f;
	public float hitBossVelocitySquare = 5f;
	public float hitWallVelocitySquare = 0.5f;

	protected bool hasCollidedBoss = false;
	protected DraggableObject dragScript;
	
	private float minimumYPOS = -5f;
	
	protected override void Start()
	{
		base.Start();
		if (dragger != null)
		{
			dragScript = dragger.GetComponent<DraggableObject>();
		}		
		else
		{
			Debug.LogError(weaponID + " HAS NO DRAGGER!");
		}

		minimumYPOS = PlayScene.instance.getStageFloorY()-2f;
	}
	
	protected override void Update()
	{
		base.Update();
		
		if (wallCollider != null && dragScript != null)
		{
			wallCollider.enabled = !dragScript.isBeingDragged;
		}
		
		if (theTransform.position.y < minimumYPOS && weaponID != WeaponID.ThorsHammer)
		{
			Vector3 position = PlayScene.instance.GetCurrentStage().transform.position;
			position.z = theTransform.position.z;
			theTransform.position = position;
		}
	}
	
	protected override void OnCollisionEnter(Collision iCollision)
	{	
		// The weapon's own squared velocity is used, not the relative velocity, so a still weapon
		// struck by a moving part causes no hit.
		float sqrMagnitude = gameObject.rigidbody.velocity.sqrMagnitude;
		
		GameObject thePrefab = null;
		bool didDamageBoss = false;

		if (!hasCollidedBoss && iCollision.gameObject.tag == GHConst.TAG_BODY_PART && sqrMagnitude >= hitBossVelocitySquare)
		{
			if (GameModel.IsRatedR())
			{
				// Both effect lists are indexed by weapon level; the R-rated list is used when
				// GameModel.IsRatedR is true.
				thePrefab = explosionPSRROnBossPrefab[weaponLevelInInt];
			}
			else
			{
				thePrefab = explosionPSOnBossPrefab[weaponLevelInInt];
			}
			didDamageBoss = true;
			if (dragScript != null && !dragScript.isBeingDragged)
			{
				didDamageBoss = false;
			}
			
			// Damage is sent on each qualifying hit along with the drag state, so dragScript must
			// be set here.
			SendBossMeleeDamage(iCollision, dragScript.isBeingDragged);
			
			hasCollidedBoss = true;
			StartCoroutine("RunHitCoolDownTimer");
			
			DoExplosion(thePrefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
	
			GHTool.PlaySound(collideBossSounds, transform.position);
		}
		else if (sqrMagnitude >= hitWallVelocitySquare && iCollision.gameObject.tag == GHConst.TAG_WALL)
		{
			thePrefab = explosionPSOnWallPrefab[weaponLevelInInt];
			
			DoExplosion(thePrefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
		}
		
		// The wall sound plays on any wall contact, even below hitWallVelocitySquare.
		if (iCollision.gameObject.tag == GHConst.TAG_WALL)
		{
			GHTool.PlaySound(collideWallSounds, transform.position);
		}
	}
	
	public override void WeaponAction (GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		base.WeaponAction(iTouchedGO, iBeganPos, iEndedPos, iTouchType);
	}
	
	protected IEnumerator RunHitCoolDownTimer()
	{
		yield return new WaitForSeconds(hitCoolDownTime);
		hasCollidedBoss = false;
	}
}
