/*
 * Saw blade of the grapple chainsaw: while the main weapon has the saw on, it damages boss body
 * parts. It counts hits on the main weapon to add blood stages, and it scatters streaks, eyeballs
 * and, in rated-R mode, severed limbs.
 */
using UnityEngine;

public class GrappleChainsawSawScript : PassThroughWeaponScript {
	public GameObject mainWeapon;
	public GameObject secondaryExplosion;
	public bool isSawOn;
	public GameObject[] randomStreak;
	public GameObject eyeballs;
	
	GrappleChainsawWeaponScript iWeaponBody;	
	public int steakDropChance=5;

	bool isRatedR = false;
	protected override void Start() {
		StartCoroutine("AutoDestoryGameObject");
		GHTool.PlaySound(creationSounds,transform.position);
		iWeaponBody = mainWeapon.GetComponent<GrappleChainsawWeaponScript>();
		
		if(GameModel.IsRatedR())
		{
			isRatedR = true;
		}
	}
	
	public void SetSawLevel(int level){
		weaponLevelInInt = level;
	}
	public override void OnTriggerEnter(Collider iCollider) {
		if (iCollider.gameObject.tag == GHConst.TAG_BODY_PART && !hasCollidedBoss && isSawOn) 
		{
			base.OnTriggerEnter(iCollider);
			// hitCount lives on the main weapon, so blood stages follow its total hits.
			iWeaponBody.hitCount++;
			int dice = (int)(Random.value*100.0f);
			// At 9 hits, blood is always added and the count restarts; at 6 to 8 hits it is added
			// with about a 30% chance, and at 3 to 5 with about a 10% chance.
			if(iWeaponBody.hitCount >= 9)
			{
				iWeaponBody.AddBlood();
				iWeaponBody.hitCount = 0;
			}
			else if(iWeaponBody.hitCount >= 6 && dice < 30)
			{
				iWeaponBody.AddBlood();
			}
			else if(iWeaponBody.hitCount >= 3 && dice < 10)
			{
				iWeaponBody.AddBlood();
			}
			if(PlayScene.instance.GetBoss().IsBossDead())
			{
				// The eyeball drop happens only for a dead boss and uses steakDropChance as a
				// percent; the default 5 gives about a 1 in 20 chance.
				if((int)(Random.value*100.0f)<steakDropChance)
				{
					GameObject eyeball = Instantiate(eyeballs) as GameObject;
					eyeball.transform.position = iCollider.gameObject.transform.position;
				}
			}
		}
	}
	/// <summary>
	/// Runs on every physics step while touching, so the effects here repeat for as long as the saw
	/// stays in contact.
	/// </summary>
	public override void OnTriggerStay(Collider iCollider) {
		if (iCollider.gameObject.tag == GHConst.TAG_BODY_PART && !hasCollidedBoss && isSawOn) 
		{
			base.OnTriggerStay(iCollider);
			if (iCollider.gameObject.tag == GHConst.TAG_BODY_PART) 
			{
				this.DoExplosion(secondaryExplosion, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, iCollider.gameObject.transform.position);
			}
			if((int)(Random.value*100.0f)<steakDropChance)
			{
				GameObject streak = Instantiate(randomStreak[Random.Range(0,randomStreak.Length)]) as GameObject;
				streak.transform.position = iCollider.gameObject.transform.position;
			}
			// With a 10% roll per step in rated-R mode, a living boss loses only parts whose name
			// lacks "head"; a dead boss can lose any part.
			if(isRatedR && Random.value < 0.1f)
			{
				if(PlayScene.instance.GetBoss().IsBossDead())
				{
					PlayScene.instance.GetBoss().SeverBossLimb(iCollider.gameObject, true);
				}
				else if(!(iCollider.gameObject.name.Contains("head")))
				{
					PlayScene.instance.GetBoss().SeverBossLimb(iCollider.gameObject, true);
				}
			}
			if(PlayScene.instance.GetBoss().IsBossDead())
			{
				if((int)(Random.value*100.0f)<steakDropChance)
				{
					GameObject eyeball = Instantiate(eyeballs) as GameObject;
					eyeball.transform.position = iCollider.gameObject.transform.position;
				}
			}
		}
	}
}
