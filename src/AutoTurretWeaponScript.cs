using UnityEngine;
using System.Collections;

/// <summary>
/// <para>AutoTurret uses all the properties of the WeaponScript</para>
/// 
/// <para>Look Below for Code Required for GroupID, and HitForce Update in Static Class</para>
/// </summary>
/// <example>
/// <para>
/// Example Setup of Auto Turrent
/// In the Inspector, set:
/// 	Group ID = 1
/// 	Relative Velocity X = 0
/// 	Relative Velocity Y = 0 
/// 	Relative Velocity Z = 0 if you want two weapons for level 1 otherwise -8.4 (Used )
/// 	Launch Force = 1
/// 	Camera Mode = NORMAL
///		Weapon Type = TAP
/// </para>
/// </example>
public class AutoTurretWeaponScript : WeaponScript
{
	protected int ammoRemain;
	protected double timestamp;
	protected double updateTime = 0.03;
	public double startUpTime = 2f;
	protected double fireRateTimeStamp;
	public double fireRate = 0.2f;
	
	protected bool directionflag;
	public GameObject Chassis;
	public GameObject Hinge;

	public GameObject fire1PS;
	public GameObject smokePS;
	
	public GameObject gunBarrel;

    public GameObject prefabToShoot;

    public int Ammo = 100;

    public float AMMO_RELOAD_TIME = 2.0f;

	public float launchForce = 1000f;
	protected bool keepLooking;

	/// <summary>
	/// <para>Starts too minigunHelper for Ammo Reload Time</para>
	/// </summary>
	protected override void Start()
	{
		// Runs once at start while ammo is zero, so the turret begins with a reload and a full
		// magazine after it.
		StartCoroutine(MinigunHelper());
	}

	/// <summary>
	/// <para>Update goes through some checks such as 
	/// whether or not ammomremaining is greater then 0</para>
	/// 
	/// <para>Calculation for Lerping position and rotation</para>
	/// 
	/// <para>Also launch missles</para>
	/// </summary>
	protected override void Update()
	{
		Vector3 p1, p2, p3, dir;

		base.Update();
		// Aims and fires only while looking is on and shots remain; otherwise it waits to restart.
		if (keepLooking && ammoRemain > 0)
		{
			if(Time.fixedTime - timestamp > updateTime)
			{
				timestamp = Time.time;

				// Get the Boss location
				Vector3 transform = PlayScene.instance.GetCurrentBoss().head.transform.position;
				transform = transform-Chassis.transform.position;
	
				// Flipping the chassis Y scale once per side change keeps the sprite upright when
				// the boss crosses to the other side; the flag prevents flipping every tick.
				if(PlayScene.instance.GetCurrentBoss().head.transform.position.x > Chassis.transform.position.x && directionflag == false)
				{
					Vector3 theScale = Chassis.transform.localScale;
					theScale.y *= -1;
					Chassis.transform.localScale = theScale;
					directionflag = true;
				}
				else if(PlayScene.instance.GetCurrentBoss().head.transform.position.x < Chassis.transform.position.x && directionflag == true)
				{
					Vector3 theScale = Chassis.transform.localScale;
					theScale.y *= -1;
					Chassis.transform.localScale = theScale;
					directionflag = false;
				}	

				// Keeping only the z and w parts leaves a rotation about the view axis, which is
				// what a 2D turret needs.
				Quaternion lookRotation = Quaternion.LookRotation(transform, new Vector3(0,0,-1));
				lookRotation.x = 0;
				lookRotation.y = 0;
	
				Hinge.transform.rotation = Quaternion.Slerp(Hinge.transform.rotation, lookRotation,0.2f);
	
				// fire launch missle
				if(Time.fixedTime - fireRateTimeStamp > fireRate)
				{
					// Each shot reruns the helper, which switches the firing effects on while more
					// than two rounds remain and starts a reload once two or fewer remain.
					fireRateTimeStamp = Time.time;
					StartCoroutine(MinigunHelper());
					p1 = fire1PS.transform.position;
					// Reduces to p1 plus the emitter's local up direction, giving the firing
					// direction.
					p2 = p1 + (fire1PS.transform.position + (fire1PS.transform.rotation * Vector3.up)) -fire1PS.transform.position;
					p3 = fire1PS.transform.position;
					
					// Puts the projectile on a fixed depth plane regardless of the emitter's
					// depth.
					p3.z = -0.54f;
					
					dir = (p2-p1);
                    GameObject instantiatedWeapon = WeaponManagerHandler.InstantiateWeapon(prefabToShoot);
                    instantiatedWeapon.transform.rotation = fire1PS.transform.rotation;
                    instantiatedWeapon.GetComponent<WeaponScript>().InitWeaponScript(p3, weaponLevelInInt);
                    instantiatedWeapon.rigidbody.AddForce(dir.normalized * launchForce, ForceMode.Acceleration);
					ammoRemain--;
				}
			}
		}
		else if(Time.fixedTime - timestamp > startUpTime && ammoRemain == 0)
		{
			timestamp = Time.time;
			keepLooking = true;
			StartCoroutine(MinigunHelper());
		}
	}
	
	/// <summary>
	/// <para>Launches a weapon towards the boss</para>
	/// </summary>
	///
	protected virtual void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim)
	{
		Vector3 launchvector = Vector3.zero;
		launchvector = iLaunchVector;

        iWeaponScript.rigidbody.AddForce(launchvector.normalized * iLaunchForce, ForceMode.Acceleration);

		Quaternion lookRotation = Quaternion.LookRotation(launchvector, new Vector3(0,0,-1));
		lookRotation.x = 0;
		lookRotation.y = 0;
		iWeaponScript.transform.rotation = lookRotation;
	}
	
	/// <summary>
	/// <para>MinigunHelper</para>
	/// 
	/// <para>Calculate the ammo reload time and minigun animation stopping and resuming</para>
	/// </summary>
	/// <returns></returns>
	private IEnumerator MinigunHelper()
	{
		// Two or fewer rounds counts as empty: effects stop, then ammo refills to Ammo after
		// AMMO_RELOAD_TIME.
		if (ammoRemain <= 2)
		{
			if(fire1PS != null)
			{
				fire1PS.GetComponent<ParticleEmitter>().emit = false;
			}
			if(smokePS != null)
			{
				smokePS.GetComponent<ParticleEmitter>().emit = false;
			}
			if(gunBarrel != null)
			{
				gunBarrel.GetComponent<GHSpriteAnimationScript>().AnimationRate = 0.3f;
			}
			GetComponent<AutoShakeScript>().shakeFlag = false;
			float duration = AMMO_RELOAD_TIME;
			yield return new WaitForSeconds(duration);

			ammoRemain = Ammo;
		}
		else
		{
			if(fire1PS != null)
			{
				fire1PS.GetComponent<ParticleEmitter>().emit = true;
			}
			if(smokePS != null)
			{
				smokePS.GetComponent<ParticleEmitter>().emit = true;
			}
			if(gunBarrel != null)
			{
				gunBarrel.GetComponent<GHSpriteAnimationScript>().AnimationRate = 0.07f;
			}
			GetComponent<AutoShakeScript>().shakeFlag = true;
		}
		yield break;
	}

	/// <summary>
	/// <para>Auto Turrent does nothing onto collisions, therefore this method is overriden</para>
	/// </summary>
	/// <param name="iCollision">The object that collision</param>
	protected override void OnCollisionEnter (Collision iCollision)
	{
		
	} // end OnCollisionEnter()
	
}
