/*
 * Relays boss body-part collisions to the seesaw, flipping it up only when it is currently down.
 */
using System;
using UnityEngine;

public class PlaygroundSeesawColliderScript : MonoBehaviour
{
	public GameObject seesawPrefab;
	int chanceToAutoFlip = 18;
	
	protected virtual void OnCollisionEnter (Collision iCollision)
	{
		// Range(1,20) yields 1 to 19, so only a roll of 19 continues: about one collision in
		// nineteen.
		if (UnityEngine.Random.Range(1,20) <= chanceToAutoFlip) { return; }
		
 		
		if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART && seesawPrefab != null)
		{
			PlaygroundSeesawScript seesawScript = seesawPrefab.GetComponent<PlaygroundSeesawScript>();
			if( seesawScript != null && !seesawScript.checkSeesaw() ){				
				seesawScript.flipSeesaw();
			}
		}
	}
}
