/*
 * Drives a swipeable ball in the arcade hoop game. A swipe pushes the ball, and trigger contacts
 * with the hoop parts and the bottom wall drive a scoring multiplier. A restartable timer destroys
 * the ball's parent object after destroyTime seconds without a swipe. The fields scored, hitTop
 * and currMult carry state between swipes and trigger events.
 */
using UnityEngine;
using System.Collections;

public class ArcadeBallStageObjectScript : StageObjectScript {
	public GameObject ball;
	public AudioClip scoreSound;
	public GameObject createPS = null;
	public GameObject destroyPS = null;
	protected bool scored;
	protected bool hitTop = false;
	public int maxMult = 10;
	public float destroyTime = 10;
	protected int currMult = 1;
	
	// Use this for initialization
	protected override void Start () {
		base.Start();
		
		if (createPS != null) {
			PlayScene.instance.InstantiateManagedGO(createPS, transform.position, Quaternion.identity);
		}
		
		// Started by name so that SwipeAction can stop it and start it again.
		StartCoroutine("destroyTimed");
	}
	
	protected override void SwipeAction(Vector2 iSwipeNormalizedDirection, float iSwipeForce){
		scored = false;
		
		
		// Weak swipes are boosted tenfold before the cap at 1: 0.04 becomes 0.4, while 0.3 becomes
		// 3 and is capped to 1. The resulting velocity change is therefore at most 7 units per
		// second.
		if (iSwipeForce < 0.5f) {
			iSwipeForce *= 10f;
		}
		if (iSwipeForce > 1.0f) {
			iSwipeForce = 1.0f;
		}
		base.SwipeAction(iSwipeNormalizedDirection, iSwipeForce);
		if (ball != null) {
			ball.rigidbody.AddForce((Vector3)(iSwipeNormalizedDirection * iSwipeForce * 7f), ForceMode.VelocityChange);
		}
		// Restarting the coroutine makes the destroyTime countdown run from the latest swipe.
		StopCoroutine("destroyTimed");
		StartCoroutine("destroyTimed");
	}
	
	protected virtual void OnTriggerEnter (Collider iCollider) {
		// A basket only counts when HoopTop was entered first, so entering the bottom trigger on
		// its own does nothing.
		if (iCollider.name.Contains("HoopBottom") && hitTop == true) {
			hitTop = false;
			if (PlayScene.instance.GetCurrentStage().gameObject.GetComponent<ArcadeStageScript>() != null) {
				PlayScene.instance.GetCurrentStage().gameObject.GetComponent<ArcadeStageScript>().arcadeUpdateScore(currMult);
			}
			
			if (scoreSound != null) {
				GHTool.PlaySound(scoreSound, transform.position);
			}
			
			// The score reported above uses the multiplier before it is raised here, and the raise
			// stops at maxMult.
			if (currMult < maxMult) {
				currMult++;
			}
			
			scored = true;
			
			// Coins are currMult / 2 in integer division after the raise. The first basket in a
			// row pays 1 coin. The third raises the multiplier to 4 and pays 2, and if Objective37
			// is showing it completes that objective.
			GameModel.instance.AddCoins(currMult / 2, IncomeType.None);
			
			//gives objective reward
			if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective37).objectiveState == ObjectiveState.Showing) {
				if (currMult > 3) {
					GameModel.instance.CompleteObjective(ObjectiveID.Objective37);
				}
			}
			
		}
		else if (iCollider.name.Contains("HoopTop")) {
			hitTop = true;	
		}
		else if (iCollider.name.Contains("BottomWall")) {
			hitTop = false;
			// Reaching the bottom wall without a basket since the last swipe resets the multiplier
			// to 1.
			if (scored == false) {
				currMult = 1;
			}
		}
	}
	
	private IEnumerator destroyTimed() {
		// A zero or negative destroyTime keeps the ball forever.
		if (destroyTime <= 0) {
			yield break;
		}
		yield return new WaitForSeconds(destroyTime);
		
		if (destroyPS != null) {
			PlayScene.instance.InstantiateManagedGO(destroyPS, transform.position, Quaternion.identity);
		}
		
		Destroy(transform.parent.gameObject); //used to destroy this item
	}
}
