/*
 * Melee weapon that cuts the boss on a fast body-part hit: it deals damage, plays the hit sound
 * and effect, builds up blood on the blade and usually sticks into the hit part. A hit counter
 * drives the blood, and canStab with two coroutines limits sticking. hasCollidedBoss and
 * RunHitCoolDownTimer stop one hit counting twice within hitCoolDownTime.
 */
using UnityEngine;
using System.Collections;
 
public class MacheteWeaponScript : MeleeWeaponScript
{
	private BossScript BS;
	private int hitCount;
	private bool canStab = true;
	public GameObject bloodPrefab;
	public string bloodStringName = "MacheteBlood";
	private int bloodLevel;
	
	protected override void Start()
	{
		base.Start();
		BS = PlayScene.instance.GetBoss();
	}
	
	protected override void OnCollisionEnter(Collision collision)
	{
		if (!hasCollidedBoss)
		{
			float sqrMagnitude = collision.relativeVelocity.sqrMagnitude;
			if (sqrMagnitude >= hitBossVelocitySquare)
			{
				if (collision.gameObject.tag == "BodyPart")
				{
					hasCollidedBoss = true;
					bool didCut = true;
					Vector3 point = Vector3.zero;
					foreach(ContactPoint thisContact in collision.contacts)
					{
						// Any contact on a collider named NoCut cancels the cut, even if other
						// contacts are cuttable.
						if (thisContact.thisCollider.name == "NoCut")
						{
							didCut = false;
						}
						else
						{
							point = thisContact.point;
						}
					}
					if (didCut)
					{
						SendBossMeleeDamage(collision, dragScript.isBeingDragged);
						
						GHTool.PlaySound(collideBossSounds, transform.position);
						
						DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, collision.transform.position);
						hitCount++;
						// rand is 0 to 100; hits cycle 1, 2, 3, adding blood with 10% chance on
						// the first, 30% on the second, and always on the third, which resets the
						// cycle.
						int rand = (int)(Random.value * 100);
						if(hitCount == 3)
						{
							AddBlood();
							hitCount = 0;
						}
						else if(hitCount == 2 && rand < 30)
						{
							AddBlood();
						}
						else if(hitCount == 1 && rand < 10)
						{
							AddBlood();
						}
						if(canStab)
						{
							// 95% of cuts weld the blade to the part with a joint breaking above
							// force 100, removed after 5 seconds; stabbing is allowed again after
							// 1 second.
							if(Random.value < 0.95f)
							{
								FixedJoint theFixedJoint = gameObject.AddComponent<FixedJoint>();
								theFixedJoint.breakForce = 100;
								theFixedJoint.connectedBody = collision.rigidbody;
								canStab = false;
								StartCoroutine(RemoveJointSoon(theFixedJoint));
								StartCoroutine(CanStabAgainSoon());
							}
							else if(GameModel.IsRatedR() && collision.gameObject.name != "head" && dragScript.isBeingDragged)
							{
								PlayScene.instance.GetBoss().SeverBossLimb(collision.gameObject);
							}
						}
					}
					
				}
				
				// Any fast collision starts the cooldown, though hasCollidedBoss is set only by a
				// body-part hit.
				StartCoroutine(RunHitCoolDownTimer());
			}
		}
	}
	
	protected virtual void AddBlood()
	{
		// The first call creates the Blood child at level 0; later calls reuse it and raise
		// bloodLevel, so the sprite goes 1, 1, 2, then 3 from the fourth call on.
		Transform thisTransform = gameObject.transform.FindChild("Blood");
		print("transform blood: " + thisTransform);
		GameObject theBlood;
		if(thisTransform == null)
		{
			theBlood = Instantiate(bloodPrefab) as GameObject;
			theBlood.name = "Blood";
			theBlood.transform.parent = gameObject.transform;
			theBlood.transform.localPosition = Vector3.back*0.01f;
			theBlood.transform.localRotation = Quaternion.identity;
			theBlood.transform.localScale = new Vector3(1,1,1);
	
			bloodLevel = 0;
		}
		else
		{
			theBlood = thisTransform.gameObject;
			bloodLevel++;
		}
		tk2dSprite theSprite = theBlood.GetComponent<tk2dSprite>();
		int spriteID = 0;
		if(bloodLevel >= 3)
		{
			spriteID = theSprite.GetSpriteIdByName(bloodStringName + "3");

			
		}
		else if(bloodLevel == 2)
		{
			spriteID = theSprite.GetSpriteIdByName(bloodStringName + "2");

		}
		else if(bloodLevel <= 1)
		{
			spriteID = theSprite.GetSpriteIdByName(bloodStringName + "1");

		}
		
		// A lookup that returns 0 leaves the current sprite unchanged.
		if(spriteID != 0)
		{
			theSprite.spriteId = spriteID;
		}
		
		AutoDestroyObject theADO = theBlood.GetComponent<AutoDestroyObject>();
		theADO.ResetDestroyTimer();
		
	}
	
	private IEnumerator RemoveJointSoon(FixedJoint iJoint)
	{
		yield return new WaitForSeconds(5f);
		if (iJoint != null)
		{
			Destroy(iJoint);
		}
	}
	
	private IEnumerator CanStabAgainSoon()
	{
		yield return new WaitForSeconds(1f);
		canStab = true;
	}
}
