/*
 * Single fireball that has no collider for its first second and keeps its fire effect upright
 * while it turns with its parent. When fire is called it gains a Rigidbody and is pushed toward
 * the boss's head. It destroys itself on its first collision with anything not named like itself,
 * so fireballs from the same cluster pass through one another.
 */
using UnityEngine;
using System.Collections;

public class FireballWeaponScript : WeaponScript {
	public GameObject firePS;
	public AudioClip fireSound;
	protected BossScript boss;
	protected GameObject PSeffect;
	protected Transform PSeffectT;
	public float fireForce = 400;
	
	protected float EnableColliderDur = 1;
	protected override void Start () {
		base.Start();
		
		boss = PlayScene.instance.GetBoss();
		this.collider.enabled = false;
		StartCoroutine( EnableColliderSoon() );
		
		if(firePS!=null){
			PSeffect = Instantiate(firePS, transform.position, Quaternion.identity) as GameObject;
		}
		if(PSeffect!=null){
			PSeffectT = PSeffect.transform;
			PSeffectT.parent = transform;
		}
	}
	
	IEnumerator EnableColliderSoon(){
		yield return new WaitForSeconds(EnableColliderDur);
		this.collider.enabled = true;
	}
	
	protected override void Update () {
		base.Update();
		if(PSeffectT!=null){
			PSeffectT.rotation = Quaternion.identity;
		}
	}
	
	public void fire() { 
		if(fireSound!=null){
			GHTool.PlaySound(fireSound, transform.position);
		}
		
		if(boss == null) {
			boss = PlayScene.instance.GetCurrentBoss();
		}
		this.collider.enabled = true;
		
		gameObject.AddComponent<Rigidbody>();
		// If no boss is found, the fireball is aimed at the world origin.
		Vector3 targetPos = Vector3.zero;
		if(boss != null) {
			targetPos  = boss.head.transform.position;
		}
		// The vector is not normalised, so the push grows with distance: a head 2 units away gives
		// a velocity change of 800 at the default fireForce. localPosition equals the world
		// position here because FireballCluster unparents the fireball before calling fire.
		Vector3 fireDirection = targetPos - transform.localPosition;
		
		this.rigidbody.AddForce(fireDirection * fireForce, ForceMode.VelocityChange);
	}
	
	protected override void OnCollisionEnter(Collision iCollision) {
		if(iCollision.gameObject.name != (this.gameObject.name) ) {//if not touching each other cluster;
			base.OnCollisionEnter(iCollision);
			Destroy(this.gameObject);
		}
	}
}
