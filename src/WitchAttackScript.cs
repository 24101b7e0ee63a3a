/*
 * Sends the witch along the WitchFlyPath every activateTime seconds. 1.3 s into each flight she
 * either throws a random throwable at the boss head or drops a random droppable that destroys
 * itself after 60 s. Both kinds are parented to weaponsResetHolder and carry a throwPS copy. A gun
 * hit during a flight makes her fall along a generated path and spin, can complete an objective,
 * and returns her to a fixed home point 2 s later.
 */
using UnityEngine;
using System.Collections;

public class WitchAttackScript : StageObjectScript
{
	protected double timestamp;
	
	public double activateTime = 2.0;
	
	public AudioClip WitchAttackSound;
	
	public GameObject[] throwables;
	
	public GameObject[] droppables;

	public GameObject throwPS;
	
	public GameObject weaponsResetHolder;
	
	/// <summary>
	/// Reset at the start of each flight, this blocks every gun hit after the first until the next
	/// attack.
	/// </summary>
	private bool shotDown = false;

	protected override void Start ()
	{
		timestamp = Time.time;
	}
	
	protected override void  Update ()
	{	
		if (Time.fixedTime - timestamp > activateTime) {
			timestamp = Time.time;
			StartCoroutine (AttackBoss ());		
		}
	}

	public IEnumerator AttackBoss ()
	{
		iTween.MoveTo(gameObject,iTween.Hash("path",iTweenPath.GetPath("WitchFlyPath"),"time",2.3f,"easetype",iTween.EaseType.linear));
		
		shotDown = false;
		yield return new WaitForSeconds (1.3f);		
		// Random.Range with ints returns 1 to 99, so 69 of the 99 values, about 70%, throw and the
		// rest drop.
		if(Random.Range (1,100) < 70)
		{
		GHTool.PlaySound(WitchAttackSound, gameObject.transform.position);	
		// calculate direction of boss
		Vector3 bossPosition = PlayScene.instance.GetCurrentBoss ().head.transform.position - transform.position;
		
		// The rotation looks along the boss direction with -z as up; zeroing its x and y
		// components leaves only the z and w parts for the missile's rotation.
		Quaternion angle = Quaternion.LookRotation(bossPosition, new Vector3(0, 0, -1));		
		angle.x = 0;
		angle.y = 0;
		
		Vector3 aimVector = transform.position + (angle * new Vector3(0, 1, 0)) - transform.position;
		
		Vector3 pos = gameObject.transform.position;
		pos.z = -0.5f;

		GameObject newMissile = Instantiate(throwables[Random.Range(0,throwables.Length)]) as GameObject;
		newMissile.gameObject.transform.parent = weaponsResetHolder.gameObject.transform;
		newMissile.transform.rotation = angle;
		
		GameObject throwablePS = Instantiate(throwPS) as GameObject;
		throwablePS.transform.position = newMissile.transform.position;
		throwablePS.transform.parent = newMissile.transform;
		
		// InitWeaponScript gets the witch position at depth -0.5. The force that follows aims from
		// the missile at the boss head, because bossPosition plus the witch position is the head
		// position, with speed 500.
		newMissile.GetComponent<WeaponScript>().InitWeaponScript(pos, 1);

		// set initial velocity
		newMissile.gameObject.rigidbody.AddForce ((bossPosition + transform.position - newMissile.gameObject.transform.position).normalized * 500.0f, ForceMode.VelocityChange);
		}
		else
		{
			Vector3 pos = gameObject.transform.position;
			pos.z = -0.5f;
		
			GameObject newMissile = Instantiate(droppables[Random.Range(0,droppables.Length)]) as GameObject;
			newMissile.gameObject.transform.parent = weaponsResetHolder.gameObject.transform;
			AutoDestroyObject auto = newMissile.AddComponent<AutoDestroyObject>();
			auto.destroyTime = 60.0f;
			
			GameObject throwablePS = Instantiate(throwPS) as GameObject;
			throwablePS.transform.position = newMissile.transform.position;
			throwablePS.transform.parent = newMissile.transform;
			
			newMissile.GetComponent<WeaponScript>().InitWeaponScript(pos, 1);
		}		
	}
	
	public void OnTriggerEnter (Collider iCollider)
	{
		// Gun
		if(!shotDown)
		{
		if (iCollider.gameObject.GetComponent<GunWeaponScript> () != null) {
			shotDown = true;
			
			Vector3[] origPath = iTweenPath.GetPath("WitchFlyPath");
			
			Vector3[] newPath = new Vector3[origPath.Length];
			
			for (int i = 0; i < newPath.Length; i++) {
				if(i == 0)
					newPath[0] = transform.position;
				else
				{
					// Node i sits at an offset of (-1.5i, -i, 0) from the witch, so node 2 lies 3
					// units left and 2 units down.
					Vector3 modVec = new Vector3(-1.5f * i,-1 * i,0.0f);
					newPath[i] = newPath[0] + modVec;
				}
				iTweenPath.paths["witchflypath"].nodes[i] = newPath[i];
			}
			
			iTween.Stop();
			
			iTween.MoveTo(gameObject,iTween.Hash("path",iTweenPath.GetPath("WitchFlyPath"),"time",2.0f,"easetype",iTween.EaseType.linear));
			
			Vector3 temp = new Vector3(0.0f,0.0f,180.0f);
			GHTool.RotateBy(gameObject,temp,1.0f);
			
			// The shared path nodes are put back right after the fall tween starts, so the next
			// AttackBoss flies the normal route.
			for (int i = 0; i < origPath.Length; i++) {
				iTweenPath.paths["witchflypath"].nodes[i] = origPath[i];
			}
			
			StartCoroutine(ResetWitch());
			
			if(GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective65).objectiveState == ObjectiveState.Showing){
				
				GameModel.instance.CompleteObjective(ObjectiveID.Objective65);
			}
		}
		}
	}
	
	public IEnumerator ResetWitch()
	{
		yield return new WaitForSeconds(2.0f);
		iTween.Stop();
		Vector3 home = new Vector3(3.0f,3.0f, 1.357913f);
		transform.position = home;
		transform.rotation = Quaternion.identity;
	}
}
