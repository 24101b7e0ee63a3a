/*
 * Shakes the boss after fast hits and runs a timed water spray once enough hits land. Each
 * qualifying hit in OnCollisionEnter takes one from hitsLeft and refills vibrateNum. Update spends
 * vibrateNum by pushing the boss head and body with shrinking, alternating forces. When hitsLeft
 * reaches zero, Update shows the on crank, starts the WaterPS emitter and the audio loop, then
 * after timerStayOn seconds reverses all of this and refills hitsLeft. The boss-death subscription
 * made in Start is removed again in OnDestroy because the delegate is static and would otherwise
 * keep calling a destroyed pipe.
 */
using UnityEngine;

public class PipeWeaponScript : MeleeWeaponScript 
{
	protected float minVelocityToVibrate = 10;
	protected float vibrateDelay;
	protected float timesToVibrate = 10;
	protected float vibrateNum;
	public float[] vibrateForce = {2000, 2000};
	protected float timeBetweenVibration = .02f;
	protected float crankAngle = 90;
	protected float numOfHits = 10;
	protected bool waterOn = false;
	public GameObject crankOff;
	public GameObject crankOn;
	protected float direction = 1;
	protected float timerStayOn = 3;
	protected float hitsLeft;
	protected float timerWater;
	
	private BossScript boss;
	
    // Use this for initialization
    protected override void Start () 
	{
		base.Start();
		boss = PlayScene.instance.GetBoss();
		
		hitsLeft = numOfHits;
		
		BossScript.bossDeathDelegate += bossDeathHandler;
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		BossScript.bossDeathDelegate -= bossDeathHandler;
	}
	
	// Update is called once per frame
	protected override void Update() 
	{
		base.Update();
		if(vibrateDelay > 0)
			vibrateDelay -= Time.deltaTime;
		if(boss != null && vibrateNum > 0 && vibrateDelay <= 0)
		{
			// The force shrinks linearly with the pulses left: with 2000 and timesToVibrate 10,
			// the pulses are 2000, 1800 and so on down to 200, each opposite to the last because
			// direction flips below.
			boss.head.rigidbody.AddRelativeForce((vibrateForce[weaponLevelInInt]*(vibrateNum/timesToVibrate))*direction,0,0);
			boss.body.rigidbody.AddRelativeForce((vibrateForce[weaponLevelInInt]*(vibrateNum/timesToVibrate))*direction,0,0);
			
			--vibrateNum;
			vibrateDelay = timeBetweenVibration;
			direction *= -1;
		}
		if(hitsLeft <= 0 && !waterOn)
		{
			if(crankOn != null && crankOff != null)
			{
				crankOff.GetComponent<tk2dSprite>().color = new Color(0,0,0,0);
				crankOn.GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
			}
			gameObject.transform.Find("WaterPS").particleSystem.enableEmission = true;
			gameObject.GetComponent<AudioRepeatScript>().StartLoop();
			waterOn = true;
		}
		if(waterOn)
			timerWater += Time.deltaTime;
		
		// timerWater only grows while the water is on, so this fires timerStayOn seconds after the
		// water started and zeroes the timer for the next round.
		if(timerWater >= timerStayOn)
		{
			hitsLeft = numOfHits;
			
			if(crankOn != null && crankOff != null)
			{
				crankOn.GetComponent<tk2dSprite>().color = new Color(0,0,0,0);
				crankOff.GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
			}
			
			gameObject.transform.Find("WaterPS").particleSystem.enableEmission = false;
			gameObject.GetComponent<AudioRepeatScript>().StopLoop();
			waterOn = false;
			timerWater = 0;
		}
	}
	
	protected override void OnCollisionEnter(Collision iCollision)
	{
		base.OnCollisionEnter(iCollision);
		float velocity = this.gameObject.rigidbody.velocity.sqrMagnitude;
		// The threshold applies to squared speed, so 10 means a speed of about 3.16.
		if(velocity >= minVelocityToVibrate && boss != null && iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
		{
			--hitsLeft;
			vibrateNum = timesToVibrate;
		}
	}
	
	// BossDeath
	private void bossDeathHandler(bool iIsDramaticKill, BossID iBossID, WeaponID iWeaponID, BodyPart iBodyPart)
	{
		if (GameModel.IsRatedR())
		{
		    // Severing needs rated-R mode and a squared speed of at least 50, which is a speed of
		    // about 7.07.
		    if (this.gameObject.rigidbody.velocity.sqrMagnitude >= 50)
		    {
		        PlayScene.instance.GetBoss().SeverBossLimb(BodyPartType.Head, this.gameObject.rigidbody.velocity, false);
		    }
		}
	}
}
