/*
 * Runs a flying helper parented to the main camera. It enters from above the view, bobs while
 * tracking the boss horizontally, and shoots arrows at the boss body. Start spawns a loaded arrow
 * and starts the blink, entry, timed-exit and auto-fire coroutines. Shots come either from a touch
 * ending in WeaponAction or from FireBow bursts. Both share isPlayAction, so only one shot
 * sequence runs at a time, and both re-arm through SetUpNewArrow.
 */
using UnityEngine;
using System.Collections;

public class CupidWeaponScript : WeaponScript {
	public GameObject armGO;
	public GameObject armImageGO;
	public string armImageLoaded;
	public string armImageUnLoaded;
	public GameObject eyeGO;
	public GameObject arrowGO;
	protected GameObject arrow;
	public Transform arrowSpot;
	public float[] attackCoolDown;
	protected bool lookingRight = false;
	public float maxBlinkTime = 5;
	public float minBlinkTime = 15;
	protected Vector3 arrowDirection = Vector3.zero;
	public float arrowForce = 1;
	public float DestroyTime = 30;
	public AudioClip bowShotSound;
	protected BossScript boss;
	protected Transform bossTran;
	protected float startingYPos;
	
	//Bobbing Up Down
	protected float yFrequency = 2;
	protected float yOffset;
	protected float startTime;
	protected bool isPlayAction;
	protected bool canMove = false;
	
	protected override void Start() {
		base.Start();
		SetUpNewArrow();
		transform.parent = PlayScene.instance.mainCamera.transform;
		startingYPos = PlayScene.instance.mainCamera.orthographicSize * 0.7f;
		yOffset = 0.1f;
		// A local y of orthographicSize + 0.5 puts the cupid just above the top of the camera view
		// before MoveCupidOnScreen brings it down.
		theTransform.localPosition = new Vector3(0, PlayScene.instance.mainCamera.orthographicSize + 0.5f, -0.48f);
		float blinkTime = UnityEngine.Random.Range(minBlinkTime, maxBlinkTime);
		StartCoroutine(Blink(blinkTime));
		StartCoroutine(MoveCupidOnScreen());
		StartCoroutine(DestroyCupidSoon());
		print("Auto Fire On");
		StartCoroutine(AutoFire());
	}
	
	protected override void Update() {
		base.Update();
		
		if (boss == null) {
			boss = PlayScene.instance.GetBoss();
		}
		
		if (boss == null) {
			return;
		}
		
		if (bossTran == null) {
			bossTran = PlayScene.instance.GetBossBodyTransform();
		}

		if (canMove && boss != null) {
			// The sine adds up to ±yOffset (0.1) around startingYPos - 0.25. The x target mirrors
			// the boss body across 0, so a boss at x = 2 draws the cupid toward x = -2. Lerping by
			// deltaTime / 2 makes it ease there slowly.
			float newY = yOffset * Mathf.Sin((Time.time - startTime) * yFrequency) + startingYPos - 0.25f;
			Vector3 newPosition = new Vector3(-boss.body.transform.position.x, newY, theTransform.position.z);
			theTransform.position = Vector3.Lerp(transform.position, newPosition, Time.deltaTime / 2);
		}
		
		// Facing is stored in lookingRight and shown by negating the x scale whenever the boss
		// crosses to the other side.
		if (lookingRight) {
			if (transform.position.x > bossTran.position.x) {
				lookingRight = false;
				Vector3 scale = transform.localScale;
				scale.x *= -1;
				transform.localScale = scale;
			}
		} 
		
		if (!lookingRight) {
			if (transform.position.x < bossTran.position.x) {
				lookingRight = true;
				Vector3 scale = transform.localScale;
				scale.x *= -1;
				transform.localScale = scale;
			}
		}
		
		Vector3 aimPosition = bossTran.position - transform.position;
		Quaternion rotation = Quaternion.LookRotation(aimPosition, new Vector3(0, 0, -1));
		
		// When the cupid faces right, the aim's x is mirrored, and the final rotation below reuses
		// that mirrored vector.
		if (lookingRight) {
			Vector3 scale = transform.localScale;
			scale.x *= -1;
			transform.localScale = scale;
			aimPosition.x *= -1;
			rotation = Quaternion.LookRotation(aimPosition, new Vector3(0, 0, -1));
			rotation.x = 0;
			rotation.y = 0;
			armGO.transform.rotation = rotation;
			scale.x *= -1;
			transform.localScale = scale;
		}
		
		rotation = Quaternion.LookRotation(aimPosition, new Vector3(0, 0, -1));
		rotation.x = 0;
		rotation.y = 0;
		armGO.transform.rotation = rotation;
	}
	
	public void SetUpNewArrow() {
		armImageGO.SwitchImageTo(armImageLoaded);
		arrow = PlayScene.instance.InstantiateManagedGO(arrowGO, arrowSpot.position, Quaternion.identity);
		arrow.GetComponent<WeaponScript>().InitWeaponScript(arrowSpot.position, weaponLevelInInt);
		arrow.transform.position = arrowSpot.position;
		arrow.transform.parent = armGO.transform;
		// arrowDirection stays zero until the first shot. Until then, the arrow keeps its identity
		// rotation and bossTran, which Update fills in, is not read.
		if (arrowDirection != Vector3.zero) {
			if (!lookingRight) {
				Quaternion arrowStrechRotation = Quaternion.LookRotation(transform.position - bossTran.position, new Vector3(0, 0, -1));
				arrowStrechRotation.x = 0;
				arrowStrechRotation.y = 0;
				arrow.transform.rotation = arrowStrechRotation;
			} else {
				Vector3 aimPosition = transform.position - bossTran.position;
				aimPosition.x *= -1;
				Quaternion arrowStrechRotation = Quaternion.LookRotation(aimPosition, new Vector3(0, 0, -1));
				arrowStrechRotation.x = 0;
				arrowStrechRotation.y = 0;
				arrow.transform.rotation = arrowStrechRotation;
				
				Vector3 scale = arrow.transform.localScale;
				scale.x *= -1;
				arrow.transform.localScale = scale;
			}
		}
		// Making the arrow kinematic lets it ride the arm until a shot turns physics back on.
		arrow.rigidbody.isKinematic = true;
	}
	
	public override void WeaponAction (GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType) {
		// Touch shots fire only when a touch ends, after the cupid has arrived and while no other
		// shot is in progress.
		if (isPlayAction || iTouchType != TouchType.OnEnded || canMove == false) return;
		
		isPlayAction = true;
		arrow.transform.parent = null;
		armImageGO.SwitchImageTo(armImageUnLoaded);
		if (lookingRight) {
			arrow.transform.localScale = Vector3.one;
			Quaternion arrowStrechRotation = Quaternion.LookRotation(transform.position - bossTran.position, new Vector3(0, 0, -1));
			arrowStrechRotation.x = 0;
			arrowStrechRotation.y = 0;
			arrow.transform.rotation = arrowStrechRotation;
		}
		arrowDirection = bossTran.position - transform.position;
		if (arrow && arrow.rigidbody != null) {
			arrow.rigidbody.isKinematic = false;
			GHTool.PlaySound(bowShotSound, transform.position);
			// ForceMode.Acceleration ignores mass, and this single AddForce applies for one
			// physics step.
			arrow.rigidbody.AddForce(arrowDirection.normalized * arrowForce, ForceMode.Acceleration);
		}
		// The per-level cooldown ends in DrawBow, which re-arms the bow and clears isPlayAction.
		StartCoroutine(DrawBow(attackCoolDown[weaponLevelInInt]));
	}
	
	/// <summary>
	/// Pushing the eye's local z forward for 0.2 seconds shows a blink. The coroutine then restarts
	/// itself with a new random delay taken from the two blink fields.
	/// </summary>
	protected IEnumerator Blink(float time) {
		yield return new WaitForSeconds(time);
		Vector3 eyePos = eyeGO.transform.localPosition;
		eyePos.z = -0.01f;
		eyeGO.transform.localPosition = eyePos;
		yield return new WaitForSeconds(0.2f);
		eyePos = eyeGO.transform.localPosition;
		eyePos.z = 0.01f;
		eyeGO.transform.localPosition = eyePos;
		float blinkTime = UnityEngine.Random.Range(minBlinkTime, maxBlinkTime);
		StartCoroutine(Blink(blinkTime));
	}
	
	protected IEnumerator MoveCupidOnScreen() {
		gameObject.MoveBy(new Vector3(0, startingYPos - transform.position.y - 0.25f, 0), 1);
		yield return new WaitForSeconds(1.5f);
		canMove = true;
		startTime = Time.time;
	}
	
	protected IEnumerator DestroyCupidSoon() {
		yield return new WaitForSeconds(DestroyTime);
		canMove = false;
		// The exit waits until no shot sequence is running, checking once a second.
		while (isPlayAction) {
			yield return new WaitForSeconds(1);
		}
		gameObject.MoveBy(new Vector3(0, 1f, 0), 1);
		yield return new WaitForSeconds(1.5f);
		Destroy(gameObject);
	}
	
	protected IEnumerator DrawBow(float time) {
		yield return new WaitForSeconds(time);
		SetUpNewArrow();
		isPlayAction = false;
	}
	
	/// <summary>
	/// A FireBow burst is attempted every 3 to 5 seconds; it returns at once if a shot is already
	/// running.
	/// </summary>
	protected IEnumerator AutoFire() {
		while (true) {
			float waitTime = UnityEngine.Random.Range(3f, 5f);
			yield return new WaitForSeconds(waitTime);
			StartCoroutine(FireBow());
		}
	}
	
	protected IEnumerator FireBow() {
		print("FireBow");
		if (isPlayAction) {
			yield break;
		}
		
		isPlayAction = true;
		// The integer Random.Range excludes 5, so each burst fires 2 to 4 arrows one second apart:
		// release, re-arm after 0.5 seconds, then wait 0.5 more.
		int fireAmount = UnityEngine.Random.Range(2, 5);
		for (int i = 0; i < fireAmount; i++) {
			arrow.transform.parent = null;
			armImageGO.SwitchImageTo(armImageUnLoaded);
			if (lookingRight) {
				arrow.transform.localScale = Vector3.one;
				Quaternion arrowStrechRotation = Quaternion.LookRotation(transform.position - bossTran.position, new Vector3(0, 0, -1));
				arrowStrechRotation.x = 0;
				arrowStrechRotation.y = 0;
				arrow.transform.rotation = arrowStrechRotation;
			}
			arrowDirection = bossTran.position - transform.position;
			if (arrow && arrow.rigidbody != null) {
				arrow.rigidbody.isKinematic = false;
				GHTool.PlaySound(bowShotSound, transform.position);
				arrow.rigidbody.AddForce(arrowDirection.normalized * arrowForce, ForceMode.Acceleration);
			}
			yield return new WaitForSeconds(0.5f);
			SetUpNewArrow();
			yield return new WaitForSeconds(0.5f);
		}
		isPlayAction = false;
	}
}
