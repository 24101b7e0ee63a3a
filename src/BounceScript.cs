/*
 * Each frame adds elapsed time to a timer, and once it passes bounceTime the object eases by
 * bounceAmount and the offset's sign flips, so it swings back and forth; autostart makes the first
 * move happen at once.
 */
using UnityEngine;

public class BounceScript : MonoBehaviour {
	protected float bounceTimer;
	public float bounceTime = .5f;
	public Vector3 bounceAmount = Vector3.zero;
	public bool autostart = true;
	
	// Use this for initialization
	void Start () {
		if(autostart) {
			bounceTimer = bounceTime;
		}
	}
	
	// Update is called once per frame
	void Update () {
		bounceTimer += Time.deltaTime;
		if(bounceTimer > bounceTime) {
			GHTool.MoveBy(gameObject, bounceAmount, bounceTime, 0, EZAnimation.EASING_TYPE.SinusoidalOut, null, null);
			bounceTimer = 0;
			bounceAmount *= -1;
		}
	}
}
