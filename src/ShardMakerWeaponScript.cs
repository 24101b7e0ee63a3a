/*
 * Pre-spawns this weapon's shards at Start and parks them, inactive, far from play under the
 * current stage. OnCollisionEnter damages the boss on a body-part hit, and once the impact is fast
 * enough it sets exploded, runs DoExplosion and destroys the weapon. DoExplosion activates and
 * scatters the pooled shards. DestroyWeapon removes the shards only when the weapon goes away
 * without exploding, so released shards outlive the weapon that made them.
 */
using System;
using UnityEngine;

public class ShardMakerWeaponScript : WeaponScript
{
	public WeaponID weaponNeeded;
	public int numOfShards = 3;
	public bool showPSOnWall;
	public Color shardColor = Color.white;
	public GameObject[] explosionPS = new GameObject[2];
	public float velocityToExplode = 2.5f;

	private bool exploded;

	protected GameObject[] allShards;

	protected override void Start()
	{
		base.Start();
		allShards = new GameObject[numOfShards];

		for (int nI = 0; nI < numOfShards; nI++)
		{
			GameObject oneShard = null;
			// Random.Range with ints excludes the maximum, so each shard picks variant 1 to 4, and
			// Molotov weapons use their own shard set.
			if (weaponID == WeaponID.Molotov)
			{
				oneShard = Resources.Load("Weapons/MolotovShard" + UnityEngine.Random.Range(1,5) + "Prefab") as GameObject;
			} else 
			{
				oneShard = Resources.Load("Weapons/Shard" + UnityEngine.Random.Range(1,5) + "Prefab") as GameObject;
			}

			if(oneShard)
			{
				GameObject shardGO = Instantiate(oneShard, new Vector3(1000f, 1000f, 100000f), Quaternion.identity) as GameObject;
				if (shardGO != null)
				{
					shardGO.transform.parent = PlayScene.instance.GetCurrentStage().transform;
				}
				shardGO.SetActive(false);
				allShards[nI] = shardGO;
				float randBase = 180;
				Vector3 vec3 = Vector3.zero;
				vec3.z = UnityEngine.Random.Range(-randBase, randBase);
				shardGO.transform.eulerAngles = vec3;

				shardGO.GetComponent<ShardsWeaponScript>().setColor(shardColor);
			}
		}	
	}

	protected override void DoExplosion(GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition)
	{
		Vector3 pos = iPosition;
		if (explosionPSInFrontOfBoss)
		{
			pos.z = -0.7f;
		}

		if (iExplosionPrefab != null)
		{
			Instantiate(iExplosionPrefab, pos, Quaternion.identity);
		}

		// play explosion sound
		GHTool.PlaySound(explosionSounds, iPosition);
		
		if (explosionForce > 1)
		{
			Collider[] cols = Physics.OverlapSphere(iPosition, iRadius);
			foreach (Collider col in cols)
			{
				if (col == null) continue;

				if (col.rigidbody != null)
				{
					col.rigidbody.AddExplosionForce(iForce, iPosition, iRadius, iUpwardMult);
				}
					
			}
		}

		// Each pooled shard is counted toward the shared shard total, then dropped near the blast
		// and pushed away from it. It lands within ±0.3 in x, up to 0.6 above in y, at z -0.54,
		// with a force of 50 to 100 over a 2.5 radius.
		foreach(GameObject shard in allShards)
		{
			if(shard == null) continue;
			shard.GetComponent<ShardsWeaponScript>().addToShardCount();
			shard.SetActive(true);
			Vector3 pos2 = iPosition;
			float rRange = 0.6f;
			pos2.x += (UnityEngine.Random.value - 0.5f) * rRange;
			pos2.y += (UnityEngine.Random.value) * rRange;
			pos2.z = -0.54f;
			shard.transform.position = pos2;
			shard.rigidbody.AddExplosionForce(100 * (UnityEngine.Random.value * 0.5f + 0.5f), iPosition, 2.5f);
		}
	}
	
	protected override void OnCollisionEnter(Collision collision)
	{

		if(!exploded)
		{		
			// sqrMagnitude is the squared speed, so the default threshold of 2.5 means a relative
			// speed of about 1.58, and the body-part damage threshold 2.5/3 means about 0.91.
			float velocityMag = collision.relativeVelocity.sqrMagnitude;

			if(collision.gameObject.tag == "BodyPart" && velocityMag >= (velocityToExplode/3))
			{
				SendBossDamage(collision);
			}

			if (velocityMag >= velocityToExplode)
			{
				// Set before DestroyWeapon runs, so later collisions can't explode again and
				// DestroyWeapon leaves the released shards alone.
				exploded = true;
				// play explosion sound
				GHTool.PlaySound(collideBossSounds, this.transform.position);

				DoExplosion(explosionPS[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, this.transform.position);
				DestroyWeapon();
			}
		}

		if(collision.gameObject.tag == GHConst.TAG_WALL)
		{
			GHTool.PlaySound(collideWallSounds, this.transform.position);
		}

	}

	public override void DestroyWeapon()
	{
		// Shards that were never released are destroyed together with the weapon.
		if(!exploded)
		{
			foreach(GameObject shard in allShards)
			{
				if(shard != null)
					Destroy(shard);

			}
		}
		base.DestroyWeapon();
	}

	protected void SetIsExploded(bool e)
	{
		exploded = e;
	}
}
