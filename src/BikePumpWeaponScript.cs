/*
 * Drives a dragged pump that, after touching a boss body part for bossAttachDelay seconds, moves
 * the boss head onto bossAttachPoint and joins them with a FixedJoint that breaks above 3500
 * force. Leaving contact before the delay cancels the attach.
 */
using UnityEngine;
using System.Collections;

public class BikePumpWeaponScript : PointTowardsBossActionMeleeWeapon {
	public float bossAttachDelay = 1f;
	public GameObject bossAttachPoint;
	private BossScript boss;
	private FixedJoint theJoint;
	
	private bool canAttack = true;
	
	protected override void Update() {
		base.Update();
		
		// The boss is looked up each frame until one exists.
		if (boss == null) {
			boss = PlayScene.instance.GetCurrentBoss();
		}
	
	}
	
	
		
	protected void OnCollisionEnter(Collision iCollision) {

		if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART && !hasCollided && IsBeingDragged) {			
			// Started by name so that OnCollisionExit can cancel it with StopCoroutine by the same
			// name.
			StartCoroutine("WaitAndAttachToBoss",iCollision);
			hasCollided = true;
		}
		
				
	}
	
	protected void OnCollisionExit(Collision iCollision) {
		if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART  && hasCollided && IsBeingDragged ) {	
			StopCoroutine("WaitAndAttachToBoss");
			hasCollided = false;
		}
	}
	
	private IEnumerator WaitAndAttackBoss() {
		canAttack = false;
		yield return new WaitForSeconds(hitCoolDownTime);
		canAttack = true;
	}
	
	private IEnumerator WaitAndAttachToBoss(Collision iCollision) {
		yield return new WaitForSeconds(bossAttachDelay);
		// No attach happens while the boss is in its tutorial state.
		if ( boss != null && boss.bossState != BossState.Tutorial ) {
			Debug.Log ("Attaching to boss");
			AttachBoss(boss.head.gameObject);	
		}
	}
	
	public void AttachBoss(GameObject bossGO) {
		// Only one joint is ever created; later calls do nothing.
		if ( theJoint == null ) {
			Vector3 headPos = bossAttachPoint.transform.position;
			headPos.z = bossGO.transform.position.z;
			bossGO.transform.position = headPos;
			
			Quaternion headRot = bossGO.transform.rotation;
			// This zeroes the raw quaternion z component, not an Euler angle.
			headRot.z = 0f;
			bossGO.transform.rotation = headRot;
			
			theJoint = gameObject.AddComponent<FixedJoint>() as FixedJoint;
			theJoint.breakForce = 3500f;
			
			theJoint.connectedBody = bossGO.gameObject.rigidbody;
		}
	}
	
}
