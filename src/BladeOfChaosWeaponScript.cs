using UnityEngine;
using System.Collections;

public class BladeOfChaosWeaponScript : PassThroughWeaponScript {
	
	/// <summary>
	/// Must be set before any boss hit; a false return skips the shinku combo.
	/// </summary>
	public delegate bool RegisterHit();
	public RegisterHit registerBladeHit;
	
	public GameObject dragger;
	
	public GameObject[] trailParticles;
	
	public bool doShinku = false;
	public GameObject shinkuHitPS;
	
	protected double timestamp;
	protected double updateTime = 0.02;
	
	protected double linetimestamp;
	public double lineUpdateRate = 0.02f;
	
	private bool directionflag = true;
	
	public bool canTimeScale = false;
	
	public int shinkuHits = 6;
	
	private void Start()
	{
	}
	
	protected override void Update()
	{
		base.Update();
	}
	public override void OnTriggerEnter(Collider iCollider)
    {
		// hasCollidedBoss blocks further hits until the cool-down or combo clears it.
		if( iCollider.gameObject.tag == GHConst.TAG_BODY_PART && !hasCollidedBoss)
		{
			bool doCreateHit = registerBladeHit();
			if (doShinku && doCreateHit)
			{
				// The tween path pauses so the blade stays put for the combo.
				iTween.Pause(gameObject);
				StartCoroutine(shinku(iCollider));
				hasCollidedBoss = true;
				return;
			}
			
			hasCollidedBoss = true;
			StartCoroutine(RunHitCoolDownTimer());
			
			if (Random.value < .3f && GameModel.IsRatedR())
			{
				PlayScene.instance.GetBoss().SeverBossLimb(iCollider.gameObject);
				PlayScene.instance.GetBoss().DelayAttachBossLimbs(3f);
			}
			SendBossDamage(iCollider);	
					
			DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, 
						explosionUpwardMult, iCollider.gameObject.transform.position);
			
			GHTool.PlaySound(collideBossSounds, this.transform.position);
		}
	}
	
	public void StartTrail()
	{
		for(int i = 0; i < trailParticles.Length; i++)
		{
			ParticleSystem ps = trailParticles[i].GetComponent<ParticleSystem>();
			ps.Play();
		}
	}
	
	/// <summary>
	/// The combo runs shinkuHits times 0.2 s, jolting and damaging the boss each hit; shinkuHits is
	/// used up and doShinku cleared, so later hits of this blade are plain hits.
	/// </summary>
	private IEnumerator shinku(Collider iCollider)
	{
		PlayScene.instance.AlterTime(0.6f, 0.5f);
		
		// no longer jumps because it should stick with the shape
		// you never the position of the original because of drag
		// thus, should try to move towards boss limb, not original start or curr pos
		gameObject.AddComponent<FixedJoint>().connectedBody = PlayScene.instance.GetBossBodyTransform().rigidbody;
				
		Vector3 orgPos = transform.position;
		
		BossScript boss = PlayScene.instance.GetBoss();
		// Offset from blade to head is taken once; each hit pushes the boss body back along it.
		Vector3 bossPosition = (PlayScene.instance.GetCurrentBoss().head.transform.position - transform.position);
		while ( shinkuHits > 0 ) {
			GHTool.MoveBy(gameObject, new Vector3(0.05f,0f,0f), 0.2f);
			
			PlayScene.instance.GetBossBodyTransform().rigidbody.AddForce(bossPosition * (-1),ForceMode.VelocityChange);	
			
			if ( shinkuHitPS != null ) {
				PlayScene.instance.InstantiateManagedGO(shinkuHitPS,iCollider.transform.position + new Vector3(0f,0f,-0.1f), Quaternion.identity);
			}
			
			
			PlayScene.instance.mainCameraScript.shakeCamera(0.115f, 0.007f);
			
			boss.AttackBoss(3.5f,2f,WoundID.Cut, WeaponID.BladesOfChaos,iCollider.GetComponent<BodyPart>());
			
			if(collideBossSounds != null)
				GHTool.PlaySound(collideBossSounds, iCollider.transform.position);
			
			yield return new WaitForSeconds(0.2f);
			// Resets the small nudge from each hit so the blade does not drift.
			transform.position = orgPos; 
			shinkuHits--;
		} 
		
		Destroy ( gameObject.GetComponent<FixedJoint>() );
		doShinku = false;
		
		yield return new WaitForSeconds(0.1f);
		iTween.Resume(gameObject);
		hasCollidedBoss = false;
		yield return null;
	}
	
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
}
