/*
 * A draggable turret whose spinner speeds up while it is dragged and that fires from every muzzle
 * once it spins fast enough and its shot cooldown has run out. Bullets get this script as their
 * parent, and getDamage and getCoin forward to the manager set by SpinningTurretWeaponManager, so
 * each bullet's damage comes from the manager's pool. Spin-up and spin-down clips bracket a
 * looping AudioRepeatScript, and each shot passes destroyTime to ResetDestroyTimer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpinningTurretWeaponScript : WeaponScript
{
	protected GameObject spinner;
	
	public Transform[] muzzles;
	protected float shotCoolDownTimer = 0f;
	public float[] shotCoolDownTime = new float[] {0.4f, 0.3f};
	public float maxSpinSpeed = 9f;
	public float minSpeedToShoot = 6f;
	public float forceToImpulse = 2f;
	
	protected bool isSpinning = false;
	
	// Prefab
	public GameObject prefabToShoot;
	public GameObject muzzleFlashPS;
	public AudioClip spinUpSound, spinDownSound, fireSound;
	public float launchForce = 400f;
	
	public SpinningTurretWeaponManager manager;
	protected DraggableObject dragger;
	
	protected override void Start()
	{
		base.Start();
		
		Transform childSpinner = gameObject.transform.FindChild("SpinningTurretSpinner");
		if(childSpinner != null)
		{
			spinner = childSpinner.gameObject;
			spinner.rigidbody.AddTorque(Vector3.forward * 3f, ForceMode.VelocityChange);
			spinner.rigidbody.maxAngularVelocity = maxSpinSpeed;
		}
		
		// Update reads dragger every frame, so the turret needs a DraggableObject.
		dragger = gameObject.GetComponent<DraggableObject>();
		if(dragger == null)
			Debug.LogError("No dragger on spinning turret");
	}
	
	protected override void Update()
	{
		base.Update();
		shotCoolDownTimer -= Time.deltaTime;

		if(dragger.isBeingDragged)
		{
			// Torque is scaled by deltaTime so the spin-up per second does not depend on frame
			// rate, and maxAngularVelocity holds it at maxSpinSpeed.
			spinner.rigidbody.AddTorque(Vector3.forward * forceToImpulse * Time.deltaTime, ForceMode.Impulse);
			if(!isSpinning)
			{
				isSpinning = true;

				if(spinUpSound != null)
				{
					GHTool.PlaySound(spinUpSound, transform.position);
				}
				// The loop starts once the spin-up clip ends, or at once with no clip, and only if
				// the turret is still spinning then.
				StartCoroutine(waitAndStartAudioRepeat(spinUpSound != null ? spinUpSound.length : 0f));
			}
		}
		else
		{
			if(isSpinning)
			{
				// Spin-down is declared at half the firing speed: with minSpeedToShoot 6, once z
				// spin drops to 3 rad/s or below.
				if(spinner.rigidbody.angularVelocity.z <= minSpeedToShoot/2)
				{
					isSpinning = false;
					if(spinDownSound != null)
					{
						GHTool.PlaySound(spinDownSound, transform.position);
						// After the spin-down clip the spinner is stopped dead.
						StartCoroutine(waitAndStop(spinDownSound.length));
					}
					AudioRepeatScript repeat = GetComponent<AudioRepeatScript>();
					if(repeat != null)
					{
						repeat.StopLoop();
					}
				}
			}
		}
		
		if(shotCoolDownTimer <= 0f)
		{
			// Only positive z spin counts, which is the direction the drag torque pushes.
			if(spinner.rigidbody.angularVelocity.z >= minSpeedToShoot)
			{
				DoShot();
			}
		}
	}

	public float getDamage(){
		return manager.getDamage();
	}
	
	public float getCoin(){
		return manager.getCoin();
	}

	protected IEnumerator waitAndStop(float waitFor)
	{
		yield return new WaitForSeconds(waitFor);
        spinner.rigidbody.angularVelocity = Vector3.zero;
	}
	
	protected IEnumerator waitAndStartAudioRepeat(float waitFor)
	{
		yield return new WaitForSeconds(waitFor);
		AudioRepeatScript repeat = GetComponent<AudioRepeatScript>();
		if(repeat != null && isSpinning)
		{
			repeat.StartLoop();
		}
	}
	
	protected void DoShot()
	{
		ResetDestroyTimer(destroyTime); 
		if(prefabToShoot != null)
		{
			if(fireSound != null)
			{
				GHTool.PlaySound(fireSound, transform.position);
			}
			foreach(Transform muzzle in muzzles)
			{
				// Reduces to the muzzle's local up in world space; z is cleared later so bullets
				// travel in the play plane.
				Vector3 launchVector = muzzle.position + muzzle.rotation * Vector3.up - muzzle.position;
				
				if(muzzleFlashPS != null)
				{
					PlayScene.instance.InstantiateManagedGO(muzzleFlashPS, muzzle.position, muzzle.rotation);
				}
				Vector3 moveToPos = muzzle.position;
				// Bullets spawn at a fixed depth of -0.54.
				moveToPos.z = -0.54f;
				
				// Bullet instantiate
				GameObject go = WeaponManagerHandler.InstantiateWeapon(prefabToShoot);
				go.transform.rotation = muzzle.rotation;
				go.GetComponent<SpinningTurretBulletWeaponScript>().InitWeaponScript(moveToPos, weaponLevelInInt);
				// Links the bullet to this turret so its hit damage is drawn from the manager's
				// pool.
				go.GetComponent<SpinningTurretBulletWeaponScript>().parentScript = this;
				launchVector.z = 0f;
				
				// Normalize launch direction
				Vector3 launchDirection = launchVector.normalized;
				// Acceleration mode ignores the bullet's mass.
				go.rigidbody.AddForce(launchDirection * launchForce, ForceMode.Acceleration);
			}
		}
		
		// The cooldown restarts even when there is no prefab to shoot.
		shotCoolDownTimer = shotCoolDownTime[weaponLevelInInt];
	}
	
	protected override void OnCollisionEnter(Collision iCollision)
	{
	}
	
	public override void DestroyWeapon()
	{
		base.DestroyWeapon();
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		// Spawns the level's on-wall effect where the turret was destroyed.
		PlayScene.instance.InstantiateManagedGO(explosionPSOnWallPrefab[weaponLevelInInt], transform.position, transform.rotation);
	}
}
