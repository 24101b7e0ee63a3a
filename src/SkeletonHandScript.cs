/*
 * Cycles the hand between hidden underground and raised. MoveHandUp waits a random hide time,
 * raises the hand in two half steps and arms it for a random up time. Update counts that time down
 * and starts MoveHandDown, which lowers and hides the hand and then chains back to MoveHandUp.
 * isUnderground and the collider state gate clicks, so the fingers fire only while the hand is
 * fully up.
 */
using UnityEngine;
using System.Collections;

public class SkeletonHandScript : StageObjectScript {
    /**
     * The skeleton hand damages the plant boss after a wait time.  When the player
     * clicks on the skeleton hand, it cues the skeleton hand to shoot a projectile 
     * discretely instead of on a timer.
     */

    public GameObject[] fingers;
	public tk2dSprite mySprite;
    public GameObject fingerMissilePrefab;
    public float hideTime = 15.0f;
    public float hideTimeVariance = 5.0f;
    public float upTime = 10.0f;
    public float upTimeVariance = 2.0f;
    /// <summary>
    /// Seconds left before the raised hand retracts; each raise resets it, and a click zeroes it so
    /// the next Update lowers the hand.
    /// </summary>
    protected float upTimer = 5.0f;
    public float moveDistance = .35f;
    public float moveTime = .4f;
    public float fingerLaunchForce = 300.0f;

    protected bool isUnderground = true;
	

	protected override void Start ()
	{
		base.Start ();        
        setFingerImages("SkeletonFingerMissileClenched");
        collider.enabled = false;
        StartCoroutine (MoveHandUp ());
	}
	
	protected override void Update ()
	{
		base.Update ();
        // MoveHandDown sets isUnderground before its first wait, so this starts it only once per
        // raise.
        if (!isUnderground) {
            upTimer -= Time.deltaTime;
            if (upTimer <= 0.0f) {
                StartCoroutine(MoveHandDown());
            }
        }
	}

    protected override void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos) {
        if (!isUnderground && fingerMissilePrefab != null) {
            foreach (GameObject finger in fingers) {
                Vector3 spawnPosition = finger.transform.position;
                spawnPosition.z = -0.48f;
                GameObject missile = WeaponManagerHandler.InstantiateWeapon(fingerMissilePrefab, spawnPosition);
                missile.transform.rotation = finger.transform.rotation;
                missile.GetComponent<ArrowWeaponScript>().InitWeaponScript(spawnPosition, 1);
                // Each missile gets a launch velocity of 300 along its finger's rotated up axis,
                // applied as an instant velocity change; the finger sprite then turns transparent
                // so the finger looks fired.
                missile.rigidbody.AddForce(finger.transform.rotation * Vector3.up * fingerLaunchForce, ForceMode.VelocityChange);
                finger.GetComponent<tk2dSprite>().color = Vector4.zero;
            }
            upTimer = 0.0f;
        }
    }
    
    protected IEnumerator MoveHandUp() {
        // With the defaults 15 and 5, the wait is uniform between 10 and 20 s; upTime 10 with
        // variance 2 below gives 8 to 12 s.
        yield return new WaitForSeconds(hideTime + ((Random.value - 0.5f) * 2.0f * hideTimeVariance));
        foreach (GameObject finger in fingers) {
            finger.GetComponent<tk2dSprite>().color = Color.white;
        }
        // The first finger stays transparent for the first half of the rise and becomes visible
        // with the hand sprite at the midpoint.
        fingers[0].GetComponent<tk2dSprite>().color = Vector4.zero;
		
        // Two moves of moveDistance/2, each over moveTime/2, raise the hand 0.35 units over 0.4 s
        // with the defaults.
        GHTool.MoveBy(gameObject, Vector3.up * moveDistance / 2.0f, moveTime / 2.0f);
		
        yield return new WaitForSeconds(moveTime / 2.0f);
		
		mySprite.color = Color.white;
        fingers[0].GetComponent<tk2dSprite>().color = Color.white;
        GHTool.MoveBy(gameObject, Vector3.up * moveDistance / 2.0f, moveTime / 2.0f);
        yield return new WaitForSeconds(moveTime / 2.0f);
        setFingerImages("SkeletonFingerMissile");
        isUnderground = false;
        collider.enabled = true;
        upTimer = upTime + ((Random.value - 0.5f) * 2.0f * upTimeVariance);
    }

    protected IEnumerator MoveHandDown() {
        setFingerImages("SkeletonFingerMissileClenched");
        isUnderground = true;
        collider.enabled = false;
        GHTool.MoveBy(gameObject, Vector3.down * moveDistance / 2.0f, moveTime / 2.0f);
        yield return new WaitForSeconds(moveTime / 2.0f);
		
		// The hand and the first finger disappear at the halfway point down; the other fingers
		// disappear only after the move ends.
		mySprite.color = Vector4.zero;
        fingers[0].GetComponent<tk2dSprite>().color = Vector4.zero;
        GHTool.MoveBy(gameObject, Vector3.down * moveDistance / 2.0f, moveTime / 2.0f);
        yield return new WaitForSeconds(moveTime / 2.0f);
        foreach (GameObject finger in fingers) {
            finger.GetComponent<tk2dSprite>().color = Vector4.zero;
        }
        StartCoroutine(MoveHandUp());
    }

    protected void setFingerImages(string spriteName) {
	    foreach (GameObject finger in fingers) {
            finger.GetComponent<tk2dSprite>().spriteId = finger.GetComponent<tk2dSprite>().GetSpriteIdByName(spriteName);
        }
    }

}
