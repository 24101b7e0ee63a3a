/*
 * A stake projectile that decides at Start, with chance chanceToStuckToBoss, whether it will stick
 * in the boss. Its first trigger hit on a body part damages the boss once and plays effects. Later
 * entries either attach it to the boss or a wall, or let it pass through. Attaching removes the
 * rigidbody and reparents the stake to what it hit. enteredBoss counts overlapped body parts so
 * exit effects fire when the stake leaves the last one. In rated-R mode the stake image gets
 * bloodier and a pass-through can spurt a chunk. OnCollisionEnter repeats the attach logic for
 * solid hits.
 */
using UnityEngine;
using System.Collections;

public class VampireStakeWeaponScript : ArrowWeaponScript {
    /// <summary>
    /// A probability from 0 to 1. At 0.5, about half the stakes stick in the boss.
    /// </summary>
    public float chanceToStuckToBoss = 0.5f;
	public GameObject ArrowImage;
	public string HalfBloodyImage;
	public string BloodyImage;
	public GameObject BrainChunks;
	
	/// <summary>
	/// Limits SendBossDamage to once per stake, even when it passes through several body parts.
	/// </summary>
	bool hasDamagedBoss;
	/// <summary>
	/// The number of body-part triggers the stake is inside right now.
	/// </summary>
	int enteredBoss;
	/// <summary>
	/// Set when the stake enters the boss without sticking in rated-R mode. OnTriggerExit then
	/// spawns a chunk.
	/// </summary>
	bool willSpurtChunk;
	
	protected override void
	Start()
	{
		base.Start();
		
		if (Random.value < chanceToStuckToBoss) {
			willAttachToBoss = true;
		}
	}

	protected void OnTriggerEnter(Collider iCollider)
	{
		// First-impact effects run only until hasCollided is set.
		if (!hasCollided) // check if has not collided
		{
			GameObject explosionPrefab = null;
				
			if (iCollider.gameObject.tag == GHConst.TAG_BODY_PART && !hasDamagedBoss) // check if colliding with boss
			{
				explosionPrefab = GetExplosionPrefabOnBoss();
				
				GHTool.PlaySound(collideBossSounds, iCollider.transform.position);
				
				SendBossDamage(iCollider);
				
				if (!willAttachToBoss) {
					hasCollided = false;
				}
				
				hasDamagedBoss = true;
				hasCollided = true;
			}
			else if (iCollider.gameObject.tag == GHConst.TAG_WALL || doWallExplosionOnOthers) // check if colliding other walls
			{
				explosionPrefab = GetExplosionPrefabOnWall();
				GHTool.PlaySound(collideWallSounds, iCollider.transform.position);
				hasCollided = true;
			}
			
			DoExplosion(explosionPrefab, explosionForce, explosionTorque,
					explosionRadius, explosionUpwardMult, theTransform.position);
			
			// Only the first remains prefab is ever used.
			if (remainPrefabs.Length > 0)
				CreateRemains(iCollider.gameObject, iCollider.transform.position, remainPrefabs[0]);
		}
		
		// This part runs on every entry, whether or not a first impact already happened.
		if (iCollider.gameObject.tag == GHConst.TAG_BODY_PART)
		{
			enteredBoss++;
			
			// The stake sticks on the first body part it enters if it was chosen to stick. The
			// image switches to the half-bloody sprite.
			if (!hasAttached && willAttachToBoss)
			{
				hasAttached = true;
				
				hasStabbedBoss = true;
				hasCollided = true;
				
				GHTool.SwitchImageTo(ArrowImage, HalfBloodyImage);
			}
			else if (GameModel.IsRatedR ()) {
				willSpurtChunk = true;
			}
		}
		else if (iCollider.gameObject.tag == GHConst.TAG_WALL || doWallExplosionOnOthers)
		{
			if (!hasAttached && willAttachToWall && canCollideWall)
			{
				hasAttached = true;
				
				// A wall-stuck stake shows blood only if it already damaged the boss. It is fully
				// bloody in rated-R mode and half bloody otherwise.
				if (hasDamagedBoss) {
					if (GameModel.IsRatedR()) {
						GHTool.SwitchImageTo(ArrowImage, BloodyImage);

					}
					else {
						GHTool.SwitchImageTo(ArrowImage, HalfBloodyImage);

					}
				}
			}
		}
		
		// A collider named exactly "BottomWall" gets a 0.03 s delay before the stake freezes.
		// Every other collider freezes it at once.
		if (hasAttached) {
			if (iCollider.gameObject.name == "BottomWall") {
				StartCoroutine(attachStake(iCollider, 0.03f));
			}
			else {
				StartCoroutine(attachStake(iCollider, 0));
			}
		}
		
		// With destroyAfterExplosion set, any trigger entry destroys the stake.
		if (destroyAfterExplosion)
			DestroyWeapon();
	}
	
	/// <summary>
	/// Removing the rigidbody stops physics, and parenting makes the stake follow what it stuck in.
	/// The local z of ±0.03 draws it in front of or behind that object.
	/// </summary>
	private IEnumerator attachStake(Collider iCollider, float waitTime) {
		yield return new WaitForSeconds(waitTime);
		
		Destroy(gameObject.rigidbody);
		theTransform.parent = iCollider.gameObject.transform;
		
		Vector3 newTransformPos = theTransform.localPosition;
		if (weaponInFrontOfBoss)
		{
			newTransformPos.z = -0.03f;
		}
		else
		{
			newTransformPos.z = 0.03f;
		}
		
		theTransform.localPosition = newTransformPos;
		
		if (destroyColliderAfterStabbed)
			gameObject.collider.enabled = false;
	}
	
	/// <summary>
	/// Each body-part exit makes the rated-R image fully bloody and lowers the counter.
	/// </summary>
	protected void OnTriggerExit(Collider iCollider)
	{
		if (iCollider.gameObject.tag == GHConst.TAG_BODY_PART) {
			if (GameModel.IsRatedR ()) {
				GHTool.SwitchImageTo(ArrowImage, BloodyImage);
			}
			
			enteredBoss--;
			
			// When the stake leaves its last overlapped body part, a splash plays with zero force.
			// AddForceAndTorque then pushes things only if the torque is above 0.1.
			if (enteredBoss == 0) {
				GameObject explosionPrefab = GetExplosionPrefabOnBoss();
				
				GHTool.PlaySound(collideBossSounds, iCollider.transform.position);
				
				DoExplosion(explosionPrefab, 0, explosionTorque,
						explosionRadius, explosionUpwardMult, theTransform.position);
			}
			
			// The chunk uses the stake's current position and velocity. It is skipped once the
			// rigidbody has been removed by attaching.
			if (willSpurtChunk && BrainChunks != null && rigidbody != null) {
				StartCoroutine(spurtBrain(rigidbody.position, rigidbody.velocity, 0.15f));
			}
		}
	}
	
	/// <summary>
	/// After the delay one chunk is spawned, with a 50% chance of the alternate sprite. It gets 40%
	/// of the stake's velocity as an impulse, so (10,0,0) becomes (4,0,0).
	/// </summary>
	private IEnumerator spurtBrain(Vector3 position, Vector3 velocity, float delay) {
		if (BrainChunks != null) {
			yield return new WaitForSeconds(delay);
			
			GameObject brainGO = PlayScene.instance.InstantiateManagedGO(BrainChunks, position, Quaternion.identity);

			if (Random.value < 0.5f) {
				GHTool.SwitchImageTo(brainGO, "MeatChunk2");
			}
			
			if (brainGO != null) {
				brainGO.rigidbody.AddForce(velocity * 0.4f, ForceMode.Impulse);
			}
		}
	}
	
	/// <summary>
	/// Only the visual effect is moved to z -0.7. The sound and the physics push use the original
	/// position.
	/// </summary>
	protected override void DoExplosion (GameObject iExplosionPrefab, float iForce, float iTorque, 
			float iRadius, float iUpwardMult, Vector3 iPosition)
	{
		Vector3 position = iPosition;
		if (explosionPSInFrontOfBoss)
		{
			position.z = -0.7f;
		}
		
		if (iExplosionPrefab != null)
			PlayScene.instance.InstantiateManagedGO(iExplosionPrefab, position, Quaternion.identity);
		
		GHTool.PlaySound(explosionSounds, iPosition);
		
		AddForceAndTorque(iForce, iTorque, iRadius, iUpwardMult, iPosition);
	}
	
	/// <summary>
	/// Nothing happens unless the force or the torque is above 0.1. Every other collider within
	/// iRadius can be detonated, and each one with a rigidbody gets z torque plus an explosion
	/// force.
	/// </summary>
	protected void AddForceAndTorque(float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition)
	{
		if (iForce > 0.1f || iTorque > 0.1f)
		{
			Collider[] colliders = Physics.OverlapSphere(iPosition, iRadius);
			foreach (Collider c in colliders)
			{
				if (c == null) {
					continue;
				}
				
				// The stake's own collider is skipped so it does not push itself.
				if (c.Equals(collider)) {
					continue;
				}
				
				if (canDetonateOtherObject) {
					DetonateObject(c.gameObject);
				}
				
				if (c.rigidbody != null) {
					c.rigidbody.AddTorque(0, 0, iTorque);
					c.rigidbody.AddExplosionForce(iForce, iPosition, iRadius, iUpwardMult);
				}
			}
		}
	}

    protected override void
    OnCollisionEnter (Collision iCollision)
    {
		Debug.Log (iCollision.gameObject.name);
		
        // The base collision handling runs first. Objects that are neither boss nor wall are
        // treated like walls for sticking.
        base.OnCollisionEnter (iCollision);
		
		if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART) // if hit boss
		{
			if (!hasAttached && willAttachToBoss)
			{
				hasAttached = true;
				
				hasStabbedBoss = true;
			}
		}
        else if (iCollision.gameObject.tag == GHConst.TAG_WALL || doWallExplosionOnOthers)
		{	
			if (!hasAttached && willAttachToWall && canCollideWall)
			{
				hasAttached = true;
			}
		}
		else
		{
			if (!hasAttached && willAttachToWall && canCollideWall)
			{
				hasAttached = true;
			}
		}

		// Unlike the trigger path, this attaches right away and restores initialRotation, so a
		// stuck stake keeps the angle it had at launch.
		if (hasAttached){
			Destroy(gameObject.rigidbody);
			theTransform.parent = iCollision.transform;
			
			Vector3 newTransformPos = theTransform.localPosition;
			if (weaponInFrontOfBoss)
			{
				newTransformPos.z = -0.03f;
			}
			else
			{
				newTransformPos.z = 0.03f;
			}
			
			theTransform.localPosition = newTransformPos;
			theTransform.rotation = initialRotation;
			
			if (destroyColliderAfterStabbed)
				gameObject.collider.enabled = false;
		}
		
		if (destroyAfterExplosion)
			DestroyWeapon();
    }
}
