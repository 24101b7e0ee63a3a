/*
 * Grapple hook tip: while it is active, a hit on a boss body part deals damage and pins the hook
 * to that part with a FixedJoint. EndGrapple or the end of grappleTime releases it.
 */
using UnityEngine;
using System.Collections;

public class GrappleChainsawHookScript : PassThroughWeaponScript {

	public bool isActive;
	public GameObject DragTo;
	public int pullForce=5000;
	public float grappleTime=2;
	FixedJoint theJoint;
	
	public override void OnTriggerEnter(Collider iCollider) {
		if (isActive && iCollider.gameObject.tag == GHConst.TAG_BODY_PART) 
		{
			this.SendBossDamage(iCollider);
			this.DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, iCollider.gameObject.transform.position);
			GHTool.PlaySound(collideBossSounds,transform.position);
			// Only one joint exists at a time; later hits while attached only deal damage.
			if (theJoint == null) 
			{
				theJoint = gameObject.AddComponent<FixedJoint>();
				theJoint.breakForce = 3500f;
				theJoint.connectedBody = iCollider.gameObject.rigidbody;
				StartCoroutine(BreakGrapple());
			}
		}
	}
	
	public void EndGrapple()
	{
		if (theJoint != null) 
		{
			FixedJoint obsoleteJoint = theJoint;
			// Clearing the body and then the field lets the next hit attach anew.
			obsoleteJoint.connectedBody = null;
			theJoint = null;
			DestroyObject(obsoleteJoint);
		}
	}
	
	IEnumerator BreakGrapple()
	{
		yield return new WaitForSeconds(grappleTime);
		EndGrapple();
	}
}
