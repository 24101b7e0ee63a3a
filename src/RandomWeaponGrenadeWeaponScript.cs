using UnityEngine;

/// <summary>
/// Grenade whose explosion spawns one randomly chosen weapon in place of the usual cleanup.
/// </summary>
public class RandomWeaponGrenadeWeaponScript : GrenadeWeaponScript
{
	// List of prefabs to be spawned
	public GameObject [] spawnablePrefabs = new GameObject[1];
	
	public override void DoExplosionWithDamage(float iRadius, float iPower, float iUpwardMult, Vector3 iPosition)
	{
		// Spawn a random weapon
		SpawnWeapon(PrefabToSpawn(), iPosition);
		
		// Do not call the default destroy weapon behavior
		destroyWeaponDelegate = null;
		
		base.DoExplosionWithDamage(iRadius, iPower, iUpwardMult, iPosition);	
	}

	// Randomly pick a prefab to spawn
	private GameObject PrefabToSpawn() {
		int len = spawnablePrefabs.Length;
		// The int overload excludes len, so any index from 0 to len - 1 is possible; an empty
		// array makes the index invalid.
		int rand = Random.Range(0, len);
		Debug.Log("Spawning prefab " + rand);
		return spawnablePrefabs [rand];
	}
	
	// Spawns a weapon at a specified position.
	private WeaponScript SpawnWeapon(GameObject spawnGO, Vector3 iPosition) {
		WeaponScript spawnScript = null;
		
		GameObject weaponObject = WeaponManagerHandler.InstantiateWeapon(spawnGO);
		if (weaponObject != null) {
			
			spawnScript = weaponObject.GetComponent<WeaponScript>();
			// The spawned weapon takes over the grenade's destroy handlers, so the manager's count
			// drops when it goes.
			spawnScript.destroyWeaponDelegate += destroyWeaponDelegate;
			
			// Init with overall level of current weapon
			spawnScript.InitWeaponScript(iPosition, weaponLevelInInt);
		}
		return spawnScript;
	}
}
