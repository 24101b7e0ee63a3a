/*
 * Drives one shard. It starts with a one-in-five chance of being able to stab, and bouncing off a
 * wall also enables stabbing. A stab pins the shard to the hit body part, swaps its sprite, sends
 * boss damage and replaces its physics with parenting. A short check then removes the shard if it
 * no longer sits on that part. A static counter shared by all shards rises when a shard is
 * released and falls when one is destroyed, and it drives an objective.
 */
using System;
using UnityEngine;
using System.Collections;

public class ShardsWeaponScript : WeaponScript
{
	public GameObject bloodPS;
	public int shardNumber;
	public static int shardCount;
	public float DESTROY_TIME_ON_BOSS = 15;
	private bool canStab;
	GameObject stabbedBodyPart;

	protected virtual void Reset()
	{

	}

	protected override void Start()
	{
		base.Start();
		if(UnityEngine.Random.value < 0.2)
		{
			canStab = true;
		}
	}

	protected override void OnCollisionEnter(Collision collision)
	{
		base.OnCollisionEnter(collision);
		if(canStab && collision.gameObject.tag == "BodyPart")
		{
			StabBoss(collision);
		}
		else if(collision.gameObject.tag == "Wall")
		{
			canStab = true;
		}
	}

	public void setColor(Vector4 iColor)
	{
		tk2dSprite shard1Sprite = this.gameObject.GetComponent<tk2dSprite>();
		if(shard1Sprite)
		{
			shard1Sprite.color = iColor;	
		}
	}

	IEnumerator DestroyIfTooFarFromBoss()
	{
		yield return new WaitForSeconds(0.2f);
		// After 0.2 s the shard must still overlap the stabbed part within a 0.02 radius,
		// otherwise it is destroyed.
		Collider[] colliders = Physics.OverlapSphere(gameObject.transform.position, 0.02f);

		bool needToDestroy = true;
		foreach (Collider oneCollider in colliders)
		{
			if(!oneCollider) continue;
			if(oneCollider.gameObject == stabbedBodyPart)
			{
				needToDestroy = false;
			}
		}
		if(needToDestroy)
		{
			DestroyWeapon();
		}
	}

	void StabBoss(Collision collision)
	{
		ContactPoint contact = collision.contacts[0];
		Quaternion rot = Quaternion.FromToRotation(Vector3.up, -contact.normal);
		Vector3 pos = contact.point;

		rigidbody.velocity = Vector3.zero;
		tk2dSprite shard1Sprite = this.gameObject.GetComponent<tk2dSprite>();
		if(weaponID == WeaponID.Molotov)
		{
			// Switches to the "_2" frame of the same shard number, for example Shard3 becomes
			// Shard3_2.
			shard1Sprite.spriteId = shard1Sprite.GetSpriteIdByName("MolotovShard" + shardNumber + "_2");
		} else 
		{
			shard1Sprite.spriteId = shard1Sprite.GetSpriteIdByName("Shard" + shardNumber + "_2");
		}

		// Earlier coroutines are stopped before the lifetime is reset to DESTROY_TIME_ON_BOSS,
		// which is 15 s by default.
		StopAllCoroutines();
		ResetDestroyTimer(DESTROY_TIME_ON_BOSS);

		if (GameModel.IsRatedR() && UnityEngine.Random.value > 0.5f) 
		{
			GameObject ps = Instantiate(bloodPS) as GameObject;
			ps.transform.position = gameObject.transform.position;
			ps.transform.parent = gameObject.transform;
			StartCoroutine(DestroyBlood(ps));
		}
		
		SendBossDamage(collision);
		
		pos.z = -0.54f;
		
		canStab = false;
		// Collider and rigidbody are removed, so the shard follows the body part as its child
		// instead of being simulated.
		Destroy(collider);
		Destroy(rigidbody);
		transform.position = pos;
		transform.rotation = rot;
		transform.parent = collision.transform;
		stabbedBodyPart = collision.gameObject;

		StartCoroutine(DestroyIfTooFarFromBoss());
	}

	protected IEnumerator DestroyBlood(GameObject blood)
	{
		print ("Start");
		// The blood keeps emitting for a random 0 to 3 s, then loop is turned off so the system
		// finishes on its own.
		yield return new WaitForSeconds(UnityEngine.Random.value * 3);
		print ("End");
		if(blood.GetComponent<ParticleSystem>())
		{
			blood.GetComponent<ParticleSystem>().loop = false;
		}
	}

	public void addToShardCount()
	{
		ShardsWeaponScript.shardCount++;
		// Objective47 completes once 40 or more shards are counted while the objective is showing.
		if(GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective47).objectiveState == ObjectiveState.Showing && ShardsWeaponScript.shardCount >= 40)
		{
			GameModel.instance.CompleteObjective(ObjectiveID.Objective47);
		}
	}

	public override void DestroyWeapon()
	{
		// Pairs with addToShardCount, so the static counter tracks shards still in play.
		ShardsWeaponScript.shardCount--;
		base.DestroyWeapon();
	}
}
