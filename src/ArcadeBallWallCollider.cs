/*
 * Disables the ball's collider when this object enters a trigger named TopWall, and re-enables it
 * on entering any other trigger.
 */
using UnityEngine;

public class ArcadeBallWallCollider : MonoBehaviour {
	public GameObject ball;
	
	
	protected virtual void OnTriggerEnter(Collider iCollider){
		if (iCollider.name.Contains("TopWall") && ball != null) {
			ball.collider.enabled = false;
		}
		else if (!iCollider.name.Contains("TopWall") && ball != null) {
			ball.collider.enabled = true;
		}
	}
}
