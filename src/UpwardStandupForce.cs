using UnityEngine;

public class UpwardStandupForce : MonoBehaviour {
	private double timestamp;
	public float StandUpForce = 200f;
	public double updateTime = 0.2;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Pushes upward roughly once every updateTime seconds; 0.2 gives about five pushes a
		// second.
		if (Time.fixedTime - timestamp > updateTime)
		{
			timestamp = Time.time;
			gameObject.rigidbody.AddForce(0, StandUpForce, 0, ForceMode.Acceleration);
		}
	}
}
