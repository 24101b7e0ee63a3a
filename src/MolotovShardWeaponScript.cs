/*
 * Shard that carries a fire effect spawned at its own pose and parented to it; it lowers
 * MolotovWeaponManager.shardCount when destroyed.
 */
using UnityEngine;

public class MolotovShardWeaponScript : ShardsWeaponScript
{
	public GameObject shardFirePS;
	protected GameObject shardFireGO;
	
	protected override void Start()
	{
		base.Start();
		shardFireGO = null;
		if(shardFirePS != null){
			shardFireGO = PlayScene.instance.InstantiateManagedGO(shardFirePS, rigidbody.position, rigidbody.rotation);
			if(shardFireGO != null)
				shardFireGO.transform.parent = this.transform;
		}
	}

	public override void DestroyWeapon()
	{
		base.DestroyWeapon();
		MolotovWeaponManager.shardCount--;
	}
}
