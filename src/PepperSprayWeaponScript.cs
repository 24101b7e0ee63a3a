using UnityEngine;
using System.Collections;

/// <summary>
/// Pepper spray: drags behind the touch, faces the boss head, sprays in cycles, and while spraying
/// lifts, damages and reddens the boss on contact.
/// </summary>
public class PepperSprayWeaponScript : SlashWeaponScript 
{
	public GameObject button;
	
	public float[] timePerSpray = new float[]{2.0f, 3.5f}; //for the air water goes out
	protected float sprayTimer = 0;						 //timer to check how long it has been spraying
	protected bool isSpraying;							 //controls when the button sprays and when it doesnt
	public ParticleSystem sprayPS;						 //reference to particle system child
	public AudioClip spraySound;
	
	public bool flipWeaponAction = true;
	protected bool onRight;
	
	public Color setBossToColour = Color.red;
	
	protected float flipCoolDownTimer = 0;
	public float flipCoolDownTime = .3f;
	
	private bool hasStarted = false;
	
	//increases probability that responsive boss will appear
	public float[] chanceOfCry = new float[]{.1f, .2f}; //10% chance and 20%
	
	//used for telling small variations from zero
	public float minDistanceAwayToRotate = 0.03f;
	
	protected override void Update ()
	{
		base.Update();
		if(isSpraying)
		{
			sprayTimer += Time.deltaTime;
			// Each spray lasts timePerSpray for the level, then pauses for 0.6s. isSpraying goes
			// false at once, so the coroutine starts only once.
			if(sprayTimer >= timePerSpray[weaponLevelInInt])
			{
				StartCoroutine(stopAndStartSpraying());
			}
		}
		
		//FLIP WEAPON LEFT OR RIGHT
		flipCoolDownTimer -= Time.deltaTime;
		GameObject headGO = PlayScene.instance.GetBoss().head.gameObject;
		
		Vector3 direction = headGO.transform.position + Vector3.up * -0.2f - transform.position;
		Quaternion rotation = Quaternion.LookRotation(direction, new Vector3(0,0,-1));
		rotation.x = 0;
		rotation.y = 0;
		// sqrMagnitude is compared with 0.03, which is about 0.17 units of distance; closer than
		// that the weapon keeps its old rotation and flip.
		if (direction.sqrMagnitude > minDistanceAwayToRotate)
		{
			transform.rotation = rotation;
			if (flipWeaponAction)
			{
				if (transform.position.x > headGO.transform.position.x)
				{
					
					//to go from right to left
					if (onRight && flipCoolDownTimer <= 0)
					{
						onRight = false;
						Vector3 tempVec = transform.localScale;
						tempVec.x *= -1;
						dragOffset.x *= -1;
						transform.localScale = tempVec;
						flipCoolDownTimer = flipCoolDownTime;
					}
					
				}
				//left to right
				else
				{
					if (!onRight && flipCoolDownTimer <= 0)
					{
						onRight = true;
						Vector3 tempVec = transform.localScale;
						tempVec.x *= -1;
						dragOffset.x *= -1;
						transform.localScale = tempVec;
						flipCoolDownTimer = flipCoolDownTime;
					}
				}
			}
		}
	}
	
	public override void DoSlash( GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos )
	{
		//send vector for position
		Vector3 touchPos = iEndedPos;
		//set z position
		Vector3 newPos = touchPos;
		newPos.z = -0.54f;
		Vector3 someVec = new Vector3(dragOffset.x ,	dragOffset.y,	0);
		// The offset turns with the weapon; the Lerp moves only halfway each call.
		newPos += transform.rotation * (Vector3)dragOffset;
		
		//move the weapon over time. I did because for some reason the position of the weapon triggers or checks is wrong
		//Only visual so I left the checks the same as slash
		gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, newPos, 1/2f);
		
		// hasStarted is never cleared, so DoSlash starts the spray cycle only once; later cycles
		// come from stopAndStartSpraying.
		if(!isSpraying && !hasStarted)
		{
			hasStarted = true;
			StartCoroutine(startSpraying());
		}
	}
	
	//the time that the the motion stops, the pepper spray activation occurs, and the spraying motion occurs together
	protected IEnumerator startSpraying()
	{
		float motionTime = 0.2f;
		GHTool.MoveBy(button,	0.03f * (button.transform.localRotation * Vector3.left),
							motionTime	); 		//move quickly for a short time
		yield return new WaitForSeconds(motionTime);
		//delay the spraying part by motionTime
		
		sprayPS.enableEmission = true;
		sprayPS.Play();
		sprayTimer = 0; //reset timer to zero
		isSpraying = true;
		
		if (spraySound != null)
		{
			GHTool.PlaySound( spraySound, transform.position );
		}
	}

	protected IEnumerator stopAndStartSpraying()
	{
		isSpraying = false;
		sprayPS.enableEmission = false;
		float motionTime = 0.2f;
		GHTool.MoveBy(button,	0.03f * (button.transform.localRotation * Vector3.right),
		                         motionTime); 			//move the button back
		yield return new WaitForSeconds(motionTime);
		yield return new WaitForSeconds(motionTime * 2);//wait a small amount of time
		StartCoroutine(startSpraying());
	}
	
	protected override void OnTriggerEnter(Collider icollider)
	{

		if(isSpraying)
		{
			// explosionCoolDownTimer is reset even when the hit is not on the boss and then
			// ignored.
			if(isSlashing && explosionCoolDownTimer <= 0)
			{
				GameObject theGO = icollider.gameObject;
				explosionCoolDownTimer = explosionCoolDown;
				if(!canOnlySlashBoss || theGO.tag == "BodyPart")
				{
					Vector3 iVel = icollider.rigidbody.velocity;
					
					// Upward speed is at least explosionForce; if already faster, explosionForce
					// is added.
					if (iVel.y <= explosionForce)
					{
						iVel.y = explosionForce;
					}
					else
					{
						iVel.y += explosionForce;
					}
					if (!theGO.rigidbody.isKinematic)
					{
						theGO.rigidbody.velocity = iVel;
					}
					
					if(explosionPSOnBossPrefab[weaponLevelInInt] != null)
					{
						DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque,
							explosionRadius, explosionUpwardMult, icollider.transform.position);
					}
					
					if (theGO.tag == "BodyPart")
					{
						GHTool.PlaySound(collideBossSounds, transform.position);
						
						SendBossDamage(theGO.GetComponent<BodyPart>());
						
						// A hit on the body doubles its push; a hit on any other part pushes the
						// body too.
						if (theGO.name == "body")
						{
							if (!theGO.rigidbody.isKinematic)
							{
								theGO.rigidbody.velocity = iVel * 2f;
							}
						}
                        else
                        {
                            GameObject theGO2 = PlayScene.instance.GetBoss().body.gameObject;
                            if (!theGO2.rigidbody.isKinematic)
                            {
                                theGO2.rigidbody.velocity = iVel;
                            }
                        }
						
						//CHANGE BOSS COLOUR
                        PlayScene.instance.GetBoss().changeBossColourTowards(setBossToColour, 0.03f);
						if (Random.value < chanceOfCry[weaponLevelInInt])
						{
							PlayScene.instance.GetBoss().PlayBossCryAction();
						}
					}
				}
			}
			//inactivate and activate again so OntriggerEnter is called again
			icollider.enabled = false;
			icollider.enabled = true;
		}
	}
	
	protected void OnTriggerStay(Collider iCollider)
	{
		OnTriggerEnter(iCollider);
	}
}
