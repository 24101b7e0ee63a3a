/*
 * Drives an earth-spell weapon that bursts up from under the stage floor near a touched x position
 * and then sinks back. InitWeaponScript must run first: it places the weapon below the floor and
 * sets floor and punchToPos. After that, doPunch runs punchEnum, which rises, holds and retracts
 * while spawning dust effects at exitGroundPoint. OnCollisionEnter deals ordinary damage while
 * hasCollided is false. When a hit would finish a living boss that has no drastic effect running,
 * it instead starts one of two fly-away sequences, chosen by isOutdoors, and that sequence clears
 * isBossDrasticEffect when it ends.
 */
using UnityEngine;
using System.Collections;
public class EarthSpellWeaponScript : WeaponScript {
	/// <summary>
	/// Stage bottom wall, set in InitWeaponScript; its y position and BoxCollider height define the
	/// ground surface used by InitWeaponScript and exitGroundPoint.
	/// </summary>
	protected GameObject floor;
	/// <summary>
	/// Peak of the punch: the touched x, the floor collider's top plus heightAboveGround in y, and
	/// the same z as the start position.
	/// </summary>
	protected Vector3 punchToPos = Vector3.zero;
	public float depthUnderGround = 1f;
	public float heightAboveGround = 0.8f;
	public float xOffsetAmount = 2f;
	public float inTime = 0.2f;		// Per unit
	public float hangTime = .1f;	// Seconds
	public float outTime = 0.5f;	// Per Unit
	public GameObject outOfGroundPS;
	public GameObject backToGroundPS;
	public GameObject flyAwayPS;
	public AudioClip flyawayBossSound;
	public AudioClip flyawayTingSound;
	public AudioClip impactScreenSound;
	public GameObject screenCrack;
	public GameObject disappearTwinklePS;
	/// <summary>
	/// Stages where isOutdoors returns true, which selects the upward fly-away finisher over the
	/// toward-screen one.
	/// </summary>
	public StageID[] outdoorStages = new StageID[] {StageID.CampSite, StageID.HauntedHouse, StageID.Playground, StageID.Arcade};
	public override void InitWeaponScript (Vector3 iWeaponPosition, int iWeaponLevel) {
		Vector3 pos = iWeaponPosition;
		// The depth puts the weapon in front of or behind the boss; punchToPos copies this z, so
		// the punch moves only in x and y.
		if (weaponInFrontOfBoss) {
			pos.z = -0.54f;
		} else {
			pos.z = -0.48f;
		}

		floor = PlayScene.instance.GetCurrentStage().bottomWall;
		pos.y = floor.transform.position.y - depthUnderGround;
		// Random.value - 0.5 lies in [-0.5, 0.5), so with xOffsetAmount 2 the start x shifts up to
		// one unit either side of the touch; the peak keeps the touched x, so the punch rises at a
		// slant.
		pos.x += (Random.value - 0.5f) * xOffsetAmount;
		theTransform.position = pos;
		punchToPos = iWeaponPosition;
		punchToPos.z = pos.z;
		// Half the collider's y size is added to the wall's y to reach its top surface; e.g. floor
		// at y -2 with size.y 0.4 and heightAboveGround 0.8 gives a peak at -2 + 0.2 + 0.8 = -1.0.
		punchToPos.y = floor.transform.position.y + floor.GetComponent<BoxCollider>().size.y / 2f + heightAboveGround;

		// Looks from the start toward the peak with -z as up, then zeroes the quaternion's x and y
		// components, leaving only z and w so the tilt toward the slanted path is about the
		// screen-facing axis.
		Quaternion tempRot = Quaternion.LookRotation(punchToPos-transform.position, new Vector3(0, 0,-1));
		tempRot.x = 0f;
		tempRot.y = 0f;
		transform.rotation = tempRot;

		// Any level other than 1 maps to index 0; this index selects entries of damage and
		// explosionPSOnBossPrefab and feeds SetAlternateImage.
		weaponLevelInInt = 0;
		if (iWeaponLevel == 1) {
			weaponLevelInInt = 1;
		}
		// On the iPad ratio the weapon is scaled uniformly by the camera's orthographic size.
		if (GameModel.screenRatio == ScreenRatio.iPad) {
			float scale = (PlayScene.instance.mainCamera).orthographicSize;
			transform.localScale = Vector3.one * scale;
		}
		SetAlternateImage();
	}
	/// <summary>
	/// Picks at most one alternate sprite by walking alternateImagePercentage as consecutive bands:
	/// a band matches when the remaining roll is at or below its percentage; otherwise that
	/// percentage is subtracted and the next band is tried. E.g. a roll of 0.25 with percentages
	/// 0.1 and 0.2 outside rated R: 0.25 &gt; 0.1 leaves 0.15, which is within 0.2, so index 1 is
	/// chosen. In rated R the tested threshold is multiplied by weaponLevelInInt + 1, while the
	/// subtraction stays unscaled.
	/// </summary>
	protected override void SetAlternateImage() {
		float randomNumber = Random.value;
		int numNumbers = alternateImagePercentage.Length;
		int boundaryLevelForRatedRKick = 1;

		// When restricted by level outside rated R, a level-0 weapon limits the loop to
		// weaponLevelInInt entries, which is zero, so no alternate image is chosen.
		if (alternateImageRestrictedByLevel && !GameModel.IsRatedR() && weaponLevelInInt < boundaryLevelForRatedRKick && numNumbers > weaponLevelInInt) {
			numNumbers = weaponLevelInInt;
		}
		for (int i = 0;i < numNumbers;i++) {
			if (randomNumber > alternateImagePercentage[i] * (GameModel.IsRatedR() ? weaponLevelInInt + 1 : 1)) {
				randomNumber -= alternateImagePercentage[i];
			} else {
				tk2dSprite sprite = gameObject.GetComponent<tk2dSprite>();
				if (sprite != null && 
				    i < alternateImageNames.Length && 
				    alternateImageNames[i] != null && 
				    alternateImageNames[i].Trim() != string.Empty) {
					// Only sprite IDs above 0 are applied, and the name suffix and
					// alternateImageIndex change only along with the sprite; the loop still stops
					// at the first matching band even if nothing is applied.
					int index = sprite.GetSpriteIdByName(alternateImageNames[i]);
					if (index > 0) {
						sprite.spriteId = index;
						gameObject.name = gameObject.name + "_" + alternateImageNames[i];
						alternateImageIndex = i;
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Uses punchToPos and floor, so InitWeaponScript has to have run before this.
	/// </summary>
	public void doPunch() {
		StartCoroutine(punchEnum (inTime, hangTime, outTime));
	}

	/// <summary>
	/// Punches.
	/// </summary>
	/// <returns>The enum.</returns>
	/// <param name="durationIn">Duration in,  per unit.</param>
	/// <param name="hangtime">Hangtime.  In seconds.</param>
	/// <param name="durationOut">Duration out,  per unit.</param>
	protected IEnumerator punchEnum(float durationIn, float hangtime, float durationOut) {

		// The start position below ground is captured so the retract phase returns to the same
		// spot.
		Vector3 originalPos = gameObject.transform.position;
		PlayScene.instance.InstantiateManagedGO(outOfGroundPS, exitGroundPoint(originalPos, punchToPos), Quaternion.identity);
		GHTool.MoveTo(gameObject, punchToPos, durationIn);
		yield return new WaitForSeconds(durationIn);

		PlayScene.instance.InstantiateManagedGO(backToGroundPS, exitGroundPoint(originalPos, punchToPos), Quaternion.identity);
		// Setting hasCollided after the rise stops OnCollisionEnter from dealing damage during the
		// hang and retract; the collider is then disabled before the move back down.
		hasCollided = true;
		yield return new WaitForSeconds(hangtime);
		collider.enabled = false;
		GHTool.MoveTo(gameObject, originalPos, durationOut);
		yield return new WaitForSeconds(durationOut);
	}

	/// <summary>
	/// Gives the point where the punch crosses the ground, used for the dust effects: x halfway
	/// between start and peak, y 0.1 below the floor collider's top, and z 0.01 less than the
	/// start's. E.g. start x 1 and peak x 3 give x 2.
	/// </summary>
	protected Vector3 exitGroundPoint(Vector3 orig, Vector3 dest) {
		Vector3 returnVector = Vector3.zero;
		returnVector.z = orig.z - 0.01f;
		returnVector.y = -0.1f + floor.transform.position.y + (floor.GetComponent<BoxCollider>().size.y) / 2f;
		returnVector.x = orig.x + (dest-orig).x / 2f;
		return returnVector;
	}

	/// <summary>
	/// Linear scan of outdoorStages for the current stage ID.
	/// </summary>
	protected bool isOutdoors() {
		StageID curStage = PlayScene.instance.GetCurrentStageID();
		for(int i = 0; i < outdoorStages.Length; i++) {
			if(curStage == outdoorStages[i]) {
				return true;
			}
		}
		return false;
	}

	protected override void OnCollisionEnter(Collision iCollision) {
		// Finisher path, taken only when this level's damage would bring currentHP to zero or
		// below, the boss is alive and no other drastic effect is running. Setting
		// isBossDrasticEffect blocks a second finisher until the fly-away coroutine clears it.
		if (!hasCollided && iCollision.gameObject.tag == GHConst.TAG_BODY_PART && PlayScene.instance.GetCurrentBoss().currentHP <= damage[weaponLevelInInt] && !PlayScene.instance.GetCurrentBoss().IsBossDead() && !PlayScene.instance.GetCurrentBoss().isBossDrasticEffect) {
			hasCollided = true;
			PlayScene.instance.GetCurrentBoss().isBossDrasticEffect = true;
			GHTool.PlaySound(collideBossSounds, transform.position);
			SendBossDamage(iCollision.gameObject.GetComponent<BodyPart>());
			if (explosionPSOnBossPrefab[weaponLevelInInt] != null) {
				DoExplosion(GetExplosionPrefabOnBoss(), explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, iCollision.contacts[0].point);
			}
			// Indoor stages send the boss toward the screen; outdoor stages send it up and away.
			if(!isOutdoors()) {
				StartCoroutine(WaitAndMakeBossFlyForward());
			} else {
				StartCoroutine(WaitAndMakeBossFly());
			}
		}
		// Regular hit path, reached only when hasCollided is still false; only body-part tags deal
		// damage here.
		if (!hasCollided) {
	
			GameObject impactParticles = null;
			if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART) {
				impactParticles = GetExplosionPrefabOnBoss();
				GHTool.PlaySound(collideBossSounds, iCollision.transform.position);
				SendBossDamage(iCollision);
				hasCollided = true;
				// hasCollided is cleared again after 0.02 s, so repeated contacts within that
				// window deal no extra damage.
				StartCoroutine(resetHasCollided(0.02f));
				DoExplosion(impactParticles, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, iCollision.contacts[0].point);
			}  

		}
	}
	protected IEnumerator resetHasCollided(float time) {
		yield return new WaitForSeconds(time);
		hasCollided = false;
	}

	/// <summary>
	/// Outdoor finisher. The weapon collider stays off for the whole sequence. Rising while
	/// spinning takes maxSpins * duration = 7 * 0.15 = 1.05 s, and then sinking while shrinking to
	/// zero takes another 1.05 s.
	/// </summary>
	protected IEnumerator WaitAndMakeBossFly() {
		collider.enabled = false;
		float totalDamage = 5.0f;
		float coins = 15.0f;
		
		//Boss Variables
		float duration = 0.15f;
		int maxSpins = 7;
		BossScript bossScript = PlayScene.instance.GetBoss();
		
		//Set up Boss
		Vector3 xOffset = new Vector3(bossScript.body.transform.localPosition.x + (bossScript.body.transform.localPosition.x<0?Random.value*0.4f:Random.value*-0.4f), 0, 0);
		
		// xOffset, computed above, is the body's local x nudged by up to 0.4 toward zero; the body
		// flies to half of it. E.g. local x -1 with a nudge of 0.2 targets x -0.4. Kinematic parts
		// ignore physics while they are tweened.
		bossScript.body.rigidbody.isKinematic = true;
		bossScript.head.rigidbody.isKinematic = true;
		bossScript.leftFoot.rigidbody.isKinematic = true;
		bossScript.rightFoot.rigidbody.isKinematic = true;
		bossScript.leftHand.rigidbody.isKinematic = true;
		bossScript.rightHand.rigidbody.isKinematic = true;
		
		// Parenting the limbs to the body makes the body tweens carry the whole boss.
		bossScript.head.transform.parent = bossScript.body.transform;
		bossScript.leftFoot.transform.parent = bossScript.body.transform;
		bossScript.rightFoot.transform.parent = bossScript.body.transform;
		bossScript.leftHand.transform.parent = bossScript.body.transform;
		bossScript.rightHand.transform.parent = bossScript.body.transform;
		
		// Trigger colliders keep the flying boss from physically colliding with anything during
		// the animation.
		bossScript.head.collider.isTrigger = true;
		bossScript.body.collider.isTrigger = true;
		bossScript.leftFoot.collider.isTrigger = true;
		bossScript.rightFoot.collider.isTrigger = true;
		bossScript.leftHand.collider.isTrigger = true;
		bossScript.rightHand.collider.isTrigger = true;
		
		if (flyAwayPS != null) {
			// The smoke is parented to the body so it follows the flight.
			GameObject buttSmoke = (GameObject) Instantiate(flyAwayPS, bossScript.body.transform.position + Vector3.forward * 0.01f, Quaternion.identity);
			buttSmoke.transform.parent = bossScript.body.transform;
		}
		
		if (flyawayBossSound != null) {
			GHTool.PlaySound(flyawayBossSound);
		}
		
		//Start Flying!
		
		GHTool.MoveTo(bossScript.body.gameObject, (xOffset/2f) + Vector3.up*2f, duration*maxSpins);
		// The climb to y 2 while scaling to 0.75 runs alongside the spin loop below.
		GHTool.ScaleTo(bossScript.body.gameObject, Vector3.one*0.75f, duration*maxSpins);
		// Damage and coins are applied once, at the start of the flight, with these fixed wound
		// and weapon IDs.
		bossScript.AttackBoss(totalDamage, coins, WoundID.Bruise, WeaponID.SmashHammer, bossScript.head as BodyPart);
		
		for (int i = 0; i < maxSpins; i++) {
			GHTool.RotateBy(bossScript.body.gameObject, new Vector3(Random.Range(-0.4f, 0.4f),-0.3f,270f), duration);
			yield return new WaitForSeconds(duration);
		}
		
		GHTool.MoveTo(bossScript.body.gameObject, (xOffset/2f) + Vector3.up*0.65f, duration*maxSpins);
		// Scaling to zero makes the boss vanish as it drops to y 0.65, where the twinkle then
		// appears.
		GHTool.ScaleTo(bossScript.body.gameObject, Vector3.one*0f, duration*maxSpins);
		
		for (int i = 0; i < maxSpins; i++) {
			GHTool.RotateBy(bossScript.body.gameObject, new Vector3(Random.Range(-0.4f, 0.4f),-0.3f,270f), duration);
			yield return new WaitForSeconds(duration);
		}
		
		if (disappearTwinklePS != null) {
			PlayScene.instance.InstantiateManagedGO(disappearTwinklePS, bossScript.body.transform.position, Quaternion.identity);
		}
		
		if (flyawayTingSound != null) {
			GHTool.PlaySound(flyawayTingSound);
		}
		
		//Give them back their powers
		
		yield return new WaitForSeconds(2);
		// After a 2 s pause the rotation and scale are reset over 0.05 s.
		GHTool.RotateTo(bossScript.body.gameObject, Vector3.zero, 0.05f);
		GHTool.ScaleTo(bossScript.body.gameObject, Vector3.one, 0.05f);
		
		yield return new WaitForSeconds(0.051f);
		// Scale is forced to one until it reads exactly one, in case the scale tween is still
		// writing values after its nominal 0.05 s.
		while (bossScript.body.gameObject.transform.localScale != Vector3.one) {
			yield return new WaitForSeconds(0.051f);
			bossScript.body.gameObject.transform.localScale = Vector3.one;
		}
		
		// Physics, parents and solid colliders are restored only once the body is back at full
		// scale; the limbs return to the boss root, not the body.
		bossScript.body.rigidbody.isKinematic = false;
		bossScript.head.rigidbody.isKinematic = false;
		bossScript.leftFoot.rigidbody.isKinematic = false;
		bossScript.rightFoot.rigidbody.isKinematic = false;
		bossScript.leftHand.rigidbody.isKinematic = false;
		bossScript.rightHand.rigidbody.isKinematic = false;
		
		bossScript.head.transform.parent = bossScript.transform;
		bossScript.leftFoot.transform.parent = bossScript.transform;
		bossScript.rightFoot.transform.parent = bossScript.transform;
		bossScript.leftHand.transform.parent = bossScript.transform;
		bossScript.rightHand.transform.parent = bossScript.transform;
		
		bossScript.head.collider.isTrigger = false;
		bossScript.body.collider.isTrigger = false;
		bossScript.leftFoot.collider.isTrigger = false;
		bossScript.rightFoot.collider.isTrigger = false;
		bossScript.leftHand.collider.isTrigger = false;
		bossScript.rightHand.collider.isTrigger = false;

		collider.enabled = true;
		// Clearing the flag lets a later lethal punch start another finisher.
		PlayScene.instance.GetCurrentBoss().isBossDrasticEffect = false;
	}

	/// <summary>
	/// Indoor finisher: the boss flies up, then toward the camera while growing to scale 2, cracks
	/// the screen, hangs there and falls back. Each move or scale tween lasts maxSpins * duration =
	/// 4 * 0.2 = 0.8 s and runs alongside a four-step spin loop.
	/// </summary>
	protected IEnumerator WaitAndMakeBossFlyForward() {
		collider.enabled = false;
		float totalDamage = 3.0f;
		float coins = 15.0f;
		
		//Boss Variables
		float duration = 0.2f;
		int maxSpins = 4;
		BossScript bossScript = PlayScene.instance.GetBoss();
		
		//Set up Boss

		bossScript.head.rigidbody.isKinematic = true;
		bossScript.leftFoot.rigidbody.isKinematic = true;
		bossScript.rightFoot.rigidbody.isKinematic = true;
		bossScript.leftHand.rigidbody.isKinematic = true;
		bossScript.rightHand.rigidbody.isKinematic = true;
		
		bossScript.head.transform.parent = bossScript.body.transform;
		bossScript.leftFoot.transform.parent = bossScript.body.transform;
		bossScript.rightFoot.transform.parent = bossScript.body.transform;
		bossScript.leftHand.transform.parent = bossScript.body.transform;
		bossScript.rightHand.transform.parent = bossScript.body.transform;
		
		bossScript.head.collider.isTrigger = true;
		bossScript.body.collider.isTrigger = true;
		bossScript.leftFoot.collider.isTrigger = true;
		bossScript.rightFoot.collider.isTrigger = true;
		bossScript.leftHand.collider.isTrigger = true;
		bossScript.rightHand.collider.isTrigger = true;
		
		if (flyAwayPS != null) {
			GameObject buttSmoke = (GameObject) Instantiate(flyAwayPS, bossScript.body.transform.position + Vector3.forward * 0.01f, Quaternion.identity);
			buttSmoke.transform.parent = bossScript.body.transform;
		}
		
		if (flyawayBossSound != null) {
			GHTool.PlaySound(flyawayBossSound);
		}
		
		//Start Flying!
		
		Vector3 hairLocalPoss = bossScript.head.hairGO.transform.localPosition;

		// This random x between -0.8 and 0.8 is reused for the fall, so the boss lands below where
		// it rose.
		float xPos = Random.Range(-0.8f, 0.8f);
		GHTool.MoveTo(bossScript.body.gameObject, new Vector3(xPos, 2.9f, 0), duration*maxSpins);
		GHTool.ScaleTo(bossScript.body.gameObject, new Vector3(1.4f, 1.4f, 1.4f), duration*maxSpins);
		
		for (int i = 0; i < maxSpins; i++) {
			GHTool.RotateBy(bossScript.body.gameObject, new Vector3(0,0,270f), duration);
			yield return new WaitForSeconds(duration);
		}
		
		// Moving to the origin while scaling to 2 makes the boss loom toward the screen.
		GHTool.MoveTo(bossScript.body.gameObject, new Vector3(0f, 0f, 0f), duration*maxSpins);
		GHTool.ScaleTo(bossScript.body.gameObject, new Vector3(2f, 2f, 2f), duration*maxSpins);
		
		for (int i = 0; i < maxSpins; i++) {
			GHTool.RotateBy(bossScript.body.gameObject, new Vector3(Random.Range(-0.4f, 0.4f),-0.3f,270f), duration);
			yield return new WaitForSeconds(duration);
		}

		GameObject crack = null;
		if (screenCrack != null) {
			// The crack sits at the body's x and y, with z equal to the camera's near clip
			// distance, and is turned to a random angle.
			crack = (GameObject) Instantiate(screenCrack, new Vector3(bossScript.body.transform.position.x, bossScript.body.transform.position.y, PlayScene.instance.mainCamera.nearClipPlane), Quaternion.identity);
		}
		if (crack != null) {
			crack.transform.Rotate(Vector3.forward * Random.Range(0f, 360f));
		}
		PlayScene.instance.mainCameraScript.shakeCamera(0.3f, 0.03f);
		GHTool.PlaySound(impactScreenSound);
		// FreezeAll pins the body against the crack during the 0.7 s pause.
		bossScript.body.rigidbody.constraints = RigidbodyConstraints.FreezeAll;

		yield return new WaitForSeconds(0.7f);
		GHTool.PlaySound(impactScreenSound);
		// Afterward only z position and x and y rotation stay frozen, keeping the body in the play
		// plane while it falls back to y -0.2.
		bossScript.body.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		GHTool.MoveTo(bossScript.body.gameObject, new Vector3(xPos, -0.2f, 0), duration*maxSpins);
		GHTool.ScaleTo(bossScript.body.gameObject, new Vector3(1f, 1f, 1f), duration*maxSpins);
		
		for (int i = 0; i < maxSpins; i++) {
			GHTool.RotateBy(bossScript.body.gameObject, new Vector3(0, 0, 270f), duration);
			yield return new WaitForSeconds(duration);
		}

		//Give them back their continunty.
		bossScript.body.rigidbody.isKinematic = false;
		bossScript.head.rigidbody.isKinematic = false;
		bossScript.leftFoot.rigidbody.isKinematic = false;
		bossScript.rightFoot.rigidbody.isKinematic = false;
		bossScript.leftHand.rigidbody.isKinematic = false;
		bossScript.rightHand.rigidbody.isKinematic = false;
		
		bossScript.head.transform.parent = bossScript.transform;
		bossScript.leftFoot.transform.parent = bossScript.transform;
		bossScript.rightFoot.transform.parent = bossScript.transform;
		bossScript.leftHand.transform.parent = bossScript.transform;
		bossScript.rightHand.transform.parent = bossScript.transform;
		
		bossScript.head.collider.isTrigger = false;
		bossScript.body.collider.isTrigger = false;
		bossScript.leftFoot.collider.isTrigger = false;
		bossScript.rightFoot.collider.isTrigger = false;
		bossScript.leftHand.collider.isTrigger = false;
		bossScript.rightHand.collider.isTrigger = false;
		
		//Goof Fix
		bossScript.head.hairGO.transform.localPosition = hairLocalPoss;

		// The line above puts back the hair's local position saved before the flight; the collider
		// and drastic-effect flag are then restored so later punches can hit and finish again.
		collider.enabled = true;
		PlayScene.instance.GetCurrentBoss().isBossDrasticEffect = false;
	}
}
