/*
 * On detonation, pushes the rigidbody with a 100 impulse along its current horizontal travel
 * direction.
 */
using UnityEngine;

using GHTools;


public class GarageCarHeadLightScript : DetonatableObjectScript {
	

	public override void DetonateNow()
	{
		if (rigidbody.velocity.x > 0)
			rigidbody.AddForce (100, 0, 0, ForceMode.Impulse);
		else
			rigidbody.AddForce (-100, 0, 0, ForceMode.Impulse);
	}
}
