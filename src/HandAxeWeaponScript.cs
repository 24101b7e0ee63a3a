/*
 * Crowbar-style melee weapon. A fast hit on a boss body part deals damage, plays a sound and
 * spawns an explosion. Now and then it also adds a blood overlay that darkens in stages. While
 * dragged, it turns about z in step with horizontal speed.
 */
using UnityEngine;

public class HandAxeWeaponScript : CrowbarMeleeWeaponScript
{
	public GameObject bloodPrefab;
	
	private int bloodLevel = 0;
		
	private int screenBloodLevel = 0;
	
	protected int hitCount = 0;
	
	public string bloodStringName;
	
	public float maxMoveToCharge = 0.5f;
	
	protected Vector3 lastPos = GHConst.POS_OFF_SCREEN;

	protected override void OnCollisionEnter(Collision collision)
	{
		if(!hasCollidedBoss)
		{
			float relativeVelocitySqrMag = collision.relativeVelocity.sqrMagnitude;
			
			// Squared speed is compared against a squared threshold, so no square root is needed.
			if(relativeVelocitySqrMag >= hitBossVelocitySquare && collision.gameObject.tag == "BodyPart")
			{
				hasCollidedBoss = true;
				
				// The cool-down is stopped and restarted by name, so it is counted again from this
				// hit.
				StopCoroutine("RunHitCoolDownTimer");
				StartCoroutine("RunHitCoolDownTimer");
				
				if (GameModel.IsRatedR() && !PlayScene.instance.GetBoss().IsBossDead())
				{
					PlayScene.instance.mainCameraScript.AddScreenBlood();
				}
				
				bool canPlayDamageSound = true;
				Vector3 collisionLocation = Vector3.zero;
				
				ContactPoint[] contacts = collision.contacts;
				// Any contact on a collider named "NoCut" cancels the damage, sound, explosion and
				// blood for the whole hit.
				foreach (ContactPoint contact in contacts)
				{
					if (contact.thisCollider.name == "NoCut")
					{
						canPlayDamageSound = false;
					}
					else
					{
						collisionLocation = contact.point;
					}
				}
				
				
				if (canPlayDamageSound)
				{
					SendBossMeleeDamage(collision, dragScript.isBeingDragged);
					
					GHTool.PlaySound(collideBossSounds, theTransform.position);
					
					DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt],explosionForce,explosionTorque, explosionRadius,explosionUpwardMult, collision.transform.position);
					
					// Blood chances: the first hit 10%, the second 30%, the third always, after
					// which the counter resets. ddd is a roll from 0 to 99.
					hitCount++;
					int ddd = (int)(UnityEngine.Random.value*100.0f);
					
					if (hitCount == 3)
					{
						AddBlood();
						hitCount = 0;
					}
					else if (hitCount == 2 && ddd < 30)
					{
						AddBlood();
					}
					else if (hitCount == 1 && ddd < 10)
					{
						AddBlood();
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// The first call creates a "Blood" child 0.1 in front along -z at level 0, and later calls
	/// raise the level. Levels 0 and 1 use name "1", level 2 uses "2", and 3 or more use "3". A
	/// sprite id of 0 is treated as not found and leaves the sprite as it was. Resetting the
	/// auto-destroy timer keeps the blood while hits continue; once it is destroyed, the next call
	/// starts again at level 0.
	/// </summary>
	protected virtual void AddBlood()
	{
		Transform bloodTran = this.gameObject.transform.FindChild("Blood");
		
		GameObject blood = null;
		
		if (bloodTran == null)
		{
			blood = Instantiate(bloodPrefab) as GameObject;
			blood.name = "Blood";
			blood.transform.parent = gameObject.transform;
			Vector3 lpos = Vector3.zero;
			lpos.z -= .1f;
			blood.transform.localPosition = lpos;
			blood.transform.localRotation = Quaternion.identity;
			blood.transform.localScale = new Vector3(1f,1f,1f);
			
			bloodLevel = 0;
		}
		else
		{
			blood = bloodTran.gameObject;
	
			bloodLevel++;
		}
		
		tk2dSprite sprite = blood.GetComponent<tk2dSprite>();
		int spriteId = 0;
		if (bloodLevel >= 3)
		{
			spriteId = sprite.GetSpriteIdByName(bloodStringName+"3");
		}
		else if (bloodLevel == 2)
		{		
			spriteId = sprite.GetSpriteIdByName(bloodStringName+"2");
		}
		else if (bloodLevel <= 1)
		{
			spriteId = sprite.GetSpriteIdByName(bloodStringName+"1");
		}
		
		if (spriteId != 0)
		{
			sprite.spriteId = spriteId;
		}
			
		AutoDestroyObject destroyObject =  blood.GetComponent<AutoDestroyObject>();
		destroyObject.ResetDestroyTimer();
	}
	
	protected override void OnDragBegin ()
	{
		base.OnDragBegin ();
		
	}
	protected override void OnDragMoved ()
	{
		// Speed is measured from lastX, which moves only when the speed passes
		// MIN_VELOCITY_TO_FLIP. It is clamped to ±MAX_ANGLE and applied as degrees of rotation
		// about z.
		float currentSpeed = (lastX - theTransform.position.x)/Time.deltaTime;
		velocity = currentSpeed;
		if (velocity > MAX_ANGLE)
			velocity = MAX_ANGLE;
		else if (velocity < -MAX_ANGLE)
			velocity = -MAX_ANGLE;
		
		if (Mathf.Abs(currentSpeed) > MIN_VELOCITY_TO_FLIP)
		{
			lastX = theTransform.position.x;
			
			theTransform.Rotate(new Vector3(0,0,1), velocity);
		}
		
		lastPos = theTransform.position;
	}
	
	protected override void OnDragEnd ()
	{
		base.OnDragEnd ();
	
	}
}
