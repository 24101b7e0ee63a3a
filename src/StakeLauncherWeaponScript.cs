/*
 * A stake that resolves a hit on the object its launcher picked. A body part takes damage, and
 * when the skewer and transfer rolls both pass, a hit on head or body first moves to a random hand
 * or foot. Other objects only get the wall sound and effect. Unless destroyThisOnHit is set, the
 * stake parents to what it hit, and a skewering body hit drags that part for stickTime before the
 * stake is destroyed; a miss is always destroyed.
 */
using UnityEngine;
using System.Collections;

public class StakeLauncherWeaponScript : FPSWeaponScript
{
	public float chanceToSkewer = 0.8f;
	public float chanceToTransferToLimbs = 0.2f;
	public AudioClip stickSound = null;
	public float stickTime = 10;

	protected override void Start()
	{
		base.Start();
	}
	
	protected override void Update()
	{
		base.Update();
	}
	
	protected override void AttackObject (GameObject iAttachToObject)
	{
		// The rolls are independent, so with the defaults 0.8 and 0.2 a head or body hit moves to
		// a limb in 16% of attacks.
		bool Skewers = Random.Range(0f, 1f) < chanceToSkewer;
		
		bool shouldTransferToLimbs = Random.Range(0f, 1f) < chanceToTransferToLimbs;

		GameObject weaponImpulseObject = null;
		
		if(iAttachToObject == null)
		{
				
		}
		else if(iAttachToObject.tag == GHConst.TAG_BODY_PART)
		{
			// Even split between the left and right limb.
			bool randomChangeToOtherLimb = (Random.Range(0,100) < 50) ? true : false ;
			
			//If head is selected and boss will be skewered and boss should transfer impact to other limbs, then change target to limb
			if( (iAttachToObject.name=="head") && Skewers==true && shouldTransferToLimbs==true ){
				
				// Limbs are looked up by name as children of the hit part's parent.
				Transform bodyTransform = iAttachToObject.transform.parent; 
				if(randomChangeToOtherLimb == true ){
					iAttachToObject = bodyTransform.FindChild("leftHand").gameObject;
				}
				else{
					iAttachToObject = bodyTransform.FindChild("rightHand").gameObject;
				}
			}
			else if ( (iAttachToObject.name=="body") && Skewers==true && shouldTransferToLimbs==true ){
				
				Transform bodyTransform = iAttachToObject.transform.parent; 
				if(randomChangeToOtherLimb == true ){
					iAttachToObject = bodyTransform.FindChild("leftFoot").gameObject;
				}
				else{
					iAttachToObject = bodyTransform.FindChild("rightFoot").gameObject;
				}
			}
			
			SendBossDamage(iAttachToObject.GetComponent<BodyPart>());
			
			GHTool.PlaySound(collideBossSounds, transform.position);
			// Body hits sit at a fixed depth, while other hits sit 0.01 in front of the object.
			targetPosition.z = -0.63f;
			weaponImpulseObject = GetExplosionPrefabOnBoss();
			
		}
		else
		{
			targetPosition.z = iAttachToObject.transform.position.z - 0.01f;
			GHTool.PlaySound(collideWallSounds, transform.position);
			weaponImpulseObject = GetExplosionPrefabOnWall();
		}
		
		if(remainPrefabs != null && remainPrefabs.Length >= 1){
			currentRemain = CreateRemains(iAttachToObject, theTransform.position, remainPrefabs[Random.Range(0,remainPrefabs.Length)]);
		}
			
		if(iAttachToObject != null)
		{
			if(iAttachToObject.tag == GHConst.TAG_BODY_PART){
				if(iAttachToObject.name == "head" && Skewers==true ){
					// A skewering head hit doubles the explosion force, and body-part hits use an
					// upward multiplier of 12 in place of explosionUpwardMult.
					DoExplosion(weaponImpulseObject, explosionForce*2, explosionTorque, explosionRadius, 12f, theTransform.position);
				}
				else{
					DoExplosion(weaponImpulseObject, explosionForce, explosionTorque, explosionRadius, 12f, theTransform.position);
				}
			}
			else{
				DoExplosion(weaponImpulseObject, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
			}
		}
		
		if(destroyThisOnHit){
			DestroyWeapon();
		}
		else if(iAttachToObject != null){
			targetPosition.z = -0.63f;
			Vector3 attachedObjectPos = iAttachToObject.transform.position;
			attachedObjectPos.z = -0.63f;
			
			// Placed at the target point as a child so the stake follows the object.
			transform.position = targetPosition;
			transform.parent = iAttachToObject.transform;
			if(Skewers && iAttachToObject.tag == GHConst.TAG_BODY_PART)
			{
				if(iAttachToObject.tag == GHConst.TAG_BODY_PART)
				{
					// A skewering hit moves the stake to the part's own centre at depth -0.63.
					transform.position = attachedObjectPos;
				}
				StartCoroutine(StickToWall(iAttachToObject));
			}
		}
		else if(iAttachToObject == null){
						
			DestroyWeapon();
		}
	}
	
	private IEnumerator StickToWall(GameObject iAttachToObject)
	{
		if(stickSound != null) {
			GHTool.PlaySound(stickSound, theTransform.position);
		}
		yield return new WaitForSeconds(0.1f);
		// Unparents after 0.1 s so the stake stays put while the part is moved.
		theTransform.parent = null;
		Quaternion rotation = Quaternion.LookRotation(new Vector3(0, 0, 1), new Vector3(0, 0, 1));
		rotation.x = 0;
		rotation.y = 0;
		rotation.z = 0;
		theTransform.rotation = rotation;
		DraggableObject draggedObj = iAttachToObject.GetComponent<DraggableObject>();
		// Drags the part with a simulated touch at the stake for stickTime, only when it is not
		// already being dragged; the part must carry a DraggableObject.
		if(!draggedObj.isBeingDragged)
		{
			draggedObj.touchBegan(theTransform.position);
			yield return new WaitForSeconds(stickTime);
			draggedObj.touchEnded(theTransform.position);
		}
		DestroyWeapon();
	}
}
