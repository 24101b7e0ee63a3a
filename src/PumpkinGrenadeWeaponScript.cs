/*
 * Extends the grenade so that, just before its normal explosion, it spawns five pumpkin seeds at
 * its own position and pushes them sideways.
 */
using UnityEngine;

/// <summary> A weapon script for the pumpkin grenade, which spreads pumpkin seeds when it explodes. </summary>
public class PumpkinGrenadeWeaponScript : GrenadeWeaponScript {
	
	public GameObject pumpkinSeedPrefab;
	public float flipScale = -1.0f;
	public float pumpkinSeedPopForce = 200;
	
	protected override void Start() {
		base.Start();
	}
	
	public override void DoExplosionWithDamage (float iRadius, float iPower, float iUpwardMult, Vector3 iPosition){
		// Seeds come from the grenade's own position rather than iPosition, and they spawn before
		// the base explosion runs.
		SpreadPumpkinSeeds(transform.position);
		base.DoExplosionWithDamage (iRadius, iPower, iUpwardMult, iPosition);
	}
	

	public void SpreadPumpkinSeeds(Vector3 launcherPosition) {
		
		if( pumpkinSeedPrefab != null ) {
			Vector3 startPos = launcherPosition;
			startPos.z = -.541f;
			
			for(int i = -2; i <= 2; ++i) {
				GameObject bullet = WeaponManagerHandler.InstantiateWeapon(pumpkinSeedPrefab, false);
				if(bullet != null){
					bullet.transform.position = startPos;
					// For i from -2 to 2 the local sideways force is -200*i times the absolute pop
					// force. With 200 this gives 80000, 40000, 0, -40000 and -80000, so the middle
					// seed gets no push.
					bullet.rigidbody.AddRelativeForce(new Vector3(-200*i, 0, 0) * Mathf.Abs(pumpkinSeedPopForce));
				}
			}
		}
	}
}
