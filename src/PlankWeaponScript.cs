/*
 * Makes a slow-moving plank hook onto the boss head or body when its spike touches, hanging from a
 * breakable hinge with breakForce 50. The attached flag blocks a new joint for half a second. A
 * head hook in rated-R mode may sever the head, hold it with a strong joint and release it after
 * three seconds.
 */
using UnityEngine;
using System.Collections;

public class PlankWeaponScript : MeleeWeaponScript {

	protected bool attached;
	public AudioClip hitSound;
	protected float breakForce = 50;
	private BossScript BS;
	
	//	Init
	protected override void Start () 
	{
		base.Start();
		BS = PlayScene.instance.GetBoss();

		// Range(1,100) returns 1 to 99, and 50 of those are odd, so about half the planks are
		// mirrored vertically.
		if (Random.Range(1,100) % 2 == 1){
			gameObject.transform.localScale = new Vector3(1,-1,1);
		}

		transform.position = new Vector3(transform.position.x, transform.position.y,-.49f);
	}
	 
	protected override void OnCollisionEnter(Collision iCollision)
	{
		base.OnCollisionEnter(iCollision);

		bool contactHandle = false;
		foreach (ContactPoint contact in iCollision.contacts)
		{
			if(contact.thisCollider.name == "spike")
			{
				contactHandle = true;
			}
		}

		float velocity = rigidbody.velocity.sqrMagnitude;
		// Only contacts on the collider named spike count, and only slow ones with squared speed
		// under 8.
		if (contactHandle && !attached && iCollision.gameObject.tag == GHConst.TAG_BODY_PART && (velocity < 8))
		{
			BossScript boss = PlayScene.instance.GetBoss();
			
			if (boss != null && ( iCollision.gameObject == boss.head.gameObject 
			    || iCollision.gameObject == boss.body.gameObject)) 
			{
				if (GetExplosionPrefabOnBoss() != null)
				{
					PlayScene.instance.InstantiateManagedGO(GetExplosionPrefabOnBoss(),transform.position, transform.rotation);
				}
				
				if (hitSound != null)
				{
					GHTool.PlaySound(hitSound, transform.position);
				}
				
				
				if(!attached)
				{
					HingeJoint joint = gameObject.AddComponent<HingeJoint>();
					attached = true;
					joint.connectedBody = iCollision.gameObject.rigidbody;
					joint.breakForce = breakForce;
					StartCoroutine(CanAttachAgainSoon());
					
					if(iCollision.gameObject.name.Equals("head") && Random.value > .7f && GameModel.IsRatedR())
					{
						BS.SeverBossLimb(BodyPartType.Head);
						StartCoroutine(DropHead(joint));
						joint.breakForce = 10000;
					}
				}
				
			}
		}
	}

	private IEnumerator DropHead(HingeJoint joint)
	{
		yield return new WaitForSeconds(3);
		// Dropping the break force to 0 lets the joint holding the head give way, after which the
		// limbs are reattached.
		joint.breakForce = 0;
		if (BS != null)
		{
			BS.AttachBossLimbs();
		}
	}
	
	private IEnumerator CanAttachAgainSoon()
	{
		yield return new WaitForSeconds(.5f);
		attached = false;
	}
}
