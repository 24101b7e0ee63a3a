/*
 * Runs a shard weapon that, while dragged, turns toward the boss head or a point 0.4 below it.
 * When it hits a body part hard enough it sticks in instead of shattering. StabBoss parents it to
 * that part and removes its physics. After stabDelay, DelayCheckDistance explodes it at once if
 * the part has moved away; otherwise DelayDestroy explodes it breakDelay seconds later. Other
 * collisions use the base behaviour.
 */
using UnityEngine;
using System.Collections;

public class BrokenLightBulbWeaponScript : ShardMakerWeaponScript {

	public AudioClip stuckToBossSound;
	
	protected GameObject bossHead;
	protected GameObject stabbedBodyPart;	
	
	public bool aimForBody = true;
	
	public bool useRotationAction = true;
	public float minDistanceAwayToRotate = 0.3f;
	public float stabDelay = 1f;
	public float breakDelay = 10f;
	
	protected override void Start()
	{
		base.Start();
		
		bossHead = PlayScene.instance.GetBoss().head.gameObject;
	}
	
	public override void WeaponAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType) {
		base.WeaponAction(iTouchedGO, iBeganPos, iEndedPos, iTouchType);
		
		if (iTouchType == TouchType.OnMoved) {
			Vector3 launchVector = (aimForBody == true ? (bossHead.transform.position - new Vector3(0, 0.4f, 0)) : 
								    bossHead.transform.position) - transform.position;
			Quaternion newRotation = Quaternion.LookRotation(launchVector, new Vector3(0,0,-1));
			newRotation.x = 0;
			newRotation.y = 0;
			// Compares squared length, so a threshold of 0.3 means a distance of about 0.55 units.
			if (launchVector.sqrMagnitude > minDistanceAwayToRotate && this.useRotationAction) {
				transform.rotation = newRotation;
			}
		}
	}
	
	protected override void OnCollisionEnter(Collision iCollision)
	{		
		// Squared speed, compared with velocityToExplode.
		float contactVelocity = iCollision.relativeVelocity.sqrMagnitude;
		
		if (iCollision.gameObject.tag == "BodyPart" && contactVelocity>=velocityToExplode)
		{
			if(stuckToBossSound != null){
				GHTool.PlaySound(stuckToBossSound, transform.position);
			}
			
			StabBoss(iCollision);
		}
		else
		{
			base.OnCollisionEnter(iCollision);	
		}
	}
	
	private void StabBoss(Collision collision)
	{
		ContactPoint contact = collision.contacts[0];
		
		
		Vector3 pos = contact.point;
		
		
		rigidbody.velocity = Vector3.zero;
		Vector3 norm = contact.normal;
		norm.z = 0;
		// Points the weapon's up axis into the surface, against the contact normal in the XY
		// plane.
		Quaternion rotation = Quaternion.FromToRotation(Vector3.up, -norm);
		
		pos.z = -0.54f;
		
		// Removing physics lets the weapon ride along with the body part it is parented to.
		Destroy(collider);
		Destroy(rigidbody);
		
		transform.position = pos;
		transform.rotation = rotation;
		
		transform.parent = collision.transform;
		
		stabbedBodyPart = collision.gameObject;
		
		StartCoroutine(DelayCheckDistance(stabDelay));
		
	}
	
	protected IEnumerator DelayDestroy(float iInterval) {
		yield return new WaitForSeconds(iInterval);
		
		SetIsExploded(true); 
		DoExplosion(explosionPS[weaponLevelInInt], 
						 explosionForce, 
						 explosionTorque, 
						 explosionRadius, 
						 explosionUpwardMult, 
						 transform.position);
		
		DestroyWeapon();
	}
	
	protected IEnumerator DelayCheckDistance(float iInterval) {
		yield return new WaitForSeconds(iInterval);
		
		// The weapon is still stuck if any collider within 0.05 of it is the stabbed part.
		Collider[] colliders = Physics.OverlapSphere(transform.position, 0.05f);
		bool needToDestroy = true;
		foreach(Collider oneCollider in colliders)
		{
			if(false == (bool)oneCollider)
			{
				continue;	
			}
			
			if(oneCollider.gameObject == stabbedBodyPart)
			{
				needToDestroy = false;	
			}
		}
		
		if(needToDestroy == true)
		{
			SetIsExploded(true); 
			DoExplosion(explosionPS[weaponLevelInInt], 
						 explosionForce, 
						 explosionTorque, 
						 explosionRadius, 
						 explosionUpwardMult, 
						 transform.position);
		
			DestroyWeapon();
		}
		else
		{
			StartCoroutine(DelayDestroy(breakDelay));
		}
	}
	
}
