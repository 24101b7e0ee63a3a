/*
 * Turns hits on a stage car into stepwise visual damage. While a dropped car is flagged, it also
 * flattens the boss once. Gun and melee triggers, boxing-glove punches and detonations each pass a
 * chance roll and a shared cooldown before calling hitCar. hitCar counts damage points, and every
 * sixth point advances one random part by one damage level, swapping its sprite, moving it, or
 * loosening and flinging it. Once every part is at its maximum, the next threshold chars the car,
 * and later thresholds may throw loose pieces.
 */
using UnityEngine;
using System.Collections;

public class GarageCarScript : DetonatableObjectScript
{
	#region Variables
	public GameObject Bumper;
	public GameObject Door;
	public GameObject Headlights;
	public GameObject Hood;
	public GameObject Scratches;
	public GameObject Wheel;
	public GameObject Window;
	public GameObject carHitPS;
	public GameObject WheelPlate;
	public GameObject LeftHeadLight;
	public GameObject RightHeadLight;
	public GameObject HoodJoint;
	public GameObject EngineSparkPS;
	public GameObject glassPrefab;
	public GameObject flyingPiecePrefab;
	public GameObject carExplosionPS;
	public bool canFlattenBoss;
	public AudioClip[] hitCarSounds;
	public AudioClip glassBreakSound;
	public AudioClip popBossSound;

	/// <summary>
	/// Looked up by Update on every frame while it is still null.
	/// </summary>
	protected BossScript boss;
	/// <summary>
	/// Damage points gathered toward hitsToDamageCar: guns, melee and punches add 1, detonations
	/// add 2. At the threshold the count resets to 0 and drops any overshoot, so 5 + 2 reaches 7
	/// and then becomes 0.
	/// </summary>
	protected int hits;
	protected int hitsToDamageCar = 6;
	/// <summary>
	/// Local positions for the bumper at damage levels 2 and 3, indexed by level minus 2. The door
	/// and hood arrays follow the same rule, and the wheel array covers levels 2 to 4.
	/// </summary>
	protected Vector3[] CAR_BUMPER_POS = new Vector3[] { new Vector3(-0.302f, -0.236f, -0.0001f),
		new Vector3(-0.386f, -0.337f, -0.0001f) };
	protected Vector3[] CAR_DOOR_POS = new Vector3[] { new Vector3(0.655f, 0.0835f, -0.0001f),
		new Vector3(0.665f, 0.0281f, -0.0001f) };
	protected Vector3[] CAR_HOOD_POS = new Vector3[] { new Vector3(-0.146f, 0.2f, -0.0001f),
		new Vector3(-0.165f, 0.362f, -0.0001f) };
	protected Vector3[] CAR_WHEEL_POS = new Vector3[] { new Vector3(0.421f, -0.139f, -0.0001f),
		new Vector3(0.388f, -0.147f, -0.0001f),
		new Vector3(0.388f, -0.147f, -0.0001f) };
	protected Vector3 ENGINE_SPARK_PS_POS = new Vector3(-0.309f, 0.127f, -0.001f);
	/// <summary>
	/// Chance that a qualifying hit counts: guns 30 %, melee 50 %, detonations 70 %. Each is
	/// checked against a fresh Random.value.
	/// </summary>
	protected float HITCHANCE_GUNS = 0.30f;
	protected float HITCHANCE_MELEE = 0.50f;
	protected float HITCHANCE_EXPLOSIVES = 0.70f;
	/// <summary>
	/// Cooldown that hitCar sets after every counted hit. While recentlyTriggered is true, every
	/// hit source is ignored.
	/// </summary>
	protected float timeBetweenTriggers = 0.5f;
	protected bool recentlyTriggered;
	protected float recentlyTriggeredCooldownTimer;
	/// <summary>
	/// Half-brightness grey tint applied to the body, door and headlights when the car is
	/// destroyed.
	/// </summary>
	protected Color COLOR_CHARRED = new Color(0.5f, 0.5f, 0.5f, 1.0f);

	/// <summary>
	/// Per-part damage levels, indexed 0 bumper, 1 door, 2 headlights, 3 hood, 4 scratches, 5
	/// wheel, 6 window, matching the branches in hitCar. The level is appended to the sprite name,
	/// so level 2 on the bumper selects GarageCarBumper02.
	/// </summary>
	int[] currentDmgLevel = new int[] { 1, 1, 1, 1, 0, 1, 1 }; 
	/// <summary>
	/// Highest level each part reaches. With the start levels above, this allows 2+2+2+3+2+3+3 = 17
	/// damage steps before every part is maxed.
	/// </summary>
	int[] maxDmgLevel = new int[] { 3, 3, 3, 4, 2, 4, 4 }; 
	/// <summary>
	/// Parts still below their maximum. It falls by one when a part reaches its cap, and at 0 the
	/// next threshold destroys the car instead.
	/// </summary>
	int partsRemaining = 7;
	bool carDestroyed = false;
	#endregion

	#region Mono Behaviour Functions
	protected void Update()
	{
		// Counts the cooldown down each frame and clears the flag on the first frame after it
		// reaches zero or below.
		if (recentlyTriggered)
		{
			if (recentlyTriggeredCooldownTimer > 0)
			{
				recentlyTriggeredCooldownTimer -= Time.deltaTime;
			}
			else
			{
				recentlyTriggered = false;
			}
		}

		if (boss == null)
		{
			boss = PlayScene.instance.GetBoss();
		}
	}
	/// <summary>
	/// Handles two separate things: flattening the boss when a flagged car touches a body part, and
	/// ordinary weapon hits.
	/// </summary>
	protected void OnTriggerEnter(Collider iCollider)
	{
		if (canFlattenBoss)
		{
			if (iCollider.gameObject.tag == GHConst.TAG_BODY_PART && !boss.IsBeingDragged())
			{
				// Cleared before flattening so one car flattens the boss at most once.
				canFlattenBoss = false;
				boss.FlattenBoss(3.0f);
				// Only if the boss actually entered the Flatten state is the pop sound scheduled
				// and the boss moved to a fixed spot relative to the stage. The sound waits the
				// same 3 seconds passed to FlattenBoss.
				if (boss.bossState == BossState.Flatten)
				{
					StartCoroutine(playPopSound(3.0f));
					boss.PlaySurpriseAction();
					boss.transform.position = new Vector3(0.0f, PlayScene.instance.GetCurrentStage().transform.position.y - 0.5f, 1.0f);
				}
			}
		}

		// Weapon hits during the cooldown are ignored, but the flattening check above has already
		// run.
		if (recentlyTriggered)
		{
			return;
		}

		// The gun test comes first. A collider without a gun, or one whose roll fails, falls
		// through to the melee test with its own new roll.
		if (iCollider.GetComponent<GunWeaponScript>() != null && UnityEngine.Random.value < HITCHANCE_GUNS)
		{
			createCarHitPS(iCollider.GetComponent<GunWeaponScript>().transform.position);
			hitCar(1);
			StartCoroutine(shakeCar(iCollider.transform.position, true));
		}
		else if (iCollider.GetComponent<MeleeWeaponScript>() != null && UnityEngine.Random.value < HITCHANCE_MELEE)
		{
			createCarHitPS(iCollider.GetComponent<MeleeWeaponScript>().transform.position);
			hitCar(1);
			StartCoroutine(shakeCar(iCollider.transform.position, true));
		}
	}
	/// <summary>
	/// Punches are checked on every physics step while the glove stays inside, so only the cooldown
	/// limits their rate.
	/// </summary>
	protected void OnTriggerStay(Collider iCollider)
	{
		if (recentlyTriggered)
		{
			return;
		}

		if (iCollider.GetComponent<BGEWeaponScript>() != null && iCollider.GetComponent<BGEWeaponScript>().isBGEPunching())
		{
			createCarHitPS(iCollider.GetComponent<BGEWeaponScript>().transform.Find("BoxingGlovePrefab").transform.position);
			hitCar(1);
			// Adds to the timer hitCar just set, so a punch cooldown lasts 0.5 plus 0.5 to 1.0
			// seconds, 1.0 to 1.5 seconds in all.
			recentlyTriggeredCooldownTimer += UnityEngine.Random.Range(0.5f, 1.0f);
			StartCoroutine(shakeCar(iCollider.transform.position, true));
		}
	}
	protected IEnumerator playPopSound(float time)
	{
		yield return new WaitForSeconds(time);
		if (popBossSound != null)
		{
			GHTool.PlaySound(popBossSound);
		}
	}
	#endregion

	#region Overriden Functions
	public override void DetonateNow()
	{
		// A Random.value above 0.70 skips the blast, so about 70 % of detonations count. Each
		// counted blast adds 2 points, so three of them reach the threshold of 6.
		if (recentlyTriggered || UnityEngine.Random.value > HITCHANCE_EXPLOSIVES)
		{
			return;
		}

		hitCar(2);
		StartCoroutine(shakeCar(Vector3.zero, false));
		// The hit effect is placed at a random offset around the car and 1 unit nearer in z.
		createCarHitPS(gameObject.transform.position + new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(-0.2f, 0.2f), -1.0f));
	}
	#endregion

	#region Car Functions
	/// <summary>
	/// Bumps the car up 0.005 units for 0.03 seconds and back again. Each running shake undoes only
	/// its own offset.
	/// </summary>
	protected IEnumerator shakeCar(Vector3 position, bool tiltSideways)
	{
		transform.localPosition += new Vector3(0, 0.005f, 0);
		yield return new WaitForSeconds(0.03f);
		transform.localPosition -= new Vector3(0, 0.005f, 0);
	}

	protected void createCarHitPS(Vector3 position)
	{
		if (carHitPS != null)
		{
			PlayScene.instance.InstantiateManagedGO(carHitPS, position, Quaternion.identity);
		}
	}

	/// <summary>
	/// Every call counts damage points, plays a random hit sound and starts the cooldown. Only when
	/// the count reaches hitsToDamageCar does it pick the next damage step.
	/// </summary>
	protected void hitCar(int iHits)
	{
		hits += iHits;

		if (hitCarSounds != null)
		{
			GHTool.PlaySound(hitCarSounds[UnityEngine.Random.Range(0, hitCarSounds.Length)], transform.position);
		}
		recentlyTriggered = true;
		recentlyTriggeredCooldownTimer = timeBetweenTriggers;
		if (hits >= hitsToDamageCar)
		{
			hits = 0;
			if (partsRemaining > 0)
			{
				bool jump = false;
				int currentDmgIndex = 0;
				// Draws random part indices until one is below its cap. The loop ends because
				// partsRemaining above 0 means at least one part still has room.
				while (!jump)
				{
					currentDmgIndex = Random.Range(0, 7);
					if (currentDmgLevel[currentDmgIndex] < maxDmgLevel[currentDmgIndex])
					{
						currentDmgLevel[currentDmgIndex]++;
						// A part counts as finished the moment it reaches its cap, not on a later
						// hit.
						if (currentDmgLevel[currentDmgIndex] == maxDmgLevel[currentDmgIndex])
							partsRemaining--;
						jump = true;
					}
				}

				if (currentDmgIndex == 0 && Bumper != null)
				{ //Bumper
          Bumper.GetComponent<tk2dSprite>().spriteId = Bumper.GetComponent<tk2dSprite>().GetSpriteIdByName("GarageCarBumper0" + currentDmgLevel[currentDmgIndex]);
					// Level 2 selects index 0 and level 3 selects index 1.
					Bumper.transform.localPosition = CAR_BUMPER_POS[currentDmgLevel[currentDmgIndex] - 2];
					// At level 2 the bumper turns non-kinematic so physics moves it. At level 3
					// its FixedJoint is removed, and it is moved 1 unit nearer in z, flung upward
					// with a random sideways push and spin, and removed after 5 seconds.
					if (currentDmgLevel[currentDmgIndex] == 2)
					{
						Bumper.rigidbody.isKinematic = false;
					}
					else if (currentDmgLevel[currentDmgIndex] == 3)
					{
						Destroy(Bumper.GetComponent<FixedJoint>());
						Bumper.transform.position += new Vector3(0.0f, 0.0f, -1.0f);
						Bumper.rigidbody.AddForce(Random.Range(-2f, 2f), 4, 0f, ForceMode.VelocityChange);
						Bumper.rigidbody.AddTorque(0f, 0f, Random.Range(-10f, 10f), ForceMode.VelocityChange);
						Bumper.AddComponent<destroyThisTimed>().destroyTime = 5;
					}
				}
				else if (currentDmgIndex == 1 && Door != null)
				{ //Door
          Door.GetComponent<tk2dSprite>().spriteId = Door.GetComponent<tk2dSprite>().GetSpriteIdByName("GarageCarDoor0" + currentDmgLevel[currentDmgIndex]);
					Door.transform.localPosition = CAR_DOOR_POS[currentDmgLevel[currentDmgIndex] - 2];
				}
				else if (currentDmgIndex == 2 && Headlights != null)
				{ //Headlights
          Headlights.GetComponent<tk2dSprite>().spriteId = Headlights.GetComponent<tk2dSprite>().GetSpriteIdByName("GarageCarLights0" + currentDmgLevel[currentDmgIndex]);
					// At the headlights' final level, both lights are tinted full white and their
					// joints may turn freely about z.
					if (currentDmgLevel[currentDmgIndex] == 3)
					{
						if (LeftHeadLight != null)
						{
							LeftHeadLight.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
							LeftHeadLight.transform.Find("Joint").GetComponent<ConfigurableJoint>().angularZMotion = ConfigurableJointMotion.Free;
						}
						if (RightHeadLight != null)
						{
							RightHeadLight.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
							RightHeadLight.transform.Find("Joint").GetComponent<ConfigurableJoint>().angularZMotion = ConfigurableJointMotion.Free;
						}
					}
				}
				else if (currentDmgIndex == 3 && Hood != null)
				{ //Hood
					// Level 4 has no sprite or position of its own; the hood is detached instead.
					if (currentDmgLevel[currentDmgIndex] != 4)
					{
						Hood.GetComponent<tk2dSprite>().spriteId = Hood.GetComponent<tk2dSprite>().GetSpriteIdByName("GarageCarHood0" + currentDmgLevel[currentDmgIndex]);
						Hood.transform.localPosition = CAR_HOOD_POS[currentDmgLevel[currentDmgIndex] - 2];
					}
					// At level 3 the hood gets a FixedJoint to HoodJoint's rigidbody and becomes
					// non-kinematic, so it hangs from that body. Level 4 spawns engine sparks
					// parented to the car, removes that joint and flings the hood off.
					if (currentDmgLevel[currentDmgIndex] == 3 && HoodJoint != null)
					{
						Hood.AddComponent<FixedJoint>().connectedBody = HoodJoint.rigidbody;
						Hood.rigidbody.isKinematic = false;
					}
					else if (currentDmgLevel[currentDmgIndex] == 4)
					{
						GameObject sparkGO = null;
						if (EngineSparkPS != null)
						{
							sparkGO = Instantiate(EngineSparkPS, GHConst.POS_OFF_SCREEN, Quaternion.identity) as GameObject;
						}
						if (sparkGO != null)
						{
							sparkGO.transform.parent = transform;
							sparkGO.transform.localPosition = ENGINE_SPARK_PS_POS;
						}
						Destroy(Hood.GetComponent<FixedJoint>());
						Hood.transform.position += new Vector3(0.0f, 0.0f, -1.0f);
						Hood.rigidbody.AddForce(Random.Range(-2f, 2f), 4, 0f, ForceMode.VelocityChange);
						Hood.rigidbody.AddTorque(0f, 0f, Random.Range(-10f, 10f), ForceMode.VelocityChange);
						Hood.AddComponent<destroyThisTimed>().destroyTime = 5;
					}
				}
				else if (currentDmgIndex == 4 && Scratches != null)
				{ //Scratches
          Scratches.GetComponent<tk2dSprite>().spriteId = Scratches.GetComponent<tk2dSprite>().GetSpriteIdByName("GarageCarScratch0" + currentDmgLevel[currentDmgIndex]);
				}
				else if (currentDmgIndex == 5 && Wheel != null)
				{ //Wheel
          Wheel.GetComponent<tk2dSprite>().spriteId = Wheel.GetComponent<tk2dSprite>().GetSpriteIdByName("GarageCarWheel0" + currentDmgLevel[currentDmgIndex]);
					Wheel.transform.localPosition = CAR_WHEEL_POS[currentDmgLevel[currentDmgIndex] - 2];
					// Level 3 throws a separate wheel-plate copy off to the right. Level 4 gives
					// the wheel its own Rigidbody and throws it the same way.
					if (currentDmgLevel[currentDmgIndex] == 3 && WheelPlate != null)
					{
						GameObject wheelPlateGO = Instantiate(WheelPlate, GHConst.POS_OFF_SCREEN, Quaternion.identity) as GameObject;
						if(wheelPlateGO != null)
						{
							wheelPlateGO.transform.position = Wheel.transform.position + new Vector3(0.0f, 0.0f, -1.0f);
							wheelPlateGO.rigidbody.AddForce(Random.Range(1f, 2f), 4, 0f, ForceMode.VelocityChange);
							wheelPlateGO.rigidbody.AddTorque(0f, 0f, Random.Range(5f, 10f), ForceMode.VelocityChange);
							wheelPlateGO.AddComponent<destroyThisTimed>().destroyTime = 5;
						}
					}
					else if (currentDmgLevel[currentDmgIndex] == 4)
					{
						Wheel.AddComponent<Rigidbody>();
						Wheel.transform.position += new Vector3(0.0f, 0.0f, -1.0f);
						Wheel.rigidbody.AddForce(Random.Range(1f, 2f), 4, 0f, ForceMode.VelocityChange);
						Wheel.rigidbody.AddTorque(0f, 0f, Random.Range(5f, 10f), ForceMode.VelocityChange);
						Wheel.AddComponent<destroyThisTimed>().destroyTime = 5;
					}
				}
				else if (currentDmgIndex == 6 && Window != null)
				{ //Window
					// The breaking sound plays on every window step, but shards appear only from
					// level 3 on.
					if(glassBreakSound != null)
					{
						GHTool.PlaySound(glassBreakSound);
					}

					if (currentDmgLevel[currentDmgIndex] > 2 && glassPrefab != null)
					{
						// Three shards per step, each using one of sprites GarageCarGlass01 to 04,
						// since the integer Random.Range(1, 5) excludes 5.
						for (int i = 0; i < 3; i++)
						{
							GameObject glassGO = PlayScene.instance.InstantiateManagedGO(glassPrefab, Window.transform.position, Quaternion.identity);
							if (glassGO != null)
							{
								glassGO.transform.position += new Vector3(0.0f, 0.0f, -1.0f);
								glassGO.GetComponent<tk2dSprite>().spriteId = glassGO.GetComponent<tk2dSprite>().GetSpriteIdByName("GarageCarGlass0" + Random.Range(1, 5));
                glassGO.rigidbody.AddForce(Random.Range(-2f, 2f), 4, 0f, ForceMode.VelocityChange);
                glassGO.rigidbody.AddTorque(0f, 0f, Random.Range(-10f, 10f), ForceMode.VelocityChange);
                glassGO.AddComponent<destroyThisTimed>().destroyTime = 5;
							}
						}
					}

          Window.GetComponent<tk2dSprite>().spriteId = Window.GetComponent<tk2dSprite>().GetSpriteIdByName("GarageCarWindow0" + currentDmgLevel[currentDmgIndex]);
				}
			}
			else if (!carDestroyed)
			{
				carDestroyed = true;
				if (carExplosionPS != null)
				{
					Instantiate(carExplosionPS, transform.position, Quaternion.identity);
				}
				if (Headlights != null)
				{
					Headlights.GetComponent<tk2dSprite>().color = COLOR_CHARRED;
				}
				if (Door != null)
				{
					Door.GetComponent<tk2dSprite>().color = COLOR_CHARRED;
				}
				GetComponent<tk2dSprite>().color = COLOR_CHARRED;
			}
			else if(flyingPiecePrefab != null && Random.value < 0.5f)
			{
				GameObject flyingPieceGO = PlayScene.instance.InstantiateManagedGO(flyingPiecePrefab, transform.position + new Vector3(0.0f, 0.0f, -1.0f), Quaternion.identity);
				if (flyingPieceGO != null)
				{
					flyingPieceGO.transform.position  += CAR_HOOD_POS[0];
					flyingPieceGO.transform.position += new Vector3(0.0f, 0.0f, -1.0f);
          flyingPieceGO.GetComponent<tk2dSprite>().spriteId = flyingPieceGO.GetComponent<tk2dSprite>().GetSpriteIdByName("GarageCarFlyingPiece0" + Random.Range(1, 3));
          flyingPieceGO.rigidbody.AddForce(Random.Range(-2f, 2f), 2, 0, ForceMode.VelocityChange);
					flyingPieceGO.rigidbody.AddTorque(0f, 0f, Random.Range(-10f, 10f), ForceMode.VelocityChange); 
					flyingPieceGO.AddComponent<destroyThisTimed>().destroyTime = 5;
				}
			}
		}
	}
	#endregion
}
