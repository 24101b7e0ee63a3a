/*
 * When the left speaker breaks, it resets its rotation, widens the hinge limits to -90 through 90
 * with a light damper, lowers the sphere collider and the sound wave point, and moves to layer 14.
 */
using UnityEngine;

public class HighSchoolLeftSpeakerScript : HighSchoolSpeakerScript {

	protected override void DestroyWorkingSpeaker() {
		base.DestroyWorkingSpeaker();
		
		// reset back to normal state
		transform.rotation = Quaternion.identity;
		
		// Hinge joint's values
		HingeJoint hj = GetComponent<HingeJoint>();
		JointLimits jl = hj.limits;
		jl.max = 90f;
		jl.min = -90f;
		JointSpring js = hj.spring;
		js.damper = 0.1f;
		hj.limits = jl;
		hj.spring = js;
		
		// Collider
		SphereCollider sc = GetComponent<SphereCollider>();
		Vector3 cv = sc.center;
		cv.y = -0.23f;
		sc.center = cv;
		
		Vector3 wavePos = soundWaveTran.position;
		
		wavePos.y -= 0.45f;
		soundWaveTran.position = wavePos;
		
		gameObject.layer = 14;
	}
}
