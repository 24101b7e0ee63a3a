/*
 * Adds visual feedback to a gun: a chamber sprite that fades in or out after each shot that uses
 * ammo, a trigger that sits up or down depending on TriggerRotated, and a staged reload counter.
 * WeaponManagerAction starts the chamber fade, ReloadGun starts the reload, and Update drives both
 * with timers.
 */
using UnityEngine;

public class NerfGunWeaponManager : GunWeaponManager {
	public GameObject Chamber;

	protected bool rotate;
	public float rotateTime = 0.3f;
	protected bool rotated;
	protected float rotateDelay;
	
	public float triggerDisplacement = 0.01f;
	protected Transform triggerT;
	protected Vector3 orgPos;
	protected bool triggerReady;
	
	public AudioClip NerfGunReloadSound;
	
	protected bool reload;
	protected float reloadTimer;
	protected int reloadNum;
	public float reloadOffset;
	private bool reloadSoundPlayed;

	protected override void Start () {
		base.Start();
		
		if(WeaponTrigger!=null)
		{
			triggerT=WeaponTrigger.transform;
			orgPos=triggerT.localPosition;
			triggerReady=true;
		}
		
	}
	
	protected override void Update () {
		base.Update();
		
		if (rotateDelay > 0) {
			rotateDelay -= Time.deltaTime;
		}
		
		if (reload && reloadTimer > 0) {
			reloadTimer -= Time.deltaTime; 
		}
		
		if (rotate && !rotated) {
			// Alpha ramps from 0 to 1 over rotateTime on one shot and from 1 back to 0 on the
			// next, because rotated flips when each fade ends. Chamber is only used here when
			// rotate was set, which requires it to be assigned.
			Chamber.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1 - rotateDelay / rotateTime);
		} else if (rotate) {
			Chamber.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1 * (rotateDelay / rotateTime));
		}
		if (rotate && rotateDelay <= 0) {
			if (rotated) {
				rotated = false;
			} else {
				rotated = true;
			}
			rotate = false;
		}
		
		// triggerReady is set only when WeaponTrigger existed at Start, so triggerT and orgPos
		// hold values here.
		if(WeaponTrigger!=null && triggerReady && !TriggerRotated)
		{
			triggerT.localPosition=new Vector3(orgPos.x,orgPos.y+Mathf.Abs(triggerDisplacement),orgPos.z);
		}
		else if(WeaponTrigger!=null && triggerReady && TriggerRotated)
		{
			triggerT.localPosition=new Vector3(orgPos.x,orgPos.y-Mathf.Abs(triggerDisplacement),orgPos.z);
		}
		
		if (reload) {
			if (!reloadSoundPlayed) {
				GHTool.PlaySound(NerfGunReloadSound, theTransform.position);
				reloadSoundPlayed = true;
			}
			// reloadNum counts up to ammoCount for the current level, one step per interval.
			if (reloadNum >= ammoCount[GetWeaponLevel()]) {
				reload = false;
			}
			if (reloadTimer <= 0) {
				reloadNum++;
				// The interval spreads the reload time minus reloadOffset across the rounds; for
				// example, reloadTime 2, offset 0.5 and 6 rounds gives 0.25 seconds. The first
				// step waits reloadOffset.
				reloadTimer = (reloadTime[GetWeaponLevel()] - reloadOffset) / ammoCount[GetWeaponLevel()];
			}
		}
	}
	
	public override void WeaponManagerAction (GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType) {
		// Comparing ammo before and after the base action tells whether a shot was fired.
		float oldAmmoRemain = ammoRemain;
		base.WeaponManagerAction(iTouchedGO, iBeganPos, iEndedPos, iTouchType);
		if (ammoRemain < oldAmmoRemain && Chamber != null) {
			rotate = true;
			rotateDelay = rotateTime;
		}
	}
	
	protected override void ReloadGun () {
		reloadNum = 0;
		reloadTimer = reloadOffset;
		reload = true;
		// Reset before base.ReloadGun so the sound plays once for this reload.
		reloadSoundPlayed = false;
		base.ReloadGun();
	}
}
