using UnityEngine;

/// <summary> A weapon script for the RPG weapon. Currently has default values. </summary>
public class RPGWeaponScript : GrenadeWeaponScript {
	/// <summary>
	/// base.Start is not called, so only the creation sound runs at spawn.
	/// </summary>
	protected override void Start (){
		GHTool.PlaySound(creationSounds, transform.position);
	}
	
	protected override void OnCollisionEnter(Collision iCollision){
		// Any collision explodes at once, at the rocket's current position.
		DoExplosionWithDamage(explosionRadius, explosionForce, explosionUpwardMult, transform.position);
	}
}
