/*
 * Stabs the boss after repeated dragged hits and holds the stab until the fork is pulled out or
 * stabTime runs out. OnCollisionEnter deals damage, counts hits, adds blood and calls performStab.
 * performStab jams the tip into the body part with two hinge joints, makes the collider a trigger
 * and starts the RemoveJointsSoon and CanStabAgainSoon timers. While stabbed, Update puts a fake
 * pitchfork on the struck part when the player lets go and parks the real one off screen, then
 * swaps back once the fake is dragged. performUnstab removes the joints and restores state, and
 * the static stuckCount counts stabbed pitchforks across all instances.
 */
using UnityEngine;
using System.Collections;

public class PitchforkWeaponScript : PointTowardsBossActionMeleeWeapon
{
	private int numberOfHits;
	private bool isStabbed = false;
	private bool canStab = true;
	public int hitsToStab = 5;
	public float stabTime = 5;
	public GameObject tip;
	public GameObject bloodPrefab;
	/// <summary>
	/// Starts at 0 when the Blood child is created and rises by one on each later AddBlood call.
	/// </summary>
	private int bloodLevel = 0;
	public int numberOfBloodLevels = 3;
	public string bloodStringName;
	
	public GameObject fakePitchforkPrefab;
	protected GameObject theFakePitchfork;
	protected Rigidbody oldAttached;
	protected bool fakePitchforkStabbed = false;
	
	public static int stuckCount;
	
	protected override void Start () 
	{
		base.Start();
		if (GameModel.isTestMode)
		{
		}
	}
	
	protected override void Update ()
	{
		base.Update();
		if (isStabbed)
		{
			if (!dragScript.isBeingDragged)
			{
				// On the first frame after release, a fake copy stays stuck to the part while the
				// real pitchfork is parked off screen with its joints cut.
				if (theFakePitchfork == null)
				{
					theFakePitchfork = 
						Instantiate(fakePitchforkPrefab, transform.position, transform.rotation) as GameObject;
					theFakePitchfork.transform.parent = tip.GetComponent<HingeJoint>().connectedBody.gameObject.transform;
					
					theFakePitchfork.GetComponent<tk2dSprite>().spriteId = this.gameObject.GetComponent<tk2dSprite>().spriteId;
					
					StopCoroutine("RemoveJointsSoon");
				
					HingeJoint[] destroyJoints = GetComponentsInChildren<HingeJoint>();
					foreach(HingeJoint joint in destroyJoints)
					{
						// Remembers the connected body so the joints can be reconnected when the
						// real pitchfork returns; both joints point at the same body.
						oldAttached = joint.connectedBody;
						print ("olattached:" + oldAttached.gameObject.name);
						joint.connectedBody = null;
					}
					
					transform.position = GHConst.POS_OFF_SCREEN;
					fakePitchforkStabbed = true;
				}
				else if (theFakePitchfork.GetComponent<DraggableObject>().isBeingDragged)
				{
					// The player grabbed the fake, so the real pitchfork takes its place and pose,
					// rejoins the body part and takes over the drag.
					print ("hey!!");
					transform.position = theFakePitchfork.transform.position;
					transform.rotation = theFakePitchfork.transform.rotation;
				
					HingeJoint[] destroyJoints = GetComponentsInChildren<HingeJoint>();
					foreach(HingeJoint joint in destroyJoints)
					{
						joint.connectedBody = oldAttached;
					}
				
					PlayScene.instance.swapDraggableObject(theFakePitchfork.GetComponent<DraggableObject>(), dragScript);
					dragScript.touchBegan(transform.position);
					
					Destroy(theFakePitchfork);
					fakePitchforkStabbed = false;
				}
			}
			if (!fakePitchforkStabbed)
			{
				// Once the tip is more than about 0.39 units (the square root of .15) from the
				// part it is hinged to, the stab ends with an explosion and a sound.
				if ((tip.transform.position - tip.GetComponent<HingeJoint>().connectedBody.gameObject.transform.position).sqrMagnitude > .15f)
				{
					GameObject explosionPrefab = null;

					explosionPrefab = explosionPSOnBossPrefab[weaponLevelInInt];

					DoExplosion(explosionPrefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult,
				            tip.GetComponent<HingeJoint>().connectedBody.gameObject.transform.position);

					GHTool.PlaySound(collideBossSounds, tip.GetComponent<HingeJoint>().connectedBody.gameObject.transform.position);

					// This also ends the pending RemoveJointsSoon, so the unstab happens here and
					// not again after stabTime.
					StopAllCoroutines();
					StartCoroutine(RunHitCoolDownTimer());

					performUnstab();
				}
			}
		}
	}

	protected override void OnCollisionEnter(Collision iCollision)
	{
		if (!hasCollidedBoss && iCollision.gameObject.tag == GHConst.TAG_BODY_PART
		    && this.gameObject.rigidbody.velocity.sqrMagnitude >= hitBossVelocitySquare)
		{
			GameObject explosionPrefab = explosionPSOnBossPrefab[weaponLevelInInt];
			
			SendBossMeleeDamage(iCollision, dragScript.isBeingDragged);

			hasCollidedBoss = true;
			StartCoroutine(RunHitCoolDownTimer());
			DoExplosion(explosionPrefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, iCollision.transform.position);
            GHTool.PlaySound(collideBossSounds, this.transform.position);
			
			++numberOfHits;
			// The comparison is strictly greater, so with hitsToStab at 5 the sixth qualifying hit
			// stabs, and only while dragged into the head or body.
			if (numberOfHits > hitsToStab && canStab && dragScript.isBeingDragged)
			{
				if (iCollision.gameObject.name.Equals("head") ||
				    iCollision.gameObject.name.Equals("body"))
				{
					performStab(iCollision);
				}
			}

			// Blood chance falls as hits add up: hit 1 always bleeds, hits 2 and 3 about half the
			// time, hits 4 and 5 about one in ten, later hits never. A stabbing hit resets
			// numberOfHits to 0, so it always bleeds.
			int randomInt = (int)(Random.value * 100);
			if (numberOfHits <= 1)
			{
				AddBlood();
			}
			else if (numberOfHits <= 3 && randomInt < 50)
			{
				AddBlood();
			}
			else if (numberOfHits <= 5 && randomInt < 10)
			{
				AddBlood();
			}



		}
		// Touch hit wall
		else if (this.gameObject.rigidbody.velocity.sqrMagnitude >= hitWallVelocitySquare 
				&& iCollision.gameObject.tag == GHConst.TAG_WALL)
		{
			GameObject explosionPrefab = explosionPSOnWallPrefab[weaponLevelInInt];
			DoExplosion(explosionPrefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, this.theTransform.position);
		}


		
		// Plays for any wall contact regardless of speed, unlike the wall explosion above.
		if (iCollision.gameObject.tag == GHConst.TAG_WALL)
		{
            GHTool.PlaySound(collideWallSounds, this.transform.position);
		}
	}
	
	// Performs the stab, should only be done once per stab..	
	private void performStab(Collision iCollision)
	{
		++stuckCount;
		
		isStabbed = true;
		
		Vector3 newPos = transform.position; 
		
		// Keeps the pivot's offset from the collider centre, stretched by 1.4, but measures it
		// from the struck part's origin; the trigger collider then lets the fork overlap the boss.
		newPos = iCollision.gameObject.transform.position + 1.4f * (transform.position - collider.bounds.center);
		transform.position = newPos;
		collider.isTrigger = true;
		
		numberOfHits = 0;
		
		if (tip != null)
		{
			HingeJoint joint = tip.AddComponent<HingeJoint>();
			HingeJoint joint2 = tip.AddComponent<HingeJoint>();
			
			joint.axis = new Vector3(0, 1, 0);
			joint2.axis = new Vector3(-1, 0, 0);
			
			JointLimits jl = new JointLimits();
			jl.max = .001f;
			jl.min = 0;
			
			joint.limits = jl;
			joint2.limits = jl;
			
			joint.connectedBody = iCollision.rigidbody;
			joint2.connectedBody = iCollision.rigidbody;
			
			// In rated-R mode, about 30 percent of stabs sever the head.
			if (Random.value > .7f && GameModel.IsRatedR())
			{
				BossScript boss = PlayScene.instance.GetCurrentBoss();
				if (boss != null)
				{
					boss.SeverBossLimb(BodyPartType.Head);
				}
			}
		}
		
		StartCoroutine(RemoveJointsSoon());
		
		canStab = false;
		StartCoroutine(CanStabAgainSoon());
		// Stops the point-towards rotation so the stuck fork keeps its angle; performUnstab turns
		// it back on.
		useRotationAction = false;
	}
	
	protected virtual void AddBlood()
	{
		Transform blood = gameObject.transform.FindChild("Blood");
		GameObject bloodGO;

		if( blood == null )
		{
			bloodGO = Instantiate(bloodPrefab) as GameObject;
			bloodGO.name = "Blood";
			bloodGO.transform.parent = gameObject.transform;
			bloodGO.transform.localPosition = Vector3.zero;
			bloodGO.transform.localRotation = Quaternion.identity;
			bloodGO.transform.localScale = new Vector3(1,1,1);
			
			bloodLevel = 0;
		}
		else
		{
			bloodGO = blood.gameObject;
			++bloodLevel;
		}

		tk2dSprite sprite = bloodGO.GetComponent<tk2dSprite>();
		int spriteID = 0;
		
		// The sprite suffix follows bloodLevel capped at 3: levels 0 and 1 use 1, level 2 uses 2,
		// and 3 or more uses 3. A level above numberOfBloodLevels matches no branch, gets spriteID
		// 0 and keeps the current sprite.
		if (bloodLevel >= 3 && numberOfBloodLevels >= 3)
		{
			spriteID = sprite.GetSpriteIdByName(bloodStringName + "3");
		}
		else if (bloodLevel == 2 && numberOfBloodLevels >= 2)
		{
			spriteID = sprite.GetSpriteIdByName(bloodStringName + "2");
		}
		else if (bloodLevel <= 1 && numberOfBloodLevels >= 1)
		{
			spriteID = sprite.GetSpriteIdByName(bloodStringName + "1");
		}

		if (spriteID != 0)
		{
			sprite.spriteId = spriteID;
		}
		
		AutoDestroyObject autoDestroy = bloodGO.GetComponent<AutoDestroyObject>();
		// Each new bleed keeps the blood visible longer by restarting its auto-destroy countdown.
		autoDestroy.ResetDestroyTimer();
	}
	
	private IEnumerator RemoveJointsSoon()
	{
		yield return new WaitForSeconds(stabTime);
		
		// If the fake is still standing in, the real pitchfork first moves back and rejoins the
		// part, because performUnstab does nothing while fakePitchforkStabbed is set.
		if (fakePitchforkStabbed)
		{
			transform.position = theFakePitchfork.transform.position;
			transform.rotation = theFakePitchfork.transform.rotation;
			
			HingeJoint[] destroyJoints = GetComponentsInChildren<HingeJoint>();
			foreach(HingeJoint joint in destroyJoints)
			{
				joint.connectedBody = oldAttached;
			}
			
			Destroy(theFakePitchfork);
			fakePitchforkStabbed = false;
		}
		
		performUnstab();
	}
	
	private void performUnstab()
	{
		if (!fakePitchforkStabbed)	// Ok...no fake pitchfork stabbing occurs
		{
			Debug.Log("Pitchfork Unstab");
			HingeJoint[] destroyJoints = GetComponentsInChildren<HingeJoint>();
			foreach(HingeJoint joint in destroyJoints)
			{
				Destroy(joint);
			}
			useRotationAction = true;
			isStabbed = false;
			canStab = true;
			--stuckCount;
			// re-Attach boss limbs after destruction
			if(GameModel.IsRatedR())
			{
				BossScript boss = PlayScene.instance.GetCurrentBoss();
				if (boss != null)
				{
					boss.AttachBossLimbs();
				}
			}

			collider.isTrigger = false;
		}
	}
	
	private IEnumerator CanStabAgainSoon()
	{
		yield return new WaitForSeconds(1.0f);
		canStab = true;
	}
}
