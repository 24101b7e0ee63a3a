/*
 * Drives a dragged knife that turns about the screen axis relative to the boss head and builds a
 * blood level from fast hits on body parts. While dragging, Update spawns hitObject every hitDelay
 * seconds once some blood exists, and it scales particle emission by the blood level. The drag
 * callbacks switch weaponActive and emission on and off together.
 */
using UnityEngine;

public class ArabianKnifeWeaponScript : SwordActionMeleeWeaponScript
{
	protected float		hitDelay = 0.3f;
	protected float		hitTimer;
	protected BossScript 		boss;
	protected bool		weaponActive;
	public GameObject	hitObject;
	public float		offsetAngle = 270f;
	
// Blood stuffs
	public GameObject[]	wallBlood;
	protected float		cameraAspect = 1.0f;
	protected float		cameraDist;
	
	protected Transform	cameraT;
	protected float		timesStabbed;
	protected float		stabsPerLevel = 30f;
	protected float		bloodLevel;
	protected float		maxLevel = 5f;
	
	public ParticleSystem	BloodPS;
	protected float			emissionRate;
	

	#region Overriden Methods
	
	// Use this for initialization
	protected override void Start ()
	{
		base.Start();
		
		cameraT = PlayScene.instance.mainCamera.transform;
		cameraAspect = PlayScene.instance.mainCamera.aspect;
		cameraDist  = PlayScene.instance.mainCamera.nearClipPlane;
		
		boss = PlayScene.instance.GetBoss();
		hitTimer = hitDelay;
		
		if(BloodPS != null)
			emissionRate = BloodPS.emissionRate;
	}
	
	// Update is called once per frame
	protected override void Update ()
	{
		base.Update();
		
		if(hitTimer > 0)
			hitTimer -= Time.deltaTime;
		
		if(weaponActive && bloodLevel > 0 && hitObject != null && hitTimer <= 0)
		{
			Instantiate(hitObject, this.theTransform.position, Quaternion.identity);
			
			hitTimer = hitDelay;
		}
		
		if(BloodPS != null)
			BloodPS.emissionRate = emissionRate * (bloodLevel/maxLevel);
	}
	
	protected override void OnDragMoved()
	{
		
		Quaternion bossLookRotation= Quaternion.identity;
		if(boss != null)
		{
			bossLookRotation = Quaternion.LookRotation((base.transform.localPosition - boss.head.transform.position), new Vector3(0,0,1));
			// Keeping only the z and w parts limits the turn to the screen axis before offsetAngle
			// is added.
			bossLookRotation.x = 0; bossLookRotation.y = 0;
			gameObject.transform.rotation = bossLookRotation;
			
			transform.Rotate(0,0,offsetAngle);
		}
	}
	
	protected override void OnDragBegin()
	{
		base.OnDragBegin();
		
		if(BloodPS != null)
			BloodPS.enableEmission = true;
			
		weaponActive = true;
	}
	
	protected override void OnDragEnd()
	{
		base.OnDragEnd();
		
		if(BloodPS != null)
			BloodPS.enableEmission = false;
		
		weaponActive = false;
	}
	
	
	protected override void OnCollisionEnter(Collision iCollision)
	{
		base.OnCollisionEnter(iCollision);
		
		// This is the squared speed, so the 5.0 threshold below is a speed of about 2.24.
		float magnitude = gameObject.rigidbody.velocity.sqrMagnitude;
		
		if(iCollision.gameObject.tag == GHConst.TAG_BODY_PART && magnitude >= 5.0f)		// only bloody draw when on boss and going fast enough
		{
			timesStabbed++;
			// With 30 stabs per level, the level rises on the 30th stab, the 60th and so on, and
			// caps at 5 on the 150th.
			if(bloodLevel < maxLevel && timesStabbed % stabsPerLevel == 0)
			{
				bloodLevel++;
			}
			
			// blood on screen for stabbing into boss - rated R only
			if (GameModel.IsRatedR())
			{
				PlayScene.instance.mainCameraScript.AddScreenBlood();
			}
		}
	}
	
	#endregion
}
