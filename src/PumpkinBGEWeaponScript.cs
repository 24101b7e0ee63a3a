using UnityEngine;
using System.Collections;

/// <summary>A weapon script for the Bash Weapon required some changes so that the animation wasn't affecting the actual position of the traget. </summary>
public class PumpkinBGEWeaponScript : SlashWeaponScript {
	
#region Variables
	// Declared In Editor
	public bool randomSwings = false;
	public float tweenTime = 0.125f;		/// </summary> The time it takes to "swing" a bone, the slider collider is attached to a bone.
	public float backTweenMulti = 4;
	public float BetweenTween = 0.2f; 	/// </summary> The wait between swings of the punch bag.
	
	private int jabCount = 0;
	protected int gloveNumber = 0;
	
	/// </summary> All sounds the punch bag makes.
	public AudioClip[] swingOut;
	public AudioClip[] theBigSound;
	public AudioClip[] boneClatter;
	
	/// </summary> All possible glove and handle gameobjects, literally the same gameobjects as the bones.
	public GameObject[] GloveGO;
	public GameObject HandleGO;
	
	/// </summary> All explosion prefabs needed for the pumpkins.
	public GameObject newPumpkinExplosion;
	public GameObject[] pumpkinRemains;			/// </summary> The random explosions, cheap to draw.
	
	/// </summary> All bones used in this parent script.
	public Transform[] Gloves;
	public Transform Trigger, Tip, Handle;
	
	/// </summary> The boss that will be punched, used for getting the head transform.
	protected Transform bossHead;
	/// </summary> The global transform that is on the parent script used for vector calculations between the Boss and this Weapon.
	protected Transform BGETran;
	protected BossScript boss;

	/// </summary> The trigger collider which updates each time the punch bag changes bag.
	protected CapsuleCollider TriggerCollider;
	
	/// </summary> List of all bones and their transforms.
	protected Transform[] AllBones;
	protected Transform[] SortedBones;
	
	/// </summary> Checkers to see if the glove is swinging (isPunching) and whether it already hit,
	///	are used when the trigger has collided with a bodypart.
	protected bool isPunching;
	protected bool hasHit;
	protected bool theBigOne;
	
	/// <summary> This is a variable which only flips once since it's a static variable. This is used to mirror
	/// the glove bags so the anchor is always in front of the boss for accuracy. </summary>
	public static bool flip = true;	
	
	private bool flipped = false;
	
	public GameObject[] knockOutOfBoss = null;
	
#endregion

#region Unity Functions
	protected override void Start(){
		base.Start();
		
		bossHead = PlayScene.instance.GetBossHeadTransform();
		
		BGETran = base.gameObject.transform;
		
		isPunching = false;
		hasHit = false;
		theBigOne = false;
		
		TriggerCollider = base.GetComponent<CapsuleCollider>();
		
		// If the weapon is at its lowest level, double the time between swings
		if (weaponLevelInInt == 0){
			// At level 0 the pause doubles, e.g. the default 0.2 becomes 0.4 seconds.
			BetweenTween = BetweenTween * 2;
		}
		
		AllBones = base.GetComponentsInChildren<Transform>();
		// Ten transforms are left out of the sorted list: the root at index 0, Trigger, Tip,
		// Handle and the six gloves. Adding or removing a child bone breaks this count.
		SortedBones = new Transform[AllBones.Length - 10];
		
		// Go through the list of all bones and for every Bone that is not the trigger, tip, handle or a glove put it into its proper spot.
		for (int i = 1; i < AllBones.Length; i++) {
			// Only these nine bones are skipped. The root at index 0 is skipped because the loop
			// starts at 1.
			if (AllBones[i] == Trigger ||AllBones[i] == Tip || AllBones[i] == Handle || AllBones[i] == Gloves[0] || AllBones[i] == Gloves[1] || AllBones[i] == Gloves[2] 
				|| AllBones[i] == Gloves[3] || AllBones[i] == Gloves[4] || AllBones[i] == Gloves[5]) {continue;}

			// Bone names must have five leading characters, then a 1-based number, then a 'P'
			// (e.g. "XXXXX3P..." gives 3, stored at index 2). Any other name throws here.
			string s = AllBones[i].name.Substring(5);
			s = s.Remove(s.IndexOf('P'));
			int num = int.Parse(s);
			SortedBones[num-1] = AllBones[i];
		}
		
		// Set all the glove gameobjects that are not shown to be gone, this just makes it look cooler.
		for ( int i = 1 ; i < 6 ; i++) {
			GloveGO[i].SetActive(false);
		}
		
		// Set the collider up for the first glove.
		TriggerCollider.direction = 1;
		TriggerCollider.height = .32f;
		TriggerCollider.radius = .13f;
		
		// Start the first punch out.
		StartCoroutine("DelayShowShort", .1f);
	}

	/// <summary> Checks if a punch bag has actually made contact with a boss body part, 
	/// then damages the boss, shows an animation and pushes the body part away. </summary>
	protected override void OnTriggerEnter(Collider icollider) {
		
		// If it's currently punching, hasn't hit, the explosion and BossHead exist, and the tag is correctly speced then...
		if (isPunching && !hasHit && explosionPSOnBossPrefab != null && icollider.tag == GHConst.TAG_BODY_PART && bossHead != null) {
			SendBossDamage(icollider);

			Vector3 animationPos = Tip.position;
			if (explosionPSInFrontOfBoss) {
			      animationPos.z = -0.7f;
			}
			PlayScene.instance.InstantiateManagedGO(explosionPSOnBossPrefab[weaponLevelInInt],
			                                        animationPos, Quaternion.identity);
			
			// Remains appear only on even jab counts, and even then only half the time.
			if (pumpkinRemains != null && jabCount % 2 == 0 && UnityEngine.Random.value <= .5f) {
				float size = 1;
				float pos = .1f;
				if (icollider.gameObject.name == "head") {
					ShowFruitRemains(pumpkinRemains, icollider.gameObject.transform.position, icollider.gameObject, size, pos);
				}
				else	{
					size = .5f;
					pos = .05f;
					ShowFruitRemains(pumpkinRemains, icollider.gameObject.transform.position, icollider.gameObject, size, pos);
				}
			}
			
			// bossHead - BGETran = vector3 value pointed from the weapon to the Boss's head
			Vector3 pushDirection = (bossHead.position - BGETran.position).normalized;
			// The big swing is marked in DelayShowLong, so it is still set while this swing's
			// glove is out.
			if (theBigOne) {
				
				BossScript boss = PlayScene.instance.GetCurrentBoss();
				if (boss != null && UnityEngine.Random.value < .13f) {
					boss.PlayDizzyAction();
				}
				
				// AddForce directions: (x - Left/Right , y - Up/Down , z - Back/Forth)
				pushDirection.y += 1.0f;
				// The local boss here is fetched with GetCurrentBoss and may be null. The R-rated
				// check calls it without a null test.
				if( GameModel.IsRatedR() && !boss.IsBossDead() ) {
					if( UnityEngine.Random.value >= 0.9f ) {
						if (UnityEngine.Random.value <= .8f) {
							PlayScene.instance.GetBoss().KnockOutOfBoss(knockOutOfBoss[0]);
						}
						else {
							// The head is severed, and PutHeadBack reattaches the limbs one second
							// later.
							BS.SeverBossLimb( BodyPartType.Head );
							StartCoroutine(PutHeadBack());
						}
					}
					// If its an R boss, scale the amount of force it pushes back
					icollider.gameObject.rigidbody.AddForce(pushDirection * 5000);
				}
				else {
					icollider.gameObject.rigidbody.AddForce(pushDirection * 15000);
				}
				
				// Add the spin back knockback on the body. - z = Front and Back
				icollider.gameObject.rigidbody.AddTorque(Vector3.back * 10);
				
			}
			else {
				GHTool.PlaySound(explosionSounds, Tip.position);
				icollider.gameObject.rigidbody.AddForce(pushDirection * 5000);
			}
			
			// This allows only one hit per swing. hasHit stays true until the next swing out
			// clears it.
			hasHit = true;
			jabCount++;
		}
	}
	
	protected IEnumerator PutHeadBack() {
		yield return new WaitForSeconds(1);
		BS.AttachBossLimbs();
	}

	/// <summary> Update function. This is used for updating the Glove Collider's localPosition, since the collider is a child of the current glove
	/// it can be simplified to just have the trigger's local position match the current glove's local position. The other
	/// check is here to make sure that the boss is actually attached. </summary>
	protected override void Update(){
		base.Update();
		
		// Every update, update the collider's local position to the current glove's local position.
		if (TriggerCollider != null && Gloves[gloveNumber] != null) { TriggerCollider.center = Gloves[gloveNumber].localPosition; }
			
		// The boss may not exist yet at Start, so the boss and head references are fetched again
		// until both are set.
		if (bossHead == null || boss == null) {
			boss = PlayScene.instance.GetBoss();
			if (boss != null) { bossHead = boss.head.transform; }
		}
		
	}
	
#endregion

#region TapToAutoAim Function for Aiming and Curving
	
	/// <summary> This function is tap to auto aim, looking at phone players that instead of dragging for a launch they want to tap to auto aim.
	/// This auto aim command is used for the punching bag which rotates the entire weapon to face the boss, as well as flipping the gloves
	/// based on if the head is to the right or left. </summary>
	public void MoveAndLook (GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos) {
		
		if (bossHead == null) { return; }
		
		// The diferrence between the boss's head and the weapon.
		Vector3 dif = bossHead.position - BGETran.position;

		// Flips the weapon on the first touch, depending on which side of the weapon the boss is.
		if (flip == true) {
			
			transform.rotation = Quaternion.identity;
			
			// A positive x difference means the boss is to the right, so the gloves and handle are
			// mirrored to negative x scale.
			if (dif.x > 0){ flipped = true; }
			else {	flipped = false; }
			
			flip = false;
			
			// Get the localScale and the localPosition of the handle.
			Vector3 handlerFlip = HandleGO.transform.localScale;
			Vector3 handlerPosition = HandleGO.transform.localPosition;
			
			// For every single glove on the punching bag check for flips
			for (int i = 0; i < 6; i++) {
				
				// Get the localScale of the glove at [i].
				Vector3 gloveFlip = GloveGO[i].transform.localScale;
				Vector3 localPos = GloveGO[i].transform.localPosition;
				
				// Check to see if the boss is to the right.
				if (flipped) {
				      if (gloveFlip.x > 0f) { gloveFlip.x *= -1; }
				      if (handlerFlip.x > 0f) { handlerFlip.x *= -1; }
				      localPos.x = 0.023f;
				      handlerPosition.x = 0.073f;
				}
				else {
					if (gloveFlip.x < 0f) { gloveFlip.x *= -1; }
					if (handlerFlip.x < 0f) { handlerFlip.x *= -1; }
					localPos.x = 0.046f;
					handlerPosition.x = 0f;
				}	
				// Set the gloves local X position
				GloveGO[i].transform.localPosition = localPos;
				
				// Flip each glove.
				GloveGO[i].transform.localScale = gloveFlip;
			}
			// Flip the bone to match the glove.
			HandleGO.transform.localPosition = handlerPosition;
			HandleGO.transform.localScale = handlerFlip;
		}
		
		// Weapon AutoLook toward the boss.
	 	Quaternion aimAt = Quaternion.LookRotation(dif, new Vector3(0.0f, 0.0f, -1.0f));
		// Zeroing x and y of the quaternion keeps only its z and w. The result is not
		// renormalised.
		aimAt.x = 0;	aimAt.y = 0;
		transform.rotation = aimAt;
		
		Vector3 weaponPosition = iEndedPos;
		
		// Offsets the weapon toward the boss, so the weapon is always in front of the boss for accuracy.
		weaponPosition.x += dif.normalized.x * 0.21F;
		weaponPosition.y += dif.normalized.y * 0.21F;
		weaponPosition.z = -.54f;
	    // The weapon moves halfway to the target on each call, rather than snapping to it.
	    gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, weaponPosition, 0.5f);
  		
	}
#endregion

#region Bone Functions
	
	/// <summary> Moves a bone up by iAddPos and rotates it to iLocAng, both tweened over tweenTime. </summary>	
	public void RotAndPosBones (Transform iBone, Vector3 iLocAng, float iAddPos) {
		
		// Make the new local position that will be used to move the bone
		Vector3 tempPos = iBone.localPosition;				tempPos.y += iAddPos;
		GHTool.MoveTo(iBone.gameObject, tempPos, tweenTime);
				
		// Rotate the bone based on its transform.
		Quaternion locRot = Quaternion.identity;
		locRot.eulerAngles = iLocAng;
		GHTool.RotateTo(iBone.gameObject, locRot.eulerAngles, tweenTime );
	}
	
#endregion

#region Coroutine Functions and jabCount
	
	/// <summary> Pulls the punching bag back in, then schedules the next swing out. </summary>
	IEnumerator DelayShowShort (float sleep) {
		
		// Wait X amounts of seconds before actuallying starting bone movner.
		yield return new WaitForSeconds(sleep);
		
		// Important so the glove doesn't deal damage while pulling back.
		hasHit = true;
		isPunching = false;
		
		// Top and Bottom are references to rotation, basically every single top bone bag will behave this way. 
		Vector3 TopLocAng = new Vector3(0.0f, 0.0f, 80.0f);
		Vector3 BottomLocAng = new Vector3(0.0f, 0.0f, -80.0f);

		// Add the Y pos of the bagus by default
		float addY = -.03f;

		// This for loop is so there is an offset, it deragens the in game object from looking the same.
		for (int i=0; i<SortedBones.Length; i++) {
			// Even bones are offset by addY*(i+1) and odd bones by addY*i, so each pair shares a
			// height. With addY -0.03, bones 0 and 1 move -0.03 and bones 2 and 3 move -0.09.
			if (i%2==0) { RotAndPosBones(SortedBones[i], TopLocAng, addY * (i+1)); }
			else { RotAndPosBones(SortedBones[i], BottomLocAng, addY * i); }
		}
		
		// After the big one, go back to the first glove.
		if (theBigOne) { GloveGO[5].SetActive(false); GloveGO[0].SetActive(true);  gloveNumber = 0; }
		
		// Set the glove position so it's moved with the bone
		Vector3 GloveLocPos = Gloves[gloveNumber].localPosition;	GloveLocPos.y += addY*18;
		GHTool.MoveTo(Gloves[gloveNumber].gameObject, GloveLocPos, tweenTime);
			
		// Trigger tween moves the trigger Y so it's more of a physical colliding thing, which also cleans up the visual mess where
		// there was an overlap with the bones and glove, rather it now pushed the punch bag back out of the way so players can see
		// exactly when they hit something.
		Vector3 TriggerLocPos = Trigger.localPosition;				TriggerLocPos.y -= addY;
		GHTool.MoveTo(Trigger.gameObject, TriggerLocPos, tweenTime / 2);
			
		// on slow phones the delayed field may need to increase.
		StartCoroutine("DelayShowLong", tweenTime + ( BetweenTween / 2 ));
	}
	
	IEnumerator DelayShowLong (float sleep) { // Moving Out
		
		// Wait X amounts of seconds before actuallying starting bone movner.
		yield return new WaitForSeconds(sleep);
		
		// Criteria for the Weapon so it doesn't just do all the damage each update
		// Also turns on the collider so the boss can actually be hit.
		hasHit = false;
		isPunching = true;
		// The collider is toggled off and on so that contacts already overlapping raise
		// OnTriggerEnter again.
		gameObject.collider.enabled = false;
		gameObject.collider.enabled = true;
		
		// Top and Bottom are references to rotation, basically every single top bone bag will behave this way.
		Vector3 TopLocAng = new Vector3(0.0f, 0.0f, 30.0f);
		Vector3 BottomLocAng = new Vector3(0.0f, 0.0f, -30.0f);
	  
		// Add the Y pos of the bagus by default
		float addY = .03f;
		
		// This for loop is so there is an offset, it deragens the in game object from looking the same.
		for (int i=0; i<SortedBones.Length; i++) {
			if (i%2==0) { RotAndPosBones(SortedBones[i], TopLocAng, addY * (i+1)); }
			else { RotAndPosBones(SortedBones[i], BottomLocAng, addY * i); }
		}
		
		// Set the glove position so it's moved with the bone
		Vector3 GloveLocPos = Gloves[gloveNumber].localPosition;	GloveLocPos.y += addY*18;
		GHTool.MoveTo(Gloves[gloveNumber].gameObject, GloveLocPos, tweenTime);
			
		// This function makes the proper glove turn on so the punching bag is actually within the Collider.
		changeGlove();
		
		// If the JabCount reaches 10, THE BIG ONE!!!!
		if (jabCount >= 10) {
			theBigOne = true; jabCount = 0;}
		else {
			theBigOne = false;}
		
		// Activate all the animations and sounds that go with the big one.
		if (theBigOne) {
	 		
			Vector3 animationPos = Tip.position;
			
			if (explosionPSInFrontOfBoss) { animationPos.z = -0.7f; }
	
	 		PlayScene.instance.InstantiateManagedGO(newPumpkinExplosion, animationPos, Quaternion.identity);
			GHTool.PlaySound(theBigSound, Tip.position);
		}
		
		// Trigger tween moves the trigger Y so it's more of a physical colliding thing, which also cleans up the visual mess where
		// there was an overlap with the bones and glove, rather it now pushed the punch bag back out of the way so players can see
		// exactly when they hit something.
		Vector3 TriggerLocPos = Trigger.localPosition;				TriggerLocPos.y -= addY;
		GHTool.MoveTo(Trigger.gameObject, TriggerLocPos, tweenTime / 2);
		
		// Play the swing sounds.
		GHTool.PlaySound(swingOut, Tip.position);
		GHTool.PlaySound(boneClatter, Tip.position);
		
		// on slow phones the delayed field may need to increase.
		if (theBigOne) { StartCoroutine("DelayShowShort", tweenTime + (BetweenTween * 3)); }
		else {StartCoroutine("DelayShowShort", tweenTime + BetweenTween);}
		

	}
	
	/// <summary> This function is used for swapping between the gloves, this is based on jabCount.
	/// Each glove appears every two jabs, the first glove always shows up. </summary>
	protected void changeGlove () {
		Vector3 temp = new Vector3(0.04118156f, 0.0f, 0);
		// Each number [x] is a triggered checker, it's the same as a nested if / switch statement.
		switch ( jabCount ) {
		    case 2:
				GloveGO[0].SetActive(false);	GloveGO[1].SetActive(true);
				gloveNumber = 1;
				TriggerCollider.direction = 1; TriggerCollider.height = .29f; TriggerCollider.radius = .13f;
				temp.y = 0.9846351f; Tip.localPosition = temp;
				break;
		    case 4:
				GloveGO[1].SetActive(false);	GloveGO[2].SetActive(true);
				gloveNumber = 2;
				TriggerCollider.direction = 1; TriggerCollider.height = 0f; TriggerCollider.radius = .12f;
				temp.y = 0.9135562f; Tip.localPosition = temp;
				break;
		    case 6:
				GloveGO[2].SetActive(false);	GloveGO[3].SetActive(true);
				gloveNumber = 3;
				TriggerCollider.direction = 0; TriggerCollider.height = .23f; TriggerCollider.radius = .063f;
				temp.y = 0.8366919f; Tip.localPosition = temp;
				break;
		    case 8:
				GloveGO[3].SetActive(false);	GloveGO[4].SetActive(true);
				gloveNumber = 4;
				TriggerCollider.direction = 0; TriggerCollider.height = .23f; TriggerCollider.radius = .04f;
				temp.y = 0.793714f; Tip.localPosition = temp;
				break;
		    case 10:
				GloveGO[4].SetActive(false);	GloveGO[5].SetActive(true);
				gloveNumber = 5;
				TriggerCollider.direction = 1; TriggerCollider.height = .32f; TriggerCollider.radius = .13f;
				temp.y = 1.008603f; Tip.localPosition = temp;
				break;
		    default:
				break;
		}
	}

	public bool isBGEPunching() {
		return isPunching;
	}
	
	protected virtual void ShowFruitRemains( GameObject[] iRemains, Vector3 iPos, GameObject iObjectToAttach, float randomScale, float randomPos) {
		if (iRemains == null || iRemains.Length == 0) {
			return;
		}
		
		// This effect will show random pieces of fruit or vegetable like a chefs knife went through the target.
		float randomRange = randomPos;
		Vector3 pos = new Vector3(Random.Range(iPos.x - randomRange, iPos.x + randomRange), Random.Range(iPos.y - randomRange, iPos.y + randomRange), -0.756f);
		// Random.value can reach 1, which makes the index equal to Length and out of range.
		int num = (int) (iRemains.Length * Random.value);
		GameObject obj = Instantiate(iRemains[num], pos, Quaternion.identity)as GameObject;
		
		// A little extra flair to randomly rotate on the Z 360 and also parent the object to the boss so it moves with the object.
		if (obj != null) {
			
		float rot = Random.value * 360.0f;
			obj.transform.Rotate (Vector3.forward, rot);
			
			// attach the objceted to the boss
	        obj.transform.parent = iObjectToAttach.transform;
		}
	}
	#endregion
}
