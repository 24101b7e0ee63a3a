/*
 * Models a bottle that gets shaken by dragging or hard hits and then shoots off like a popped
 * cork. WeaponAction counts drag moves larger than shakeThreshold. Once the count passes maxShake,
 * SetShaken turns on the liquid emitter and pops the bottle upward; after that, dragging keeps it
 * spinning and releasing fires it along its own angle through FlyToRotation. Wall hits above
 * fizzingLimit also shake it, and bumping another bottle of the same weapon sometimes fires it.
 */
using UnityEngine;
using System.Collections;

public class PopBottlesWeaponScript : ShardMakerWeaponScript {

	public AudioClip popBottleFire;
	public float forceMultiplier = 10f;
	public float popUpMultiplier = 10f;
	public float spinMultiplier = 10f;
	public float shakeThreshold;
	public float maxShake;
	public float fizzingLimit = 20f;

	protected float shakeLvl = 0;
	protected bool isShaken = false;
	protected float firstX;
	protected float secondX;
	protected float firstY;
	protected float secondY;
	protected float bottlesMass;
	public GameObject liquid;
	protected GameObject liquidGO;
	protected ParticleEmitter liquidPE;
	protected Transform bossTran;
	protected float deltaHomingForce;

	protected override void Start () 
	{
		base.Start();
		bossTran = PlayScene.instance.GetBoss().body.gameObject.transform;
		bottlesMass = this.rigidbody.mass;
		// The homing force scales with mass, so FlyToBoss gives the same acceleration whatever the
		// bottle weighs.
		deltaHomingForce = forceMultiplier * bottlesMass;

		Vector3 liquidPosition = this.rigidbody.position;
		liquidPosition.y += 0.23f;
		transform.eulerAngles = Vector3.zero;
		liquidGO = PlayScene.instance.InstantiateManagedGO(liquid, liquidPosition, this.rigidbody.rotation);
		liquidGO.transform.parent = transform;
		liquidPE = liquidGO.GetComponent<ParticleEmitter>();
		liquidPE.enabled = false;
	}


	public override void WeaponAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		base.WeaponAction(iTouchedGO, iBeganPos, iEndedPos, iTouchType);
		if(iTouchType == TouchType.OnBegan)
		{
			firstX = this.rigidbody.position.x;
			firstY = this.rigidbody.position.y;
			StopCoroutine("DelayFly");
		}
		if(iTouchType == TouchType.OnEnded && isShaken)
		{
			FlyToRotation();
		}
		if(iTouchType == TouchType.OnMoved)
		{
			secondX = this.rigidbody.position.x;
			secondY = this.rigidbody.position.y;
			float differenceX = secondX - firstX;
			float differenceY = secondY - firstY;
			// Each move is compared with the previous move, not the drag start: with a threshold
			// of 0.1, moves of 0.2, 0.05 and 0.3 raise shakeLvl twice.
			if(Mathf.Abs(differenceX) > shakeThreshold || Mathf.Abs(differenceY) > shakeThreshold)
			{
				shakeLvl++;
			}
			if(shakeLvl > maxShake && !isShaken)
			{
				SetShaken(true);
			}
			if(isShaken)
			{
				// Spin is topped up in the direction the bottle already turns, and only while the
				// z spin is below 10 rad/s.
				if(Mathf.Abs(this.rigidbody.angularVelocity.z) < 10)
				{
					if(this.rigidbody.angularVelocity.z >= 0)
					{
						this.rigidbody.AddTorque(0, 0, spinMultiplier*this.rigidbody.mass);
					}
					else
					{
						this.rigidbody.AddTorque(0, 0, -1*spinMultiplier*this.rigidbody.mass);
					}	
				}
			}
			firstX = secondX;
			firstY = secondY;
		}
	}
	
	
	protected override void OnCollisionEnter(Collision iCollision)
	{
		base.OnCollisionEnter(iCollision);
		// Objects with names shorter than nine characters are ignored entirely.
		if(iCollision.gameObject.name.Length >= 9)
		{
			if(iCollision.gameObject.tag == GHConst.TAG_WALL)
			{
				float CollisionForce = iCollision.relativeVelocity.sqrMagnitude;
				if(CollisionForce > fizzingLimit)
				{
					SetShaken(true);
				}
				// A hard hit on an unshaken bottle pops it twice: once inside SetShaken and once
				// here.
				if(isShaken)
				{
					PopUpBottle();

				}
			}
			else if (iCollision.gameObject.GetComponent<WeaponScript>() != null && iCollision.gameObject.GetComponent<WeaponScript>().weaponID == this.weaponID)
			{
                GHTool.PlaySound(collideWallSounds, iCollision.transform.position);
				// About 40 percent of bottle-on-bottle hits shake and fire this bottle.
				if(Random.value > .6)
				{
					if(!isShaken)
					{
						SetShaken(true);
					}
					
					FlyToRotation();
				}
			}
		}
	}
	
	void FlyToBoss()
	{
		this.rigidbody.AddForce((bossTran.position-transform.position).normalized*deltaHomingForce, ForceMode.Force);
	}
	
	void RotateToBoss(float duration)
	{
		Vector3 headTranslation = bossTran.position - transform.position;
		Quaternion quaternion = Quaternion.LookRotation(headTranslation, new Vector3(0,0,1));
		quaternion.x = 0;
		quaternion.y = 0;
		if (duration == 0)
		{
			transform.rotation = quaternion;
		}
		else
		{
			GHTool.RotateTo(gameObject, quaternion.eulerAngles, duration);
		}
	}
	
	protected IEnumerator DelayFly(float iInterval)
	{
		yield return new WaitForSeconds(iInterval);
		FlyToBoss();
	}
	
	protected void PopUpBottle()
	{
		this.rigidbody.AddForce(Vector3.up*popUpMultiplier*this.rigidbody.mass);
		// The pop torque is around x, with the side picked from the sign of the z spin; zero or
		// negative z spin takes the left direction.
		if(this.rigidbody.angularVelocity.z > 0)
		{	
			this.rigidbody.AddTorque(Vector3.right*spinMultiplier*this.rigidbody.mass);
		}
		else
		{
			this.rigidbody.AddTorque(Vector3.left*spinMultiplier*this.rigidbody.mass);
		}
	}
	
	protected void FlyToRotation()
	{
		float isXNeg = 1;
		float isYNeg = -1;
		float bottleAngle = transform.rotation.eulerAngles.z;

		// Maps the z angle to a unit push: 0 gives (0,-1), 45 gives (0.71,-0.71), 135 gives
		// (0.71,0.71), 225 gives (-0.71,0.71) and 315 gives (-0.71,-0.71).
		if(bottleAngle > 90 && bottleAngle < 270)
		{
			isYNeg = 1;
		}
		if(bottleAngle > 180)
		{
			bottleAngle -= 180;
			isXNeg = -1;
		}
		if(bottleAngle > 90)
		{
			bottleAngle = 180 - bottleAngle;
		}

		// Converts degrees to radians.
		float angleConverted = 0.01745329f*bottleAngle;

		Vector3 legalForce = new Vector3(isXNeg*Mathf.Sin(angleConverted), isYNeg*Mathf.Cos(angleConverted), 0);

		GHTool.PlaySound(popBottleFire, transform.position);
        this.rigidbody.AddForce(legalForce*forceMultiplier*bottlesMass, ForceMode.Force);
	}

	protected void SetShaken(bool shaken)
	{
		if (shaken)
		{
			isShaken = true;
			liquidPE.enabled = true;
			PopUpBottle();
		}
		else
		{
			isShaken = false;
			liquidPE.enabled = false;
		}
	}
}
