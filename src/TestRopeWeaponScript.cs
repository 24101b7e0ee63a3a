/*
 * Draws a rope through a chain of section objects with a LineRenderer, refreshing point i from
 * section i at most once every updateRate seconds.
 */
using UnityEngine;

public class TestRopeWeaponScript : MonoBehaviour {
	public GameObject[] ropeSections;
	private LineRenderer theRenderer;
	protected double timestamp;
	public double updateRate = 0.02f;

	// Use this for initialization
	void Start () {
		theRenderer = gameObject.GetComponent<LineRenderer>();
		// Start uses the object's own position for point 0 and skips section 0; Update later
		// overwrites point 0 with section 0.
		theRenderer.SetPosition (0, transform.position);
		for (int i = 1; i < ropeSections.Length; i++) {
			theRenderer.SetPosition(i, ropeSections[i].gameObject.transform.position);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.fixedTime - timestamp > updateRate) {
			timestamp = Time.time;
			for (int i = 0; i < ropeSections.Length; i++) {
				theRenderer.SetPosition(i, ropeSections[i].gameObject.transform.position);
			}
		}
	}
}
