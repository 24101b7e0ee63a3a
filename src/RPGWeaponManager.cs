/*
 * Adds RPG-specific feedback to the gun manager. The muzzle sprite is hidden at launch. On each
 * reload except the first, the rear part is nudged and snapped back, a smoke effect is spawned
 * behind the weapon, and the muzzle sprite is shown again after half the reload time.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// A weapon manager for the RPGWeaponScript
/// </summary>
public class RPGWeaponManager : GunWeaponManager {
	public ParticleSystem RPGBackPS;
	public Transform backPSCreatePos; 	// for adjusting the backPS smoke position
	
	protected GameObject RPGBack;
	private tk2dSprite muzzleSprite;
	bool firstShot = true;
	
	protected override void Start() {
		base.Start();
		muzzleSprite = muzzleTransform.gameObject.GetComponent<tk2dSprite>();
		
		// A child named Loader is preferred; CockRPGHelper falls back to a child named RPGBack if
		// none is found here.
		Transform loader = gameObject.transform.FindChild("Loader");
		if(loader != null){
			RPGBack = loader.gameObject;
		}
	}
	
	protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim) {
		// hide muzzle flash
		if(muzzleSprite != null){
			muzzleSprite.renderer.enabled = false;
		}
		base.LaunchWeapon(iWeaponScript, iLaunchVector, iLaunchForce, iTapToAutoAim);
	}
	
	protected override void ReloadGun (){
		base.ReloadGun();
		// The very first ReloadGun call only clears the flag and skips the cocking effect.
		if( !firstShot ) { 
			CockRPG();
		}
		else {
			firstShot = false;
		}
	}
	
	private void CockRPG() {
		StartCoroutine(CockRPGHelper());
	}
	
	private IEnumerator CockRPGHelper() {
		// Moves the Back of the RPG back and forth to add more visual feedback
		
		if (RPGBack == null) {
			Debug.LogWarning("RPGBack is null");
			Transform tempGO = gameObject.transform.FindChild("RPGBack");
			
			if (tempGO != null) {
				RPGBack = tempGO.gameObject;
			}
		}
		
		if (RPGBack != null) {
			Vector3 pos = RPGBack.transform.localPosition;
			Vector3 RPG_BACK_POS = new Vector3(pos.x, pos.y, pos.z);
			Vector3 MOVE_AMOUNT = new Vector3(0, -0.1f, 0);

			// Subtracting (0, -0.1, 0) moves the rear 0.1 units along local +y over 0.02 s; after
			// 0.01 s it tweens back to the saved position.
			GHTool.MoveTo(RPGBack, RPG_BACK_POS-MOVE_AMOUNT, 0.02f);
			yield return new WaitForSeconds(0.01f);
			GHTool.MoveTo(RPGBack, RPG_BACK_POS, 0.02f);
			
		}
		
		GameObject smokeGO = Instantiate(RPGBackPS.gameObject,
		                                 Vector3.zero, Quaternion.identity) as GameObject;
		if(smokeGO != null) {
			smokeGO.transform.parent = gameObject.transform;
			if(backPSCreatePos != null){
				// Local z is set to 1 on both branches, whichever x and y are used.
				smokeGO.transform.localPosition = new Vector3(backPSCreatePos.localPosition.x, backPSCreatePos.localPosition.y, 1);
			}
			else {
				smokeGO.transform.localPosition = new Vector3(0.0f, -0.48f, 1.0f);
			}
			smokeGO.transform.localScale = new Vector3(MIN_SWIPE_SPEED, MIN_SWIPE_SPEED, MIN_SWIPE_SPEED);
			Quaternion rotation = Quaternion.LookRotation(new Vector3(90.0f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 1.0f));
			rotation.y = 0;
			rotation.z = 0;
			smokeGO.transform.localRotation = rotation;
			ParticleSystem smokePS = smokeGO.GetComponent<ParticleSystem>();
			smokePS.Play();
		}
		// The wait is half the reload time for the current level, counted after the cocking
		// movement, so a 1 s reload shows the muzzle 0.5 s later.
		yield return new WaitForSeconds(reloadTime[GetWeaponLevel()]/2);
		
		// show muzzle flash
		if(muzzleSprite != null){
			muzzleSprite.renderer.enabled = true;
		}
	}
}
