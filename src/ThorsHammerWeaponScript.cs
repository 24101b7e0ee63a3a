/*
 * Drives a hammer weapon through three phases: a drop from the stage roof, a drag-and-spin phase,
 * and an optional homing throw at the boss body. Start places it just under the roof with rotation
 * frozen and mass raised, and the first wall contact (firstFall) lands it as kinematic and
 * restores a light mass. While dragged, OnDragMoved winds up newHammerAngVelZ. If OnDragEnd finds
 * the spin near maxAngularVelocity, it pushes the hammer toward the boss and sets ishoming for 1.5
 * seconds. Trigger hits during a drag deal damage on a per-level cooldown, and timed TestBounds
 * checks destroy the hammer once it leaves the stage.
 */
using System.Collections;
using UnityEngine;

public class ThorsHammerWeaponScript : SwordActionMeleeWeaponScript
{	
	/// <summary>
	/// Spin added per drag-move event; with the default maxAngularVelocity of 50, it takes 25 moves
	/// from rest to reach 50.
	/// </summary>
	public float pickUpSpeed = 2;
	public AudioClip groundContact;
	public float maxAngularVelocity = 50;
	public float delaySpinFor = 1;
	public float homingForce = 100; 
	public float enterForce = 75;
	public float homingRotateSpeed = 0.1f;
	public GameObject groundDust;
	/// <summary>
	/// Indexed by weaponLevelInInt, so it needs an entry for every weapon level used.
	/// </summary>
	public float[] triggerDelay;
	
	protected Transform bossTran;
	protected Transform hammerTran;
	/// <summary>
	/// Signed Z spin that the drag code builds up and writes into the rigidbody; it is cleared on
	/// release and on homing or first-fall collisions.
	/// </summary>
	protected float newHammerAngVelZ;
	protected Vector3 newHammerAngVel;
	protected bool spinClockwise;
	protected SpringJoint HammerToHand;	
	protected bool canSpin;
	protected bool ishoming;
	protected bool firstFall;
	/// <summary>
	/// Force of the homing push, scaled by the mass read in Start before that mass is changed.
	/// </summary>
	protected float deltaHomingForce;
	protected float deltaEnterForce;
	/// <summary>
	/// Gate for trigger damage; it stays false for triggerDelay seconds after each hit, so one
	/// swing can't hit repeatedly.
	/// </summary>
	protected bool triggerOn;
	
	protected override void Start()
	{
		base.Start();
		triggerOn = true;
		bossTran = PlayScene.instance.GetBossBodyTransform();	
		hammerTran = gameObject.rigidbody.transform;		
		newHammerAngVel = hammerTran.rigidbody.angularVelocity;
		newHammerAngVelZ = 0;
		canSpin = false;
		ishoming = false;
		firstFall = true;
		
		deltaHomingForce = homingForce * base.rigidbody.mass;
		deltaEnterForce	= homingForce * base.rigidbody.mass;
		//set it to be at top
		Vector3 newPos = hammerTran.position;
		newPos.y = PlayScene.instance.getStageRoofY() - 0.2f;
		hammerTran.position = newPos;
		hammerTran.rigidbody.velocity = Vector3.zero;
		//rotate it 180 degrees 
		Vector3 newEulerAngle = hammerTran.rotation.eulerAngles;
		newEulerAngle.z = 180;
		GHTool.RotateTo(gameObject, newEulerAngle, 0);
		
		// Rotation stays frozen for the whole drop, until the first wall contact unfreezes it.
		rigidbody.freezeRotation = true;
		rigidbody.AddForce(Vector3.down*deltaEnterForce, ForceMode.Force);	
		rigidbody.mass = 10000; //so it wont rotate the wall		
		
	}
	
	protected override void OnCollisionEnter(Collision iCollision)
	{			
		bool hitBoss = false;
		// Cancels a pending kinematic switch, so each new contact restarts the one-second wait
		// queued further down.
		StopCoroutine("DelaySetToKinamatic");
		float weaponSpeedSqaure = gameObject.rigidbody.velocity.sqrMagnitude;
		// A solid-collision boss hit counts only after landing, only while not being dragged (drag
		// hits go through OnTriggerEnter), and only at or above the base class's speed threshold.
		if (!firstFall && !IsBeingDragged && iCollision.gameObject.tag == GHConst.TAG_BODY_PART && weaponSpeedSqaure >= hitBossVelocitySquare)
		{
			hitBoss = true;
		}
		
		// After a homing throw or the first drop, the spin state is reset and the direction
		// flipped, so the next wind-up turns the other way.
		if (ishoming || firstFall)
		{
			base.OnCollisionEnter(iCollision);
			newHammerAngVelZ = 0;
			base.rigidbody.angularVelocity = Vector3.zero;
			
			if (spinClockwise)
			{				
				spinClockwise =false;
			}		
			else
			{
				spinClockwise = true;
			}
			
			if (GetComponent<AudioRepeatScript>().IsPlaying())
			{
				GetComponent<AudioRepeatScript>().StopLoop();
			}
		}
		
		if (iCollision.gameObject.tag == GHConst.TAG_WALL)
		{
			// On the first landing, only Z rotation stays free, which keeps the hammer turning in
			// the screen plane.
			if (firstFall)
			{
				rigidbody.isKinematic = true;
				rigidbody.freezeRotation = false;
				rigidbody.constraints = RigidbodyConstraints.FreezeRotationX|RigidbodyConstraints.FreezeRotationY;
				firstFall = false;
				GHTool.PlaySound(groundContact, hammerTran.position);
		
				Vector3 dustPos = hammerTran.position;
				dustPos.z--;
				if(groundDust != null) PlayScene.instance.InstantiateManagedGO(groundDust, hammerTran.position, Quaternion.identity);
				rigidbody.mass = 15;
			}
			else
			{
				// Any later wall contact makes the hammer kinematic after one second, unless a
				// drag is under way by then.
				StartCoroutine("DelaySetToKinamatic", 1.0f);
			}
		}
		
		if (hitBoss)
		{
			
			// Both pending coroutines are cancelled, so a boss hit is not overridden by a later
			// freeze or kinematic switch.
			StopCoroutine("DelaySetToKinamatic");
			StopCoroutine("DelayFreeRotation");
			rigidbody.freezeRotation = false;
			rigidbody.constraints = RigidbodyConstraints.FreezeRotationX|RigidbodyConstraints.FreezeRotationY;
			
			// Removes every BoxCollider on the hammer and its children, then checks two seconds
			// later whether it has fallen out of bounds.
			BoxCollider[] boxCollider = gameObject.GetComponentsInChildren<BoxCollider>();
			foreach(BoxCollider thisCollider in boxCollider)
			{
				Destroy(thisCollider);	
			}			
			
			StartCoroutine(TestBounds(2));
		}
	}
	
	protected void OnTriggerEnter(Collider iCollision)
	{		
		float weaponSpeedSqaure = gameObject.rigidbody.velocity.sqrMagnitude;
		// Unlike OnCollisionEnter, this path counts only while dragging, so the two hit paths
		// never apply to the same contact.
		if (triggerOn && IsBeingDragged && iCollision.gameObject.tag == GHConst.TAG_BODY_PART && weaponSpeedSqaure >= hitBossVelocitySquare)
		{	
			GameObject spPRSROI = null;
			triggerOn = false;	
			StartCoroutine(turnOnTrigger());			
			// Uses the rated-R explosion only when that mode is on and a prefab exists for this
			// level; otherwise it falls back to the normal prefab, which may also be null.
			if (GameModel.IsRatedR() && explosionPSRROnBossPrefab[weaponLevelInInt] != null)
			{
				spPRSROI = explosionPSRROnBossPrefab[weaponLevelInInt];
			}
			else
			{
				spPRSROI = explosionPSOnBossPrefab[weaponLevelInInt];
			}			
			
			Vector3 posOfExplosionParticle = theTransform.position;
			// Moves the effect one unit along -Z from the hammer position.
			posOfExplosionParticle.z -= 1;
			if(spPRSROI != null )
			{
				PlayScene.instance.InstantiateManagedGO(spPRSROI, posOfExplosionParticle, Quaternion.identity);	
			}

			GHTool.PlaySound(explosionSounds, theTransform.position);
			
			AddForceAndTorque(explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
			SendBossDamage(iCollision);
			GHTool.PlaySound(collideBossSounds, base.transform.position);
		}	
				
	}	
	
	/// <summary>
	/// Re-arms trigger damage after the delay for the current weapon level.
	/// </summary>
	protected IEnumerator turnOnTrigger()
	{
		yield return new WaitForSeconds(triggerDelay[weaponLevelInInt]);
		triggerOn = true;
	}
	
	
	protected override void OnDragBegin()
	{
		rigidbody.isKinematic = false;
		IsBeingDragged = true;
		// Spin control starts only after delaySpinFor seconds, once DelaySpin has read which way
		// the hammer is already turning.
		StartCoroutine(DelaySpin(delaySpinFor));
		StartCoroutine(TestBounds(1));
		PlayScene.instance.whiteLightController.SetPositionBack();
		PlayScene.instance.whiteLightController.SetAlpha(0.7f, 1f, Color.black);
	}
	
	protected override void OnDragMoved()
	{	
		if (canSpin)
		{
			// The loop sound starts when spin passes 75% of the maximum; with defaults that is
			// 37.5, first exceeded at 38 after 19 moves.
			if (Mathf.Abs(newHammerAngVelZ) > maxAngularVelocity*0.75 && !GetComponent<AudioRepeatScript>().IsPlaying()) 
			{
				GetComponent<AudioRepeatScript>().StartLoop();
			}
			
			// Spin keeps rising while below the cap, so it can end one step above it; for example,
			// 48 < 50 gives 50.
			if (Mathf.Abs(newHammerAngVelZ) < maxAngularVelocity)
			{
				if (spinClockwise)
				{				
					newHammerAngVelZ -= pickUpSpeed;
				}		
				else
				{
					newHammerAngVelZ += pickUpSpeed;
				}
			}	
		
			rigidbody.isKinematic = false;		
			newHammerAngVel.z = newHammerAngVelZ;
			hammerTran.rigidbody.angularVelocity = newHammerAngVel;		
		}
					
	}
	
	
	protected override void OnDragEnd()
	{
		IsBeingDragged = false;
		
		GetComponent<AudioRepeatScript>().StopLoop();
		// With defaults the threshold is 50 - 2 = 48, so only a fully wound spin of 50 triggers
		// the throw.
		if (Mathf.Abs(newHammerAngVelZ) > maxAngularVelocity-pickUpSpeed)
		{		
			// Velocity is cleared first, so the throw direction comes only from the push toward
			// the boss body.
			rigidbody.velocity = Vector3.zero;
			rigidbody.AddForce((bossTran.position-hammerTran.position).normalized*deltaHomingForce, ForceMode.Force);	
			Quaternion newRot = Quaternion.LookRotation((bossTran.position-hammerTran.position).normalized, new Vector3(0, 0, -1));
			// Keeps only the Z part of the facing rotation, so the hammer turns toward the boss
			// within the screen plane.
			newRot.x = 0;
			newRot.y = 0;
			GHTool.RotateTo(this.gameObject, newRot.eulerAngles, 0);
			rigidbody.freezeRotation = true;			
			// Rotation stays frozen for half a second after the throw; DelayFreeRotation then
			// frees Z again and fades the light.
			StartCoroutine("DelayFreeRotation", 0.5f);		
			ishoming = true;
		}
		else
		{			
			PlayScene.instance.whiteLightController.SetAlpha(0f, 1f, Color.black);
		}

		canSpin = false;
		newHammerAngVelZ = 0;		
		// Homing ends 1.5 seconds after release on every path, and bounds are checked after 3
		// seconds.
		StartCoroutine("DelayHoming", 1.5f);
		StartCoroutine("TestBounds", 3f);
	}
	
	protected IEnumerator DelaySpin(float iInterval)
	{	
		yield return new WaitForSeconds(iInterval);
		
		// A positive Z spin gives spinClockwise = false, which adds to the spin and keeps the
		// current direction; zero or negative spin selects clockwise.
		if (rigidbody.angularVelocity.z > 0)
		{
			spinClockwise = false;		
		}		
		else
		{
			spinClockwise = true;
		}
		newHammerAngVel = hammerTran.rigidbody.angularVelocity;
		canSpin = true;
	}
	
	protected IEnumerator DelayHoming(float iInterval)
	{	
		yield return new WaitForSeconds(iInterval);	
		ishoming = false;
	}
	
	protected IEnumerator DelaySetToKinamatic(float iInterval)
	{	
		yield return new WaitForSeconds(iInterval);
		// Skipped if a drag began during the wait or the rigidbody is gone.
		if (!dragScript.isBeingDragged && rigidbody != null)
		{
			rigidbody.isKinematic = true;
		}
	}
	
	
	protected IEnumerator TestBounds(float iInterval)
	{	
		yield return new WaitForSeconds(iInterval);
		// The Spaceship stage uses a box of ±2 on X and Y; other stages only check for falling
		// more than 0.5 below the floor.
		if (PlayScene.instance.GetCurrentStageID() == StageID.Spaceship)
		{
			if (Mathf.Abs(hammerTran.position.x) > 2 || Mathf.Abs(hammerTran.position.y) > 2)
			{
				PlayScene.instance.whiteLightController.SetAlpha(0f, 1f, Color.black);
				DestroyWeapon();	
			}
		}
		else
		{
			if (hammerTran.position.y < PlayScene.instance.getStageFloorY() - 0.5f)
			{
				PlayScene.instance.whiteLightController.SetAlpha(0f, 1f, Color.black);
				DestroyWeapon();	
			}
		}
	}
	
	protected IEnumerator DelayFreeRotation(float iInterval)
	{	
		yield return new WaitForSeconds(iInterval);
		rigidbody.freezeRotation = false;	
		rigidbody.constraints = RigidbodyConstraints.FreezeRotationX|RigidbodyConstraints.FreezeRotationY;
		PlayScene.instance.whiteLightController.SetAlpha(0f, 1f, Color.black);
	}
}
