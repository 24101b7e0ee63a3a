/*
 * Acts as one anchor point of the fibre wire. It damages boss body parts on contact and can
 * stretch its rope to the next point. A hit sets hasCollidedBoss and restarts the named cool-down
 * coroutine, and no further hit counts until that flag is cleared. The manager's removal callback
 * is invoked from OnDestroy with myPointID.
 */
using UnityEngine;
using System.Collections;

public class FibreWireWeaponScript :PassThroughWeaponScript{
	public delegate void RegisterDestroyPointHandler(int myID);
	public GameObject wireGO;
	public GameObject fakeBodyPart;
	public int myPointID;
	
	public RegisterDestroyPointHandler registerDestroyPointHandler;
	public void RescaleRope(GameObject targetGO){
		StartCoroutine(DoRescale(targetGO));
	}
	public override void OnTriggerEnter(Collider iCollider) {	
		if (iCollider.gameObject.tag == GHConst.TAG_BODY_PART && !hasCollidedBoss) {
			SendBossDamage(iCollider);
			hasCollidedBoss = true;
			// StopCoroutine with a name only stops coroutines started by that name, which is why
			// both calls pass a string. A new hit restarts the cool-down from the beginning.
			StopCoroutine("RunHitCoolDownTimer");
			StartCoroutine("RunHitCoolDownTimer");
			DoExplosion (explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, iCollider.gameObject.transform.position);
			GHTool.PlaySound(collideBossSounds[0], transform.position);
			// In the rated-R mode, a hit has a 10 percent chance to sever any part whose name does
			// not contain "head".
			if (Random.value<0.1f && !iCollider.gameObject.name.Contains("head") && GameModel.IsRatedR()) {
				PlayScene.instance.GetBoss().SeverBossLimb(iCollider.gameObject);
			}
			
		}
	}

	public override void OnTriggerStay(Collider iCollider)
	{
		if (activateTriggerStay && iCollider.gameObject.tag == GHConst.TAG_BODY_PART && !hasCollidedBoss && iCollider.gameObject.GetComponent<BodyPart>()!=null) {
			// The Body part is skipped only for staying contact, not for first entry.
			if(iCollider.gameObject.GetComponent<BodyPart>().bodyPartType!=BodyPartType.Body){
				hasCollidedBoss = true;
			SendBossDamage(iCollider);
			hasCollidedBoss = true;
			StopCoroutine("RunHitCoolDownTimer");
			StartCoroutine("RunHitCoolDownTimer");
			DoExplosion (explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, iCollider.gameObject.transform.position);
			GHTool.PlaySound(collideBossSounds, transform.position);
			if (Random.value<0.1f && !iCollider.gameObject.name.Contains("head") && GameModel.IsRatedR()) {
				PlayScene.instance.GetBoss().SeverBossLimb(iCollider.gameObject);
			}
			}
			
		}
	}
	
	IEnumerator DoRescale(GameObject targetGO)
	{
		// Waits 0.3 s, then turns this point toward the target in the z plane only. The target is
		// parented here only while the rope rescales, then unparented.
		yield return new WaitForSeconds(0.3f);
		Quaternion rotation = Quaternion.LookRotation(targetGO.transform.position - this.gameObject.transform.position, new Vector3(0, 0, -1));
		rotation.x = 0f;
		rotation.y = 0f;
		this.transform.rotation = rotation;
		targetGO.transform.parent = this.transform;
		GHScaledRopeScript rope = wireGO.GetComponent<GHScaledRopeScript>();
		rope.EndPoint = targetGO;
		rope.RescaleRope();
		targetGO.transform.parent = null;
	}
	
	protected override void OnDestroy() {
		if (registerDestroyPointHandler != null) {
			registerDestroyPointHandler(myPointID);
		}
		base.OnDestroy();
	}
}
