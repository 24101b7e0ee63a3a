/*
 * Falling giant Buddha body: at spawn it picks whether it burns, it damages the boss on fast
 * enough contact, and it flies off when removed. A child DamageBox handles pass-through damage and
 * gets this weapon's level at Start. The boss looks sad while this weapon exists and normal again
 * when it leaves.
 */
using UnityEngine;
using System.Collections;


public class GiantBuddhaWeaponScript : WeaponScript {

	private double timestamp, updateTime = 0.2;

	public GameObject FloorImpactPS;
	public float hitBossVelocitySquare;
	
	public GameObject[] fire;
	private bool flamingFlag=true;
	private bool hasHitFloor;

	public GameObject DamageBox;

	protected override void Start() {
		StartCoroutine("AutoDestoryGameObject");
		GHTool.PlaySound(creationSounds,transform.position);
		// Random.Range over integers yields 1 to 9, so 6 of 9 spawns (rolls 4 to 9) lose their
		// fire and set green and blue to 1 at once.
		if(Random.Range(1,10)>3)
		{
			Color ct=gameObject.GetComponent<tk2dSprite>().color; 
			ct.g=1;
			ct.b=1;
			GHTool.SetNewColor(gameObject.GetComponent<tk2dSprite>(),ct); 
			for(int i=0;i<fire.Length;i++)Destroy(fire[i]);
			flamingFlag=false;
		}
		DamageBox.GetComponent<GiantBuddhaPassthroughDamageScript>().SetWeaponLevel(weaponLevelInInt);
		PlayScene.instance.GetBoss().SetBossExpression(BossExpression.Sad);
		
	}
	
	protected override void Update() {
		if(flamingFlag)
		{
			// For burning ones, green and blue rise by 0.1 every 0.2 s until they reach 1, which
			// fades the tint.
			if(Time.fixedTime - timestamp > updateTime) {
				timestamp = Time.time;
				Color tempColor = gameObject.GetComponent<tk2dSprite>().color; 
				if(tempColor.g<1f)tempColor.g +=0.1f;
				if(tempColor.b<1f)tempColor.b +=0.1f;
				GHTool.SetNewColor(gameObject.GetComponent<tk2dSprite>(),tempColor); 
			}
		}
	}

	protected override void OnCollisionEnter(Collision iCollision) {
		var currentVelocitySquare = gameObject.rigidbody.velocity.sqrMagnitude;
		GameObject boomPrefab=null;
		// Boss damage needs a squared speed of at least hitBossVelocitySquare, so slow contacts
		// deal none.
		if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART && currentVelocitySquare >= hitBossVelocitySquare) 
		{
			this.SendBossDamage(iCollision,coinsPerHit[weaponLevelInInt],damage[weaponLevelInInt]);
			this.DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, iCollision.gameObject.transform.position);
			GHTool.PlaySound(collideBossSounds,transform.position);
		}
		else if (iCollision.gameObject.tag == GHConst.TAG_WALL) 
		{
			GHTool.PlaySound(collideWallSounds[0]);
			this.SendBossDamage(iCollision,coinsPerHit[weaponLevelInInt],damage[weaponLevelInInt]);
			BossScript boss = PlayScene.instance.GetBoss();
			this.DoExplosion(boomPrefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, boss.gameObject.transform.position);
			// Only the first contact with the object named BottomWall spawns the floor effect, 0.3
			// below the weapon.
			if(iCollision.gameObject.name == "BottomWall" && !hasHitFloor)
			{
				Vector3 tmpPosition=transform.position;
				tmpPosition.y-=0.3f;
				this.DoExplosion(FloorImpactPS, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, tmpPosition);
				hasHitFloor=true;
			}
		}
	}
	
	public override void DestroyWeapon() {
		StartCoroutine(SelfDestruct());
	}
	
	IEnumerator SelfDestruct()
	{
		PlayScene.instance.GetBoss().SetBossExpression(BossExpression.Normal);
		// Random.Range(0,2) yields 0 or 1, so x is 1 or -1 and the push goes up-left or up-right;
		// on Spaceship it is straight down.
		Vector3 exitForce = new Vector3(1-2*Random.Range(0,2),2,0); //Of random direction...
		if(PlayScene.instance.GetCurrentStageID() == StageID.Spaceship)
		{
			exitForce = new Vector3(0,-2,0);
		}
		if (rigidbody != null)
		{
			rigidbody.AddForce(exitForce,ForceMode.VelocityChange);
		}
		// It stays a trigger for the 1.5 s until it is destroyed.
		GetComponent<Collider>().isTrigger=true;//Let's make this an object that just passes through everything
		
		yield return new WaitForSeconds(1.5f);
		
		Destroy(gameObject);
	}

}
