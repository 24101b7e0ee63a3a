/*
 * Drives a walking pet that paces left and right, keeps its gun joint aimed at the boss head, and
 * reacts to whatever touches its shovel collider. Touching a boss body part flips the shovel and
 * knocks the boss upward. Touching an accepted weapon makes the pet eat it, storing the weapon's
 * prefab and sprite and lighting one bar. When the bar count passes the number of bars, the pet
 * fires the stored prefabs at the boss and pops out a garbage box showing the eaten sprites. The
 * isFlipping, isEating and isShooting flags let the shovel handle one action at a time.
 */
using UnityEngine;
using System.Collections;

public class CubWeaponScript : MeleeWeaponScript {
	public WeaponID[] AcceptedWeaponIDs;
	public float stepAmount = 1.25f;
	public int numOfStepsMin = 10;
	public int numOfStepsMax = 20;
	public GameObject gunJoint;
	public Transform mouth;
	public GameObject shovel;
	private BossScript boss;
	public float[] betweenStep;
	private int numOfSteps;
	private int currentStep;
	private float lastPosX;
	public string shovelUpImage;
	public string shovelDownImage;
	public float shovelForce;
	public float shovelForceObj;
	public AudioClip flipSound;
	public GameObject[] bars;
	private int barCount;
	private bool dirRight = true;
	public GameObject garbageBox;
	public Transform garbageSpot;
	public float[] eatTime;
	/// <summary>
	/// These six slots are filled in eating order at index barCount. ShootBullets reads all six,
	/// and PopOutBox passes the two sprite arrays to the box.
	/// </summary>
	private int[] garbageImagesID = new int[6];
	private tk2dSpriteCollectionData[] garbageCollectionID = new tk2dSpriteCollectionData[6];
	private GameObject[] CollectedGOs = new GameObject[6];
	private bool isFlipping;
	private bool isEating;
	private bool isShooting;
	public AudioClip barAddSound;
	public AudioClip cubePopSound;
	public AudioClip eatItemSound;
	public AudioClip blowUpSound;
	
	protected override void Awake()
	{
		base.Awake();
	}
	
	protected override void Start() {
		base.Start();
		transform.rotation = Quaternion.identity;
		boss = PlayScene.instance.GetCurrentBoss();
		foreach (GameObject t1 in bars) {
			(t1 as GameObject).SetActive(false);
		}
		// The integer Random.Range excludes its maximum, so with the defaults 10 and 20 the pet
		// walks 10 to 19 steps before turning.
		this.numOfSteps = UnityEngine.Random.Range(this.numOfStepsMin, this.numOfStepsMax);
		this.StartCoroutine(this.WalkAround());
	}
	
	protected override void Update() {
		base.Update();
		AimAtBoss();
	}
	
	protected void AimAtBoss() {
		if (gunJoint != null) {
        	if (boss == null) {
				boss = PlayScene.instance.GetCurrentBoss();
			}
			Vector3 aimPosition = boss.head.transform.position - gunJoint.transform.position;
			// When the pet faces left, its body is mirrored by a negative x scale. The aim vector
			// is mirrored to match, and the scale is flipped back only while the rotation is
			// assigned, then restored.
			if (dirRight == false) {
				aimPosition.x *= -1;
				Vector3 scale = transform.localScale;
				Vector3 tempScale = scale;
				tempScale.x *= -1;
				transform.localScale = tempScale;
				
				Quaternion rotation = Quaternion.LookRotation(aimPosition, new Vector3(0,0,-1));
				// Zeroing x and y keeps only the z and w parts, so the joint turns within the
				// screen plane.
				rotation.x = 0;
				rotation.y = 0;
				gunJoint.transform.rotation = rotation;
				
				transform.localScale = scale;
			} else {
				Quaternion rotation = Quaternion.LookRotation(aimPosition, new Vector3(0,0,-1));
				rotation.x = 0;
				rotation.y = 0;
				gunJoint.transform.rotation = rotation;
			}
		}
	}
	
	private IEnumerator FireAtBossEnum() {
		isShooting = true;
		yield return new WaitForSeconds(0.5f);
		foreach (GameObject bar in bars) {
			bar.SetActive(false);
		}
		StartCoroutine(ShootBullets());
	}
	
	private IEnumerator ShootBullets() {
		for (int i = 0; i < 6; i++) {
			GameObject item = CollectedGOs[i];
			Vector3 aimPosition = boss.head.transform.position - gunJoint.transform.position;
			GameObject newMissile = WeaponManagerHandler.InstantiateWeapon(item, gunJoint.transform.position);
			// The impulse is scaled by mass, so every missile gets the same velocity change of 10
			// units toward the boss head.
			newMissile.rigidbody.AddForce(aimPosition.normalized * 10 * newMissile.rigidbody.mass, ForceMode.Impulse);
			yield return new WaitForSeconds(0.2f);
		}
		isShooting = false;
	}
	
	private void FlipperUp(bool withSound) {
		isFlipping = true;
		shovel.SwitchImageTo(shovelUpImage);
		if (withSound) {
			GHTool.PlaySound(flipSound, transform.position);
		}
		StartCoroutine(FlipperDownEnum());
	}
	
	private IEnumerator FlipperDownEnum() {
		yield return new WaitForSeconds(0.5f);
		shovel.SwitchImageTo(shovelDownImage);
		yield return new WaitForSeconds(0.25f);
		// The flag stays set for 0.75 seconds in total, blocking new shovel contacts until the
		// image is back down.
		isFlipping = false;
	}
	
	private void ApplyForceToBoss() {
		if (boss == null) {
			boss = PlayScene.instance.GetCurrentBoss();
		}
		// The integer Random.Range gives a sideways impulse from -50 to 49. The upward part is
		// shovelForce, not scaled by mass.
		boss.body.rigidbody.AddForce(UnityEngine.Random.Range(-50, 50), shovelForce, 0f, ForceMode.Impulse);
	}
	
	private IEnumerator EatItemEnum(WeaponScript iWeaponScript) {
		isEating = true;
		
		bool canEat = false;
		for (int i = 0; i < AcceptedWeaponIDs.Length; i++) {
			if (iWeaponScript.weaponID == AcceptedWeaponIDs[i]) {
				canEat = true;
			}
		}
		if (canEat == true && iWeaponScript != null) {
		
			// Only the first six items are recorded, because barCount is the next free slot and
			// only AddBar advances it.
			if (barCount < 6) {
				CollectedGOs[barCount] = GetWeaponPrefab(iWeaponScript.gameObject);
				if (iWeaponScript.gameObject.GetComponent<tk2dSprite>()) {
					garbageImagesID[barCount] = iWeaponScript.gameObject.GetComponent<tk2dSprite>().spriteId;
					garbageCollectionID[barCount] = iWeaponScript.gameObject.GetComponent<tk2dSprite>().Collection;
				}
			}
			
			iWeaponScript.gameObject.MoveTo(mouth.position, eatTime[weaponLevelInInt]);
			iWeaponScript.gameObject.ScaleTo(Vector3.zero, eatTime[weaponLevelInInt]);
			GHTool.PlaySound(eatItemSound, transform.position);
			// The eat time is split 25/75: the shovel flips silently a quarter of the way in, and
			// the item is destroyed when the tween ends. For example, an eatTime of 2 flips at 0.5
			// seconds and destroys at 2 seconds.
			yield return new WaitForSeconds((float)eatTime[weaponLevelInInt] * 0.25f);
			FlipperUp(false);
			yield return new WaitForSeconds((float)eatTime[weaponLevelInInt] * 0.75f);
			if (iWeaponScript != null) {
				Destroy(iWeaponScript.gameObject);
			}
			AddBar();
		} else {
			// Walls and objects without a rigidbody are left alone. Other rejected items get an
			// upward impulse scaled by their mass, so shovelForceObj acts as a velocity change.
			if (iWeaponScript.gameObject.tag != GHConst.TAG_WALL && iWeaponScript.gameObject.rigidbody != null) {
				FlipperUp(true);
				iWeaponScript.gameObject.rigidbody.AddForce(UnityEngine.Random.Range(-50, 50), shovelForceObj * iWeaponScript.gameObject.rigidbody.mass, 0f, ForceMode.Impulse);
			}
		}
		isEating = false;
	}
	
	private void PopOutBox() {
		GameObject newBox = Instantiate(garbageBox) as GameObject;
		if (newBox.GetComponent<CubGarbageBox>()) {
			newBox.GetComponent<CubGarbageBox>().SetGarbageImages(garbageImagesID, garbageCollectionID);
		}

		Vector3 boxPos = garbageSpot.position;

		newBox.transform.position = boxPos;
		
		Vector3 aimPosition = new Vector3(0, 0, 0);
		newBox.rigidbody.AddForce(aimPosition * newBox.rigidbody.mass, ForceMode.Impulse);
		
		GHTool.PlaySound(cubePopSound, transform.position);
	}

	protected IEnumerator WalkAround() {
		while(true) {
			yield return new WaitForSeconds(betweenStep[weaponLevelInInt] / 2);
			// If the pet moved less than 0.001 since the previous step, it counts as blocked, and
			// the step count is maxed so it turns around at once.
			if (Mathf.Abs(this.lastPosX - this.transform.position.x) < 0.001) {
				this.currentStep = this.numOfSteps;
			}
			this.lastPosX = this.transform.position.x;
			if (this.currentStep >= this.numOfSteps) {
				this.SwitchDirection();
				this.currentStep = 0;
				this.numOfSteps = UnityEngine.Random.Range(this.numOfStepsMin, this.numOfStepsMax);
			}
			yield return new WaitForSeconds(betweenStep[weaponLevelInInt] / 2);
			float push = stepAmount;
			if (!this.dirRight) {
				push *= -1;
			}
			this.transform.rigidbody.velocity = new Vector3(push, 0f, 0f);
			this.currentStep++;
		}
	}
	
	protected void SwitchDirection() {
		Vector3 scale = this.transform.localScale;
		scale.x *= -1;
		this.transform.localScale = scale;
		this.dirRight = !this.dirRight;
	}
	
	private void AddBar() {
		barCount++;
		// barCount is incremented before the check, so bars[barCount - 1] lights the bar for the
		// item just eaten. The eat that takes barCount past bars.Length resets it to zero and
		// fires instead of lighting a bar.
		if (barCount > bars.Length) {
			barCount = 0;
			StartCoroutine(FireAtBossEnum());
			PopOutBox();
		} else {
			GHTool.PlaySound(barAddSound, transform.position, 0.1f);
			bars[barCount - 1].SetActive(true);
		}
	}
	
	public static GameObject GetWeaponPrefab(GameObject iGO) {
		string name = iGO.name;
		string locationWithoutCloned = string.Empty;
		GameObject newGO = null;
		// The name is cut at its first parenthesis, so an instance named Rock(Clone) resolves to
		// Weapons/Rock. Resources.Load returns null when no asset has that path.
		if (name.Contains("(")) {
			int index = name.IndexOf("(");
			locationWithoutCloned = "Weapons/" + name.Substring(0, index);
		} else {
			locationWithoutCloned = "Weapons/" + name;
		}
		
		print(locationWithoutCloned);
		 
		newGO = Resources.Load(locationWithoutCloned) as GameObject;
		return newGO;
	}
	
	public override void WeaponAction (GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType) {
		base.WeaponAction (iTouchedGO, iBeganPos, iEndedPos, iTouchType);
	}
	
	protected void OnCollisionStay(Collision iCollision) {
		// The pet reacts only when the first contact is on its own collider named Shovel and no
		// flip, eat or shot is in progress. OnCollisionStay fires every physics step, so these
		// flags stop repeated triggers.
		if (iCollision.contacts.Length >= 1 && iCollision.contacts[0].thisCollider.name == "Shovel" && isShooting == false && isFlipping == false && isEating == false) {
			if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART) {
				FlipperUp(true);
				ApplyForceToBoss();
			} else if (iCollision.gameObject.GetComponent<WeaponScript>()) {
				WeaponScript ws = iCollision.gameObject.GetComponent<WeaponScript>();
				StartCoroutine(EatItemEnum(ws));
			}
		}
	}
}
