/*
 * Runs the ice cream truck. StartMovingTruck plays a sound and starts waypoint travel, and the
 * waypoint script's done delegate calls SetTruckAtDestination, which reveals the sign. The cone is
 * revealed separately through ShowIceCreamCone, which the coin script calls. Sign and cone start
 * off-screen and appear by moving to fixed local positions.
 */
using UnityEngine;

public class PlaygroundTruckScript : StageObjectScript 
{
	
	private static Vector3 POS_ICE_CREAM_SIGN = new Vector3(0.140f, 0.290f, 0.001f);
	private static Vector3 POS_ICE_CREAM_CONE = new Vector3 (0.13f, -0.04f, -0.06f);
	
	public AudioClip creationSound;

	public GameObject iceCreamSign;
	public GameObject iceCreamCone;


	protected bool isTruckAtDestination;
	protected WaypointMovingScript waypointMovingScript;

	protected override void Awake()
	{
		base.Awake();
	}
	
	protected override void Start ()
	{
		base.Start ();
		// Start needs a WaypointMovingScript on this object, because the delegate is subscribed
		// without a null check.
		waypointMovingScript = gameObject.GetComponent<WaypointMovingScript>();
		waypointMovingScript.movingWaypointDoneDelegate += SetTruckAtDestination;
		isTruckAtDestination = false;
		
		iceCreamSign.transform.localPosition = GHConst.POS_OFF_SCREEN;
		iceCreamCone.transform.localPosition = GHConst.POS_OFF_SCREEN;

	}
	
	public void StartMovingTruck()
	{
		GHTool.PlaySound (creationSound, gameObject.transform.position);
		
		WaypointMovingScript waypoingMovingScript = gameObject.GetComponent<WaypointMovingScript>();
		if(waypoingMovingScript != null)
		{
			waypoingMovingScript.StartMoving();
		}
	}
	
	public void ShowIceCreamSign()
	{	
		iceCreamSign.transform.localPosition = POS_ICE_CREAM_SIGN;
		iceCreamSign.GetComponent<PlaygroundIceCreamSignScript>().Animate();
		print ("showing ice cream SIGN");
	
	}
	
	public void ShowIceCreamCone() 
	{
		iceCreamCone.transform.localPosition = POS_ICE_CREAM_CONE;
		iceCreamCone.GetComponent<PlaygroundIceCreamConeScript>().Animate();
		print ("showing ice cream cone");
		
		// Completes objective 11 only while that objective is showing.
		if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective11).objectiveState == ObjectiveState.Showing) {
			GameModel.instance.CompleteObjective(ObjectiveID.Objective11);
		}
	}
	
	protected void SetTruckAtDestination()
	{
		isTruckAtDestination = true;
		ShowIceCreamSign();
	}
	
}
