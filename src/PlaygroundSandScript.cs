/*
 * Turns a sand pile into a breakable stage object that loses one of five states for each strong
 * swipe or hit. SwipeAction and OnTriggerEnter both route through DoSandPS. DoSandPS picks one of
 * three particle prefabs by normalized force, launches a sand weapon on the strongest tier, then
 * advances the state and either swaps the sprite or destroys the pile. A short cooldown, counted
 * down in Update, limits trigger hits only. The beenHit flags stay raised for half a second before
 * a coroutine clears them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlaygroundSandScript : StageObjectScript
{
	const string SPRITE_SAND_BASE_NAME ="StagePlaygroundSandPile";
	/// <summary>
	/// Compared against squared velocity, not speed, in OnTriggerEnter.
	/// </summary>
	const float MIN_FORCE_TO_BREAK_SAND = 20;
	/// <summary>
	/// Divides the squared velocity into DoSandPS's force scale: a squared velocity of 40 maps to
	/// 1.0, the strongest tier.
	/// </summary>
	const float COLLISION_FORCE_NORMALIZER = 40;
	const int NUM_SAND_STATES = 5;
	const float MAX_SAND_STATE_COOL_DOWN = 0.2f;

	public GameObject sandPSPrefab1;
	public GameObject sandPSPrefab2;
	public GameObject sandPSPrefab3;
	public GameObject sandWeaponPrefab;
	
	int sandState;
	float sandStateCoolDownTimer;
	
	public bool beenHit = false;
	public bool beenHitWithSwing = false;
	
	/// <summary>
	/// Set on each swipe and cleared only when the strongest tier hands it to the spawned weapon as
	/// cameFromSwipe.
	/// </summary>
	bool swiped=false;
	
	protected override void Start ()
	{
		base.Start ();
		sandState = 0;
		beenHit = false;
		beenHitWithSwing = false;

	}
	
	protected override void Update ()
	{
		base.Update ();
		
		if (sandStateCoolDownTimer > 0)
			sandStateCoolDownTimer -= Time.deltaTime;
	}
	
	protected override void ClickAction (Vector3 iBeganPos, Vector3 iCurrentPos)
	{

	}
	
	protected override void SwipeAction (Vector2 iSwipeNormalizedDirection, float iSwipeForce)
	{
		swiped=true;
		print("Swiped");
		DoSandPS(iSwipeNormalizedDirection, iSwipeForce);
	}
	
	void DoSandPS(Vector2 iSwipeDirection, float iSwipeForce)
	{
		Vector3 distantPos = theTransform.position;
		distantPos.z=-0.7f;

		Quaternion newRotation = Quaternion.LookRotation(iSwipeDirection, new Vector3(0.0f, 0.0f, -1.0f));
		// Drops the x and y components so only the part of the rotation about the z axis remains.
		newRotation.x = 0;
		newRotation.y = 0;
		
		// Force tiers: below 0.45 uses prefab1, below 0.95 uses prefab2, and anything higher uses
		// prefab3 plus a launched weapon; for example, a swipe of 0.7 gets prefab2.
		if (iSwipeForce < 0.45f)			
			PlayScene.instance.InstantiateManagedGO (sandPSPrefab1, distantPos, newRotation);
		else if (iSwipeForce < 0.95f)		
			PlayScene.instance.InstantiateManagedGO (sandPSPrefab2,	distantPos, newRotation);
		else
		{
			PlayScene.instance.InstantiateManagedGO (sandPSPrefab3,	distantPos,	newRotation);
			GameObject weaponGO = Instantiate(sandWeaponPrefab, theTransform.position, Quaternion.identity) as GameObject;
			WeaponScript weaponScript = weaponGO.GetComponent<WeaponScript>();
			
			if(swiped) {
				weaponScript.GetComponent<SandPileWeaponScript>().cameFromSwipe=true;
				swiped=false;
			}
			
			// Weapon force scales with the input force, so 1.2 launches at 240; auto-aim is off,
			// so a near-zero direction falls through to the random upward spread.
			LaunchWeapon(weaponScript, iSwipeDirection, iSwipeForce * 200f, false);
		}
		
		
		// States run from 0 to 4; the fifth break destroys the pile, and otherwise the sprite name
		// becomes the base name plus 1 to 4.
		sandState++;
		
		if (sandState >= NUM_SAND_STATES)		
			Destroy(gameObject);
		else	
		{
			sandStateCoolDownTimer = MAX_SAND_STATE_COOL_DOWN;
			GHTool.ChangeSprite(gameObject, SPRITE_SAND_BASE_NAME + sandState);
		}
	}
	
	protected virtual void LaunchWeapon (WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim)
	{
		Vector3 direction = Vector3.zero;
		// Direction choice: a usable launch vector wins, else auto-aim picks a random point on the
		// line from the boss body to the head, else a random upward direction is used.
		if (iLaunchVector.sqrMagnitude > 0.001f)
		{
			direction = iLaunchVector;
		}
		else if (iTapToAutoAim)
		{
			BossScript boss = PlayScene.instance.GetBoss();
			Vector3 targetPos = (boss.head.transform.position - boss.body.transform.position) * Random.value + boss.body.transform.position;
			Vector3 weaponPos = iWeaponScript.transform.position;
			direction = targetPos - weaponPos;
		}
		else if (iLaunchVector.sqrMagnitude < 0.001f)
		{
			float minAngle = -0.3f;
			float maxAngle = MAX_SWIPE_TIME;
			// x lies between -0.3 and MAX_SWIPE_TIME, with y fixed at 1.
			float x = (minAngle - maxAngle) * Random.value + maxAngle;
			direction = new Vector3(x, 1, 0);
		}

		// Acceleration mode ignores the weapon's mass.
		iWeaponScript.rigidbody.AddForce(direction.normalized * iLaunchForce, ForceMode.Acceleration);
		Quaternion newRotation = Quaternion.LookRotation (direction, new Vector3 (0.0f, 0.0f, -1.0f));
		newRotation.x = 0;
		newRotation.y = 0;
		
		iWeaponScript.transform.rotation = newRotation;
	}
	
	void OnTriggerEnter(Collider iCollider)
	{
		if (iCollider.rigidbody == null)
			return;
		
		float forceOnSand = iCollider.rigidbody.velocity.sqrMagnitude;
		// Collision-driven hits always land in prefab2 or higher, because any squared velocity
		// over 20 divided by 40 exceeds 0.5.
		if (forceOnSand > MIN_FORCE_TO_BREAK_SAND && sandStateCoolDownTimer <= 0)
		{
			DoSandPS(iCollider.rigidbody.velocity, forceOnSand / COLLISION_FORCE_NORMALIZER);
			
			beenHit = true;

			if (iCollider.name == "SwingTire") {
				beenHitWithSwing = true;
			}
			StartCoroutine(DelayRevertBeenHit());
		}
	}

	protected IEnumerator DelayRevertBeenHit () {
		yield return new WaitForSeconds(0.5f);
		beenHit = false;
		beenHitWithSwing = false;
	}
}
