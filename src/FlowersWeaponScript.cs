/*
 * A melee flower weapon that sheds swarming petals while dragged and sometimes makes the boss
 * react to gentle hits. Dragging faster than a squared speed of 1 spawns a random batch of petals,
 * after which a coroutine blocks more spawns for a randomized cooldown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FlowersWeaponScript : SwordActionMeleeWeaponScript {
	public GameObject flowerPetalPrefab;
	public ParticleSystem[] flowerPetalPS;
	float petalCooldownTime = 1.0f;
	bool canSpawnPetals = true;
	int[] spawnNumOfPetals = new int[] {1,3};

	float levelOnePSRation = 0.2f;

	protected override void Start () {
		base.Start();

		// Level 0 weapons emit only 20% of each particle system's configured rate.
		if (flowerPetalPS.Length > 0 && weaponLevelInInt <= 0) {
			foreach (ParticleSystem ps in flowerPetalPS) {
				ps.emissionRate *= levelOnePSRation;
			}
		}
	}

	protected override void OnDragMoved() {
		base.OnDragMoved();
		if (rigidbody.velocity.sqrMagnitude > 1.0f && canSpawnPetals && flowerPetalPrefab != null){
			// The bound is drawn again on every loop check, and the integer Range excludes its
			// upper value, so each check picks 0 to 1 at level 0 or 0 to 3 at level 1.
			for (int n = 0 ; n < Random.Range(0,spawnNumOfPetals[weaponLevelInInt]+1) ; n++){
				GameObject go = PlayScene.instance.InstantiateManagedGO(flowerPetalPrefab,transform.position, Quaternion.identity) as GameObject;
				if (go != null){
					// Picks one of FlowerPetal01 to FlowerPetal07, since 8 is excluded.
					go.GetComponent<tk2dSprite>().spriteId = go.GetComponent<tk2dSprite>().GetSpriteIdByName("FlowerPetal0"+Random.Range(1,8));
					go.GetComponent<WeaponScript>().InitWeaponScript(transform.position, weaponLevelInInt);
				}
			}
			canSpawnPetals = false;
			StartCoroutine(runCooldown());
		}
	}
	protected IEnumerator runCooldown(){
		// The cooldown lasts 0.8 to 1.2 seconds.
		yield return new WaitForSeconds(petalCooldownTime*Random.Range(0.8f,1.2f));
		canSpawnPetals = true;
	}

	protected override void OnCollisionEnter(Collision iCollision) {
		base.OnCollisionEnter(iCollision);
		float velocity = gameObject.rigidbody.velocity.sqrMagnitude;

		// Only body-part hits with a squared speed under 5 can trigger the 10% dazzled or 10%
		// laugh reaction.
		if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART && velocity < 5.0f) {
			float randomHaha = Random.value;
			if (randomHaha < 0.1f) {
				PlayScene.instance.GetCurrentBoss().PlayDazzledAction();
			} else if (randomHaha < 0.2f) {
				PlayScene.instance.GetCurrentBoss().PlayLaughShort0Action();
			}
		}
	}
}
