/*
 * Makes a pumpkin seed stick to the first thing it hits. On a body part it damages the boss at
 * once, and two seconds later, if the boss is alive, makes it chew, spawns an effect below and in
 * front of its head, tints it orange and removes the seed. On anything else it runs the base arrow
 * collision after one second.
 */
using System.Collections;
using UnityEngine;

/// <summary> A weapon script for the pumpkin seed, which the boss eats when it hits a body part. </summary>
public class PumpkinSeedGunWeaponScript : ArrowWeaponScript {
		
	protected override void Start() {
		base.Start();
		hasAttached = false;
		boss = PlayScene.instance.GetBoss();
		initialRotation = theTransform.rotation;
	}
	
	protected override void OnCollisionEnter(Collision iCollision){
		// Only the first collision is handled; later ones are ignored.
		if (hasAttached) {
			return;
		}
		
		hasAttached = true;
		
		Destroy (rigidbody);
		theTransform.parent = iCollision.transform;
		
		if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART) {
			StartCoroutine(WaitAndEat(iCollision, 2));
		} else {
			StartCoroutine(WaitAndExplode(iCollision, 1));
		}
		
	}
	
	
	protected IEnumerator WaitAndExplode(Collision iCollision, int delay) {
		yield return new WaitForSeconds(delay);
		base.OnCollisionEnter(iCollision);
	}
	
	protected IEnumerator WaitAndEat(Collision iCollision, int delay){
		SendBossDamage (iCollision);
		yield return new WaitForSeconds(delay);
		if( !boss.IsBossDead() ) {
			boss.PlayChewingAction(3);
			
			PlayScene.instance.InstantiateManagedGO(destroyPSPrefab,
				PlayScene.instance.GetBoss().head.gameObject.transform.position + Vector3.down*0.1f + Vector3.back*0.2f 
				, transform.rotation );
			
			Color orangeColor = new Color(1.0f, 0.5f, 0.0f);
			PlayScene.instance.GetBoss().changeBossColourTowards(orangeColor, MIN_FLY_TIME_TO_STAB_WALL);
			DestroyWeapon();
		}
	}
}
