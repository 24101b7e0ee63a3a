/*
 * Grenade launcher shell built on the grenade behaviour: it turns off its trail particles at start
 * and turns emission back on after particleSystemDelay seconds.
 */
using UnityEngine;
using System.Collections;

public class GrenadeLauncherWeaponScript : GrenadeWeaponScript {
	
	public ParticleSystem trailPS;
	private bool showParticleSystem;
	public float particleSystemDelay;
		
	private void Start(){
		
		base.Start();
		if(particleSystemDelay > 0f) showParticleSystem=false;
		
		if(trailPS != null && !showParticleSystem) {
			trailPS.enableEmission = false;
			StartCoroutine(WaitAndShowPS(particleSystemDelay));
		}
	}
	
	protected IEnumerator WaitAndShowPS(float delay) {
		yield return new WaitForSeconds(delay);
		if(trailPS != null) {
			trailPS.enableEmission = true;
		}
	}
	
}
