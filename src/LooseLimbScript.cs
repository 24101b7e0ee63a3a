using UnityEngine;
using System.Collections;

public class LooseLimbScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Waits 0.4 seconds short of iWaitTime and then moves the limb over 0.3 seconds, so it reaches
	/// the boss limb about 0.1 seconds before iWaitTime.
	/// </summary>
	public IEnumerator DoMoveLimbsToBoss(GameObject iLimb, GameObject iBossLimb, float iWaitTime)
	{
		GameObject limbHolder = iBossLimb;
		yield return new WaitForSeconds(iWaitTime-0.4f);
		GHTool.MoveTo(iLimb, limbHolder.transform.position, 0.3f);
		yield return new WaitForSeconds(0.3f);
	}
	
}
