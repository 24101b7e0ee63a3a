/*
 * Runs a blood gun whose shots weaken as ammo runs low, with a pump graphic that shrinks on each
 * shot and plays a refill animation on reload. CreateWeapon launches each projectile and spawns a
 * muzzle particle effect scaled by a remaining-ammo ratio. It sometimes throws a flesh object and
 * shrinks the pump. LaunchWeapon pushes the projectile using the ratio last computed. ReloadGun
 * starts a pump cycle that Update plays as alternating fade-out and fade-in strokes, timed from
 * the level's reload time, until the pump gets back its starting scale.
 */
using System;
using UnityEngine;

public class BloodGunWeaponManager : GunWeaponManager {
	
	public GameObject waterGunPump;
	public GameObject flesh;
	
	/// <summary>
	/// Number of full fade-out plus fade-in pump cycles per reload.
	/// </summary>
	protected int times = 4;
	protected float pumpDelayTime = 0;
	protected float setDelay = 1;
	protected bool pumped = false;
	protected bool pumping = false;
	protected bool start_pump = false;
	protected int times_cur = 0;
	protected float initialDelay = 0;
	
	public float waterSpeed = 10;
	
	public float fleshFlyOutChance = 0.02f;
	
	public AudioClip waterReload1;
	public AudioClip waterReload2;
	
	/// <summary>
	/// Pump Y-scale removed per shot; for example a starting Y-scale of 3 and 20 rounds gives (3 -
	/// 1) / 20 = 0.1 per shot.
	/// </summary>
	private float scaleRatio = 0;
	
	/// <summary>
	/// Shot strength from 0 to 1, set in CreateWeapon and read by LaunchWeapon and the flesh
	/// impulse; it starts at 1.
	/// </summary>
	private float ratio = 1;
	
	private Vector3 originalScale = Vector3.one;
	
	public GameObject bloodGunIPADPS;

	/// <summary>
	/// Fraction of magazine capacity below which shots weaken linearly.
	/// </summary>
	protected float threshold = 0.3f;
	
	protected override void Start () {
		base.Start();
		if (waterGunPump != null) {
			// Uses the weapon level current at Start, so the per-shot shrink stays fixed even if
			// the level later changes.
			scaleRatio = (waterGunPump.transform.localScale.y - 1)/ammoCount[this.GetWeaponLevel()];
			originalScale = waterGunPump.transform.localScale;
		}
	}
	
	protected override void Update () {
		base.Update();
		
		// Starts one fade per stroke; the pumping flag blocks repeats until the stroke's time is
		// spent and the block at the end of Update clears it.
		if (pumpDelayTime > 0 ) {
			
			if (!pumping && !pumped) {

				GHTool.FadeTo(waterGunPump, 0, pumpDelayTime/(times*2));
				pumping = true;
				pumped = true;
				if (waterReload1){
					GHTool.PlaySound(waterReload1, this.theTransform.position);
				}
			}
			else if (!pumping) {
				// A fade-in ends one pump cycle; on the last cycle the pump's scale is restored
				// before it fades back in.
				times_cur++;
				
				if ((times_cur >= times) &&(waterGunPump != null)) {
					waterGunPump.transform.localScale = originalScale;
				}
				GHTool.FadeTo(waterGunPump, 1, pumpDelayTime/(times*2));
				pumping = true;
				pumped = false;
				if (waterReload2){
					GHTool.PlaySound(waterReload2, this.theTransform.position);
				}
			}
			
			
			
		}
		
		// The setDelay wait from ReloadGun must run out before stroke timers count down.
		if (initialDelay > 0) {
			initialDelay -= Time.deltaTime;
		}
		
		if (initialDelay <= 0 &&pumpDelayTime > 0	) {
			pumpDelayTime -= Time.deltaTime;
		}
		
		// When a stroke's time is spent, the next stroke is scheduled; for example reload time 3,
		// setDelay 1 and times 4 give (3 - 1) / 8 = 0.25 s per stroke. After the last cycle the
		// sequence stops.
		if (start_pump && initialDelay <= 0 && pumpDelayTime <= 0) {
			
			pumping = false;
			
			if (times_cur < times) {
				pumpDelayTime = (reloadTime[this.GetWeaponLevel()] - setDelay)/(times*2);
			}
			else if (times_cur >= times){
				times_cur = 0;
				start_pump = false;	
			}
			
		}
	}
	
	protected override void ReloadGun () {
		// Sets the wait before the base reload so the pump animation starts setDelay seconds
		// later.
		initialDelay = setDelay;
		start_pump = true;
		base.ReloadGun();
	}
	
	public void PublicCreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, 
											 float iLaunchForce, TouchType iTouchType) {
		
		// Refills ammo to the level's capacity before firing.
		ammoRemain = ammoCount[GetWeaponLevel()];
		CreateWeapon(iTouchedGO, iBeganPos, iEndedPos, iLaunchForce, iTouchType); 
	}
	
	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, 
											 float iLaunchForce, TouchType iTouchType)
	{
		
		WeaponScript weaponScript = null;

		int level = this.GetWeaponLevel();

		GameObject weaponGO = WeaponManagerHandler.InstantiateWeapon(this.weaponPrefab);
		
		//adjust missile direction by level
		if (weaponGO != null) {
			weaponScript = weaponGO.GetComponent<WeaponScript>();
			
			weaponScript.InitWeaponScript(iTouchedGO, this.muzzleTransform.position, (WeaponLevel) this.GetWeaponLevel());
			
			// The direction runs from the swipe end back to its start, flattened to the XY plane.
			Vector3 launchVector = iBeganPos - iEndedPos;
			launchVector.z = 0f;
			
			if (this.accuracyAngle[level] == 0) {
				this.LaunchWeapon(weaponScript, launchVector, iLaunchForce, this.tapToAutoAim);	
			}
			else { //rotate by random angle if accuracyAngle is Not equal 0
				// Adds spread around Z; an accuracyAngle of 10 gives a random turn between -5 and
				// 5 degrees.
				float randAngle = UnityEngine.Random.Range(-this.accuracyAngle[level] * 0.5f, this.accuracyAngle[level] * 0.5f);
				launchVector = Quaternion.Euler(0, 0, randAngle) * launchVector;
				this.LaunchWeapon(weaponScript, launchVector, iLaunchForce, this.tapToAutoAim);	
			}
			
			// With the default chance of 0.02, about one shot in fifty also throws flesh. The
			// flesh uses the ratio from the previous shot.
			if (UnityEngine.Random.Range(0f,1f) <=fleshFlyOutChance && flesh !=null){
				GameObject fleshGameObject = PlayScene.instance.InstantiateManagedGO(flesh, muzzleTransform.position, Quaternion.identity);
				if (fleshGameObject != null) {
					fleshGameObject.rigidbody.AddForce(launchVector.normalized * iLaunchForce*ratio, ForceMode.Impulse);
				}
			}
			
			GameObject selGameObject = null;
			
			selGameObject = shotPSOnBulletCreationPrefab[level];
			
			
			if(GameModel.IsHudIPad() && bloodGunIPADPS != null){
				selGameObject = bloodGunIPADPS;
			}
			
			
			if (selGameObject != null) {
				
				Vector3 position = muzzleTransform.position;
				Quaternion newRotation = Quaternion.LookRotation(launchVector, new Vector3(0,0,1));
				newRotation.x = 0;
				newRotation.y = 0;
				

				selGameObject = PlayScene.instance.InstantiateManagedGO(selGameObject, position, newRotation);
				Transform selTransform = selGameObject.transform;

				selTransform.particleSystem.transform.Rotate(90f, 90f, 0f);
				

				// Ratio stays 1 until ammo drops below threshold × capacity, then falls linearly.
				// With capacity 20 and threshold 0.3 the cutoff is 6, so 3 rounds left gives 0.5.
				// This runs after LaunchWeapon, so it takes effect on the next shot.
				ratio = 1;
				if (ammoRemain < ammoCount[GetWeaponLevel()] * threshold){
					ratio = ammoRemain/(ammoCount[GetWeaponLevel()] * threshold);
				}
				selTransform.particleSystem.startSpeed = waterSpeed * ratio;
				
				// Level 0 scales the effect's emission by ratio plus MIN_SWIPE_SPEED and level 1
				// by six times that; other levels keep the prefab's rate.
				if (level == 0) {
					selTransform.particleSystem.emissionRate *= (ratio + MIN_SWIPE_SPEED); 	
				}
				else if (level == 1){
					selTransform.particleSystem.emissionRate *= 6 * (ratio + MIN_SWIPE_SPEED); 	
				}
				

				if (waterGunPump != null) {
					// X and Z are forced to 1 while Y loses one shot's share.
					waterGunPump.transform.localScale = new Vector3(1, waterGunPump.transform.localScale.y - scaleRatio, 1);
				}
			}
			
		}
		
		return weaponScript;
		
	}
	
	protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim) {
		Vector3 launchVector = Vector3.zero;
		launchVector = iLaunchVector;
		
		
		iWeaponScript.rigidbody.AddForce(launchVector.normalized * iLaunchForce*ratio, ForceMode.Impulse);
		
		//find angle between launchVector and vector pointing down; angle that weapon will rotate by
		Quaternion newRotation = Quaternion.LookRotation(launchVector, new Vector3(0,0,-1));
		// Zeroing x and y keeps only the z and w parts of the rotation, limiting the projectile's
		// turn to the Z axis.
		newRotation.x = 0;
		newRotation.y = 0;
		iWeaponScript.transform.rotation = newRotation;
	}
}
