/*
 * A poop projectile that sticks to the first thing it hits and splats on the boss. On its first
 * collision it parents itself to the hit object, removes its rigidbody and becomes a trigger. If
 * that object is a body part, it surprises the boss and may complete Objective30. Later trigger
 * contacts with a body part, or with "BottomWall" once stuck to the boss, leave random remains on
 * the boss, spawn the particle effect, push the boss into a spin and destroy the poop. A
 * detonation callback registered in Start splats it onto the camera instead.
 */
using UnityEngine;
using System.Collections;

public class PlaygroundPoopScript : MonoBehaviour 
{	
	public AudioClip collideSound;
    public AudioClip laughSound;
	public GameObject[] poopRemains;
	public GameObject poopCollidePS;
	public Color poopColor;
	public bool playLaughSound = true;
	
	protected bool attached;
	protected bool attachedToBoss;
	
	/// <summary>
	/// Needs a DetonatableObjectScript on the same object.
	/// </summary>
	protected void Start()
    {
        // set delegate from detonatable object script
        gameObject.GetComponent<DetonatableObjectScript>().detonateCall += DetonationExplosion;
    }
	
	protected virtual void OnCollisionEnter(Collision collision) 
	{
		// attached limits this to the first collision. After the rigidbody is removed and the
		// collider becomes a trigger, later contacts arrive through OnTriggerEnter.
		if (!attached)
		{			
			transform.parent = collision.transform;
			Destroy(transform.rigidbody);
			collider.isTrigger = true;
			attached = true;
			
			if (collision.gameObject.tag == GHConst.TAG_BODY_PART)
			{
				attachedToBoss = true;
                PlayScene.instance.GetBoss().PlaySurpriseAction(); 
                if (laughSound != null && playLaughSound)
				{
					GHTool.PlaySound(laughSound, collision.transform.position);
				}
				if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective30).objectiveState == ObjectiveState.Showing)
				{
					GameModel.instance.CompleteObjective(ObjectiveID.Objective30);
				}
			}
			
			if (collideSound != null)
			{
				GHTool.PlaySound(collideSound, collision.transform.position);
			}
		}
	}
	
	protected virtual void OnTriggerEnter(Collider iCollider)
	{
		bool destroyPoop = false;
		bool attachedToFloor = false;
		
		// if this hits a body part, destroy me
		if (iCollider.gameObject.tag == GHConst.TAG_BODY_PART)
		{
			destroyPoop = true;
			StartCoroutine(spinBoss());
		}
		else if (attachedToBoss && iCollider.gameObject.name == "BottomWall")
		{
			// A poop stuck to the boss that reaches the floor wall also splats, and its remains go
			// on the head.
			destroyPoop = true;
			attachedToFloor = true;
			StartCoroutine(spinBoss());
		}
		
		// destroy this poop and make the poop spots thingy
		if (destroyPoop)
		{
			// poop remains
			GameObject remainsGO = null;
			if (poopRemains.Length > 0)
			{
				// The remains are spawned off screen and then moved into place once they are
				// parented.
				remainsGO = Instantiate(poopRemains[UnityEngine.Random.Range(0, poopRemains.Length)], GHConst.POS_OFF_SCREEN, Quaternion.identity) as GameObject;
			}
			
			if (remainsGO != null)
			{
				float randomScaleFactor = 0;
				// Head hits and floor cases go on the head with a spread of ±0.15. Other hits go
				// on the body with ±0.1.
				if (iCollider.gameObject.name.Contains("head") || attachedToFloor)
				{
					remainsGO.transform.parent = PlayScene.instance.GetBossHeadTransform();
					randomScaleFactor = 0.15f;
				}
				else
				{
					remainsGO.transform.parent = PlayScene.instance.GetBossBodyTransform();
					randomScaleFactor = 0.1f;
				}
				
				// z is -0.01 so the remains sit just in front of the part they are attached to.
				remainsGO.transform.localPosition = new Vector3(UnityEngine.Random.Range(-randomScaleFactor, randomScaleFactor), UnityEngine.Random.Range(-randomScaleFactor, randomScaleFactor), -0.01f);
				remainsGO.transform.Rotate(Vector3.forward, UnityEngine.Random.Range(0f, 360f));
			}
			
			// poop collide particle system
			if (poopCollidePS != null)
			{
				PlayScene.instance.InstantiateManagedGO(poopCollidePS, transform.position, Quaternion.identity);
			}
			
			Destroy(gameObject);
		}
	}
	
	IEnumerator spinBoss()
	{
		Transform bossBodyT = PlayScene.instance.GetBossBodyTransform();
		
		// positive if rotating clockwise
		float ftMultiplier = 1;
		// The torque follows the current spin direction, and a boss that isn't spinning turns with
		// a positive sign.
		if (bossBodyT.rigidbody.angularVelocity.z < 0)
		{
			ftMultiplier = -1;
		}
		// Adds no push if the boss is already moving up faster than 2 or spinning faster than 5 in
		// either direction, so repeated splats don't keep stacking.
		if (bossBodyT.rigidbody.velocity.y > 2 || Mathf.Abs(bossBodyT.rigidbody.angularVelocity.z) > 5)
		{
			yield break;
		}
		
		// add force to boss body to make him spin
		bossBodyT.rigidbody.AddExplosionForce(1, bossBodyT.position, 1, 1, ForceMode.VelocityChange);
		// VelocityChange ignores mass, so the spin added is the same for any boss weight.
		bossBodyT.rigidbody.AddTorque(0, 0, 500 * ftMultiplier, ForceMode.VelocityChange);
		yield return null;
	}
	
	#region DETONATABLE CALLS
	
	// explosion call back function
    protected void DetonationExplosion()
    {
		// poop collide particle system
		if (poopCollidePS != null)
		{
			// Like a trigger splat, a detonation shows the particle effect, but the remains go to
			// the camera rather than the boss.
			PlayScene.instance.InstantiateManagedGO(poopCollidePS, transform.position, Quaternion.identity);
		}
		
		// add poop remains to camera
		if (poopRemains.Length > 0)
		{
			// Hands a randomly chosen remains prefab and this poop's position to the camera
			// script.
			PlayScene.instance.mainCameraScript.AddRemainsToCamera(poopRemains[UnityEngine.Random.Range(0, poopRemains.Length)], transform.position, 0.3f, Quaternion.identity, 360, Vector3.one * 2, 0.7f);
		}
		
		Destroy(gameObject);
    }
	
	#endregion
}
