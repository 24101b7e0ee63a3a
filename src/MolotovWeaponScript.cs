/*
 * Sets up a firebomb projectile. On start it clears its shards if the shared
 * MolotovWeaponManager.shardCount has reached GlobalMaxNumOfShards, and it attaches a flame effect
 * a little above the bottle. On explosion it plays a sound and adds numOfShards to the shared
 * count, so earlier bottles limit later ones.
 */
using UnityEngine;

public class MolotovWeaponScript : ShardMakerWeaponScript
{
    public GameObject topFlamePS;
    protected GameObject topFlameGO;
    public AudioClip explosionSound;
    
    protected Vector3 bottlePos;
    protected float ADD_TO_Y = 0.17f;
    protected Vector3 zeroVec = Vector3.zero;
	
	public int GlobalMaxNumOfShards = 10;

    protected override void Start()
    {
        base.Start();
		
		// Destroying the shards and zeroing numOfShards also means DoExplosion adds nothing to the
		// shared count for this bottle.
		if (MolotovWeaponManager.shardCount >= GlobalMaxNumOfShards)
		{
			foreach (GameObject shard in allShards)
			{
				Destroy(shard);
			}
			numOfShards = 0;
			
		}

        if (topFlamePS != null)
        {
            bottlePos = rigidbody.position;
            bottlePos.y = bottlePos.y + ADD_TO_Y;
            transform.eulerAngles = zeroVec;

            topFlameGO = PlayScene.instance.InstantiateManagedGO(topFlamePS, bottlePos, rigidbody.rotation);
            if (topFlameGO != null)
            {
                topFlameGO.transform.parent = transform;
            }
        }
    }

	protected override void DoExplosion(GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition)
    {
        base.DoExplosion(iExplosionPrefab, iForce, iTorque, iRadius, iUpwardMult, iPosition);

        GHTool.PlaySound(explosionSound, transform.position);
		
		for(int i = 0; i < numOfShards; ++i)
		{
			MolotovWeaponManager.shardCount ++;
		}
    }
}
