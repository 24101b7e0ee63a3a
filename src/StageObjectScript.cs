/*
 * Base class for touchable stage objects. It turns touch events from TouchAction into three
 * independent callbacks that subclasses override: ClickAction, SwipeAction and
 * ApplyStageObjectAction. Each is gated by its own flag, so one touch can trigger several. The
 * click window is closed by the EndClickingSoon coroutine, and the swipe window uses swipeTimer,
 * counted down in Update.
 */
using UnityEngine;
using System.Collections;

public class StageObjectScript : MonoBehaviour {
	protected const float MAX_SWIPE_TIME = 0.3f;
	protected const float MAX_SWIPE_DISTANCE = 0.005f;	
	protected const float SWIPE_NORMALIZE_FACTOR = 40.0f;
	protected Transform theTransform;
	private bool isClicking = false;
	public bool canClick = true;
	public bool canSwipe = false;
	protected float swipeTimer = 0.0f;
	public bool canApplyStageObject = false;
	public bool canHaveRemains = false;
	
	protected virtual void Awake() {
		theTransform = transform;
	}
	
	// Use this for initialization
	protected virtual void Start () {
		
	}
	
	// Update is called once per frame
	protected virtual void Update () {
		if (canSwipe && swipeTimer >= 0) {
			// The countdown stops just below zero, and any value at or below zero means the swipe
			// window has closed.
			swipeTimer -= Time.deltaTime;
		}
	}
	
	public virtual void TouchAction (GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iCurrentPos, TouchType iTouchType) {
		
		if (canClick) {
			if (iTouchType == TouchType.OnBegan) {
				isClicking = true;
				StopCoroutine("EndClickingSoon");
				StartCoroutine("EndClickingSoon");
			}
			else if (iTouchType == TouchType.OnEnded) {
				if (isClicking) {
					// A click needs the touch to end within 0.2 s of starting and to move less
					// than about 0.07 units, since the squared distance must stay below 0.005.
					if ((iCurrentPos - iBeganPos).sqrMagnitude < MAX_SWIPE_DISTANCE) {
						isClicking = false;
						ClickAction(iBeganPos, iCurrentPos);
					}
				}
			}
		}
		if (canSwipe) {
			if (iTouchType == TouchType.OnBegan) {
				swipeTimer = MAX_SWIPE_TIME;
			}
			else if (iTouchType == TouchType.OnEnded) {
				if (swipeTimer > 0) {
					float distSqr = (iCurrentPos - iBeganPos).sqrMagnitude;
					// Speed is squared distance over squared elapsed time, scaled by 1/40 and
					// capped at 1. A 0.2-unit drag in 0.2 s gives 0.04 / 0.04 / 40 = 0.025, while
					// 1 unit in 0.1 s gives 2.5 and is capped.
					float swipeSpeed = distSqr / Mathf.Pow(MAX_SWIPE_TIME - swipeTimer, 2);			
					swipeSpeed /= SWIPE_NORMALIZE_FACTOR;
					if (swipeSpeed > 1f) {
						swipeSpeed = 1.0f;
					}
					
					Vector2 swipeDirVec = (Vector2)(iCurrentPos - iBeganPos).normalized;
					SwipeAction(swipeDirVec, swipeSpeed);
				}
				
			}
		}
		if (canApplyStageObject) {
			if (iTouchType == TouchType.OnBegan) {
				print("stage obj:" + gameObject.name);
				PlayScene.instance.StartDraggingDots((Vector2)theTransform.position, false);
			}
			else if (iTouchType == TouchType.OnEnded) {
				// The object under the finger at release is passed on, so the subclass can apply
				// this object to it.
				ApplyStageObjectAction(iTouchedGO);
			}
		}
		
	}

	private IEnumerator EndClickingSoon() {
		yield return new WaitForSeconds(0.2f);
		isClicking = false;
	}
	
	protected virtual void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos) {

	}
	
	protected virtual void SwipeAction(Vector2 iSwipeNormalizedDirection, float iSwipeForce) {

	}
	
	protected virtual void ApplyStageObjectAction (GameObject iTouchedStageObject) {
		
	}
}
