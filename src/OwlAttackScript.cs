/*
 * Fires a sonic boom from the owl toward the current boss head every activateTime seconds,
 * switching the eye sprites to swirls for 1.3 s per attack. A foam-finger hit starts an extra
 * attack with the laugh sound and can complete an objective.
 */
using UnityEngine;
using System.Collections;

public class OwlAttackScript : StageObjectScript
{
	protected double timestamp;
	
	public double activateTime = 2.0;

	public GameObject[] Eyes;
	public GameObject sonicBoom;
	public GameObject body;

	public AudioClip owlAttackSound;
	public AudioClip owlLaughAttackSound;
	
	/// <summary>
	/// LaughAttackBoss sets this to pick the laugh sound and to block further laugh attacks; the
	/// end of every AttackBoss run clears it, timed runs included.
	/// </summary>
	private bool laughing = false;

	void Start ()
	{
		timestamp = Time.time;
	}
	
	void Update ()
	{	
		// Each elapsed period restarts the clock and launches one attack coroutine, so attacks
		// overlap if activateTime is below the 1.3 s attack length.
		if (Time.fixedTime - timestamp > activateTime) {
			timestamp = Time.time;
			StartCoroutine (AttackBoss ());		
		}
	}
	
	protected void OnTriggerEnter (Collider iCollider)
	{
		// Gun
		if (iCollider.gameObject.GetComponent<FoamFingerWeaponScript> () != null) {
			LaughAttackBoss ();
			
			//Objective
			if(GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective56).objectiveState == ObjectiveState.Showing){
				GameModel.instance.CompleteObjective(ObjectiveID.Objective56);
			}
		}
	}

	public IEnumerator AttackBoss ()
	{
		for (int i = 0; i < Eyes.Length; i++) {
			GHTool.ChangeSprite (Eyes[i].gameObject, "OwlSwirls");
		}
		
		if(!laughing)
		{
			GHTool.PlaySound(owlAttackSound, body.gameObject.transform.position);
		}
		else
		{
			GHTool.PlaySound(owlLaughAttackSound, body.gameObject.transform.position);
		}
		
		// calculate direction of boss
		Vector3 bossPosition = PlayScene.instance.GetCurrentBoss ().head.transform.position;
		Vector3 pos = body.gameObject.transform.position; 
		// The missile always spawns at depth -0.6, whatever depth the body has.
		pos.z = -0.6f;
		// instantiate missile
		GameObject newMissile = Instantiate (sonicBoom) as GameObject;
		// change position
		newMissile.transform.position = pos;
		// set initial velocity
		newMissile.gameObject.rigidbody.AddForce ((bossPosition - newMissile.gameObject.transform.position).normalized * 300.0f, ForceMode.VelocityChange);
		
		
		
		yield return new WaitForSeconds (1.3f);
		
		for (int i = 0; i < Eyes.Length; i++) {
			GHTool.ChangeSprite (Eyes[i].gameObject, "_DefaultNone");
		}
		
		laughing = false;
	}
	
	public void LaughAttackBoss()
	{
		if(!laughing)
		{
			laughing = true;
			StartCoroutine (AttackBoss ());	
		}
	}
}
