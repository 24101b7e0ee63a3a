/*
 * Fire hydrant weapon that, two seconds after Start, knocks its cap off with physics, turns on its
 * water emitters and looping sound, and arms the child trigger box so it can damage the boss.
 * Start passes this weapon's level to the trigger box through InitWeaponScript. On its own, the
 * first collision decides a side check. If that collision is with a boss body part, the script
 * watches for five seconds whether the hydrant touches anything other than body parts or the cap.
 * If it does not, and Objective59 is showing, that objective is completed.
 */
using UnityEngine;
using System.Collections;

public class FireHydrantWeaponScript : WeaponScript {

	public GameObject[] PSList;
	public GameObject HydrantCap;
	public GameObject FireHydrantTriggerBox;
	public AudioClip WaterSplash;

	protected override void Start () {
		base.Start();
		for(int i =0; i < PSList.Length; i++){
			// Emitters stay off until HydrantPop turns them on.
			PSList[i].GetComponent<ParticleEmitter>().emit = false;
		}
		FireHydrantTriggerBox.GetComponent<WeaponScript>().InitWeaponScript(FireHydrantTriggerBox.transform.position, weaponLevelInInt);
		
		StartCoroutine(HydrantPop());
	}
	
	
	bool balancingOnHead = false; // to track if the hydrant is balancing on the head.
	bool firstCollision = true;
	bool stillGood = true;
	IEnumerator HydrantPop() {
		
			yield return new WaitForSeconds(2);
			for(int i=0; i < PSList.Length; i++){
				PSList[i].GetComponent<ParticleEmitter>().emit = true;
			}
			
			HydrantCap.transform.parent = null;
			HydrantCap.GetComponent<Rigidbody>().isKinematic = false;
			HydrantCap.GetComponent<Rigidbody>().useGravity = true;
			HydrantCap.rigidbody.AddForce(new Vector3((Random.Range(-1, 1)), 5, 0) * 100, ForceMode.VelocityChange);
			GHTool.PlaySound(WaterSplash);
			GetComponent<AudioRepeatScript>().StartLoop();
			
			// Both trigger-box flags are set only after the pop, so the box's damage begins
			// together with the water.
			FireHydrantTriggerBox.GetComponent<FireHydrantTriggerBoxWeaponScript>().activateTriggerStay = true;
			FireHydrantTriggerBox.GetComponent<FireHydrantTriggerBoxWeaponScript>().canAttack = true;
	}
	
	protected override void OnCollisionEnter(Collision iCollision){
		base.OnCollisionEnter(iCollision);
		
		// Only the very first collision decides whether the five-second balancing check runs at
		// all.
		if(firstCollision){
			firstCollision = false;
			if(iCollision.gameObject.tag == GHConst.TAG_BODY_PART ){ //if the hydrant lands on the head or body.
				print("Landed On the Head");
				balancingOnHead = true;
				StartCoroutine(BalacningOnHead());
			}
		}
		// Any touch with a non-body-part object other than the cap during those five seconds
		// spoils the objective.
		if(balancingOnHead && iCollision.gameObject.tag != GHConst.TAG_BODY_PART && iCollision.gameObject.name != "HydrantCap"){
				print("Hit " + iCollision.gameObject.name);
				stillGood = false;
		}
	}
	
	IEnumerator BalacningOnHead() {
		yield return new WaitForSeconds(5);
		balancingOnHead = false;
		if(stillGood == true){
			if(GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective59).objectiveState == ObjectiveState.Showing){
				GameModel.instance.CompleteObjective(ObjectiveID.Objective59);
			}
		} else {
			print("Not Good");
		}
	}
	
}
