/*
 * Sends the bat flying along a stored iTween path that passes the boss's head when clicked, then
 * flies it back and restores its sprite. ClickAction starts the flight and the WaitReturn
 * coroutine; hasReset blocks new clicks until that coroutine ends.
 */
using UnityEngine;
using System.Collections;

public class BatAttackScript : StageObjectScript
{
	public AudioClip BatAttackGrowl;
	public int currentSpriteID;
 	public Vector3 startposition = new Vector3(0,0,0);
	public bool hasReset = true;
	
	protected override void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos)
	{
		// Cleared here and set again only at the end of WaitReturn, so a click during a flight
		// does nothing.
		if(hasReset)
		{
	    	hasReset = false;
			GHTool.PlaySound(BatAttackGrowl, transform.position);
            GetComponent<GHSpriteAnimationScript>().isAnimating = true;
	        
			Vector3[] pathPoints = { Vector3.zero, Vector3.zero };

			BossScript boss = PlayScene.instance.GetBoss();

			int randomValue = Random.Range(1, 2);
			switch(randomValue)
			{
			  case 1:
				   // The stored path must exist and hold at least six points, since index 5 is
				   // written; its start and its head points are replaced with live positions.
				   pathPoints = GetPaths("BatPath1");
			  	   pathPoints[0] = gameObject.transform.position;
				   pathPoints[1] = boss.head.gameObject.transform.position;
				   pathPoints[5] = boss.head.gameObject.transform.position;
			  	   break;
			  case 2:
				   pathPoints = GetPaths("BatPath2");
			  	   pathPoints[0] = gameObject.transform.position;
			       pathPoints[2] = boss.head.gameObject.transform.position;
				   pathPoints[5] = boss.head.gameObject.transform.position;
			  	   break;
			}
			iTween.MoveTo(gameObject, iTween.Hash("path", pathPoints, "time", 10.3f));
			StartCoroutine(WaitReturn(pathPoints[0]));
		}
	}
		
	/// <summary>
	/// Waits 5 to 10 seconds, flies straight back to the start over 5.3 seconds, then after another
	/// 4.3 seconds stops the animation and resets the sprite to currentSpriteID.
	/// </summary>
	IEnumerator WaitReturn(Vector3 returnPos)
	{
		yield return new WaitForSeconds(Random.Range(5.0F, 10.0F));
		Vector3[] returnPath = { transform.position, returnPos };
		iTween.MoveTo(gameObject, iTween.Hash("path", returnPath, "time", 5.3f));
		yield return new WaitForSeconds(4.3f);

		GetComponent<GHSpriteAnimationScript>().isAnimating = false;
		GetComponent<tk2dSprite>().spriteId = currentSpriteID;
		hasReset = true;
	}

	/// <summary>
	/// Returns the iTween path registered under the lowercased name, or null when there is none.
	/// </summary>
	public Vector3[] GetPaths(string pathName)
	{
		// Normalization
		pathName = pathName.ToLower();

		Vector3[] points = {Vector3.zero, Vector3.zero};

		if(iTweenPath.paths.ContainsKey(pathName))
		{
			points = iTweenPath.GetPath(pathName);
			return points;
		}
		else
        {
            return null;
        }
	}
}
