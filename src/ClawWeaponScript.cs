/*
 * Claw slash gated by a per-level cooldown timer: Start and each accepted contact set the timer,
 * Update counts it down, and OnCollisionEnter acts only once it has reached zero.
 */
using UnityEngine;

public class ClawWeaponScript : SlashWeaponScript
{
	public GameObject ripEffect;
	public float[] ripTimeByLevel;
	

	
	
	public float[] hitCoolDownTimeByLevel;
	public float severLimbChance;
	protected float coolDownTimer;
	protected bool hasCollidedBoss;
	
	protected override void Start()
	{
		base.Start();
		
		
		PrefabGenerator2 gen = ripEffect.GetComponent<PrefabGenerator2>();
		
		gen.overThisTime = ripTimeByLevel[weaponLevelInInt];
		
		
		// The timer starts full, so the claw cannot hit until one cooldown has passed.
		coolDownTimer =  hitCoolDownTimeByLevel[weaponLevelInInt];
	}
	
	protected override void Update()
	{
		if(coolDownTimer >= 0)
		{
			coolDownTimer-=Time.deltaTime;
		}
	}
	
	protected override void OnCollisionEnter(Collision collision){
		
		if(coolDownTimer <= 0){
		
			// The cooldown restarts on any contact, not only on body parts.
			coolDownTimer = hitCoolDownTimeByLevel[weaponLevelInInt];
		
			if(collision.gameObject.tag==GHConst.TAG_BODY_PART)
			{
				
				SendBossDamage(collision);
				
				hasCollidedBoss=true;
				
				GHTool.PlaySound(collideBossSounds,transform.position);

				
				DoExplosion( explosionPSOnBossPrefab[weaponLevelInInt],  explosionForce,  explosionTorque,  explosionRadius,  explosionUpwardMult, collision.transform.position );
				if(GameModel.IsRatedR() && Random.value < severLimbChance) {
					
					// Below 0.25 picks the left hand, below 0.5 the right foot, below 0.75 the
					// right hand, otherwise the left foot.
					float randomLimb = Random.value;
					BodyPartType limb = BodyPartType.LeftFoot;
					
					if(randomLimb < 0.25f) {
						limb = BodyPartType.LeftHand;
					}
					else if(randomLimb < 0.5f) {
						limb = BodyPartType.RightFoot;
					}
					else if(randomLimb < 0.75f) {
						limb = BodyPartType.RightHand;
					}
					
					BossScript boss = PlayScene.instance.GetCurrentBoss();
					// If the chosen limb is already severed, the touched body part is passed
					// instead.
					if(boss != null && boss.IsLimbSevered(limb)) {
						BS.SeverBossLimb(collision.gameObject);
					}else {
						BS.SeverBossLimb(limb);				
					}
				}				
			}
		}
	}
}
