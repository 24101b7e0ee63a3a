using UnityEngine;

/// <summary>
/// Arrow that drops from the stage roof and lodges in whatever it first touches; hasAttached keeps
/// the stab to a single object.
/// </summary>
public class RainArrowsWeaponScript : ArrowWeaponScript
{
	// Use this for initialization
	protected override void Start ()
	{
		base.Start();
		
		// Randomize arrow's initial position
		Vector3 pos = transform.position;
		// Spreads arrows up to 0.4 either side of the spawn x so a volley does not stack in one
		// column.
		pos.x += Random.Range(-0.4f, 0.4f);
		pos.y = PlayScene.instance.getStageRoofY();
		transform.position = pos;
		
		// Randomize arrow's initial rotation
		transform.rotation = Quaternion.identity;
		Vector3 angle = Quaternion.identity.eulerAngles;
		angle.x = -90f;
		// Random.Range with int arguments returns an int, so the yaw is a whole degree from -90 to
		// 89.
		angle.y = Random.Range(-90, 90);
		foreach (Transform child in transform) {
			GHTool.RotateTo(child.gameObject, angle, 0f);
		}
		
		// Sets a fixed 5 units per second downward start speed, overriding any velocity set before
		// this point.
		rigidbody.velocity = new Vector3(0, -5, 0);
	}
	
	protected override void OnCollisionEnter(Collision iCollision)
	{
		Transform bodyPart = iCollision.transform;
		
		// On hero/sea monster collision
		if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART) {
			
			if (!hasAttached && willAttachToBoss) {
				hasAttached = true;
				hasStabbedBoss = true;
			}
			
			if (PlayScene.instance.IsBackWall(bodyPart.position)) {
			}

			base.OnCollisionEnter(iCollision);
			
			// Move closer to the hero
			Vector3 tmppos = transform.position;
			tmppos.z += 0.1f;
			transform.position = tmppos;
			
		// Collision object is not body part, but includes stabbable wall
		} else if (iCollision.gameObject.tag == GHConst.TAG_WALL
				   || doWallExplosionOnOthers) {
			
			// Maybe explode and stab wall
			if (!hasAttached && willAttachToWall && canCollideWall) {
				hasAttached = true;
				
				GHTool.PlaySound(collideWallSounds[0]);
			}
			
		// Collision object is other
		} else {

			// Maybe explode and stab wall
			if (!hasAttached && willAttachToWall && canCollideWall) {
				hasAttached = true;
				
				GHTool.PlaySound(collideWallSounds[0]);
			}
		}
		
		// Actually stab the object
		if (hasAttached) {
			
			// The rigidbody is removed before reparenting so physics no longer moves the arrow
			// once it is lodged.
			Destroy(gameObject.rigidbody);
			theTransform.parent = iCollision.transform;
			
			// Lodge the tail end of the arrow into/OUT the collision object
			Vector3 movedir = iCollision.contacts[iCollision.contacts.Length - 1].point;
			
			if (iCollision.gameObject.tag == GHConst.TAG_WALL) {
				float movenudge = Random.Range(0.05f, 0.14f);
				movedir.y += movenudge;
			}
			
			// Pulls the arrow 0.03 toward positive z so it draws in front of the surface it hit.
			movedir.z += 0.03f;
			theTransform.position = movedir;
			
			theTransform.rotation = initialRotation;
			
			// Prevent multi collision
			if (destroyColliderAfterStabbed) {
				gameObject.collider.enabled = false;
			}
		}
			
		// Remove weapon after stabbing
		if (destroyAfterExplosion) {
			DestroyWeapon();
		}
		
		// Wall styling
		if (iCollision.gameObject.tag == GHConst.TAG_WALL) {
			
			float randomImage = Random.value;
			// About 70% of wall hits use the first alternate image, the rest use the second, and
			// half of those are mirrored.
			if (randomImage > 0.3f) {
				GHTool.SwitchImageTo(gameObject, alternateImageNames[0]);
			} else {
				GHTool.SwitchImageTo(gameObject, alternateImageNames[1]);
				
				if (Random.value > 0.5) {
					Vector3 scale = transform.localScale;
					scale.x *= -1;
					transform.localScale = scale;
				}
			}
		}
	}
}
