/*
 * Bat projectile built on the shuriken behaviour. It plays a sound on every trigger hit before the
 * base handling. Two coroutines start each other by name, swinging the wings to ±120 degrees about
 * z and back to 0 every flapTime seconds, until the object is gone. If either wing is unassigned,
 * the chain ends without rotating anything.
 */
using WeaponManagerJSON;
using UnityEngine;
using System.Collections;

public class BatsWeaponScript : ShurikenWeaponScript {
	public GameObject batWingLeft;
	public GameObject batWingRight;
	public float flapTime = 0.125f;

	protected override void Start() {
		base.Start();
		// The first flap starts 0.1 s after spawn.
		StartCoroutine("DelayWingsDown", 0.1f);
	}

	protected void OnTriggerEnter(Collider iCollision) {
		GHTool.PlaySound(collideBossSounds, iCollision.transform.position);
		base.OnTriggerEnter(iCollision);
	}

	private IEnumerator DelayWingsDown(float sleep) {
		if (batWingLeft != null && batWingRight != null) {
			yield return new WaitForSeconds(sleep);

			Vector3 LeftWingAngle = new Vector3(0, 0, 120);
			Vector3 RightWingAngle = new Vector3(0, 0, -120);
			Quaternion LocRot = Quaternion.identity;
			// The angles go through an identity quaternion and are read back as eulerAngles before
			// being passed to RotateTo.
			LocRot.eulerAngles = RightWingAngle;
			GHTool.RotateTo(batWingRight, LocRot.eulerAngles, flapTime);
			LocRot.eulerAngles = LeftWingAngle;
			GHTool.RotateTo(batWingLeft, LocRot.eulerAngles, flapTime);

			StartCoroutine("DelayWingsUp", flapTime);
		}
	}

	private IEnumerator DelayWingsUp(float sleep) {
		if (batWingLeft != null && batWingRight != null) {
			yield return new WaitForSeconds(sleep);
			
			Vector3 LeftWingAngle = new Vector3(0, 0, 0);
			Vector3 RightWingAngle = new Vector3(0, 0, 0);
			Quaternion LocRot = Quaternion.identity;
			LocRot.eulerAngles = RightWingAngle;
			GHTool.RotateTo(batWingRight, LocRot.eulerAngles, flapTime);
			LocRot.eulerAngles = LeftWingAngle;
			GHTool.RotateTo(batWingLeft, LocRot.eulerAngles, flapTime);
			
			StartCoroutine("DelayWingsDown", flapTime);
		}
	}
}
