/*
 * Spawns numOfBirds from birdyPrefab as children of this object. It picks a random entry of
 * birdLocations as the shared target and repicks it every changeLocationDelay seconds. The target
 * is static, so GetNextLocation can read it without an instance.
 */
using UnityEngine;
using System.Collections;

public class BirdyManager : MonoBehaviour {

	public Vector3[] birdLocations;
	public GameObject birdyPrefab;
	
	public int numOfBirds = 10;
	public float changeLocationDelay = 5f;
	
	/// <summary>
	/// Static, so with several managers the most recent switch sets the target for all of them.
	/// </summary>
	protected static Vector3 currrentLocation = new Vector3(0f,0f,0f);
	
	// Use this for initialization
	public void Start () {
		SwitchRandLocation();
		
		for ( int i=0; i < numOfBirds; i++ ) {
			CreateBirdy();
		}
		
		StartCoroutine(changeLocation(changeLocationDelay));
	}
	
	
	// Update is called once per frame
	public void Update () {
	
	}
	
	private void CreateBirdy() {
		GameObject newObject = WeaponManagerHandler.InstantiateWeapon(birdyPrefab);
		
		if ( newObject != null ) {
			newObject.transform.parent = transform;
		}
	}
	
	// Birdy's should try to fly towards the BirdManager
	public static Vector3 GetNextLocation() {		
		return currrentLocation;
	}
	
	public void SwitchRandLocation() {
		// The integer Random.Range excludes its maximum, giving 0 to Length - 1; an empty array
		// throws here.
		int index = Random.Range(0,birdLocations.Length);
		currrentLocation = birdLocations[index];
	}
	
	protected IEnumerator changeLocation(float delay) {
		yield return new WaitForSeconds(delay);
		SwitchRandLocation();
		// Each run schedules the next one, reading changeLocationDelay afresh.
		StartCoroutine(changeLocation(changeLocationDelay));
	}
}
