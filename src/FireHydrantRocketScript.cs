/*
 * Attaches a rocket-force object to the boss when its own AutoDestroyObject fires the destroy
 * callback. The object is spawned at the boss body's position and rotation and parented to it. It
 * is held by a FixedJoint to the body's rigidbody, and the joint breaks under a force above 13500.
 * Two coroutines are also defined: one turns an object toward each next path node, and one makes
 * the boss colliders triggers for a set time.
 */
using UnityEngine;
using System.Collections;

public class FireHydrantRocketScript : MonoBehaviour {
	public GameObject rocketForce;
	void Start () {
		gameObject.GetComponent<AutoDestroyObject>().destroyObjectCall += destroyObjectCallHandler;
	}
	
	IEnumerator setMovePathRotations(float time, Vector3[] pathNodes, GameObject gameGO){
		// The interval splits the total time over the path's segments. Worked example: 5 nodes
		// over 2 s gives 0.5 s. Each interior node then turns the object toward the following
		// node.
		float nodeInterval = time/(pathNodes.Length-1);
		for(int i=1;i<pathNodes.Length-1;i++){
			yield return new WaitForSeconds(nodeInterval);
			Vector3 Target = pathNodes[i+1] - gameGO.gameObject.transform.position;
			Quaternion rotation = Quaternion.LookRotation(Target, new Vector3(0,0,-1));
			rotation.x = 0f;
			rotation.y = 0f;
			gameGO.transform.rotation = rotation;
		}
	}

	IEnumerator setBossTriggers(float itime, BossScript theBoss){
		// Boss colliders stay triggers for itime seconds, then return to solid.
		theBoss.SetCollidersTrigger(true);
		yield return new WaitForSeconds(itime);
		theBoss.SetCollidersTrigger(false);
	}
	
	public void destroyObjectCallHandler () {
		BossScript theBoss = PlayScene.instance.GetBoss();
		GameObject fShrocket = Instantiate(rocketForce) as GameObject;
		Quaternion tmpRotation = theBoss.body.gameObject.transform.rotation;
		
		fShrocket.gameObject.transform.rotation = tmpRotation;
		fShrocket.gameObject.transform.position = theBoss.body.gameObject.transform.position;
		fShrocket.gameObject.transform.parent = theBoss.body.gameObject.transform;
		
		FixedJoint myJoint = fShrocket.AddComponent<FixedJoint>();
		
		myJoint.connectedBody = theBoss.body.gameObject.rigidbody;
		myJoint.breakForce = 13500;
	}
}
