using UnityEngine;
using System.Collections;

/// <summary>
/// A mole of the whack-a-mole machine. After initialDelay seconds it pops up out of its hole and
/// down again, over and over, until the game ends. A tap drops a hammer on it; a hammer that meets
/// it while it is up knocks it down (setHit).
/// </summary>
public class ArcadeMoleStageObjectScript : StageObjectScript
{
	public int initialDelay = 5;
	public float upTime = 1.5f;
	public float downTime = 2.0f;
	public float popHeight = 0.3f;
	public float popDuration = 0.2f;
	public GameObject hammerPrefab;

	private Vector3 downPos;
	private bool isUp = false;
	private bool isEnding = false;

	protected override void Start()
	{
		base.Start();
		downPos = theTransform.localPosition;
		StartCoroutine(PopUpAndDown());
	}

	private IEnumerator PopUpAndDown()
	{
		yield return new WaitForSeconds(initialDelay);
		while (!isEnding)
		{
			isUp = true;
			GHTool.MoveTo(gameObject, downPos + new Vector3(0f, popHeight, 0f), popDuration);
			yield return new WaitForSeconds(upTime);
			if (isUp)
			{
				GoDown();
			}
			yield return new WaitForSeconds(downTime);
		}
	}

	private void GoDown()
	{
		isUp = false;
		GHTool.MoveTo(gameObject, downPos, popDuration);
	}

	protected override void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos)
	{
		if (hammerPrefab != null && !isEnding)
		{
			Instantiate(hammerPrefab, theTransform.position, Quaternion.identity);
		}
	}

	public void setHit()
	{
		if (isUp)
		{
			GoDown();
		}
	}

	/// <summary>
	/// The game is about to end: the mole stops popping up and goes down.
	/// </summary>
	public void prepareToDestroy()
	{
		isEnding = true;
		canClick = false;
		GoDown();
	}

	public void endGame()
	{
		Destroy(gameObject);
	}
}
