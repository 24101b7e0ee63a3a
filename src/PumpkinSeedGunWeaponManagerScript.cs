/*
 * On reload, refills ammo and sets the cooldown for the current weapon level. When both clip and
 * pumpkinClip are set, it runs the base clip animation alongside a second coroutine that drops a
 * physics copy of the pumpkin clip and later restores the real one. Otherwise it only plays the
 * reload sound halfway through the reload time.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary> A weapon manager for the pumpkin seed gun, which also ejects the pumpkin clip on reload. </summary>
public class PumpkinSeedGunWeaponManagerScript : FlakcannonWeaponManagerScript {

	// to replace the clip on pumpkinGun
	public GameObject pumpkinClip;

	protected override void ReloadGun (){
		justReloaded = true;
		ammoRemain = ammoCount[GetWeaponLevel()];
		coolDownTimer = reloadTime[GetWeaponLevel()];
		if(clip && pumpkinClip){
			StartCoroutine(executeReloadAnimation(reloadTime[GetWeaponLevel()]));
			StartCoroutine(executeReloadPumpkinAnimation(reloadTime[GetWeaponLevel()]));
		}
		else {
			StartCoroutine(WaitAndPlayReloadSound( reloadTime[GetWeaponLevel()] / 2 ));
		}
	}

	protected IEnumerator executeReloadPumpkinAnimation(float waitSeconds) {
		// The copy is what falls away, while the real pumpkin clip is hidden off screen and moved
		// back to its saved local position later.
		GameObject oldClip = Instantiate(pumpkinClip) as GameObject;
		if(oldClip != null) {
			Transform clipT = pumpkinClip.transform;
			Transform oldClipT = oldClip.transform;
			Vector3 originalPos = clipT.localPosition;
			clipT.position = GHConst.POS_OFF_SCREEN;
			
			// Copy the clip, make it clatter to the ground
			oldClipT.parent = theTransform;
			oldClipT.localScale = clipT.localScale;
			oldClipT.localPosition = originalPos;
			oldClipT.rotation = clipT.rotation;
			// Timing scales with reload time. With a 2 s reload, the copy is released after 0.4 s
			// and the real clip returns 1 s after that.
			yield return new WaitForSeconds(waitSeconds*0.2f);
			if(reloadSound != null) {
				GHTool.PlaySound(reloadSound, theTransform.position);
			}
			oldClip.AddComponent<Rigidbody>();
			oldClip.AddComponent<CapsuleCollider>();
			// Freezing z position and x/y rotation keeps the falling clip moving and spinning only
			// in the screen plane.
			oldClip.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | 
				RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
			oldClip.collider.material.bounciness = 1;			
			oldClip.rigidbody.mass = 2;
			
			destroyThisTimed script = oldClip.AddComponent<destroyThisTimed>();
			script.destroyTime = clipDestroyTime;
			oldClipT.parent = null;
			
			// Ejects along the weapon's z angle in radians, with the direction scaled by
			// -flipScale and jittered by up to 0.2 on each axis.
			float angle = theTransform.rotation.eulerAngles.z  * Mathf.PI / 180;
			float xAngle = Mathf.Cos(angle) * -flipScale + UnityEngine.Random.Range(-0.2f, 0.2f);
			float yAngle = Mathf.Sin(angle) * -flipScale + UnityEngine.Random.Range(-0.2f, 0.2f);
			Vector3 aimVector = new Vector3(xAngle, yAngle, 0);
			oldClip.rigidbody.AddForce(aimVector * clipEjectForce);
			
			yield return new WaitForSeconds(waitSeconds*0.5f);
			clipT.localPosition = originalPos;
			if(reloadSound2 != null) {
				GHTool.PlaySound(reloadSound2, theTransform.position);
			}
		}
	}
}
