using UnityEngine;
using System.Collections;

/// <summary>
/// Waypoint moving script.
/// This script is used to move any object in between given waypoints.
/// waypoints are the references to the points which must be moved through.
/// moveSpeed refers to the speed of the object in question.
/// Inputs:
///		waypoints: the destination points to move through
///		moveSpeed: how fast you want it to move
/// </summary>
public class WaypointMovingScript : MonoBehaviour {
	
#region delegate
	public delegate void MovingWaypointDoneDelegate();
	public MovingWaypointDoneDelegate movingWaypointDoneDelegate;
#endregion

#region inspector variables
	public Transform[] waypoints;	// The waypoints that the defender will traverse
    public float moveSpeed;			// the speed at which the defender will walk from waypoint to waypoint
#endregion

#region private variables
	protected int currentWaypoint;		// the waypoint we are heading towards. will be updated! Initiallized as 0
	protected Transform theTransform;		// The transform of the object in question. initiallized in start.
#endregion

	
#region outside-accessed functions
	// Use this for initialization
	void Start () {
        theTransform = gameObject.transform; // initiallizes to find the transform component of this object
		// configure waypoints
		currentWaypoint = 0;
		// The object starts on waypoint 0 and heads for waypoint 1 next, so the first waypoint is
		// a start position and is never travelled to. An empty array logs an error and places it
		// at the origin.
		theTransform.position = GetWayPoint(currentWaypoint);
		currentWaypoint += 1;
	}
	
    public void StartMoving()
	{
        StartCoroutine(WaitAndMoveToWaypoint());
	}
#endregion

#region moving coroutine
	// move through each remaining waypoint in turn
	protected IEnumerator WaitAndMoveToWaypoint()
	{
		int i = currentWaypoint;
        while (i < waypoints.Length) // go through each destination waypoint until we arrive at destination.
		{
            // Leg time is distance over speed: 10 units at moveSpeed 5 takes 2 seconds.
            float currentDur = (waypoints[i].transform.localPosition - theTransform.localPosition).magnitude/moveSpeed;
			// Stops the previous leg's tween, which still has about 0.2 seconds to run.
			GHTool.StopAnimation(gameObject);
			GHTool.MoveTo(gameObject, waypoints[i].transform.localPosition, currentDur);
			GHTool.RotateTo(gameObject, waypoints[i].transform.rotation.eulerAngles, currentDur);
            // Waits 0.2 seconds less than the tween, so a 2 second leg moves on after 1.8 seconds.
            yield return new WaitForSeconds(currentDur - 0.2f);
			i++;
		}

		// This must be assigned before the last leg ends, because it is invoked without a null
		// check.
		movingWaypointDoneDelegate();
	}
#endregion

#region Get-er
	/// <summary>
	/// Gets the Waypoint at the indicated index.
	/// </summary>
	/// <returns>
	/// The Waypoint at the indicated index.
	/// </returns>
	/// <param name='iWaypointIndex'>
	/// the global index of the waypoing.
	/// </param>
	protected Vector3 GetWayPoint(int iWaypointIndex)
	{
		if(iWaypointIndex < waypoints.Length)
		{
			return waypoints[iWaypointIndex].transform.position;
		}
		Debug.LogError("Waypoint Index is out of bound!");
		return Vector3.zero;
	}
	
#endregion
}
