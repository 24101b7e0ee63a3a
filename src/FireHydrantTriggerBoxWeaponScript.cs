/*
 * Trigger-volume weapon that damages a boss's body parts on contact and, once enough hits arrive
 * quickly, pins the boss to itself with a joint and then sends it off on a rocket. OnTriggerStay
 * raises HitCount while the HitDiminish coroutine lowers it, so only rapid hits push it past
 * maxHitCount. Crossing that limit calls MakeBossFat and changeEntireBossColour and then
 * AttachBoss. AttachBoss starts BreakHold, which after holdBossTime detaches the boss, calls
 * AttachRocketToBoss and later clears the boss's isBossDrasticEffect flag. canAttack starts false
 * and is switched on from outside, so OnTriggerEnter deals no damage until then.
 */
using UnityEngine;
using System.Collections;

public class FireHydrantTriggerBoxWeaponScript : PassThroughWeaponScript {
	
	private FixedJoint theJoint;
	/// <summary>
	/// Rises by one per counted OnTriggerStay hit and falls by one every hitDiminishRate seconds;
	/// with rate 0.5 and maxHitCount 10, the hold starts when the net count reaches 11.
	/// </summary>
	private int HitCount = 0;
	public int maxHitCount = 10;
	public float hitDiminishRate = 0.5f;
	public float holdBossTime = 3f;
	/// <summary>
	/// Gates OnTriggerEnter damage; each hit clears it and DelayNextAttack restores it 0.5 s later,
	/// so contact hits are at least half a second apart.
	/// </summary>
	public bool canAttack = false;
	public int growSize = 7;
	public float bossSizeGrowRate = 0.05f;
	public float bossSizeShrinkRate = 0.05f;
	public GameObject rocketEmmiterPS;
	public AudioClip launchBossSound;
	
	protected override void Start() {
		base.Start();
		// Runs for the life of the object, so HitCount keeps falling between hits, stopping at
		// zero.
		StartCoroutine(HitDiminish());
	
	}
	
	public override void OnTriggerEnter(Collider iCollider){
		if(iCollider.gameObject.tag == GHConst.TAG_BODY_PART && canAttack){
			SendBossDamage(iCollider);
			canAttack = false;
			StartCoroutine(DelayNextAttack());
			DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, iCollider.gameObject.transform.position);
			GHTool.PlaySound(collideBossSounds, transform.position);
		}
	}
	
	protected IEnumerator DelayNextAttack(){
		yield return new WaitForSeconds(.5f);
		canAttack = true;
	}
	
	public override void OnTriggerStay(Collider iCollider)
	{
		if(activateTriggerStay){
			if(iCollider.gameObject.tag == GHConst.TAG_BODY_PART){
				// The flag is set before anything else, so later stay frames skip this whole block
				// while it remains true.
				if(!hasCollidedBoss)
				{
					hasCollidedBoss = true;
					
					SendBossDamage(iCollider);
					
					StartCoroutine(RunHitCoolDownTimer());
					
					DoExplosion( explosionPSOnBossPrefab[weaponLevelInInt],
					                explosionForce,
					                explosionTorque,
					                explosionRadius,
					                explosionUpwardMult,
					                iCollider.gameObject.transform.position );
					GHTool.PlaySound(collideBossSounds, transform.position); 
					
					HitCount++;
					
					// theJoint == null keeps an already held boss from being grabbed again; the
					// isBossDrasticEffect check below also blocks a new hold until BreakHold
					// clears it 0.2 s after launch.
					if(HitCount > maxHitCount && theJoint == null){
						BossScript BS;
						BS = iCollider.gameObject.GetComponent<BodyPart>().bossScript; 
						
						if(!BS.IsBossDead() && BS.isBossDrasticEffect == false){
						
							BS.isBossDrasticEffect = true; // make the boss Grow no matter what;
							BS.MakeBossFat(growSize, bossSizeGrowRate, holdBossTime, bossSizeShrinkRate);
							BS.changeEntireBossColour(new Color(.3f, .8f, 1f, 1), 3f, true, true, 7f);
						
						AttachBoss(BS.body.gameObject);
						}
					}
				}
			}
		}
	}
	
	public void AttachBoss(GameObject bossGO){
		if(theJoint == null){
			Vector3 BossPos = gameObject.transform.position;
			// The boss keeps its own z depth but is snapped to this box's x and y before the
			// FixedJoint locks their relative position.
			BossPos.z = bossGO.transform.position.z;
			bossGO.transform.position = BossPos;
			
			Quaternion BossRot = bossGO.transform.rotation;
			BossRot.z = 0;
			bossGO.transform.rotation = BossRot;
			
			theJoint = gameObject.AddComponent <FixedJoint>();
			// With a break force of 3500, a hard enough push can tear the joint before BreakHold
			// runs.
			theJoint.breakForce = 3500;
			theJoint.connectedBody = bossGO.gameObject.rigidbody;
			
			StartCoroutine(BreakHold());
		}
	}
	
	public void DettachBoss(){
		// The field is cleared before the component is destroyed, so code that checks theJoint
		// sees no joint at once instead of after Unity's end-of-frame destroy.
		FixedJoint currentJoint = theJoint;
		if(currentJoint != null){
			currentJoint.connectedBody = null;
			theJoint = null;
			DestroyObject(currentJoint); 
		}
	}
	
	public void AttachRocketToBoss()
	{
		// The boss's colliders become triggers here, and setBossTriggers turns them back to solid
		// once the flight time has passed.
		BossScript BS = PlayScene.instance.GetBoss();
		BS.SetCollidersTrigger(true);
		GameObject posHeadGO = BS.head.gameObject;
		
		GameObject tempRocketGO = Instantiate(rocketEmmiterPS) as GameObject;
		Vector3 PosPlayGameObjToHead = posHeadGO.transform.position;
		PosPlayGameObjToHead.z = -0.2f;
		tempRocketGO.gameObject.transform.position = PosPlayGameObjToHead;
		
		Quaternion RotPlayGameObjToHead = posHeadGO.transform.rotation;
		tempRocketGO.gameObject.transform.rotation = RotPlayGameObjToHead;
		
		
		FixedJoint tempFixedJoint = tempRocketGO.AddComponent<FixedJoint>();
		tempFixedJoint.connectedBody = posHeadGO.gameObject.rigidbody;
		tempFixedJoint.breakForce = 13500;
		
		
		// Path nodes are used as offsets: each one is shifted by the head's position, so the
		// flight starts from wherever the head is.
		Vector3[] tvPath = iTweenPath.GetPath("FireHydrantFlyPath1");
		for(int i =0; i < tvPath.Length; i++){
			tvPath[i] +=  posHeadGO.transform.position;
		}
		
		float time = 3;
		iTween.MoveTo(tempRocketGO, iTween.Hash(
												"path", tvPath,
												"easetype", iTween.EaseType.linear,
												"time", time
												));
		
		// Both coroutines run on the rocket's FireHydrantRocketScript, so they outlast this hold
		// and stop if the rocket is destroyed.
		tempRocketGO.gameObject.GetComponent<FireHydrantRocketScript>().StartCoroutine(setBossTriggers(time, BS));
		
		// Rotation updates are spread over 3.3 s while the move itself takes 3 s.
		tempRocketGO.gameObject.GetComponent<FireHydrantRocketScript>().StartCoroutine(setMovePathRotations((time+.3f), tvPath, tempRocketGO));
			
			
 	}
	
	IEnumerator setMovePathRotations(float time, Vector3[] pathNodes, GameObject gameGO){
		// With 5 nodes over 3.3 s the interval is 0.825 s. The loop runs for i = 1, 2, 3 and turns
		// the rocket toward nodes 2, 3 and 4 in turn.
		float nodeInterval = time / (pathNodes.Length-1);
		
		for(int i =1; i < pathNodes.Length-1; i++){
		
			yield return new WaitForSeconds(nodeInterval);
			Vector3 targetPosition = pathNodes[i+1] - gameGO.gameObject.transform.position;
			Quaternion rotation = Quaternion.LookRotation(targetPosition, new Vector3(0,0,-1));
			rotation.x = 0;
			rotation.y = 0;
			gameGO.transform.rotation = rotation;
		}
	}
	
	IEnumerator setBossTriggers(float itime, BossScript theBoss){
		theBoss.SetCollidersTrigger(true);
		yield return new WaitForSeconds(itime);
		theBoss.SetCollidersTrigger(false);
		
	}
	
	
	IEnumerator HitDiminish()
	{
		while(true)
		{
			yield return new WaitForSeconds(hitDiminishRate);
			if(HitCount > 0)
				HitCount--;
	
		}
	}
	
	
	
	IEnumerator BreakHold() {
		yield return new WaitForSeconds(holdBossTime);
		BossScript BS = PlayScene.instance.GetBoss();
		
		// HitCount is reset both here and after the 0.2 s wait, so hits counted during that wait
		// do not carry into the next hold.
		HitCount = 0;
		DettachBoss();
		
		AttachRocketToBoss();
		
		yield return new WaitForSeconds(.2f);
		// Clearing the flag only now lets OnTriggerStay start a new hold after the rocket is away.
		BS.isBossDrasticEffect = false;
		
		GHTool.PlaySound(launchBossSound);
		
		HitCount = 0;
	}
	
}
