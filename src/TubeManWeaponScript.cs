/*
 * Animates two physics arms on a tube figure. Update pushes both arms upward each frame by a
 * random amount, or toward the boss head during an attack window. One endless coroutine adds
 * random sideways flings, and another switches attackTowardsBoss on and off. All arm forces are
 * skipped for any arm without a rigidbody, and all Update forces wait until a boss exists.
 */
using UnityEngine;
using System.Collections;

public class TubeManWeaponScript : WeaponScript
{
	public GameObject leftArm;
	public GameObject rightArm;
	
	private Rigidbody leftRB;
	private Rigidbody rightRB;
	
	public float armFlingDelay = 0.2f;
	public Vector3 armFlingPower = new Vector3(0, 1, 0);
	
	public float armUpwardsForce = 30.0f;
	public float armAttackDelay = 5;
	private bool attackTowardsBoss = false;
	public float armAttackTime = 2;
	
	public AudioClip destroySound;
	private BossScript boss;
	
	protected void Start()
	{
		base.Start();
		transform.rotation = Quaternion.identity;
		if (leftArm != null) leftRB = leftArm.GetComponent<Rigidbody>();
		if (rightArm != null) rightRB = rightArm.GetComponent<Rigidbody>();
		
		boss = PlayScene.instance.GetBoss();
		
		StartCoroutine(FlingArmsRandom());
		StartCoroutine(WaitAndAttackTowardsBoss());
	}
	
	protected void Update()
	{	
		if (boss == null)
		{
			boss = PlayScene.instance.GetBoss();
		}
		
		if (boss == null) return;
		if (!attackTowardsBoss)
		{	
			// A random amount from 0 to armUpwardsForce (default 30) each frame keeps the arms
			// floating unevenly.
			Vector3 newForce = new Vector3(0, armUpwardsForce * UnityEngine.Random.value, 0);
			if (leftRB != null) leftRB.AddForce(newForce);
			if (rightRB != null) rightRB.AddForce(newForce);
		}
		else
		{			
			Vector3 newForce = PlayScene.instance.GetBoss().headTransform.position - gameObject.transform.position;
			newForce.Normalize();
			newForce = newForce * armUpwardsForce;
			if (leftRB != null) leftRB.AddForce(newForce);
			if (rightRB != null) rightRB.AddForce(newForce);
		}	
	}
	
	private IEnumerator FlingArmsRandom()
	{
		while(true)
		{
			yield return new WaitForSeconds(armFlingDelay);
			// Each arm gets an independent random sign, so the two arms can fling in opposite
			// directions.
			if (leftRB != null) leftRB.AddForce(armFlingPower * (UnityEngine.Random.value > 0.5f ? 1 : -1));
			if (rightRB != null) rightRB.AddForce(armFlingPower * (UnityEngine.Random.value > 0.5f ? 1 : -1));
		}
	}
	
	private IEnumerator WaitAndAttackTowardsBoss()
	{
		// With defaults this gives 5 seconds idle and 2 seconds attacking, a 7-second cycle.
		while(true)
		{
			yield return new WaitForSeconds(armAttackDelay);
			UnityEngine.Debug.Log("Attacking boss!");
			attackTowardsBoss = true;
			yield return new WaitForSeconds(armAttackTime);
			UnityEngine.Debug.Log("Done attacking boss!");
			attackTowardsBoss = false;
		}
	}
}
