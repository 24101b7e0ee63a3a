/*
 * A grenade that also spawns a vortex weapon at its blast point when it explodes.
 */
using UnityEngine;

public class VortexGrenadeWeaponScript : GrenadeWeaponScript {
	public GameObject vortexPrefab;
	
	public override void DoExplosionWithDamage(float iRadius, float iPower, float iUpwardMult, Vector3 iPosition)
	{
		SpawnVortex(iPosition);
		
		// The listeners were just added to the vortex's delegate. They are cleared here before the
		// base explosion runs, so they move to the vortex.
		destroyWeaponDelegate = null;
		
		base.DoExplosionWithDamage(iRadius, iPower, iUpwardMult, iPosition);
	}
	
	protected WeaponScript SpawnVortex(Vector3 iPosition) {
		WeaponScript ws = null;
		GameObject go = WeaponManagerHandler.InstantiateWeapon(vortexPrefab);
		
		if (go != null) {
			ws = go.GetComponent<WeaponScript>();
			ws.destroyWeaponDelegate += destroyWeaponDelegate;
			ws.InitWeaponScript(iPosition, weaponLevelInInt);
		}
		
		return ws;
	}
}
