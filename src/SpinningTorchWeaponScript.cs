/*
 * A spinning torch whose flame children report trigger contacts back to it, burning the boss on a
 * cooldown and timing how long the flames stay on it. Start spins up the spinner child and
 * subscribes FlameTriggerHelper to every SpinningTorchFlameScript below it. Update runs down the
 * burn and sound timers and resets the hang timing while the boss is dragged or its body is below
 * y -0.7. Once the timed contact reaches 10 seconds, an objective that is showing is completed.
 */
using UnityEngine;

public class SpinningTorchWeaponScript : WeaponScript
{
	private GameObject spinner;
	protected float burnCoolDownTimer = 0f;
	/// <summary>
	/// Indexed by weaponLevelInInt, so it needs an entry for each weapon level.
	/// </summary>
	public float[] burnCoolDownTime = new float[] {1f, 1f};
	public float maxSpinSpeed = 18f;
	protected float betweenSoundsTimer = 0f;
	public float betweenSoundsTime = 1f;
	public float forceToImpulse = 200f;

	public float hangTime;
	public float startHangTime;

	protected override void Start()
	{
		base.Start();

		hangTime = 0f;
		startHangTime = 0f;

		Transform childSpinner = gameObject.transform.FindChild("SpinningTorchSpinner");
		if(childSpinner != null)
		{
			spinner = childSpinner.gameObject;
			// VelocityChange gives a start spin regardless of mass, and maxAngularVelocity caps
			// how fast later burn impulses can drive it.
			spinner.rigidbody.AddTorque(Vector3.forward * 10f, ForceMode.VelocityChange);
			spinner.rigidbody.maxAngularVelocity = maxSpinSpeed;
		}
		
		SpinningTorchFlameScript[] sptfsArray = gameObject.GetComponentsInChildren<SpinningTorchFlameScript>();
		foreach(SpinningTorchFlameScript sptfs in sptfsArray)
		{
			sptfs.flameTriggerDelegate += FlameTriggerHelper;
		}
	}
	
	protected override void Update()
	{
		base.Update();
		burnCoolDownTimer -= Time.deltaTime;
		betweenSoundsTimer -= Time.deltaTime;
		
		if(PlayScene.instance.GetBoss().IsBeingDragged() || PlayScene.instance.GetBossBodyTransform().position.y < -0.7f)
		{
			startHangTime = 0f;
			hangTime = 0f;
		}
	}
	
	protected virtual void FlameTriggerHelper(Collider iCollider)
	{
		if(iCollider.gameObject.tag == GHConst.TAG_BODY_PART)
		{
			// hangTime sums the gaps between successive flame contacts, and a startHangTime of 0
			// means no interval is running; contacts at 3, 4 and 6 s add 0, 1 and 2 for a total of
			// 3.
			if(startHangTime == 0f) startHangTime = Time.time;
			hangTime += Time.time - startHangTime;
			startHangTime = Time.time;
			
			if(hangTime >= 10f && GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective58).objectiveState == ObjectiveState.Showing)
				GameModel.instance.CompleteObjective(ObjectiveID.Objective58);
			
			if(burnCoolDownTimer <= 0f)
			{
				// Each burn kicks the spinner faster, then damages the part, restarts the cooldown
				// and spawns the level's on-boss explosion at the part.
				spinner.rigidbody.AddTorque(Vector3.forward * forceToImpulse, ForceMode.Impulse);
				SendBossDamage(iCollider.gameObject.GetComponent<BodyPart>());
				burnCoolDownTimer = burnCoolDownTime[weaponLevelInInt];
				
				DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, iCollider.gameObject.transform.position);
			}
			
			if(betweenSoundsTimer <= 0f)
			{
				GHTool.PlaySound(collideBossSounds, transform.position);
				// Sounds come closer together as spin nears the cap: at half of maxAngularVelocity
				// with betweenSoundsTime 1 the wait is 0.5 s, and at the cap it is 0.
				betweenSoundsTimer = betweenSoundsTime * (1 - (spinner.rigidbody.angularVelocity.z / spinner.rigidbody.maxAngularVelocity));
			}
		}
	}
	
	/// <summary>
	/// Left empty so base collision handling is skipped and damage comes only through the flame
	/// triggers.
	/// </summary>
	protected override void OnCollisionEnter(Collision iCollision)
	{
	}
	
	public override void DestroyWeapon()
	{
		// Spawns the level's on-wall effect at the torch before the base teardown runs.
		PlayScene.instance.InstantiateManagedGO(explosionPSOnWallPrefab[weaponLevelInInt], transform.position, transform.rotation);
		base.DestroyWeapon();
	}
}
