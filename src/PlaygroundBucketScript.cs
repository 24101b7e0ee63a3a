using UnityEngine;

/// <summary>
/// Each tap drops sand at the current spot and moves the bucket to another empty spot; when all
/// four are filled it returns to the far end.
/// </summary>
public class PlaygroundBucketScript : StageObjectScript 
{
	public GameObject sandPrefab;
	private const int NUM_BUCKET_POSITIONS = 4;
	private Vector3[] bucketPositions = new Vector3[NUM_BUCKET_POSITIONS];
	private GameObject[] allSandGO = new GameObject[NUM_BUCKET_POSITIONS];
	
	private int currentPositionIndex;
	
	private Vector3 SMALLER_SCALE = new Vector3(0.5f, 0.5f, 1);
	private Vector3 SMALLER_POS = new Vector3(-0.12f, -0.37f, 0f);
	
	public AudioClip bucketSound;
	private bool isInFarEnd = true;

	// Use this for initialization
	protected override void Start () 
	{
		base.Start();
		
		if (theTransform == null)
		{
			theTransform = this.transform;
		}
		
		bucketPositions[0] = new Vector3(-0.67f, -0.8f, 0);
		bucketPositions[1] = new Vector3(0.2f, -0.73f, 0);
		bucketPositions[2] = new Vector3(-0.3f, -0.73f, 0);
		bucketPositions[3] = new Vector3(0.57f, -0.8f, 0);
		
		// Put the bucket in the far end position
		PlaceBucketInFarEnd();
	}
	
	// Update is called once per frame
	protected override void Update () 
	{
		base.Update ();
		
		// Objective 2 needs all four piles hit, with at least one hit by the swing.
		if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective2).objectiveState == ObjectiveState.Showing)
		{
			bool hasCleansedTorso = false;
			
			// Check if all 4 objects are in been hit. If at least one isnt, it is false
			for (var i = 0; i < NUM_BUCKET_POSITIONS; i++)
			{
				// if one isnt created, then it's false
				if (allSandGO[i] == null || !allSandGO[i].GetComponent<PlaygroundSandScript>().beenHit)
				{
					// Any missing or unhit pile ends the check for this frame.
					return;
				}
				
				// if at least one is hit with a swing, it's true
				if (allSandGO[i].GetComponent<PlaygroundSandScript>().beenHitWithSwing)
				{
					hasCleansedTorso = true;
				}
			}
			
			if (hasCleansedTorso)
			{
				GameModel.instance.CompleteObjective(ObjectiveID.Objective2);
			}
		}
	}
	
	void PlaceBucketInFarEnd()
	{
		// we are at far end
		isInFarEnd = true;
		
		theTransform.localPosition = SMALLER_POS;
		theTransform.localScale = SMALLER_SCALE;
	}
	
	protected override void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos)
	{
		// At a certain position, create a sand. If there's already one, don't create more
		if(allSandGO[currentPositionIndex] == null && !isInFarEnd)
		{
			GameObject aSand = Instantiate(sandPrefab) as GameObject;
			aSand.transform.parent = theTransform.parent;
			Vector3 sandPos = theTransform.localPosition;
			// Sand sits 0.1 further back in z than the bucket.
			sandPos.z +=0.1f;
			aSand.transform.localPosition = sandPos;
			
			allSandGO[currentPositionIndex] = aSand;
		}
		else
		{
			print ("Already has sand, don't create more");
		}
		
		if (CanCreateMorePiles())
		{
			bool sandHasBeenCreated = false;
			// move bucket to another position
			while (!sandHasBeenCreated)
			{
				int indexCheck = UnityEngine.Random.Range(0, bucketPositions.Length);
				
				if (indexCheck != currentPositionIndex && allSandGO[indexCheck] == null)
				{
					currentPositionIndex = indexCheck;
					theTransform.localScale = new Vector3(1, 1, 1);
					
					sandHasBeenCreated = true;
					
					isInFarEnd = false;
				}	
			}
			
			// position the bucket
			theTransform.localPosition = bucketPositions[currentPositionIndex];	
			GHTool.PlaySound(bucketSound, theTransform.position);
		}
		else
		{
			// if there are 4, then send it to far away position
			PlaceBucketInFarEnd();
			
			// if objective 1 is unlocked & not complete, then complete it
			if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective1).objectiveState == ObjectiveState.Showing)
			{
				GameModel.instance.CompleteObjective(ObjectiveID.Objective1);
			}
		}
	}
	
	// Returns true if we can create more piles
	bool CanCreateMorePiles()
	{
		for (var i = 0; i < NUM_BUCKET_POSITIONS; i++)
		{
			if (allSandGO[i] == null)
			{
				return true;
			}
		}
		
		return false;
	}
}
