/*
 * Wind-up teeth toy that hops toward and bites the boss. Every jumpTime seconds, Update makes it
 * jump toward its facing side, or pushes it straight at the boss on the Spaceship stage. Every
 * updateTime, Update also flips and turns the toy to face the boss head. OnCollisionEnter damages
 * on body-part hits, gated by hasCollidedBoss and RunHitCoolDownTimer, and DestroyWeapon flings
 * the toy away before removing it.
 */
using UnityEngine;
using System.Collections;

public class TeethToyWeaponScript : WeaponScript
{
	protected double timestamp;
	protected double updateTime = 0.02;
	protected bool directionflag = false;     //FALSE left TRUE right
	protected bool isGrounded = true;
	public float jumpTime = 1f;
	public int jumpFource = 500;
	public int jumpForwardForce = 500;
	public int jumpMultitude = 5;
	public int jumpShock = 1;
	/// <summary>
	/// -1 means jump without limit; positive values count down to 0, after which no more jumps
	/// happen.
	/// </summary>
	public int jumpCount = -1;

	public GameObject JumpPoint;
	protected double Jumptimestamp;
	public GameObject body;
	public GameObject AttachRemainFish;

	public bool keepLooking = true;

	protected BossScript boss;

	private bool hasCollidedBoss = false;

	/// <summary>
	/// Defaults to zeros, which RunHitCoolDownTimer treats as a 1 second cooldown.
	/// </summary>
	public float[] hitCoolDownTimeByLevel = new float[2];

	protected override void Awake ()
	{
		base.Awake ();
		Jumptimestamp = Time.time;
	}

	protected override void Start ()
	{
		base.Start ();
	}

	protected override void Update ()
	{
		base.Update ();
		if (jumpCount > 0 || jumpCount == -1) {
			// Time.fixedTime is compared with stamps taken from Time.time. Bites also reset
			// Jumptimestamp, which delays the next jump.
			if(Time.fixedTime - Jumptimestamp > jumpTime) {
				Jumptimestamp = Time.time;
				if(boss == null) {
					boss = PlayScene.instance.GetCurrentBoss();
				}
				// 20% of jumps make a living boss that is more than 1.5 units away look surprised.
				if(boss!=null && Random.value > 0.8f && !boss.IsBossDead() && Vector3.Distance(transform.position, boss.bodyTransform.position) > 1.5) {
					boss.SetBossExpressionWithSound(BossExpression.Surprised, BossSound.Ah);
				}
				if(boss != null && PlayScene.instance.GetCurrentStageID() == StageID.Spaceship) {
					// On the Spaceship stage the toy gets a velocity change equal to its offset
					// from the boss body, instead of a hop.
					gameObject.GetComponent<Rigidbody>().AddForce(boss.body.transform.position - theTransform.position, ForceMode.VelocityChange);
				} else if (directionflag)
				{
					// Otherwise it hops, with horizontal force toward the facing side plus upward
					// force.
					rigidbody.AddForce(jumpForwardForce, 0, 0);
					rigidbody.AddForce(0, jumpFource, 0);
				}
				else
				{
					rigidbody.AddForce(-jumpForwardForce, 0, 0);
					rigidbody.AddForce(0, jumpFource, 0);
				}
			}

		///count down to determine how long the weapon script needs to jump
			if(jumpCount>0) {
				// Decremented every frame rather than every jump, so a positive jumpCount measures
				// frames.
				jumpCount--;
			}

		}
		////This is how the weapon script keeps on track of the boss
		if (keepLooking && Time.fixedTime - timestamp > updateTime) {
			timestamp = Time.time;
	
			if(PlayScene.instance.GetCurrentBoss()) {
				Vector3 headPosition = PlayScene.instance.GetCurrentBoss().head.transform.position;
				Vector3 vectorpoint = headPosition - transform.position;
				// When the head crosses to the other side, X scale is negated and directionflag
				// updated, so both the sprite and the hop direction follow the boss.
				if (headPosition.x > transform.position.x && !directionflag) {
					Vector3 newscale = transform.localScale;
					newscale.x *= -1;
					transform.localScale = newscale;
					directionflag = true;
				} else if (headPosition.x < transform.position.x && directionflag) {
					Vector3 newscale = transform.localScale;
					newscale.x *= -1;
					transform.localScale = newscale;
					directionflag = false;
				}
				// LookRotation with only the Z turn kept, as in the sticky bomb launch, tilts the
				// toy toward the head.
				Quaternion rotationMultiplier = Quaternion.LookRotation(vectorpoint, new Vector3(0, 0, -1));
				rotationMultiplier.x = 0;
				rotationMultiplier.y = 0;
				transform.rotation = rotationMultiplier;
			}

		}
	}



	protected override void OnCollisionEnter (Collision collision)
	{
		/////if the weaponscript collided with the boss it will do a certain amount of damage
		if (collision.gameObject.tag == "BodyPart" && !hasCollidedBoss) {

			// Resetting the jump timer delays the next hop after a bite. The cooldown is stopped
			// and restarted by name so only one runs.
			Jumptimestamp = Time.time;
			hasCollidedBoss = true;
			StopCoroutine("RunHitCoolDownTimer");
			StartCoroutine("RunHitCoolDownTimer");

			SendBossDamage(collision);

			GHTool.PlaySound(collideBossSounds, transform.position);
			if (explosionPSOnBossPrefab != null)
			{
				DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], this.explosionForce, this.explosionTorque, this.explosionRadius, this.explosionUpwardMult, collision.transform.position);
			}

		}
		if (collision.gameObject.tag == "Bottom Wall") {
			print ("i'm on the ground!!!");
		}
	}

	public override void DestroyWeapon ()
	{

		// Replaces the base destroy with a delayed self-destruct.
		StartCoroutine(SelfDestruct());
	}

	private IEnumerator SelfDestruct(){
		// Range(0, 100) gives 0 to 99, so each side is picked half the time. The collider then
		// becomes a trigger so the toy falls through everything before being destroyed 1.5 s
		// later.
		if(Random.Range(0,100)<50)
		{
			GetComponent<Rigidbody>().AddForce(900,660, 0);
		}
		else
		{
			GetComponent<Rigidbody>().AddForce(-900,660,0);
		}
		GetComponent<Collider>().isTrigger = true;
		yield return new WaitForSeconds(1.5f);
		Destroy(gameObject);
	}
	
    protected IEnumerator RunHitCoolDownTimer()
    {   
        // A zero or negative time for the level falls back to 1 second.
        if (hitCoolDownTimeByLevel[weaponLevelInInt] > 0)
        {
            yield return new WaitForSeconds(hitCoolDownTimeByLevel[weaponLevelInInt]);
        }
        else
        {
            yield return new WaitForSeconds(1f);
        }
        
        hasCollidedBoss = false;
    }



}
