using UnityEngine;
using System.Collections;

/// <summary>
/// Garbage box that shows the given images on its sides, each fitting within 0.15 units.
/// </summary>
public class CubGarbageBox : MonoBehaviour {

	//the sides of the box
	public tk2dSprite[] boxSides = new tk2dSprite[6];
	

	int[] garbageImagesID = new int[6];
	
	tk2dSpriteCollectionData[] garbageCollectionID = new tk2dSpriteCollectionData[6];
	
	bool isImagesSet = false;
	
	
	// Use this for initialization
	protected void Awake () {
	
	}
	
	protected void Start()
	{
		StartCoroutine(ApplyImagesEnum());
	}
	
	
	public void SetGarbageImages(int[] iImageID, tk2dSpriteCollectionData[] iCollectionID)
	{
		garbageImagesID = iImageID;
		garbageCollectionID = iCollectionID;
		
		isImagesSet = true;
	}
	
	protected IEnumerator ApplyImagesEnum()
	{
		// Retries every 0.01 seconds until SetGarbageImages has been called.
		yield return new WaitForSeconds(0.01f);//we need to frame delay when we call the code to scale a sprite, it doesn't get the info it needs sometimes
		if(!isImagesSet)
		{
			StartCoroutine(ApplyImagesEnum());
		}
		else
		{
			float max = 0.15f;
			for(int i = 0; i < boxSides.Length; i++)
			{
				if( (i < garbageImagesID.Length) && (i < garbageCollectionID.Length) )
				{
					// Image ID 0 or a null collection keeps the side's current sprite, but it is
					// still scaled and rotated.
					if(garbageCollectionID[i] != null && garbageImagesID[i] != 0)
					{
						
						boxSides[i].SetSprite(garbageCollectionID[i], garbageImagesID[i]);
						
					}
				}
				
				float xSize = boxSides[i].GetBounds().size.x;
				float ySize = boxSides[i].GetBounds().size.y;
				
				float scale = 1f;
				if(xSize > ySize)
				{
					if(xSize > max)
					{
						// Scales the longer side down to max; a 0.3 by 0.1 sprite gets scale 0.5.
						// Smaller sprites keep scale 1.
						scale = max / xSize;
					}
				}else
				{
					if(ySize > max)
					{
						scale = max / ySize;
					}
				}
				
				Vector3 vScale = new Vector3(scale, scale, scale);
				boxSides[i].scale = vScale;
				
				//rotate the flat box faces 45
				Quaternion locRot = boxSides[i].transform.localRotation;
				Vector3 locVecRot =  locRot.eulerAngles;
				locVecRot.z = 45;
				locRot.eulerAngles = locVecRot;
				boxSides[i].transform.localRotation = locRot;
			}
			
		}
	}
	
	// Update is called once per frame
	protected void Update () {
	
	}	
}
