/*
 * A slash weapon that rocks back and forth on its own while following the finger, showing a random
 * colour and hand sprite. Update moves swingTimer between -swingTime and swingTime, spawns a wall
 * explosion at each end and rotates the weapon so its z angle tracks the timer. DoSlash eases the
 * weapon toward the touch end point, and OnTriggerEnter can make the boss vomit. changeColour,
 * called by the manager when a touch ends, rerolls the colour and the sprite pair.
 */
using UnityEngine;

public class FoamFingerWeaponScript : SlashWeaponScript {

	#region PUBLIC PROPERTIES
	public tk2dSprite baseSprite;
	protected bool swingingRight;
	public Color[] randomColours = new Color[] {Color.red, Color.blue};
	public bool coloursRestrictedByLevel = true;

	public float swingTime = 1f;
	public float swingAngle = 75f;
	/// <summary>
	/// Starting at -1 with the default swingTime of 1 puts the weapon at the left end of its swing.
	/// </summary>
	protected float swingTimer = -1f;

	public bool randomImageRestrictedByLevel = true;
	public float chanceMiddleFinger = 0.1f;
	public float chanceMiddleFingerRR = 0.3f;

	public float chancePinkyFinger = 0.1f;
	/// <summary>
	/// Per-level chance, on each qualifying trigger hit, of the puking reaction.
	/// </summary>
	public float[] chanceToMakePuke = new float[] {0.01f, 0.03f};
	#endregion
		
	#region PRIVATE PROPERTIES
	#endregion

	#region VIEW LIFECYCLE 

	protected override void Start () {
		base.Start();
		// With the restriction on, level 0 picks from every colour and higher levels only from the
		// first half. Example with two colours at level 1: (int)(0.5 * 2) = 1, so only the first
		// colour.
		baseSprite.color = randomColours[Random.Range(0, (int)((coloursRestrictedByLevel ? weaponLevelInInt > 0 ? 0.5f : 1f : 1f) * randomColours.Length))];
	}

	protected override void Update () {
		//NOTE: perform slash extentation for foam finger here
		base.Update();

		if(swingingRight){
			swingTimer += Time.deltaTime;
			// Clamping holds the angle at exactly swingAngle before the direction reverses.
			if(swingTimer >= swingTime){
				swingingRight = false;
				swingTimer = swingTime;

				//show explosion on wall
				if(GetExplosionPrefabOnWall() != null) {
				      PlayScene.instance.InstantiateManagedGO(GetExplosionPrefabOnWall(), transform.position, transform.rotation);
				}				
			}

			// The target angle is swingTimer / swingTime * swingAngle, which runs from -75 to 75
			// degrees by default. The rotation applied is the difference from the current z angle,
			// pivoting about a point dragOffset.y along the weapon's local down.
			float swingRotation = swingTimer/swingTime * swingAngle;
			transform.RotateAround(transform.position + transform.rotation * (Vector3.down*dragOffset.y), Vector3.forward, swingRotation - transform.rotation.eulerAngles.z);
		}else{
			swingTimer -= Time.deltaTime;
			if(swingTimer <= -swingTime){
				swingingRight = true;
				swingTimer = -swingTime;

				//show explosion on wall
				if(GetExplosionPrefabOnWall() != null) {
				      PlayScene.instance.InstantiateManagedGO(GetExplosionPrefabOnWall(), transform.position, transform.rotation);
				}					
			}
			
			float swingRotation = swingTimer/swingTime * swingAngle;
			transform.RotateAround(transform.position + transform.rotation * (Vector3.down*dragOffset.y), Vector3.forward, swingRotation - transform.rotation.eulerAngles.z);
		}
	}
	#endregion

	#region PUBLIC METHODS
	public override void DoSlash(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos)
	{
		//end of point of slash
		Vector3 newSlashEndPos = iEndedPos;
		newSlashEndPos.z = -0.54f;
		
		//tweak position according the offset of the weapon sprite
		Vector3 worldDragOffset = new Vector3(dragOffset.x, dragOffset.y, 0);
		
		//offset according to the rotation of slash
		newSlashEndPos += transform.rotation * (Vector3)dragOffset; 
		
		//weapon object position gradually move to new position
		gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, newSlashEndPos, 0.5f);
	}

	protected override void OnTriggerEnter(Collider icollider) {
		// The puke roll runs before the base trigger logic, and only while slashing with
		// explosionCoolDownTimer expired. A success resets that same timer.
		if (isSlashing && explosionCoolDownTimer <= 0f && icollider.gameObject.tag == GHConst.TAG_BODY_PART && Random.value <= chanceToMakePuke[weaponLevelInInt])
		{
			// Make this monster vomit
			PlayScene.instance.GetCurrentBoss().PlayPukingAction();
			
			explosionCoolDownTimer = explosionCoolDown;
			
			// Notify objective that this monster has been make vomit
			if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective43).objectiveState == ObjectiveState.Showing) {
				GameModel.instance.CompleteObjective(ObjectiveID.Objective43);
			}
		}

		base.OnTriggerEnter(icollider);
	}

	public void changeColour(){
		// With the restriction on, level 0 picks from the first half of randomColours and higher
		// levels from all of it.
		baseSprite.color = randomColours[Random.Range(0, (int)((coloursRestrictedByLevel ? weaponLevelInInt > 0 ? 1f : 0.5f : 1f) * randomColours.Length))];

		// In rated-R mode a 30% roll gives the middle-finger pair at any level. Otherwise the
		// level gate decides whether the 10% middle roll and then a separate 10% pinky roll
		// happen, making the pinky about 0.9 * 0.1 = 9%.
		if(GameModel.IsRatedR()  && Random.value < chanceMiddleFingerRR)
		{
			// Each choice sets a matched pair: the object's own sprite and baseSprite.
			gameObject.GetComponent<tk2dSprite>().spriteId = gameObject.GetComponent<tk2dSprite>().GetSpriteIdByName("FoamFinger11");
			baseSprite.spriteId = baseSprite.GetSpriteIdByName("FoamFinger10");
		}
		else if(!randomImageRestrictedByLevel || weaponLevelInInt > 0)
		{
			if(Random.value < chanceMiddleFinger)
			{
				gameObject.GetComponent<tk2dSprite>().spriteId = gameObject.GetComponent<tk2dSprite>().GetSpriteIdByName("FoamFinger11");
				baseSprite.spriteId = baseSprite.GetSpriteIdByName("FoamFinger10");
			}
			else if(Random.value < chancePinkyFinger)
			{
				gameObject.GetComponent<tk2dSprite>().spriteId = gameObject.GetComponent<tk2dSprite>().GetSpriteIdByName("FoamFinger21");
				baseSprite.spriteId = baseSprite.GetSpriteIdByName("FoamFinger20");
			}
			else
			{
				gameObject.GetComponent<tk2dSprite>().spriteId = gameObject.GetComponent<tk2dSprite>().GetSpriteIdByName("FoamFinger01");
				baseSprite.spriteId = baseSprite.GetSpriteIdByName("FoamFinger00");
			}
		}
		else
		{
			gameObject.GetComponent<tk2dSprite>().spriteId = gameObject.GetComponent<tk2dSprite>().GetSpriteIdByName("FoamFinger01");
			baseSprite.spriteId = baseSprite.GetSpriteIdByName("FoamFinger00");
		}
	}
	#endregion
}
