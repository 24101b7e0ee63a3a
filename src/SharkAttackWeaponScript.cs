/*
 * Runs the leaping shark that bites the boss. Start aims it at the boss body or head and mirrors
 * it to face the head. Biting goes through trigger callbacks, because OnCollisionEnter is emptied.
 * OnTriggerEnter, gated by sharkHasCollidedBoss, damages the boss, plays effects and may start
 * SharkEatHead, which tears the head off with a temporary joint and then destroys the shark.
 */
using System;
using UnityEngine;
using System.Collections;

public class SharkAttackWeaponScript : TeethToyWeaponScript
{
	protected bool sharkHasCollidedBoss;
	public float hitCoolDownTime = 0.5f;
	public float severeLimbChance = 0.7f;
	public bool activateTriggerStay;

	protected override void Start()
	{
		base.Start();

		Vector3 direction = PlayScene.instance.GetCurrentBoss().body.transform.position - this.transform.position;
		// Half the time the head replaces the body as the aim target.
		if(UnityEngine.Random.value < 0.5)
		{
			direction = PlayScene.instance.GetCurrentBoss().head.transform.position - this.transform.position;
		}

		// directionflag records whether the x scale is already mirrored, so a flip happens only
		// when the facing has to change.
		if (PlayScene.instance.GetCurrentBoss().head.transform.position.x > this.transform.position.x && !directionflag)
		{
			Vector3 newScale = transform.localScale;
			newScale.x *= -1;
			transform.localScale = newScale;
			directionflag = true;
		}
		else if (PlayScene.instance.GetCurrentBoss().head.transform.position.x < this.transform.position.x && directionflag)
		{
			Vector3 newScale = transform.localScale;
			newScale.x *= -1;
			transform.localScale = newScale;
			directionflag = false;
		}
		
		Quaternion lookRot = Quaternion.LookRotation(direction, new Vector3(0, 0, -1));
		// Zeroing x and y keeps only the z and w components, a rotation about the z axis, so the
		// shark stays in the 2D plane.
		lookRot.x = 0;
		lookRot.y = 0;
		transform.rotation = lookRot;
	}

	/// <summary>
	/// Empty override, so the inherited collision handling never runs for the shark.
	/// </summary>
	protected override void OnCollisionEnter(Collision collision)
	{

	}

	public virtual void OnTriggerEnter(Collider iCollider)
	{
		// bite boss
		if(iCollider.gameObject.tag == "BodyPart" && !sharkHasCollidedBoss)
		{
			sharkHasCollidedBoss = true;
			StartCoroutine(RunHitCoolDownTimer());
			Jumptimestamp = Time.time;
			SendBossDamage(iCollider);
			
			// special psycho kill: cut head off
			if (iCollider.gameObject.name == "head" && GameModel.IsRatedR() && UnityEngine.Random.value < severeLimbChance &&
			    !PlayScene.instance.GetBoss().IsBossDead() && !PlayScene.instance.GetBoss().isBossDrasticEffect)
			{
				// Stopping by name before starting by name restarts SharkEatHead instead of
				// running two copies at once.
				StopCoroutine("SharkEatHead");
				StartCoroutine("SharkEatHead");
			}
			
			// play explosion sound
			GHTool.PlaySound(collideBossSounds, this.transform.position);
			
			// play biting psbiteshark
			if(explosionPSOnBossPrefab != null)
			{
				Vector3 ePos = (transform.position + iCollider.transform.position) / 2;
				ePos.z = -0.7f;
				DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, iCollider.transform.position);
				
				GHTool.RotateBy(this.gameObject, new Vector3(0, 0, 180), 4);
			}
			
			keepLooking = false;
		}
		
		if (iCollider.gameObject.tag == "Bottom Wall")
		{
			print ("i'm on the ground!!!");
		}
	}

	private IEnumerator SharkEatHead()
	{
		// The head collider becomes a trigger while the FixedJoint drags the head, so the head
		// passes through other colliders.
		PlayScene.instance.GetBoss().SeverBossHeadOffScreen(1.4f);
		PlayScene.instance.GetBoss().head.gameObject.GetComponent<Collider>().isTrigger = true;
		FixedJoint bite = this.gameObject.AddComponent<FixedJoint>();
		bite.connectedBody = PlayScene.instance.GetBoss().head.gameObject.rigidbody;
		yield return new WaitForSeconds(1);
		bite.connectedBody = null;
		Vector3 iheadpos = PlayScene.instance.GetBoss().head.gameObject.transform.position;
		// After one second the joint is released, the head is placed 0.15 right of and 0.15 below
		// the body, and then it is pushed upward with a force of 7500.
		iheadpos.x = PlayScene.instance.GetBoss().body.gameObject.transform.position.x + 0.15f;
		iheadpos.y = PlayScene.instance.GetBoss().body.gameObject.transform.position.y - 0.15f;
		PlayScene.instance.GetBoss().head.gameObject.transform.position = iheadpos;
		PlayScene.instance.GetBoss().head.gameObject.rigidbody.AddForce(0, 7500, 0);
		yield return new WaitForSeconds(0.3f);
		// Collision on the head is restored 0.3 s later, just before the shark is destroyed.
		PlayScene.instance.GetBoss().head.gameObject.GetComponent<Collider>().isTrigger = false;
		Destroy(this.gameObject);
	}

	public virtual void OnTriggerStay(Collider iCollider)
	{	
		// Only when activateTriggerStay is set can a shark already inside a body-part trigger bite
		// without a fresh enter event.
		if(activateTriggerStay && iCollider.gameObject.tag == GHConst.TAG_BODY_PART && !sharkHasCollidedBoss)
		{
			sharkHasCollidedBoss = true;
			SendBossDamage(iCollider);
			StartCoroutine(RunSharkHitCoolDownTimer());
			DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, iCollider.gameObject.transform.position);
			GHTool.PlaySound(collideBossSounds, transform.position);
			GHTool.RotateBy(this.gameObject, new Vector3(0, 0, 180), 4);
		}
	}

	protected IEnumerator RunSharkHitCoolDownTimer()
	{
		yield return new WaitForSeconds(hitCoolDownTime);
	}	
}
