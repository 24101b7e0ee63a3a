/*
 * Stretches this object between StartPoint and EndPoint like a rope by moving it and setting its Y
 * scale. When autoScale is on, Update reruns the rescale about once per updateRate, choosing the
 * world-space version if worldScale is set. RetractRope collapses the Y scale to zero.
 */
using UnityEngine;

public class GHScaledRopeScript : MonoBehaviour
{
	public GameObject StartPoint;
	public GameObject EndPoint;
	
	public float localYOffset;
	public float offSetScale = 12.0f;
	
	public float pointBetween = 0.5f;
	
	private double timestamp;
	public double updateRate = 0.2;
	
	public bool autoScale;
	public bool worldScale;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Throttles rebuilding. With the default 0.2, the rope is rescaled at intervals of roughly
		// 0.2 seconds rather than every frame.
		if(Time.fixedTime - timestamp > updateRate && autoScale)
		{
			timestamp =Time.time;
			if(worldScale)
			RescaleRopeWorld();
			else
			RescaleRope();
		}
	}
	
	/// <summary>
	/// Moves the rope to half the start-to-end offset and sets Y scale to 0, hiding its length
	/// until the next rescale.
	/// </summary>
	public void RetractRope()
	{
		Vector3 tmpPos = (EndPoint.transform.localPosition - StartPoint.transform.localPosition)*0.5f;
		tmpPos.x = 0;
		tmpPos.y += StartPoint.transform.localPosition.y + localYOffset;
		tmpPos.z = 0.0015445350110530853515625f;
		gameObject.transform.localPosition = tmpPos;
		
		Vector3 tmpScale = transform.localScale;
		tmpScale.x = 1;
		tmpScale.y = 0;
		tmpScale.z = 1;
		transform.localScale = tmpScale;
	}
	
	public void RescaleRope()
	{
		// Only y of the blended point survives: x is zeroed and z is forced to a fixed value,
		// keeping the rope on one vertical line in the parent's space.
		Vector3 tmpPos = (EndPoint.transform.localPosition + StartPoint.transform.localPosition)*pointBetween;
		tmpPos.x = 0;
		tmpPos.y += StartPoint.transform.localPosition.y + localYOffset;
		tmpPos.z = 0.0015445350110530853515625f;
		gameObject.transform.localPosition = tmpPos;

		 double xDiff = StartPoint.gameObject.transform.position.x - EndPoint.gameObject.transform.position.x;
	     double yDiff = StartPoint.gameObject.transform.position.y - EndPoint.gameObject.transform.position.y;
	     double distSqrt = xDiff * xDiff + yDiff * yDiff;
	     double sizeOfTexture = 0.015625;
         // World distance divided by 0.015625 (1/64) gives the Y scale, then offSetScale is added.
         // With defaults, points one unit apart give 64 + 12 = 76.
         double scaleLength = Mathf.Sqrt((float)distSqrt) / sizeOfTexture;

        Vector3 tmpScale = transform.localScale;
        tmpScale.x = 1;
        tmpScale.y = (float)(1*scaleLength)+offSetScale;
        tmpScale.z = 1;
        transform.localScale = tmpScale;
	}
	
	public void RescaleRopeWorld()
	{
		Vector3 tmpPos = (EndPoint.transform.position + StartPoint.transform.position)*0.5f;
		gameObject.transform.position = tmpPos;
		
		Quaternion tmpQ = Quaternion.LookRotation(EndPoint.transform.position-StartPoint.transform.position,new Vector3(0,0,-1));
		tmpQ.x = 0;
		tmpQ.y = 0;
		transform.rotation = tmpQ;
		
		
		 double xDiff = StartPoint.gameObject.transform.position.x - EndPoint.gameObject.transform.position.x;
	     double yDiff = StartPoint.gameObject.transform.position.y - EndPoint.gameObject.transform.position.y;
	     double distSqrt = xDiff * xDiff + yDiff * yDiff;
	     double sizeOfTexture = 0.015625;
         double scaleLength = Mathf.Sqrt((float)distSqrt) / sizeOfTexture;

        Vector3 tmpScale = transform.localScale;
        tmpScale.x = 1;
        tmpScale.y = (float)(1*scaleLength)+offSetScale;
        tmpScale.z = 1;
        transform.localScale = tmpScale;
	}
}
