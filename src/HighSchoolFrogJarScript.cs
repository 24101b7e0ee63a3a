/*
 * Holds frogs in a jar that a click opens and a swipe empties. The first click plays the lid
 * sound, switches to the open sprite and sets jarOpen. Only after that does a swipe reach
 * ThrowFrog, which spawns a frog through the weapon manager at the create point and launches it
 * with force and spin.
 */
using UnityEngine;
using System.Collections;

public class HighSchoolFrogJarScript : StageObjectScript {

	public AudioClip JarLidOffSound;
	public AudioClip[] JarSwipeSound;
	
	public string jarClosedImageName;
	public string jarOpenImageName;
	public string jarOpen1ImageName;
	public string jarOpen2ImageName;
	public string jarOpen3ImageName;

	public GameObject frogPrefab;
	public Transform frogCreatePoint;
	public float frogRegenRate = 5f;

	protected int frogCount;
	protected bool jarOpen;

	protected override void Start() {
		base.Start();

		frogCount = 3;
		jarOpen = false;
	}
	
	protected override void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos) {
		base.ClickAction(iBeganPos, iCurrentPos);
		
		if (!jarOpen) {
			// puts off the lid
			GHTool.PlaySound(JarLidOffSound, transform.position);
			GHTool.SwitchImageTo(gameObject, jarOpenImageName);
			jarOpen = true;
		}
	}

	protected override void SwipeAction(Vector2 iSwipeNormalizedDirection, float iSwipeForce) {
		if (jarOpen) {
			ThrowFrog(iSwipeNormalizedDirection, iSwipeForce);
		}
	}

	private void ThrowFrog(Vector2 iSwipeDirection, float iSwipeForce) {
		// Swipes with force at or below 0.01 are ignored. The throw is direction times force times
		// 1000, and each axis is capped from above only: a swipe of (0.6, 0.8) at force 1 gives
		// (600, 800), clamped to (300, 500), while negative components pass unchanged.
		if (iSwipeForce > 0.01f) {
			GHTool.PlaySound(JarSwipeSound, transform.position);
			
			if (frogPrefab != null) {
				GameObject newFrog = WeaponManagerHandler.InstantiateWeapon(frogPrefab);
				
				if (newFrog != null) {
					// set the pos and rot
					Vector3 frogPos = frogCreatePoint.position;
					frogPos.z = -0.54f;
					newFrog.transform.position = frogPos;
					
					// apply direction
					Vector3 throwVec = iSwipeDirection * iSwipeForce * 1000f;
					if (throwVec.x > 300f) {
						throwVec.x = 300f;
					}
					if (throwVec.y > 500f) {
						throwVec.y = 500f;
					}

					// make it rotate a bit in z-axis
					Vector3 randomTorque = Vector3.zero;
					randomTorque.z = Random.value - 0.5f;
					randomTorque *= 500f;
					
					newFrog.rigidbody.AddForce(throwVec);
					newFrog.rigidbody.AddTorque(randomTorque);
				}
			}
		}
	}

	protected void UpdateFrogSprite() {}

	protected IEnumerator DelayAddFrog(float iInterval) {
		yield return new WaitForSeconds(iInterval);
	}
}
