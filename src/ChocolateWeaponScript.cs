/*
 * A chocolate food weapon. On Start it reparents itself to the current stage and picks one of
 * seven chocolate sprites, together with a matching remains sprite ID. Its ShowFruitRemains
 * override spawns one random remains prefab near a point, parents it to the hit object and swaps
 * in that sprite ID. When detonated, it puts remains on each boss body part inside
 * explosionRadius, larger and more spread out on the head. It may also splash remains onto the
 * camera, then destroys itself.
 */
using UnityEngine;

public class ChocolateWeaponScript : FoodWeaponScript 
{	
	public float chanceToExplodeRemainsOnScreen = 0.3f;
	/// <summary>
	/// Set in Start; ShowFruitRemains and DetonationExplosion stamp this sprite ID onto the remains
	/// they create.
	/// </summary>
	protected int remainsID;
	
	protected override void Start () 
	{
		base.Start();
		transform.parent = PlayScene.instance.GetCurrentStage().transform;
		// Integer range 1 to 7. The switch maps 1 to remains 01, 2 to 04, 3 and 7 to 03, and 4 to
		// 6 to 02.
		int tID = Random.Range(1,8);
		remainsID = gameObject.GetComponent<tk2dSprite>().GetSpriteIdByName("ChocolateRemains01");
		gameObject.GetComponent<tk2dSprite>().spriteId = gameObject.GetComponent<tk2dSprite>().GetSpriteIdByName("Chocolate0" + tID);
		switch (tID)
		{
			case 1:
				remainsID = gameObject.GetComponent<tk2dSprite>().GetSpriteIdByName("ChocolateRemains01");
			break;
			case 2:
				remainsID = gameObject.GetComponent<tk2dSprite>().GetSpriteIdByName("ChocolateRemains04");
			break;
			case 3:
				remainsID = gameObject.GetComponent<tk2dSprite>().GetSpriteIdByName("ChocolateRemains03");
			break;
			case 4:
				remainsID = gameObject.GetComponent<tk2dSprite>().GetSpriteIdByName("ChocolateRemains02");
			break;
			case 5:
				remainsID = gameObject.GetComponent<tk2dSprite>().GetSpriteIdByName("ChocolateRemains02");
			break;
			case 6:
				remainsID = gameObject.GetComponent<tk2dSprite>().GetSpriteIdByName("ChocolateRemains02");
			break;
			case 7:
				remainsID = gameObject.GetComponent<tk2dSprite>().GetSpriteIdByName("ChocolateRemains03");
			break;
		}
		gameObject.GetComponent<DetonatableObjectScript>().detonateCall += DetonationExplosion;
	}
	
	protected override void ShowFruitRemains(GameObject[] iRemains, Vector3 iPos, GameObject iObjectToAttach, float remainScale, float randomPos)
	{
		if (iRemains == null || iRemains.Length == 0)
			return;
		
		float tRandomPos = randomPos;
		// x and y jitter by ±randomPos around the point, and z is fixed at -1.006.
		Vector3 tShowPos = new Vector3(Random.Range(iPos.x - tRandomPos, iPos.x + tRandomPos), Random.Range(iPos.y - tRandomPos, iPos.y + tRandomPos), -1.006f);
		// The index is Random.value scaled by the array length and truncated.
		int tRandomRemainIndex = (int)(iRemains.Length * Random.value);
		
		GameObject tRemains = Instantiate(iRemains[tRandomRemainIndex], tShowPos, Quaternion.identity) as GameObject;
		
		float tRndRotation = Random.value * 360;
		
		tRemains.transform.localScale = remainScale * Vector3.one;
		tRemains.transform.Rotate(Vector3.forward, tRndRotation);
		tRemains.transform.parent = iObjectToAttach.transform;
		tRemains.GetComponent<tk2dSprite>().spriteId = remainsID;
	
		
	}
	
	protected void DetonationExplosion()
	{
		// Every collider inside explosionRadius is checked; only those with a BodyPart get
		// remains.
		Collider[] colliders = Physics.OverlapSphere(transform.position, explosionRadius);
		foreach(Collider hit in colliders) 
		{
			if (!hit) 
			{	
				continue;
			}
			
			float remainScale = 1;
			float randomPos = 0.1f;
			BodyPart tBodyPart = hit.gameObject.GetComponent<BodyPart>();
			if (tBodyPart != null)
			{
				// Head remains use scale 1 and ±0.1 jitter; other parts use 0.7 and ±0.05.
				if (tBodyPart.bodyPartType == BodyPartType.Head)
				{
					ShowFruitRemains
					(
						prefabRemainsOnHead, 
						tBodyPart.gameObject.transform.position, 
						tBodyPart.gameObject,
						remainScale,
						randomPos
					);
				}
				else
				{
					remainScale = 0.7f;
					randomPos = 0.05f;
					
					ShowFruitRemains
					(
						prefabRemainsOnBody, 
						tBodyPart.gameObject.transform.position, 
						tBodyPart.gameObject,
						remainScale,
						randomPos
					);
				}
			}
    	}
		
		// With the default of 0.3, about three detonations in ten also splash the camera.
		if (Random.value <= chanceToExplodeRemainsOnScreen)
		{
			GameObject tRemains = prefabRemainsOnOther[Random.Range(0, prefabRemainsOnOther.Length)];
		
				
			if (tRemains != null)
			{
				tRemains.GetComponent<tk2dSprite>().spriteId = remainsID;		
				PlayScene.instance.mainCameraScript.AddRemainsToCamera(tRemains, transform.position, 0.4f, Quaternion.identity, 360f, Vector3.one * 2, 0.3f);
			}
		}
		// Removed whether or not anything was hit.
		Destroy(gameObject);
		
	}
	
}
