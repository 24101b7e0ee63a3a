/*
 * Moves a flock of map birds with a swarm model. Each bird joins a static list and takes an id
 * from 0 to 2 in turn; the static currentUpdateID advances once as many Update calls as listed
 * birds have run, so only one id group recomputes forces per round. Every frame each bird still
 * caps its speed, eases its rotation to zero and flips its x scale against its horizontal
 * velocity. The forces pull birds together, push close ones apart and steer toward BirdyManager's
 * next location.
 */
using UnityEngine;
using System.Collections.Generic;
public class MapBirdyScript : MonoBehaviour
{
	private int id;
	
	protected Rigidbody thePhysics;
	
	private static List<MapBirdyScript> bees = new List<MapBirdyScript>();
	private static int currentIDAssignment = 0;
	private static int totalIDs = 3; 
	private static int currentUpdateID = 0;
	private static int totalBeesUpdated = 0;
	
	public float cohesionFactor = .6f;
	public float alignFactor = .2f;
	public float separateFactor = .7f;
	
	public float minCohesionDist = .9f;
	public float maxSeparateDist = .15f;
	
	public float beeAcc = 10f;
	public float maxSpeed = .99f;
	
	private static float leftBound = -1.5f;
	private static float rightBound = 1.5f;
	
	private static float topBound = .9f;
	private static float botBound = -.9f;
	
	private bool alive = true;
	
	private Vector3 forceToAdd = new Vector3(0,0,0);
	
	private Vector3 randomPos = new Vector3(0,0,0);
	protected Vector3 PrevAlignForce = new Vector3(0,0,0);

	public float randRange = .1f;
	public float reducedSpeed = .25f;
	public float reducedFactor = .5f;
	
	private static Vector3 upVector = new Vector3(0,0,0);

	public void Start()
	{
		thePhysics = gameObject.GetComponent<Rigidbody>();
		id = currentIDAssignment;
		// With three ids, assignments run 0, 1, 2, 0, ... in Start order.
		currentIDAssignment = ++currentIDAssignment % totalIDs;
		// As a trigger the collider lets birds pass through each other, so only the forces keep
		// them apart.
		GetComponent<SphereCollider>().isTrigger = true;
		bees.Add(this);
		randomPos = BirdyManager.GetNextLocation();
		transform.localPosition = randomPos;
		Vector3 randomLocalPos = new Vector3(Random.Range(-randRange,randRange),Random.Range(-randRange,randRange),0f);
		transform.localPosition += randomLocalPos;
	}
	public void OnDestroy()
	{
		bees.Remove(this);
	}
	
	public static void IncrementCurrentUpdateID() 
	{ 
		totalBeesUpdated++;
		// For example, with 6 birds the group id advances after 6 Update calls, so groups 0, 1 and
		// 2 take turns round by round.
		if ( totalBeesUpdated >= bees.Count)
		{
			totalBeesUpdated = 0;
			currentUpdateID = ++currentUpdateID % totalIDs;
		}
	}

	public void Update()
	{
		if(alive)
		{
			if (currentUpdateID == id) 
			{ 
				CalculateSwarmBehaviour();
			}
		
			if(thePhysics.velocity.magnitude > maxSpeed)
			{
				// Rescales the velocity to exactly maxSpeed while keeping its direction.
				thePhysics.velocity = thePhysics.velocity.normalized;
				thePhysics.velocity *= maxSpeed;
			}
			
			GHTool.RotateTo(gameObject, upVector, 1f);
			
			if((thePhysics.velocity.x>0 && transform.localScale.x >0) || (thePhysics.velocity.x<0 && transform.localScale.x<0))
			{
				Vector3 newScale = transform.localScale;
				newScale.x *=-1;
				transform.localScale = newScale;
			}
			

		}
		// This runs whether or not alive is set, so every listed bird counts toward the round.
		IncrementCurrentUpdateID();
	}
	//here is where we calculate the rules
	private void CalculateSwarmBehaviour()
	{
		forceToAdd = new Vector3(0,0,0);
		
		Vector3 MyPos = transform.localPosition;
		
		Vector3 CohesionForce = new Vector3(0,0,0);	//Rule 1
		Vector3 SeparateForce = new Vector3(0,0,0);	//Rule 2
		Vector3 AlignForce = new Vector3(0,0,0);	//Rule 3
		
		//for every other bee in play
		foreach(MapBirdyScript bee in bees)
		{
			if(!bee.alive || bee == this) {continue;}
			
			Vector3 _TargetBirdPos = bee.transform.position;
			float DistToBird = (_TargetBirdPos - MyPos).magnitude;
			//we want to cohese if they're not to close but they're not too far
			if(DistToBird < minCohesionDist && DistToBird > maxSeparateDist)
			{
				CohesionForce+= (_TargetBirdPos - MyPos).normalized/DistToBird;
			}
			//we want to seperate if they're way too close -- note this has priority
			if(DistToBird < maxSeparateDist)
			{
				SeparateForce+= (MyPos - _TargetBirdPos).normalized/DistToBird;
			}
		}
		if(bees.Count>1)
		{
			// Normalizing a zero sum leaves it zero, so a rule with no neighbours in range adds
			// nothing; otherwise it adds beeAcc times its factor, 6 for cohesion and 7 for
			// separation by default.
			CohesionForce.Normalize();
			CohesionForce *= beeAcc;
			CohesionForce *= cohesionFactor;
			forceToAdd += CohesionForce;
			
		
			SeparateForce.Normalize ();
			SeparateForce *= beeAcc;
			SeparateForce *= separateFactor;
			forceToAdd += SeparateForce;
			
		}
		
		randomPos = BirdyManager.GetNextLocation();
		Vector3 randPos = randomPos;
		
		randPos.x += Random.Range(-randRange,randRange);
		randPos.y += Random.Range(-randRange,randRange);

		AlignForce = randPos-MyPos;
		if(PrevAlignForce != Vector3.zero)
		{
			// If the direction to the target flips sign on x or y since the last calculation, a
			// bird faster than reducedSpeed has its velocity multiplied by reducedFactor, halved
			// by default.
			if((PrevAlignForce.x*AlignForce.x<0 || PrevAlignForce.y*AlignForce.y <0))
			{
				if(thePhysics.velocity.magnitude>reducedSpeed)
				{
					thePhysics.velocity*=reducedFactor;
				}
			}
		}
		PrevAlignForce = AlignForce;
	
		AlignForce.Normalize();
		// The steering force has magnitude beeAcc times alignFactor, 2 by default.
		AlignForce *= beeAcc;
		AlignForce *= alignFactor;
		forceToAdd += AlignForce;
		thePhysics.AddForce(forceToAdd);
	}
}
